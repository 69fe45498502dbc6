using System;
using System.Reflection;
using System.Windows.Controls;

namespace BELBELIO.Modules.Tab_Module {
    /// <summary>
    /// Interaction logic for uc_Tab_Module.xaml
    /// </summary>
    public partial class uc_Tab_Module : UserControl {
        public uc_Tab_Module() {
            this.InitializeComponent();
            Load_Modules();
        }
        /// <summary>
        /// One tab for each module page of the running program: each non-abstract Page type in the
        /// entry assembly whose namespace contains ".Modules.". A Page can only sit in a Window or a
        /// Frame, so each tab holds a Frame showing a new instance.
        /// </summary>
        private void Load_Modules() {
            Assembly? entry = Assembly.GetEntryAssembly();
            if (entry == null) {
                return;
            }
            foreach (Type t in entry.GetTypes()) {
                if (typeof(Page).IsAssignableFrom(t) && !t.IsAbstract && (t.Namespace ?? "").Contains(".Modules.")) {
                    this.Modules_TC.Items.Add(new TabItem { Header = t.Name, Content = new Frame { Content = Activator.CreateInstance(t) } });
                }
            }
        }
    }
}

/*
 * A settings panel for editing, previewing, applying and saving the application theme as text, and
 * for viewing logs. Choosing a theme or pressing Reload applies the editor text at once. Apply
 * also saves the theme under the user's application data folder and returns to the initial module.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using BELBELIO.AppObjects.Classes;
using BELBELIO.RootObjects.Classes;
using static BELBELIO.RootObjects.Classes.Notifications_Controller;

using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;

namespace BELBELIO.RootObjects.Controls {
    /// <summary>
    /// Interaction logic for uc_Settings.xaml
    /// </summary>
    public partial class uc_Settings : UserControl {
        public uc_Settings() {
            this.InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            Themes_Controller.Enum_Themes(ref this.Themes_Combo);
            Read_Theme();
        }
        private void Read_Theme() {
            // The editor holds the theme as text. Apply_Theme passes whatever is there to
            // LoadTheme, so edits made by hand take effect on Apply or Reload.
            this.Theme_Editor.Text = Themes_Controller.Current_Theme.ToString();
        }
        private void Apply_Theme() {
            Themes_Controller.LoadTheme(RootClass.Namespace(), this.Theme_Editor.Text);
        }
        private void Theme_Apply_Button_Click(object sender, RoutedEventArgs e) {
            Apply_Theme();
            Save_Default();
            Back_To_Mainform();
        }
        private void Save_Default() {

            string CommonTheme = "CommonThemeV2";
            // The file is saved as BELBELIO\CommonThemeV2 under ApplicationData. The folder is
            // created outside the try, so a failure there is not caught by it.
            string SaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\BELBELIO";

            if (!Directory.Exists(SaveLocation)) {
                Directory.CreateDirectory(SaveLocation);
            }

            try {
                // Any existing file is deleted before saving. An error while deleting or saving is
                // shown as a General-level toast instead of being thrown.
                if (File.Exists(SaveLocation + "\\" + CommonTheme)) {
                    File.Delete(SaveLocation + "\\" + CommonTheme);
                }
                Themes_Controller.Current_Theme.Save(SaveLocation + "\\" + CommonTheme);
            } catch (Exception ex) {
                Notifications.NLA("Error saving theme!" + "\r\n" + ex.Message, Alert_Objects.CE_Alert_Level.General, "BELBELIO Notification Toast", null, false, true);
            }

        }
        private void Log_Button_Click(object sender, RoutedEventArgs e) {
            // The log path is the executable's folder plus the title with its spaces turned into
            // underscores, so a title "My App" gives "My_App.log". Nothing happens if the file is
            // missing, and the Process that Start may return is disposed at once.
            if (File.Exists(Common.get_exeFilePath() + "\\" + Common.Get_Title(false).Replace(" ", "_") + ".log") == true) {
                Process.Start("notepad.exe", Common.get_exeFilePath() + "\\" + Common.Get_Title(false).Replace(" ", "_") + ".log")?.Dispose();
            }
        }
        private void Themes_Combo_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            Themes_Controller.CS_Themes_List themesList = (Themes_Controller.CS_Themes_List)this.Themes_Combo.SelectedItem;
            // Picking a theme replaces any unsaved edits in the editor and applies the theme at
            // once, but does not save it.
            this.Theme_Editor.Text = themesList.xNode.ToString();
            Apply_Theme();

        }
        private void Back_To_Mainform() {
            Common.Main_Window.Load_Initial_Module();
        }
        private void PickFontFamily(ref Label obj_FontFamily, ref Label obj_FontSize) {
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            // The dialog starts from the family and size shown in the labels, and the size label's
            // content must convert to a float. On OK both labels take the chosen font.
            fontDialog.Font = new System.Drawing.Font(obj_FontFamily.Content.ToString(), Convert.ToSingle(obj_FontSize.Content));
            if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                obj_FontFamily.Content = fontDialog.Font.Name;
                obj_FontSize.Content = fontDialog.Font.Size;
            }
        }
        private void PickColor(ref Label obj) {
            System.Windows.Forms.ColorDialog CDialog = new System.Windows.Forms.ColorDialog();
            SolidColorBrush b = (SolidColorBrush)obj.Background;
            // The label's background must be a SolidColorBrush. Only red, green and blue carry
            // over, so the chosen color comes back fully opaque.
            CDialog.Color = System.Drawing.Color.FromArgb(b.Color.R, b.Color.G, b.Color.B);
            if (CDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                obj.Background = new SolidColorBrush(Color.FromRgb(CDialog.Color.R, CDialog.Color.G, CDialog.Color.B));
            }
        }
        private void Logs_Tab_MouseUp(object sender, MouseButtonEventArgs e) {
            this.LogDisplay_Textbox.Text = Notifications.Application_Logs;
        }
        private void Theme_Back_Click(object sender, RoutedEventArgs e) {
            Back_To_Mainform();
        }
        private void Theme_Reload_Button_Click(object sender, RoutedEventArgs e) {
            // Re-applies the editor text without saving it or leaving the panel.
            Apply_Theme();
        }
    }
}

/*
 * Runs at startup to prepare the process before any window appears: it sets the thread culture,
 * calls LoadTheme with the root namespace, shows a splash window, then creates, stores and shows
 * the main window.
 */
using System.Security.Principal;
using System.Threading;
using System.Windows;
using BELBELIO.RootObjects.Classes;
using BELBELIO.RootObjects.Forms;
using static BELBELIO.RootObjects.Classes.Common;
using static BELBELIO.RootObjects.Classes.Themes_Controller;

namespace FileInfoBuilder;

/// <summary>
///     Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    private void App_Startup(object sender, StartupEventArgs e)
    {
        // With en-US culture, dates and numbers written later into reports follow US formatting
        // whatever the machine's regional settings.
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("EN-US");
        LoadTheme(BELBELIO.RootClass.Namespace());
        new Splash_Screen_Window().Show();
        Common.Main_Window = new Main_Window();
        Common.WindowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        Common.Main_Window.Show();
    }
}

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using BELBELIO.RootObjects.Classes;
using static BELBELIO.RootObjects.Classes.Notifications_Controller;
using static BELBELIO.RootObjects.Classes.Notifications_Controller.Alert_Objects;

namespace BELBELIO.RootObjects.Forms
{
	/// <summary>
	/// Interaction logic for Splash_Screen_Window.xaml
	/// </summary>
	public partial class Splash_Screen_Window : Window
    {
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so Close is called there.
        /// </summary>
        System.Windows.Threading.DispatcherTimer TMR_Splash_Close = new System.Windows.Threading.DispatcherTimer();

        public Splash_Screen_Window()
		{
            InitializeComponent();

			// Underscores in the assembly name show as spaces. A null name gives an empty label.
			string appName = Assembly.GetExecutingAssembly().GetName().Name?.Replace("_", " ") ?? "";
            Notifications.NLA(appName, CE_Alert_Level.General, "BELBELIO Notification Toast");
            Notifications.NLA(Common.Version_Information(), CE_Alert_Level.General, "BELBELIO Notification Toast");

			AppNameLabel.Content=appName;

			
			//Set our Dispatchers up
			TMR_Splash_Close.Tick+= TMR_Splash_Close_Tick;
			// Closing only happens on a tick, so the splash stays at least 1.5 s.
			TMR_Splash_Close.Interval= new TimeSpan(0,0,0,1,500); //this also happens to be how long our splashscreen will show unless the app fully loads before that is up.
            TMR_Splash_Close.Start();
        }

        private void TMR_Splash_Close_Tick(object? sender, EventArgs e)
        {
			// Later checks run every 0.5 s, so closing can lag the end of loading by up to that.
			TMR_Splash_Close.Interval= new TimeSpan(0,0,0,0,500); //the splash screen will now refrest every half a second to ensure the app has completly loaded

			if (!Common.Application_Loading)
			{
                Close();
            }
        }
    }
}

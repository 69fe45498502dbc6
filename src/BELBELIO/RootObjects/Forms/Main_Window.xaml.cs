/*
 * The application's main window shows one module at a time in a navigation frame and keeps a
 * scrolling stack of recent notifications. The constructor picks the first module, which is the
 * password prompt or the tab module. Only then does it clear Common.Application_Loading, and the
 * splash screen waits for that before it closes. Alerts can arrive on any thread, so they are
 * passed to the UI thread before the stack changes. Ctrl with the mouse wheel or with 0 changes
 * the shared content scale and reapplies the theme. Each navigation shows the loading bar, drops
 * the back entry and resizes the window minimums to fit the new content.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

using BELBELIO.RootObjects.Classes;
using static BELBELIO.RootObjects.Classes.Notifications_Controller;
using static BELBELIO.RootObjects.Classes.Notifications_Controller.Alert_Objects;

using BELBELIO.RootObjects.Controls;

using BELBELIO.Modules.Tab_Module;


namespace BELBELIO.RootObjects.Forms
{
	/// <summary>
	/// Interaction logic for Main_Window.xaml
	/// </summary>
	public partial class Main_Window : Window
    {

		/// <summary>
		/// The first module is loaded before Application_Loading is cleared, so the splash screen
		/// stays up until navigation has started. Handlers are attached after Show(), so alerts
		/// raised before that point never reach this window.
		/// </summary>
		public Main_Window()
		{
			InitializeComponent();

			Title = Common.Get_Title(false);

			Load_Initial_Module();
			Common.Application_Loading = false;

			Show();

			Notifications.New_Notification_Alert += Notifications_New_Notification_Alert;
			PreviewMouseWheel += Main_Window_PreviewMouseWheel;
			PreviewKeyUp += Main_Window_PreviewKeyUp;
		}

		private void Main_Window_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// The modifiers must be exactly Control, so Ctrl+Shift or Ctrl+Alt combinations are
			// ignored.
			if (Keyboard.Modifiers!=ModifierKeys.Control)
			{
				return;
			}
			
			//reset zoom
			if (e.Key==Key.D0)
			{
				// The scale goes back to 1, and RefreshTheme() is needed to apply the new value to
				// the UI.
				Themes_Controller.ContentFrameScale = 1;
				Themes_Controller.RefreshTheme();
			}
		}

		/// <summary>
		/// A positive wheel delta zooms in and a negative one zooms out. A zero delta does nothing.
		/// </summary>
		private void Main_Window_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (Keyboard.Modifiers!=ModifierKeys.Control)
			{
				return;
			}
			
			//Zoom In
			if (e.Delta>0)
			{
				ZoomIn();
				return;
			}

			//Zoom Out
			if (e.Delta<0)
			{
				ZoomOut();
			}
		}

		private void ZoomOut()
		{
			// Each wheel notch moves the scale by 0.1, so two notches down from 1.0 give 0.8.
			Themes_Controller.ContentFrameScale -= .1;
			Themes_Controller.RefreshTheme();
		}

		private void ZoomIn()
		{
			Themes_Controller.ContentFrameScale += .1;
			Themes_Controller.RefreshTheme();
		}

		private delegate void UpdateUINotificationsDelegate(CS_Alert_Object CS_Alert_Object);
		/// <summary>
		/// CheckAccess() is false when the alert is raised from a worker thread. In that case
		/// BeginInvoke queues the update on the UI thread without waiting for it.
		/// </summary>
		private void Notifications_New_Notification_Alert(object sender, Alert_EventArgs e)
		{
			if (Dispatcher.CheckAccess())
			{
				//we are on the UI thread
				UpdateUINotifications(e.Notification_Alert_Object);
			}
			else
			{
				//we are not on the UI thread
				Dispatcher.BeginInvoke(new UpdateUINotificationsDelegate(UpdateUINotifications), e.Notification_Alert_Object);
			}
		}

		/// <summary>
		/// The stack is trimmed to at most 9 children, oldest first from index 0, before anything
		/// is added. Up to two elements can then be added. For example, 12 children become 9, and
		/// an alert with both text and an inline object leaves 11.
		/// </summary>
		private void UpdateUINotifications(CS_Alert_Object cS_Alert_Object)
        {
            do
            {
                //Check to see if we need to remove a notification from the stack
                if (Notification_Stack.Children.Count > 9)
                {
                    Notification_Stack.Children.RemoveAt(0);
                }
            } while (Notification_Stack.Children.Count > 9);

            //Add the new object to the stack
            if (cS_Alert_Object.Alert_Text != "")
            {
                Notification_Stack.Children.Add(Notifications_Controller.Create_Text_Object(cS_Alert_Object));
            }

            //Check if the notification object should be added to the stack instead of a toast.
            if (cS_Alert_Object.Alert_Object != null && !cS_Alert_Object.showToast)
            {
                //Add it to the stack
                Notification_Stack.Children.Add((UIElement)cS_Alert_Object.Alert_Object);
            }
            // Scrolling to the bottom keeps the newest entry in view.
            Notification_Stack_Scroller.ScrollToBottom();
        }

		private void Close_Button_Click(object sender, RoutedEventArgs e)
		{
			// This ends the whole process at once rather than just closing the window.
			Environment.Exit(0);
		}

		private void Restore_Button_Click(object sender, RoutedEventArgs e)
		{
			WindowState = ((WindowState != WindowState.Maximized) ? WindowState.Maximized : WindowState.Normal);
		}

		private void Minimize_Button_Click(object sender, RoutedEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void Run_AS_Button_Click(object sender, RoutedEventArgs e)
		{
			
		}

		private void Check_Updates_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Anchor_Button_Click(object sender, RoutedEventArgs e)
		{
			Topmost=! Topmost;

			Set_Anchor_Image_Settings();
		}

		private void Overlay_Button_Click(object sender, RoutedEventArgs e)
		{
			
		}

		private void Settings_Button_Click(object sender, RoutedEventArgs e)
		{
			// A new settings control is created on every click.
			NavFrame.Navigate(new uc_Settings());
		}

		private void Button_exItems_Click(object sender, RoutedEventArgs e)
		{
			// Only a tag that is set and not "COLLAPSED" counts as expanded. A null tag therefore
			// takes the expand branch, so the first click shows the buttons.
			if (Button_exItems.Tag!=null && Button_exItems.Tag.ToString()!="COLLAPSED")
			{
				exItems_Image.Source = Common.getResourceImage("RootObjects/Images/expand.png", "");
				Settings_Button.Visibility = Visibility.Collapsed;
				Anchor_Button.Visibility = Visibility.Collapsed;
				Button_exItems.Tag="COLLAPSED";
			}else
			{
				exItems_Image.Source = Common.getResourceImage("RootObjects/Images/contract.png", "");
				Anchor_Button.Visibility = Visibility.Visible;
				Settings_Button.Visibility = Visibility.Visible;
				Button_exItems.Tag="EXPANDED";
			}
		}

		private void NavFrame_Navigated(object sender, NavigationEventArgs e)
		{
			//remove the back button
			NavFrame.NavigationService.RemoveBackEntry();
		}

		private void NavFrame_LoadCompleted(object sender, NavigationEventArgs e)
		{
			LoadingBar.SetVisibility=Visibility.Hidden;
			
			//set the min height of the window
			Common.Main_Window.MinHeight=((UserControl)Common.Main_Window.NavFrame.Content).MinHeight + Common.Main_Window.Control_Row.Height.Value + 44;
			//set the min width of the window
			Common.Main_Window.MinWidth=((UserControl)Common.Main_Window.NavFrame.Content).MinWidth + 8;
		}

		private void NavFrame_Navigating(object sender, NavigatingCancelEventArgs e)
		{
			LoadingBar.SetVisibility=Visibility.Visible;
		}
		
		/// <summary>
		/// Both modules are created once and then reused, so a later call navigates back to the
		/// same instances with their state intact.
		/// </summary>
		public void Load_Initial_Module()
		{
			
			if (Common.Password_Module==null)
			{
				Common.Password_Module = new uc_Password_Prompt();
			}

			if (Common.Tab_Module==null)
			{
				Common.Tab_Module = new uc_Tab_Module();
			}

			if (AppObjects.Classes.AppSpecific.Password_Protected)
			{
				NavFrame.Navigate(Common.Password_Module);
			}else
			{
				NavFrame.Navigate(Common.Tab_Module);
			}
		}

		private void Set_Anchor_Image_Settings()
		{
			if (Topmost)
			{
				Anchor_Image.Source = Common.getResourceImage("RootObjects/Images/lock.png", "");
			}else
			{
				Anchor_Image.Source = Common.getResourceImage("RootObjects/Images/unlock.png", "");
			}
		}
	}
}

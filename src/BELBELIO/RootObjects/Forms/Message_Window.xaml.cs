/*
 * Shows a closable message window whose text box stays collapsed while empty. An anchor button
 * toggles always-on-top and swaps the lock and unlock icons to match.
 */
using System.Windows;
using System.Windows.Controls;

using BELBELIO.AppObjects.Classes;

using BELBELIO.RootObjects.Classes;
using static BELBELIO.RootObjects.Classes.Notifications_Controller;
using static BELBELIO.RootObjects.Classes.Notifications_Controller.Alert_Objects;

using BELBELIO.RootObjects.Controls;


namespace BELBELIO.RootObjects.Forms
{
	/// <summary>
	/// Interaction logic for Message_Window.xaml
	/// </summary>
	public partial class Message_Window : Window
	{
		public Message_Window()
		{
			InitializeComponent();

			// The box starts hidden so an empty message takes no space. The TextChanged handler
			// reveals it once text arrives.
			Message_Text.Visibility= Visibility.Collapsed;

		}

		private void Anchor_Button_Click(object sender, RoutedEventArgs e)
		{
			Topmost=! Topmost;

			Set_Anchor_Image_Settings();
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

		private void Close_Button_Click(object sender, RoutedEventArgs e)
		{
			// This closes only this window and leaves the process running.
			Close();
		}

		private void Message_Text_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Any non-empty text, even plain whitespace, makes the box visible.
			if (Message_Text.Text=="")
			{
				Message_Text.Visibility= Visibility.Collapsed;
			}else
			{
				Message_Text.Visibility= Visibility.Visible;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{



		}
	}
}

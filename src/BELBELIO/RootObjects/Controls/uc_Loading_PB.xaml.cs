/*
 * A loading overlay that exposes its note text and visibility as properties. Setting the
 * visibility also turns the progress bar's indeterminate animation on when the overlay is shown
 * and off otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

using BELBELIO.RootObjects.Classes;

namespace BELBELIO.RootObjects.Controls {
    /// <summary>
    /// Interaction logic for uc_Loading_PB.xaml
    /// </summary>
    public partial class uc_Loading_PB : UserControl {
        public uc_Loading_PB() {
            this.InitializeComponent();
        }

        public string SetDisplayText {
            get { return this.Loading_Progressbar_Note.Text; }
            set { this.Loading_Progressbar_Note.Text = value; }
        }

        /// <summary>
        /// Reads the grid's visibility directly, but writes go through visability_fixup so the
        /// bar's animation state always follows the grid.
        /// </summary>
        public Visibility SetVisibility {
            get { return this.LoadingGrid.Visibility; }
            set { visability_fixup(value); }
        }
        private void visability_fixup(Visibility value) {
            this.LoadingGrid.Visibility = value;

            // Only Visible starts the animation; Hidden and Collapsed both stop it.
            if (value == Visibility.Visible) {
                this.LoadingProgressBar.IsIndeterminate = true;
            } else {
                this.LoadingProgressBar.IsIndeterminate = false;
            }
        }

        private void Loading_Progressbar_Note_MouseUp(object sender, MouseButtonEventArgs e) {
        }
    }
}

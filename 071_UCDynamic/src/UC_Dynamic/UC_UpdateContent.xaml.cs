/*
 * Shows an install wait popup. SetTemplate chooses which parts are visible and resets the bar;
 * Update then writes the status text and, only when the bar was enabled, the percentage and bar
 * value.
 */
using System;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_UpdateContent.xaml
    /// </summary>
    public partial class UC_UpdateContent : UserControl
    {
        /// <summary>
        /// Remembers the last SetTemplate choice, so Update leaves the progress fields alone while
        /// the bar is hidden.
        /// </summary>
        bool _ShowProgressBar = false;

        public UC_UpdateContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Drags the application's main window from this area; WPF's DragMove requires the left
        /// mouse button to be down.
        /// </summary>
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Application.Current.MainWindow.DragMove();
        }

        internal void SetTemplate(bool ShowAnimation, bool ShowProgressBar)
        {
            Grid_Animation.Visibility = ShowAnimation ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            StackPanel_Animation_Progress.Visibility = ShowProgressBar ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // The bar restarts at 0 on every template change.
            pb_install.Value = 0;
            pb_install.Visibility = ShowProgressBar ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            _ShowProgressBar = ShowProgressBar;
        }

        internal void Update(string sDownloadPercent, string sInstallPercent, string sStr)
        {
            if (_ShowProgressBar)
            {
                Txt_Percentage.Text = sDownloadPercent;
                pb_install.Value = Convert.ToDouble(sInstallPercent);
            }

            Txt_ShowStr.Text = sStr;
        }
    }
}

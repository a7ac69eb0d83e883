/*
 * Owned pop-up that steps through three image panels, one per Next click, and hides itself after
 * the last panel or when closed; ResetWindow returns it to the first panel, so a reused instance
 * starts over.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CS_CommonAPI;

namespace UC_General_Settings
{
    /// <summary>
    /// Interaction logic for Window_EyeQ.xaml
    /// </summary>
    public partial class Window_EyeQ : Window
    {
        /// <summary>
        /// DataCenter.MainEntry must exist before construction, since the four images load through
        /// its LoadImgeFile. Path_Root is joined to each relative path without a separator, so it
        /// has to end in a backslash for a path like ...\General
        /// Settings\Image\eyecare_distance.png to form.
        /// </summary>
        public Window_EyeQ()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();

            String URI_image_Eyecare_distance = DataCenter.PlatformInfo.Path_Root + "General Settings\\Image\\eyecare_distance.png";
            BitmapSource eyecare_distance = DataCenter.MainEntry.LoadImgeFile(URI_image_Eyecare_distance);
            Img_distance.Source = eyecare_distance;

            String URI_image_Eyecare_amsle = DataCenter.PlatformInfo.Path_Root + "General Settings\\Image\\eyecare_amsler.png";
            BitmapSource eyecare_amsler = DataCenter.MainEntry.LoadImgeFile(URI_image_Eyecare_amsle);
            Img_Eyecare_amsler.Source = eyecare_amsler;

            String URI_image_Eyecare_astigmatism = DataCenter.PlatformInfo.Path_Root + "General Settings\\Image\\eyecare_astigmatism.png";
            BitmapSource eyecare_astigmatism = DataCenter.MainEntry.LoadImgeFile(URI_image_Eyecare_astigmatism);
            Img_Eyecare_astigmatism.Source = eyecare_astigmatism;

            String URI_image_Eyecare_posture = DataCenter.PlatformInfo.Path_Root + "General Settings\\Image\\eyecare_posture.png";
            BitmapSource eyecare_posture = DataCenter.MainEntry.LoadImgeFile(URI_image_Eyecare_posture);
            Img_Eyecare_posture.Source = eyecare_posture;

        }

        /// <summary>
        /// Serves both Next and Btn_Close. Close resets and hides at once; Next moves Grid_Image1
        /// to 2 to 3, and from 3 resets and hides. Hide is used instead of Close so the same
        /// instance can be shown again, which a closed Window cannot.
        /// </summary>
        private void Btn_Next_Click(object sender, RoutedEventArgs e)
        {
            if (ReferenceEquals(sender, Btn_Close))
            {
                ResetWindow();
                Hide();
                return;
            }
            if (Grid_Image1.IsVisible)
            {
                this.Grid_Image1.Visibility = System.Windows.Visibility.Hidden;
                this.Grid_Image2.Visibility = System.Windows.Visibility.Visible;
            }
            else if (Grid_Image2.IsVisible)
            {
                this.Grid_Image2.Visibility = System.Windows.Visibility.Hidden;
                this.Grid_Image3.Visibility = System.Windows.Visibility.Visible;
            }
            else if (Grid_Image3.IsVisible)
            {
                ResetWindow();
                Hide();
            }

        }

        /// <summary>
        /// Hidden rather than Collapsed keeps each grid's layout space, so the window's layout
        /// stays the same from panel to panel.
        /// </summary>
        public void ResetWindow()
        {
            this.Grid_Image1.Visibility = System.Windows.Visibility.Visible;
            this.Grid_Image2.Visibility = System.Windows.Visibility.Hidden;
            this.Grid_Image3.Visibility = System.Windows.Visibility.Hidden;
        }

    }
}

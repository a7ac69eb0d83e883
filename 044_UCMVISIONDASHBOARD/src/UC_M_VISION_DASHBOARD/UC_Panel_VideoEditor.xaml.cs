using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Plays the video picked for the image list; OK has FFmpeg turn it into the LCD's video in the
    /// list's folder for the current screen direction and adds its tile.
    /// </summary>
    public partial class UC_Panel_VideoEditor : UserControl
    {
        private string InputFile = "";

        public UC_Panel_VideoEditor()
        {
            InitializeComponent();
        }

        public void InputVideo(string FileName)
        {
            InputFile = FileName;
            VideoPreview.Source = new Uri(FileName);
            VideoPreview.Play();
        }

        private void Close()
        {
            VideoPreview.Stop();
            VideoPreview.Close();
            MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The output is named by the time, as the panel names the files it adds, and the panel's
        /// own encoder settings are used; the encoder is not waited on.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            UC_Panel_OLED3 panel = MainData.Panel_OLED3;
            int direction = panel.Panel_DirectionSetting.CurrentDirection;
            string output = panel.BasePath + @"\LCD\Image" + (direction == 1 || direction == 3 ? "H" : "V") + @"\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp4";
            ProcessStartInfo info = new ProcessStartInfo("\"" + panel.FFmpegPath + "\"");
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.Arguments = "-hide_banner -y -i \"" + InputFile + "\" -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + output + "\"";
            Close();
            Process.Start(info);
            panel.AddVideoToUI("Video", output);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            MainData.Panel_OLED3.ResumeVideo();
        }
    }
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Shows the image or GIF picked for the image or banner list; OK hands it to the panel, which
    /// stores it in the list's folder, has it turned into the LCD's video and adds its tile.
    /// </summary>
    public partial class UC_Panel_ImageEditor : UserControl
    {
        public bool bInputFileSuccess = false;
        /// <summary>A GIF with a single frame (the panel encodes it as a still).</summary>
        public bool bIsFrameOnlyOne = false;
        private string InputFile = "";
        private string FunctionMode = "";

        public UC_Panel_ImageEditor()
        {
            InitializeComponent();
        }

        /// <summary>Loads the file for "Image" or "Banner"; bInputFileSuccess tells whether it could be read.</summary>
        public void InputImage(string FileName, string functionmode)
        {
            InputFile = FileName;
            FunctionMode = functionmode;
            try
            {
                using (FileStream stream = File.OpenRead(FileName))
                {
                    BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                    bIsFrameOnlyOne = decoder.Frames.Count == 1;
                    ImgPreview.Source = decoder.Frames[0];
                }
                bInputFileSuccess = true;
            }
            catch (Exception)
            {
                bInputFileSuccess = false;
            }
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            string type = Path.GetExtension(InputFile).Equals(".gif", StringComparison.OrdinalIgnoreCase) ? "Gif" : "Image";
            MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Hidden;
            MainData.Panel_OLED3.AddImageToUI(type, InputFile, FunctionMode);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.gridEditImage.Visibility = Visibility.Hidden;
        }
    }
}

/*
 * Lets the user delete, apply or dismiss one numbered image slot of a GIF or banner set, in
 * vertical or horizontal form. SetPara must run first: it parses the slot name into a folder
 * (FilePath) and a slot digit (rdbIndex), and clears bDelete. Each button handler then reads these
 * fields and reaches into DataCenter.main_window. Delete removes the slot's .bmp, upload copies
 * the slot's image into the matching LCD preview, and back unchecks the slot's radio button. Each
 * of the three asks the main window to close the panel through DeleteUpload_Close.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    public partial class UC_Panel_UploadDelete : UserControl
    {
        /// <summary>
        /// True only after the delete button has been pressed. SetPara, upload and back all set it
        /// back to false, so it tells whether the last action on this panel was a delete.
        /// </summary>
        public bool bDelete = false;

        /// <summary>
        /// Slot name given to SetPara. Every handler branches first on whether it contains "GifImg"
        /// or "Banner", then on whether it contains "V" or "H".
        /// </summary>
        public string name = "";
        /// <summary>
        /// Folder of the slot's images, ending in a backslash so the slot digit and ".bmp" can be
        /// appended directly. The delete and upload handlers replace it with the full file path
        /// when that file exists, and it keeps that value until SetPara assigns a folder again.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Last character of name, used both as the file name stem and as the switch key "1" to
        /// "6".
        /// </summary>
        public string rdbIndex = "";

        public UC_Panel_UploadDelete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Example: "BannerH4" contains "Banner" and "H", so FilePath becomes the BannerH folder
        /// and rdbIndex becomes "4".
        /// </summary>
        public void SetPara(string _name)
        {
            name = _name;

            // "V" is tested before "H", so a name holding both letters picks the vertical folder.
            // A name that matches neither kind, or neither letter, leaves FilePath with whatever
            // value it had before.
            if (name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                    FilePath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\GifImageV\";
                else if (name.IndexOf("H") > -1)
                    FilePath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\GifImageH\";
            }
            else if (name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                    FilePath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerV\";
                else if (name.IndexOf("H") > -1)
                    FilePath = @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\BannerH\";
            }

            // name must be non-empty: for an empty string Length - 1 is -1, and Substring throws
            // ArgumentOutOfRangeException.
            rdbIndex = name.Substring(name.Length - 1);

            bDelete = false;
        }

        /// <summary>
        /// Marks the panel as a delete, asks the main window to close it, and then removes the
        /// slot's bitmap if one is on disk.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Set before DeleteUpload_Close, so the flag is already true if anything reads it
            // during that call.
            bDelete = true;
            DataCenter.main_window.DeleteUpload_Close();

            // FilePath is extended with the file name only when that .bmp exists; otherwise it
            // stays the folder path and nothing is deleted.
            if (File.Exists(FilePath + rdbIndex + ".bmp"))
            {
                FilePath = FilePath + rdbIndex + ".bmp";
                File.Delete(FilePath);
            }
        }

        /// <summary>
        /// Shows the chosen slot's image in the LCD preview for the same orientation, then closes
        /// the panel. No file is read or written here beyond the existence check.
        /// </summary>
        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            bDelete = false;

            // This makes the same extension as the delete handler, but FilePath is not used again
            // in this method.
            if (File.Exists(FilePath + rdbIndex + ".bmp")) FilePath = FilePath + rdbIndex + ".bmp";

            // The four switches below share one pattern. Kind and orientation pick the target
            // preview (LCD_previewV or LCD_previewH) and the source image set, and rdbIndex "1" to
            // "6" picks the slot. Any other value leaves the preview as it was.
            if (name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV1.Source; break;
                        case "2": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV2.Source; break;
                        case "3": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV3.Source; break;
                        case "4": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV4.Source; break;
                        case "5": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV5.Source; break;
                        case "6": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileGifImgV6.Source; break;
                        default: break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH1.Source; break;
                        case "2": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH2.Source; break;
                        case "3": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH3.Source; break;
                        case "4": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH4.Source; break;
                        case "5": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH5.Source; break;
                        case "6": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileGifImgH6.Source; break;
                        default: break;
                    }
                }
            }
            else if (name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV1.Source; break;
                        case "2": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV2.Source; break;
                        case "3": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV3.Source; break;
                        case "4": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV4.Source; break;
                        case "5": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV5.Source; break;
                        case "6": DataCenter.main_window.LCD_previewV.Source = DataCenter.main_window.ProfileBannerImgV6.Source; break;
                        default: break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH1.Source; break;
                        case "2": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH2.Source; break;
                        case "3": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH3.Source; break;
                        case "4": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH4.Source; break;
                        case "5": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH5.Source; break;
                        case "6": DataCenter.main_window.LCD_previewH.Source = DataCenter.main_window.ProfileBannerImgH6.Source; break;
                        default: break;
                    }
                }
            }

            // Runs whether or not a slot matched, so the panel closes even when the preview was
            // not changed.
            DataCenter.main_window.DeleteUpload_Close();
        }

        /// <summary>
        /// Dismisses the choice by unchecking the slot's radio button in the main window, then
        /// closes the panel. Files and previews are left untouched.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            bDelete = false;

            // Uses the same kind, orientation and slot selection as the upload handler, applied to
            // the rdbProfile radio buttons instead of the previews. Digits outside "1" to "6"
            // uncheck nothing.
            if (name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.rdbProfileGifImgV1.IsChecked = false; break;
                        case "2": DataCenter.main_window.rdbProfileGifImgV2.IsChecked = false; break;
                        case "3": DataCenter.main_window.rdbProfileGifImgV3.IsChecked = false; break;
                        case "4": DataCenter.main_window.rdbProfileGifImgV4.IsChecked = false; break;
                        case "5": DataCenter.main_window.rdbProfileGifImgV5.IsChecked = false; break;
                        case "6": DataCenter.main_window.rdbProfileGifImgV6.IsChecked = false; break;
                        default: break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.rdbProfileGifImgH1.IsChecked = false; break;
                        case "2": DataCenter.main_window.rdbProfileGifImgH2.IsChecked = false; break;
                        case "3": DataCenter.main_window.rdbProfileGifImgH3.IsChecked = false; break;
                        case "4": DataCenter.main_window.rdbProfileGifImgH4.IsChecked = false; break;
                        case "5": DataCenter.main_window.rdbProfileGifImgH5.IsChecked = false; break;
                        case "6": DataCenter.main_window.rdbProfileGifImgH6.IsChecked = false; break;
                        default: break;
                    }
                }
            }
            else if (name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.rdbProfileBannerImgV1.IsChecked = false; break;
                        case "2": DataCenter.main_window.rdbProfileBannerImgV2.IsChecked = false; break;
                        case "3": DataCenter.main_window.rdbProfileBannerImgV3.IsChecked = false; break;
                        case "4": DataCenter.main_window.rdbProfileBannerImgV4.IsChecked = false; break;
                        case "5": DataCenter.main_window.rdbProfileBannerImgV5.IsChecked = false; break;
                        case "6": DataCenter.main_window.rdbProfileBannerImgV6.IsChecked = false; break;
                        default: break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1": DataCenter.main_window.rdbProfileBannerImgH1.IsChecked = false; break;
                        case "2": DataCenter.main_window.rdbProfileBannerImgH2.IsChecked = false; break;
                        case "3": DataCenter.main_window.rdbProfileBannerImgH3.IsChecked = false; break;
                        case "4": DataCenter.main_window.rdbProfileBannerImgH4.IsChecked = false; break;
                        case "5": DataCenter.main_window.rdbProfileBannerImgH5.IsChecked = false; break;
                        case "6": DataCenter.main_window.rdbProfileBannerImgH6.IsChecked = false; break;
                        default: break;
                    }
                }
            }

            DataCenter.main_window.DeleteUpload_Close();
        }
    }
}

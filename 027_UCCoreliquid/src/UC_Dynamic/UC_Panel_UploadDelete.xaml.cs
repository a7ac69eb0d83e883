/*
 * Handles a small dialog that acts on one numbered image slot, picked from a name string passed to
 * SetPara. SetPara must run first: it derives an image folder from whether the name contains
 * "GifImg" or "Banner" and "V" or "H", and takes the slot number from the name's last character.
 * The delete handler removes that slot's .bmp file, the upload handler copies the slot's profile
 * image into the main window's vertical or horizontal LCD preview, and the back handler unchecks
 * the slot's radio button. Each handler closes the dialog through the main window's
 * DeleteUpload_Close and leaves bDelete showing whether delete was chosen.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using CommonAPI;

namespace UC_Dynamic
{
    public partial class UC_Panel_UploadDelete : UserControl
    {
        /// <summary>
        /// True only after the delete handler runs; SetPara and the upload and back handlers set it
        /// back to false.
        /// </summary>
        public bool bDelete = false;
        /// <summary>
        /// The name last given to SetPara; every handler tests it again for "GifImg"/"Banner" and
        /// "V"/"H" to pick its targets.
        /// </summary>
        public string name = "";
        /// <summary>
        /// Folder chosen by SetPara, ending in a backslash so the slot's file name can be appended.
        /// It is not cleared when the name matches no branch, so it keeps its earlier value then,
        /// and the delete and upload handlers may overwrite it with a full file path.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Slot number as a one-character string such as "3"; the handlers act only on "1" through
        /// "6".
        /// </summary>
        public string rdbIndex = "";

        public UC_Panel_UploadDelete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the dialog's buttons are used, since all handlers read the fields
        /// set here.
        /// </summary>
        public void SetPara(string _name)
        {
            name = _name;
            // The tests are case-sensitive substring searches, and "V" is tested before "H", so a
            // name holding both letters picks the vertical folder. For example
            // "rdbProfileGifImgV3" yields the GifImageV folder and slot "3".
            if(name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    FilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\GifImageV\\";
                }else if(name.IndexOf("H") > -1)
                {
                    FilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\GifImageH\\";
                }
                
            }else if(name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    FilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerV\\";
                }
                else if (name.IndexOf("H") > -1)
                {
                    FilePath = "C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\BannerH\\";
                }
            }
            // Takes the last character as the slot number, so only single-digit slots work; an
            // empty name makes Substring throw because the start index becomes -1.
            rdbIndex = name.Substring(name.Length - 1);
            bDelete = false;
        }

        /// <summary>
        /// Sets bDelete, closes the dialog, then deletes the slot's bitmap if it is present; a
        /// missing file is skipped without any message.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bDelete = true;
            MainData.main_window.DeleteUpload_Close();
            // With the folder from the SetPara example and slot "3", the file checked is the
            // GifImageV folder plus "3.bmp".
            if (File.Exists(FilePath + rdbIndex + ".bmp"))
            {
                // FilePath now holds the full file name instead of the folder, so SetPara has to
                // run again before another action on this panel; appending once more would give a
                // path ending in "3.bmp3.bmp".
                FilePath = FilePath + rdbIndex + ".bmp";
                File.Delete(FilePath);
            }
        }

        /// <summary>
        /// Shows the chosen slot's image in the LCD preview: the source of the matching profile
        /// image is assigned to LCD_previewV or LCD_previewH, then the dialog closes.
        /// </summary>
        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            bDelete = false;
            // As in the delete handler, FilePath becomes the full file name when the file exists;
            // the rest of this method does not read it.
            if (File.Exists(FilePath + rdbIndex + ".bmp"))
            {
                FilePath = FilePath + rdbIndex + ".bmp";
            }

            // The same GifImg/Banner then V/H order as SetPara decides which preview and which
            // image set are used; a name matching none of them changes no preview.
            if (name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    // Slot "3" in the vertical GIF set, for example, copies ProfileGifImgV3's
                    // source; a slot outside "1" to "6" falls through every case and leaves the
                    // preview as it was.
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV1.Source;
                            break;
                        case "2":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV2.Source;
                            break;
                        case "3":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV3.Source;
                            break;
                        case "4":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV4.Source;
                            break;
                        case "5":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV5.Source;
                            break;
                        case "6":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileGifImgV6.Source;
                            break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH1.Source;
                            break;
                        case "2":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH2.Source;
                            break;
                        case "3":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH3.Source;
                            break;
                        case "4":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH4.Source;
                            break;
                        case "5":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH5.Source;
                            break;
                        case "6":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileGifImgH6.Source;
                            break;
                    }
                }
            }
            else if (name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV1.Source;
                            break;
                        case "2":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV2.Source;
                            break;
                        case "3":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV3.Source;
                            break;
                        case "4":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV4.Source;
                            break;
                        case "5":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV5.Source;
                            break;
                        case "6":
                            MainData.main_window.LCD_previewV.Source = MainData.main_window.ProfileBannerImgV6.Source;
                            break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH1.Source;
                            break;
                        case "2":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH2.Source;
                            break;
                        case "3":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH3.Source;
                            break;
                        case "4":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH4.Source;
                            break;
                        case "5":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH5.Source;
                            break;
                        case "6":
                            MainData.main_window.LCD_previewH.Source = MainData.main_window.ProfileBannerImgH6.Source;
                            break;
                    }
                }
            }
            // Closing happens after the preview is set, whereas the delete handler closes before
            // it touches the file.
            MainData.main_window.DeleteUpload_Close();
        }

        /// <summary>
        /// Backs out of the choice: unchecks the radio button that matches the slot, such as
        /// rdbProfileBannerImgH2 for a horizontal banner name ending in "2", without touching files
        /// or previews.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            bDelete = false; 
            if (name.IndexOf("GifImg") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.rdbProfileGifImgV1.IsChecked = false;
                            break;
                        case "2":
                            MainData.main_window.rdbProfileGifImgV2.IsChecked = false;
                            break;
                        case "3":
                            MainData.main_window.rdbProfileGifImgV3.IsChecked = false;
                            break;
                        case "4":
                            MainData.main_window.rdbProfileGifImgV4.IsChecked = false;
                            break;
                        case "5":
                            MainData.main_window.rdbProfileGifImgV5.IsChecked = false;
                            break;
                        case "6":
                            MainData.main_window.rdbProfileGifImgV6.IsChecked = false;
                            break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.rdbProfileGifImgH1.IsChecked = false;
                            break;
                        case "2":
                            MainData.main_window.rdbProfileGifImgH2.IsChecked = false;
                            break;
                        case "3":
                            MainData.main_window.rdbProfileGifImgH3.IsChecked = false;
                            break;
                        case "4":
                            MainData.main_window.rdbProfileGifImgH4.IsChecked = false;
                            break;
                        case "5":
                            MainData.main_window.rdbProfileGifImgH5.IsChecked = false;
                            break;
                        case "6":
                            MainData.main_window.rdbProfileGifImgH6.IsChecked = false;
                            break;
                    }
                }
            }
            else if (name.IndexOf("Banner") > -1)
            {
                if (name.IndexOf("V") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.rdbProfileBannerImgV1.IsChecked = false;
                            break;
                        case "2":
                            MainData.main_window.rdbProfileBannerImgV2.IsChecked = false;
                            break;
                        case "3":
                            MainData.main_window.rdbProfileBannerImgV3.IsChecked = false;
                            break;
                        case "4":
                            MainData.main_window.rdbProfileBannerImgV4.IsChecked = false;
                            break;
                        case "5":
                            MainData.main_window.rdbProfileBannerImgV5.IsChecked = false;
                            break;
                        case "6":
                            MainData.main_window.rdbProfileBannerImgV6.IsChecked = false;
                            break;
                    }
                }
                else if (name.IndexOf("H") > -1)
                {
                    switch (rdbIndex)
                    {
                        case "1":
                            MainData.main_window.rdbProfileBannerImgH1.IsChecked = false;
                            break;
                        case "2":
                            MainData.main_window.rdbProfileBannerImgH2.IsChecked = false;
                            break;
                        case "3":
                            MainData.main_window.rdbProfileBannerImgH3.IsChecked = false;
                            break;
                        case "4":
                            MainData.main_window.rdbProfileBannerImgH4.IsChecked = false;
                            break;
                        case "5":
                            MainData.main_window.rdbProfileBannerImgH5.IsChecked = false;
                            break;
                        case "6":
                            MainData.main_window.rdbProfileBannerImgH6.IsChecked = false;
                            break;
                    }
                }
            }
            // Runs even when no radio button matched, so the dialog closes on every path through
            // this handler.
            MainData.main_window.DeleteUpload_Close();
        }
    }
}

/*
 * Handles the LCD page's choices of banner and clock picture for the vertical and horizontal
 * previews, plus a notification OK button and the fan-speed checkboxes. Each radio handler reads
 * its slot number from the last character of the sender's name, shows the matching picture in
 * LCD_previewV or LCD_previewH, and stores the choice through MainData and SetRegKey_LCD. Default
 * banner and clock handlers also check the same-numbered radio in the other orientation, and use
 * bBannerEvent or bClockEvent so that the mirrored handler does not mirror back again. Profile
 * banner handlers either resend a stored picture or copy a newly picked file into
 * BasePath\LCD\BannerV or BannerH. CurrentBannerIndex covers default slots 0-3 and profile slots
 * 4-9, so a cancelled file pick can restore the earlier radio. Every radio handler returns at once
 * until bInitial is true.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using static UC_Coreliquid.DataCenter;
using static UC_Coreliquid.MainData;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Vertical default-banner selection. A name ending in "3" gives index "3", so
        /// SetBannerDefault(2) is called and CurrentBannerIndex becomes 2. That zero-based value is
        /// the one the profile handlers fall back to when a file pick is cancelled.
        /// </summary>
        private void RdbDefaultBannerImgV_Checked(object sender, RoutedEventArgs e)
        {
            // Radio changes made before bInitial is set, such as during page setup, are ignored,
            // so they cause no upload and no registry write.
            if (!bInitial) return;

            var rbCheck = sender as RadioButton;
            // Relies on each radio name ending in a single digit. If the last character is not a
            // digit, Convert.ToInt32 below throws.
            var index = rbCheck.Name.Substring(rbCheck.Name.Length - 1);
            MainData.SetBannerDefault(Convert.ToInt32(index) - 1);
            CurrentBannerIndex = Convert.ToInt32(index) - 1;
            switch (index)
            {
                case "1":
                    LCD_previewV.Source = DefaultBannerImgV1.Source;
                    // Mirrors the choice to the horizontal radio. Setting IsChecked to false and
                    // then true makes WPF raise Checked even if that radio was already checked, so
                    // its handler always runs. Because bBannerEvent is true during that run, the
                    // horizontal handler updates only its own preview and does not check this
                    // radio again.
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH1.IsChecked = false;
                        rdbDefaultBannerImgH1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewV.Source = DefaultBannerImgV2.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH2.IsChecked = false;
                        rdbDefaultBannerImgH2.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewV.Source = DefaultBannerImgV3.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH3.IsChecked = false;
                        rdbDefaultBannerImgH3.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "4":
                    LCD_previewV.Source = DefaultBannerImgV4.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgH4.IsChecked = false;
                        rdbDefaultBannerImgH4.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
            }
            // The mirrored handler has already stored the same index by this point, so this write
            // leaves the registry with the value chosen here.
            SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
        }

        /// <summary>
        /// Vertical profile banner slots 1-6. The radio's Tag is a per-slot flag: "1" means a
        /// picture is already stored for the slot, and any other value opens a file picker.
        /// </summary>
        private void RdbProfileBannerImgV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            var button = sender as RadioButton;
            // Tag.ToString needs a non-null Tag, so each profile radio must have a Tag set before
            // it can be checked.
            var buttonTag = button.Tag.ToString();
            var index = button.Name.Substring(button.Name.Length - 1);
            // Folder holding the vertical profile pictures, each named by its slot number plus its
            // extension.
            var pathtemp = BasePath + "\\LCD\\BannerV\\";

            if (buttonTag == "1") // upload image (already had file)
            {
                // The stored picture for this slot is re-sent whatever extension it was saved
                // with.
                var stored = FindProfileImage(pathtemp, index);
                // If no stored file is found, nothing is uploaded, but the preview still switches
                // to the slot's thumbnail and the index is still saved.
                if (stored != null)
                {
                    pathtemp = stored;
                    UploadProfile("Banner", pathtemp);
                }
                switch (index)
                {
                    case "1":
                        LCD_previewV.Source = ProfileBannerImgV1.Source;
                        break;
                    case "2":
                        LCD_previewV.Source = ProfileBannerImgV2.Source;
                        break;
                    case "3":
                        LCD_previewV.Source = ProfileBannerImgV3.Source;
                        break;
                    case "4":
                        LCD_previewV.Source = ProfileBannerImgV4.Source;
                        break;
                    case "5":
                        LCD_previewV.Source = ProfileBannerImgV5.Source;
                        break;
                    case "6":
                        LCD_previewV.Source = ProfileBannerImgV6.Source;
                        break;
                }
                // Profile slots come after the four default slots. For example, slot "2" gives 2 +
                // 4 - 1 = 5.
                CurrentBannerIndex = Convert.ToInt32(index) + 4 - 1; // profile 5~10 -> Index 4~9
                SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
            }
            else // select a file (no file or none)
            {
                // An empty string means no file was chosen, which leads to the restore branch
                // below.
                var file = GetOpenFile(0);
                if (file != "")
                {
                    // The target name is the slot number plus the last four characters of the
                    // chosen path. For example, "D:\pics\sky.png" in slot 3 becomes BannerV\3.png.
                    // File.Copy with overwrite set to true replaces any earlier picture of that
                    // name.
                    var pathFile = pathtemp + index + file.Substring(file.Length - 4);
                    File.Copy(file, pathFile, true);
                    // Marks the slot as filled, so the next check of this radio takes the resend
                    // branch instead of opening the picker.
                    button.Tag = "1";
                    UploadProfile("Banner", pathFile);
                    var stream = new FileStream(pathFile, FileMode.Open);
                    BitmapImage BannerImage = new BitmapImage();
                    BannerImage.BeginInit();
                    // OnLoad decodes the whole picture during EndInit. This lets the stream be
                    // closed further down while the image stays usable, and the copied file is no
                    // longer held open when a later pick overwrites it.
                    BannerImage.CacheOption = BitmapCacheOption.OnLoad;
                    BannerImage.StreamSource = stream;
                    BannerImage.EndInit();
                    switch (index)
                    {
                        case "1":
                            ProfileBannerImgV1.Source = BannerImage;
                            // Once the thumbnail for the picked slot has a picture, it is made
                            // fully opaque.
                            ProfileBannerImgV1.Opacity = 1;
                            break;
                        case "2":
                            ProfileBannerImgV2.Source = BannerImage;
                            ProfileBannerImgV2.Opacity = 1;
                            break;
                        case "3":
                            ProfileBannerImgV3.Source = BannerImage;
                            ProfileBannerImgV3.Opacity = 1;
                            break;
                        case "4":
                            ProfileBannerImgV4.Source = BannerImage;
                            ProfileBannerImgV4.Opacity = 1;
                            break;
                        case "5":
                            ProfileBannerImgV5.Source = BannerImage;
                            ProfileBannerImgV5.Opacity = 1;
                            break;
                        case "6":
                            ProfileBannerImgV6.Source = BannerImage;
                            ProfileBannerImgV6.Opacity = 1;
                            break;
                    }
                    // The same BitmapImage object serves as both the slot thumbnail and the
                    // preview.
                    LCD_previewV.Source = BannerImage;
                    stream.Close();
                    CurrentBannerIndex = Convert.ToInt32(index) + 4 - 1; // profile 5~10 -> Index 4~9
                    SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                }
                else {
                    // For a cancelled pick, this radio is unchecked and the radio for
                    // CurrentBannerIndex is checked again. Values 0-3 map to default slots 1-4 and
                    // values 4-9 map to profile slots 1-6. Setting IsChecked runs that radio's
                    // Checked handler when its state changes.
                    button.IsChecked = false;
                    switch (CurrentBannerIndex)
                    {
                        case 0: rdbDefaultBannerImgV1.IsChecked = true; break;
                        case 1: rdbDefaultBannerImgV2.IsChecked = true; break;
                        case 2: rdbDefaultBannerImgV3.IsChecked = true; break;
                        case 3: rdbDefaultBannerImgV4.IsChecked = true; break;
                        case 4: rdbProfileBannerImgV1.IsChecked = true; break;
                        case 5: rdbProfileBannerImgV2.IsChecked = true; break;
                        case 6: rdbProfileBannerImgV3.IsChecked = true; break;
                        case 7: rdbProfileBannerImgV4.IsChecked = true; break;
                        case 8: rdbProfileBannerImgV5.IsChecked = true; break;
                        case 9: rdbProfileBannerImgV6.IsChecked = true; break;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical default-banner handler. It writes LCD_previewH
        /// and mirrors the choice to the vertical radios.
        /// </summary>
        private void RdbDefaultBannerImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            var rbCheck = sender as RadioButton;
            var index = rbCheck.Name.Substring(rbCheck.Name.Length - 1);
            MainData.SetBannerDefault(Convert.ToInt32(index) - 1);
            CurrentBannerIndex = Convert.ToInt32(index) - 1;
            switch (index)
            {
                case "1":
                    LCD_previewH.Source = DefaultBannerImgH1.Source;
                    // When this handler is reached from the vertical handler, bBannerEvent is
                    // already true, so this block is skipped and mirroring stops after one hop.
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV1.IsChecked = false;
                        rdbDefaultBannerImgV1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewH.Source = DefaultBannerImgH2.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV2.IsChecked = false;
                        rdbDefaultBannerImgV2.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewH.Source = DefaultBannerImgH3.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV3.IsChecked = false;
                        rdbDefaultBannerImgV3.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
                case "4":
                    LCD_previewH.Source = DefaultBannerImgH4.Source;
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        rdbDefaultBannerImgV4.IsChecked = false;
                        rdbDefaultBannerImgV4.IsChecked = true;
                        bBannerEvent = false;
                    }
                    break;
            }
            SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
        }

        /// <summary>
        /// Horizontal profile banner handler. It uses the BannerH folder, the horizontal thumbnails
        /// and GetOpenFile(1). Unlike the default handlers, profile choices are not mirrored to the
        /// other orientation.
        /// </summary>
        private void RdbProfileBannerImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            var button = sender as RadioButton;
            var buttonTag = button.Tag.ToString();
            var index = button.Name.Substring(button.Name.Length - 1);
            // Folder holding the horizontal profile pictures, named by slot number plus extension.
            var pathtemp = BasePath + "\\LCD\\BannerH\\";
            if (buttonTag == "1") // upload image (already had file)
            {
                var stored = FindProfileImage(pathtemp, index);
                // If no stored file is found, nothing is uploaded, but the preview and the saved
                // index still change.
                if (stored != null)
                {
                    pathtemp = stored;
                    UploadProfile("Banner", pathtemp);
                }
                switch (index)
                {
                    case "1":
                        LCD_previewH.Source = ProfileBannerImgH1.Source;
                        break;
                    case "2":
                        LCD_previewH.Source = ProfileBannerImgH2.Source;
                        break;
                    case "3":
                        LCD_previewH.Source = ProfileBannerImgH3.Source;
                        break;
                    case "4":
                        LCD_previewH.Source = ProfileBannerImgH4.Source;
                        break;
                    case "5":
                        LCD_previewH.Source = ProfileBannerImgH5.Source;
                        break;
                    case "6":
                        LCD_previewH.Source = ProfileBannerImgH6.Source;
                        break;
                }
                // For example, slot "6" gives 6 + 4 - 1 = 9, the last valid index.
                CurrentBannerIndex = Convert.ToInt32(index) + 4 - 1; // profile 5~10 -> Index 4~9
                SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
            }
            else // select a file (no file or none)
            {
                var file = GetOpenFile(1);
                if (file != "")
                {
                    // For example, a chosen "D:\pics\sky.jpg" in slot 1 becomes BannerH\1.jpg,
                    // overwriting any earlier picture of that name.
                    var pathFile = pathtemp + index + file.Substring(file.Length - 4);
                    File.Copy(file, pathFile, true);
                    button.Tag = "1";
                    UploadProfile("Banner", pathFile);
                    var stream = new FileStream(pathFile, FileMode.Open);
                    BitmapImage BannerImage = new BitmapImage();
                    BannerImage.BeginInit();
                    // The stream is fully read at EndInit, so closing it further down keeps both
                    // the preview and the thumbnail intact.
                    BannerImage.CacheOption = BitmapCacheOption.OnLoad;
                    BannerImage.StreamSource = stream;
                    BannerImage.EndInit();
                    switch (index)
                    {
                        case "1":
                            ProfileBannerImgH1.Source = BannerImage;
                            ProfileBannerImgH1.Opacity = 1;
                            break;
                        case "2":
                            ProfileBannerImgH2.Source = BannerImage;
                            ProfileBannerImgH2.Opacity = 1;
                            break;
                        case "3":
                            ProfileBannerImgH3.Source = BannerImage;
                            ProfileBannerImgH3.Opacity = 1;
                            break;
                        case "4":
                            ProfileBannerImgH4.Source = BannerImage;
                            ProfileBannerImgH4.Opacity = 1;
                            break;
                        case "5":
                            ProfileBannerImgH5.Source = BannerImage;
                            ProfileBannerImgH5.Opacity = 1;
                            break;
                        case "6":
                            ProfileBannerImgH6.Source = BannerImage;
                            ProfileBannerImgH6.Opacity = 1;
                            break;
                    }
                    LCD_previewH.Source = BannerImage;
                    stream.Close();
                    CurrentBannerIndex = Convert.ToInt32(index) + 4 - 1; // profile 5~10 -> Index 4~9
                    SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                }
                else {
                    // For a cancelled pick, the horizontal radio matching CurrentBannerIndex is
                    // checked again, using the same 0-9 mapping as the vertical handler.
                    button.IsChecked = false;
                    switch (CurrentBannerIndex)
                    {
                        case 0: rdbDefaultBannerImgH1.IsChecked = true; break;
                        case 1: rdbDefaultBannerImgH2.IsChecked = true; break;
                        case 2: rdbDefaultBannerImgH3.IsChecked = true; break;
                        case 3: rdbDefaultBannerImgH4.IsChecked = true; break;
                        case 4: rdbProfileBannerImgH1.IsChecked = true; break;
                        case 5: rdbProfileBannerImgH2.IsChecked = true; break;
                        case 6: rdbProfileBannerImgH3.IsChecked = true; break;
                        case 7: rdbProfileBannerImgH4.IsChecked = true; break;
                        case 8: rdbProfileBannerImgH5.IsChecked = true; break;
                        case 9: rdbProfileBannerImgH6.IsChecked = true; break;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical default clock. A name ending in "2" stores ClockType "2" in the registry as a
        /// digit string, sets CurrentClockType to 2 and calls SetClockStyle(1). The stored type is
        /// therefore one-based and the style index is zero-based.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            var rbCheck = sender as RadioButton;
            var index = rbCheck.Name.Substring(rbCheck.Name.Length - 1);
            MainData.SetRegKey_LCD("ClockType", index);
            CurrentClockType = Convert.ToInt32(index);
            MainData.SetClockStyle(CurrentClockType - 1);
            switch (index)
            {
                case "1":
                    LCD_previewV.Source = DefaultClockV1.Source;
                    // Mirrors the choice to the horizontal clock radio. The false-then-true step
                    // forces its Checked handler to run, and bClockEvent stops that handler from
                    // mirroring back.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewV.Source = DefaultClockV2.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewV.Source = DefaultClockV3.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Closes the pop-up notification, then sends MainUI a command buffer made of eight fixed
        /// header bytes followed by the UTF-8 text "Utility", 15 bytes in total.
        /// </summary>
        private void btn_OK(object sender, RoutedEventArgs e)
        {
            // Hides the mask before the notification grid is collapsed.
            Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_PopNotifyMessage.Visibility = Visibility.Collapsed;
            Byte[] Buffer = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05 };
            // JSON_Bytes is a shared field and is overwritten here.
            JSON_Bytes = Encoding.UTF8.GetBytes("Utility");
            // Resizing keeps the eight header bytes and adds room for the text, which is then
            // copied in starting at offset 8.
            Array.Resize(ref Buffer, 8 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, Buffer, 8, JSON_Bytes.Length);
            Transfer_ToUI("MainUI", Buffer);
        }

        /// <summary>
        /// Horizontal counterpart of the vertical clock handler. It writes the same ClockType and
        /// clock style and mirrors the choice to the vertical radios.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            var rbCheck = sender as RadioButton;
            var index = rbCheck.Name.Substring(rbCheck.Name.Length - 1);
            MainData.SetRegKey_LCD("ClockType", index);
            CurrentClockType = Convert.ToInt32(index);
            MainData.SetClockStyle(CurrentClockType - 1);
            switch (index)
            {
                case "1":
                    LCD_previewH.Source = DefaultClockH1.Source;
                    // When this handler is reached from the vertical handler, bClockEvent is
                    // already true, so the vertical radio is not checked again.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":
                    LCD_previewH.Source = DefaultClockH2.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":
                    LCD_previewH.Source = DefaultClockH3.Source;
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Keeps the two fan-speed checkboxes in line with the fan mode stored in the registry
        /// under Component\Coreliquid\Fan.
        /// </summary>
        internal void UpdateFanMode()
        {
            // The value is lowercased, so "Smart", "SMART" or any value containing "smart" counts
            // as smart mode.
            var ss1 = C_Registry.GetKeyValue("Component\\Coreliquid\\Fan", "Mode").ToLower();
            if (ss1.IndexOf("smart") > -1)
            {
                ckbFanSpeed_GISmart.IsEnabled = true;
                ckbFanSpeed_Radiator.IsEnabled = false;
                // A check on the radiator box, which is now disabled, moves to the GI smart box.
                // If neither box was checked, both stay unchecked.
                if (ckbFanSpeed_Radiator.IsChecked == true)
                {
                    ckbFanSpeed_GISmart.IsChecked = true;
                    ckbFanSpeed_Radiator.IsChecked = false;
                }
            }
            else
            {
                ckbFanSpeed_GISmart.IsEnabled = false;
                ckbFanSpeed_Radiator.IsEnabled = true;
                // In any other mode the GI smart box is disabled, and a check on it moves to the
                // radiator box.
                if (ckbFanSpeed_GISmart.IsChecked == true)
                {
                    ckbFanSpeed_GISmart.IsChecked = false;
                    ckbFanSpeed_Radiator.IsChecked = true;
                }
            }
        }
    }
}

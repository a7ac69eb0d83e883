/*
 * Crops, resizes and assembles image files into an animated GIF, and runs the mode radio buttons
 * and the three EZ-mode module combo boxes of this control. CropImageAndSaveAsync crops each file
 * in place through WPF and then rescales it with GDI+ via ImageResizeAndSave.
 * SaveTempFileToGifAsync turns a folder of such frames into a GIF, taking each frame's delay from
 * a list by index. Rbtn_Mode_Click and showLoading work through shared flags (b_RecordAdvMode,
 * b_RecordEZMode, b_Saved, isLoading). The EZ handlers swap preview images and disable the picked
 * module in the other two boxes, and Find_Module_Index and Find_Module_SetToProfile translate
 * between profile module names and localized item text.
 */
using UC_Coreliquid;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Media;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_AIHMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// GetHbitmap hands the caller a GDI bitmap handle that the caller must release with this
        /// call, or one GDI object is lost per image.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Each path is cropped to the rectangle X,Y,Width,Height, overwritten as PNG, then
        /// rescaled in place to resizeWidth×resizeHeigh over BackColor. The work runs on a
        /// thread-pool thread. The first path is returned after all files are done, so an empty
        /// array makes that final index throw.
        /// </summary>
        private async Task<string> CropImageAndSaveAsync(string[] FilesPath, int X, int Y, int Width, int Height, System.Drawing.Color BackColor, int resizeWidth, int resizeHeigh)
        {
            await Task.Run(() =>
            {
                for (int i = 0; i < FilesPath.Length; i++)
                {
                    // Image.FromFile keeps the file locked until the bitmap is disposed, which is
                    // why bit is disposed before the same path is reopened for writing below.
                    System.Drawing.Bitmap bit = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(FilesPath[i]);
                    IntPtr hBitmap = bit.GetHbitmap();
                    // The GDI bitmap is turned into a WPF BitmapSource so that CroppedBitmap can
                    // cut out the requested rectangle in source pixel coordinates.
                    CroppedBitmap Tmp = new CroppedBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions()),
                            new Int32Rect(X, Y, Width, Height));
                    // The handle from GetHbitmap is released as soon as the BitmapSource has been
                    // built from it.
                    DeleteObject(hBitmap);
                    bit.Dispose();
                    // FileMode.Create truncates the source file, so the original is replaced by
                    // PNG data whatever its extension says.
                    Stream SavingFile = new FileStream(FilesPath[i], FileMode.Create);
                    PngBitmapEncoder ImageEncoder = new PngBitmapEncoder();
                    ImageEncoder.Frames.Add(BitmapFrame.Create(Tmp));
                    ImageEncoder.Save(SavingFile);
                    SavingFile.Close();
                    SavingFile.Dispose();
                    // Resize 
                    ImageResizeAndSave(FilesPath[i], FilesPath[i], resizeWidth, resizeHeigh, BackColor);
                }
            }
            );
            // Only the first path is reported, even though every path in the array was rewritten.
            return FilesPath[0];
        }
        /// <summary>
        /// Every file in Temp_ImageFolderPath becomes one frame of the GIF at SaveFilePath. The
        /// i-th file gets DelayDatas[i] as its delay, and DefaultMilliSec goes to the creator.
        /// Frame order follows the order Directory.GetFiles returns, which the API does not promise
        /// to be sorted.
        /// </summary>
        public async Task SaveTempFileToGifAsync(string Temp_ImageFolderPath, string SaveFilePath, int DefaultMilliSec, List<int> DelayDatas)
        {
            await Task.Run(() =>
            {
                // The using block disposes the creator once every file has been tried.
                using (AnimatedGifCreator Giffer = AnimatedGif.Create(SaveFilePath, DefaultMilliSec))
                {
                    string[] filesPath = Directory.GetFiles(Temp_ImageFolderPath);
                    for (int i = 0; i < filesPath.Length; i++)
                    {
                        try
                        {
                            // Image.FromStream needs its stream open for as long as the image is
                            // used, so the stream is closed only after AddFrame has consumed the
                            // image.
                            FileStream stream = System.IO.File.OpenRead(filesPath[i]);
                            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
                            Giffer.AddFrame(image, DelayDatas[i], UC_Coreliquid.GifQuality.Bit4);
                            stream.Close();
                            stream.Dispose();
                            image.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Any failure in one iteration skips that frame and the loop moves on.
                            // Examples are an unreadable file, or DelayDatas having fewer entries
                            // than the folder has files. The message is only kept in a local.
                            string ss = ex.Message;
                        }
                    }
                }
            }
            );
        }
        /// <summary>
        /// Stretches the whole source onto a Width×Height canvas, so aspect ratio is not kept. For
        /// example, 200×100 drawn into 100×100 halves the width and leaves the height alone. Source
        /// and destination may be the same path, as CropImageAndSaveAsync uses them.
        /// </summary>
        private void ImageResizeAndSave(string ImageFilePath, string SaveFilePath, int Width, int Height, System.Drawing.Color color)
        {
            System.Drawing.Bitmap SourceBit = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(ImageFilePath);
            System.Drawing.Bitmap NewBit = new System.Drawing.Bitmap(Width, Height);
            System.Drawing.Graphics grap = System.Drawing.Graphics.FromImage(NewBit);
            grap.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            grap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Filling the canvas first means transparent source pixels end up as this color in the
            // saved PNG.
            grap.Clear(color);
            grap.DrawImage(SourceBit, new System.Drawing.Rectangle(0, 0, NewBit.Width, NewBit.Height),
                           new System.Drawing.Rectangle(0, 0, SourceBit.Width, SourceBit.Height), System.Drawing.GraphicsUnit.Pixel);
            // Disposing the source releases the FromFile lock, which lets the FileStream below
            // overwrite the same path.
            SourceBit.Dispose();

            System.IO.Stream Filestream = new FileStream(SaveFilePath, FileMode.Create);
            NewBit.Save(Filestream, System.Drawing.Imaging.ImageFormat.Png);
            Filestream.Close();
            Filestream.Dispose();
            NewBit.Dispose();
        }

        #region Load GIF
        /// <summary>
        /// Shows the loading popup, then keeps checking isLoading on the UI thread until it turns
        /// false and hides the popup. Each check is marshalled through Dispatcher.Invoke, and there
        /// is no wait between checks.
        /// </summary>
        private void showLoading()
        {
            Dispatcher.Invoke(new Action(() =>
           {
               DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
           }));
            // The flag is set inside the invoked lambda; since Invoke is synchronous, the loop
            // condition sees the change on its next test.
            bool b_LoadingDone = false;
            while (!b_LoadingDone)
            {
                // check if loading completed 
                Dispatcher.Invoke(new Action(() =>
                {
                    if (!isLoading)
                    {
                        // hide popview
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        b_LoadingDone = true;
                    }
                }));
            }
        }
        #endregion

        #region Mode-Click
        /// <summary>
        /// Clicking the mode already recorded does nothing. With unsaved changes (b_Saved false),
        /// the not-saved popup is shown, the other radio button is checked again, and the clicked
        /// name is kept in str_LastSelectItem. Otherwise the mode flags flip and the matching panel
        /// is shown.
        /// </summary>
        private void Rbtn_Mode_Click(object sender, RoutedEventArgs e)
        {
            RadioButton RBtn = sender as RadioButton;
            // Any sender not named Rbtn_Adv_Mode is treated as the EZ button in these early
            // checks.
            if (RBtn.Name.Equals("Rbtn_Adv_Mode"))
            {
                if (b_RecordAdvMode)
                    return;

            }
            else
            {
                if (b_RecordEZMode)
                    return;
            }
            if (!b_Saved)
            {
                Grid_NoSaved_PopView.Visibility = Visibility.Visible;
                // Example: in EZ mode with unsaved changes, clicking Advanced re-checks
                // Rbtn_ez_Mode and stores "Rbtn_Adv_Mode" in str_LastSelectItem.
                if (RBtn.Name.Equals("Rbtn_Adv_Mode"))
                {
                    if (!b_RecordAdvMode)
                        Rbtn_ez_Mode.IsChecked = true;
                }
                else
                {
                    if (!b_RecordEZMode)
                        Rbtn_Adv_Mode.IsChecked = true;
                }
                str_LastSelectItem = RBtn.Name;
                return;
            }
            // Reached only when there are no unsaved changes, so the switch goes ahead.
            if (RBtn.Name.Equals("Rbtn_Adv_Mode"))
            {
                b_RecordAdvMode = true;
                b_RecordEZMode = false;
                img_EZ_Info.Visibility = Visibility.Hidden;
                if (RBtn.IsChecked == true)
                {
                    SP_AdvancedMode.Visibility = Visibility.Visible;
                    Bor_EZ_Mode_Setup.Visibility = Visibility.Hidden;
                    // This placeholder has an empty Name. If no child button carries the Tag
                    // "Checked", the name stays empty and no sub-mode handler is called.
                    Button button = new Button();
                    foreach (var child in StackPanel_Button_Mode.Children.OfType<Button>())
                    {
                        if (child.Tag.ToString().Equals("Checked"))
                        {
                            button = child;
                            break;
                        }
                    }
                    // Re-runs the handler of the sub-mode button tagged "Checked" with null event
                    // args, restoring the advanced view that was active.
                    if (!string.IsNullOrEmpty(button.Name))
                        Button_Mode_Click(button, null);
                }
            }
            else
            {
                // Unlike the earlier checks, the EZ branch here needs the exact name Rbtn_ez_Mode,
                // so any other sender changes no state.
                if (RBtn.Name.Equals("Rbtn_ez_Mode"))
                {
                    b_RecordAdvMode = false;
                    b_RecordEZMode = true;
                    img_EZ_Info.Visibility = Visibility.Visible;
                    if (RBtn.IsChecked == true)
                    {
                        SP_AdvancedMode.Visibility = Visibility.Hidden;
                        Bor_EZ_Mode_Setup.Visibility = Visibility.Visible;
                        // The EZ setup is rebuilt from the current user_Profile each time EZ mode
                        // is entered.
                        Add_EZ_Mode_Module(user_Profile);
                    }
                }
            }
        }
        #endregion

        #region EZ Mode
        /// <summary>
        /// Re-enables every entry so that Disabled_EZ_Selection can start from a clean state; every
        /// entry is expected to be a ComboBoxItem.
        /// </summary>
        private void All_Selection_Enable(ComboBox CB)
        {
            foreach (var i in CB.Items)
            {
                (i as ComboBoxItem).IsEnabled = true;
            }
        }
        /// <summary>
        /// Disables only the first item whose text exactly equals str_ItemName. If no item matches,
        /// the box is left unchanged.
        /// </summary>
        private void Disabled_EZ_Selection(string str_ItemName, ComboBox CB)
        {
            foreach (var i in CB.Items)
            {
                if ((i as ComboBoxItem).Content.ToString() == str_ItemName)
                {
                    (i as ComboBoxItem).IsEnabled = false;
                    break;
                }
            }
        }
        /// <summary>
        /// The left slot picks a middle-size preview by comparing the item text with localized
        /// resource strings. The other two boxes are then reset so that a module chosen in any slot
        /// cannot be picked in another. Example: with Right showing MediaPlayer and Bottom showing
        /// OSD, choosing AudioControl on the left disables AudioControl in both boxes. MediaPlayer
        /// is then disabled in Bottom and OSD in Right.
        /// </summary>
        private void EZ_Combo_Left_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events that only remove a selection carry no added item and are ignored.
            if (e.AddedItems.Count < 1) return;
            ComboBoxItem Item = (ComboBoxItem)e.AddedItems[0];
            if (Item == null) return;
            // Mediaplayer
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_MediaControl") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_MediaPlayer") as BitmapImage;
            }
            // AudioControl
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_AudioControl") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_AudioControl") as BitmapImage;
            }
            // OSDControl 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_OSDControl") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_OSDControl") as BitmapImage;
            }
            // UserScenerio 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_UserScenario") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_UserScenario") as BitmapImage;
            }
            // SystemDiagnosis 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_SystemDiagnosis") as BitmapImage;
            }
            // AIEngine 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_AIEngine") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_Aiengine") as BitmapImage;
            }
            // MysticLight 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_MysticLight") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_MysticLight") as BitmapImage;
            }

            // BTWiFi  
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_BTWIFI") as string))
            {
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_BTWifi") as BitmapImage;
            }
            // Favorite 
            if (Item.Content.ToString().Contains(this.TryFindResource("T_String_AI_HMI_Favorite") as string))
            {
                // Contains rather than Equals, because favorite items carry a "-1" to "-5" suffix;
                // all five favorites share one preview image.
                img_Middle_Left_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_Favorite") as BitmapImage;
            }

            // Re-enabling must come before disabling, otherwise a module freed by this change
            // would stay disabled in the other boxes.
            All_Selection_Enable(EZ_Combo_Right);
            All_Selection_Enable(EZ_Combo_Bottom);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Right);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Bottom);
            // The other boxes' displayed items are disabled in each other, so the two boxes not
            // being changed also cannot pick each other's module.
            Disabled_EZ_Selection(EZ_Combo_Right.SelectionBoxItem.ToString(), EZ_Combo_Bottom);
            Disabled_EZ_Selection(EZ_Combo_Bottom.SelectionBoxItem.ToString(), EZ_Combo_Right);
        }

        /// <summary>
        /// Mirrors the left handler for the right slot. It sets img_Middle_Right_Preview and resets
        /// Left and Bottom instead.
        /// </summary>
        private void EZ_Combo_Right_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count < 1) return;
            ComboBoxItem Item = (ComboBoxItem)e.AddedItems[0];
            if (Item == null) return;
            // Mediaplayer
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_MediaControl") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_MediaPlayer") as BitmapImage;
            }
            // AudioControl
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_AudioControl") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_AudioControl") as BitmapImage;
            }
            // OSDControl 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_OSDControl") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_OSDControl") as BitmapImage;
            }
            // UserScenerio 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_UserScenario") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_UserScenario") as BitmapImage;
            }
            // SystemDiagnosis 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_SystemDiagnosis") as BitmapImage;
            }
            // AIEngine 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_AIEngine") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_Aiengine") as BitmapImage;
            }
            // MysticLight 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_MysticLight") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_MysticLight") as BitmapImage;
            }

            // BTWiFi  
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_BTWIFI") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_BTWifi") as BitmapImage;
            }
            // Favorite 
            if (Item.Content.ToString().Contains(this.TryFindResource("T_String_AI_HMI_Favorite") as string))
            {
                img_Middle_Right_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_middle_Favorite") as BitmapImage;
            }

            // Same reset order as the left handler: Left and Bottom are enabled fully first, then
            // the three current picks are disabled where needed.
            All_Selection_Enable(EZ_Combo_Left);
            All_Selection_Enable(EZ_Combo_Bottom);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Left);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Bottom);
            Disabled_EZ_Selection(EZ_Combo_Left.SelectionBoxItem.ToString(), EZ_Combo_Bottom);
            Disabled_EZ_Selection(EZ_Combo_Bottom.SelectionBoxItem.ToString(), EZ_Combo_Left);
        }

        /// <summary>
        /// Mirrors the other two handlers for the bottom slot, but uses the large preview images.
        /// </summary>
        private void EZ_Combo_Bottom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count < 1) return;
            ComboBoxItem Item = (ComboBoxItem)e.AddedItems[0];
            if (Item == null) return;
            // Mediaplayer
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_MediaControl") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_MediaPlayer") as BitmapImage;
            }
            // AudioControl
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_AudioControl") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_AudioControl") as BitmapImage;
            }
            // OSDControl 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_OSDControl") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_OSDControl") as BitmapImage;
            }
            // UserScenerio 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_UserScenario") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_UserScenario") as BitmapImage;
            }
            // SystemDiagnosis 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_SystemDiagnosis") as BitmapImage;
            }
            // AIEngine 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_AIEngine") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_Aiengine") as BitmapImage;
            }
            // MysticLight 
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_MysticLight") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_MysticLight") as BitmapImage;
            }

            // BTWiFi  
            if (Item.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_BTWIFI") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_BTWifi") as BitmapImage;
            }
            // Favorite 
            if (Item.Content.ToString().Contains(this.TryFindResource("T_String_AI_HMI_Favorite") as string))
            {
                img_Bottom_Preview.Source = this.TryFindResource("Gear_PNG_ic_ez_large_Favorite") as BitmapImage;
            }

            // The bottom handler's reset leaves the bottom box's own disabled items alone; only
            // Left and Right are rebuilt.
            All_Selection_Enable(EZ_Combo_Left);
            All_Selection_Enable(EZ_Combo_Right);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Left);
            Disabled_EZ_Selection(Item.Content.ToString(), EZ_Combo_Right);
            Disabled_EZ_Selection(EZ_Combo_Left.SelectionBoxItem.ToString(), EZ_Combo_Right);
            Disabled_EZ_Selection(EZ_Combo_Right.SelectionBoxItem.ToString(), EZ_Combo_Left);
        }
        /// <summary>
        /// Maps a profile module name to its localized item text and returns the index of the first
        /// ComboBoxItem with that text, or -1 if none matches. Example: "My Favorite-3" becomes the
        /// favorite resource string plus "-3". An unknown name leaves the text empty, so it matches
        /// only an item with empty content.
        /// </summary>
        private int Find_Module_Index(ComboBox CB, string str_ModuleName)
        {
            int returnValue = -1;
            string str_ComboBoxText = string.Empty;
            switch (str_ModuleName)
            {
                case "My Favorite-1":
                    str_ComboBoxText = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1";
                    break;
                case "My Favorite-2":
                    str_ComboBoxText = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2";
                    break;
                case "My Favorite-3":
                    str_ComboBoxText = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3";
                    break;
                case "My Favorite-4":
                    str_ComboBoxText = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4";
                    break;
                case "My Favorite-5":
                    str_ComboBoxText = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5";
                    break;
                case "MediaPlayer":
                    str_ComboBoxText = this.TryFindResource("T_String_AI_HMI_MediaControl") as string;
                    break;
                case "AudioControl":
                    str_ComboBoxText = this.TryFindResource("T_String_AI_HMI_AudioControl") as string;
                    break;
                case "OSDControl":
                    str_ComboBoxText = this.TryFindResource("T_String_MEG_HMI_OSDControl") as string;
                    break;
                case "UserScenario":
                    str_ComboBoxText = this.TryFindResource("T_String_MEG_HMI_UserScenario") as string;
                    break;
                case "SystemDiagnosis":
                    str_ComboBoxText = this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string;
                    break;
                case "AIEngine":
                    str_ComboBoxText = this.TryFindResource("T_String_MEG_HMI_AIEngine") as string;
                    break;
                case "MysticLight":
                    str_ComboBoxText = this.TryFindResource("T_String_MEG_HMI_MysticLight") as string;
                    break;
                case "BTWiFi":
                    str_ComboBoxText = this.TryFindResource("T_String_AI_HMI_BTWIFI") as string;
                    break;
            }
            for (int i = 0; i < CB.Items.Count; i++)
            {
                // Items that are not ComboBoxItems are skipped rather than cast.
                if (CB.Items[i] is ComboBoxItem && (CB.Items[i] as ComboBoxItem).Content.ToString().Equals(str_ComboBoxText))
                {
                    returnValue = i;
                    break;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Reverse of Find_Module_Index: turns the selected item's localized text back into the
        /// profile module name. It returns an empty string when nothing is selected or no text
        /// matches. Every check runs, so if two resource strings were equal, the last match would
        /// win. Favorites are compared exactly here, suffix included, unlike the Contains test in
        /// the selection handlers.
        /// </summary>
        private string Find_Module_SetToProfile(ComboBox CB)
        {
            string str_Return = string.Empty;
            // A SelectedIndex of -1 means no selection, so the empty result is returned.
            if (CB.SelectedIndex > -1)
            {
                ComboBoxItem CBI = (ComboBoxItem)CB.Items[CB.SelectedIndex];
                if (CBI != null)
                {
                    if (CBI.Content.ToString().Equals((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1"))
                    {
                        str_Return = "My Favorite-1";
                    }
                    if (CBI.Content.ToString().Equals((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2"))
                    {
                        str_Return = "My Favorite-2";
                    }
                    if (CBI.Content.ToString().Equals((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3"))
                    {
                        str_Return = "My Favorite-3";
                    }
                    if (CBI.Content.ToString().Equals((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4"))
                    {
                        str_Return = "My Favorite-4";
                    }
                    if (CBI.Content.ToString().Equals((this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5"))
                    {
                        str_Return = "My Favorite-5";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_MediaControl") as string))
                    {
                        str_Return = "MediaPlayer";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_AudioControl") as string))
                    {
                        str_Return = "AudioControl";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_OSDControl") as string))
                    {
                        str_Return = "OSDControl";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_UserScenario") as string))
                    {
                        str_Return = "UserScenario";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_SystemDiagnosis") as string))
                    {
                        str_Return = "SystemDiagnosis";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_AIEngine") as string))
                    {
                        str_Return = "AIEngine";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_MEG_HMI_MysticLight") as string))
                    {
                        str_Return = "MysticLight";
                    }
                    if (CBI.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_BTWIFI") as string))
                    {
                        str_Return = "BTWiFi";
                    }

                }
            }
            return str_Return;
        }
        #endregion
    }
}

/*
 * Handles the wallpaper import, profile save, delete and duplicate actions of the AI HMI user
 * control, and pushes each result out through C_Client.SendData. Still images are fitted to
 * 1080x1920 by scaling to cover and then cropping the centre. GIFs are split into frames under a
 * TempImage folder, cropped, reassembled and converted to AVI with a bundled ffmpeg.exe. Every
 * outgoing command reuses a shared DataCenter byte array, resized to two bytes plus a UTF-8
 * payload that is copied in after those two bytes. The mode buttons in StackPanel_Button_Mode mark
 * the current profile with the Tag value "Checked", and the apply, delete and duplicate handlers
 * all locate it that way.
 */
using CS_CommonAPI;
using GongSolutions.Wpf.DragDrop;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
#pragma warning restore CS1591

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_AIHMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_AIHMI : UserControl
    {
        /// <summary>
        /// Imports a user-picked image as a wallpaper. The file is turned into either a 1080x1920
        /// PNG or an AVI in a working folder on the system drive. That file's path and name are
        /// sent with CMD_Set_CopyVideo, and the handler waits briefly for a file of the same name
        /// to appear in the platform Wallpaper folder. It then registers that Wallpaper-folder path
        /// with AddWallpaper and deletes the local working copies. Cancelling the dialog skips
        /// everything except hiding the selection grid.
        /// </summary>
        private async void Btn_CropImg_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Image Files (*.jpg;*.png;*.bmp;*.gif)|*.jpg;*.png;*.bmp;*.gif";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The flag is raised before the loading thread starts so that thread sees it as
                // true from the start. Every exit path below, including the two error returns,
                // sets it back to false.
                isLoading = true;
                Thread thread_loading = new Thread(showLoading);
                thread_loading.Start();
                string selectedFilePath = openFileDialog.FileName;
                // Directory.CreateDirectory builds any missing parent folders too, so one call is
                // enough for the nested path.
                string directoryPath = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\MEG_VisionX\\";
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                string selectedFileName = Path.GetFileName(selectedFilePath);
                // Path.GetRandomFileName returns an 8.3-style name that already contains a dot, so
                // the PNG saved below ends up named like "name.ext.png".
                string new_FileName = Path.GetRandomFileName();
                string new_FilePath = string.Empty;

                // The GIF test is an ordinal, case-sensitive substring match on the whole selected
                // path, not an extension comparison. Anything that fails it takes the still-image
                // branch.
                if (selectedFilePath.Contains(".gif"))
                {
                    if (!Directory.Exists(directoryPath + "TempImage"))
                    {
                        Directory.CreateDirectory(directoryPath + "TempImage");
                    }

                    // Frame delays are read from the original file before it is split, because the
                    // per-frame files in TempImage are reassembled later with these same delays.
                    delayDatas = GetGifMetadataDelay(selectedFilePath);
                    strTempFirstGifPath = await GifImageProcessAsync(selectedFilePath, directoryPath + "TempImage");
                    // An empty result means no first frame was written. The dialog clears
                    // isLoading, hides the selection grid and returns here.
                    if (string.IsNullOrEmpty(strTempFirstGifPath))
                    {
                        isLoading = false;
                        Grid_Add_Wallpaper_Selection.Visibility = Visibility.Collapsed;
                        MessageBox.Show("File format error");
                        return;
                    }
                    // The first extracted frame's size becomes the crop rectangle, so the crop
                    // starts at 0,0 and covers each whole frame. The fixed 1080 and 1920 arguments
                    // are the portrait target size also used for still images.
                    int cutWidth = 0;
                    int cutHeight = 0;
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(strTempFirstGifPath))
                    {
                        cutWidth = img.Width;
                        cutHeight = img.Height;
                    }
                    // Every file in TempImage is handed over, so the folder must hold only this
                    // import's frames. It is deleted recursively after each import.
                    new_FilePath = await CropImageAndSaveAsync(Directory.GetFiles(directoryPath + "TempImage"), 0, 0, cutWidth, cutHeight, System.Drawing.Color.Transparent, 1080, 1920);
                    // The frames are reassembled into a fixed-name tempfile.gif in the working
                    // folder, which each GIF import overwrites. The conversion below reads that
                    // file.
                    await SaveTempFileToGifAsync(directoryPath + "TempImage", directoryPath + $"tempfile.gif", 100,delayDatas);

                    string convertDirectory = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\MEG_VisionX\\";
                    string gifPath = convertDirectory + "tempfile.gif";
                    string aviPath = convertDirectory + Path.GetRandomFileName() + ".avi";
                    // ffmpeg.exe is expected in a Coreliquid subfolder of the application's base
                    // directory.
                    string ffmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
                    // The output path is quoted so paths with spaces (the "PELRAVEL Center" folder)
                    // reach FFmpeg as one argument. FFmpeg picks the AVI container from the ".avi"
                    // extension of the random output name.
                    string arguments = "-i \"" + gifPath + "\" \"" + aviPath + "\"";
                    // The call runs synchronously and blocks until FFmpeg exits. Failures are only
                    // written to the console, so the random AVI path is used below even if nothing
                    // was produced.
                    ConvertGifToAvi(ffmpegPath, arguments);
                    new_FilePath = aviPath;
                }
                else
                {
                    // Scales the picture so it covers 1080x1920 and writes the centred result to
                    // Temp.png. Errors are only logged inside that method. If no Temp.png results,
                    // the Bitmap constructor in CropImage throws and the catch below reports the
                    // format error.
                    Adjust_Image_Scale(selectedFilePath, directoryPath + "Temp.png");
                    try
                    {
                        // Temp.png is already exactly 1080x1920, so this copies a full-size
                        // 1080x1920 region out of it into the randomly named PNG.
                        CropImage(directoryPath + "Temp.png", directoryPath + new_FileName + ".png");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.WriteLog(System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                        isLoading = false;
                        Grid_Add_Wallpaper_Selection.Visibility = Visibility.Collapsed;
                        MessageBox.Show("File format error");
                        return;
                    }
                    new_FilePath = directoryPath + new_FileName + ".png";
                    // Temp.png is removed only on success, so the next import never starts with a
                    // leftover file from a successful run.
                    File.Delete(directoryPath + "Temp.png");
                }
                // The payload is "full path|file name", UTF-8, placed after two leading bytes of
                // the command buffer. For example "C:\PELRAVEL\...\abc.avi|abc.avi". The array is
                // resized on every call, so its length always matches the current text.
                byte[] bt_HIDData = Encoding.UTF8.GetBytes(new_FilePath + "|" + new_FilePath.Split('\\').LastOrDefault());
                // Array.Resize keeps the existing elements, so the two leading bytes of the shared
                // command array survive. Only the payload area after them is replaced, growing or
                // shrinking to fit.
                Array.Resize<byte>(ref DataCenter.CMD_Set_CopyVideo, 2 + bt_HIDData.Length);
                Array.Copy(bt_HIDData, 0, DataCenter.CMD_Set_CopyVideo, 2, bt_HIDData.Length);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_CopyVideo);
                int nTimeout = 0;
                // Polls for the copied file every 50 ms. The counter breaks the loop after its
                // 21st wait, so the wait is capped at about a second, and execution continues
                // whether or not the file showed up.
                while (!File.Exists(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\" + new_FilePath.Split('\\').LastOrDefault()))
                {
                    nTimeout++;
                    // SpinUntil with a predicate that never turns true simply returns after the 50
                    // ms timeout, so it works as a blocking delay on the current thread.
                    SpinWait.SpinUntil(() => { return false; }, 50);
                    if (nTimeout > 20)
                    {
                        break;
                    }
                }
                // The type argument is 1 for the GIF/AVI branch and 2 for still images. It uses
                // the same substring test as the branch choice above.
                this.AddWallpaper(DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\" + new_FilePath.Split('\\').LastOrDefault(), selectedFilePath.Contains(".gif") ? 1 : 2);
                isLoading = false;
                // Only the local working files are removed: the frame folder and the generated PNG
                // or AVI. Failures here are swallowed so they cannot stop the import that has
                // already been registered.
                try
                {
                    if (Directory.Exists(directoryPath + "TempImage"))
                    {
                        Directory.Delete(directoryPath + "TempImage", true);
                    }
                    if (File.Exists(new_FilePath))
                    {
                        File.Delete(new_FilePath);
                    }
                }
                catch { }
            }
            // This also runs when the file dialog is cancelled, so the selection grid closes in
            // every non-error case.
            Grid_Add_Wallpaper_Selection.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs FFmpeg hidden with the given argument string and waits for it to finish. Exceptions
        /// are caught here and only printed, so callers never see a failure.
        /// </summary>
        private void ConvertGifToAvi(string ffmpegPath, string arguments)
        {
            // UseShellExecute must be false for standard output and error to be redirected.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = ffmpegPath,
                Arguments = arguments,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    // Standard error is read in the background while standard output is read to
                    // the end, then the method waits for exit.
                    System.Threading.Tasks.Task<string> errorTask = process.StandardError.ReadToEndAsync();
                    string output = process.StandardOutput.ReadToEnd();
                    // Result blocks until standard error has been read to its end. The message
                    // below is printed whenever the process ran, and any standard-error text
                    // follows it.
                    string error = errorTask.Result;
                    process.WaitForExit();
                    Console.WriteLine("GIF 已成功轉換為 AVI 格式！");
                    if (!string.IsNullOrEmpty(error))
                    {
                        Console.WriteLine("轉換時發生錯誤：");
                        Console.WriteLine(error);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("轉換失敗：" + ex.Message);
            }
        }

        /// <summary>
        /// Fits an image into a 1080x1920 canvas by scaling it until it covers both dimensions,
        /// then drawing it centred so any overflow is cut off. For example, 1920x1080 scales by
        /// 1920/1080 to about 3413x1920 and is drawn at x = -1166. A 1000x2000 image scales by 1.08
        /// to 1080x2160 and is drawn at y = -120. Errors are logged, and no file is written.
        /// </summary>
        private void Adjust_Image_Scale(string Ori_ImagePath, string Save_Path)
        {
            int targetWidth = 1080;  // 設置目標寬度，可以根據需求修改
            int targetHeight = 1920; // 設置目標高度，可以根據需求修改

            try
            {
                using (System.Drawing.Image originalImage = System.Drawing.Image.FromFile(Ori_ImagePath))
                {
                    // 原始圖片的寬度和高度
                    float originalWidth = originalImage.Width;
                    float originalHeight = originalImage.Height;

                    // 計算目標長寬比
                    float targetAspectRatio = (float)targetWidth / targetHeight;
                    float originalAspectRatio = originalWidth / originalHeight;

                    // 計算縮放比例
                    float scaleFactor;
                    // If the source is wider than 1080:1920 (0.5625), matching the height makes
                    // the width overflow. Otherwise, matching the width makes the height overflow.
                    // Either way both sides end up at least as large as the target.
                    if (originalAspectRatio > targetAspectRatio)
                    {
                        // 原始圖片較寬，縮放至目標高度
                        scaleFactor = (float)targetHeight / originalHeight;
                    }
                    else
                    {
                        // 原始圖片較高，縮放至目標寬度
                        scaleFactor = (float)targetWidth / originalWidth;
                    }

                    // 計算縮放後的尺寸
                    int newWidth = (int)(originalWidth * scaleFactor);
                    int newHeight = (int)(originalHeight * scaleFactor);

                    // 如果縮放後的尺寸小於目標尺寸，則進一步縮放
                    while (newWidth < targetWidth || newHeight < targetHeight)
                    {
                        scaleFactor += 0.1f; // 每次增加比例進行縮放
                        newWidth = (int)(originalWidth * scaleFactor);
                        newHeight = (int)(originalHeight * scaleFactor);
                    }

                    // 創建新圖片，並繪製原始圖片
                    using (Bitmap resizedImage = new Bitmap(targetWidth, targetHeight))
                    {
                        using (Graphics g = Graphics.FromImage(resizedImage))
                        {
                            // 計算繪製位置，使圖片居中
                            int x = (targetWidth - newWidth) / 2;
                            int y = (targetHeight - newHeight) / 2;

                            // 在新圖片中繪製縮放後的圖片
                            g.DrawImage(originalImage, x, y, newWidth, newHeight);
                        }

                        // 儲存修改後的的圖片
                        resizedImage.Save(Save_Path);
                    }

                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Copies a 1080x1920 region, horizontally centred and starting at the top, from the image
        /// at the first path into a new PNG-sized bitmap saved at the second path. Fed the output
        /// of Adjust_Image_Scale, the offset is 0 and the whole image is copied.
        /// </summary>
        private void CropImage(string Ori_ImagePath, string Save_Path)
        {
            // 加载原始图片
            Bitmap originalImage = new Bitmap(Ori_ImagePath);

            // 计算裁剪区域的左上角坐标
            int startX = (originalImage.Width - 1080) / 2;  // 水平居中
            int startY = 0; // 从顶部开始

            // 创建一个新的位图用于裁剪
            Bitmap croppedImage = new Bitmap(1080, 1920);

            using (Graphics g = Graphics.FromImage(croppedImage))
            {
                // 从原始图像的指定坐标开始，裁剪 1080x1920 的区域
                System.Drawing.Rectangle sourceRect = new System.Drawing.Rectangle(startX, startY, 1080, 1920);
                System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, 1080, 1920);

                g.DrawImage(originalImage, destRect, sourceRect, GraphicsUnit.Pixel);
            }

            // 保存裁剪后的图像
            croppedImage.Save(Save_Path);

            // 释放资源
            originalImage.Dispose();
            croppedImage.Dispose();
        }

        /// <summary>
        /// 開啟TimeZone刪除畫面
        /// </summary>
        /// <param name="index"></param>
        public void OpenTimeZoneDelete(int index)
        {
            // Every time-zone module in the list is switched into main-UI-controlled mode before
            // its delete view opens for the given index.
            for (int i = 0; i < ListBoxItems.Items.Count; i++)
            {
                if (ListBoxItems.Items[i] is UC_HMI_MainFunc_TimeZone)
                {
                    UC_HMI_MainFunc_TimeZone uC_HMI_MainFunc_TimeZone = ListBoxItems.Items[i] as UC_HMI_MainFunc_TimeZone;
                    uC_HMI_MainFunc_TimeZone.isMainUIControl = true;
                    uC_HMI_MainFunc_TimeZone.Show_DeleteView(index);
                }
            }
        }

        /// <summary>
        /// 開啟TimeZone選取畫面
        /// </summary>
        /// <param name="index"></param>
        public void OpenSelectTimeZoneView(int index)
        {
            // Unlike the delete view, this leaves isMainUIControl unchanged on each time-zone
            // module.
            for (int i = 0; i < ListBoxItems.Items.Count; i++)
            {
                if (ListBoxItems.Items[i] is UC_HMI_MainFunc_TimeZone)
                {
                    UC_HMI_MainFunc_TimeZone uC_HMI_MainFunc_TimeZone = ListBoxItems.Items[i] as UC_HMI_MainFunc_TimeZone;
                    uC_HMI_MainFunc_TimeZone.Show_SelectTimezoneView(index);
                }
            }
        }
        /// <summary>
        /// Builds a new ProfileViewModel from the current screen, makes it the active user_Profile,
        /// and sends it as "newName|oldName|json" with CMD_Set_MainProfile. The name is then stored
        /// as UC_LastSelectProfile. The name fields validated here become part of that
        /// pipe-separated payload.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is rejected only while the name box is visible. Rejections return
            // silently, without a message.
            if ((TBox_ModeName.Visibility == Visibility.Visible) && string.IsNullOrEmpty(TBox_ModeName.Text))
            {
                return;
            }
            // These nine characters are the ones Windows forbids in file names. The pipe is also
            // the field separator of the payload built below. This check runs on the box text even
            // when the box is hidden.
            if (TBox_ModeName.Text.Contains('<') || TBox_ModeName.Text.Contains('>') || TBox_ModeName.Text.Contains(':') || TBox_ModeName.Text.Contains('*') || TBox_ModeName.Text.Contains('\\') || TBox_ModeName.Text.Contains('/') || TBox_ModeName.Text.Contains('|') || TBox_ModeName.Text.Contains('?') || TBox_ModeName.Text.Contains('\"'))
            {
                return;
            }
            ProfileViewModel profileViewModel = new ProfileViewModel();
            string oldProfileName = string.Empty;
            // Takes the caption of the first checked mode button. A custom slot is renamed to the
            // typed name and keeps its previous caption as oldProfileName. A built-in mode leaves
            // oldProfileName empty.
            foreach (UIElement btn in StackPanel_Button_Mode.Children)
            {
                if (btn is System.Windows.Controls.Button)
                {
                    System.Windows.Controls.Button temp = btn as System.Windows.Controls.Button;
                    if (temp.Tag.ToString().Equals("Checked"))
                    {
                        profileViewModel.ProfileName = temp.Content.ToString();
                        if (temp.Name.Equals("Button_Mode_Customize_1") || temp.Name.Equals("Button_Mode_Customize_2") || temp.Name.Equals("Button_Mode_Customize_3") || temp.Name.Equals("Button_Mode_Customize_4") || temp.Name.Equals("Button_Mode_Customize_5") || temp.Name.Equals("Button_Mode_Customize_6"))
                        {
                            oldProfileName = temp.Content.ToString();
                            temp.Content = TBox_ModeName.Text;
                            profileViewModel.ProfileName = temp.Content.ToString();
                        }
                        break;
                    }
                }
            }
            // If no button is checked, the typed name is used instead.
            if (string.IsNullOrEmpty(profileViewModel.ProfileName))
            {
                profileViewModel.ProfileName = TBox_ModeName.Text;
            }
            // Localized captions of the built-in modes are mapped back to fixed internal names.
            // For example, the resource text for Work becomes "Working". A missing resource gives
            // null, and Equals(null) is false, so that mapping is simply skipped.
            if (profileViewModel.ProfileName.Equals(this.TryFindResource("T_String_AI_HMI_Gaming") as string))
            {
                profileViewModel.ProfileName = "Gaming";
            }
            else if (profileViewModel.ProfileName.Equals(this.TryFindResource("T_String_AI_HMI_Work") as string))
            {
                profileViewModel.ProfileName = "Working";
            }
            else if (profileViewModel.ProfileName.Equals(this.TryFindResource("T_String_AI_HMI_Meeting") as string))
            {
                profileViewModel.ProfileName = "Meeting";
            }
            else if (profileViewModel.ProfileName.Equals(this.TryFindResource("T_String_AI_HMI_Entertaiment") as string))
            {
                profileViewModel.ProfileName = "Entertainment";
            }

            profileViewModel.Show_Module = new List<string>();

            // A profile without a stored wallpaper gets a per-mode default video. Gaming and every
            // custom name fall through to dynamic_bg.mp4.
            switch (profileViewModel.ProfileName)
            {
                case "Working":
                    profileViewModel.WallPaperPath = string.IsNullOrEmpty(user_Profile.WallPaperPath) ? DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_futuristic.mp4" : user_Profile.WallPaperPath;
                    break;
                case "Meeting":
                    profileViewModel.WallPaperPath = string.IsNullOrEmpty(user_Profile.WallPaperPath) ? DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_light.mp4" : user_Profile.WallPaperPath;
                    break;
                case "Entertainment":
                    profileViewModel.WallPaperPath = string.IsNullOrEmpty(user_Profile.WallPaperPath) ? DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_color.mp4" : user_Profile.WallPaperPath;
                    break;
                default:
                    profileViewModel.WallPaperPath = string.IsNullOrEmpty(user_Profile.WallPaperPath) ? DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg.mp4" : user_Profile.WallPaperPath;
                    break;
            }

            // Colour defaults are ARGB or RGB hex strings. For example, "#50000000" is black at
            // alpha 0x50, and the primary and secondary colours carry no alpha byte.
            profileViewModel.BG_Color_Main = string.IsNullOrEmpty(user_Profile.BG_Color_Main) ? "#FF000000" : user_Profile.BG_Color_Main;
            profileViewModel.BG_Color_Center = string.IsNullOrEmpty(user_Profile.BG_Color_Center) ? "#50000000" : user_Profile.BG_Color_Center;
            profileViewModel.BG_Color_Outside = string.IsNullOrEmpty(user_Profile.BG_Color_Outside) ? "#80000000" : user_Profile.BG_Color_Outside;

            profileViewModel.Main_Color = string.IsNullOrEmpty(user_Profile.Main_Color) ? "#FFFFFFFF" : user_Profile.Main_Color;
            profileViewModel.Primary_Color = string.IsNullOrEmpty(user_Profile.Primary_Color) ? "#F5EBD5" : user_Profile.Primary_Color;
            profileViewModel.Secondary_Color = string.IsNullOrEmpty(user_Profile.Secondary_Color) ? "#E6CE9F" : user_Profile.Secondary_Color;

            // When present, the recent-colour lists are assigned by reference, so the new profile
            // shares the same List instances as the old one.
            profileViewModel.Temp_BG_Color = user_Profile.Temp_BG_Color == null ? new List<string>() : user_Profile.Temp_BG_Color;
            profileViewModel.Temp_Main_Color = user_Profile.Temp_Main_Color == null ? new List<string>() : user_Profile.Temp_Main_Color;
            profileViewModel.Temp_Primary_Color = user_Profile.Temp_Primary_Color == null ? new List<string>() : user_Profile.Temp_Primary_Color;
            profileViewModel.Temp_Secondary_Color = user_Profile.Temp_Secondary_Color == null ? new List<string>() : user_Profile.Temp_Secondary_Color;


            // In advanced mode the module set comes from the on-screen list. Show_Module follows
            // the list's visual order and uses each module's delete-button Tag as its identifier.
            if (SP_AdvancedMode.Visibility == Visibility.Visible)
            {
                for (int i = 0; i < ListBoxItems.Items.Count; i++)
                {
                    if (ListBoxItems.Items[i] is UC_HMI_MainFunc)
                    {
                        UC_HMI_MainFunc uC_HMI_MainFunc = ListBoxItems.Items[i] as UC_HMI_MainFunc;
                        profileViewModel.Show_Module.Add(uC_HMI_MainFunc.Btn_Delete.Tag.ToString());
                    }
                    if (ListBoxItems.Items[i] is UC_HMI_MainFunc_Favorite)
                    {
                        UC_HMI_MainFunc_Favorite uC_HMI_MainFunc_Favorite = ListBoxItems.Items[i] as UC_HMI_MainFunc_Favorite;
                        for (int j = 0; j < uC_HMI_MainFunc_Favorite.ListBoxItems.Items.Count; j++)
                        {
                            if (uC_HMI_MainFunc_Favorite.ListBoxItems.Items[j] is UC_HMI_FavoriteApp)
                            {
                                UC_HMI_FavoriteApp uC_HMI_FavoriteApp = uC_HMI_MainFunc_Favorite.ListBoxItems.Items[j] as UC_HMI_FavoriteApp;
                                // A favourite app is filed under Favorite_1 to Favorite_5
                                // according to which "Favorite-N" text its module's Tag contains.
                                // A list is created only when at least one app is added to it, so
                                // an empty favourites module leaves it null.
                                if (uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString().Contains("Favorite-1"))
                                {
                                    if (profileViewModel.Favorite_1 == null)
                                    {
                                        profileViewModel.Favorite_1 = new List<string>();
                                    }
                                    profileViewModel.Favorite_1.Add(uC_HMI_FavoriteApp.str_ShortCut_Path);
                                }
                                if (uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString().Contains("Favorite-2"))
                                {
                                    if (profileViewModel.Favorite_2 == null)
                                    {
                                        profileViewModel.Favorite_2 = new List<string>();
                                    }
                                    profileViewModel.Favorite_2.Add(uC_HMI_FavoriteApp.str_ShortCut_Path);
                                }
                                if (uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString().Contains("Favorite-3"))
                                {
                                    if (profileViewModel.Favorite_3 == null)
                                    {
                                        profileViewModel.Favorite_3 = new List<string>();
                                    }
                                    profileViewModel.Favorite_3.Add(uC_HMI_FavoriteApp.str_ShortCut_Path);
                                }
                                if (uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString().Contains("Favorite-4"))
                                {
                                    if (profileViewModel.Favorite_4 == null)
                                    {
                                        profileViewModel.Favorite_4 = new List<string>();
                                    }
                                    profileViewModel.Favorite_4.Add(uC_HMI_FavoriteApp.str_ShortCut_Path);
                                }
                                if (uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString().Contains("Favorite-5"))
                                {
                                    if (profileViewModel.Favorite_5 == null)
                                    {
                                        profileViewModel.Favorite_5 = new List<string>();
                                    }
                                    profileViewModel.Favorite_5.Add(uC_HMI_FavoriteApp.str_ShortCut_Path);
                                }
                            }
                        }
                        profileViewModel.Show_Module.Add(uC_HMI_MainFunc_Favorite.Btn_Delete.Tag.ToString());
                    }
                    if (ListBoxItems.Items[i] is UC_HMI_MainFunc_HWMonitor)
                    {
                        UC_HMI_MainFunc_HWMonitor uC_HMI_MainFunc_HWMonitor = ListBoxItems.Items[i] as UC_HMI_MainFunc_HWMonitor;
                        // The monitor keys are always added in this fixed order, whatever order
                        // the boxes were checked in. With nothing checked, the list is empty but
                        // not null.
                        profileViewModel.HardwardMonitor = new List<string>();
                        if (uC_HMI_MainFunc_HWMonitor.CB_CPU_Freq.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"CPU_Freq");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_CPU_Temp.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"CPU_Temp");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_CPU_Usage.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"CPU_Usage");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_GPU_Freq.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"GPU_Freq");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_GPU_Temp.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"GPU_Temp");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_GPU_Usage.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"GPU_Usage");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_NPU_Freq.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"NPU_Freq");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_NPU_Usage.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"NPU_Usage");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_CPU_Fan.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"CPU_Fan");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_PUMP_Fan.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"PUMP_Fan");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_GPU_Fan.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"GPU_Fan");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_SystemFan_1.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"SystemFan_1");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_SystemFan_2.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"SystemFan_2");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_SystemFan_3.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"SystemFan_3");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_Memory_Usage.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"Memory_Usage");
                        }
                        if (uC_HMI_MainFunc_HWMonitor.CB_FPS.IsChecked.GetValueOrDefault())
                        {
                            profileViewModel.HardwardMonitor.Add(@"FPS");
                        }
                        profileViewModel.Show_Module.Add(uC_HMI_MainFunc_HWMonitor.Btn_Delete.Tag.ToString());
                    }
                    if (ListBoxItems.Items[i] is UC_HMI_MainFunc_TimeZone)
                    {
                        // Each time-zone item is matched to the first selector button whose
                        // caption contains the item's full name. The button caption is stored
                        // rather than the item text, and unmatched items are dropped.
                        profileViewModel.TimeZone_Contain = new List<string>();
                        UC_HMI_MainFunc_TimeZone uC_HMI_MainFunc_TimeZone = ListBoxItems.Items[i] as UC_HMI_MainFunc_TimeZone;
                        for (int j = 0; j < uC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count; j++)
                        {
                            if (uC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children[j] is UC_HMI_TimeZoneItem)
                            {
                                UC_HMI_TimeZoneItem timeZoneItem = uC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children[j] as UC_HMI_TimeZoneItem;
                                System.Windows.Controls.Button result = uC_HMI_MainFunc_TimeZone.btns.FirstOrDefault(x => x.Content.ToString().Contains(timeZoneItem.tb_FullName.Text));
                                if(result != null)
                                {
                                    profileViewModel.TimeZone_Contain.Add(result.Content.ToString());
                                }
                            }
                        }
                        profileViewModel.Show_Module.Add(uC_HMI_MainFunc_TimeZone.Btn_Delete.Tag.ToString());
                    }
                    if (ListBoxItems.Items[i] is UC_HMI_MainFunc_Weather)
                    {
                        UC_HMI_MainFunc_Weather uC_HMI_MainFunc_Weather = ListBoxItems.Items[i] as UC_HMI_MainFunc_Weather;
                        profileViewModel.Show_Module.Add(uC_HMI_MainFunc_Weather.Btn_Delete.Tag.ToString());
                    }
                }
                // Advanced mode does not edit the left, right and bottom slots, so they are
                // carried over from the previous profile.
                profileViewModel.Left_Module = user_Profile.Left_Module;
                profileViewModel.Right_Module = user_Profile.Right_Module;
                profileViewModel.Bottom_Module = user_Profile.Bottom_Module;
            }
            else
            {
                // In simple mode the module lists come unchanged from the previous profile. Only
                // the three slot choices are read from the combo boxes.
                profileViewModel.Show_Module = user_Profile.Show_Module;
                profileViewModel.TimeZone_Contain = user_Profile.TimeZone_Contain;
                profileViewModel.HardwardMonitor = user_Profile.HardwardMonitor;
                profileViewModel.Favorite_1 = user_Profile.Favorite_1;
                profileViewModel.Favorite_2 = user_Profile.Favorite_2;
                profileViewModel.Favorite_3 = user_Profile.Favorite_3;
                profileViewModel.Favorite_4 = user_Profile.Favorite_4;
                profileViewModel.Favorite_5 = user_Profile.Favorite_5;
                profileViewModel.Left_Module = Find_Module_SetToProfile(EZ_Combo_Left);
                profileViewModel.Right_Module = Find_Module_SetToProfile(EZ_Combo_Right);
                profileViewModel.Bottom_Module = Find_Module_SetToProfile(EZ_Combo_Bottom);
            }

            // The theme fields are carried over before the new model replaces user_Profile, so
            // later edits start from what was just sent.
            profileViewModel.EX_Theme = user_Profile.EX_Theme;
            profileViewModel.ThemeName = user_Profile.ThemeName;
            user_Profile = profileViewModel;
            string str_Profile = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileViewModel>(profileViewModel);
            // For example, a renamed custom slot produces "NewName|OldName|{json}", while a
            // built-in mode produces "Gaming||{json}" because oldProfileName is empty.
            byte[] bt_HIDData = Encoding.UTF8.GetBytes(profileViewModel.ProfileName + "|" + oldProfileName + "|" + str_Profile);
            Array.Resize<byte>(ref DataCenter.CMD_Set_MainProfile, 2 + bt_HIDData.Length);
            Array.Copy(bt_HIDData, 0, DataCenter.CMD_Set_MainProfile, 2, bt_HIDData.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_MainProfile);
            // A 10 ms blocking pause separates the profile command from the registry command that
            // follows on the same client.
            SpinWait.SpinUntil(() => { return false; }, 10);
            Set_Reg_String("UC_LastSelectProfile", profileViewModel.ProfileName);
            b_Saved = true;
        }
        /// <summary>
        /// Sends "KeyName,KeyValue" with CMD_Set_Vision_Reg_Str, for example
        /// "UC_LastSelectProfile,Gaming". The same two-byte-prefix resize and copy as the other
        /// commands applies.
        /// </summary>
        public void Set_Reg_String(string KeyName, string KeyValue)
        {
            byte[] bt_HIDData = Encoding.UTF8.GetBytes(KeyName + "," + KeyValue);
            Array.Resize<byte>(ref DataCenter.CMD_Set_Vision_Reg_Str, 2 + bt_HIDData.Length);
            Array.Copy(bt_HIDData, 0, DataCenter.CMD_Set_Vision_Reg_Str, 2, bt_HIDData.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_Vision_Reg_Str);
        }
        /// <summary>
        /// The value is already a string, so the payload format matches Set_Reg_String, such as
        /// "AutoStart,1". Only the command array differs.
        /// </summary>
        public void Set_Reg_int(string KeyName, string KeyValue)
        {
            byte[] bt_HIDData = Encoding.UTF8.GetBytes(KeyName + "," + KeyValue);
            Array.Resize<byte>(ref DataCenter.CMD_Set_Vision_Reg_Int, 2 + bt_HIDData.Length);
            Array.Copy(bt_HIDData, 0, DataCenter.CMD_Set_Vision_Reg_Int, 2, bt_HIDData.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_Vision_Reg_Int);
        }
        /// <summary>
        /// Checking and unchecking send "AutoStart,1" and "AutoStart,0" respectively.
        /// </summary>
        private void CB_AutoStart_Checked(object sender, RoutedEventArgs e)
        {
            this.Set_Reg_int("AutoStart", "1");
        }

        private void CB_AutoStart_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Set_Reg_int("AutoStart", "0");
        }

        private void Btn_Pop_DeleteView_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_Delete_PopView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the first checked mode button and switches to Gaming. It resets the feature UI,
        /// shows the Add button again and sends CMD_DeleteProfile with that button's caption as the
        /// profile name. Only one profile is removed per confirmation, because the loop breaks
        /// after the first match.
        /// </summary>
        private void Btn_Pop_DeleteView_OK_Click(object sender, RoutedEventArgs e)
        {
            foreach (var button in StackPanel_Button_Mode.Children.OfType<System.Windows.Controls.Button>())
            {
                if (button.Tag.ToString().Equals("Checked"))
                {
                    button.Visibility = Visibility.Collapsed;
                    Button_Mode_Click(Button_Mode_Gaming, null);
                    Default_Features_UI_Setup();
                    Button_Mode_Add.Visibility = Visibility.Visible;
                    // The caption is read after the mode switch and UI reset above.
                    byte[] bt_HIDData = Encoding.UTF8.GetBytes(button.Content.ToString());
                    Array.Resize<byte>(ref DataCenter.CMD_DeleteProfile, 2 + bt_HIDData.Length);
                    Array.Copy(bt_HIDData, 0, DataCenter.CMD_DeleteProfile, 2, bt_HIDData.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DeleteProfile);
                    break;
                }
            }
            Grid_Delete_PopView.Visibility = Visibility.Collapsed;
            // Duplicate is re-enabled because hiding a slot leaves at least one custom slot free.
            Button_Duplicate.IsEnabled = true;
        }

        private void Btn_Pop_Duplicate_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_Duplicate_PopView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Copies the active profile into the first hidden mode slot in the panel. The copy gets a
        /// fresh name, is sent as a new profile with an empty old-name field, and its slot is then
        /// selected. Buttons are visited in panel order, so a hidden slot that comes before the
        /// checked button ends the loop before the checked button is visited.
        /// </summary>
        private void Btn_Pop_Duplicate_OK_Click(object sender, RoutedEventArgs e)
        {
            Default_Features_UI_Setup();
            Grid_Duplicate_PopView.Visibility = Visibility.Collapsed;
            foreach (var button in StackPanel_Button_Mode.Children.OfType<System.Windows.Controls.Button>())
            {
                if (button.Tag.ToString().Equals("Checked"))
                {
                    // An empty wallpaper is resolved from the source profile's mode name before
                    // that name is replaced, so the copy keeps the same default video its source
                    // would show.
                    if (string.IsNullOrEmpty(user_Profile.WallPaperPath))
                    {
                        switch (user_Profile.ProfileName)
                        {
                            case "Working":
                                user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_futuristic.mp4";
                                break;
                            case "Meeting":
                                user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_light.mp4";
                                break;
                            case "Entertainment":
                                user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg_color.mp4";
                                break;
                            default:
                                user_Profile.WallPaperPath = DataCenter.PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg.mp4";
                                break;
                        }
                    }

                    // The source button is unchecked so that Button_Mode_Click below can mark the
                    // new slot.
                    button.Tag = "UnChecked";
                }
                if (button.Visibility == Visibility.Collapsed)
                {
                    button.Visibility = Visibility.Visible;
                    // user_Profile itself is renamed and sent, so the in-memory profile becomes
                    // the copy. The payload looks like "NewName||{json}".
                    user_Profile.ProfileName = Get_NeverUseProfileName();
                    string str_Profile = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileViewModel>(user_Profile);
                    byte[] bt_HIDData = Encoding.UTF8.GetBytes(user_Profile.ProfileName + "|" + string.Empty + "|" + str_Profile);
                    Array.Resize<byte>(ref DataCenter.CMD_Set_MainProfile, 2 + bt_HIDData.Length);
                    Array.Copy(bt_HIDData, 0, DataCenter.CMD_Set_MainProfile, 2, bt_HIDData.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_MainProfile);
                    // A 100 ms blocking pause follows the send before the flags are set and the
                    // new slot is selected.
                    SpinWait.SpinUntil(() => { return false; }, 100);
                    is_Duplicate = true;
                    b_Saved = true;
                    Button_Mode_Click(button, null);
                    break;
                }
            }
            // Duplicate stays enabled only while at least one of the six custom slots is still
            // hidden. With all six visible, no free slot remains.
            if (Button_Mode_Customize_1.Visibility == Visibility.Visible && Button_Mode_Customize_2.Visibility == Visibility.Visible && Button_Mode_Customize_3.Visibility == Visibility.Visible && Button_Mode_Customize_4.Visibility == Visibility.Visible && Button_Mode_Customize_5.Visibility == Visibility.Visible && Button_Mode_Customize_6.Visibility == Visibility.Visible)
            {
                Button_Duplicate.IsEnabled = false;
            }
            else
            {
                Button_Duplicate.IsEnabled = true;
            }
        }

        /// <summary>
        /// Closes the restore confirmation without sending anything.
        /// </summary>
        private void Btn_Pop_Restore_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_Restore_PopView.Visibility = Visibility.Collapsed;
        }
    }
}

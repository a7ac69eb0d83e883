/*
 * Handles the main window's panel buttons and flip checkbox: it swaps the device front-panel
 * picture in Canvas_DevicePanel by a mapped device ID, opens the dashboard, phantom, SmartRGB and
 * settings pop-ups, and enables or dims the colour palettes and favourite swatches for the
 * selected part. The OLED, VGA and SmartRGB pop-up panels are created on first click, kept in
 * MainData and placed one at a time in Canvas_PopOLED before grid_oled is shown. The third
 * dashboard button runs a background sync: it downloads a package list, compares it with the
 * stored backup list and installs only entries whose FileName and VerifyDate are new. The new list
 * becomes the backup only when every download succeeded, and all UI changes from that work are
 * queued to the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Timers;
using Microsoft.Win32;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Threading;
using System.IO.Packaging;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media.Effects;
using System.Linq.Expressions;
using System.Windows.Interop;
using CS_CommonAPI;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using UC_Mystic_Light.Animation_VGA;
using UC_Mystic_Light.Animation_3rd;
using Microsoft.Win32.SafeHandles;
using System.Security.AccessControl;
using Microsoft.VisualBasic;
using System.Security.Policy;
using Newtonsoft.Json.Linq;
using System.Web;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {

        // Multi UI - Check Box
        private void CheckBox_Flip_Unchecked(object sender, RoutedEventArgs e)
        {
            // Events raised while the control is still being set up are ignored until bInited is
            // set.
            if(!bInited)
            {
                return;
            }

            // Acts only when a part is selected and tempList has entries; otherwise the current
            // device panel is left untouched.
            if ((CurrentPartIndex >= 0) && (tempList.Count > 0))
            {
                int i;
                // CurrentPartTag is a '|'-separated tag whose second field holds the device ID
                // used for the panel lookup below.
                string[] tagParts = CurrentPartTag.Split('|');

                // Update Device Panel;
                Canvas_DevicePanel.Children.Clear();

                // Control UI FW
                bool bNEW = false; // Multi FW update method

                // convert DevicePID to "FileUIDefinePID"
                string fileUI_DevicePID = tagParts[1] as string;
                // Each List_FileUI_Define entry is a comma pair 'fileUI ID,device ID'; the first
                // entry whose second field equals the device ID replaces it with the first field.
                // Example: entry 'A,B' and tag 'x|B' give 'A'. If no entry matches, the device ID
                // is used as it is.
                for (i = 0; i < DataCenter.List_FileUI_Define.Count; i++)
                {
                    string[] file_map = DataCenter.List_FileUI_Define[i].Split(',');
                    if (file_map[1].Equals(fileUI_DevicePID))
                    {
                        fileUI_DevicePID = file_map[0];
                        break;
                    }
                }

                // Chooses the front-panel control for the mapped ID, with several ID groups
                // sharing one panel control. An ID with no case adds nothing, so the canvas stays
                // empty after the Clear above and the sizing step is skipped.
                switch (fileUI_DevicePID as string)
                {
                    case "10DE1B0636011462":
                    case "10DE1B0636021462":
                    case "10DE1B0636031462":
                    case "10DE1B8033621462":
                    case "10DE1B8033631462":
                    case "10DE1B8033651462":
                    case "10DE1B8133061462":
                    case "10DE1B8133021462":
                    case "10DE1B8133041462":
                    case "10DE1C0332801462":
                    case "10DE1C0332811462":
                    case "10DE1C0332821462":
                    case "10DE1C0232841462":
                    case "10DE1C0232851462":
                    case "10DE1C0232861462":
                    case "10DE1B82C3011462":
                    case "10DE1B82C3021462":
                    case "10DE1B82C3031462":
                    case "10DE1B82330F1462":
                    case "10DE1B82C3001462":
                    case "10DE1B82C3051462":
                    case "10DE1B82C3061462":
                    case "10DE1C0632891462":
                    case "10DE1C06328A1462":
                    case "100267DF34171462MSV34113F0":
                    case "100267DF34171462MSV34113F1":
                    case "100267DF34171462MSV34113F2":
                    case "100267DF34161462MSV34113F3":
                    case "100267DF34161462MSV34113F4":
                    case "100267DF34161462MSV34113F5":
                    case "100267DF34191462MSV34130F0":
                    case "100267DF34191462MSV34130F1":
                    case "100267DF34191462MSV34130F2":
                    case "10DE1C8233501462":
                    case "10DE1C8233511462":
                    case "10DE1C8233521462":
                    case "10DE1C8133531462":
                    case "10DE1C8133541462":
                    case "10DE1C8133551462":
                    case "10DE1B0636051462":
                    case "100267DF341C1462":
                    case "100267DF341D1462":
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Front);
                        break;
                    case "10DE1C038C941462":
                    case "10DE1C028C951462":
                    case "10DE1C068C9A1462":
                    case "10DE1C028C9B1462":
                    case "10DE1C038C9B1462":
                    case "10DE1C068C9B1462":
                    case "10DE1B8033691462":
                    case "10DE1B06360A1462":
                    case "10DE1B8133091462":
                    case "10DE1B82C3041462":
                        Canvas_DevicePanel.Children.Add(Panel_Duke_Front);
                        break;
                    case "10DE1B8033611462":
                    case "10DE1B80336A1462":
                    case "10DE1B8133031462":
                    case "10DE1B8133051462":
                    case "10DE1B81330C1462":
                    case "10DE1B81330D1462":
                    case "10DE1B0636041462":
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Front);
                        break;
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                        // This panel alone is shifted 50 units up and left inside the canvas
                        // before being added.
                        Canvas.SetTop(Panel_1080Ti_Lightning_Front, -50);
                        Canvas.SetLeft(Panel_1080Ti_Lightning_Front, -50);
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Lightning_Front);
                        break;
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_TRIO_Front);
                        break;
                    case "10DE1E07371E1462":
                    case "10DE1E0737151462":
                    case "10DE1E0737161462":
                    case "10DE1E8737261462":
                    case "10DE1E8737271462":
                    case "10DE1E82372E1462":
                    case "10DE1E81C7241462":
                    case "10DE1E81C7251462":
                    case "10DE1E84C7261462":
                    case "10DE1E84C7271462":
                    case "10DE1E8437B61462":
                    case "10DE1E8137B91462":
                    case "10DE1E8137BA1462":
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_TRIO_Front);
                        break;
                    case "10DE1F0737321462":
                    case "10DE1F0737331462":
                    case "10DE1F0237331462":
                    case "10DE1F02C7501462":
                    case "10DE1F0837381462":
                    case "10DE1F0837391462":
                    case "10DE1E84373E1462":
                    case "10DE1E84373F1462":
                    case "10DE1E89373E1462":
                    case "10DE1E89373F1462":
                    case "10DE1F08373E1462":
                    case "10DE1F08373F1462":
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_GAMING_Front);
                        break;
                    case "10DE220638821462":
                    case "10DE220638831462":
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Front);
                        break;
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":
                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":
                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Front);
                        break;
                    case "10DE220350901462":
                        Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_Suprim16Pin_Front);
                        break;
                    // These three keys use a VID/PID form rather than the hex form of the other
                    // cases, and each also sets bNEW to false.
                    case "VID_1038&PID_1126":
                        Canvas_DevicePanel.Children.Add(Panel_MPG27CQ_Front);
                        bNEW = false;
                        break;
                    case "VID_1038&PID_1128":
                        Canvas_DevicePanel.Children.Add(Panel_MPG34_Front);
                        bNEW = false;
                        break;
                    case "VID_1038&PID_1136":
                        Canvas_DevicePanel.Children.Add(Panel_MEG38_Front);
                        bNEW = false;
                        break;
                    case "10DE268451051462":
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS41_Front);
                        break;
                }

                // The canvas was cleared and each case adds one panel, so child 0 is the chosen
                // panel; it is sized to 1360×800 whichever case chose it. The cast expects every
                // panel to be a UserControl.
                if (Canvas_DevicePanel.Children.Count > 0)
                {
                    (Canvas_DevicePanel.Children[0] as UserControl).Width = 1360;
                    (Canvas_DevicePanel.Children[0] as UserControl).Height = 800;
                }

                // fix re-animation when setting flipping mode from center to left
                if (bNEW)
                { // Multi FW update method
                    SetAnimationOn();
                    Canvas_DevicePanel.Visibility = Visibility.Collapsed;
                    Canvas_DevicePanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Creates the first dashboard panel on the first click and reuses it afterwards; its title
        /// is re-read through the resource lookup on every click.
        /// </summary>
        private void Button_OLED_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED == null)
                MainData.Panel_OLED = new UC_Panel_OLED();
            MainData.Panel_OLED.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboard") as string;
            // Canvas_PopOLED holds one pop-up at a time; clearing it detaches whichever panel was
            // shown before.
            Canvas_PopOLED.Children.Clear();
            Canvas_PopOLED.Children.Add(MainData.Panel_OLED);
            // The overlay is made visible only after the panel is already in the canvas.
            grid_oled.Visibility = Visibility.Visible;
        }

        private void Button_OLED2_Click(object sender, RoutedEventArgs e)
        {
            // The MKT value is passed only when the panel is first built; later clicks reuse that
            // same instance.
            if (MainData.Panel_OLED2 == null)
                MainData.Panel_OLED2 = new UC_Panel_OLED2(DataCenter.PlatformInfo.MKT);
            // The same resource string is written to both the label and the editable title box.
            MainData.Panel_OLED2.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboardII") as string;
            MainData.Panel_OLED2.tbxTitle.Text = this.TryFindResource("StringLabelDynamicDashboardII") as string;
            Canvas_PopOLED.Children.Clear();
            Canvas_PopOLED.Children.Add(MainData.Panel_OLED2);
            grid_oled.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Fetches the online package list into the OLED 3 image folder as list_4483_1p0_new.dat.
        /// When the OS or display LCID equals 0x0804 or the home region is 'CN', the alternate host
        /// is used. Success or failure is only logged; callers check whether the file exists
        /// instead of a return value.
        /// </summary>
        private void Download_4483_OnlinePackage()
        {
            string originalURL = "";
            if (DataCenter.PlatformInfo.OS_LCID == 0x0804 || DataCenter.PlatformInfo.DisplayLCID == 0x0804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")// 中區地區碼
            {
                originalURL = " https://liveupdate-cn.example/autobios/product_pic/MB/4483/list_4483_1p0.dat";
            }
            else
            {
                originalURL = " https://liveupdate.example/autobios/product_pic/MB/4483/list_4483_1p0.dat"; // 一般區地區碼
            }

            // The folder is built by plain concatenation, so Path_ProgramData must already end
            // with a separator for the path to be valid.
            string strDir = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\";
            string strFn = "list_4483_1p0_new.dat";
            if (C_Web.Download(originalURL, strDir, strFn) == true)
            {
                MainData.LogMessage.WriteErrLog("Download 4483 list Success: " + strDir + strFn);
            }
            else
            {
                MainData.LogMessage.WriteErrLog("Download 4483 list Fail: " + strDir + strFn);
            }
        }

        /// <summary>
        /// Returns true only when both files exist, have equal length and every byte matches.
        /// </summary>
        private bool CompareTwoFile(string file1, string file2)
        {
            bool IsSame = false;
            string fName1 = file1;
            string fName2 = file2;
            // Either file missing returns false, which the caller treats as 'different'.
            if (File.Exists(fName1) == false || File.Exists(fName2) == false) return false;
            FileStream fs1 = new FileStream(fName1, FileMode.Open);
            FileStream fs2 = new FileStream(fName2, FileMode.Open);
            // Different lengths mean the files cannot match, so the byte-by-byte loop is skipped.
            if (fs1.Length != fs2.Length)
            {
                //檔案大小不一樣，即可視作檔案不同，省略後面比對
                IsSame = false;
                fs1.Close();
                fs2.Close();
            }
            else
            {
                //此段為逐位元比對檔案內容
                int byte1, byte2;
                // Reads both streams in step until a byte differs or the end (-1) is reached.
                // Because the lengths are equal here, both streams reach -1 together when all
                // bytes match.
                do
                {
                    byte1 = fs1.ReadByte();
                    byte2 = fs2.ReadByte();
                }
                while (byte1 == byte2 && byte1 != -1); //當讀到檔尾時，跳出do while迴圈
                fs1.Close();
                fs2.Close();
                // After the loop the two values are equal only when both are -1, meaning the whole
                // content matched. Example: bytes 0x41 and 0x42 stop the loop with a difference of
                // -1, giving false.
                if (byte1 - byte2 == 0)
                {
                    IsSame = true;
                }
                else
                {
                    IsSame = false;
                }
            }
            return IsSame;
        }

        //檢查安裝路徑是否位於 ProgramData 內
        private bool IsPackageTargetInProgramData(Struct_4483 item)
        {
            // Accepts an entry only when its install folder resolves inside Path_ProgramData and
            // its FileName is a single plain name. A null entry, null InstallPath or empty
            // FileName is rejected first.
            if (item == null || item.InstallPath == null || string.IsNullOrEmpty(item.FileName))
                return false;
            string name = item.FileName;
            // GetInvalidFileNameChars includes the path separators, so a FileName such as 'a\b' is
            // refused. '.' and '..' are refused because they would point at the install folder
            // itself or its parent.
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name == "." || name == "..")
                return false;
            try
            {
                string basePath = DataCenter.PlatformInfo.Path_ProgramData ?? string.Empty;
                // An empty base falls back to the current directory so that GetFullPath gets a
                // valid argument.
                string baseFull = Path.GetFullPath(basePath.Length == 0 ? "." : basePath);
                // The trailing separator makes the prefix test folder-exact: with base 'C:\PD\', a
                // path 'C:\PD2\x\' does not match.
                if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    baseFull += Path.DirectorySeparatorChar;
                // InstallPath is appended to the raw base and normalised, so '..' segments are
                // resolved before the check. Example: base 'C:\PD\' with InstallPath 'Img\OLED'
                // gives 'C:\PD\Img\OLED\' and is accepted, while '..\Other' gives 'C:\Other\' and
                // is rejected.
                string installFull = Path.GetFullPath(basePath + item.InstallPath + Path.DirectorySeparatorChar);
                return installFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Any path error from GetFullPath, such as an illegal character in InstallPath,
                // counts as outside.
                return false;
            }
        }

        //取得差集
        private OnlinePackage_4483 UpdateInstallList(OnlinePackage_4483 onlinePackage_4483_backup, OnlinePackage_4483 onlinePackage_4483_new)
        {
            // Builds the install list: each entry of the new list is kept unless the backup list
            // has an entry with the same FileName and VerifyDate. Example: backup {A,d1},{B,d1}
            // and new {A,d1},{B,d2},{C,d1} yield {B,d2},{C,d1}. Duplicate new entries are each
            // kept.
            OnlinePackage_4483 onlinePackage_4483_install = new OnlinePackage_4483();
            onlinePackage_4483_install.List_4483 = new List<Struct_4483>();
            //包備檔讀取，與需更新部分比較，相差者需安裝
            foreach (Struct_4483 newEntry in onlinePackage_4483_new.List_4483)
            {
                int indexSame = -1;
                // If the backup list is null, the lookup throws; the empty catch leaves indexSame
                // at -1, so every new entry goes into the install list.
                try
                {
                    indexSame = onlinePackage_4483_backup.List_4483.FindIndex(x => x.FileName == newEntry.FileName && x.VerifyDate == newEntry.VerifyDate);
                }
                catch
                { }
                if (indexSame > -1) continue; //相同者略過
                onlinePackage_4483_install.List_4483.Add(newEntry);
            }

            return onlinePackage_4483_install;
        }

        //安裝
        private void DoInstallList(OnlinePackage_4483 onlinePackage_4483_install)
        {
            // Runs only when there is something to install; a null or empty list falls to the else
            // branch, which just deletes the downloaded new list.
            if (onlinePackage_4483_install.List_4483 != null && onlinePackage_4483_install.List_4483.Count > 0)
            {
                // The third dashboard panel releases its resources before its image folders are
                // deleted and replaced.
                if (MainData.Panel_OLED3 != null)
                    MainData.Panel_OLED3.FreeResource();
                // Same locale test as Download_4483_OnlinePackage; each DownloadPath host is
                // rewritten to the alternate host, so packages come from the same host as the
                // list.
                if (DataCenter.PlatformInfo.OS_LCID == 0x0804 || DataCenter.PlatformInfo.DisplayLCID == 0x0804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")// 中區地區碼
                {
                    for (int i = 0; i < onlinePackage_4483_install.List_4483.Count; i++)
                    {
                        onlinePackage_4483_install.List_4483[i].DownloadPath = onlinePackage_4483_install.List_4483[i].DownloadPath.Replace("https://liveupdate.example", "https://liveupdate-cn.example") as string; // change location to .cn
                    }
                }
                //略過安裝路徑不在 ProgramData 內的項目
                for (int j = onlinePackage_4483_install.List_4483.Count - 1; j >= 0; j--)
                {
                    // Walks backwards so that RemoveAt does not shift entries not yet checked.
                    // Removed entries are only logged and do not mark the install as failed.
                    if (!IsPackageTargetInProgramData(onlinePackage_4483_install.List_4483[j]))
                    {
                        MainData.LogMessage.WriteErrLog("Skip : " + onlinePackage_4483_install.List_4483[j]?.ToString());
                        onlinePackage_4483_install.List_4483.RemoveAt(j);
                    }
                }
                //先Delete原本的
                for (int j = 0; j < onlinePackage_4483_install.List_4483.Count; j++)
                {
                    // Removes the folder InstallPath\FileName left by an earlier install before
                    // any new archive is extracted; ZipFile.ExtractToDirectory throws when a
                    // destination file already exists.
                    if (System.IO.Directory.Exists(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[j].InstallPath + "\\" + onlinePackage_4483_install.List_4483[j].FileName))
                    System.IO.Directory.Delete(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[j].InstallPath + "\\" + onlinePackage_4483_install.List_4483[j].FileName, true);
                }
                // install new file
                bool bAllInstalled = true;
                // Each entry's archive is saved as FileName.zip inside its install folder and then
                // extracted into that folder. A failed download sets bAllInstalled to false and
                // skips extraction for that entry, but the loop goes on to the rest.
                for (int k = 0; k < onlinePackage_4483_install.List_4483.Count; k++)
                {
                    //Log
                    MainData.LogMessage.WriteErrLog("Download : " + onlinePackage_4483_install.List_4483[k]?.ToString()); // install new one
                    //Download
                    if (!C_Web.Download(onlinePackage_4483_install.List_4483[k].DownloadPath, DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[k].InstallPath,
                                           onlinePackage_4483_install.List_4483[k].FileName + ".zip"))
                    {
                        MainData.LogMessage.WriteErrLog("Download fail : " + onlinePackage_4483_install.List_4483[k]?.ToString());
                        bAllInstalled = false;
                        continue;
                    }
                    //Log
                    MainData.LogMessage.WriteErrLog("Unzip : " + onlinePackage_4483_install.List_4483[k]?.ToString());
                    //Unzip
                    System.IO.Compression.ZipFile.ExtractToDirectory(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[k].InstallPath + "\\" + onlinePackage_4483_install.List_4483[k].FileName + ".zip", DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[k].InstallPath);
                }
                //刪除壓縮檔 
                for (int k = 0; k < onlinePackage_4483_install.List_4483.Count; k++)
                {
                    // Archives are removed in a separate pass over every entry, including ones
                    // whose download failed; any error from File.Delete is swallowed.
                    try
                    {
                        MainData.LogMessage.WriteErrLog("Delete : " + onlinePackage_4483_install.List_4483[k]?.ToString());
                        File.Delete(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4483[k].InstallPath + "\\" + onlinePackage_4483_install.List_4483[k].FileName + ".zip");
                    }
                    catch
                    {
                    }
                }
                //刪除備檔
                if (bAllInstalled)
                try
                {
                    // The old backup list is deleted, and the new list renamed to it, only after
                    // every download succeeded, so the next comparison starts from the list just
                    // installed. After a failure the backup stays as it was, and the next run's
                    // diff still contains the same entries.
                    MainData.LogMessage.WriteErrLog("Delete backup package");
                    File.Delete(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_backup.dat");
                }
                catch
                { }
                //新檔名改備檔
                if (bAllInstalled)
                try
                {
                    MainData.LogMessage.WriteErrLog("Rename backup package");
                    // File.Move fails when the target exists, which is why the backup is deleted
                    // in the step before.
                    File.Move(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat", DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_backup.dat");
                }
                catch
                { }
            }
            else
            {
                //刪除新的
                try
                {
                    MainData.LogMessage.WriteErrLog("Delete new package");
                    // No entry needed installing, so the downloaded list is discarded and the
                    // existing backup stays.
                    File.Delete(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat");
                }
                catch
                { }
            }
        }

        private void Button_OLED3_Click(object sender, RoutedEventArgs e)
        {
            // All sync work runs on a pool thread so that the UI stays responsive. Every UI change
            // is queued to the application dispatcher with BeginInvoke, and those calls run in the
            // order they were queued.
            Task.Factory.StartNew(() =>
            {
                OnlinePackage_4483 OnlinePackage_backup = new OnlinePackage_4483();
                OnlinePackage_4483 OnlinePackage_4483_New = new OnlinePackage_4483();
                OnlinePackage_4483 OnlinePackage_Different = new OnlinePackage_4483();
                // needSync turns false only when no backup exists and the first list download
                // fails. A failed download while a backup exists still opens the panel with what
                // is already installed.
                bool needSync = true;

                // Shows the mask and loading animation; because it is queued, it may run after the
                // file work below has begun.
                Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                    MainData.main_window.story.Begin();
                }));

                // With a backup list present, a fresh list is downloaded, and installing happens
                // only if its bytes differ from the backup.
                if (File.Exists(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_backup.dat"))
                {
                    //有備檔
                    MainData.LogMessage.WriteErrLog("Exist list_4483_1p0_backup.dat");
                    Download_4483_OnlinePackage();
                    // A missing new list means the download failed; the backup is kept and the
                    // failure is only logged.
                    if (File.Exists(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat"))
                    {
                        //備檔與新檔有差異
                        if (!CompareTwoFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_backup.dat",
                                            DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat"))
                        {
                            //執行動作
                            MainData.LogMessage.WriteErrLog("Update 4483 1.0 Image");
                            //備檔
                            string backup_4483 = string.Empty;
                            //新檔
                            string new_4483 = string.Empty;
                            // FileShare.ReadWrite lets the read go ahead even if another handle
                            // has the file open for writing.
                            using (FileStream fs = new FileStream(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_backup.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                using (StreamReader reader = new StreamReader(fs))
                                {
                                    backup_4483 = reader.ReadToEnd();
                                }
                            }
                            using (FileStream fs = new FileStream(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                using (StreamReader reader = new StreamReader(fs))
                                {
                                    new_4483 = reader.ReadToEnd();
                                }
                            }
                            //json轉換
                            OnlinePackage_backup = CS_CommonAPI.EX_JSON.JSONDeSerializer<OnlinePackage_4483>(backup_4483);
                            // Both lists are deserialized into the same OnlinePackage_4483 shape,
                            // and the diff compares their List_4483 entries.
                            OnlinePackage_4483_New = CS_CommonAPI.EX_JSON.JSONDeSerializer<OnlinePackage_4483>(new_4483);
                            OnlinePackage_Different.List_4483 = new List<Struct_4483>();
                            //需安裝清單
                            OnlinePackage_Different = UpdateInstallList(OnlinePackage_backup, OnlinePackage_4483_New);
                            //以清單安裝
                            DoInstallList(OnlinePackage_Different);
                        }
                        else
                        {
                            //無安裝動作，直接刪除
                            try
                            {
                                //刪除新的
                                try
                                {
                                    MainData.LogMessage.WriteErrLog("Delete new package");
                                    // Identical lists mean nothing changed, so only the downloaded
                                    // copy is removed.
                                    File.Delete(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat");
                                }
                                catch
                                { }
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        MainData.LogMessage.WriteErrLog("Downloload fail list_4483_1p0_new.dat");
                    }
                }
                else
                {
                    //沒備檔，表示第一次開啟
                    MainData.LogMessage.WriteErrLog("Add 4483 1.0 Image");
                    // First run: with no backup, the backup list is made empty below, so every
                    // entry of the downloaded list is installed.
                    Download_4483_OnlinePackage();
                    if (File.Exists(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat"))
                    {
                        //新檔
                        string new_4483 = string.Empty;
                        using (FileStream fs = new FileStream(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\list_4483_1p0_new.dat", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (StreamReader reader = new StreamReader(fs))
                            {
                                new_4483 = reader.ReadToEnd();
                            }
                        }
                        //空備檔
                        OnlinePackage_backup.List_4483 = new List<Struct_4483>();
                        //json轉換
                        OnlinePackage_4483_New = CS_CommonAPI.EX_JSON.JSONDeSerializer<OnlinePackage_4483>(new_4483);
                        OnlinePackage_Different.List_4483 = new List<Struct_4483>();
                        //需安裝清單
                        OnlinePackage_Different = UpdateInstallList(OnlinePackage_backup, OnlinePackage_4483_New);
                        //以清單安裝
                        DoInstallList(OnlinePackage_Different);
                    }
                    else
                    {
                        MainData.LogMessage.WriteErrLog("Downloload fail list_4483_1p0_new.dat");
                        needSync = false;
                    }
                }

                // Hides the loading animation and mask; it is queued before the message or panel
                // calls below, so it runs first.
                Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    MainData.main_window.story.Stop();
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));

                // The panel is not opened after a failed first sync; message style 4 is shown
                // instead.
                if (!needSync)
                {
                    Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        MainData.main_window.Show_Message_Style_1(4); // Sync fail: try later.
                    }));
                    return;
                }

                Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
                {
                    // The panel is created once and initialised once, guarded by bInitial;
                    // ResumeVideo is called on every show.
                    if (MainData.Panel_OLED3 == null)
                        MainData.Panel_OLED3 = new UC_Panel_OLED3();
                    if (!MainData.Panel_OLED3.bInitial)
                        MainData.Panel_OLED3.initial();
                    MainData.Panel_OLED3.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboardIII") as string;
                    Canvas_PopOLED.Children.Clear();
                    Canvas_PopOLED.Children.Add(MainData.Panel_OLED3);
                    grid_oled.Visibility = Visibility.Visible;
                    MainData.Panel_OLED3.ResumeVideo();

                    // A second pool task polls every 50 ms, through the panel's dispatcher, for
                    // the '_Label' part in ckbHWM_Temperature's template. That part exists only
                    // once the template has been applied to the shown panel. When it is found,
                    // HWMonitorSetTitle runs on the panel's UI thread.
                    Task.Factory.StartNew(() =>
                    {
                        while (MainData.Panel_OLED3.Dispatcher.Invoke(() => (Label)MainData.Panel_OLED3.ckbHWM_Temperature.Template.FindName("_Label", MainData.Panel_OLED3.ckbHWM_Temperature)) == null)
                        {
                            Thread.Sleep(50);
                        }
                        MainData.Panel_OLED3.Dispatcher.Invoke((System.Action)(() => MainData.Panel_OLED3.HWMonitorSetTitle()));
                    });
                }));
            });
        }

        /// <summary>
        /// The adapter index is element 1 of the first tempList item's ExtendParameter1, which must
        /// be a List&lt;int&gt; with at least two entries; it is set before initial() runs.
        /// </summary>
        private void Button_VGA_OLED_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_VGA_OLED == null)
                MainData.Panel_VGA_OLED = new UC_Panel_VGA_OLED();
            MainData.Panel_VGA_OLED.lblTitle.Content = this.TryFindResource("StringLabelDynamicDashboard") as string;
            MainData.Panel_VGA_OLED.iAdapter = ((List<int>)tempList[0].ExtendParameter1)[1];
            MainData.Panel_VGA_OLED.initial();
            MainData.Panel_VGA_OLED.Visibility = Visibility.Visible;
            Canvas_PopOLED.Children.Clear();
            Canvas_PopOLED.Children.Add(MainData.Panel_VGA_OLED);
            grid_oled.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same adapter lookup as the dashboard button, but here the panel is made visible
        /// before initial() is called.
        /// </summary>
        private void Button_VGA_Persistence_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_VGA_Persistence == null)
                MainData.Panel_VGA_Persistence = new UC_Panel_VGA_Persistence();
            MainData.Panel_VGA_Persistence.lblTitle.Content = this.TryFindResource("StringLabelPhantom") as string;
            MainData.Panel_VGA_Persistence.iAdapter = ((List<int>)tempList[0].ExtendParameter1)[1];
            MainData.Panel_VGA_Persistence.Visibility = Visibility.Visible;
            MainData.Panel_VGA_Persistence.initial();
            Canvas_PopOLED.Children.Clear();
            Canvas_PopOLED.Children.Add(MainData.Panel_VGA_Persistence);
            grid_oled.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The SmartRGB panel is created once, and initial() runs on every click before it is
        /// shown.
        /// </summary>
        private void Button_SmartRGB_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_SmartRGB == null)
                MainData.Panel_SmartRGB = new UC_Panel_SmartRGB();
            MainData.Panel_SmartRGB.lblTitle.Content = this.TryFindResource("StringLabelSmartRGB") as string;
            MainData.Panel_SmartRGB.initial();
            Canvas_PopOLED.Children.Clear();
            Canvas_PopOLED.Children.Add(MainData.Panel_SmartRGB);
            grid_oled.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Re-initialises the shared settings panel on each click before grid_option is shown;
        /// Panel_Settings must already exist.
        /// </summary>
        public void Button_Option_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_Settings.initial();
            grid_option.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A public entry point that only calls SetAnimationOn.
        /// </summary>
        public void OLED_Close()
        {
            SetAnimationOn();
        }

        public void ColorPaletteEnable(bool state)
        {
            // Both palettes follow state directly; the favourite row is made visible here and may
            // be hidden again below, depending on the selected part.
            ColorPalette.IsEnabled = state;
            ColorPalette2.IsEnabled = state;
            tbFavoriteColor.Visibility = Visibility.Visible;
            canFavoriteColors.Visibility = Visibility.Visible;
            // GK41 new side only & TT MKT
            if (!CurrentPartIndex.Equals(-1) && !bAllSyncSwitchChecked && ((MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41" &&
                (MainData.List_PartItem[CurrentPartIndex].ShowName == Multimedia.GK41_ShowName_Side)) ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50") ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11") ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E") ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B30")))
            {
                // Parts in this first device group keep the favourite swatches visible but not
                // clickable. This group and the next apply only when a part is selected and
                // all-sync is off.
                canFavoriteColors.IsEnabled = false;
            }
            else if (!CurrentPartIndex.Equals(-1) && !bAllSyncSwitchChecked &&
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1602" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1604" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1606" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1608" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2633" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1603" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1607" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1801" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_2654" ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_26Zone.DeviceID ||
                MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_1F1E" ||

                (MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_1")) ||
                (MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_2")) ||
                (MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("JARGB_V2_3")) ||
                (MainData.List_PartItem[CurrentPartIndex].ShowName.Equals("EZ Conn")) ||

                (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_DDD1") ||

                (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_STRIKE_PRO_WIRELESS.DeviceID) ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_STRIKE_700_WIRELESS_8K_HE.DeviceID) ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA_PRO_WIRELESS.DeviceID) ||
                (MainData.List_PartItem[CurrentPartIndex].MainDevice == Class_VERSA_300_WIRELESS_8K.DeviceID)))
            {
                // Parts in this second group, matched by device ID or show name, hide the
                // favourite row entirely and disable it.
                tbFavoriteColor.Visibility = Visibility.Hidden;
                canFavoriteColors.Visibility = Visibility.Hidden;
                canFavoriteColors.IsEnabled = false;
            }
            // unsupported T17 8 pin RGB header control.
            else if (MainData.List_PartItem[CurrentPartStartIndex].ItemType == "T17")
            {
                // This check uses CurrentPartStartIndex. When no earlier branch matched, it runs
                // even with all-sync on or no part selected.
                tbFavoriteColor.Visibility = Visibility.Hidden;
                canFavoriteColors.Visibility = Visibility.Hidden;
                canFavoriteColors.IsEnabled = false;
            }
            else
            {
                // Otherwise the swatches are enabled or disabled along with the palettes.
                canFavoriteColors.IsEnabled = state;
            }


            // 在canvas favorite color裡面的圖形
            if (state && canFavoriteColors.IsEnabled.Equals(true))
            {
                // Swatches become fully opaque only when state is true and the canvas ended up
                // enabled.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Opacity = 1;
                }
            }
            else
            {
                // Otherwise each swatch is dimmed to 0.3 opacity with the default 2-unit stroke,
                // and CurrentFavoriteColorsIndex of -1 clears the current swatch selection.
                // Example: state true on a first-group part still dims every swatch.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[i].StrokeThickness = 2;
                    listFavoriteColors[i].Opacity = 0.3;
                }
                CurrentFavoriteColorsIndex = -1;
            }
            // A visible but disabled second palette is reset to its first entry.
            if (ColorPalette2.Visibility == Visibility.Visible && !ColorPalette2.IsEnabled)
                ColorPalette2.GridViewSelectIndex = 0;
            // When enabling and rainbow is not selected, selection 4 of the main palette is turned
            // off.
            if (state && !bRainbowSelect)
                ColorPalette.SetSelectionEnable(4, false);
        }

    }
}

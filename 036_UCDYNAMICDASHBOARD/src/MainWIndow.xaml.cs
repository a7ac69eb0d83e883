/*
 * Hosts the dashboard's OLED panel inside a WPF user control and, on construction, brings a set of
 * downloaded content packages in line with an online list. The constructor creates and initializes
 * the shared panel if needed, finishes its title setup on a background task once its template is
 * ready, and may start a wait process depending on two registry values. The sync runs in the
 * background: download the list, compare it byte by byte with the backup kept from the last full
 * install, pick the entries whose file name and verify date are new, then delete, download, unzip
 * and clean up those packages before promoting the new list to backup. Each package's target
 * folder must resolve inside the program-data folder before any pass touches it. A separate media
 * class listens to system media sessions, renders the current title and artist into a PNG and then
 * sends a music-on command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Animation;
using System.Drawing;
using System.Diagnostics.Eventing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using Windows.Media.Control;
using Windows.Media.Playback;
using Color = System.Drawing.Color;
using MediaController;
using System.ComponentModel.Design;
using static MediaController.MediaManager;
using static UC_DYNAMIC_DASHBOARD.MediaStart;

using ixleRex;
using C_Log = ixleRex.C_Log;
using CS_CommonAPI;
using System.Media;


namespace UC_DYNAMIC_DASHBOARD
{
	public partial class MainWIndow : UserControl
	{
        /// <summary>
        /// Instance field that starts false for every new control; the constructor sets it before
        /// starting the sync, so each instance starts the sync at most once.
        /// </summary>
        private bool check4483listRunOnce = false;
        public Storyboard story = new Storyboard();

        public MainWIndow()
		{
			InitializeComponent();

            #region 防呆
            // Panel_OLED3 is held in MainData, so a later control reuses the existing panel, and
            // initial() runs only while bInitial is false.
            if (MainData.Panel_OLED3 is null)
            {
                MainData.Panel_OLED3 = new UC_Panel_OLED3();
            }

            if (!MainData.Panel_OLED3.bInitial)
            {
                MainData.Panel_OLED3.initial();
            }

            // 等待 initial 完成
            Task.Factory.StartNew(() =>
            {
                // Polls every 50 ms, checking on the UI thread through Dispatcher.Invoke whether
                // the checkbox template has produced its "_Label" part; FindName yields null until
                // the template is applied, and HWMonitorSetTitle is called only once it exists.
                while (MainData.Panel_OLED3.Dispatcher.Invoke(() => (MainData.Panel_OLED3.ckbHWM_Temperature.Template.FindName("_Label", MainData.Panel_OLED3.ckbHWM_Temperature) as System.Windows.Controls.Label) is null))
                {
                    Thread.Sleep(50);
                }
                MainData.Panel_OLED3.HWMonitorSetTitle();
            });
            #endregion

            // 把 OLED3 加到 Cv_Main
            Cv_Main.Children.Add(MainData.Panel_OLED3);

            // The wait process is flagged and started only when 4490Connected reads as integer 1
            // and 4490Ready is not the string "1"; the flag is set before WaitForControl_Start
            // runs.
            if (C_Registry.GetKeyIntValue(@"Component\DYNAMIC DASHBOARD\LCD", "4490Connected") == 1 && C_Registry.GetKeyValue(@"Component\DYNAMIC DASHBOARD\LCD", "4490Ready") != "1")
            {
                DataCenter.IsWaitProcessRunning = true;
                MainData.WaitForControl_Start();
            }

            // The device content list is brought up to date once, in the background.
            if (!check4483listRunOnce)
            {
                check4483listRunOnce = true;
                Task.Factory.StartNew(Sync4490Package);
            }
        }

        /// <summary>
        /// Downloads the online content list; when it differs from the backup list of the last
        /// install, installs the packages that are new or changed and keeps the new list as the
        /// backup, else drops the new list.
        /// </summary>
        private void Sync4490Package()
        {
            try
            {
                // Paths are built by plain string concatenation, so Path_ProgramData is joined
                // with no separator added.
                string dir = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\";
                string backupFile = dir + "list_4490_1p0_backup.dat";
                string newFile = dir + "list_4490_1p0_new.dat";
                // The existence check also stops the run if the download reports success but left
                // no new list file.
                if (!Download_4483_OnlinePackage() || !File.Exists(newFile))
                    return;
                // Starts as an empty list, so with no backup file from an earlier install every
                // entry of the new list counts as new.
                DataCenter.OnlinePackage_4490 backup = new DataCenter.OnlinePackage_4490();
                backup.List_4490 = new List<DataCenter.Struct_4490>();
                if (File.Exists(backupFile))
                {
                    // Byte-identical lists mean nothing changed; the empty backup object sends
                    // DoInstallList to its branch that only deletes the new list file.
                    if (CompareTwoFile(backupFile, newFile))
                    {
                        DoInstallList(backup);
                        return;
                    }
                    backup = EX_JSON.JSONDeSerializer<DataCenter.OnlinePackage_4490>(File.ReadAllText(backupFile));
                }
                // A read or parse failure here ends in the catch below, with neither list file
                // deleted or renamed.
                DataCenter.OnlinePackage_4490 latest = EX_JSON.JSONDeSerializer<DataCenter.OnlinePackage_4490>(File.ReadAllText(newFile));
                DoInstallList(UpdateInstallList(backup, latest));
            }
            catch (Exception ex)
            {
                C_Log.Print("Sync 4490 list fail: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the online list into the same folder under the new-list name and returns the
        /// download call's result after logging it.
        /// </summary>
        private bool Download_4483_OnlinePackage()
        {
            //Download new 4490 list
            string downloadDatURL = "https://liveupdate.vendor.example/autobios/product_pic/MB/4490/list_4490_1p0.dat";
            string downloadpath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\";
            string datFilepath = "list_4490_1p0_new.dat";
            bool downloadDat = C_Web.Download(downloadDatURL, downloadpath, datFilepath);

            if (downloadDat)
            {
                C_Log.Print("Download 4490 list Success: " + downloadpath + datFilepath);
                return true;
            }
            else
            {
                C_Log.Print("Download 4490 list Fail: " + downloadpath + datFilepath);
                return false;
            }
        }

        /// <summary>
        /// Returns false if either file is missing or the lengths differ; otherwise it reads both
        /// streams in step until a byte pair differs or both reach end of file (-1).
        /// </summary>
        private bool CompareTwoFile(string file1, string file2)
        {
            bool result = false;
            string path = file1;
            string path2 = file2;
            if (!(File.Exists(path) && File.Exists(path2)))
                return false;
            FileStream fileStream = new FileStream(path, FileMode.Open);
            FileStream fileStream2 = new FileStream(path2, FileMode.Open);
            if (fileStream.Length != fileStream2.Length)
            {
                result = false;
                fileStream.Close();
                fileStream2.Close();
            }
            else
            {
                int num;
                int num2;
                do
                {
                    num = fileStream.ReadByte();
                    num2 = fileStream2.ReadByte();
                }
                while (num == num2 && num != -1);
                fileStream.Close();
                fileStream2.Close();
                // With equal lengths the loop ends either on a differing pair, giving a nonzero
                // difference, or on both streams returning -1 together, giving zero. Example:
                // files "ab" and "ac" stop at the second byte with 98 - 99 = -1, so false.
                if (num - num2 == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps each entry of the new list that has no backup entry matching on both FileName and
        /// VerifyDate. Example: backup {A,d1} and new {A,d1}, {A,d2}, {B,d1} give {A,d2}, {B,d1};
        /// entries found only in the backup are not in the result.
        /// </summary>
        private DataCenter.OnlinePackage_4490 UpdateInstallList(DataCenter.OnlinePackage_4490 onlinePackage_4483_backup, DataCenter.OnlinePackage_4490 onlinePackage_4483_new)
        {
            DataCenter.OnlinePackage_4490 vOnlinePackage_4483 = new DataCenter.OnlinePackage_4490();
            vOnlinePackage_4483.List_4490 = new List<DataCenter.Struct_4490>();

            foreach (DataCenter.Struct_4490 newPackage in onlinePackage_4483_new.List_4490)
            {
                int idx = -1;
                try
                {
                    // If the backup list is null, FindIndex throws, the empty catch leaves idx at
                    // -1, and the entry is treated as new.
                    idx = onlinePackage_4483_backup.List_4490.FindIndex(x => x.FileName == newPackage.FileName && x.VerifyDate == newPackage.VerifyDate);
                }
                catch
                { }
                if (idx <= -1)
                    vOnlinePackage_4483.List_4490.Add(newPackage);
            }

            return vOnlinePackage_4483;
        }

        /// <summary>
        /// Works in three passes over the same list, so every old folder is removed before any zip
        /// is fetched and zips are removed only after every extraction attempt; a null or empty
        /// list means nothing to install, and only the new list file is deleted.
        /// </summary>
        private void DoInstallList(DataCenter.OnlinePackage_4490 onlinePackage_4483_install)
        {
            //check install list
            if (onlinePackage_4483_install.List_4490 != null && onlinePackage_4483_install.List_4490.Count > 0)
            {
                //Delete old install resource
                for (int i = 0; i < onlinePackage_4483_install.List_4490.Count; i++)
                {
                    // An entry that fails the containment check is skipped in every pass, so no
                    // folder or zip is touched for it.
                    if (!IsInstallPathValid(onlinePackage_4483_install.List_4490[i]))
                        continue;
                    // The old extracted folder is removed recursively first because
                    // ExtractToDirectory fails when a file it would write already exists.
                    if (Directory.Exists(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath + "\\" + onlinePackage_4483_install.List_4490[i].FileName))
                    {
                        Directory.Delete(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath + "\\" + onlinePackage_4483_install.List_4490[i].FileName, true);
                    }
                }

                //Download new package
                // A package that fails to download keeps the old backup list, so the next start tries it again.
                bool allDownloaded = true;
                for (int i = 0; i < onlinePackage_4483_install.List_4490.Count; i++)
                {
                    if (!IsInstallPathValid(onlinePackage_4483_install.List_4490[i]))
                    {
                        C_Log.Print("Skip : " + onlinePackage_4483_install.List_4490[i]);
                        continue;
                    }
                    C_Log.Print("Download : " + onlinePackage_4483_install.List_4490[i]);
                    // DownloadPath is the source address; the zip is saved as FileName.zip in the
                    // InstallPath folder and then extracted into that same folder.
                    if (!C_Web.Download(onlinePackage_4483_install.List_4490[i].DownloadPath, DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath, onlinePackage_4483_install.List_4490[i].FileName + ".zip"))
                    {
                        C_Log.Print("Download Fail : " + onlinePackage_4483_install.List_4490[i]);
                        allDownloaded = false;
                        continue;
                    }
                    C_Log.Print("Unzip : " + onlinePackage_4483_install.List_4490[i]);
                    try
                    {
                        System.IO.Compression.ZipFile.ExtractToDirectory(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath + "\\" + onlinePackage_4483_install.List_4490[i].FileName + ".zip", DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath);
                    }
                    catch (Exception ex)
                    {
                        // An extraction failure is only logged and does not clear allDownloaded,
                        // so the list can still be promoted to backup.
                        C_Log.Print("Unzip Fail : " + onlinePackage_4483_install.List_4490[i] + " " + ex.Message);
                    }
                }

                //Delete zip
                for (int i = 0; i < onlinePackage_4483_install.List_4490.Count; i++)
                {
                    if (!IsInstallPathValid(onlinePackage_4483_install.List_4490[i]))
                        continue;
                    try
                    {
                        C_Log.Print("Delete : " + onlinePackage_4483_install.List_4490[i]);
                        // Runs for every valid entry whether or not its download worked;
                        // File.Delete does not throw for a missing file, and other errors are
                        // swallowed.
                        File.Delete(DataCenter.PlatformInfo.Path_ProgramData + onlinePackage_4483_install.List_4490[i].InstallPath + "\\" + onlinePackage_4483_install.List_4490[i].FileName + ".zip");
                    }
                    catch
                    {

                    }
                }

                // Returning here skips both the backup deletion and the rename below.
                if (!allDownloaded)
                    return;

                //Delete old package
                try
                {
                    C_Log.Print("Delete backup package");
                    // The old backup is deleted first because File.Move throws when the
                    // destination file already exists.
                    File.Delete(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\list_4490_1p0_backup.dat");
                }
                catch
                {
                }

                //Rename new list to backup list
                try
                {
                    C_Log.Print("Rename backup package");
                    // The installed list becomes the backup that the next sync compares against.
                    File.Move(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\list_4490_1p0_new.dat", DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\list_4490_1p0_backup.dat");
                }
                catch
                {
                }
            }
            else
            {
                //Delete new list
                try
                {
                    C_Log.Print("Delete new package");
                    File.Delete(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\DYNAMIC DASHBOARD\\list_4490_1p0_new.dat");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves "." and ".." with Path.GetFullPath, then requires InstallPath to stay inside
        /// the program-data folder and InstallPath plus FileName to name something strictly below
        /// that install folder; any exception while resolving counts as invalid.
        /// </summary>
        private static bool IsInstallPathValid(DataCenter.Struct_4490 item)
        {
            try
            {
                string basePath = DataCenter.PlatformInfo.Path_ProgramData;
                // Trimming and re-adding one backslash gives each prefix a single trailing
                // separator, so "C:\Data2\" cannot pass as inside "C:\Data\"; an empty base
                // resolves against the current directory.
                string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath).TrimEnd('\\') + "\\";
                // Appending "\." lets GetFullPath collapse to the folder itself. Example with base
                // C:\PD\: InstallPath "A\..\.." resolves to C:\ and fails the first test.
                string installDir = Path.GetFullPath(basePath + item.InstallPath + "\\.").TrimEnd('\\') + "\\";
                string target = Path.GetFullPath(basePath + item.InstallPath + "\\" + item.FileName).TrimEnd('\\');
                // Example with base C:\PD\ and InstallPath "A": FileName "..\B" resolves to
                // C:\PD\B, which does not start with C:\PD\A\, so the entry is rejected.
                return installDir.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    && target.StartsWith(installDir, StringComparison.OrdinalIgnoreCase)
                    && target.Length > installDir.Length;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// UI_Platform values 12, 13 and 14 get a transparent canvas; every other value takes the
        /// application resource brush, which the cast requires to be a SolidColorBrush.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Dark theme back color
            if (DataCenter.PlatformInfo.UI_Platform == 12 ||
                DataCenter.PlatformInfo.UI_Platform == 13 ||
                DataCenter.PlatformInfo.UI_Platform == 14)
            {
                Cv_Main.Background = System.Windows.Media.Brushes.Transparent;
            }
            else
            {
                Cv_Main.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_Color_DM_PopGrid_BG"];
            }
        }
    }

    /// <summary>
    /// Bridges system media session events to the dashboard image; Init attaches five handlers and
    /// starts a new manager, and Dispose detaches the same five and disposes whichever manager the
    /// field holds.
    /// </summary>
    class MediaStart
    {
        /// <summary>
        /// Busy flag for UpdateUI_Manage: while a render is running, further calls return without
        /// drawing.
        /// </summary>
        private bool bStatuts = false;
        /// <summary>
        /// Init replaces this instance, so only the manager created there gets handlers and is
        /// started; Dispose without Init disposes this one.
        /// </summary>
        private MediaManager mediaManager = new MediaManager();

        public void Init()
        {
            mediaManager = new MediaManager();

            //Applied on the media session was closed.
            mediaManager.OnAnySessionClosed += MediaManager_OnAnySessionClosed;
            //Applied on the media player session has changed.
            mediaManager.OnFocusedSessionChanged += MediaManager_OnFocusedSessionChanged;
            //Applied on the media player playback changed (Pause, Play, Stop, ...)
            mediaManager.OnAnyPlaybackStateChanged += MediaManager_OnAnyPlaybackStateChanged;
            //Applied on the media properties changed (song changed).
            mediaManager.OnAnyMediaPropertyChanged += MediaManager_OnAnyMediaPropertyChanged;
            //Applied on the media timeline properties changed (seek of song is at finished).
            mediaManager.OnAnyTimelinePropertyChanged += MediaManager_OnAnyTimelinePropertyChanged;

            // Called after every handler is attached, so the handlers are in place when the
            // manager starts.
            mediaManager.Start();
        }

        public void Dispose()
        {
            mediaManager.OnAnySessionClosed -= MediaManager_OnAnySessionClosed;
            mediaManager.OnFocusedSessionChanged -= MediaManager_OnFocusedSessionChanged;
            mediaManager.OnAnyPlaybackStateChanged -= MediaManager_OnAnyPlaybackStateChanged;
            mediaManager.OnAnyMediaPropertyChanged -= MediaManager_OnAnyMediaPropertyChanged;
            mediaManager.OnAnyTimelinePropertyChanged -= MediaManager_OnAnyTimelinePropertyChanged;

            mediaManager.Dispose();
        }

        /// <summary>
        /// Playback-state and timeline handlers have empty bodies; only property changes, closed
        /// sessions and focus changes trigger a redraw.
        /// </summary>
        private void MediaManager_OnAnyPlaybackStateChanged(MediaManager.MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionPlaybackInfo playbackInfo)
        {
            
        }

        private void MediaManager_OnAnyMediaPropertyChanged(MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionMediaProperties mediaProperties)
        {
            UpdateUI_Manage(mediaSession);
        }

        private void MediaManager_OnAnySessionClosed(MediaManager.MediaSession mediaSession)
        {
            UpdateUI_Manage(mediaSession);
        }

        private void MediaManager_OnAnyTimelinePropertyChanged(MediaSession mediaSession, GlobalSystemMediaTransportControlsSessionTimelineProperties timelineProperties)
        {
           
        }

        private void MediaManager_OnFocusedSessionChanged(MediaManager.MediaSession mediaSession)
        {
            UpdateUI_Manage(mediaSession);
        }
        private void UpdateUI_Manage(MediaManager.MediaSession mediaSession)
        {
            // Blocks the event's thread until the properties request completes; a null result
            // skips both the redraw and the command.
            var mediaProperties = mediaSession.ControlSession.TryGetMediaPropertiesAsync().GetAwaiter().GetResult();

            if (mediaProperties != null)
            {
                if (bStatuts == false)
                {
                    bStatuts = true;
                    try
                    {
                        // Order matters: StatusImgTrans2 draws index 0 (title) on the top line and
                        // index 1 (artist) on the bottom.
                        string[] status = new string[] { mediaProperties.Title, mediaProperties.Artist };
                        StatusImgTrans2(status, "C:\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\LCD\\Music\\Music");
                        // The music-on command is sent only after the image file has been written.
                        C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetMusicOn);
                    }
                    finally
                    {
                        // Reset in finally so an exception from drawing or sending does not leave
                        // the flag set and block every later update; the exception still
                        // propagates to the caller.
                        bStatuts = false;
                    }
                }
            }
        }

        /// <summary>
        /// Draws two lines into a 160-pixel-high bitmap and saves it as filepath plus "-0.png"; the
        /// width follows the wider measured line.
        /// </summary>
        private void StatusImgTrans2(string[] status, string filepath)
        {
            int imgheight = 160;

            int imgWidth = 50;
            // The title is drawn opaque white and the artist in RGB 247,181,44; the three-argument
            // FromArgb sets alpha to 255.
            Color leftColor = Color.FromArgb(255, 255, 255);
            Color rightColor = Color.FromArgb(247, 181, 44);

            // A 1x1 bitmap serves only to get a Graphics for measuring; the int.MaxValue width
            // keeps each measured string on one line.
            Graphics Measuregraphic = Graphics.FromImage(new Bitmap(1, 1));
            SizeF statusFontSize = Measuregraphic.MeasureString(status[0], new System.Drawing.Font("DIN Pro Medium", 42), int.MaxValue);
            SizeF messageFontSize = Measuregraphic.MeasureString(status[1], new System.Drawing.Font("DIN Pro Regular", 32), int.MaxValue);

            // Width is the wider text plus 200, capped at 1600. Example: title 700.4 and artist
            // 512 give 700, then 900; a 1750-wide title gives 1950, cut to 1600, and the drawn
            // title ends in an ellipsis.
            imgWidth = Math.Max(Convert.ToInt16(statusFontSize.Width), Convert.ToInt16(messageFontSize.Width));
            imgWidth += 200;
            imgWidth = Math.Min(imgWidth, 1600);

            Bitmap bm = new Bitmap(imgWidth, imgheight);

            // Each line gets half the height, 80 pixels, and LineAlignment.Center centers it
            // vertically within its half.
            var TopFontRect = new RectangleF(0, 0, imgWidth, imgheight / 2);
            var BottomFontRect = new RectangleF(0, imgheight / 2, imgWidth, imgheight / 2);

            Graphics graphic = Graphics.FromImage(bm);
            graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphic.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            var format = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center
            };

            // NoWrap with EllipsisCharacter keeps each text on one line and cuts it with an
            // ellipsis when it is wider than the image.
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.Trimming = StringTrimming.EllipsisCharacter;

            graphic.DrawString(status[0], new System.Drawing.Font("DIN Pro Medium", 42), new System.Drawing.SolidBrush(leftColor), TopFontRect, format);
            graphic.DrawString(status[1], new System.Drawing.Font("DIN Pro Regular", 32), new System.Drawing.SolidBrush(rightColor), BottomFontRect, format);

            graphic.Flush();
            // Every update writes the same file name, so the image for the latest track replaces
            // the earlier one.
            bm.Save(filepath + "-0.png");
        }
    }
}

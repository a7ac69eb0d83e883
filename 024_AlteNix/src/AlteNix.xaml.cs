/*
 * Drives a WPF panel for a graphics fan tool. It offers a cooler-boost button and a ZeroFrozr
 * on/off checkbox, and it talks to a background service through C_Client.SendData. MainEntry
 * starts the Process_Timer polling thread, queries the cooler state and registers a watcher whose
 * callback refreshes the checkbox. UserControl_Loaded reads ZeroFrozr support and state from the
 * service and the registry, lays out the two borders, and restarts the polling thread if needed.
 * DataCenter.IsRunning is the shared switch for the polling loop: Loaded and the boost click set
 * it, while Unloaded, or a reply showing no cooler support, clears it. IsSupport_ZeroFrozr and
 * IsZeroFrozr are shared between Loaded, the watcher callback and the checkbox click.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CS_CommonAPI;
using System.Text;
using Windows.System;
using System.Runtime.InteropServices;

namespace AlteNix
{
    /// <summary>
    /// AlteNix__.xaml 的互動邏輯
    /// </summary>
    public partial class AlteNix__ : UserControl
    {
        #region 宣告

        //CommonAPI
        private Version SDK_Version;

        /// <summary>
        /// Written both on the UI thread (MainEntry) and on the Process_Timer background thread,
        /// and read inside dispatcher callbacks, so its value is whichever reply was processed
        /// last.
        /// </summary>
        bool bCooler_Support = false;


        /// <summary>
        /// Windows wininet call that returns whether the machine reports an Internet connection;
        /// Loaded uses the result to decide whether the video button is shown.
        /// </summary>
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public static extern bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);


        /// <summary>
        /// Starts as true and is replaced by byte 0 of the service's ZeroFrozr reply when that
        /// reply has at least one byte; a shorter reply keeps the previous value.
        /// </summary>
        internal bool IsSupport_ZeroFrozr = true;

        /// <summary>
        /// Effective on/off state: taken from the fan tool's own registry value when that value is
        /// 1 or 2, otherwise from byte 1 of the service reply, and updated by the checkbox click.
        /// </summary>
        internal bool IsZeroFrozr = true;


        #endregion

        /// <summary>
        /// Init
        /// </summary>
        public AlteNix__()
        {

            //Init CommonAPI SDK version
            this.SDK_Version = new Version(CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version"));

            // The SDK version is parsed before the XAML tree is built; the Version constructor
            // throws on a string it cannot parse, so a bad registry value fails construction here.
            InitializeComponent();
        }

        /// <summary>
        /// Must have the "AlteNix" Program Main Entry - MainEntry function 
        /// If there this Main Entry, then will be executed when initial UI. 
        /// </summary>
        public int MainEntry()
        {
            // Returns 1 when the fan tool is supported and the panel was initialised, and 0
            // otherwise without touching the UI.
            byte[] ret_Data = null;

            if (DataCenter.IsSupport_FanTool)
            {
                // Check Snow Status
                if (DataCenter.Thread_Timer == null)
                {
                    DataCenter.Thread_Timer = new Thread(Process_Timer);
                    DataCenter.Thread_Timer.Start();
                }

                // Byte 0 of the reply carries both flags: 1 means boost is active (and therefore
                // supported), any other nonzero value means supported but idle, and 0 or an empty
                // reply means unsupported. For example, reply {2} shows the border with an enabled
                // button, while {0} collapses it.
                ret_Data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetSnow);

                bool bSnow_Status = (ret_Data.Length != 0 && ret_Data[0] == 1 ? true : false);

                bCooler_Support = (ret_Data.Length == 0 || ret_Data[0] == 0 ? false : true);


                // Visibility is set directly, so MainEntry must be called on the UI thread; the
                // button state below is queued instead and applies after this call returns.
                Border_Cooler.Visibility = (bCooler_Support) ? Visibility.Visible : Visibility.Collapsed;

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (bCooler_Support)
                    {
                        if (bSnow_Status)
                        {
                            // While boost runs, the button is tagged "Keep" and disabled, so it
                            // cannot be started again until the poller sees the state change.
                            Button_SNOW.Tag = "Keep";
                            Button_SNOW.IsEnabled = false;
                        }
                        else
                        {
                            Button_SNOW.Tag = "";
                            Button_SNOW.IsEnabled = true;
                        }
                    }

                }), new object[] { });


                try
                {
                    // The watcher is only registered when the Engine registry key exists; any
                    // failure during registration is swallowed, and the checkbox then only
                    // reflects the state read at load time.
                    bool bIsEngine = C_Registry.IsKeyExist("Component\\Engine");
                    if (bIsEngine)
                    {
                        //ZeroFrozr Status
                        C_Watcher.StartWatcher(ZeroFrozrStatusSettingEventWatcher_EventArrived);
                    }
                }
                catch { }//Do nothing

                try
                {
                    EX_Support Support = new EX_Support(DataCenter.PlatformInfo);
                    List<PackageDetailV1> Product_List = DataCenter.PlatformInfo.PackageData.DefinePackage;
                    // Takes the InstructionURL of the first package whose Component matches this
                    // component; BtnPlayVideo_Click opens that URL, and it stays unchanged when
                    // nothing matches.
                    if (Product_List != null)
                    {
                        foreach (PackageDetailV1 item in Product_List)
                        {
                            if (item.Component == DataCenter.ComponentName)
                            {
                                DataCenter.ST_URL = item.InstructionURL;
                                break;
                            }
                        }
                    }
                }
                catch { }//Do nothing

                return 1;
            }
            else
            {
                return 0;
            }
        }


        //============================================================
        // Callback Function
        //============================================================
        #region Callback

        /// <summary>
        /// Register Watcher Callback function
        /// </summary>
        internal void ZeroFrozrStatusSettingEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {

            // Rechecks the Engine key on every event, because the callback reads the Engine's
            // ZeroFrozrStatus value.
            bool IsEngine = C_Registry.IsKeyExist("Component\\Engine");
            if (IsEngine)
            {
                try
                {
                    // All reads, including the blocking service call, run inside the dispatcher
                    // callback, which means on the UI thread.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The Engine's ZeroFrozrStatus takes precedence: 1 checks the box and 2
                        // unchecks it. Only -1 or 0 falls back to the service and fan-tool values.
                        // Any other number leaves the checkbox as it is.
                        int _KeyValue = C_Registry.GetKeyIntValue("Component\\Engine", "ZeroFrozrStatus");

                        if ((_KeyValue == -1) || (_KeyValue == 0))
                        {
                            // Get Support Status & IsOn from Service
                            byte[] ret_CMD2_Data_ = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

                            // The length checks guard against short replies; a missing byte leaves
                            // the corresponding field at its previous value.
                            if (ret_CMD2_Data_.Length >= 1)
                            {
                                IsSupport_ZeroFrozr = (ret_CMD2_Data_[0] == 1 ? true : false);
                            }
                            try
                            {
                                // Get This Software IsOn
                                int _FanToolZeroFrozrValue = C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr");

                                // Key is Not Exist
                                if (_FanToolZeroFrozrValue == -1)
                                {
                                    if (ret_CMD2_Data_.Length >= 2)
                                    {
                                        IsZeroFrozr = (ret_CMD2_Data_[1] == 1 ? true : false);
                                    }
                                }
                                else if (_FanToolZeroFrozrValue == 1)
                                {
                                    IsZeroFrozr = true;
                                }
                                else if (_FanToolZeroFrozrValue == 2)
                                {
                                    IsZeroFrozr = false;
                                }

                            }
                            catch { }

                            // When ZeroFrozr is unsupported, the checkbox is not touched at all,
                            // so it keeps whatever state it had.
                            if (IsSupport_ZeroFrozr)
                            {
                                if (IsZeroFrozr)
                                {
                                    RadioButton_ZeroFrozr.IsChecked = true;
                                }
                                else
                                {
                                    RadioButton_ZeroFrozr.IsChecked = false;
                                }
                            }
                        }
                        else
                        {
                            if (_KeyValue == 1)
                            {
                                RadioButton_ZeroFrozr.IsChecked = true;
                            }
                            else if (_KeyValue == 2)
                            {
                                RadioButton_ZeroFrozr.IsChecked = false;
                            }
                        }

                    }), new object[] { });
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
            
        }

        /// <summary>
        /// Loop check Snow Status
        /// </summary>
        private void Process_Timer()
        {
            // Polls once per second while IsRunning is true. Clearing the flag stops the loop only
            // at the next check, so the thread can outlive Unloaded by up to about one interval.
            while (DataCenter.IsRunning)
            {
                byte[] ret_Data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetSnow);
                // An empty reply is treated as a failed query: the loop waits and retries without
                // changing the UI or bCooler_Support.
                if (ret_Data.Length == 0)
                {
                    Thread.Sleep(1000);
                    continue;
                }

                bool bSnow_Status = (ret_Data[0] == 1 ? true : false);

                // Unlike MainEntry, the empty case never reaches here, so only byte 0 equal to 0
                // marks the cooler unsupported.
                bCooler_Support = (ret_Data[0] == 0 ? false : true);

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (bCooler_Support)
                    {
                        if (bSnow_Status)
                        {
                            Button_SNOW.Tag = "Keep";
                            Button_SNOW.IsEnabled = false;
                        }
                        else
                        {
                            Button_SNOW.Tag = "";
                            Button_SNOW.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // Stops polling when the cooler turns out to be unsupported. Because this
                        // runs later on the UI thread, the loop may complete one more iteration
                        // before it sees the flag.
                        DataCenter.IsRunning = false;
                    }

                }), new object[] { });

                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Must have the "AlteNix" Program "BasicInfo_Loaded" - Loaded function 
        /// If there this Loaded, then will be executed when when the UserControl is initialize. 
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Check CoolingWizard Notify
            if (C_Registry.GetKeyValue("Component\\Cooling Wizard", "Version") != "")
            {
                // The notice appears only when Cooling Wizard is installed, which is inferred from
                // a non-empty version value, and no flag file exists yet; Btn_Notify_OK_Click
                // creates that file so the notice is not shown again.
                if (!System.IO.File.Exists(DataCenter._CoolingWizard_Notify_Flag))
                {
                    // Show CW Notify
                    _Grid_Notify_Content.Visibility = Visibility.Visible;
                }

            }


            // Set before the thread restart below, so a newly started Process_Timer does not exit
            // on its first check.
            DataCenter.IsRunning = true;

            //Check ZeroFrozr Status
            bool IsEngine = C_Registry.IsKeyExist("Component\\Engine");
            if (IsEngine)
            {
                try
                {
                    // With the Engine present, the whole ZeroFrozr setup is deferred to the
                    // dispatcher; without it, the else branch does the same work synchronously but
                    // never consults ZeroFrozrStatus.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Get Support Status & IsOn from Service
                        byte[] ret_CMD2_Data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

                        if (ret_CMD2_Data.Length >= 1)
                        {
                            IsSupport_ZeroFrozr = (ret_CMD2_Data[0] == 1 ? true : false);
                        }
                        try
                        {
                            // Get This Software IsOn
                            int _FanToolZeroFrozrValue = C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr");

                            // Key is Not Exist
                            if (_FanToolZeroFrozrValue == -1)
                            {
                                if (ret_CMD2_Data.Length >= 2)
                                {
                                    IsZeroFrozr = (ret_CMD2_Data[1] == 1 ? true : false);
                                }
                            }
                            else if (_FanToolZeroFrozrValue == 1)
                            {
                                IsZeroFrozr = true;
                            }
                            else if (_FanToolZeroFrozrValue == 2)
                            {
                                IsZeroFrozr = false;
                            }

                        }
                        catch { }

                        if (IsSupport_ZeroFrozr)
                        {
                            Border_ZeroFrozr.Visibility = Visibility.Visible;
                            // The cooler border shares a grid row with the ZeroFrozr border; it
                            // sits in column 3 beside it, or moves to column 1 when the ZeroFrozr
                            // border is collapsed.
                            Grid.SetColumn(Border_Cooler, 3);
                        }
                        else
                        {
                            Border_ZeroFrozr.Visibility = Visibility.Collapsed;
                            Grid.SetColumn(Border_Cooler, 1);
                        }


                        // Read after support is known, so an explicit 1 or 2 here overrides the
                        // combined service and fan-tool state computed above.
                        int _KeyValue = C_Registry.GetKeyIntValue("Component\\Engine", "ZeroFrozrStatus");

                        if ((_KeyValue == -1) || (_KeyValue == 0))
                        {
                            if (IsSupport_ZeroFrozr)
                            {
                                if (IsZeroFrozr)
                                {
                                    RadioButton_ZeroFrozr.IsChecked = true;
                                }
                                else
                                {
                                    RadioButton_ZeroFrozr.IsChecked = false;
                                }
                            }
                        }
                        else
                        {
                            if (_KeyValue == 1)
                            {
                                RadioButton_ZeroFrozr.IsChecked = true;
                            }
                            else if (_KeyValue == 2)
                            {
                                RadioButton_ZeroFrozr.IsChecked = false;
                            }
                        }
                    }), new object[] { });
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message.ToString());
                }
            }
            else
            {
                // Get Support Status & IsOn from Service
                byte[] ret_CMD2_Data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetZeroFrozr);

                if (ret_CMD2_Data.Length >= 1)
                {
                    IsSupport_ZeroFrozr = (ret_CMD2_Data[0] == 1 ? true : false);
                }

                try
                {
                    // Get This Software IsOn
                    int _FanToolZeroFrozrValue = C_Registry.GetKeyIntValue("Component\\Graphics Fan Tool", "ZeroFrozr");

                    // Key is Not Exist
                    if (_FanToolZeroFrozrValue == -1)
                    {
                        if (ret_CMD2_Data.Length >= 2)
                        {
                            IsZeroFrozr = (ret_CMD2_Data[1] == 1 ? true : false);
                        }
                    }
                    else if (_FanToolZeroFrozrValue == 1)
                    {
                        IsZeroFrozr = true;
                    }
                    else if (_FanToolZeroFrozrValue == 2)
                    {
                        IsZeroFrozr = false;
                    }

                }
                catch { }

                if (IsSupport_ZeroFrozr)
                {
                    if (IsZeroFrozr)
                    {
                        RadioButton_ZeroFrozr.IsChecked = true;
                    }
                    else
                    {
                        RadioButton_ZeroFrozr.IsChecked = false;
                    }

                    Border_ZeroFrozr.Visibility = Visibility.Visible;
                    Grid.SetColumn(Border_Cooler, 3);
                }
                else
                {
                    Border_ZeroFrozr.Visibility = Visibility.Collapsed;
                    Grid.SetColumn(Border_Cooler, 1);
                }

            }


            // Init Thread Timer
            if (DataCenter.Thread_Timer != null)
            {
                Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                // A stopped thread cannot be restarted, so a new one is created; the other
                // branches abort the existing thread and create a new one. When the reference is
                // null, nothing is started here, because MainEntry owns the first start.
                if (DataCenter.Thread_Timer.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer = new Thread(Process_Timer);
                    DataCenter.Thread_Timer.Start();
                }
                else
                {
                    if (DataCenter.Thread_Timer.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                    {
                        if (!DataCenter.Thread_Timer.IsAlive)
                        {
                            DataCenter.Thread_Timer.Resume();
                        }
                        else {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = new Thread(Process_Timer);
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else
                    {
                        DataCenter.Thread_Timer.Abort();
                        DataCenter.Thread_Timer = new Thread(Process_Timer);
                        DataCenter.Thread_Timer.Start();
                    }
                }

            }

            uint uioptions = 0;
            // uioptions receives connection flags from the API but is not read further; only the
            // boolean result is used.
            bool connected = InternetGetConnectedState(ref uioptions, 0);

            uint LCID_test = DataCenter.PlatformInfo.DisplayLCID;

            // For this display LCID, the video button is hidden on the
            // DataCenter._Graphics_Fan_Tool instance rather than on this control; for any other
            // LCID, this control's button is shown only when a connection is reported.
            if (LCID_test == 2052)
            {
                DataCenter._Graphics_Fan_Tool.btnPlayVideo.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnPlayVideo.Visibility = ((connected) ? Visibility.Visible : Visibility.Collapsed);
            }

            //根據不同平台更換Icon
            Change_Title_Icon_Style(DataCenter.PlatformInfo.UI_Platform);

        }

        /// <summary>
        /// Must have the "AlteNix" Program "BasicInfo_Unloaded" - Unloaded function 
        /// If there this Unloaded, then will be executed when when the UserControl is released. 
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only signals the poller to stop; the thread ends after its current sleep, and the
            // watcher registered in MainEntry is not stopped here.
            DataCenter.IsRunning = false;
        }

        private void RadioButton_ZeroFrozr_Click(object sender, RoutedEventArgs e)
        {
            // The sender is cast to CheckBox, so the ZeroFrozr control must be a CheckBox or a
            // subclass of it; a null IsChecked is treated as off. The on/off commands go to
            // DataCenter.ComponentID instead of 9999.
            if ((sender as CheckBox).IsChecked == true)
            {
                //ZeroFrozr On
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOn);

                try
                {
                    LogTriggerEvent("Graphics Fan Tool_Zero Frozr On");
                }
                catch { }
            }
            else
            {
                //ZeroFrozr Off
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetZeroFrozrOff);

                try
                {
                    LogTriggerEvent("Graphics Fan Tool_Zero Frozr Off");
                }
                catch { }
            }


            // Update This Software IsOn
            this.IsZeroFrozr = ((sender as CheckBox).IsChecked == true);
        }

        private void Button_SNOW_Click(object sender, RoutedEventArgs e)
        {
            // After sending the launch command, the button is disabled immediately rather than
            // waiting for the poller to confirm; the poller re-enables it once byte 0 is no longer
            // 1.
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_LaunchSnow);

            (sender as Button).Tag = "Keep";
            (sender as Button).IsEnabled = false;

            // Keeps the polling loop condition true, so the poller goes on tracking the boost
            // state.
            DataCenter.IsRunning = true;

            try
            {
                LogTriggerEvent("Graphics Fan Tool_Cooler Boost Start");
            }
            catch { }
        }

        private void Button_SNOW_Tip_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_SNOW_Tip_Content.Visibility = Visibility.Visible;
        }
        private void Button_SNOW_Tip_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_SNOW_Tip_Content.Visibility = Visibility.Collapsed;
        }
        #endregion



        //============================================================
        // UC function
        //============================================================
        #region UC function

        private void LogTriggerEvent(string log)
        {
            // Builds the log command in the shared DataCenter.CMD_ActionData buffer. Array.Resize
            // keeps the existing leading bytes, so the 8-byte header is preserved, and the UTF-8
            // text is copied from offset 8. For example, the 31-character "Graphics Fan Tool_Zero
            // Frozr On" gives a 39-byte array. Each call resizes the same buffer, so it grows or
            // shrinks to fit the latest message.
            byte[] _ComponentName = System.Text.Encoding.UTF8.GetBytes(log);


            Array.Resize(ref DataCenter.CMD_ActionData, 8 + _ComponentName.Length);
            Array.Copy(_ComponentName, 0, DataCenter.CMD_ActionData, 8, _ComponentName.Length);

            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
        }
        #endregion



        //============================================================
        // UI function
        //============================================================
        #region UI function

        private void Button_ZeroFrozr_Tip_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_ZeroFrozr_Tip_Content.Visibility = Visibility.Visible;
        }

        private void Button_ZeroFrozr_Tip_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_ZeroFrozr_Tip_Content.Visibility = Visibility.Collapsed;
        }

        private void BtnPlayVideo_Click(object sender, RoutedEventArgs e)
        {
            // Opens the instruction URL only when one was found in MainEntry. The Uri constructor
            // throws on a malformed string, and the launch task is discarded rather than awaited.
            if (DataCenter.ST_URL != "")
            {
                _ = Launcher.LaunchUriAsync(new Uri(DataCenter.ST_URL));
            }
        }

        /// <summary>
        /// Enumerates the rules from the first ACL snapshot, so rules added in the loop are not
        /// revisited. For each rule whose rights are not exactly FullControl, it rereads the ACL,
        /// adds an Allow FullControl rule for that identity and writes the ACL back. Because the
        /// comparison is exact equality, FullControl combined with other flags also counts as not
        /// full.
        /// </summary>
        private void SetAccessRights(string fileName)
        {
            // 取得檔案存取控制清單
            foreach (FileSystemAccessRule accessRule in File.GetAccessControl(fileName).GetAccessRules(true, true, typeof(NTAccount)))
            {
                // 取得存取者的名稱
                string identity = accessRule.IdentityReference.Value;

                // 判斷存取權限
                if (accessRule.FileSystemRights != FileSystemRights.FullControl)
                {
                    // sets access
                    FileSecurity fSecurity = File.GetAccessControl(fileName);

                    // 設定權限為完全控制
                    FileSystemAccessRule newAccessRule = new FileSystemAccessRule(identity, FileSystemRights.FullControl, AccessControlType.Allow);

                    fSecurity.AddAccessRule(newAccessRule);
                    File.SetAccessControl(fileName, fSecurity);
                }
            }
        }

        private void Btn_Notify_OK_Click(object sender, RoutedEventArgs e)
        {
            // The flag file's folder is created when missing, so the flag file can be written
            // inside it. The path is per component and per user SID under the common application
            // data folder.
            if (!Directory.Exists(DataCenter._CoolingWizard_Notify_Flag))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DataCenter._CoolingWizard_Notify_Flag));
            }

            // With append set to false, the file is created or truncated and left empty; only its
            // existence matters, because UserControl_Loaded checks for it.
            using (StreamWriter writer = new StreamWriter(DataCenter._CoolingWizard_Notify_Flag, false, Encoding.UTF8))
            {
                writer.Flush();
                writer.Close();
                writer.Dispose();
            }


            _Grid_Notify_Content.Visibility = Visibility.Collapsed;


            //MainUI to Hide cooling
            byte[] CMD_DrivingView_ = new byte[] { 5, 3, 1, 8, 7, 0, 0, 9 };
            // Both MainUI messages share the layout used by LogTriggerEvent: an 8-byte header
            // followed by a UTF-8 name starting at offset 8. The first carries this component's
            // name.
            byte[] _ComponentName = System.Text.Encoding.UTF8.GetBytes(DataCenter.ComponentName);

            Array.Resize(ref CMD_DrivingView_, 8 + _ComponentName.Length);
            Array.Copy(_ComponentName, 0, CMD_DrivingView_, 8, _ComponentName.Length);
            DataCenter.Transfer_ToUI("MainUI", CMD_DrivingView_);

            // The second message differs only in the last header byte, and it carries the fixed
            // name "Cooling Wizard".
            byte[] TempData = new byte[] { 5, 3, 1, 8, 7, 0, 0, 5 };
            _ComponentName = System.Text.Encoding.UTF8.GetBytes("Cooling Wizard");

            Array.Resize(ref TempData, 8 + _ComponentName.Length);
            Array.Copy(_ComponentName, 0, TempData, 8, _ComponentName.Length);
            DataCenter.Transfer_ToUI("MainUI", TempData);

        }

        /// <summary>
        /// 針對不同平台選用最適化的Icon
        /// </summary>
        /// <param name="UI_Platform"></param>
        private void Change_Title_Icon_Style(uint UI_Platform)
        {
            // Gives an initial visibility that the switch below then overrides for every case.
            // This line reads DataCenter directly while the switch uses the parameter; Loaded
            // passes the same value to both.
            Setting_icon_ic_title.Visibility = (DataCenter.PlatformInfo.UI_Platform == 3) || (DataCenter.PlatformInfo.UI_Platform == 4) || (DataCenter.PlatformInfo.UI_Platform == 9) ? Visibility.Visible : Visibility.Collapsed;

            // Base 
            switch (UI_Platform)
            {
                // Platforms 3 and 4 share the smallest icon size, 50×50, with a 37-pixel top
                // margin and the alignment left as set in XAML.
                case 3:
                case 4:
                    Setting_icon_ic_title.Width = 50;
                    Setting_icon_ic_title.Height = 50;
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as System.Windows.Media.ImageSource;
                    Setting_icon_ic_title.Margin = new Thickness(0, 37, 10, 0);
                    break;

                // Platform 9 uses a 145×145 icon pinned to the top, with a 70-pixel top margin.
                case 9:
                    Setting_icon_ic_title.Width = 145;
                    Setting_icon_ic_title.Height = 145;
                    Setting_icon_ic_title.Margin = new Thickness(0, 70, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as System.Windows.Media.ImageSource;
                    Setting_icon_ic_title.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                    break;

                // Platform 10 uses a non-square 200×180 icon, also top-aligned, with a 58-pixel
                // top margin.
                case 10:
                    Setting_icon_ic_title.Width = 200;
                    Setting_icon_ic_title.Height = 180;
                    Setting_icon_ic_title.Margin = new Thickness(0, 58, 10, 0);
                    Setting_icon_ic_title.Visibility = Visibility.Visible;
                    Setting_icon_ic_title.Source = this.TryFindResource("PNG_DCv2_title_icon") as System.Windows.Media.ImageSource;
                    Setting_icon_ic_title.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    break;

                // Any other platform value hides the title icon entirely.
                default:
                    Setting_icon_ic_title.Visibility = Visibility.Collapsed;
                    break;

            }
        }

        #endregion
    }

    /// <summary>
    /// Plain data holder pairing a profile ID with a status integer; it has no behaviour of its
    /// own.
    /// </summary>
    public class Class_CW_Profile
    {

        public int Profile_ID { get; set; }

        public int ZeroFrozer_Status { get; set; }
    }

    /// <summary>
    /// Wraps a list of Class_CW_Profile items; the list is null until it is assigned.
    /// </summary>
    public class Class_List_CW_Profile
    {
        public List<Class_CW_Profile> _List_Class_CW_Profile { get; set; }
    }

}

/*
 * Implements the host's plugin interface for a power-supply panel. It finds supported USB units
 * through WMI, tells the host UI to show or hide the panel, and builds, themes and localizes one
 * window held in DataCenter. The host has to register its callback through Transfer_ToUI before
 * MainEntry runs the first scan, because the scan reports back through that callback. MapToContent
 * creates the window lazily and moves it into the Grid it is given. Transfer_Command then handles
 * later byte commands from the host by their 8-byte prefix: the S3S4 command, language changes,
 * and USB plug and unplug events. The model index, the language dictionary and the window are
 * shared through DataCenter.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Each instance keeps its own DeviceList and SupportList. The window, the language dictionary
    /// and the model index are read and written through DataCenter, so anything else using
    /// DataCenter sees the same objects.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Holds the distinct "VID_xxxx&amp;PID_xxxx" strings of the supported units found.
        /// DetectAllUsbDevice rebuilds it, and the USB deletion command removes entries from it.
        /// </summary>
        public List<string> DeviceList = new List<string>();
        /// <summary>
        /// Starts empty and is filled by IsSupportDevice on its first call.
        /// </summary>
        public List<string> SupportList = new List<string>();

        /// <summary>
        /// 當Plugin Register到iCenter時執行此函數，ID為Plugin的代碼
        /// </summary>
        /// <param name="ID"></param>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// 填入Plugin在Component的Class Name+Type Name
        /// </summary>
        /// <returns></returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// 填入Plugin的支援功能
        /// </summary>
        /// <returns></returns>
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// 填入Plugin在快捷功能標籤的名稱
        /// </summary>
        /// <returns></returns>
        public string[] DisplayName()
        {
            // Chooses a one-element label array from the host's display LCID and stores it in
            // DataCenter as well as returning it. Any LCID not listed falls back to the English
            // label.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new string[] { "電源供應器" };
                    break;
                case 1031:
                    DataCenter.DisplayName = new string[] { "Netzteil" };
                    break;
                case 1036:
                    DataCenter.DisplayName = new string[] { "Bloc d'alimentation" };
                    break;
                case 1040:
                    DataCenter.DisplayName = new string[] { "Alimentazione" };
                    break;
                case 1042:
                    DataCenter.DisplayName = new string[] { "전원 공급 장치" };
                    break;
                case 1045:
                    DataCenter.DisplayName = new string[] { "Zasilacz" };
                    break;
                case 1055:
                    DataCenter.DisplayName = new string[] { "Güç Kaynağı" };
                    break;
                case 2052:
                    DataCenter.DisplayName = new string[] { "电源" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Power Supply Unit" };
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Scans for devices, then returns 1 whatever the scan found. The show/hide decision
        /// reaches the host only through the callback.
        /// </summary>
        public int MainEntry()
        {
            DetectAllUsbDevice();
            return 1;
        }

        /// <summary>
        /// Rebuilds DeviceList from the current WMI associations. It then sends CMD_Show_PSU if at
        /// least one supported unit was found, or CMD_Hide_PSU otherwise, to the "MainUI" target
        /// through DataCenter.Transfer_ToUI. That callback must already be set.
        /// </summary>
        public void DetectAllUsbDevice()
        {
            DeviceList.Clear();
            foreach (USBDeviceInfo device in GetUSBDevices())
            {
                // The Dependent value is a WMI object path that embeds the PnP device ID. Only the
                // vendor and product part is kept.
                string VID_PID = device.DeviceID;
                // Looks for a backslash followed by "VID". Entries without it, such as devices
                // with no vendor ID, are skipped entirely.
                int Vendor_Start = VID_PID.IndexOf("\\VID");
                if (Vendor_Start > -1)
                {
                    // Drops everything up to and including that backslash. For example, a path
                    // ending in "USB\\VID_1234&PID_ABCD&MI_00\\7&2A\"" becomes
                    // "VID_1234&PID_ABCD&MI_00\\7&2A\"". The trailing quote is trimmed next.
                    VID_PID = VID_PID.Remove(0, Vendor_Start + 1);
                    VID_PID = VID_PID.Trim('\"');
                    // Searching from index 9 skips the "&" right after the 4-digit vendor
                    // ("VID_1234&" is 9 characters). The first "&" found is the one after the
                    // product ID, so the example above is cut to "VID_1234&PID_ABCD".
                    Vendor_Start = VID_PID.IndexOf("&", 9);
                    if (Vendor_Start > -1)
                        VID_PID = VID_PID.Remove(Vendor_Start);
                    // Handles IDs with no interface suffix: for example, "VID_1234&PID_ABCD\\5&1F"
                    // is cut at the backslash to "VID_1234&PID_ABCD".
                    Vendor_Start = VID_PID.IndexOf("\\", 9);
                    if (Vendor_Start > -1)
                        VID_PID = VID_PID.Remove(Vendor_Start);

                    // Several associations can reduce to the same VID&PID, for example the
                    // interfaces of one composite device. The Contains check keeps one entry per
                    // ID. IsSupportDevice runs first and also updates DataCenter.deviceModel, so
                    // with two supported models attached, the last one seen wins.
                    if (IsSupportDevice(VID_PID) && !DeviceList.Contains(VID_PID))
                    {
                        DeviceList.Add(VID_PID);
                        Log.RecordLogWriter("Power Supply Unit >>> " + VID_PID, false);
                    }
                }
            }

            if (DeviceList.Count > 0)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PSU);
            }
            else
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PSU);
            }
        }

        /// <summary>
        /// Wraps the Dependent reference of every Win32_USBControllerDevice association, supported
        /// or not. The searcher is disposed once Get returns, and the collection is disposed after
        /// it has been copied into the list.
        /// </summary>
        private List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher("Select * From Win32_USBControllerDevice"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("Dependent")));
            }

            collection.Dispose();
            return devices;
        }

        /// <summary>
        /// Answers by exact string match against SupportList. As a side effect it records which
        /// model matched in DataCenter.deviceModel: 0 for PID_E749, 1 for PID_56D4. Unsupported IDs
        /// leave the model unchanged. The USB creation command calls it only for this side effect.
        /// </summary>
        private bool IsSupportDevice(string DeviceID)
        {
            // The list is filled lazily, so a later call never adds the two IDs a second time.
            if (SupportList.Count == 0)
            {
                SupportList.Add("VID_0DB0&PID_E749");
                SupportList.Add("VID_0DB0&PID_56D4");
            }

            if (SupportList.Contains(DeviceID))
            {
                if (DeviceID.Contains("PID_E749"))
                {
                    DataCenter.deviceModel = 0;
                }
                else if (DeviceID.Contains("PID_56D4"))
                {
                    DataCenter.deviceModel = 1;
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// 開啟應用程序的主介面
        /// </summary>
        /// <param name="DisplayName"></param>
        /// <param name="Grid_Content"></param>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // The window is built once and reused on later calls. If its constructor throws, the
            // error is logged and _PSU stays null.
            if (DataCenter._PSU == null)
            {
                try
                {
                    DataCenter._PSU = new UC_PSUMainWindow();


                    if (DataCenter._PSU != null)
                    {
                        // Resets the shared label to the single English string, replacing whatever
                        // DisplayName() chose for the current LCID.
                        DataCenter.DisplayName = new string[] { "Power Supply Unit" };
                        try
                        {
                            string temp = "Power Supply Unit";
                            if (temp != string.Empty && temp != "")
                            {
                                DataCenter.DisplayName[0] = temp;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.RecordLogWriter(ex.ToString(), true);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.RecordLogWriter(ex.ToString(), true);
                }
            }
            // A WPF element can have only one parent. The window is detached from the Panel that
            // hosts it before it is added to the new Grid, so moving it between hosts doesn't
            // raise an error.
            Panel aOldParent = DataCenter._PSU?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._PSU);

            Grid_Content.Children.Add(DataCenter._PSU);
        }

        public void Release()
        {
        }

        /// <summary>
        /// 接收傳送過來的PlatformInfo
        /// </summary>
        /// <param name="PlatformInfo"></param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stores the platform info first, so DisplayName, the resource paths and the language
            // loader all read the new LCID and platform from then on.
            DataCenter.PlatformInfo = PlatformInfo;
            try
            {
                // Replaces the merged dictionary whose Source contains the component's
                // "Resources/Img/" path with the image set for the platform: Aorus, Prestige,
                // Creator or Businees. Other platforms keep the current images. Nothing is swapped
                // if the window doesn't exist yet, so a theme sent before MapToContent creates it
                // is not applied to the window.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.Aorus)
                {
                    if (DataCenter._PSU != null)
                    {
                        int iPos = -1;
                        // First throws when no merged dictionary matches, and the outer catch then
                        // skips every remaining step, including the temperature unit. When First
                        // succeeds, IndexOf returns a valid index.
                        iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iPos != -1)
                        {
                            ResourceDictionary rd2 = new ResourceDictionary();
                            rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.Prestige)
                {
                    if (DataCenter._PSU != null)
                    {
                        int iPos = -1;
                        iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iPos != -1)
                        {
                            ResourceDictionary rd2 = new ResourceDictionary();
                            rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.Creator)
                {
                    if (DataCenter._PSU != null)
                    {
                        int iPos = -1;
                        iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iPos != -1)
                        {
                            ResourceDictionary rd2 = new ResourceDictionary();
                            rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)Platform.Businees)
                {
                    if (DataCenter._PSU != null)
                    {
                        int iPos = -1;
                        iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.UC_ComponentName))));
                        if (iPos != -1)
                        {
                            ResourceDictionary rd2 = new ResourceDictionary();
                            rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                            DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                        }
                    }
                }

                // Copies the host's temperature unit only when it is not negative and the window
                // already exists.
                if (DataCenter.PlatformInfo.Degree_Temperature > -1 && DataCenter._PSU != null)
                {
                    int iDegree_Temperature = -1;
                    iDegree_Temperature = DataCenter.PlatformInfo.Degree_Temperature;
                    if (iDegree_Temperature != -1)
                    {
                        DataCenter.PELRAVELTempUnit = iDegree_Temperature;
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// 接收傳送過來的命令
        /// </summary>
        /// <param name="SourceData"></param>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Each command is recognized by its first 8 bytes, and any payload follows from offset
            // 8. The method returns null for every command, recognized or not.
            if (SourceData != null)
            {
                #region == CMD_WndProc_S3S4 ==
                // Pauses the window's profile timer for about one second by blocking the calling
                // thread, then starts it again. Errors, for example when no window exists yet, are
                // ignored.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    try
                    {
                        DataCenter._PSU._timerProfile.Stop();
                        System.Threading.Thread.CurrentThread.Join(1000);
                        DataCenter._PSU._timerProfile.Start();
                    }
                    catch
                    {

                    }

                }
                #endregion
                #region ==  CMD_Change_UI_Style ==
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload starts with the new LCID as a 4-byte unsigned integer in machine
                    // byte order, so at least 12 bytes are needed in total.
                    byte[] StyleData = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, StyleData, 0, StyleData.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(StyleData, 0);
                    // DisplayName refreshes the localized label. The dictionary is nulled before
                    // Title_Content_MultiLang, because that method only loads when the dictionary
                    // is null. Without the reset it would keep the old language.
                    DisplayName();
                    DataCenter.res_PSULangDictionary = null;
                    Title_Content_MultiLang();
                    if (DataCenter._PSU != null)
                    {


                        int iPos = -1;
                        try
                        {
                            // Replaces the "Resources/Langs" dictionary with the file named after
                            // the LCID, such as Langs/1031.xaml. It then writes the title as the
                            // "Str_lb_PSU" text plus the model's name. A deviceModel other than 0
                            // or 1 leaves the title unchanged.
                            iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.UC_ComponentName))));
                            if (iPos != -1)
                            {
                                ResourceDictionary rd2 = new ResourceDictionary();
                                rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                                DataCenter._PSU.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                                switch (DataCenter.deviceModel)
                                {
                                    case 0:
                                        DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1000P PCIE5)";
                                        break;
                                    case 1:
                                        DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1300P PCIE5)";
                                        break;
                                }


                            }
                        }
                        catch
                        {
                            try
                            {
                                // The fallback to the 1033 file only helps if the failure came
                                // after the index was found, such as a missing per-LCID file. If
                                // First itself threw, iPos is still -1 and nothing is replaced.
                                if (iPos != -1)
                                {
                                    ResourceDictionary rd2 = new ResourceDictionary();
                                    rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                                    DataCenter._PSU.iSystemDefaultLangID = 1033;
                                }

                            }
                            catch (Exception) { }
                        }

                        iPos = -1;
                        try
                        {
                            // Swaps the "Resources/Custom" dictionary by the same pattern and
                            // fallback, so both dictionaries follow the new LCID.
                            iPos = DataCenter._PSU.Resources.MergedDictionaries.IndexOf(
                                DataCenter._PSU.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(
            string.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.UC_ComponentName))));
                            if (iPos != -1)
                            {
                                ResourceDictionary rd2 = new ResourceDictionary();
                                rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                                DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (iPos != -1)
                                {
                                    ResourceDictionary rd2 = new ResourceDictionary();
                                    rd2.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                                    DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                                    DataCenter._PSU.Resources.MergedDictionaries[iPos] = rd2;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }

                #endregion

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    // The whole payload after the prefix is decoded as UTF-8 and compared exactly,
                    // so it must hold just the "VID_xxxx&PID_xxxx" text of one of the two
                    // supported units.
                    string sourceID = System.Text.Encoding.UTF8.GetString(SourceData, 8, (SourceData.Length - 8));

                    if (sourceID == "VID_0DB0&PID_E749" || sourceID == "VID_0DB0&PID_56D4")
                    {
                        // Notifies the "Coreliquid" target first. IsSupportDevice then sets the
                        // model index, so the title lines below name the unit just attached.
                        DataCenter.Transfer_ToUI("Coreliquid", DataCenter.CMD_Notify_Other_ShowPSU);

                        IsSupportDevice(sourceID);

                        // With the window and dashboard present, the dashboard is reset to its
                        // default page, the panel is shown and the window rescans. Without them,
                        // the panel is only shown, and the title is set if a window and a loaded
                        // dictionary exist.
                        if (DataCenter._PSU != null && DataCenter._PSU._UC_Dashboard_Page != null)
                        {
                            try
                            {
                                DataCenter._PSU._UC_Dashboard_Page.SetDashboardPageAsDefault();
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PSU);
                                DataCenter._PSU.ScanDev();

                                if(DataCenter.res_PSULangDictionary.Contains("Str_lb_PSU"))
                                {
                                    switch (DataCenter.deviceModel)
                                    {
                                        case 0:
                                            DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1000P PCIE5)";
                                            break;
                                        case 1:
                                            DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1300P PCIE5)";
                                            break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordLogWriter(ex.ToString(), true);
                            }
                        }
                        else
                        {
                            try
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PSU);

                                if (DataCenter._PSU != null && DataCenter.res_PSULangDictionary != null && DataCenter.res_PSULangDictionary.Contains("Str_lb_PSU"))
                                {
                                    switch (DataCenter.deviceModel)
                                    {
                                        case 0:
                                            DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1000P PCIE5)";
                                            break;
                                        case 1:
                                            DataCenter._PSU.tb_Title_Name.Text = DataCenter.res_PSULangDictionary["Str_lb_PSU"] as string + " (MEG Ai1300P PCIE5)";
                                            break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordLogWriter(ex.ToString(), true);
                            }
                        }
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    // Unplug uses the same payload format and exact match as plug-in.
                    string sourceID = System.Text.Encoding.UTF8.GetString(SourceData, 8, (SourceData.Length - 8));

                    if (sourceID == "VID_0DB0&PID_E749" || sourceID == "VID_0DB0&PID_56D4")
                    {
                        if (DataCenter._PSU != null)
                        {
                            // Stops the window's timers and aborts its monitor thread before the
                            // ID is removed and the panel hidden. The panel is hidden even when no
                            // window exists.
                            DataCenter._PSU._timerProfile.Stop();
                            DataCenter._PSU._UC_Dashboard_Page._saveCSV_timer.Stop();
                            DataCenter._PSU._UC_Dashboard_Page.AppTimer.Stop();
                            DataCenter._PSU.Thread_Monitor.Abort();
                        }
                        DeviceList.Remove(sourceID);

                        // Hide goes to the main UI and a matching notice to the "Coreliquid"
                        // target, the reverse of the plug-in path.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PSU);
                        DataCenter.Transfer_ToUI("Coreliquid", DataCenter.CMD_Notify_Other_HidePSU);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 設定SDK的觸發函數指標，提供傳送資訊給SDK
        /// </summary>
        /// <param name="FeedBackHandler"></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Every show/hide message and notice in this class goes through this delegate, so it
            // must be set before MainEntry or any USB command runs.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// 取得多國語言
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Makes sure a dictionary is loaded for the current LCID before the lookup.
            Title_Content_MultiLang();
            if (!string.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.res_PSULangDictionary != null)
                {
                    // The host's title key is mapped to the dictionary key "Str_lb_PSU". Any key
                    // that is missing, null or maps to an empty string, and any lookup error,
                    // gives "Power Supply Unit".
                    if (ResourceName == "T_Power Supply Unit_Utility_Title")
                        ResourceName = "Str_lb_PSU";
                    try
                    {
                        string strBuffer = "Power Supply Unit";
                        if (DataCenter.res_PSULangDictionary.Contains(ResourceName))
                        {
                            strBuffer = DataCenter.res_PSULangDictionary[ResourceName] as string;
                            if (!string.IsNullOrEmpty(strBuffer))
                                return strBuffer;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return "Power Supply Unit";
                }
                else
                {
                    // With no dictionary at all, only the title and description keys have fixed
                    // English answers, and every other key gets "Power Supply Unit".
                    if (ResourceName == "T_Power Supply Unit_Utility_Title")
                        return "Power Supply Unit";
                    else if (ResourceName == "T_Power Supply Unit_Utility_Desc")
                        return "Power Supply Unit management";
                    Log.RecordLogWriter("return : Power Supply Unit", false);
                    return "Power Supply Unit";
                }
            }
            // A null or empty resource name also gives "Power Supply Unit".
            return "Power Supply Unit";
        }

        /// <summary>
        /// 多國語系
        /// </summary>
        public void Title_Content_MultiLang()
        {
            // Loads only when no dictionary is held. Setting Source on a missing file throws, and
            // the 1033 file is then tried instead. The dictionary object is assigned before its
            // Source is set, so even a double failure leaves a non-null dictionary. Later calls
            // don't retry until something sets it back to null, as the language-change command
            // does.
            if (DataCenter.res_PSULangDictionary == null)
            {
                try
                {
                    DataCenter.res_PSULangDictionary = new ResourceDictionary();
                    DataCenter.res_PSULangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.UC_ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
                    Log.RecordLogWriter("Title_Content_MultiLang res_PSULangDictionary", false);
                }
                catch
                {
                    try
                    {
                        DataCenter.res_PSULangDictionary.Source = new Uri(string.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.UC_ComponentName), UriKind.RelativeOrAbsolute);
                        Log.RecordLogWriter("Title_Content_MultiLang res_PSULangDictionary 1033", false);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// 自訂USB Device Class
        /// </summary>
        private class USBDeviceInfo
        {
            /// <summary>
            /// Holds the raw Dependent path of one WMI association. DetectAllUsbDevice extracts the
            /// VID&amp;PID from it.
            /// </summary>
            public USBDeviceInfo(string deviceID)
            {
                this.DeviceID = deviceID;
            }
            /// <summary>
            /// Set only through the constructor, so the path can't be changed after the object is
            /// created.
            /// </summary>
            public string DeviceID { get; private set; }
        }
    }
}

/*
 * Plugs the hardware-monitoring view into a host through CS_CommonAPI.IPlugin_UI, keeping its
 * state in static DataCenter fields that all host calls share. MainEntry must run first: it reads
 * the SDK version, builds language resources, creates the UC_Monitor and sets bSupportUI from its
 * status, which Transfer_StructData checks before swapping theme dictionaries. MapToContent
 * attaches that same monitor control to a host grid. Transfer_Command reacts to 8-byte command
 * headers by sending launch or close packets, starting or aborting the timer thread, reloading the
 * language dictionary or storing a version. Release removes the component's merged dictionaries,
 * stops the timer and sends the close packet.
 */
using System;

namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned ID in DataCenter; Transfer_Command later uses it as the target
        /// when it forwards the version command back to the host.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        /// <summary>
        /// Refreshes the title from the current language dictionary. When T_HM_Monitor is found it
        /// overwrites element 0 of the existing DataCenter.DisplayName array, so that array must
        /// already hold at least one entry; when it is missing the array is replaced with a
        /// one-element English default. Transfer_Command calls this again after a language switch.
        /// </summary>
        public string[] DisplayName()
        {
            if (System.Windows.Application.Current.TryFindResource("T_HM_Monitor") != null)
                DataCenter.DisplayName[0] = Convert.ToString(System.Windows.Application.Current.TryFindResource("T_HM_Monitor"));
            else
                DataCenter.DisplayName = new string[1] { "Hardware Monitoring" };//Default語系

            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Any key containing "Title" (case-sensitive) returns DisplayName[0], e.g. "Title_Main"
        /// gives the current title; other keys return the resource converted to a string, or an
        /// empty string when the key isn't found.
        /// </summary>
        public String Transfer_MultiLang(String ResourceName)
        {
            String RV = "";

            if (ResourceName.Contains("Title"))
                RV = DataCenter.DisplayName[0];
            else if (System.Windows.Application.Current.TryFindResource(ResourceName) != null)
                RV = Convert.ToString(System.Windows.Application.Current.TryFindResource(ResourceName));

            return RV;
        }
        public int MainEntry()
        {
            // An absent or blank registry value leaves sSDK_Version untouched; a non-blank value
            // that isn't a valid version string makes the Version constructor throw, and nothing
            // in this method catches it.
            String Version = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
            if (!String.IsNullOrWhiteSpace(Version))
                DataCenter.sSDK_Version = new Version(Version);

            Initialization.CreateMultiLang(); //目前架構需先進行初始化 需要資料才有辦法抓到語系ID進行後面動作
            // The monitor control is created once here and reused by MapToContent, so MapToContent
            // depends on MainEntry having run.
            DataCenter.Monitor = new UC_Monitor();
            int ICStatus = DataCenter.Monitor.MainEntry();
            DataCenter._CC_Data.Print("Monitor.MainEntry end");
            DataCenter._CC_Data.Print("=================================================================================");
            // A positive status enables UI handling; zero or negative turns it off, so
            // Transfer_StructData then only records the platform info and skips theme changes.
            if (ICStatus > 0)
                DataCenter.bSupportUI = true;
            else
                DataCenter.bSupportUI = false;
            return ICStatus;
        }
        /// <summary>
        /// Only the "Monitor" feature is mapped, and only when the board or graphics card is
        /// supported; other names or unsupported hardware leave the grid unchanged.
        /// </summary>
        public void MapToContent(String FeatureName, System.Windows.Controls.Grid Grid_Content)
        {
            if (FeatureName == "Monitor")
                if (DataCenter.SupportMB || DataCenter.SupportVGA)
                {
                    // A WPF element can have only one logical parent, so the shared control is
                    // detached from the panel that holds it before being added here; adding it
                    // while still attached would throw.
                    System.Windows.Controls.Panel aOldParent = DataCenter.Monitor?.Parent as System.Windows.Controls.Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(DataCenter.Monitor);

                    Grid_Content.Children.Add(DataCenter.Monitor);
                }
        }
        public void Release()
        {
            if (DataCenter._CC_Data != null)
                DataCenter._CC_Data.Print("Monitor Release");

            //移除合併的字典資源
            System.Collections.Generic.List<System.Windows.ResourceDictionary> DicResourceList = new System.Collections.Generic.List<System.Windows.ResourceDictionary>();
            // Matches are gathered into a separate list first because removing items from
            // MergedDictionaries while enumerating it would throw. Every dictionary loaded from
            // the UC_Monitor component is removed, theme and language dictionaries alike.
            foreach (System.Windows.ResourceDictionary Dic in System.Windows.Application.Current.Resources.MergedDictionaries)
                if (Dic.Source != null)
                    if (Dic.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/"))
                        DicResourceList.Add(Dic);
            for (int i = 0; i < DicResourceList.Count; i++)
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(DicResourceList[i]);

            // Clearing the field after the abort lets a later Show command in Transfer_Command
            // start a fresh timer thread.
            if (DataCenter.Thread_Timer != null)
                if (DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer.Abort();
                    DataCenter.Thread_Timer = null;
                }

            //呼叫關閉DCv2.exe
            byte[] DCv2CMD = System.Text.Encoding.UTF8.GetBytes("DC_Close");
            // The packet is this fixed 8-byte header followed by the UTF-8 text; for "DC_Close"
            // that is 8 + 8 = 16 bytes, resized in place and filled from offset 8.
            // Transfer_Command's Hide branch builds the same packet.
            byte[] cmd = new byte[8] { 5, 3, 1, 8, 1, 0, 1, 1 };
            Array.Resize(ref cmd, 8 + DCv2CMD.Length);
            System.Array.Copy(DCv2CMD, 0, cmd, 8, DCv2CMD.Length);
            CS_CommonAPI.C_Client.SendData(9999, cmd);

            if (DataCenter._CC_Data != null)
                DataCenter._CC_Data.Print("Monitor Release end");
            // The logger reference is dropped only after the final message; later calls that check
            // _CC_Data for null then skip logging.
            DataCenter._CC_Data = null;
        }
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored on every call, even when UI support is off.
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter.bSupportUI)
                try
                {
                    // The temperature unit is logged only when it differs from the last value
                    // seen, and the new value is then remembered.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature.ToString(DataCenter.TheCulture));
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }


                    // Values 1 to 4 swap in the Dark, Light, EVA_Dark and EVA_Light theme
                    // dictionaries respectively; any other value changes nothing.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                            int index = -1;
                            // First returns the earliest merged dictionary whose source lies under
                            // Resources/Img/, so IndexOf finds it; replacing it at the same index
                            // keeps its place in the lookup order, where later merged dictionaries
                            // win. If no such dictionary is merged, First throws and the catch
                            // below appends one instead.
                            index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/Resources/Img/")));
                            if (index != -1)
                            {
                                System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                                rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                                System.Windows.Application.Current.Resources.MergedDictionaries[index] = rd;
                            }
                            break;
                        case 2:
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                            index = -1;
                            index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/Resources/Img/")));
                            if (index != -1)
                            {
                                System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                                rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                                System.Windows.Application.Current.Resources.MergedDictionaries[index] = rd;
                            }
                            break;

                        case 3:
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                            index = -1;
                            index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/Resources/Img/")));
                            if (index != -1)
                            {
                                System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                                rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                                System.Windows.Application.Current.Resources.MergedDictionaries[index] = rd;
                            }
                            break;

                        case 4:
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                            index = -1;
                            index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/Resources/Img/")));
                            if (index != -1)
                            {
                                System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                                rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                                System.Windows.Application.Current.Resources.MergedDictionaries[index] = rd;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Reached, for example, when no Resources/Img/ dictionary is merged yet: the
                    // theme for the current UI_Platform is then appended as a new dictionary. For
                    // values outside 1 to 4 the appended dictionary has no Source.
                    if (DataCenter._CC_Data != null)
                        DataCenter._CC_Data.Print("Transfer_StructData : " + ex.Message);

                    System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 2:
                            rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 3:
                            rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 4:
                            rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(rd);
                }
        }
        /// <summary>
        /// Dispatches on the first 8 bytes of SourceData, compared with four header arrays held in
        /// DataCenter; the bytes after the header are the payload. Every path returns an empty
        /// array, and RV only holds the text being sent. A null input does nothing, and any
        /// exception is logged by the outer catch.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] RV = new byte[0];

            try
            {
                if (SourceData != null)
                {
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {//顯示DC 介面 (Launch)
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Monitor Get Command : Show");

                        RV = System.Text.Encoding.UTF8.GetBytes("DC_Launch");
                        // The shared DataCenter.CMD_CC_Engine_TransferCMD keeps its first 8 bytes
                        // and is resized to fit the text: "DC_Launch" is 9 bytes, giving 17 in
                        // total.
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + RV.Length);
                        Array.Copy(RV, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, RV.Length);
                        CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        System.Threading.Thread.Sleep(100);//避免CC還沒收到回傳
                        // The timer thread is started only when none is recorded, so repeated Show
                        // commands don't start a second one; Hide and Release abort a running one
                        // and clear the field.
                        if (DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new System.Threading.Thread(new System.Threading.ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {//關閉DC 介面 (Close)
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Monitor Get Command : Hide");

                        // Builds the same 16-byte close packet as Release.
                        RV = System.Text.Encoding.UTF8.GetBytes("DC_Close");
                        byte[] cmd = new byte[8] { 5, 3, 1, 8, 1, 0, 1, 1 };
                        Array.Resize(ref cmd, 8 + RV.Length);
                        Array.Copy(RV, 0, cmd, 8, RV.Length);
                        CS_CommonAPI.C_Client.SendData(9999, cmd);

                        if (DataCenter.Thread_Timer != null)
                            if (DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
                            {
                                DataCenter.Thread_Timer.Abort();
                                DataCenter.Thread_Timer = null;
                            }
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Monitor Get Command : Language");

                        // The payload after the header is read as a 32-bit LCID; on a
                        // little-endian machine the bytes 09 04 00 00 give 1033, which loads
                        // MultiLang/1033.xaml. A payload shorter than 4 bytes makes ToUInt32 throw
                        // into the outer catch, leaving the dictionary and title unchanged.
                        byte[] ONLCID = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ONLCID, 0, ONLCID.Length);
                        DataCenter.PlatformInfo.DisplayLCID = (uint)BitConverter.ToUInt32(ONLCID, 0);

                        try
                        {

                            // Replaces the first merged dictionary under MultiLang/ in place; if
                            // none exists First throws and the inner catch logs it, yet
                            // DisplayName still runs afterwards.
                            int DicIndex = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Monitor;Component/MultiLang/")));
                            if (DicIndex != -1)
                            {
                                System.Windows.ResourceDictionary rd = new System.Windows.ResourceDictionary();
                                rd.Source = new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_Monitor;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
                                System.Windows.Application.Current.Resources.MergedDictionaries[DicIndex] = rd;
                                rd = null;
                            }
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print("Monitor change language end");
                        }
                        catch (Exception ex)
                        {
                            if (DataCenter._CC_Data != null)
                                DataCenter._CC_Data.Print(ex.Message.ToString(DataCenter.TheCulture));
                        }
                        // Refreshes DataCenter.DisplayName[0] after the language dictionary is
                        // swapped, so the title is looked up in the new language.
                        DisplayName();
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Monitor change displayname");
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The whole command is forwarded to this component's own ID before
                        // parsing, so it goes out even when the payload fails to parse.
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, SourceData);

                        // UWP 版本號
                        byte[] ActiveName = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ActiveName, 0, ActiveName.Length);
                        // The payload is read as UTF-8 text, e.g. "1.2.3" becomes version 1.2.3;
                        // text that isn't a version makes Version.Parse throw into the outer
                        // catch, leaving sUWP_Version as it was.
                        DataCenter.sUWP_Version = Version.Parse(System.Text.Encoding.UTF8.GetString(ActiveName));
                    }

                }
            }
            catch (Exception ex)
            {
                if (DataCenter._CC_Data != null)
                    DataCenter._CC_Data.Print(ex.Message);
            }

            return new byte[0];
        }
        /// <summary>
        /// Stores the host's feedback handler in DataCenter.Transfer_ToUI; nothing in this class
        /// calls it.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}

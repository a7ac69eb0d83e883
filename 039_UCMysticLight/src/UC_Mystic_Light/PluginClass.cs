/*
 * Implements the host's plugin interface for a lighting component. MainEntry starts a background
 * device query, MapToContent places the shared control into the host's grid, Transfer_StructData
 * takes platform info and swaps the theme dictionary, Transfer_Command dispatches byte-prefixed
 * commands, and Release cleans up registry flags, a helper process and resource dictionaries. Part
 * data arrives as JSON from C_Client in reply to a two-byte request, lands in
 * DataCenter.List_Struct_PartItem, and is mirrored into MainData.List_PartItem by
 * StructPartItemToPartItem. State is shared through the static DataCenter and MainData classes,
 * including the single UC_Mystic_LightClass instance, the str_device status string and the
 * Transfer_ToUI callback. MainEntry's task tells MapToContent it is done through the
 * bMainEntryDone flag.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UC_Mystic_Light;
using System.Reflection;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Entry class the host talks to. Apart from one instance flag, everything it reads and writes
    /// lives in the static DataCenter and MainData classes, so that state outlives each call and is
    /// also seen by the UI control.
    /// </summary>
    public class PluginClass: IPlugin_UI
    {
        /// <summary>
        /// Set to true by MainEntry's background task once its part-list query has finished or
        /// given up. MapToContent polls it for about two seconds before it starts its own query.
        /// Nothing in this class sets it back to false, so once one MainEntry has finished, later
        /// MapToContent calls pass the wait at once.
        /// </summary>
        bool bMainEntryDone = false;

        /// <summary>
        /// Stores the host-assigned ID. Every C_Client.SendData call in this class passes
        /// DataCenter.ComponentID as its first argument, so the part-list requests carry whatever
        /// value was set here last.
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        /// <summary>
        /// Returns the value kept in DataCenter. No method in this class assigns ComponentName,
        /// FeatureName or DisplayName.
        /// </summary>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 0 at once when the component's Version registry value is missing or empty.
        /// Otherwise it starts the part query and the status report on a background task and
        /// returns 9999 without waiting for it. bEnter is cleared before that check, even on the
        /// early return, so the next MapToContent runs its loading sequence again.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.bEnter = false;
            if (string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Mystic Light", "Version")))
            {
                return 0;
            }

            // The log writer is created only when none exists. Repeated entries and
            // Transfer_StructData, which has the same guard, share one instance.
            if (MainData.LogMessage == null) { MainData.LogMessage = new Class_LogMessage("MysticLight", ""); }
            MainData.LogMessage.WriteErrLog("UC Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            MainData.LogMessage.WriteErrLog("Plugin MainEntry Start");

            // A failure while stopping the watcher on an existing main window is swallowed, so
            // entry carries on.
            try
            {
                if (MainData.main_window != null)
                {
                    MainData.main_window.StopWatcher("RegEvent_SSimulationData");
                }
            }
            catch { }
            // Each MainEntry replaces the shared control with a new instance. MapToContent and
            // Transfer_MultiLang create one only when this field is null, so they normally reuse
            // the instance made here.
            DataCenter._Mystic_Light = new UC_Mystic_LightClass();
            byte[] ByteBuffer;
            // Two-byte request for the part list. A reply longer than two bytes is treated as
            // UTF-8 JSON. Anything shorter counts as a failed attempt.
            byte[] CMD_UI_Get_List_PartItem = { 0x01, 0x01 };
            // Captured by the task below. It counts failed attempts that were allowed to retry.
            int GetDataCount = 0;

            Task.Factory.StartNew(() =>
            {
                // Starts from an empty list. Non-admin users and failed queries still leave a
                // non-null list for the Count checks further down.
                DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                int Counter = 30;
                // Waits while a session change is flagged, one second per pass and at most 30
                // passes. At worst that is about 30 seconds, after which the task continues even
                // if the flag is still set.
                while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && Counter > 0)
                {
                    C_Log.Print("Waiting for WTSSESSION_CHANGE.");
                    // SpinUntil with a condition that is never true blocks for the full 1000 ms
                    // timeout, so this acts as a one-second sleep.
                    SpinWait.SpinUntil(() => false, 1000);
                    Counter--;
                }

                // Rebuilt on every entry from the hardware ID of each HID entry in the platform
                // info.
                DataCenter.List_CurrentDevice = new List<string>();
                foreach (Struct_DriverInfo Info in DataCenter.PlatformInfo.HIDInfo)
                {
                    DataCenter.List_CurrentDevice.Add(Info.HardwareID);
                }

                // Only administrators query the part list. For other users the list stays empty,
                // which steers them into the non-admin status branches below.
                if (DataCenter.PlatformInfo.CurUserIsAdmin)
                {
                    // Retry rule for a failed attempt. An empty SSimulationData value allows up to
                    // 90 one-second retries. A value of "1" allows three: GetDataCount goes
                    // 0→1→2→3, and the fourth failure breaks. Any other value breaks on the first
                    // failure. A reply longer than two bytes is parsed and ends the loop at once.
                    while (GetDataCount < 90)
                    {
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_List_PartItem);
                        if (ByteBuffer.Length > 2)
                        {
                            // Parses the JSON reply, then mirrors it into MainData.List_PartItem
                            // before the loop is left. Release and Transfer_Command read that
                            // list.
                            DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(ByteBuffer));
                            StructPartItemToPartItem();
                            break;
                        }
                        else
                        {
                            String strAction = "";
                            strAction = C_Registry.GetKeyValue("Component\\Mystic Light\\LED", "SSimulationData");

                            if (strAction == "" || (strAction.Equals("1") == true && GetDataCount < 3))
                            {
                                GetDataCount++;
                            }
                            else
                            {
                                break;
                            }
                            MainData.LogMessage.WriteErrLog("MainEntry Waiting 1s");
                            Thread.Sleep(1000);
                        }

                    }
                }


                // Set after the query has finished or given up, and before the status text is
                // built. MapToContent's wait therefore ends without depending on the UI report.
                bMainEntryDone = true;

                // Eight-byte header that every status message below starts with. The UTF-8 status
                // text is appended after it.
                byte[] ByteArray = { 0x03, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x01 };

                // True when the manufacturer string contains either of two names, ignoring case.
                // It selects the first group of status rules. The result is also kept in
                // DataCenter for other code.
                DataCenter.bPELRAVEL = DataCenter.PlatformInfo.Manufacturer.IndexOf("syvano", StringComparison.OrdinalIgnoreCase) > -1 || DataCenter.PlatformInfo.Manufacturer.IndexOf("pelravel", StringComparison.OrdinalIgnoreCase) > -1;
                if (DataCenter.bPELRAVEL == true)
                {
                    // With at least one part, both ItemType cases produce "ML_1;<label>;AB_x".
                    // Here x is 1 only when CheckAmbientLinkList returns true.
                    if (DataCenter.List_Struct_PartItem.Count > 0)
                    {
                        if (DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("M0") > -1 || DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("V0") > -1)
                        {
                            DataCenter.str_device = "ML_";
                            // Always "1" here, because the enclosing check already requires a
                            // non-empty list.
                            DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                            // The ?. and the appended empty string turn a missing label resource
                            // into an empty label instead of a null.
                            DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                            DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                            byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                            // Array.Resize keeps the header and grows the array. For example, the
                            // status "ML_1;ABC;AB_0" is 13 bytes, which gives a 21-byte message
                            // with the text starting at index 8.
                            Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                            Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                            DataCenter.Transfer_ToUI("MainUI", ByteArray);
                        }
                        else
                        {
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                            DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                            DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                            byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                            Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                            Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                            DataCenter.Transfer_ToUI("MainUI", ByteArray);
                        }
                    }
                    else
                    {
                        // No parts: the status starts as "ML_0" with the normal label. A true
                        // ambient-link check replaces it with "ML_1;<ambient label>;AB_1".
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";


                        if (MainData.CheckAmbientLinkList())
                        {
                            DataCenter.str_device = "ML_1" + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelAmbientLink")?.ToString() + "";
                            DataCenter.str_device += ";AB_1";
                        }
                        else
                        {
                            DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                            DataCenter.str_device += ";AB_0";
                        }
                        // A registry MCU check value of "FAIL" (case-insensitive), or a non-admin
                        // user, overrides everything above with "ML_1;<label>;AB_1". Non-admin
                        // users never fetch parts, so under this manufacturer they always end
                        // here.
                        if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL" || DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
                        {
                            DataCenter.str_device = "ML_1" + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                            DataCenter.str_device += ";AB_1";
                        }

                        byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                        Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                        DataCenter.Transfer_ToUI("MainUI", ByteArray);
                    }
                }
                else if (DataCenter.List_Struct_PartItem.Count > 0 && DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("V0") > -1)
                {
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                    DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                    DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                    byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                    Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                    DataCenter.Transfer_ToUI("MainUI", ByteArray);
                }
                else if (DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
                {
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += "1";
                    DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                    DataCenter.str_device += ";AB_1";
                    byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                    Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                    DataCenter.Transfer_ToUI("MainUI", ByteArray);
                }
                else if (DataCenter.List_Struct_PartItem.Count > 0)
                {
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                    DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                    DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                    byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                    Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                    DataCenter.Transfer_ToUI("MainUI", ByteArray);
                }
                else
                {
                    DataCenter.str_device = "ML_";
                    DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                    DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                    DataCenter.str_device += ";AB_0";
                    byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                    Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                    DataCenter.Transfer_ToUI("MainUI", ByteArray);
                }

                // Refreshes the control's language-dependent strings. Any exception is swallowed,
                // so the task ends quietly.
                try
                {
                    DataCenter._Mystic_Light.UpdateAIEngineMultiLanguage();
                }
                catch (Exception)
                {
                }
            });
            // Returned while the background task may still be running.
            int iResult = 9999;
            MainData.LogMessage.WriteErrLog("Plugin MainEntry End");
            return iResult;
        }


        /// <summary>
        /// Puts the shared control into Grid_Content. Only the first call after MainEntry (while
        /// bEnter is false) shows the mask and the loading animation. That call also starts a task
        /// which waits for MainEntry's query, queries the part list again and then calls the
        /// control's own MainEntry. Later calls only move the control into the given grid.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            MainData.LogMessage.WriteErrLog("MapToContent Start");
            if (DataCenter.bEnter == false)
            {
                DataCenter.bEnter = true;

                if (DataCenter._Mystic_Light == null)
                {
                    DataCenter._Mystic_Light = new UC_Mystic_LightClass();
                }
                // Asks the main UI, through the stored callback, to show a mask. Then it shows the
                // loading canvas and starts its storyboard. All of this runs on the calling thread
                // before the task is started.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                DataCenter._Mystic_Light.Canvas_Loading.Visibility = Visibility.Visible;
                DataCenter._Mystic_Light.story.Begin();
                Task.Factory.StartNew(() =>
                {
                    byte[] ByteBuffer;
                    byte[] CMD_UI_Get_List_PartItem = { 0x01, 0x01 };
                    int GetDataCount = 0;
                    int LoopWait = 0;
                    // Polls every 100 ms. LoopWait counts up to 21 before the >20 test breaks, so
                    // the wait is capped at about 2.1 seconds even if MainEntry's task never
                    // signals.
                    while (!bMainEntryDone)
                    {
                        if (bMainEntryDone || LoopWait > 20)
                        {
                            break;
                        }
                        LoopWait++;
                        Thread.Sleep(100);
                    }
                    // Resets the shared list, discarding what MainEntry fetched. It then repeats
                    // the same admin-only query and retry rule, logging a different wait message.
                    DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                    if (DataCenter.PlatformInfo.CurUserIsAdmin)
                    {
                        while (GetDataCount < 90)
                        {
                            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_List_PartItem);
                            if (ByteBuffer.Length > 2)
                            {
                                DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(ByteBuffer));
                                StructPartItemToPartItem();
                                break;
                            }
                            else
                            {
                                String strAction = "";
                                strAction = C_Registry.GetKeyValue("Component\\Mystic Light\\LED", "SSimulationData");

                                if (strAction == "" || (strAction.Equals("1") == true && GetDataCount < 3))
                                {
                                    GetDataCount++;
                                }
                                else
                                {
                                    break;
                                }
                                MainData.LogMessage.WriteErrLog("MapToContent Waiting 1s");
                                Thread.Sleep(1000);
                            }

                        }
                    }

                    // Runs the control's own initialisation on this background thread once the
                    // list has been refreshed, whether or not the query succeeded.
                    DataCenter._Mystic_Light.MainEntry();
                });
            }
            // A WPF element can have only one parent. The control is therefore detached from its
            // old Panel before it is added to the new grid; adding it while still attached would
            // throw.
            if (DataCenter._Mystic_Light != null)
            {
                Panel aOldParent = DataCenter._Mystic_Light.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._Mystic_Light);

                Grid_Content.Children.Add(DataCenter._Mystic_Light);
            }
            MainData.LogMessage.WriteErrLog("MapToContent End");
        }

        /// <summary>
        /// Cleanup run by the host. It ends a helper process by name, resets registry flags tied to
        /// the detected hardware, and removes this assembly's resource dictionaries from the
        /// application. Each step has its own empty catch, so one failing step does not stop the
        /// rest.
        /// </summary>
        public void Release()
        {
            // Kills every running process with this exact name.
            foreach (Process Proc in Process.GetProcessesByName("PelravelCueFX"))
            {
                Proc.Kill();
            }

            // The hardware flags are reset only when the part list has been built by
            // StructPartItemToPartItem.
            if (MainData.List_PartItem != null)
            {
                try
                {
                    // The first chipset of the first part decides: NUC126_B931 clears two UI
                    // flags, and NUC126_MB800 clears one. Other chipsets, or a part with no
                    // chipsets (caught below), leave these flags alone.
                    if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_B931)
                    {
                        MainData.SetRegKey("LED", "Ti5_UI", "0", RegistryValueKind.String);
                        MainData.SetRegKey("LED", "TridentX2_UI", "0", RegistryValueKind.String);
                    }
                    else if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_MB800)
                    {
                        MainData.SetRegKey("LED", "VisionX_UI", "0", RegistryValueKind.String);
                    }
                }
                catch { }

                try
                {
                    // For one specific main-device name on the first part, writes a fixed
                    // comma-separated stop value to MBInitial.
                    if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].MainDevice == "Z370 GODLIKE GAMING")
                    {
                        MainData.SetRegKey("LED", "MBInitial", "stop,MS-7A98", RegistryValueKind.String);
                    }
                }
                catch { }

                try
                {
                    // Any part, not just the first, whose MainDevice equals this vendor/product ID
                    // string clears its UI flag and stops the related event watcher. A watcher
                    // that fails to stop is ignored.
                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1038&PID_1136") > -1)
                    {
                        MainData.SetRegKey("LED", "MEG38_UI", "0", RegistryValueKind.String);
                        try
                        {
                            C_Watcher.StopWatcher("MEG38_OLEDBTNEventWatcher_EventArrived");
                        }
                        catch { }
                    }
                }
                catch { }
            }

            try
            {
                // Matching dictionaries are gathered first and removed afterwards, because
                // removing from MergedDictionaries while enumerating it with foreach would throw.
                List<ResourceDictionary> tar = new List<ResourceDictionary>();
                foreach (ResourceDictionary za in Application.Current.Resources.MergedDictionaries)
                {
                    // Matches on this assembly's pack URI prefix. It therefore removes both the
                    // theme dictionaries under Img and the language dictionaries under Langs that
                    // Transfer_StructData and Transfer_Command put in place.
                    if (za.Source != null && za.Source.ToString().Contains(@"pack://application:,,,/UC_Mystic Light;Component/"))
                    {
                        tar.Add(za);
                    }
                }
                for (int xor = 0; xor < tar.Count; xor++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(tar[xor]);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the platform info, then swaps the theme. UI_Platform picks a XAML under
        /// Resources/Img, and that file replaces, in place, the first merged dictionary whose
        /// source contains that folder. If there is none, First() throws and the catch branch
        /// appends the chosen theme instead. Finally, a temperature unit of 0 or above is copied
        /// into MainData.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (MainData.LogMessage == null) { MainData.LogMessage = new Class_LogMessage("MysticLight", ""); }

            // A single dictionary object is used by whichever branch runs, including the fallback
            // in the catch block.
            ResourceDictionary newDictionary = new ResourceDictionary();
            try
            {
                // Theme by UI_Platform: 1, 6, 8, 21 and any unlisted value use Gaming; 2, 5, 22
                // use CreateCenter; 3 uses EVA_Dark; 4 EVA_Light; 7 HighContrast; 9 MLG; 10
                // MonsterHunter; 11 Stalker; 12 ToyStory; 13 and 15 use MLG_S_Light; 14 and 16 use
                // MLG_S_Dark.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 8:
                    case 21:
                        int findIdx = -1;
                        // IndexOf on an element taken from the same collection returns its
                        // position. Replacing at that index keeps the theme's place in the merge
                        // order, which matters because later merged dictionaries win on duplicate
                        // keys.
                        findIdx = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx] = newDictionary;
                        }
                        break;
                    case 2:
                    case 5:
                    case 22:
                        int findIdx2 = -1;
                        findIdx2 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx2 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx2] = newDictionary;
                        }
                        break;
                    case 3:
                        int findIdx3 = -1;
                        findIdx3 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx3 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx3] = newDictionary;
                        }
                        break;
                    case 4:
                        int findIdx4 = -1;
                        findIdx4 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx4 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx4] = newDictionary;
                        }
                        break;
                    case 7:
                        int findIdx7 = -1;
                        findIdx7 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx7 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx7] = newDictionary;
                        }
                        break;
                    case 9:
                        int findIdx9 = -1;
                        findIdx9 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx9 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx9] = newDictionary;
                        }
                        break;
                    case 10:
                        int findIdx10 = -1;
                        findIdx10 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx10 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx10] = newDictionary;
                        }
                        break;
                    case 11:
                        int findIdx11 = -1;
                        findIdx11 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx11 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx11] = newDictionary;
                        }
                        break;
                    case 12:
                        int findIdx12 = -1;
                        findIdx12 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx12 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx12] = newDictionary;
                        }
                        break;
                    case 13:
                    case 15:
                        int findIdx13 = -1;
                        findIdx13 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx13 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx13] = newDictionary;
                        }
                        break;
                    case 14:
                    case 16:
                        int findIdx14 = -1;
                        findIdx14 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx14 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx14] = newDictionary;
                        }
                        break;
                    default:
                        int findIdx15 = -1;
                        findIdx15 = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")).First());
                        if (findIdx15 != -1)
                        {
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx15] = newDictionary;
                        }
                        break;
                }

                // For platforms 21 and 22, an existing main window is told to update its
                // light/dark state and redraw its middle image after the swap.
                if (DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    if (MainData.main_window != null)
                    {
                        MainData.main_window.UpdateUI_SystemLightAndDark();
                        string RegRecord = MainData.GetRegKey("LED", "CurrentPartPage");
                        // The "Sync" image is used when no part button is selected, when its Tag
                        // is empty, or when the saved CurrentPartPage is "ALL".
                        if (MainData.main_window.CurrentTbtn == null || ((string.IsNullOrEmpty(MainData.main_window.CurrentTbtn.Tag.ToString()) || RegRecord == "ALL")))
                        {
                            try
                            {
                                MainData.main_window.SetMiddleImage("Sync", "", 0);
                            }
                            catch (Exception Ex)
                            {
                                // Only a failure of the "Sync" call is logged here. An exception
                                // from the else branch goes to the outer catch.
                                MainData.LogMessage.WriteErrLog("-LoadProfileData_DeviceByMainDevice Error:" + Ex.ToString());
                            }
                        }
                        else
                        {
                            // Otherwise the Tag holds three '|'-separated fields, the last one an
                            // integer. For "A|B|2" the call is SetMiddleImage("A", "B", 2).
                            string[] TmpStr = MainData.main_window.CurrentTbtn.Tag.ToString().Split('|');
                            int PartIndex = Convert.ToInt32(TmpStr[2]);
                            MainData.main_window.SetMiddleImage(TmpStr[0].ToString(), TmpStr[1].ToString(), PartIndex);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached when no theme dictionary was found, or when anything later in the try
                // throws. The theme is chosen with the same UI_Platform mapping as above.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 8:
                    case 21:
                        newDictionary.Source = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                        break;
                    case 2:
                    case 5:
                    case 22:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 3:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 4:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 7:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 9:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Stalker.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 12:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 13:
                    case 15:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 14:
                    case 16:
                        newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        newDictionary.Source = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
                // Appending puts the theme last, which gives it priority over earlier merged
                // dictionaries for duplicate keys.
                Application.Current.Resources.MergedDictionaries.Add(newDictionary);
            }


            // A value of -1 or below leaves MainData.TempUnit unchanged.
            if (DataCenter.PlatformInfo.Degree_Temperature > -1)
            {
                MainData.TempUnit = DataCenter.PlatformInfo.Degree_Temperature;
                MainData.LogMessage.WriteErrLog("Temp Unit: " + DataCenter.PlatformInfo.Degree_Temperature.ToString());
            }
        }
        /// <summary>
        /// Dispatches host commands by comparing a fixed-length prefix of SourceData with known
        /// command arrays; the first match wins. Most commands compare eight bytes, the two unlock
        /// commands nine and the profile-index query six. Only the profile-index query can return
        /// data. Every other path, null input included, returns an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // A zero result from C_API.CompareBytes counts as a match over the given length,
                // starting at offset 0.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    MainData.LogMessage.WriteErrLog("Language Change");
                    // The payload after the eight-byte prefix starts with the LCID as a 32-bit
                    // unsigned value in the machine's byte order, so the command needs at least 12
                    // bytes. For example, payload bytes 09 04 00 00 on a little-endian machine
                    // give 1033, which selects Langs/1033.xaml.
                    byte[] Tmp = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Tmp, 0, Tmp.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Tmp, 0);
                    int errCounter = 0;
                    // CheckDisplayName runs with stage 1 before the language swap and with stage 2
                    // after it, and the count from stage 1 is passed into stage 2. The main window
                    // is used when it exists; otherwise the control is used.
                    if (MainData.main_window != null)
                    {
                        errCounter = MainData.main_window.CheckDisplayName(0, 1);
                    }
                    else if (DataCenter._Mystic_Light != null)
                    {
                        errCounter = DataCenter._Mystic_Light.CheckDisplayName(0, 1);
                    }
                    try
                    {
                        int findIdx = -1;
                        // Finds the current desktop language dictionary (under Langs, with a
                        // source not containing "Mobile") and replaces it in place. If there is
                        // none, First() throws and the empty catch skips the whole language
                        // update.
                        findIdx = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.Where(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Mystic Light;Component/Langs/") && X.Source.ToString().Contains("Mobile") == false).First());
                        if (findIdx != -1)
                        {
                            ResourceDictionary newDictionary = new ResourceDictionary();
                            // The file name comes straight from the LCID. A language without a
                            // matching XAML fails while Source is set, and that failure also lands
                            // in the outer empty catch.
                            newDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Mystic Light;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[findIdx] = newDictionary;

                            // The control's strings are refreshed after the new dictionary is in
                            // place, so they pick up the new language.
                            DataCenter._Mystic_Light.UpdateAIEngineMultiLanguage();
                            try
                            {
                                if (MainData.List_PartItem != null)
                                {
                                    if (MainData.List_PartItem.Count > 0)
                                    {
                                        // The AI engine profile text is rebuilt only when the
                                        // first part's ItemType contains M01, M02 or V01.
                                        if (MainData.List_PartItem[0].ItemType.IndexOf("M01") > -1 || MainData.List_PartItem[0].ItemType.IndexOf("M02") > -1 ||
                                            MainData.List_PartItem[0].ItemType.IndexOf("V01") > -1)
                                        {
                                            string SavedAIEngineStrProfile = string.Empty;
                                            string strmultiLanguage = string.Empty;
                                            int FND_Style_Idx = -1;
                                            string Tmpstring = string.Empty;
                                            string strTranslate = string.Empty;

                                            // Gaming style is the first StyleID found in this
                                            // order: 66 (only for a V01 part whose first chipset
                                            // is ITE10), then 112, 195, 67, 66 and 1. If none is
                                            // present, the value StyleID[1] is used as the index
                                            // instead.
                                            if (FND_Style_Idx == -1)
                                            {
                                                if (MainData.List_PartItem[0].ItemType.IndexOf("V01") > -1 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.ITE10)
                                                {
                                                    FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 66);
                                                }
                                            }

                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 112);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 195);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 67);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 66);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 1);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID[1];
                                            }
                                            // The position found in StyleID indexes the parallel
                                            // Style list. The style's enum name is looked up as
                                            // resource "StringStyle" + name to get its translated
                                            // text.
                                            Tmpstring = MainData.List_PartItem[0].Style[FND_Style_Idx].ToString();
                                            strTranslate = (string)Application.Current.TryFindResource("StringStyle" + Tmpstring);
                                            SavedAIEngineStrProfile += "Gaming:";
                                            SavedAIEngineStrProfile += strTranslate + ";";

                                            // Work style is the first of 208 and then 21, with the
                                            // same fallback. Its text is written for both Work and
                                            // Meeting.
                                            FND_Style_Idx = -1;
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 208);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 21);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID[1];
                                            }
                                            Tmpstring = MainData.List_PartItem[0].Style[FND_Style_Idx].ToString();
                                            strTranslate = (string)Application.Current.TryFindResource("StringStyle" + Tmpstring);
                                            SavedAIEngineStrProfile += "Work:";
                                            SavedAIEngineStrProfile += strTranslate + ";";
                                            SavedAIEngineStrProfile += "Meeting:";
                                            SavedAIEngineStrProfile += strTranslate + ";";

                                            // Entertainment style is 19, with the same fallback.
                                            // The finished string has the form
                                            // "Gaming:g;Work:w;Meeting:w;Entertainment:e;Default:;".
                                            FND_Style_Idx = -1;
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID.FindIndex(x => x == 19);
                                            }
                                            if (FND_Style_Idx == -1)
                                            {
                                                FND_Style_Idx = MainData.List_PartItem[0].StyleID[1];
                                            }
                                            Tmpstring = MainData.List_PartItem[0].Style[FND_Style_Idx].ToString();
                                            strTranslate = (string)Application.Current.TryFindResource("StringStyle" + Tmpstring);
                                            SavedAIEngineStrProfile += "Entertainment:";
                                            SavedAIEngineStrProfile += strTranslate + ";";
                                            SavedAIEngineStrProfile += "Default:;";
                                            MainData.SetRegKey("", "AI Engine_StrProfile", SavedAIEngineStrProfile, RegistryValueKind.String);

                                            // The translated label is stored as DisplayString next
                                            // to the profile string.
                                            strmultiLanguage = (string)Application.Current.TryFindResource("StringLabelMysticLight");

                                            MainData.SetRegKey("", "DisplayString", strmultiLanguage, RegistryValueKind.String);
                                            // After a short pause following the registry writes,
                                            // CMD_UpdateLanguage is sent to the module whose
                                            // Component is "AI Engine", if the platform lists one.
                                            Thread.Sleep(10);
                                            int FND_ModuleInfoIdx = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("AI Engine"));
                                            if (FND_ModuleInfoIdx != -1)
                                            {
                                                C_Client.SendData(DataCenter.ComponentID, DataCenter.PlatformInfo.ModuleInfo[FND_ModuleInfoIdx].ID, DataCenter.CMD_UpdateLanguage);
                                            }
                                        }

                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch { }
                    // Stage 2 runs even when the dictionary swap failed, because the empty catch
                    // above lets execution reach this point.
                    if (MainData.main_window != null)
                    {
                        MainData.main_window.CheckDisplayName(errCounter, 2);
                    }
                    else if (DataCenter._Mystic_Light != null)
                    {
                        errCounter = DataCenter._Mystic_Light.CheckDisplayName(errCounter, 2);
                    }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_USB_DeviceChange, 0, 8) == 0)
                {
                    MainData.LogMessage.WriteErrLog("USB Device Change");
                    // Handled only when no main window exists. A background task re-runs the
                    // admin-only part query with the same retry rule and resends the status
                    // message. It does not use the manufacturer rules from MainEntry and does not
                    // wait for bMainEntryDone.
                    if (MainData.main_window == null)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            byte[] ByteBuffer;
                            byte[] CMD_UI_Get_List_PartItem = { 0x01, 0x01 };
                            int GetDataCount = 0;
                            DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();

                            if (DataCenter.PlatformInfo.CurUserIsAdmin)
                            {
                                while (GetDataCount < 90)
                                {
                                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_List_PartItem);
                                    if (ByteBuffer.Length > 2)
                                    {
                                        DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(Encoding.UTF8.GetString(ByteBuffer));
                                        StructPartItemToPartItem();
                                        break;
                                    }
                                    else
                                    {
                                        String strAction = "";
                                        strAction = C_Registry.GetKeyValue("Component\\Mystic Light\\LED", "SSimulationData");

                                        if (strAction == "" || (strAction.Equals("1") == true && GetDataCount < 3))
                                        {
                                            GetDataCount++;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        MainData.LogMessage.WriteErrLog("CMD_USB_DeviceChange Waiting 1s");
                                        Thread.Sleep(1000);
                                    }

                                }
                            }




                            // Same header and status layout as in MainEntry. Every label lookup
                            // here falls back to fixed text, since _Mystic_Light can be null on
                            // this path.
                            byte[] ByteArray = { 0x03, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x01 };
                            if (DataCenter.List_Struct_PartItem.Count > 0)
                            {
                                DataCenter.str_device = "ML_";
                                DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                                DataCenter.str_device += ";" + (DataCenter._Mystic_Light?.TryFindResource("StringLabelMysticLight")?.ToString() ?? "Mystic Light");
                                DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";
                                byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                                Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                                DataCenter.Transfer_ToUI("MainUI", ByteArray);
                            }
                            else
                            {
                                DataCenter.str_device = "ML_";
                                DataCenter.str_device += DataCenter.List_Struct_PartItem.Count > 0 ? "1" : "0";
                                // With no parts, an ambient-link hit gives "ML_1;<ambient
                                // label>;AB_1". With no control the status is the fixed "ML_0"
                                // form. Otherwise it is "ML_0;<label>;AB_0". The FAIL/non-admin
                                // override below still takes precedence.
                                if (MainData.CheckAmbientLinkList())
                                {
                                    DataCenter.str_device = "ML_1" + ";" + (DataCenter._Mystic_Light?.TryFindResource("StringLabelAmbientLink")?.ToString() ?? "Ambient Link");
                                    DataCenter.str_device += ";AB_1";
                                }
                                else if (DataCenter._Mystic_Light == null)
                                {
                                    DataCenter.str_device = "ML_0" + ";" + "Mystic Light" + ";AB_0";
                                }
                                else
                                {
                                    DataCenter.str_device += ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight")?.ToString() + "";
                                    DataCenter.str_device += ";AB_0";
                                }
                                if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL" || DataCenter.PlatformInfo.CurUserIsAdmin.Equals(false))
                                {
                                    DataCenter.str_device = "ML_1" + ";" + (DataCenter._Mystic_Light?.TryFindResource("StringLabelMysticLight")?.ToString() ?? "Mystic Light");
                                    DataCenter.str_device += ";AB_1";
                                }

                                byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize<byte>(ref ByteArray, 8 + Tmp.Length);
                                Array.Copy(Tmp, 0, ByteArray, 8, Tmp.Length);
                                DataCenter.Transfer_ToUI("MainUI", ByteArray);
                            }
                        });
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_ML_AB, 0, 8) == 0)
                {
                    MainData.LogMessage.WriteErrLog("Show_ML_AB");
                    // Replies with the last status string built by MainEntry or by the
                    // device-change task, and also saves it to the registry.
                    byte[] Tmp = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    // Resizing the shared CMD_Show_ML_AB array keeps its first eight bytes, so
                    // later commands still match this branch. The array always ends exactly after
                    // the current text, so a shorter status does not leave old bytes behind.
                    Array.Resize<byte>(ref DataCenter.CMD_Show_ML_AB, 8 + Tmp.Length);
                    Array.Copy(Tmp, 0, DataCenter.CMD_Show_ML_AB, 8, Tmp.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_ML_AB);
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Hide, 0, 8) == 0)
                {
                    // Calls SetAnimationState(false) on the main window if one exists. Any error
                    // is ignored.
                    MainData.LogMessage.WriteErrLog("DCv2 Hide");
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            MainData.main_window.SetAnimationState(false);
                        }
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Show, 0, 8) == 0)
                {
                    MainData.LogMessage.WriteErrLog("DCv2 Show");

                    // bRdbProfileLoadFlag is held true only while SetAnimationState(true) runs and
                    // is cleared right after. An exception leaves it set, because the catch
                    // swallows it.
                    try
                    {
                        MainData.main_window.bRdbProfileLoadFlag = true;
                        if (MainData.main_window != null)
                        {
                            MainData.main_window.SetAnimationState(true);
                        }
                        MainData.main_window.bRdbProfileLoadFlag = false;
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_LockUI, 0, 8) == 0)
                {
                    // The lock command and both unlock commands each set their own DataCenter flag
                    // and then open the leave-page popup with true. Nothing happens when there is
                    // no main window.
                    MainData.LogMessage.WriteErrLog("Lock UI");
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_OtherFeature = true;
                            if (MainData.main_window != null)
                            {
                                MainData.main_window.ShowPopWindow_LeavePage(true);
                            }
                        }
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Close, 0, 9) == 0)
                {
                    MainData.LogMessage.WriteErrLog("UnLockUI Close");
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_Close = true;
                            if (MainData.main_window != null)
                            {
                                MainData.main_window.ShowPopWindow_LeavePage(true);
                            }
                        }
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Exit, 0, 9) == 0)
                {
                    MainData.LogMessage.WriteErrLog("UnLockUI Exit");
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_Exit = true;
                            if (MainData.main_window != null)
                            {
                                MainData.main_window.ShowPopWindow_LeavePage(true);
                            }
                        }
                    }
                    catch { }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_Get_ProfileIndex, 0, 6) == 0)
                {
                    MainData.LogMessage.WriteErrLog("Get_ProfileIndex");
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            // The profile index is narrowed to a single byte, so values above 255
                            // wrap (256 becomes 0). This is the only branch that returns a
                            // non-empty reply.
                            byte[] Tmp = new byte[1];
                            Tmp[0] = (byte)MainData.main_window.CurrentProfileIndex;
                            MainData.LogMessage.WriteErrLog("Get Profile Index: " + Tmp[0].ToString());
                            return Tmp;
                        }
                        else
                        {
                            // With no main window, the call falls through to the empty reply.
                            MainData.LogMessage.WriteErrLog("Get Profile Index: Not Initial");
                        }
                    }
                    catch { }
                    
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_NB_OneButton_Reset, 0, 8) == 0)
                {
                    MainData.LogMessage.WriteErrLog("CMD_NB_OneButton_Reset Trigger.");
                    // Writing 0 and then 1 makes the value change even when it already held 1.
                    MainData.SetRegKey("LED", "NB_OneButton_Reset", 0, RegistryValueKind.DWord);
                    MainData.SetRegKey("LED", "NB_OneButton_Reset", 1, RegistryValueKind.DWord);
                }
            }

            // Default reply for unmatched commands, null input, and every handled command other
            // than a successful profile-index query.
            return new byte[0];
        }

        /// <summary>
        /// Stores the host's callback. Every DataCenter.Transfer_ToUI call in this class goes
        /// through it, including the status reports and the loading mask.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Looks up ResourceName in the current desktop language dictionary, creating the shared
        /// control first if it does not exist yet. A failed lookup is logged. An empty result is
        /// then replaced by fixed text chosen from the name.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string result = "";

            if (DataCenter._Mystic_Light == null)
            {
                DataCenter._Mystic_Light = new UC_Mystic_LightClass();
            }

            try
            {
                // FirstOrDefault returns null when no language dictionary is merged, and the
                // indexer returns null for an unknown key. Either way the chain throws, and result
                // stays empty.
                result = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && x.Source.OriginalString.Contains(@"pack://application:,,,/UC_Mystic Light;Component/Langs/") && x.Source.OriginalString.Contains("Mobile") == false).FirstOrDefault()[ResourceName].ToString();
            }
            catch (Exception ex)
            {
                // The log writer may not exist yet if this is called before MainEntry or
                // Transfer_StructData, so the null check avoids a second exception.
                if (MainData.LogMessage != null)
                    MainData.LogMessage.WriteErrLog("ex: " + ex.Message);
            }
            if (string.IsNullOrEmpty(result))
            {
                // "_Title" is checked before "_Desc", so a name containing both gets the title
                // text. A name containing neither also gets the title text.
                if (ResourceName.IndexOf("_Title") > -1)
                {
                    result = "Mystic Light";
                }
                else if (ResourceName.IndexOf("_Desc") > -1)
                {
                    result = "Control lighting effects on your PELRAVEL RGB devices.";
                }
                else
                {
                    result = "Mystic Light";
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds MainData.List_PartItem from DataCenter.List_Struct_PartItem, one PartItem per
        /// entry in the same order. An existing list object is cleared and refilled rather than
        /// replaced, so code holding a reference to it sees the new contents. It is called by each
        /// of the three query loops after a successful reply.
        /// </summary>
        internal static void StructPartItemToPartItem()
        {
            if (MainData.List_PartItem == null) MainData.List_PartItem = new List<PartItem>();
            MainData.List_PartItem.Clear();
            for (int i = 0; i < DataCenter.List_Struct_PartItem.Count; i++)
            {
                PartItem myPartItem = new PartItem();
                myPartItem.Index = DataCenter.List_Struct_PartItem[i].Index;
                myPartItem.ItemType = DataCenter.List_Struct_PartItem[i].ItemType;
                // Integer flags map to booleans where only 1 gives true. For example, 0 and 2 both
                // give false. RGBMode and StyleIsEnabled follow the same rule.
                myPartItem.LEDEffect = DataCenter.List_Struct_PartItem[i].LEDEffect == 1 ? true : false;
                myPartItem.MainDevice = DataCenter.List_Struct_PartItem[i].MainDevice;
                // Source arrays are turned into new lists, so later edits to a PartItem do not
                // touch the deserialized structs.
                myPartItem.Chipest = DataCenter.List_Struct_PartItem[i].Chipest.ToList<EnumChipest>();
                myPartItem.ShowName = DataCenter.List_Struct_PartItem[i].ShowName;
                myPartItem.DeviceName = DataCenter.List_Struct_PartItem[i].DeviceName.ToList<EnumDeviceName>();
                myPartItem.StyleIsEnabled = DataCenter.List_Struct_PartItem[i].StyleIsEnabled == 1 ? true : false;
                myPartItem.Style = DataCenter.List_Struct_PartItem[i].Style.ToList<EnumStyle>();
                myPartItem.StyleID = DataCenter.List_Struct_PartItem[i].StyleID.ToList<int>();
                myPartItem.StyleText = DataCenter.List_Struct_PartItem[i].StyleText.ToList<string>();
                myPartItem.StyleSelectIndex = DataCenter.List_Struct_PartItem[i].StyleSelectIndex;
                // ExtendParameter1 is copied only when present. Otherwise the PartItem keeps
                // whatever value its own initialisation gave that property.
                if (DataCenter.List_Struct_PartItem[i].ExtendParameter1 != null)
                {
                    myPartItem.ExtendParameter1 = DataCenter.List_Struct_PartItem[i].ExtendParameter1.ToList<int>();
                }
                // Only the first three entries of each RGB source are read. They are converted
                // with Convert.ToByte into new three-byte arrays.
                myPartItem.DefaultRGBValue = new byte[3];
                myPartItem.DefaultRGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[0]);
                myPartItem.DefaultRGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[1]);
                myPartItem.DefaultRGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].DefaultRGBValue[2]);
                myPartItem.RGBValue = new byte[3];
                myPartItem.RGBValue[0] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[0]);
                myPartItem.RGBValue[1] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[1]);
                myPartItem.RGBValue[2] = Convert.ToByte(DataCenter.List_Struct_PartItem[i].RGBValue[2]);
                myPartItem.RGBMode = DataCenter.List_Struct_PartItem[i].RGBMode == 1 ? true : false;
                myPartItem.Speed = DataCenter.List_Struct_PartItem[i].Speed;
                myPartItem.Brightness = DataCenter.List_Struct_PartItem[i].Brightness;
                myPartItem.Filter_Device = DataCenter.List_Struct_PartItem[i].Filter_Device;
                myPartItem.Filter_Style = DataCenter.List_Struct_PartItem[i].Filter_Style.ToList<int>();
                MainData.List_PartItem.Add(myPartItem);
            }
        }
    }
}

/*
 * Plugs a lighting-control page into a host application through the IPlugin_UI interface, and
 * keeps all of its state in the static DataCenter and MainData holders. The host hands over an ID,
 * a feedback callback and platform info. It then calls MainEntry, which checks the registry and
 * starts a background task that asks the service for the part list and reports a device summary
 * string to the host's main UI. MapToContent reloads the part list while DataCenter.bEnter is
 * false, as MainEntry leaves it, starts the single shared control, and moves that control into
 * whichever grid the host passes. Transfer_Command dispatches byte commands by their leading
 * bytes, theme and language are switched by replacing merged resource dictionaries, and Release
 * removes those dictionaries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Task = System.Threading.Tasks.Task;
using System.Management;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.Component;


namespace UC_Dynamic
{
    /// <summary>
    /// Has no instance fields: every member reads or writes static DataCenter or MainData state, so
    /// all instances act on the same data.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        #region MyRegion
        /// <summary>
        /// Stores the host-assigned ID, which both background tasks pass to C_Client.SendData to
        /// address their requests.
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
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns 0 without starting anything when the component's registry Version value is null
        /// or empty. Otherwise it starts the part-list task and returns 9999 at once, before that
        /// task finishes, so callers can't expect List_Struct_PartItem or str_device to be filled
        /// on return.
        /// </summary>
        public int MainEntry()
        {
            byte[] ByteBuffer;
            // Cleared here so that the next MapToContent call runs its own load and starts the
            // control.
            DataCenter.bEnter = false;

            if (string.IsNullOrEmpty(C_Registry.GetKeyValue("Component\\Mystic Light", "Version")))
                return 0;

            // The logger is created once and reused by later calls.
            if (MainData.LogMessage == null)
            {
                MainData.LogMessage = new Class_LogMessage("MysticLight", "");
            }
            MainData.LogMessage.WriteErrLog("UC Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            MainData.LogMessage.WriteErrLog("Plugin MainEntry Start");

            // Created here as well as in MapToContent because the task below reads label resources
            // from it with TryFindResource.
            if (DataCenter._Mystic_Light == null)
                DataCenter._Mystic_Light = new UC_Mystic_Light();

            #region Task
            // Request bytes that ask the service for the part list; MapToContent sends the same
            // two bytes.
            byte[] CMD_UI_Get_List_PartItem = new byte[] { 1, 1 };
            int GetDataCount = 0;
            Task.Factory.StartNew(() =>
            {
                // Starts from an empty list, so when every attempt fails the branches below see
                // Count 0 rather than a list left from an earlier call.
                DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                do
                {
                    ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_List_PartItem);
                    // A reply longer than two bytes is taken as the JSON text of the part list; a
                    // shorter reply counts as not ready yet.
                    if (ByteBuffer.Length > 2)
                    {
                        string partListJson = Encoding.UTF8.GetString(ByteBuffer);
                        DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(partListJson);
                        break;
                    }
                    else
                    {
                        string strTemp = "";
                        strTemp = C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "SSimulationData");
                        // An empty registry value keeps retrying. Any non-empty value other than
                        // "1" stops after the first failed request. With "1", requests at counts
                        // 0, 1 and 2 fail and sleep, and at count 3 the check passes, so the loop
                        // ends after 4 requests and about 3 seconds.
                        if (strTemp != "")
                        {
                            if (!strTemp.Equals("1") || GetDataCount >= 3)
                                break;
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                } while (++GetDataCount < 90);
                // Eight-byte header of the message to the main UI; the UTF-8 device string is
                // appended after it, starting at offset 8.
                byte[] btpData = { 3, 0, 0, 1, 255, 255, 255, 1 };
                // A case-insensitive substring match on the platform manufacturer chooses between
                // the two reporting branches below.
                DataCenter.bPELRAVEL = DataCenter.PlatformInfo.Manufacturer.IndexOf("syvano", StringComparison.OrdinalIgnoreCase) > -1 || DataCenter.PlatformInfo.Manufacturer.IndexOf("pelravel", StringComparison.OrdinalIgnoreCase) > -1;
                if (DataCenter.bPELRAVEL == true)
                {
                    //AMBIENT LINK
                    if (DataCenter.List_Struct_PartItem.Count > 0)
                    {
                        // Whether or not the first item's type contains either marker, the result
                        // is "ML_1;<label>;" followed by AB_1 or AB_0 from the ambient-link check;
                        // the flag is 1 because the list is non-empty here.
                        if (DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("M0") > -1 || DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("V0") > -1)
                        {
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                            // TryFindResource returns null when the key is absent, and
                            // concatenating null adds nothing, so the label part may be empty.
                            DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ((MainData.CheckAmbientLinkList()) ? ";AB_1" : ";AB_0");

                            byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                            // Array.Resize keeps the first eight header bytes and makes room for
                            // the text. For example, "ML_1;Label;AB_0" is 15 bytes, which gives a
                            // 23-byte message with the text at offsets 8 to 22.
                            Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                            Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);

                            // Invokes the host callback stored by Transfer_ToUI, so that callback
                            // must be set before this task gets here.
                            DataCenter.Transfer_ToUI("MainUI", btpData);
                        }
                        else
                        {
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                            DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ((MainData.CheckAmbientLinkList()) ? ";AB_1" : ";AB_0");

                            byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                            Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                            Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);

                            DataCenter.Transfer_ToUI("MainUI", btpData);
                        }
                    }
                    else
                    {
                        // With no parts found the flag starts as 0, but the ambient-link check can
                        // still report a device.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                        // A true check replaces the whole string with "ML_1;<ambient label>;AB_1";
                        // otherwise the result is "ML_0;<label>;AB_0".
                        if (MainData.CheckAmbientLinkList())
                        {
                            DataCenter.str_device = "ML_1" + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelAmbientLink");
                            DataCenter.str_device = DataCenter.str_device + ";AB_1";
                        }
                        else
                        {
                            DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ";AB_0";
                        }

                        // A registry value equal to FAIL in any letter case overrides both results
                        // above with "ML_1;<label>;AB_1".
                        if (MainData.GetRegKey("LED", "MCU FW Check Error").ToUpperInvariant() == "FAIL")
                        {
                            DataCenter.str_device = "ML_1" + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ";AB_1";
                        }

                        byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                        Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                        Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);
                        DataCenter.Transfer_ToUI("MainUI", btpData);
                    }
                }
                else
                {
                    // When the manufacturer doesn't match, a non-empty list yields "ML_1;<label>;"
                    // plus AB_1 or AB_0 from the ambient-link check, whatever the first item's
                    // type is.
                    if (DataCenter.List_Struct_PartItem.Count > 0)
                    {
                        if (DataCenter.List_Struct_PartItem[0].ItemType.IndexOf("V0") > -1)
                        {
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                            DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ((MainData.CheckAmbientLinkList()) ? ";AB_1" : ";AB_0");

                            byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                            Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                            Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);
                            DataCenter.Transfer_ToUI("MainUI", btpData);
                        }
                        else
                        {
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                            DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                            DataCenter.str_device = DataCenter.str_device + ((MainData.CheckAmbientLinkList()) ? ";AB_1" : ";AB_0");

                            byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                            Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                            Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);
                            DataCenter.Transfer_ToUI("MainUI", btpData);
                        }
                    }
                    else
                    {
                        // In this branch an empty list always reports "ML_0;<label>;AB_0"; the
                        // ambient-link check isn't consulted.
                        DataCenter.str_device = "ML_";
                        DataCenter.str_device = DataCenter.str_device + ((DataCenter.List_Struct_PartItem.Count > 0) ? "1" : "0");
                        DataCenter.str_device = DataCenter.str_device + ";" + DataCenter._Mystic_Light.TryFindResource("StringLabelMysticLight");
                        DataCenter.str_device = DataCenter.str_device + ";AB_0";

                        byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);

                        Array.Resize<byte>(ref btpData, 8 + (arrayByte.Length));

                        Array.Copy(arrayByte, 0, btpData, 8, arrayByte.Length);
                        DataCenter.Transfer_ToUI("MainUI", btpData);
                    }
                }
            });
            #endregion

            // Returned whenever the Version value exists; the outcome of the background task is
            // not reflected in it.
            int iResult = 9999;

            MainData.LogMessage.WriteErrLog("Plugin MainEntry End");
            return iResult;
        }

        /// <summary>
        /// Shows the page in Grid_Content. The load and control start run only while bEnter is
        /// false, so repeated calls just move the control.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            if (DataCenter.bEnter == false)
            {
                byte[] ByteBuffer;
                // Set before the task starts, so a later call finds it true and doesn't start a
                // second load.
                DataCenter.bEnter = true;

                if (DataCenter._Mystic_Light == null)
                    DataCenter._Mystic_Light = new UC_Mystic_Light();

                #region Task
                byte[] CMD_UI_Get_List_PartItem = new byte[] { 1, 1 };
                int GetDataCount = 0;
                Task.Factory.StartNew(() =>
                {
                    // Uses the same retry rules as the loop in MainEntry, and replaces the list
                    // again before the control starts.
                    DataCenter.List_Struct_PartItem = new List<Struct_PartItem>();
                    do
                    {
                        ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_UI_Get_List_PartItem);
                        if (ByteBuffer.Length > 2)
                        {
                            string partListJson = Encoding.UTF8.GetString(ByteBuffer);
                            DataCenter.List_Struct_PartItem = EX_JSON.JSONDeSerializer<List<Struct_PartItem>>(partListJson);
                            break;
                        }
                        else
                        {
                            string strTemp = "";
                            strTemp = C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "SSimulationData");
                            if (strTemp != "")
                            {
                                if (!strTemp.Equals("1") || GetDataCount >= 3)
                                    break;
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                    } while (++GetDataCount < 90);

                    // Runs only after the list has loaded or the retries have given up, so the
                    // control starts with the final List_Struct_PartItem; the call happens on the
                    // task's thread.
                    DataCenter._Mystic_Light.MainEntry();
                });
                #endregion
            }
            
            if (DataCenter._Mystic_Light != null)
            {
                // The single shared control is added to whatever grid the host passes, taken off
                // its earlier grid first.
                Panel aOldParent = DataCenter._Mystic_Light.Parent as Panel;
                // A WPF element can have only one logical parent, and adding it to another panel
                // while it is still attached throws InvalidOperationException.
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._Mystic_Light);

                Grid_Content.Children.Add(DataCenter._Mystic_Light);
            }
        }

        /// <summary>
        /// Cleanup on unload: ends every process with the name given below, writes registry flags
        /// tied to the detected hardware, stops one event watcher and drops this component's merged
        /// resource dictionaries.
        /// </summary>
        public void Release()
        {
            foreach (Process p in Process.GetProcessesByName("PelravelCueFX"))
            {
                p.Kill();
            }

            // Checks only the first part item; Count > 0 short-circuits, so an empty list skips
            // the indexing.
            if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].Chipest[0] == EnumChipest.NUC126_B931)
            {
                MainData.SetRegKey("LED", "Ti5_UI", "0", RegistryValueKind.String);
            }

            if (MainData.List_PartItem.Count > 0 && MainData.List_PartItem[0].MainDevice == "Z370 GODLIKE GAMING")
            {
                MainData.SetRegKey("LED", "MBInitial", "stop,MS-7A98", RegistryValueKind.String);
            }
            
            // Unlike the two checks above, this one searches every item for the device string.
            if (MainData.List_PartItem.FindIndex((x) => x.MainDevice == "VID_1038&PID_1136") > -1)
            {
                MainData.SetRegKey("LED", "MEG38_UI", "0", RegistryValueKind.String);
                // A failure to stop the watcher is swallowed, so the resource cleanup below still
                // runs.
                try
                {
                    C_Watcher.StopWatcher("MEG38_OLEDBTNEventWatcher_EventArrived");
                }
                catch
                {

                }
            }
            try
            {
                // Matching dictionaries are collected first and removed afterwards, because
                // removing from MergedDictionaries while enumerating it throws.
                List<ResourceDictionary> L_RD2 = new List<ResourceDictionary>();

                //Cleanup first
                foreach (ResourceDictionary R in Application.Current.Resources.MergedDictionaries)
                {
                    // Dictionaries without a Source, such as ones built in code, are left in
                    // place.
                    if (R.Source != null)
                    {
                        if (R.Source.ToString().Contains("pack://application:,,,/UC_Mystic Light;Component/"))
                        {
                            L_RD2.Add(R);
                        }
                    }
                }

                for (int i = 0; i < L_RD2.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(L_RD2[i]);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Stores the platform info and picks an image theme dictionary from UI_Platform: 1 Gaming,
        /// 2 CreateCenter, 3 EVA_Dark, 4 EVA_Light. Any other value leaves the dictionaries
        /// untouched.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            ResourceDictionary R = new ResourceDictionary();

            try
            {
            if (DataCenter.PlatformInfo.UI_Platform == 1)//Gaming X UI
            {
                int iIndex = -1;
                // First throws InvalidOperationException when no merged dictionary's Source
                // contains the image folder path, and the catch block then appends a new
                // dictionary. When a match exists, assigning at its index swaps it in place and
                // keeps the dictionary order.
                iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")));
                if (iIndex != -1)
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries[iIndex] = R;
                }
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 2)//Create Center UI
            {
                int iIndex = -1;
                iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")));
                if (iIndex != -1)
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries[iIndex] = R;
                }
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA UI Dark Version
            {
                int iIndex = -1;
                iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")));
                if (iIndex != -1)
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries[iIndex] = R;
                }
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA UI Light Version
            {
                int iIndex = -1;
                iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/")));
                if (iIndex != -1)
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                    Application.Current.Resources.MergedDictionaries[iIndex] = R;
                }
            }
            }
            catch(Exception)
            {
                // Reached when the lookup above or any other step in the try block throws; it sets
                // the same theme path the try block would have used.
                if (DataCenter.PlatformInfo.UI_Platform == 1)//Gaming X UI
                {
                    R.Source = new Uri("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)//Create Center UI
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)//EVA UI Dark Version
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)//EVA UI Light Version
                {
                    R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                // Appended at the end, so for keys that are defined more than once it takes
                // precedence over earlier merged dictionaries.
                Application.Current.Resources.MergedDictionaries.Add(R);
            }
        }

        /// <summary>
        /// Transfer command to UC
        /// </summary>
        /// <param name="SourceData"></param>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null input skips all handling; every path, including unmatched commands, returns an
            // empty array.
            if(SourceData != null)
            {
                // Commands are matched by comparing their first 8 bytes with known prefixes
                // (CompareBytes returns 0 on a match), and any payload starts at offset 8.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload holds the display LCID. ToUInt32 reads its first four bytes in
                    // machine byte order, so 09 04 00 00 on little-endian Windows gives 1033 and
                    // loads Langs/1033.xaml below. A payload shorter than four bytes makes
                    // ToUInt32 throw.
                    byte[] btpDislayLanguage = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, btpDislayLanguage, 0, btpDislayLanguage.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(btpDislayLanguage, 0);

                    int iIndex_ML = 0;
                    if (MainData.main_window != null)
                    {
                        // The value returned here is passed back in the second CheckDisplayName
                        // call after the language dictionary has been swapped.
                        iIndex_ML = MainData.main_window.CheckDisplayName(0, 1);
                    }
                   
                    try
                    {
                        int iIndex = -1;
                        // Picks the first language dictionary that isn't a Mobile one; if there is
                        // none, First throws and the empty catch leaves the language unchanged.
                        iIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Mystic Light;Component/Langs/") && !X.Source.ToString().Contains("Mobile")));
                        if (iIndex != -1)
                        {
                            ResourceDictionary R = new ResourceDictionary();
                            R.Source = new Uri(string.Format("pack://application:,,,/UC_Mystic Light;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iIndex] = R;
                        }
                    }
                    catch
                    {

                    }

                    if (MainData.main_window != null)
                    {
                        MainData.main_window.CheckDisplayName(iIndex_ML, 2);
                    }
                }
                else if(C_API.CompareBytes(SourceData, MainData.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    // The payload after the prefix is decoded as UTF-8 text and passed unchanged
                    // to the event handler.
                    string temp = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);

                    // Skipped when there is no main window or when IsAPIRelease is "true" in any
                    // letter case. iPartItemType picks the handler, and values other than 1 or 2
                    // are ignored.
                    if (MainData.main_window != null && C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "IsAPIRelease").ToLowerInvariant() != "true")
                    {
                        switch (MainData.iPartItemType)
                        {
                            case 1:
                                MainData.main_window.USBEventWatcher_EventArrived("__InstanceCreationEvent", temp);
                                break;
                            case 2:
                                MainData.main_window.PELRAVEL_USBEventWatcher_EventArrived("__InstanceCreationEvent", temp);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    // Same handling as the creation event, but with the deletion event name.
                    string temp = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);

                    if (MainData.main_window != null && C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "IsAPIRelease").ToLowerInvariant() != "true")
                    {
                        switch (MainData.iPartItemType)
                        {
                            case 1:
                                MainData.main_window.USBEventWatcher_EventArrived("__InstanceDeletionEvent", temp);
                                break;
                            case 2:
                                MainData.main_window.PELRAVEL_USBEventWatcher_EventArrived("__InstanceDeletionEvent", temp);
                                break;
                            default:
                                break;
                        }
                    }
                }

                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_ML_AB, 0, 8) == 0)
                {
                    // Resizes the shared command array itself. Array.Resize keeps its first 8
                    // bytes, so later prefix comparisons still match, while the tail is rewritten
                    // with the current str_device on each call; for example, "ML_0;Label;AB_0"
                    // makes the array 23 bytes long.
                    byte[] arrayByte = Encoding.UTF8.GetBytes(DataCenter.str_device);
                    Array.Resize<byte>(ref DataCenter.CMD_Show_ML_AB, 8 + (arrayByte.Length));

                    Array.Copy(arrayByte, 0, DataCenter.CMD_Show_ML_AB, 8, arrayByte.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_ML_AB);
                    
                    // Saves the same string in the Show_ML_AB registry value under LED.
                    MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {

                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Hide, 0, 8) == 0)
                {
                    // Exceptions from the animation call are swallowed, so this command always
                    // returns normally.
                    try
                    {
                    if (MainData.main_window != null)
                        MainData.main_window.SetAnimationState(false);
                    }
                    catch
                    {

                    }
                }
                else if (C_API.CompareBytes(SourceData, MainData.CMD_DCv2_Show, 0, 8) == 0)
                {
                    try
                    {
                    if (MainData.main_window != null)
                        MainData.main_window.SetAnimationState(true); 
                    }
                    catch
                    {

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_LockUI, 0, 8) == 0)
                {
                    try
                    {
                        // Each of the three prompt commands sets its own flag (other feature,
                        // close, exit) and then shows the same prompt border.
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_OtherFeature = true;
                            MainData.main_window.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Close, 0, 9) == 0)
                {
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_Close = true;
                            MainData.main_window.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {

                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_MysticLight_UnLockUI_Exit, 0, 9) == 0)
                {
                    try
                    {
                        if (MainData.main_window != null)
                        {
                            DataCenter.bModified_PerKey_Exit = true;
                            MainData.main_window.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {

                    }
                }
                
            }

            return new byte[] { };
        }


        /// <summary>
        /// Feedback data to the component which received Transfer_Command from UI
        /// </summary>
        /// <param name="FeedBackHandler"></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host callback that MainEntry's background task and the Show_ML_AB command
            // invoke directly, so it must be set before either of them runs.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Request UI what the multi-language data is
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            string temp = "";
            // Creates the shared control if needed before the resource lookup.
            if(DataCenter._Mystic_Light == null)
                DataCenter._Mystic_Light = new UC_Mystic_Light();
            
            try
            {
                // Looks up ResourceName in the first non-Mobile language dictionary. A missing
                // dictionary (FirstOrDefault returns null) or a missing key (the indexer returns
                // null) throws NullReferenceException, which shows a message box and leaves temp
                // empty.
                temp = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null && x.Source.OriginalString.Contains("pack://application:,,,/UC_Mystic Light;Component/Langs/") && !x.Source.OriginalString.Contains("Mobile")).FirstOrDefault()[ResourceName].ToString();
            }
            catch(Exception ex)
            {
                MessageBox.Show("ex: " + ex.Message);
            }
            // An empty result falls back to fixed English text chosen by substring. "_Title" is
            // checked first, so a name containing both "_Title" and "_Desc" gets the title, and
            // names with neither also get the title.
            if (string.IsNullOrEmpty(temp))
            {
                if (ResourceName.IndexOf("_Title") > -1)
                {
                    temp = "Mystic Light";
                }

                else if (ResourceName.IndexOf("_Desc") > -1)
                {
                    temp = "Control lighting effects on your PELRAVEL RGB devices.";
                }
                else
                {
                    temp = "Mystic Light";

                }
            }

            return temp;
        }
        #endregion
    }
}

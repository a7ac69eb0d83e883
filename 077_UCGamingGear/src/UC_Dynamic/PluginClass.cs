/*
 * Serves as the plug-in object the host calls through IPlugin_UI, keeping all state in the static
 * DataCenter. Later calls read what earlier ones stored: DisplayName uses the platform info saved
 * by Transfer_StructData, and Transfer_Command's show-device branch uses the callback saved by
 * Transfer_ToUI. MapToContent, Release and several commands use the device view that MainEntry
 * creates, and Release and those commands dereference it directly. Transfer_Command dispatches on
 * an 8-byte command prefix. A language change flows from there into registry write requests sent
 * through the host client, a swapped language dictionary and refreshed device pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Media.Effects;
using Microsoft.Win32;
//  C# Common API.
using CS_CommonAPI;

namespace UC_Dynamic
{
    public class PluginClass : CS_CommonAPI.IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned ID that the registry helpers below send with every request.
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
        /// Picks a one-element display name by Windows LCID (1042 Korean, 1045 Polish, 1055
        /// Turkish, 2052 Simplified Chinese, 1028 Traditional Chinese). Any other value falls back
        /// to English. The name is cached in DataCenter before being returned, and the method is
        /// rerun after a language change.
        /// </summary>
        public string[] DisplayName()
        {
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1042:
                    //韓文地區
                    DataCenter.DisplayName = new string[] { "게이밍 기어" };
                    break;
                case 1045:
                    //波蘭地區
                    DataCenter.DisplayName = new string[] { "Akcesoria gamingowe" };
                    break;
                case 1055:
                    //土耳其地區
                    DataCenter.DisplayName = new string[] { "Oyun Aksesuarları" };
                    break;
                case 2052:
                    //簡體地區
                    DataCenter.DisplayName = new string[] { "游戏外设" };
                    break;
                case 1028:
                    //繁體地區
                    DataCenter.DisplayName = new string[] { "遊戲配備" };
                    break;
                default:
                    DataCenter.DisplayName = new string[] { "Gaming Gear" };//默認為英語地區
                    break;
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// 在這裡放置初始區塊
        /// </summary>
        /// <returns>0:SUCCESS, 1: SUCCESS but Error Status = True, 2: Error device, 3: Exception, 9999: Other errors</returns>
        public int MainEntry()
        {
            //EntryPoint//

            int iRet = 9999;
            //重置設定檔
            DataCenter._Device = new UC_Device();
            // Each call replaces DataCenter._Device with a fresh view. The initial 9999 is always
            // overwritten by that view's own result code.
            iRet = DataCenter._Device.MainEntry();
            return iRet;
        }
        public void MapToContent(string DisplayName, System.Windows.Controls.Grid Grid_Content)//Controls
        {
            // A WPF element can have only one parent, so the view is detached from any previous
            // Panel before being added to the new grid; otherwise Add would throw.
            Panel aOldParent = DataCenter._Device?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._Device);

            Grid_Content.Children.Add(DataCenter._Device);
        }

        public void Release()
        {
            // UnHook runs before the resource cleanup and needs MainEntry to have created the
            // view.
            DataCenter._Device.UnHook();

            //移除MergedDictionaries中本元件的資源路徑
            List<System.Windows.ResourceDictionary> ListTopRemove = new List<System.Windows.ResourceDictionary>();
            // Matches are gathered first and removed in a second loop, because removing from
            // MergedDictionaries while enumerating it would throw.
            foreach (System.Windows.ResourceDictionary _ResourceDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                if ((_ResourceDictionary.Source != null) && (Convert.ToString(_ResourceDictionary.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/")))
                {
                    ListTopRemove.Add(_ResourceDictionary);
                }
            }
            foreach (System.Windows.ResourceDictionary _ResourceDictionary in ListTopRemove)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(_ResourceDictionary);
            }
        }
        /// <summary>
        /// Saves the platform info, then chooses one of four theme XAML files for UI_Platform 1–4.
        /// The existing Img dictionary is replaced in place, so its position in the merge order is
        /// kept. For other platform values the try block changes nothing.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            System.Windows.ResourceDictionary _ResourceDictionary = new System.Windows.ResourceDictionary();
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    int index = -1;
                    //頁面原本
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")))));
                    if (index != -1)
                    {
                        _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = _ResourceDictionary;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")))));
                    if (index != -1)
                    {
                        _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = _ResourceDictionary;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")))));
                    if (index != -1)
                    {
                        _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_EVA.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = _ResourceDictionary;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int index = -1;
                    index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/")))));
                    if (index != -1)
                    {
                        _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_EVA.xaml"), UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[index] = _ResourceDictionary;
                    }
                }
            }
            catch (Exception)
            {
                // Fallback when no Img dictionary exists or the replacement failed: the chosen
                // theme is appended rather than replacing anything.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                    _ResourceDictionary.Source = new System.Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/Gaming_EVA.xaml"), UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Resources/Img/CreateCenter_EVA.xaml"), UriKind.RelativeOrAbsolute);

                System.Windows.Application.Current.Resources.MergedDictionaries.Add(_ResourceDictionary);
            }
        }
        /// <summary>
        /// Each command starts with an 8-byte identifier compared against DataCenter's byte arrays,
        /// and any payload follows from offset 8. Branches are tested in order and only the first
        /// match runs. A null or unrecognized command does nothing, and the reply is always an
        /// empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_ShowDevice, 0, 8) == 0)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_ShowDevice);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                {
                    DataCenter._Device.WndProc_S3S4();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Gear_GM70Detect, 0, 8) == 0)
                {
                    // The payload is UTF-8 text, and only the exact string "False" clears the
                    // flag. "false", "0" or an empty payload all set it to true. A full USB rescan
                    // follows either way.
                    String sGM70Detect = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    if (sGM70Detect == "False")
                        DataCenter._MainWindow.bGM70Connect = false;
                    else
                        DataCenter._MainWindow.bGM70Connect = true;
                    DataCenter._MainWindow.DetectAllUsbDevice();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Checked, 0, 8) == 0)
                {
                    // Expanded layout: the three popups sit 400 px further right than with the
                    // collapsed -606 offset below.
                    DataCenter._MainWindow.grid_pop_window.Margin = new Thickness(-206, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessage.Margin = new Thickness(-206, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessageFWUpdate.Margin = new Thickness(-206, -250, 0, 0);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Unchecked, 0, 8) == 0)
                {
                    DataCenter._MainWindow.grid_pop_window.Margin = new Thickness(-606, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessage.Margin = new Thickness(-606, -250, 0, 0);
                    DataCenter._MainWindow.grid_PopMessageFWUpdate.Margin = new Thickness(-606, -250, 0, 0);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The payload's first four bytes become the new LCID, read little-endian, so
                    // 12 04 00 00 gives 1042. Fewer than four payload bytes makes BitConverter
                    // throw.
                    byte[] Lang = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, Lang, 0, Lang.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Lang,0);

                    //顯示Name
                    DisplayName();

                    // Each device type currently set on the main window gets the new LCID written
                    // to its own registry setting as a DWord, through requests sent to the host.
                    if (DataCenter._MainWindow.KC013Type == MainWindow.EnumKC013Type.KC013)
                        SetRegValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\KnobController", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);

                    if (DataCenter._MainWindow.MEG381Type == MainWindow.EnumMEG381Type.MEG381)
                        SetRegValue_MEG381(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\Setting\", "LCID", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);

                    if (DataCenter._MainWindow.G_Key_Type == MainWindow.Enum_G_Key_Type.G_Key)
                        SetRegValue_G_Key("Component\\Gaming Gear\\G Key Controller", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);

                    if (DataCenter._MainWindow.B922_Type == MainWindow.EnumB922Type.B922)
                    {
                        SetRegValue_MEG_HMI_Key("Component\\Gaming Gear\\MEG_HMI", "LCID_UI", DataCenter.PlatformInfo.DisplayLCID, RegistryValueKind.DWord);
                    }

                    //多語系顯示
                    //重設語系檔
                    DataCenter._Device.SetLanguageDictionary();
                    try
                    {
                        //判斷如果MergedDictionaries沒有字典檔，會扔出System.Linq.Enumerable.First result is null的Exception
                        //讓這段程式碼幫你Try住，不要事後在跳exception。請開發者記得都要判斷看看有沒有main UI lang字樣，及Merge路徑檔名
                        int index = -1;
                        // Enumerable.First throws if no Langs dictionary is merged. The empty
                        // catch then skips both the swap and the page resets.
                        index = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Linq.Enumerable.First(System.Windows.Application.Current.Resources.MergedDictionaries, X => ((X.Source != null) && (Convert.ToString(X.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Langs/")))));
                        if (index != -1)
                        {
                            System.Windows.ResourceDictionary _ResourceDictionary = new System.Windows.ResourceDictionary();
                            // The file name is the LCID itself, so 1042 loads Langs/1042.xaml at
                            // the same index as the old dictionary.
                            _ResourceDictionary.Source = new System.Uri(string.Format(@"pack://application:,,,/UC_Gaming Gear;Component/Langs/" + DataCenter.PlatformInfo.DisplayLCID + @".xaml"), UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[index] = _ResourceDictionary;

                            // The cached device page references are cleared so none keeps strings
                            // from the old dictionary, then the main view reloads its own.
                            DataCenter._GM6070 = null;
                            DataCenter._GM50 = null;
                            DataCenter._GM30 = null;
                            DataCenter._GM20 = null;
                            DataCenter._GM11 = null;
                            DataCenter._GM08 = null;
                            DataCenter._GM20Elite = null;
                            DataCenter._GM41 = null;
                            DataCenter._GM41W = null;
                            DataCenter._GM31_GM31W = null;
                            DataCenter._GH40ENC = null;
                            DataCenter._GH61 = null;
                            DataCenter._GH50W = null;
                            DataCenter._Device.ResetLang();
                        }
                    }
                    catch
                    {
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_CreationEvent, 0, 8) == 0)
                {
                    // The payload is the UTF-8 device path. The second USBEvent argument is true
                    // for arrival and false for removal.
                    String sCutomerPath = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter._MainWindow.USBEvent(sCutomerPath, true);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeletionEvent, 0, 8) == 0)
                {
                    String sCutomerPath = Encoding.UTF8.GetString(SourceData, 8, SourceData.Length - 8);
                    DataCenter._MainWindow.USBEvent(sCutomerPath, false);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
            }
            byte[] response = new byte[0];
            return response;
        }
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        private void SetRegValue(String KeyPath, String KeyName, Object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            String _str = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind).ToString() + ";" + KeyValue;
            byte[] _byte = new byte[0];
            Version FormVersion = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version"));
            if (FormVersion <= Version.Parse("2.0.0.24")) _byte = Encoding.Unicode.GetBytes(_str);
            else _byte = Encoding.UTF8.GetBytes(_str);

            // Array.Resize keeps the shared command array's existing leading bytes and grows it to
            // fit the text. Byte 2 carries the operation flag.
            Array.Resize<byte>(ref DataCenter.CMD_KnobController, 3 + _byte.Length);
            DataCenter.CMD_KnobController[2] = (byte)0;//Write
            System.Array.Copy(_byte, 0, DataCenter.CMD_KnobController, 3, _byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_KnobController);
        }

        /// <summary>
        /// Same request layout as SetRegValue, built in its own shared command array, with 1 in the
        /// flag byte.
        /// </summary>
        private void SetRegValue_MEG381(String KeyPath, String KeyName, Object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            String _str = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind).ToString() + ";" + KeyValue;
            byte[] _byte = new byte[0];

            Version FormVersion = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version"));
            if (FormVersion <= Version.Parse("2.0.0.24")) _byte = Encoding.Unicode.GetBytes(_str);
            else _byte = Encoding.UTF8.GetBytes(_str);

            Array.Resize<byte>(ref DataCenter.CMD_MEG381_KC, 3 + _byte.Length);
            DataCenter.CMD_MEG381_KC[2] = (byte)1;//Write
            System.Array.Copy(_byte, 0, DataCenter.CMD_MEG381_KC, 3, _byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MEG381_KC);
        }

        /// <summary>
        /// Same as SetRegValue, using its own shared command array.
        /// </summary>
        private void SetRegValue_G_Key(String KeyPath, String KeyName, Object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            String _str = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind).ToString() + ";" + KeyValue;
            byte[] _byte = new byte[0];

            Version FormVersion = new Version(C_Registry.GetKeyValue("\\Component\\Gaming Gear", "Version"));
            if (FormVersion <= Version.Parse("2.0.0.24")) _byte = Encoding.Unicode.GetBytes(_str);
            else _byte = Encoding.UTF8.GetBytes(_str);

            Array.Resize<byte>(ref DataCenter.CMD_G_Key_Controller, 3 + _byte.Length);
            DataCenter.CMD_G_Key_Controller[2] = (byte)0;//Write
            System.Array.Copy(_byte, 0, DataCenter.CMD_G_Key_Controller, 3, _byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_G_Key_Controller);
        }

        /// <summary>
        /// Same request layout as SetRegValue, but always encoded as UTF-8 with no version lookup.
        /// </summary>
        private void SetRegValue_MEG_HMI_Key(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
        {
            string _str = KeyPath + ";" + KeyName + ";" + Convert.ToInt32(Kind).ToString() + ";" + KeyValue;

            byte[] _byte = Encoding.UTF8.GetBytes(_str);

            Array.Resize<byte>(ref DataCenter.CMD_LanneRia, 3 + _byte.Length);
            DataCenter.CMD_LanneRia[2] = (byte)0;//Write
            Array.Copy(_byte, 0, DataCenter.CMD_LanneRia, 3, _byte.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LanneRia);
        }

        //多語系用
        public string Transfer_MultiLang(string ResourceName)
        {
            // Returns the string for ResourceName from the merged Langs dictionary, but only when
            // the name contains "Title"; any other name yields an empty string.
            string AboutTitle = "";

            try
            {
                // FirstOrDefault gives null when no Langs dictionary is merged. The indexer then
                // throws, the empty catch swallows it, and the page refreshes below are skipped as
                // well.
                System.Windows.ResourceDictionary _ResourceDictionary = System.Windows.Application.Current.Resources.MergedDictionaries.Where(x => ((x.Source != null) && (Convert.ToString(x.Source).Contains(@"pack://application:,,,/UC_Gaming Gear;Component/Langs/")))).FirstOrDefault();

                if (ResourceName.Contains("Title"))
                    AboutTitle = _ResourceDictionary[ResourceName].ToString();

                //刷新語系
                if (DataCenter._GH61 != null)
                {
                    DataCenter._GH61.ResetLang();
                }
                if (DataCenter._GH50W != null)
                {
                    DataCenter._GH50W.ResetLang();
                }
                if (DataCenter._GH40ENC != null)
                {
                    DataCenter._GH40ENC.ResetLang();
                }
            }
            catch
            { }

            return AboutTitle;
        }



        //多語系用 END
    }
}

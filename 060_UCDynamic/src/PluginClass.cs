/*
 * Implements IPlugin_UI, the set of calls through which the host passes in an ID, platform data
 * and a feedback handler, asks for names and the page, forwards commands and releases the
 * component. MainEntry decides whether the feature is supported and creates the shared
 * UC_Gaming_Mode_New control, keeping everything in DataCenter so later calls find it.
 * Transfer_StructData swaps styles only after MainEntry has set DataCenter.bSupportUI, and
 * MapToContent and the Show_ML_AB command use the control MainEntry creates. Transfer_Command
 * matches byte codes and turns their payloads into DataCenter flags, language and version values.
 */
using CS_CommonAPI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Threading;
using System.Linq;
using System.Text;
using System.Management;
using System.Threading.Tasks;
using System;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        #region === IPlugin_UI 成員 ===
        #region === 取得 CM 分配的 ID ===
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        #endregion

        #region === Component Name ===
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        #endregion

        #region === Feature Name ===
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        #endregion

        #region === Display Name ===
        /// <summary>
        /// Looks up the localized title in application resources; when found, it goes into slot 0
        /// of the shared array that Transfer_MultiLang also reads, and otherwise the array is
        /// replaced with the default.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_GM_GamingMode") != null)
            {
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_GM_GamingMode"));
            }
            else { DataCenter.DisplayName = new string[] { "Gaming Mode" }; }

            return DataCenter.DisplayName;
        }
        #endregion

        #region === 傳送多語系對應的字串 ===
        /// <summary>
        /// Any name containing "Title" (case-sensitive) returns the current display name, and other
        /// names are looked up in application resources. An unknown name returns an empty string,
        /// and a null name throws from Contains.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string StringValue = "";
            if (ResourceName.Contains("Title"))
            {
                StringValue = DataCenter.DisplayName[0];
            }
            else if (Application.Current.TryFindResource(ResourceName) != null)
            {
                StringValue = Convert.ToString(Application.Current.TryFindResource(ResourceName));
            }

            return StringValue;
        }
        #endregion

        #region === 主入口 ===
        /// <summary>
        /// Returns 0 when no matching module entry has a positive ID or the support check fails.
        /// Otherwise it returns the control's own MainEntry result, which also sets bSupportUI. For
        /// example, a matching entry with ID 5 and a passing check returns whatever
        /// UC_Gaming_Mode_New.MainEntry returns.
        /// </summary>
        public int MainEntry()
        {
            int Return = 0;

            Initialization.CreateMultiLang();

            bool bHasApi = false;

            // Reads the module list from DataCenter.PlatformInfo, which Transfer_StructData
            // stores; only the first entry whose Component equals ComponentName counts.
            foreach (Struct_ModuleInfo Module in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (Module.Component.Equals(DataCenter.ComponentName))
                {
                    DataCenter.Print("Install API Gaming Mode");
                    bHasApi = Module.ID > 0;
                    break;
                }
            }

            if (bHasApi)
            {
                try
                {
                    // An exception in the support check counts as supported (3001), not as
                    // unsupported.
                    var Support = new EX_Support(DataCenter.PlatformInfo);
                    Return = Support.ParseIsSupport(DataCenter.ComponentName) ? 3001 : 0;
                }
                catch
                {
                    Return = 3001;
                }

                if (Return > 0)
                {
                    // The control is created only on this path, so Gaming_Mode_V2 stays null when
                    // the feature is unsupported.
                    DataCenter.Gaming_Mode_V2 = new UC_Gaming_Mode_New();

                    // The registry value must parse as a Version, such as "1.2.3"; a malformed
                    // value throws from the Version constructor, which is not caught in this
                    // method.
                    string sSdtVersion = C_Registry.GetKeyValue(@"Component\SDK", "Version");

                    if (!String.IsNullOrWhiteSpace(sSdtVersion))
                        DataCenter.sSDK_Version = new Version(sSdtVersion);

                    DataCenter.Print("Gaming Mode.MainEntry start");
                    Return = DataCenter.Gaming_Mode_V2.MainEntry();
                    DataCenter.Print("Gaming Mode.MainEntry end >> " + DateTime.Now.Ticks.ToString());
                    DataCenter.Print("=================================================================================");
                }
                else if (C_Registry.IsKeyExist(@"Component\Gaming Mode"))
                {
                    // When the feature is unsupported but its registry key exists, the subkey path
                    // (22 UTF-8 bytes including the leading comma) is written after the eight code
                    // bytes, making a 30-byte command sent to ID 9999. A repeat call resizes to
                    // the same length and copies the same bytes, so it sends an identical command.
                    var GM_SubKey = System.Text.Encoding.UTF8.GetBytes(",Component\\Gaming Mode");
                    Array.Resize(ref DataCenter.CMD_REG_DeleteSubKeyTree, 8 + GM_SubKey.Length);
                    Array.Copy(GM_SubKey, 0, DataCenter.CMD_REG_DeleteSubKeyTree, 8, GM_SubKey.Length);
                    C_Client.SendData(9999, DataCenter.CMD_REG_DeleteSubKeyTree);
                }
            }

            DataCenter.bSupportUI = (Return > 0);
            return Return;
        }
        #endregion

        #region === 塞入呼應功能的頁面 ===
        /// <summary>
        /// Gaming_Mode_V2 is created only on MainEntry's supported path, so this expects that path
        /// to have run. A WPF element has one parent at a time, so it is taken off its earlier grid
        /// before it is added to another.
        /// </summary>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // Exact, case-sensitive match; any other feature name leaves the grid untouched.
            if (FeatureName == "Gaming Mode")
            {
                Panel aOldParent = DataCenter.Gaming_Mode_V2?.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.Gaming_Mode_V2);

                Grid_Content.Children.Add(DataCenter.Gaming_Mode_V2);
            }
        }
        #endregion

        #region === 釋放連結 (Release Timer, Event) ===
        public void Release()
        {
            DataCenter.Print("UC_Gaming Mode Release");
            //用於關閉WM_Change事件 
            C_WatcherHandler.StopWatcher("GamingModeEventWatcher");

            //Release Resource
            List<ResourceDictionary> Remove_ResourceDictionary = new List<ResourceDictionary>();

            // Matching dictionaries are gathered first and removed in a second loop, because
            // removing from MergedDictionaries while enumerating it breaks the enumeration. The
            // pack-URI prefix also catches the Img and MultiLang dictionaries swapped in by
            // Transfer_StructData and the language command.
            foreach (var item in Application.Current.Resources.MergedDictionaries)
            {
                if (item.Source != null)
                {
                    if (item.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/"))
                    {
                        Remove_ResourceDictionary.Add(item);
                    }
                }
            }

            for (int i = 0; i < Remove_ResourceDictionary.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(Remove_ResourceDictionary[i]);
            }

            DataCenter.Print("UC_Gaming Mode Release end");
        }
        #endregion

        #region === 傳送 Struct_PlatformInfo 共享記憶體的資料(已經初始化, 只在啟動時轉入) ===
        /// <summary>
        /// Always stores the platform data, but restyles only when bSupportUI is already true; a
        /// UI_Platform other than 1 to 4 changes nothing in the try block.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (DataCenter.bSupportUI)
            {
                try
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());

                        int IndexOfResources = -1;
                        // First throws InvalidOperationException when no merged dictionary comes
                        // from the Img folder, which sends control to the catch below. Replacing
                        // at the found index keeps the dictionary's position and therefore its
                        // precedence, since later merged dictionaries win on duplicate keys.
                        IndexOfResources = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/")));

                        if (IndexOfResources != -1)
                        {
                            ResourceDictionary add2 = new ResourceDictionary();
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"GM_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[IndexOfResources] = add2;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());

                        int IndexOfResources = -1;
                        IndexOfResources = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/")));

                        if (IndexOfResources != -1)
                        {
                            ResourceDictionary add2 = new ResourceDictionary();
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"GM_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[IndexOfResources] = add2;
                        }
                    }
                    else if(DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());

                        int IndexOfResources = -1;
                        IndexOfResources = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/")));

                        if (IndexOfResources != -1)
                        {
                            ResourceDictionary add2 = new ResourceDictionary();
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"EVA_GM_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[IndexOfResources] = add2;
                        }
                    }
                    else if(DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());

                        int IndexOfResources = -1;
                        IndexOfResources = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/")));

                        if (IndexOfResources != -1)
                        {
                            ResourceDictionary add2 = new ResourceDictionary();
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"EVA_GM_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[IndexOfResources] = add2;
                        }
                    }
                }
                catch(Exception ex)
                {
                    DataCenter.Print("Transfer_StructData : " + ex.Message);
                    // The fallback appends the style dictionary at the end instead of replacing
                    // one. For a UI_Platform outside 1 to 4, no case sets a Source, so an empty
                    // dictionary is appended.
                    ResourceDictionary add2 = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"GM_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 2:
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"GM_Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 3:
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"EVA_GM_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 4:
                            add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/Resources/Img/" + @"EVA_GM_Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }

                    Application.Current.Resources.MergedDictionaries.Add(add2);
                }
            }
        }
        #endregion

        #region === 收到其他模組資料(CM → UC) HIDAPI/SharedMemory/Event等消息 ===
        /// <summary>
        /// Always returns an empty array; the effect of a command is on DataCenter state. An
        /// exception, such as a payload shorter than a branch reads, is caught and logged, and
        /// flags set before the throw keep their new values.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] returnValue = new byte[] { };
            try
            {
                if (SourceData != null)
                {
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Show");
                        DataCenter.DCv2_WindowStatus = true;
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Hide");
                        DataCenter.DCv2_WindowStatus = false;
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_UserScenario, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Show_UserScenario");

                        // With no payload this allocates an empty array, and reading index 0
                        // throws, which the outer catch logs.
                        byte[] ResendData = new byte[SourceData.Length - 8]; //排除命令碼的長度
                        Array.Copy(SourceData, 8, ResendData, 0, ResendData.Length);

                        DataCenter.bSupport_Performance = (ResendData[0] == 1) ? true : false; //根據接收到的ItemKey數量
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_TrueColor, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Show_TrueColor");

                        // This branch guards against an empty payload and treats it as no support.
                        if (SourceData.Length > 8)
                        {
                            byte[] ResendData = new byte[SourceData.Length - 8]; //排除命令碼的長度
                            Array.Copy(SourceData, 8, ResendData, 0, ResendData.Length);

                            DataCenter.bSupport_TrueColor = (ResendData[0] == 1) ? true : false; //根據接收到的ItemKey數量
                        }
                        else
                        {
                            DataCenter.bSupport_TrueColor = false;
                        }

                        DataCenter.bGetShowTrueColor = true;
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Get_Mystic_Highlight_Voice, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Highlight_Voice");
                        // Needs at least three payload bytes. For example, payload 1,0,1 sets
                        // bSupport_MysticLight and bSupport_VoiceCommand true and
                        // bSupport_GameHighlight false. With only one byte, the first flag is set
                        // before index 1 throws.
                        byte[] ResendData = new byte[SourceData.Length - 8]; //排除命令碼的長度
                        Array.Copy(SourceData, 8, ResendData, 0, ResendData.Length);

                        for (int i = 0; i < ResendData.Length; i++)
                        {
                            DataCenter.Print(string.Format("ByteData {0} : {1}", i, ResendData[i]));
                        }

                        DataCenter.bSupport_MysticLight = (ResendData[0] == 1) ? true : false; //根據接收到的ItemKey數量
                        DataCenter.bSupport_GameHighlight = (ResendData[1] == 1) ? true : false; //根據接收到的ItemKey數量
                        DataCenter.bSupport_VoiceCommand = (ResendData[2] == 1) ? true : false; //根據接收到的ItemKey數量
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_ML_AB, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Show_ML_AB");
                        byte[] ResendData = new byte[SourceData.Length - 8]; //排除命令碼的長度
                        Array.Copy(SourceData, 8, ResendData, 0, ResendData.Length);

                        for (int i = 0; i < ResendData.Length; i++)
                        {
                            DataCenter.Print(string.Format("ByteData {0} : {1}", i, ResendData[i]));
                        }

                        DataCenter.bSupport_MysticLight = (ResendData[0] == 1) ? true : false; //根據接收到的ItemKey數量
                        DataCenter.bSupport_GameHighlight = (ResendData[1] == 1) ? true : false; //根據接收到的ItemKey數量
                        DataCenter.bSupport_VoiceCommand = (ResendData[2] == 1) ? true : false; //根據接收到的ItemKey數量

                        // BeginInvoke queues the refresh on the control's dispatcher and returns
                        // at once, so the refresh runs later. If the control was never created,
                        // this line throws and the outer catch logs it.
                        DataCenter.Gaming_Mode_V2.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            DataCenter.Gaming_Mode_V2.RefreshData(false, false);
                        }));
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("Game Mode Get Command : Language");
                        //Get byte value change 切換語系
                        byte[] ResendData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ResendData, 0, ResendData.Length);

                        // The first four payload bytes form the LCID in machine byte order. On
                        // little-endian Windows, bytes 0x09,0x04,0,0 give 1033, which loads
                        // MultiLang/1033.xaml.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(ResendData, 0);

                        //Refresh UI Language
                        //用來初始化語系
                        try
                        {
                            int IndexOfResources = -1;
                            // If no MultiLang dictionary is merged, First throws and only a
                            // console message results; the resources stay as they were while
                            // DisplayLCID has already changed.
                            IndexOfResources = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains(@"pack://application:,,,/UC_Gaming Mode;Component/MultiLang/")));

                            if (IndexOfResources != -1)
                            {

                                ResourceDictionary add2 = new ResourceDictionary();
                                add2.Source = new Uri(string.Format(@"pack://application:,,,/UC_Gaming Mode;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + @".xaml"), UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[IndexOfResources] = add2;
                            }

                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message.ToString());
                        }

                        //Refresh ComponentName & FunctionName
                        DisplayName(); //UI 功能名稱會呼叫
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The whole command is sent on with DataCenter.ComponentID before parsing,
                        // so it is forwarded even if the version text fails to parse. For example,
                        // payload text "10.0.1" gives Version 10.0.1.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);

                        byte[] tmpArray = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, tmpArray, 0, tmpArray.Length);
                        DataCenter.sUWP_Version = new Version(Encoding.UTF8.GetString(tmpArray));
                    }
                }

            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }

            return returnValue;
        }
        #endregion

        #region === CS_UI 傳送收到的訊息(UI Feedback) ===
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        #endregion

        /// <summary>
        /// Because this is async void, callers cannot await it, and cancelling the token makes
        /// Task.Delay throw TaskCanceledException, which nothing here catches. With LoopCheck true
        /// throughout, it waits five one-second delays printing AA each time, then prints CC and
        /// clears LoopCheck, so a later call returns at once without printing.
        /// </summary>
        public async void TaskDelayTest(CancellationToken token)
        {
            while (DataCenter.LoopCheck)
            {           
                for (int i = 0; i < 5; i++)
                {
                    if (DataCenter.LoopCheck)
                    {
                        await Task.Delay(1000, token);
                        Console.WriteLine("AA");
                    }
                    else
                    {
                        // If LoopCheck is cleared during the waits, this prints BB and leaves the
                        // inner loop, and CC still follows.
                        Console.WriteLine("BB");
                        break;
                    }
                }

                Console.WriteLine("CC");
                DataCenter.LoopCheck = false;
                // Because of this break, the outer loop runs at most once.
                break;
            }
        }
        #endregion
    }
}

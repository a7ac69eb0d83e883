/*
 * Hosts the shared UC_User_Scenario control as a plug-in for the IPlugin_UI interface, with all
 * shared state kept in the static DataCenter. MainEntry reads the DataCenter.PlatformInfo that
 * Transfer_StructData stores, runs version, support and module-ID checks, builds the control and
 * sets ShowUC. ShowUC then gates the rest of Transfer_StructData, which swaps the image resource
 * dictionary by UI platform and reloads storyboards on the control's dispatcher. Transfer_Command
 * compares the leading bytes of each incoming packet with DataCenter command arrays and then
 * updates the control, starts or stops the timer thread, or replies through C_Client.SendData or
 * the callback handed in by Transfer_ToUI. Release stops the watcher and timer thread and removes
 * this component's merged dictionaries.
 */
using System;
using System.Management;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using CS_CommonAPI.DeviceIoControl;
using System.Timers;

namespace UC_Dynamic
{
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned ID in DataCenter, where Transfer_Command later passes it to
        /// C_Client.SendData when it forwards mode commands and the version packet.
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
        /// Refreshes the display name from the T_US_UserScenario resource and returns the shared
        /// array. When the resource exists, only slot 0 of the existing array is overwritten, so
        /// that array must already hold at least one element. When it is missing, the array is
        /// replaced by a one-element English fallback. Transfer_Command calls this again after
        /// swapping the language dictionary, and Transfer_MultiLang reads slot 0 for titles.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_US_UserScenario") != null)
            {
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_US_UserScenario"));
            }
            else
            {
                DataCenter.DisplayName = new string[1] { "User Scenario" };
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Returns the cached display name for any resource name containing "Title", otherwise the
        /// resource's text, or an empty string when the resource is not found.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string str = "";

            // Contains is case-sensitive, so "MainTitle" takes this branch but "title" falls
            // through to the resource lookup; slot 0 holds whatever DisplayName last stored.
            if (ResourceName.Contains("Title"))
            {
                str = DataCenter.DisplayName[0];
            }
            else if (Application.Current.TryFindResource(ResourceName) != null)
            {
                str = Convert.ToString(Application.Current.TryFindResource(ResourceName));
            }

            return str;
        }

        /// <summary>
        /// Returns 1 to show the component and 0 to hide it, and stores the same result in ShowUC.
        /// Steps run in order: language resources, engine version gate, support check, module-ID
        /// check, then creation of the control and the GPU sync flags. Any early return skips the
        /// ShowUC assignment at the end.
        /// </summary>
        public int MainEntry()
        {
            int ReturnData = 1;
            // Runs before the version gate, so the language resources are created even when the
            // method returns 0 right after.
            Initialization.CreateMultiLang();
            #region <<< Check the version of AC >>>

            try
            {
                Version CurrentVer = new Version(C_Registry.GetKeyValue(@"Component\Engine", "Version"));
                Version SupportVer = new Version("1.0.0.32");
                if (CurrentVer < SupportVer)
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }

            try
            {
                // SupportVer falls back to 1 whenever the Setting read throws.
                DataCenter.SupportVer = C_Registry.GetKeyIntValue(@"Setting", "SupportVer");
            }
            catch
            {
                DataCenter.SupportVer = 1;
            }

            #endregion

            #region <<< Check the feature is supported or not >>>

            try
            {
                EX_Support SupportHandler = new EX_Support(DataCenter.PlatformInfo);
                // A failure inside the support check counts as supported. Only an explicit false
                // from ParseIsSupport leads to the removal branch below.
                ReturnData = SupportHandler.ParseIsSupport(DataCenter.ComponentName) ? 1 : 0;
            }
            catch
            {
                ReturnData = 1;
            }

            #endregion

            if (ReturnData > 0)
            {
                #region <<< Loading Component UI >>>
                bool CheckID = false;
                // Only the first module whose Component equals ComponentName is examined. If none
                // matches, or its ID is 0 or negative, CheckID stays false and the result becomes
                // 0 without creating the control.
                foreach (Struct_ModuleInfo Module in DataCenter.PlatformInfo.ModuleInfo)
                {
                    if (Module.Component.Equals(DataCenter.ComponentName))
                    {
                        CheckID = Module.ID > 0;
                        break;
                    }
                }

                if (CheckID)
                {
                    // The control is created only here and kept in DataCenter. Its own MainEntry
                    // result replaces ReturnData, so a 0 from it hides the component even after
                    // every check above passed.
                    DataCenter.User_Scenario = new UC_User_Scenario();
                    ReturnData = DataCenter.User_Scenario.MainEntry();
                    DataCenter._CC_Data.Print("User_Scenario.MainEntry end >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                    DataCenter._CC_Data.Print("=================================================================================");

                    //20230330 Add GPU Sync
                    if (DataCenter.SupportVGA && C_Registry.IsKeyExist(@"HWInfo\VGA"))
                    {
                        int VGACounts = C_Registry.GetKeyIntValue(@"HWInfo\VGA", "Counts");
                        if (VGACounts > 0)
                        {
                            // Scans VGA entries 0 to Counts-1 and stops at the first whose
                            // IsSupportSyncFAN_i equals 1. Example: Counts 2 with values 0 then 1
                            // stops at index 1 with the flag true; values 0 and 0 leave it false
                            // and skip the block below.
                            for (int i = 0; i < VGACounts; i++)
                            {
                                DataCenter.SupportGPUSyncFan = C_Registry.GetKeyIntValue(@"HWInfo\VGA", string.Format(DataCenter.TheCulture, "IsSupportSyncFAN_{0}", i)) == 1;
                                if (DataCenter.SupportGPUSyncFan)
                                    break;
                            }

                            if (DataCenter.SupportGPUSyncFan)
                            {
                                // The MB setting is used when positive; a zero or negative value
                                // falls back to the Engine IsSupportAICooling value. The flag
                                // stays true only when the chosen value is exactly 1, so a value
                                // of 2 turns it off.
                                int IsSupportGPUSync = C_Registry.GetKeyIntValue(@"MB\", "IsSupportGPUSync");
                                if (IsSupportGPUSync <= 0)
                                    IsSupportGPUSync = C_Registry.GetKeyIntValue(@"Component\Engine\", "IsSupportAICooling");

                                DataCenter.SupportGPUSyncFan = (IsSupportGPUSync == 1);
                            }
                        }
                    }
                }
                else
                {
                    ReturnData = 0;
                }
                #endregion
            }
            else
            {
                // When the feature is not supported and its registry key exists, the path is
                // appended after the 8-byte header of CMD_REG_DeleteSubKeyTree and the packet is
                // sent with ID 9999.
                if (C_Registry.IsKeyExist(@"Component\User Scenario"))
                {
                    // The comma-prefixed path is 24 UTF-8 bytes, so the array becomes 32 bytes:
                    // header in 0 to 7, path in 8 to 31. Resizing to exactly 8 plus the path
                    // length means repeated calls overwrite rather than grow the payload.
                    byte[] bAddData = System.Text.Encoding.UTF8.GetBytes(@",Component\User Scenario");
                    Array.Resize(ref DataCenter.CMD_REG_DeleteSubKeyTree, 8 + bAddData.Length);
                    Array.Copy(bAddData, 0, DataCenter.CMD_REG_DeleteSubKeyTree, 8, bAddData.Length);
                    C_Client.SendData(9999, DataCenter.CMD_REG_DeleteSubKeyTree);
                }
            }

            // ShowUC gates Transfer_StructData and is reported by the Show_UserScenario command,
            // so it always mirrors the value returned on this path.
            DataCenter.ShowUC = ReturnData > 0;
            return ReturnData;
        }

        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // Only the exact feature name "User Scenario" is mapped; any other name leaves the
            // grid untouched.
            if (FeatureName == "User Scenario")
            {
                // The control is added only when a board or graphics card is supported. It is a
                // single shared instance, so it is taken off its earlier grid first.
                if (DataCenter.SupportMB || DataCenter.SupportVGA)
                {
                    Panel aOldParent = DataCenter.User_Scenario.Parent as Panel;
                    if (aOldParent != null)
                        aOldParent.Children.Remove(DataCenter.User_Scenario);

                    Grid_Content.Children.Add(DataCenter.User_Scenario);
                }
            }
        }

        /// <summary>
        /// Shuts the component down: logs, stops the "UserModeEventWatcher" watcher, aborts the
        /// timer thread and unloads this component's merged resource dictionaries.
        /// </summary>
        public void Release()
        {
            if (DataCenter._CC_Data != null)
            {
                DataCenter._CC_Data.Print("UC_User Scenario Release");
            }

            //====================================================================//
            C_WatcherHandler.StopWatcher("UserModeEventWatcher");

            // The timer thread is aborted only while not yet stopped, and the field is then
            // cleared so a later Show command can start a fresh one.
            if ((DataCenter.Thread_Timer != null) && (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped))
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
            //====================================================================//

            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            // Matches are gathered into a separate list first because removing from
            // MergedDictionaries while enumerating it would throw. Any dictionary whose pack URI
            // contains this component's prefix is removed, covering language and image
            // dictionaries alike.
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                if (dictionary.Source != null && dictionary.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/"))
                {
                    dictionaryList.Add(dictionary);
                }
            }

            for (int i = 0; i < dictionaryList.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(dictionaryList[i]);
            }

            if (DataCenter._CC_Data != null)
            {
                DataCenter._CC_Data.Print("UC_User Scenario Release end");
            }

            // Cleared last because the log call just above still uses it; the other log calls in
            // this class check it for null first.
            DataCenter._CC_Data = null;
        }

        /// <summary>
        /// Always stores the new platform data, but does the rest only once MainEntry has set
        /// ShowUC. Logs a temperature-unit change, then for UI_Platform 1 to 4 swaps the image
        /// dictionary in place and queues a fan colour update and a reload of the four storyboards.
        /// If any step throws, the catch adds the platform's image dictionary instead.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter.ShowUC)
            {
                try
                {
                    // Only a change is logged; CurrentDegree_Temp remembers the last value seen.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature.ToString(DataCenter.TheCulture));
                        }

                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }

                    // Platforms 1 to 4 differ only in the image dictionary they load: Gaming,
                    // CreateCenter, EVA_Gaming and EVA_CreateCenter. Any other value does nothing
                    // here.
                    if (DataCenter.PlatformInfo.UI_Platform == 1)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            int pic_index = -1;
                            // First throws when no merged dictionary matches the image prefix,
                            // which sends control to the catch at the end, where a new dictionary
                            // is added instead of replaced.
                            pic_index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                        Application.Current.Resources.MergedDictionaries.First
                                        (
                                            X => X.Source != null &&
                                            X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")
                                        )
                                        );

                            if (pic_index != -1)
                            {
                                //To set a new source to the Grid.Resources.
                                ResourceDictionary resourceDictionary_pic = new ResourceDictionary();
                                resourceDictionary_pic.Source = new Uri(
                                    string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);

                                // Replacing at the same index keeps the dictionary's place in the
                                // merge order, where later merged dictionaries override earlier
                                // ones for equal keys.
                                Application.Current.Resources.MergedDictionaries[pic_index] = resourceDictionary_pic;

                                // Thread Safety
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The fan view's colour is refreshed only when the fan control
                                    // exists. The call is queued after the new image dictionary is
                                    // already in place.
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }));
                            }

                            // The storyboards are reloaded on the control's dispatcher thread,
                            // which WPF requires for touching its elements. BeginInvoke queues the
                            // work and returns without waiting, behind the colour update queued
                            // above.
                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            // Same steps as platform 1, loading CreateCenter images.
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            int pic_index = -1;
                            pic_index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                        Application.Current.Resources.MergedDictionaries.First
                                        (
                                            X => X.Source != null &&
                                            X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")
                                        )
                                        );

                            if (pic_index != -1)
                            {
                                //To set a new source to the Grid.Resources.
                                ResourceDictionary resourceDictionary_pic = new ResourceDictionary();
                                resourceDictionary_pic.Source = new Uri(
                                    string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);

                                Application.Current.Resources.MergedDictionaries[pic_index] = resourceDictionary_pic;

                                // Thread Safety
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }));
                            }

                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            // Same steps as platform 1, loading EVA_Gaming images.
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            int pic_index = -1;
                            pic_index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                        Application.Current.Resources.MergedDictionaries.First
                                        (
                                            X => X.Source != null &&
                                            X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")
                                        )
                                        );

                            if (pic_index != -1)
                            {
                                //To set a new source to the Grid.Resources.
                                ResourceDictionary resourceDictionary_pic = new ResourceDictionary();
                                resourceDictionary_pic.Source = new Uri(
                                    string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);

                                Application.Current.Resources.MergedDictionaries[pic_index] = resourceDictionary_pic;

                                // Thread Safety
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {

                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }));
                            }

                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            // Same steps as platform 1, loading EVA_CreateCenter images.
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture));
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            int pic_index = -1;
                            pic_index = Application.Current.Resources.MergedDictionaries.IndexOf(
                                        Application.Current.Resources.MergedDictionaries.First
                                        (
                                            X => X.Source != null &&
                                            X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/Resources/Img/")
                                        )
                                        );

                            if (pic_index != -1)
                            {
                                //To set a new source to the Grid.Resources.
                                ResourceDictionary resourceDictionary_pic = new ResourceDictionary();
                                resourceDictionary_pic.Source = new Uri(
                                    string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);

                                Application.Current.Resources.MergedDictionaries[pic_index] = resourceDictionary_pic;

                                // Thread Safety
                                DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (DataCenter._CC_FanControl != null)
                                    {
                                        DataCenter._CC_FanControl._View_SamrtFAN.UpdateBallColor();
                                    }
                                }));
                            }

                            DataCenter.User_Scenario.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.User_Scenario.LoadStoryboard_Performance();
                                DataCenter.User_Scenario.LoadStoryboard_Balanced();
                                DataCenter.User_Scenario.LoadStoryboard_Silent();
                                DataCenter.User_Scenario.LoadStoryboard_User();
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (DataCenter._CC_Data != null)
                    {
                        // Any failure above, including a missing image dictionary, lands here
                        // after the error is logged.
                        DataCenter._CC_Data.Print("Transfer_StructData : " + ex.Message);
                    }

                    //To set a new source to the Grid.Resources.
                    ResourceDictionary ResourceDictionary = new ResourceDictionary();
                    // Values outside 1 to 4 match no case, so a dictionary with no Source is
                    // added.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            ResourceDictionary.Source = new Uri(
                                string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 2:
                            ResourceDictionary.Source = new Uri(
                                string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 3:
                            ResourceDictionary.Source = new Uri(
                                string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_Gaming.xaml"), UriKind.RelativeOrAbsolute);
                            break;

                        case 4:
                            ResourceDictionary.Source = new Uri(
                                string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Resources/Img/EVA_CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }

                    // Added rather than replaced, so it goes to the end of the merge order; an
                    // older image dictionary, if present, stays ahead of it.
                    Application.Current.Resources.MergedDictionaries.Add(ResourceDictionary);
                }
            }
        }

        /// <summary>
        /// Dispatches one incoming packet through an else-if chain that compares its leading bytes
        /// with DataCenter command arrays. Basic, DCv2 and most other commands match 8 bytes,
        /// hotkey commands match 2, and Set_Scenario matches 1. Earlier branches win, so a packet
        /// matched by an 8-byte test never reaches the shorter prefix tests below it. Exceptions
        /// from any branch are logged by the outer catch.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] Buffer = new byte[0];

            try
            {
                if (SourceData != null)
                {
                    #region <<< Basic Command >>>
                    // Show marks the window visible and starts the timer thread on
                    // CTimerUpdate.FunTimer only when none is recorded.
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Show");
                        }

                        DataCenter.DCv2_WindowStatus = true;

                        if (DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Hide");
                        }

                        DataCenter.DCv2_WindowStatus = false;

                        // Hide aborts the timer thread only while it is still running, then clears
                        // the field so the next Show starts a new one.
                        if ((DataCenter.Thread_Timer != null) && (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped))
                        {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = null;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : S3S4");
                        }

                        // The timer thread is restarted: aborted if running, then the current
                        // thread waits one second before a new one is started.
                        if ((DataCenter.Thread_Timer != null) && (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped))
                        {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = null;
                        }

                        Thread.CurrentThread.Join(1000);
                        if (DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Control_AI_Cooling, 0, 8) == 0)
                    {
                        // ControlGPUSyncFan is true only when the Control value equals 1; a
                        // missing value turns it off.
                        if (C_Registry.IsKeyNameExist(@"Setting\GPU Sync Fan", "Control"))
                        {
                            DataCenter.ControlGPUSyncFan = (C_Registry.GetKeyIntValue(@"Setting\GPU Sync Fan", "Control") == 1);
                        }
                        else
                        {
                            DataCenter.ControlGPUSyncFan = false;
                        }
                    }
                    #endregion

                    #region <<< Hotkey_FnF5 Command >>>
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetExtremeMode, 0, 2) == 0)
                    {
                        // The hotkey command is forwarded unchanged under ComponentID first. The
                        // checkboxes are then set so that Performance_Mode is the only one left
                        // checked.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : SetExtremeMode");
                        }

                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetExtremeMode);
                        if (DataCenter.User_Scenario != null)
                        {
                            // bMode_IsCheck is true only while these IsChecked writes run. WPF
                            // raises Checked and Unchecked synchronously, so any handler reading
                            // the flag sees it set during them.
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Performance_Mode.IsChecked = true;
                            foreach (CheckBox chk_UserScenario in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (chk_UserScenario.Name != DataCenter.User_Scenario.Performance_Mode.Name)
                                {
                                    chk_UserScenario.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetBalancedMode, 0, 2) == 0)
                    {
                        // Same pattern as the extreme-mode command, leaving only Balanced_Mode
                        // checked.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : SetBalancedMode");
                        }

                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetBalancedMode);
                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Balanced_Mode.IsChecked = true;
                            foreach (CheckBox chk_UserScenario in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (chk_UserScenario.Name != DataCenter.User_Scenario.Balanced_Mode.Name)
                                {
                                    chk_UserScenario.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetSlientMode, 0, 2) == 0)
                    {
                        // Same pattern, leaving only Silent_Mode checked.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : SetSlientMode");
                        }

                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetSlientMode);
                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.Silent_Mode.IsChecked = true;
                            foreach (CheckBox chk_UserScenario in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (chk_UserScenario.Name != DataCenter.User_Scenario.Silent_Mode.Name)
                                {
                                    chk_UserScenario.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetUserMode, 0, 2) == 0)
                    {
                        // Same pattern, leaving only User_Mode checked.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : SetUserMode");
                        }

                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);
                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.bMode_IsCheck = true;
                            DataCenter.User_Scenario.User_Mode.IsChecked = true;
                            foreach (CheckBox chk_UserScenario in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                if (chk_UserScenario.Name != DataCenter.User_Scenario.User_Mode.Name)
                                {
                                    chk_UserScenario.IsChecked = false;
                                }
                            }
                            DataCenter.bMode_IsCheck = false;
                        }
                    }
                    else if(C_API.CompareBytes(SourceData, DataCenter.CMD_SetCancelMode, 0, 2) == 0)
                    {
                        // Cancel is only logged here; the Set_Scenario "-1" path sends
                        // CMD_SetCancelMode itself.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : SetCancelMode");
                        }
                    }
                    #endregion

                    #region <<< MainUI Command >>>
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Get_Scenario, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Get_Scenario");
                        }

                        // With neither board nor graphics card supported, the header-only command
                        // is echoed to MainUI and null is returned, the only path that does not
                        // return an empty array.
                        if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
                        {
                            // To send the command to MainUI
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Get_Scenario);
                            return null;
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            // Each checkbox's content is followed by a semicolon. Example:
                            // contents "A", "B" and "C" give "A;B;C;", six bytes, so the command
                            // grows to 14 bytes.
                            string sData = "";
                            foreach (CheckBox chk_Scenario_Mode in DataCenter.User_Scenario.List_UserScenario_Mode)
                            {
                                sData += chk_Scenario_Mode.Content.ToString() + ";";
                            }

                            Buffer = System.Text.Encoding.UTF8.GetBytes(sData);
                            // Resizing to exactly 8 plus the payload keeps the 8-byte header and
                            // drops any payload left from an earlier call.
                            Array.Resize(ref DataCenter.CMD_Get_Scenario, 8 + Buffer.Length);
                            Array.Copy(Buffer, 0, DataCenter.CMD_Get_Scenario, 8, Buffer.Length);

                            // To send the command to MainUI
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Get_Scenario);
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Scenario, 0, 1) == 0)
                    {
                        // Matches on the first byte only. Everything after that byte is UTF-8
                        // text: "-1" cancels the mode, and any other value is read as an index
                        // into List_UserScenario_Mode.
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Set_Scenario");
                        }

                        // A one-byte packet gives an empty string, which fails Convert.ToInt32 in
                        // the else branch; that error is logged by the outer catch.
                        byte[] fvalue = new byte[SourceData.Length - 1];
                        Array.Copy(SourceData, 1, fvalue, 0, fvalue.Length);

                        string str_data = System.Text.Encoding.UTF8.GetString(fvalue);

                        // Sends the cancel command, shows the reminder and restart texts, then
                        // starts a wait of about five seconds that blanks them unless a new
                        // selection arrives first.
                        if (str_data == "-1")
                        {

                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                            DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                            DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                            try
                            {
                                DataCenter.LoopCheck = true;
                                try
                                {
                                    DataCenter.cts = new CancellationTokenSource();
                                    // TaskDelayTest is async void, so the call returns here at its
                                    // first await. Exceptions it raises after that point do not
                                    // reach these catch blocks.
                                    TaskDelayTest(DataCenter.cts.Token);
                                }
                                catch (TaskCanceledException ex)
                                {
                                    Console.WriteLine(ex.Message);
                                }
                                finally
                                {
                                    DataCenter.cts.Dispose();
                                    DataCenter.cts = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message.ToString(DataCenter.TheCulture));
                            }
                        }
                        else
                        {
                            // Any numeric selection clears LoopCheck first. A running
                            // TaskDelayTest then ends within about a second without blanking the
                            // texts.
                            DataCenter.LoopCheck = false;
                            if (DataCenter.User_Scenario != null)
                            {
                                // Example: text "2" selects the third checkbox. A value outside
                                // the list throws and is logged by the outer catch.
                                string Cmb_item = DataCenter.User_Scenario.List_UserScenario_Mode[Convert.ToInt32(str_data)].Content.ToString();
                                DataCenter.User_Scenario.Chk_UserSelect_Mode = DataCenter.User_Scenario.List_UserScenario_Mode[Convert.ToInt32(str_data)];

                                // When OCStatus is set and the chosen mode's name contains neither
                                // "User" nor "Creator", the box is not checked. Instead MainUI
                                // receives CMD_Disabled_combo_Scenario and a pop-up shows Cancel
                                // and Yes with OK hidden, the DisableGameBoost border and the
                                // restart image.
                                if (DataCenter.OCStatus && !DataCenter.User_Scenario.Chk_UserSelect_Mode.Name.Contains("User") && !DataCenter.User_Scenario.Chk_UserSelect_Mode.Name.Contains("Creator"))
                                {
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Disabled_combo_Scenario);

                                    DataCenter.User_Scenario.button_Cancel.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.button_OK.Visibility = Visibility.Hidden;
                                    DataCenter.User_Scenario.button_Yes.Visibility = Visibility.Visible;

                                    DataCenter.User_Scenario.border_DisableGameBoost.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.border_Warning.Visibility = Visibility.Hidden;

                                    DataCenter.User_Scenario.Grid_PopMessage.Visibility = Visibility.Visible;
                                    DataCenter.User_Scenario.image_png.Source = DataCenter.User_Scenario.TryFindResource("PNG_pop_restart") as ImageSource;
                                }
                                else
                                {
                                    DataCenter.User_Scenario.Chk_UserSelect_Mode.IsChecked = true;
                                }
                            }
                        }
                    }
                    #endregion

                    #region <<< DCv2 Command >>>
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Performance_On, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Performance_On");
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            // Acts only when Performance_Mode is not already the selected mode. A
                            // null selection or a missing Performance_Mode box (FindIndex returns
                            // -1) throws and is logged by the outer catch.
                            if (DataCenter.User_Scenario.Chk_UserSelect_Mode.Name != "Performance_Mode")
                            {
                                int cmd_index = DataCenter.User_Scenario.List_UserScenario_Mode.FindIndex(x => x.Name == "Performance_Mode");
                                CheckBox performance_on_mode = DataCenter.User_Scenario.List_UserScenario_Mode[cmd_index];
                                performance_on_mode.IsChecked = true;
                                DataCenter.User_Scenario.Chk_UserSelect_Mode = performance_on_mode;
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Set_Silent_On, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Silent_On");
                        }

                        if (DataCenter.User_Scenario != null)
                        {
                            // Same handling as Performance_On, for Silent_Mode.
                            if (DataCenter.User_Scenario.Chk_UserSelect_Mode.Name != "Silent_Mode")
                            {
                                int cmd_index = DataCenter.User_Scenario.List_UserScenario_Mode.FindIndex(x => x.Name == "Silent_Mode");
                                CheckBox performance_on_mode = DataCenter.User_Scenario.List_UserScenario_Mode[cmd_index];
                                performance_on_mode.IsChecked = true;
                                DataCenter.User_Scenario.Chk_UserSelect_Mode = performance_on_mode;
                            }
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Checked, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Checked");
                        }

                        // The expand state is recorded even without a control. Both grids move
                        // together: left margin -206 when expanded and -606 when collapsed, 400
                        // pixels apart.
                        DataCenter.DCv2_CheckBox_ExpandSwitch_CheckStatus = true;

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Margin = new Thickness(-206D, -250D, 0D, 0D);
                            DataCenter.User_Scenario.Grid_Wait.Margin = new Thickness(-206D, -250D, 0D, 0D);
                        }

                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CheckBox_ExpandSwitch_Unchecked, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Unchecked");
                        }

                        DataCenter.DCv2_CheckBox_ExpandSwitch_CheckStatus = false;

                        if (DataCenter.User_Scenario != null)
                        {
                            DataCenter.User_Scenario.Grid_UC_Profile_Setting.Margin = new Thickness(-606D, -250D, 0D, 0D);
                            DataCenter.User_Scenario.Grid_Wait.Margin = new Thickness(-606D, -250D, 0D, 0D);
                        }
                    }
                    #endregion

                    #region <<< Others Command >>>
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Show_UserScenario, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Show_UserScenario");
                        }

                        // The reply to "Gaming Mode" ends in 0x01 when ShowUC is true and 0x02
                        // otherwise; the leading bytes are fixed.
                        DataCenter.Transfer_ToUI("Gaming Mode", new byte[] { 0x07, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x06, 0x00, Convert.ToByte(DataCenter.ShowUC ? 0x01 : 0x02) });
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                        {
                            DataCenter._CC_Data.Print("UC Get Command : Language");
                        }

                        // Bytes after the 8-byte header hold the LCID, read from the first four in
                        // the machine's byte order. Example on a little-endian machine: 09 04 00
                        // 00 gives 1033 and loads MultiLang/1033.xaml.
                        byte[] bLCID = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, bLCID, 0, bLCID.Length);

                        // This runs before the inner try, so a payload shorter than four bytes
                        // throws to the outer catch and skips the DisplayName refresh below.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(bLCID, 0);
                        //====================================================================//
                        //To set a new source to the Grid.Resources.
                        try
                        {
                            //------------------------------------------------------------------//
                            //Replace

                            int NewSourceIndex = -1;
                            // First throws when no language dictionary is merged. The inner catch
                            // then leaves the languages unchanged, but DisplayName below still
                            // runs.
                            NewSourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                                        Application.Current.Resources.MergedDictionaries.First
                                        (
                                            X => X.Source != null &&
                                            X.Source.ToString().Contains("pack://application:,,,/UC_User Scenario;Component/MultiLang/")
                                        )
                                        );

                            if (NewSourceIndex != -1)
                            {
                                ResourceDictionary UC_ResourceDictionary = new ResourceDictionary();
                                UC_ResourceDictionary.Source = new Uri(
                                    string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);

                                Application.Current.Resources.MergedDictionaries[NewSourceIndex] = UC_ResourceDictionary;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message.ToString(DataCenter.TheCulture));
                        }
                        //====================================================================//
                        // DisplayName is refreshed after the language dictionary is swapped, so
                        // the title picks up the new language resource.
                        DisplayName();
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The full packet is forwarded before parsing, so a malformed version
                        // string is still forwarded and only its parse error is logged by the
                        // outer catch.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);

                        byte[] tmpValue = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, tmpValue, 0, tmpValue.Length);
                        DataCenter.sUWP_Version = Version.Parse(System.Text.Encoding.UTF8.GetString(tmpValue));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                if (DataCenter._CC_Data != null)
                {
                    DataCenter._CC_Data.Print(ex.Message);
                }
            }

            return new byte[0];
        }

        /// <summary>
        /// Gives both contents fresh TranslateTransforms and slides each on X from minus the pop-up
        /// canvas width to 0. Example: a width of 400 animates from -400 to 0 over half a second.
        /// </summary>
        private void BeginAnimateContentReplacement_BackToOriginal(ContentControl _uc_profile_setting, ContentControl _pop_content)
        {
            TranslateTransform _translateTransform2 = new TranslateTransform();
            TranslateTransform _translateTransform = new TranslateTransform();

            _uc_profile_setting.RenderTransform = _translateTransform;
            _pop_content.RenderTransform = _translateTransform2;

            _translateTransform.BeginAnimation(TranslateTransform.XProperty,
                                CreateAnimation((-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), 0));

            _translateTransform2.BeginAnimation(TranslateTransform.XProperty,
                                CreateAnimation((-DataCenter.User_Scenario.Canvas_PopContent.ActualWidth), 0));
        }

        /// <summary>
        /// Builds a half-second DoubleAnimation with a slight BackEase overshoot (amplitude 0.1) at
        /// the end. The optional handler is attached before Freeze, after which the timeline is
        /// read-only and can be shared.
        /// </summary>
        private System.Windows.Media.Animation.AnimationTimeline CreateAnimation(double from, double to, EventHandler whenDone = null)
        {

            var easingFunction = new System.Windows.Media.Animation.BackEase { Amplitude = 0.1, EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut };
            var duration = new Duration(TimeSpan.FromSeconds(.5));

            var animation = new System.Windows.Media.Animation.DoubleAnimation(from, to, duration) { EasingFunction = easingFunction };

            if (whenDone != null)
            {
                animation.Completed += whenDone;
            }

            animation.Freeze();
            return animation;
        }

        /// <summary>
        /// Stores the callback that every DataCenter.Transfer_ToUI call in Transfer_Command uses to
        /// reach other UIs such as "MainUI" and "Gaming Mode".
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Waits up to five one-second delays while LoopCheck stays true, checking the flag before
        /// each delay. Cancelling the token makes Task.Delay throw TaskCanceledException. If the
        /// flag is still set after the waits, the title and description texts are blanked;
        /// otherwise they are left as they are.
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
                        Console.WriteLine("BB");
                        break;
                    }
                }
                if (DataCenter.LoopCheck)
                {
                    // These texts belong to WPF elements; they are set directly, without going
                    // through the dispatcher.
                    DataCenter.User_Scenario.text_ModeTitle.Text = "";
                    DataCenter.User_Scenario.text_ModeDescription.Text = "";
                }
                Console.WriteLine("CC");
                // The outer while runs at most once: every pass resets LoopCheck and breaks.
                DataCenter.LoopCheck = false;
                break;
            }
        }
    }
}

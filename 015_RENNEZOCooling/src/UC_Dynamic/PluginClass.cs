/*
 * Acts as the host-facing plugin entry for the cooling panel. The host calls these IPlugin_UI
 * members, and each one reads or writes the static DataCenter state shared with the rest of the
 * component. MainEntry has to run first: it builds the AI_Cooling view and sets bSupportUI, which
 * gates theme switching in Transfer_StructData and gives MapToContent a view to attach.
 * Transfer_StructData and Transfer_Command swap merged resource dictionaries in
 * Application.Current.Resources by finding the entry whose pack URI lies under this assembly's
 * component folder and replacing it at the same index, then queue follow-up UI work on the
 * dispatcher. Transfer_Command also starts, stops and restarts the background timer thread, and
 * Release stops it and unloads every dictionary from this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// Holds no instance fields, so all state lives in DataCenter and persists between host calls.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned ID, which Transfer_Command later passes to C_Client.SendData
        /// when it forwards the version command.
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
        /// Refreshes index 0 from the current language dictionary on each call. When the resource
        /// is found, only element 0 is overwritten in place, so the array must already hold at
        /// least one element. Otherwise the whole array is replaced with a single fixed English
        /// title. Transfer_Command calls this again after a language switch.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_AC_AICooling") != null)
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_AC_AICooling"));
            else
                DataCenter.DisplayName = new[] { "GALLARIA AI Cooling" };
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Any name containing "Title" (ordinal, case-sensitive, e.g. "Page_Title") returns
        /// DisplayName[0] as last refreshed by DisplayName(), not a fresh lookup. Every other name
        /// is looked up in application resources, and an unknown name yields an empty string rather
        /// than null.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string sResource = "";
            if (ResourceName.Contains("Title") == true)
            {
                sResource = DataCenter.DisplayName[0];
            }
            else
            {
                if (Application.Current.TryFindResource(ResourceName) != null)
                    sResource = Convert.ToString(Application.Current.TryFindResource(ResourceName));
            }
            return sResource;
        }
        /// <summary>
        /// Loads the language resources, then searches the host's module list for an entry whose
        /// Component equals this component's name. Only the first matching entry is considered, and
        /// it counts only if its ID is positive. For example, a match with ID 0 leaves bFindModule
        /// false, and the method returns 0 without building the view.
        /// </summary>
        public int MainEntry()
        {
            int iResult = 901;
            Initialization.CreateMultiLang();
            bool bFindModule = false;
            foreach (Struct_ModuleInfo Info in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (Info.Component.Equals(DataCenter.ComponentName))
                {
                    bFindModule = (Info.ID > 0);
                    break;
                }
            }
            if (bFindModule)
            {
                // The view is created here and nowhere else in this class, so MapToContent and the
                // theme and language handlers rely on this branch having run.
                DataCenter.AI_Cooling = new RENNEZO_Cooling();
                iResult = DataCenter.AI_Cooling.MainEntry();
                DataCenter._CC_Data.Print("AI_Cooling.MainEntry end >> " + DateTime.Now.Ticks.ToString());
                DataCenter._CC_Data.Print("=================================================================================");
            }
            else
                iResult = 0;
            // Any positive result from the view's own MainEntry enables UI handling. A result of 0
            // or a negative code leaves Transfer_StructData doing nothing beyond storing
            // PlatformInfo.
            DataCenter.bSupportUI = iResult > 0;
            return iResult;
        }
        /// <summary>
        /// Attaches the shared view only for the "AI Cooling" feature, and only when both the board
        /// and graphics support flags are set.
        /// </summary>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            if (FeatureName == "AI Cooling" && DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                // A WPF element can have only one logical parent, so the view is first removed
                // from the Panel that held it before. Adding it while it is still parented would
                // throw. aOldParent is null when the view currently has no Panel parent.
                Panel aOldParent = DataCenter.AI_Cooling?.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.AI_Cooling);

                Grid_Content.Children.Add(DataCenter.AI_Cooling);
            }
        }
        /// <summary>
        /// Tears down in this order: log, unload dictionaries, stop the timer thread, log again,
        /// then clear the logger so later null-guarded prints are skipped.
        /// </summary>
        public void Release()
        {
            if (DataCenter._CC_Data != null)
                DataCenter._CC_Data.Print("AI_Cooling Release");
            // Matches are collected into a separate list before removal, because removing from
            // MergedDictionaries while enumerating it would invalidate the enumerator. The
            // substring test matches every dictionary under this assembly's component root,
            // including the theme and language dictionaries swapped in elsewhere.
            List<ResourceDictionary> Resource = new List<ResourceDictionary>();
            foreach (ResourceDictionary Item in Application.Current.Resources.MergedDictionaries)
            {
                if (Item.Source != null && Item.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/"))
                    Resource.Add(Item);
            }
            for (int i = 0; i < Resource.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(Resource[i]);
            }

            // Uses the same stop sequence as the Hide command in Transfer_Command.
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
            if (DataCenter._CC_Data != null)
                DataCenter._CC_Data.Print("AI_Cooling Release end");
            DataCenter._CC_Data = null;
        }
        /// <summary>
        /// Stores the latest platform snapshot unconditionally, but reacts to it only after
        /// MainEntry has enabled the UI.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
			
			if (DataCenter.bSupportUI)
            {
                try
                {
					// Logs and caches the Degree_Temperature value only when it changes. Repeated
					// snapshots with the same value do nothing here.
					if(DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
					{
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature.ToString());
						DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
					}
					
                    // UI_Platform selects the image theme dictionary: 1 loads Dark, 2 Light, 3
                    // EVA_Dark and 4 EVA_Light. Any other value leaves the current theme
                    // untouched. All four branches repeat the same steps and differ only in the
                    // file name.
                    if (DataCenter.PlatformInfo.UI_Platform == 1)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        int iResourceIndex = -1;
                        // First returns the earliest dictionary whose source lies under the Img
                        // folder, and IndexOf turns it into a position. Replacing at that position
                        // keeps the new theme in the same slot, which preserves its lookup
                        // precedence relative to the other merged dictionaries.
                        iResourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.
                            First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iResourceIndex != -1)
                        {
                            ResourceDictionary Resource = new ResourceDictionary();
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            // Replacing a merged dictionary makes WPF re-resolve dynamic resource
                            // references, so elements bound that way pick up the new images.
                            Application.Current.Resources.MergedDictionaries[iResourceIndex] = Resource;
                            // Queues UpdateBallColor on the UI thread for the four fan views at
                            // indices 0 to 3, so they refresh after the new dictionary is in
                            // place. Any exception inside is only logged.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (DataCenter._CC_Data != null)
                                        DataCenter._CC_Data.Print("_View_GPU_SamrtFAN : " + ex.Message);
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    {
                        // Same in-place replacement as the branch above, loading Light.xaml.
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        int iResourceIndex = -1;
                        iResourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.
                            First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iResourceIndex != -1)
                        {
                            ResourceDictionary Resource = new ResourceDictionary();
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iResourceIndex] = Resource;
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (DataCenter._CC_Data != null)
                                        DataCenter._CC_Data.Print("_View_GPU_SamrtFAN : " + ex.Message);
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    {
                        // Same in-place replacement, loading EVA_Dark.xaml.
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        int iResourceIndex = -1;
                        iResourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.
                            First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iResourceIndex != -1)
                        {
                            ResourceDictionary Resource = new ResourceDictionary();
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iResourceIndex] = Resource;
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (DataCenter._CC_Data != null)
                                        DataCenter._CC_Data.Print("_View_GPU_SamrtFAN : " + ex.Message);
                                }
                            }));
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    {
                        // Same in-place replacement, loading EVA_Light.xaml.
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                        int iResourceIndex = -1;
                        iResourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.
                            First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iResourceIndex != -1)
                        {
                            ResourceDictionary Resource = new ResourceDictionary();
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iResourceIndex] = Resource;
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (DataCenter._CC_Data != null)
                                        DataCenter._CC_Data.Print("_View_GPU_SamrtFAN : " + ex.Message);
                                }
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached when any step above throws, including First finding no Img
                    // dictionary. Here the theme for the current UI_Platform is appended instead
                    // of replacing an existing entry. An appended merged dictionary takes
                    // precedence over earlier ones for the same keys.
                    if (DataCenter._CC_Data != null)
                        DataCenter._CC_Data.Print("Transfer_StructData : " + ex.Message);
                    ResourceDictionary Resource = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case 1:
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 2:
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 3:
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case 4:
                            Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }
                    Application.Current.Resources.MergedDictionaries.Add(Resource);
                }
            }
        }
        /// <summary>
        /// Dispatches a host command by its first 8 bytes, compared against the command headers
        /// held in DataCenter; a CompareBytes result of 0 counts as a match. Only the first
        /// matching header is acted on, and null input is ignored. Every path, including caught
        /// exceptions, returns an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] ByteData = null;
            byte[] JSON_Bytes = new byte[] { };
            try
            {
                if (SourceData != null)
                {
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("AI_Cooling Get Command : Show");
                        // Starting a thread only when the field is null keeps repeated Show
                        // commands from launching a second timer thread.
                        if (DataCenter.Thread_Timer == null)
                        {
                            DataCenter.Thread_Timer = new Thread(new ThreadStart(CTimerUpdate.FunTimer));
                            DataCenter.Thread_Timer.Start();
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("AI_Cooling Get Command : Hide");
                        // Hide stops the timer and clears the field, so the next Show can start a
                        // fresh thread.
                        if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                        {
                            DataCenter.Thread_Timer.Abort();
                            DataCenter.Thread_Timer = null;
                        }
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("AI_Cooling Get Command : S3S4");
                        // S3S4 restarts the timer: it stops the thread, blocks this thread for
                        // 1000 ms, then starts a new one. Joining the current thread can only end
                        // by timing out.
                        if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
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
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        if (DataCenter._CC_Data != null)
                            DataCenter._CC_Data.Print("AI_Cooling Get Command : Language");
                        // The payload after the 8-byte header carries the language ID. Its first
                        // four bytes are read as a UInt32 in machine byte order, so a 12-byte
                        // command carries exactly one ID. A command of 8 to 11 bytes makes
                        // ToUInt32 throw into the outer catch.
                        ByteData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ByteData, 0, ByteData.Length);
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(ByteData, 0);
                        try
                        {
                            int iResourceIndex = -1;
                            // The language dictionary is found by its MultiLang folder and swapped
                            // at the same index. For example, an ID of 1041 loads
                            // MultiLang/1041.xaml.
                            iResourceIndex = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.
                                First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/MultiLang/")));
                            if (iResourceIndex != -1)
                            {
                                ResourceDictionary Resource = new ResourceDictionary();
                                Resource.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[iResourceIndex] = Resource;
                                if (DataCenter.AI_Cooling != null)
                                {
                                    // Runs on the view's dispatcher because it rebuilds the view's
                                    // ComboBox, which must be modified on its owning thread.
                                    DataCenter.AI_Cooling.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Replaces the CC_Data instance; monitor bindings are
                                        // created only when board or graphics support is present.
                                        DataCenter._CC_Data = new CC_Data();
                                        if (DataCenter.SupportMB || DataCenter.SupportVGA)
                                            DataCenter._CC_Data.CreateMonitorBinding();

                                        string sKeyValue = C_Registry.GetKeyValue("Setting\\GPU Sync Fan", "Mode");
                                        // The three fan-mode entries are reloaded from the new
                                        // dictionary in a fixed order: performance, silence,
                                        // manual. Any code that reads the selected index depends
                                        // on that order.
                                        DataCenter.AI_Cooling.ComboBox_FanMode.Items.Clear();
                                        DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_PerformanceMode") as string);
                                        DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_SilenceMode") as string);
                                        DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_ManualMode") as string);
                                        // Writes the stored mode back through the registry
                                        // command. An empty or whitespace value defaults to
                                        // Silent; otherwise the existing value is resent
                                        // unchanged.
                                        if (string.IsNullOrWhiteSpace(sKeyValue))
                                        {
                                            JSON_Bytes = System.Text.Encoding.UTF8.GetBytes($@"Setting\GPU Sync Fan,Mode,Silent");
                                            // Array.Resize keeps the 8-byte header and makes room
                                            // for the comma-separated key path, value name and
                                            // data. For example, the 32-byte Silent payload makes
                                            // the command 40 bytes. The resized array replaces the
                                            // shared field, so its length always matches the
                                            // latest payload.
                                            Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                                            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                                            // Sent with 9999 as the target, unlike the version
                                            // forward below, which uses ComponentID.
                                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                                        }
                                        else
                                        {
                                            JSON_Bytes = System.Text.Encoding.UTF8.GetBytes($@"Setting\GPU Sync Fan,Mode,{sKeyValue}");
                                            Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                                            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                                            C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                                        }
                                    }));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter._CC_Data.Print(ex.Message.ToString());
                        }
                        // Refreshes DisplayName[0] after the language dictionary is swapped, so
                        // the title resource matches the new language.
                        DisplayName();
                    }
                    else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The command is first forwarded unchanged under this component's ID, and
                        // then its payload is parsed as a dotted version string. If Version.Parse
                        // rejects the string, it throws into the outer catch after the forward has
                        // already gone out.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);
                        ByteData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, ByteData, 0, ByteData.Length);
                        DataCenter.sUWP_Version = Version.Parse(System.Text.Encoding.UTF8.GetString(ByteData));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any command are logged only when a logger exists; the caller still
                // receives an empty array.
                if (DataCenter._CC_Data != null)
                    DataCenter._CC_Data.Print(ex.Message);
            }
            return new byte[] { };
        }
        /// <summary>
        /// Stores the host's feedback callback in DataCenter; this class never invokes it itself.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}

/*
 * Implements the plugin interfaces for the cooling component. MainEntry checks for support,
 * MapToContent attaches the main control, Transfer_StructData applies platform style settings,
 * Transfer_Command handles byte commands, and the explicit wizard methods run profile actions.
 * Every member reads or writes static DataCenter members, so all instances of PluginClass share
 * the same support flags, controls, timer thread and callbacks. MainEntry sets bSupportUI, the
 * support flags and the main control, and MapToContent, the theme swap and the show and hide
 * commands all depend on them, so it has to run first. Release removes this component's resources,
 * stops the timer thread and drops the control references.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// The class declares no fields of its own; all state goes through DataCenter. The four wizard
    /// methods at the end are explicit implementations, so they can be reached only through an
    /// IPlugin_UI_CoolingWizard reference.
    /// </summary>
    public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
    {
        /// <summary>
        /// The stored ID becomes the send target for the fan-mode registry command and for
        /// forwarding the version command in Transfer_Command.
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
        /// When the T_AC_AICooling resource exists, only element 0 of the existing array is
        /// overwritten, so DataCenter.DisplayName must already hold at least one element. When the
        /// resource is missing, the whole array is replaced with a one-element fallback.
        /// </summary>
        public string[] DisplayName()
        {
            if (Application.Current.TryFindResource("T_AC_AICooling") != null)
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_AC_AICooling"));
            else
                DataCenter.DisplayName = new string[] { "GALLARIA AI Cooling" };

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Any key that contains "Title" anywhere (a case-sensitive match) returns the cached
        /// display name instead of a resource lookup, so DisplayName should run first for that text
        /// to be localized. Other keys return the resource converted to a string, or an empty
        /// string when the key is not found.
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string sResource = "";

            if (ResourceName.Contains("Title"))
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
        /// Decides whether the component is shown and returns a status code, where a positive value
        /// marks the page as supported. It reads registry settings, asks for a one-byte capability
        /// answer and then takes either the newer or the older start-up path based on that answer.
        /// </summary>
        public int MainEntry()
        {
            int Connect_Status_Code = 901; //Not Support
            // This runs before the module lookup, so the language resources are set up even on the
            // paths that return 0.
            Initialization.CreateMultiLang();
            bool bGetModuleInfo = false;

            // Only the first module entry whose Component equals ComponentName counts. If that
            // entry has an ID of 0 or below, or no entry matches, bGetModuleInfo stays false and
            // the method returns 0.
            foreach (Struct_ModuleInfo Get in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (Get.Component.Equals(DataCenter.ComponentName))
                {
                    bGetModuleInfo = Get.ID > 0;
                    break;
                }
            }

            if (bGetModuleInfo)
            {
                // The main control is created before any capability check, so
                // DataCenter.AI_Cooling is non-null from here on, even when the check below
                // returns 0.
                DataCenter.AI_Cooling = new RENNEZO_Cooling_Main();
                // A blank or missing value leaves sSDK_Version unassigned here. The language
                // command reads its Minor and Build later to choose a registry-write route.
                string SDKVersionReg = C_Registry.GetKeyValue(@"Component\SDK", "Version");

                if (!string.IsNullOrWhiteSpace(SDKVersionReg))
                    DataCenter.sSDK_Version = new Version(SDKVersionReg);

                // Negative counts are clamped: a stored -1 becomes 0, while 3 stays 3.
                int FAC = C_Registry.GetKeyIntValue(@"Component\AI Cooling", "FirstInstall");
                DataCenter.iInstllCount = FAC > 0 ? FAC : 0;

                // Wizard mode is inferred from a non-blank version value under the Cooling Wizard
                // key. That flag decides which controls the theme, timer and language paths
                // update.
                DataCenter.bCoolingWizard = !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version"));

                // Byte 0 of the answer is read as flags. Any non-zero value enables the newer
                // command path, bit 0 sets SupportMB, and any value above 1 sets SupportVGA. For
                // example, 3 sets both, 1 sets only SupportMB and 2 sets only SupportVGA. A null
                // answer leaves all three flags at their previous values.
                byte[] btCmd_MBVGASupport = C_Client.SendData(9999, DataCenter.CMD_CheckMB_VGASupport);
                if (btCmd_MBVGASupport != null)
                {
                    DataCenter.IsSupportNewCMD = btCmd_MBVGASupport[0] > 0;
                    DataCenter.SupportMB = (btCmd_MBVGASupport[0] & 0x1) == 0x1;
                    DataCenter.SupportVGA = btCmd_MBVGASupport[0] > 0x1;
                }

                // The newer path needs both flags. If either is missing it returns 0 at once, and
                // bSupportUI is set here because the early return skips the assignment at the end.
                if (DataCenter.IsSupportNewCMD)
                {
                    if (!DataCenter.SupportMB || !DataCenter.SupportVGA)
                    {
                        Connect_Status_Code = 0; //Close Page, Not Show Menu
                        DataCenter.bSupportUI = false;
                        return Connect_Status_Code;
                    }
                    else
                    {
                        // With both flags set, the status comes from CheckCoolingWizard, and the
                        // control's own MainEntry waits until the first MapToContent call.
                        Connect_Status_Code = DataCenter.AI_Cooling.CheckCoolingWizard();
                    }

                }
                else
                {
                    // The older path runs the control's MainEntry right away and returns its
                    // result. The two log lines mark when it finished with a tick count.
                    Connect_Status_Code = DataCenter.AI_Cooling.MainEntry();
                    DataCenter.Print("AI_Cooling.MainEntry end >> " + DateTime.Now.Ticks);
                    DataCenter.Print("=================================================================================");
                }
            }
            else
                Connect_Status_Code = 0; //Close Page, Not Show Menu

            // Any positive status marks the UI as supported. MapToContent and Transfer_StructData
            // check this flag before they touch the controls.
            DataCenter.bSupportUI = Connect_Status_Code > 0;
            return Connect_Status_Code;
        }

        /// <summary>
        /// Puts the main control into the grid supplied by the caller. The first call after a
        /// supported MainEntry sets bEnter, and on the newer command path it also runs the
        /// control's MainEntry, so that setup happens once, when the page is first mapped. Later
        /// calls skip the block.
        /// </summary>
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            if (!DataCenter.bEnter && DataCenter.bSupportUI)
            {
                DataCenter.bEnter = true;

                if (DataCenter.IsSupportNewCMD)
                {
                    DataCenter.AI_Cooling.MainEntry();
                    DataCenter.Print("AI_Cooling.MainEntry end >> " + DateTime.Now.Ticks);
                    DataCenter.Print("=================================================================================");
                }
            }

            // The control is attached only for the "AI Cooling" feature, and only when both
            // SupportMB and SupportVGA are set.
            if (FeatureName == "AI Cooling" && DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                // A WPF element can have only one parent, so the control is removed from its
                // previous Panel before it is added again. Without this step, the Add below would
                // throw the second time the page is mapped.
                Panel aOldParent = DataCenter.AI_Cooling?.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter.AI_Cooling);

                Grid_Content.Children.Add(DataCenter.AI_Cooling);
            }
        }

        /// <summary>
        /// Undoes the component's setup. It stops the watcher in wizard mode, removes this
        /// component's merged resource dictionaries, aborts the timer thread and then drops the
        /// control and data references.
        /// </summary>
        public void Release()
        {
            DataCenter.Print("AI_Cooling Release");

            if (DataCenter.bCoolingWizard)
            {
                C_WatcherHandler.StopWatcher("EnableEventWatcher");
            }

            // Matching dictionaries are collected first and removed afterwards, because removing
            // items from MergedDictionaries while enumerating it would invalidate the enumerator
            // and throw.
            List<ResourceDictionary> Component_MergedDictionaries = new List<ResourceDictionary>();
            foreach (ResourceDictionary Each in Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries without a Source are skipped, which avoids a null dereference and
                // leaves inline dictionaries in place.
                if (Each.Source != null)
                {
                    // The match is a substring test on the pack URI prefix of this component's
                    // assembly, so every dictionary loaded from that assembly is removed,
                    // including the image and language ones.
                    if (Each.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/"))
                        Component_MergedDictionaries.Add(Each);
                }
            }

            for (int i = 0; i < Component_MergedDictionaries.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(Component_MergedDictionaries[i]);
            }

            // The thread is aborted and its reference cleared only when it is not already stopped.
            // A thread that has already stopped keeps its reference.
            if (DataCenter.Thread_Timer != null)
            {
                if (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer.Abort();
                    DataCenter.Thread_Timer = null;
                }
            }

            DataCenter.Print("AI_Cooling Release end");

            // After this, the theme and language paths find these references null and skip their
            // control updates until MainEntry or RetCoolingPage creates the controls again.
            DataCenter._CC_Data = null;
            DataCenter._CoolingWizard_AI_Cooling = null;
            DataCenter.AI_Cooling = null;

        }
        /// <summary>
        /// Stores the platform info every time. When the UI is supported or the wizard page exists,
        /// it then logs changes to the temperature setting and swaps the image dictionary for the
        /// current UI style. Each style branch replaces the first merged dictionary whose source
        /// lies under this component's Resources/Img folder, keeping its position, and then queues
        /// a fan-ball colour refresh so the views redraw from the new dictionary.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;


            // The wizard page alone is enough to allow the swap, so a wizard-only session, where
            // bSupportUI may be false, still gets its theme.
            if (DataCenter.bSupportUI || DataCenter._CoolingWizard_AI_Cooling != null)
            {
                try
                {

                    // Only a change is logged and stored, so repeated calls with the same value
                    // stay quiet.
                    if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
                    {
                        DataCenter.Print("Degree_Temperature : " + DataCenter.PlatformInfo.Degree_Temperature);
                        DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
                    }

                    // Five dark-styled platform values share Dark.xaml. A UI_Platform value that
                    // matches none of the branches leaves the image dictionary unchanged.
                    if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.OriginalDark ||
                        DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.PELRAVEL ||
                        DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.Asrock ||
                        DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.Gigabyte ||
                        DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.BIOSTAR)
                    {

                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        // First throws when no merged dictionary matches, which jumps to the catch
                        // at the end. When one does match, IndexOf returns its position, so the
                        // replacement keeps the same place in the merge order and the same lookup
                        // precedence.
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            // string.Format with an empty argument array returns the brace-free
                            // text unchanged. Setting Source loads the XAML at once, so a failed
                            // load also lands in the catch.
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Dark.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            // Replacing an entry by index raises resource-change notifications, so
                            // DynamicResource references pick up brushes from the new file.
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            // In wizard mode only the single customize view is refreshed, and only
                            // once it exists.
                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    // BeginInvoke queues the refresh on the UI thread and returns
                                    // at once. An exception inside the queued work is logged there
                                    // and never reaches the catch around this method.
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                // Outside wizard mode, the refresh waits until the page has been
                                // entered and the main control exists.
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            // Views 0 to 3 are refreshed by index. If the array
                                            // holds fewer than four, the out-of-range exception is
                                            // caught and logged after the earlier views have
                                            // already been updated.
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.OriginalLight ||
                         DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.GeForce_RTX ||
                         DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.Radeon_RX ||
                         DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.ROG ||
                         DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.G_Shock ||
                         DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.CustomLight)
                    {

                        // Six light-styled platform values share Light.xaml. The steps below
                        // follow the dark branch exactly; only the file name differs.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Light.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            // The same wizard or non-wizard split as in the dark branch decides
                            // which views are recoloured.
                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.EVA_UnitAndNERV_Dark)
                    {

                        // Each remaining branch serves a single platform value with its own image
                        // file and repeats the replace-then-refresh sequence.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Dark.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();

                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.EVA_UnitAndNERV_Light)
                    {

                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        // The lookup here matches the same Img prefix, so whichever style file is
                        // currently merged is the one that gets replaced.
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/EVA_Light.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();

                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.HighContrast)
                    {

                        // HighContrast has its own dictionary, so its brushes are kept apart from
                        // the dark and light sets.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/HighContrast.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();

                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.MonsterHunter)
                    {

                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        // If the replaced dictionary came from the fallback catch, it is still
                        // matched here, because that catch also loads its files from an Img folder
                        // path.
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/MonsterHunter.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();

                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.STALKER2)
                    {

                        // The refresh queued below runs after this method returns, so it sees the
                        // newly swapped dictionary.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/STALKER2.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)UI_Platform.AiGP)
                    {


                        // The AiGP value loads an image file whose name differs from the enum
                        // member's name.
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        int iDictNum = -1;
                        iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/")));
                        if (iDictNum != -1)
                        {
                            ResourceDictionary ResGW = new ResourceDictionary();
                            ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Disney.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                            if (DataCenter.bCoolingWizard)
                            {
                                if (DataCenter._CW_Customize != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            DataCenter._CW_Customize._View_GPU_SamrtFAN.UpdateBallColor();

                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                            else
                            {
                                if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            for (int i = 0; i < 4; i++)
                                            {
                                                DataCenter.AI_Cooling._View_GPU_SamrtFAN[i].UpdateBallColor();
                                            }
                                        }
                                        catch (Exception E)
                                        {
                                            DataCenter.Print("_View_GPU_SamrtFAN : " + E.Message);
                                        }
                                    }));

                                }
                            }
                        }
                    }
                }
                catch (Exception E)
                {
                    // This is reached when no Img dictionary is merged yet, or when a load or
                    // lookup above fails. Instead of replacing an entry, it appends a new
                    // dictionary chosen by the same platform groups. A dictionary merged later
                    // takes precedence for keys that both define.
                    DataCenter.Print("Transfer_StructData : " + E.Message);
                    ResourceDictionary ReC = new ResourceDictionary();

                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (int)UI_Platform.OriginalDark:
                        case (int)UI_Platform.PELRAVEL:
                        case (int)UI_Platform.Asrock:
                        case (int)UI_Platform.Gigabyte:
                        case (int)UI_Platform.BIOSTAR:
                            // For the first five groups the fallback loads from the engine
                            // assembly's Img folder, while the last three load from this
                            // component's folder, so the files come from two different assemblies.
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Dark.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.OriginalLight:
                        case (int)UI_Platform.GeForce_RTX:
                        case (int)UI_Platform.Radeon_RX:
                        case (int)UI_Platform.ROG:
                        case (int)UI_Platform.G_Shock:
                        case (int)UI_Platform.CustomLight:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.EVA_UnitAndNERV_Dark:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Dark.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.EVA_UnitAndNERV_Light:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/EVA_Light.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.HighContrast:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/HighContrast.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.MonsterHunter:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/MonsterHunter.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.STALKER2:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/STALKER2.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)UI_Platform.AiGP:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/Resources/Img/Disney.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;

                        // Any platform value not listed falls back to the engine assembly's light
                        // file.
                        default:
                            ReC.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Engine;Component/Resources/Img/Light.xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                            break;

                    }

                    // Add appends rather than replaces, so each failed swap adds one more
                    // dictionary to the collection.
                    Application.Current.Resources.MergedDictionaries.Add(ReC);
                }
            }
        }

        /// <summary>
        /// Compares the command with the known command arrays in order, and the first match wins.
        /// The language and version branches read their payload from byte 8 onward. Every path,
        /// including a null input or a caught exception, returns an empty array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] JSON_Bytes = new byte[0];
            try
            {
                if (SourceData != null)
                {
                    // A release command runs the same teardown as Release.
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_ReleaseAllModule) == 0)
                    {
                        DataCenter.Print("API Release");
                        Release();
                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0) //Show
                    {
                        DataCenter.Print("AI_Cooling Get Command : Show");

                        // Show starts the timer thread only when no thread is referenced. In
                        // wizard mode it starts at once; outside it, a Show that arrives before
                        // the first MapToContent starts nothing.
                        if (DataCenter.bCoolingWizard)
                        {
                            if (DataCenter.Thread_Timer == null)
                            {
                                // The thread is a default foreground thread that runs
                                // CTimerUpdate.FunTimer.
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                        }
                        else
                        {
                            if (DataCenter.bEnter && DataCenter.Thread_Timer == null)
                            {
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                        }

                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0) //Hide
                    {
                        DataCenter.Print("AI_Cooling Get Command : Hide");

                        // Hide aborts a running timer thread and clears the reference so the next
                        // Show can start a new one. The same wizard and bEnter rules apply as for
                        // Show.
                        if (DataCenter.bCoolingWizard)
                        {
                            if (DataCenter.Thread_Timer != null)
                            {
                                if (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                                {
                                    DataCenter.Thread_Timer.Abort();
                                    DataCenter.Thread_Timer = null;
                                }
                            }
                        }
                        else
                        {
                            if (DataCenter.bEnter && DataCenter.Thread_Timer != null)
                            {
                                if (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                                {
                                    DataCenter.Thread_Timer.Abort();
                                    DataCenter.Thread_Timer = null;
                                }
                            }
                        }

                    }
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        // This command restarts the timer: it aborts the current thread, waits,
                        // then starts a fresh one.
                        DataCenter.Print("AI_Cooling Get Command : S3S4");

                        if (DataCenter.bCoolingWizard)
                        {
                            if (DataCenter.Thread_Timer != null)
                            {
                                if (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                                {
                                    DataCenter.Thread_Timer.Abort();
                                    DataCenter.Thread_Timer = null;
                                }
                            }

                            // Join on the current thread with a timeout cannot finish early, so
                            // this blocks the caller for about one second before the new timer
                            // starts.
                            Thread.CurrentThread.Join(1000);

                            if (DataCenter.Thread_Timer == null)
                            {
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                        }
                        else
                        {
                            if (DataCenter.bEnter && DataCenter.Thread_Timer != null)
                            {
                                if (DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
                                {
                                    DataCenter.Thread_Timer.Abort();
                                    DataCenter.Thread_Timer = null;
                                }
                            }

                            Thread.CurrentThread.Join(1000);

                            // Outside wizard mode the restart also needs bEnter, so a page that
                            // has not been entered gets no new timer.
                            if (DataCenter.bEnter && DataCenter.Thread_Timer == null)
                            {
                                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                                DataCenter.Thread_Timer.Start();
                            }
                        }

                    }
                    else
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        // Switches the component to a new display language.
                        DataCenter.Print("AI_Cooling Get Command : Language");

                        // A command shorter than eight bytes makes this allocation throw, and a
                        // payload under four bytes makes ToUInt32 throw. Both cases end in the
                        // outer catch before DisplayLCID changes.
                        byte[] C_Date = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, C_Date, 0, C_Date.Length);
                        // ToUInt32 reads the first four payload bytes in the machine's byte order.
                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(C_Date, 0);

                        try
                        {
                            int iDictNum = -1;
                            // Replaces this component's language dictionary in place; for example,
                            // an LCID of 1033 loads MultiLang/1033.xaml. If no language dictionary
                            // is merged, First throws and the inner catch logs it. That skips the
                            // control refresh, but the display name is still refreshed below.
                            iDictNum = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/RENNEZO Cooling;Component/MultiLang/")));
                            if (iDictNum != -1)
                            {
                                ResourceDictionary ResGW = new ResourceDictionary();
                                ResGW.Source = new Uri(string.Format("pack://application:,,,/RENNEZO Cooling;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", new object[] { }), UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[iDictNum] = ResGW;

                                if (DataCenter.bCoolingWizard)
                                {
                                    if (DataCenter._CoolingWizard_AI_Cooling != null)
                                    {

                                        // The work goes through the wizard page's dispatcher, so
                                        // it runs on the UI thread after the new language
                                        // resources are in place.
                                        DataCenter._CoolingWizard_AI_Cooling.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // A new CC_Data replaces the old one, and its monitor
                                            // binding is created only when at least one of the two
                                            // support flags is set.
                                            DataCenter._CC_Data = new CC_Data();
                                            if (DataCenter.SupportMB || DataCenter.SupportVGA)
                                                DataCenter._CC_Data.CreateMonitorBinding();

                                            // When no fan mode is stored yet, a default is
                                            // written. The 11-byte UTF-8 payload "Mode,Silent"
                                            // goes after the 8-byte header, so the command array
                                            // is resized to 19 bytes. Array.Resize keeps the
                                            // existing header bytes and replaces the shared array
                                            // reference.
                                            string sM = C_Registry.GetKeyValue("Setting\\GPU Sync Fan", "Mode");
                                            if (string.IsNullOrWhiteSpace(sM))
                                            {
                                                JSON_Bytes = Encoding.UTF8.GetBytes("Mode,Silent");
                                                Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Reg, 8 + JSON_Bytes.Length);
                                                Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Reg, 8, JSON_Bytes.Length);
                                                // The command is sent to this component's ID.
                                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Reg);
                                            }
                                        }));

                                    }
                                }
                                else
                                {
                                    // Outside wizard mode, the page must have been entered and the
                                    // main control must exist.
                                    if (DataCenter.bEnter && DataCenter.AI_Cooling != null)
                                    {
                                        DataCenter.AI_Cooling.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DataCenter._CC_Data = new CC_Data();
                                            if (DataCenter.SupportMB || DataCenter.SupportVGA)
                                                DataCenter._CC_Data.CreateMonitorBinding();

                                            string sM = C_Registry.GetKeyValue("Setting\\GPU Sync Fan", "Mode");
                                            // The combo box items are rebuilt after the dictionary
                                            // swap, so TryFindResource returns text in the new
                                            // language. The three items are always added in the
                                            // same order: performance, silence, manual.
                                            DataCenter.AI_Cooling.ComboBox_FanMode.Items.Clear();
                                            DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_PerformanceMode") as string);
                                            DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_SilenceMode") as string);
                                            DataCenter.AI_Cooling.ComboBox_FanMode.Items.Add(DataCenter.AI_Cooling.TryFindResource("T_AC_ManualMode") as string);

                                            if (string.IsNullOrWhiteSpace(sM))
                                            {
                                                // The default mode is written by one of two
                                                // commands, chosen by the SDK version read in
                                                // MainEntry. A Minor above 2023, or a Minor of 2023
                                                // with Build 414 or more, uses the component command
                                                // sent to ComponentID. Anything older uses the
                                                // generic registry command sent to target 9999; for
                                                // example, Minor 2023 with Build 413 takes that
                                                // older route.
                                                if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                                                {
                                                    JSON_Bytes = Encoding.UTF8.GetBytes("Mode,Silent");
                                                    Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Reg, 8 + JSON_Bytes.Length);
                                                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Reg, 8, JSON_Bytes.Length);
                                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Reg);
                                                }
                                                else
                                                {
                                                    // This payload names the key path, the value name
                                                    // and the value. It is 32 bytes long, so the command
                                                    // array grows to 40 bytes.
                                                    JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan,Mode,Silent");
                                                    Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                                                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                                                    C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                                                }
                                            }
                                        }));

                                    }
                                }
                            }
                        }
                        catch (Exception E)
                        {
                            DataCenter.Print(E.Message.ToString());
                        }
                        // Refreshes DisplayName[0] after the language dictionary is swapped, so
                        // the name is looked up in the new language.
                        DisplayName();
                    }
                    else
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        // The whole command, header included, is forwarded before parsing, so the
                        // forward still happens when the payload is not a valid version string. A
                        // parse failure is logged by the outer catch, and sUWP_Version keeps its
                        // previous value.
                        C_Client.SendData(DataCenter.ComponentID, SourceData);
                        byte[] C_Date = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, C_Date, 0, C_Date.Length);
                        DataCenter.sUWP_Version = Version.Parse(Encoding.UTF8.GetString(C_Date));
                    }
                }
            }
            catch (Exception E) { DataCenter.Print(E.Message); }

            return new byte[0];
        }

        /// <summary>
        /// Stores the callback in DataCenter; nothing in this class calls it.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Stores the wizard callback and returns the same delegate. Every profile action below
        /// reports its mask and alert state through it, so it must be set before they run.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToModule = FeedBackHandler;
            return DataCenter.Transfer_ToModule;
        }

        /// <summary>
        /// Handles wizard requests by name. The four actions that change state share one pattern:
        /// skip if bLockEven is set, show a loading mask, wait on a thread-pool task, then do the
        /// UI work through the application dispatcher and dismiss the mask. Those actions and
        /// unknown names return "OK"; only ExportProfile and SupportStatus return data.
        /// </summary>
        object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
        {
            switch (HandlerName)
            {
                case "ChangeProfile":
                    // While bLockEven is set, the request falls through to the "OK" return without
                    // doing anything.
                    if (DataCenter.bLockEven)
                        break;

                    DataCenter.bLockEven = true;
                    // The index is stored even when no wizard page exists. Convert.ToInt32 accepts
                    // numeric values and numeric strings.
                    DataCenter.iCurIndex = Convert.ToInt32(HandlerData);
                    if (DataCenter._CoolingWizard_AI_Cooling != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Factory.StartNew(() =>
                        {
                            // 250 one-millisecond sleeps give at least 250 ms of delay, often more
                            // because each Sleep is rounded up to the system timer resolution. The
                            // UI thread stays free during the wait, so it can draw the mask before
                            // the queued work starts.
                            for (int i = 0; i < 250; i++)
                                Thread.Sleep(1);

                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Parsing, refreshing the UI and applying run in that order on the
                                // UI thread, and the mask is dismissed only after all three have
                                // finished.
                                C_Json.Parse_SycFANData();
                                DataCenter._CoolingWizard_AI_Cooling.UpdateUI();
                                DataCenter._CoolingWizard_AI_Cooling.Apply();
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;

                case "ImportProfile":
                    if (DataCenter.bLockEven)
                        break;

                    DataCenter.bLockEven = true;
                    // Convert.ToString turns a null HandlerData into an empty string, which the
                    // check below treats as nothing to import.
                    string ImportData = Convert.ToString(HandlerData);
                    if (DataCenter._CoolingWizard_AI_Cooling != null && !string.IsNullOrEmpty(ImportData))
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Factory.StartNew(() =>
                        {
                            for (int i = 0; i < 250; i++) Thread.Sleep(1);
                            // The import itself runs on the thread-pool task; only the page
                            // refresh and the checks go through the dispatcher.
                            C_Json.InPut_Profile(ImportData);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter._CoolingWizard_AI_Cooling.UpdateUI();
                                Boolean bSaveStatus = false;
                                Boolean bIndividualSaveStatus = false;
                                // Both CheckProfile calls run. The alert payload is the component
                                // name, a semicolon, then 1 if either call returns true and 0
                                // otherwise; for example, true and false give "name;1".
                                bSaveStatus = C_Json.CheckProfile(true);
                                bIndividualSaveStatus = C_Json.CheckProfile(false);
                                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", String.Format("{0};{1}", DataCenter.ComponentName, (bSaveStatus || bIndividualSaveStatus ? 1 : 0)));
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;

                case "ExportProfile":
                    // Export returns the profile string directly, with no lock, mask or delay.
                    return C_Json.Onput_Profile();

                case "DefaultProfile":
                    if (DataCenter.bLockEven)
                        break;

                    DataCenter.bLockEven = true;
                    if (DataCenter._CoolingWizard_AI_Cooling != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Factory.StartNew(() =>
                        {
                            for (int i = 0; i < 250; i++)
                                Thread.Sleep(1);

                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // After Default, only CheckProfile(true) sets the alert flag,
                                // whereas import also checks CheckProfile(false).
                                DataCenter._CoolingWizard_AI_Cooling.Default();
                                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", String.Format("{0};{1}", DataCenter.ComponentName, (C_Json.CheckProfile(true) ? 1 : 0)));
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));

                        });

                    }
                    DataCenter.bLockEven = false;
                    break;

                case "ApplyProfile":
                    if (DataCenter.bLockEven)
                        break;

                    DataCenter.bLockEven = true;
                    if (DataCenter._CoolingWizard_AI_Cooling != null)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Show", DataCenter.ComponentName);
                        Task.Factory.StartNew(() =>
                        {
                            for (int i = 0; i < 250; i++)
                                Thread.Sleep(1);

                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // ApplyAndSave sends no alert; only the mask is dismissed
                                // afterwards.
                                DataCenter._CoolingWizard_AI_Cooling.ApplyAndSave();
                                DataCenter.Transfer_ToModule("Cooling Wizard", "Mask_Loading_Dismiss", DataCenter.ComponentName);
                            }));
                        });
                    }
                    DataCenter.bLockEven = false;
                    break;

                case "SupportStatus":
                    // The wizard page must exist here; if none has been created, this dereference
                    // throws to the caller.
                    return DataCenter._CoolingWizard_AI_Cooling._PanelInfo;

            }
            return "OK";
        }

        /// <summary>
        /// When both support flags are set, each call builds a new wizard page, replaces the stored
        /// one and runs its MainEntry before returning it. Otherwise it returns whatever page is
        /// already stored, which is null until a supported call creates one, and again after
        /// Release clears it.
        /// </summary>
        UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
        {
            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                if (DataCenter._CoolingWizard_AI_Cooling != null)
                    DataCenter._CoolingWizard_AI_Cooling = null;

                DataCenter._CoolingWizard_AI_Cooling = new UC_CoolingWizard_AI_Cooling();
                DataCenter._CoolingWizard_AI_Cooling.MainEntry();
            }

            return DataCenter._CoolingWizard_AI_Cooling;
        }

        void IPlugin_UI_CoolingWizard.IntegratedContent(String ComponentName, Int32 iIndex, UserControl CanvasContent)
        {

        }
    }
}

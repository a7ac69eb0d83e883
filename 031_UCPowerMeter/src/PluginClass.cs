/*
 * Acts as the host-facing plugin for the power meter view, with all state kept in static
 * DataCenter fields. MainEntry decides support from the platform module list and an EX_Support
 * check, and builds the main control only when supported. MapToContent runs that control's own
 * MainEntry once and places the control in the host grid. Transfer_StructData swaps the image
 * theme dictionary to match the platform style. Transfer_Command starts or stops the UI update
 * thread and swaps the language dictionary. Release removes this component's resource dictionaries
 * and stops the thread.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using CommandHandler = CS_CommonAPI.CommandHandler;

namespace UC_Power_Meter
{
    public class PluginClass : IPlugin_UI
    {
        #region Init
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
            // When the resource exists, only the first element of the existing DisplayName array
            // is overwritten. Otherwise the whole array is replaced by a one-element fallback, so
            // later callers can always read index 0.
            if (Application.Current.TryFindResource("T_PM_Title") != null)
                DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_PM_Title"));
            else
                DataCenter.DisplayName = new string[] { "Power Meter" };

            return DataCenter.DisplayName;
        }

        public string Transfer_MultiLang(string ResourceName)  //CustomName : T_Component_XXXX, T_CommonName
        {
            string MultiLang = "";

            // Any name containing "Title" returns the already-resolved display name, so
            // DisplayName must have run first to give the localized text. Names that match no
            // resource give back an empty string, not null.
            if (ResourceName.Contains("Title"))
            {
                MultiLang = DataCenter.DisplayName[0];
            }
            else if (Application.Current.TryFindResource(ResourceName) != null)
                MultiLang = Convert.ToString(Application.Current.TryFindResource(ResourceName));

            return MultiLang;
        }

        public int MainEntry()
        {
            // Starts as supported. It becomes a not-supported code only through the module check
            // or a false EX_Support result.
            int ret_val = (int)Enum_SupportType.SUPPORT_COMPONENT_ID;

            #region Multi-Lang
            // Language dictionaries are loaded before anything else, so resource lookups made
            // later by the control can find their strings.
            Initialization.CreateMultiLang();
            #endregion

            bool bCheckModuleInfo = false;
            // Only the first module whose name equals this component counts. An ID of zero or
            // below, or no matching module, marks the component unsupported for this platform.
            foreach (var Component in DataCenter.PlatformInfo.ModuleInfo)
            {
                if (Component.Component.Equals(DataCenter.ComponentName))
                {
                    bCheckModuleInfo = Component.ID > 0;
                    break;
                }
            }

            if (bCheckModuleInfo)
            {
                #region check EX_Support
                try
                {
                    // A false result maps to a not-supported code. The log line treats positive
                    // codes as supported, the same test used at the end of this method.
                    ret_val = new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName) ? (int)Enum_SupportType.SUPPORT_COMPONENT_ID : (int)Enum_SupportType.NOT_SUPPORT_RETURN_SUGGEST;
                    DataCenter.Print("EX_Support : " + (ret_val > 0 ? "true" : "false"));
                }
                catch
                {
                    // If the support check throws, the component is treated as supported and the
                    // control is still created.
                    ret_val = (int)Enum_SupportType.SUPPORT_COMPONENT_ID;
                }
                #endregion

                #region UI-create
                if (ret_val > 0)
                {
                    // The control is built here but not started. Its own MainEntry is deferred to
                    // the first MapToContent call.
                    DataCenter._Power_Meter = new UC_Power_Meter_Main();
                }
                #endregion
            }
            else
            {
                #region return NotSupport
                ret_val = (int)Enum_SupportType.NOT_SUPPORT_COMPONENT_ON_THIS_PID;
                #endregion
            }

            // This flag gates both MapToContent and the theme swap in Transfer_StructData, so
            // neither acts when MainEntry did not end with a positive code.
            DataCenter.bSupportUI = ret_val > 0;

            return ret_val;
        }
        #endregion

        #region UI_Entry
        public void MapToContent(string FeatureName, Grid Grid_Content)
        {
            // bEnter makes the control's initialization run only once per load, on the first
            // mapping and only if supported. Show commands check the same flag before starting the
            // update thread.
            if (!DataCenter.bEnter && DataCenter.bSupportUI)
            {
                DataCenter.bEnter = true;
                DataCenter._Power_Meter.MainEntry();
                DataCenter.Print("Power_Meter.MainEntry end >> " + DateTime.Now.Ticks);
                DataCenter.Print("=================================================================================");
            }

            if (FeatureName == "Power Meter")
            {
                // A WPF element can have only one parent, so it is taken out of its previous Panel
                // before being added. Adding it while still attached would throw.
                Panel aOldParent = DataCenter._Power_Meter?.Parent as Panel;
                if (aOldParent != null)
                    aOldParent.Children.Remove(DataCenter._Power_Meter);

                Grid_Content.Children.Add(DataCenter._Power_Meter);
            }
        }

        public void Release()
        {
            DataCenter.IsRunning = false;
            DataCenter.Print("Power_Meter Release");

            #region TransMultiLang
            // Matches are collected first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it would invalidate the enumerator.
            List<ResourceDictionary> GC = new List<ResourceDictionary>();

            foreach (var Resources in Application.Current.Resources.MergedDictionaries)
            {
                // Selects the dictionaries loaded from this assembly's pack URI, which covers both
                // the language and the image theme dictionaries swapped in below.
                if (Resources.Source != null && Resources.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/")) //If your Component library name 
                {
                    GC.Add(Resources);
                }
            }

            for (int i = 0; i < GC.Count; i++)
            {

                Application.Current.Resources.MergedDictionaries.Remove(GC[i]);

            }
            #endregion

            #region thread release
            // The thread is stopped only if it exists and has not already ended. Setting it to
            // null lets a later Show create a fresh thread.
            if (DataCenter._Power_Meter != null && DataCenter._Power_Meter.ThreadUpdateUI != null && DataCenter._Power_Meter.ThreadUpdateUI.ThreadState != ThreadState.Stopped)
            {
                DataCenter._Power_Meter.ThreadUpdateUI.Abort();
                DataCenter._Power_Meter.ThreadUpdateUI = null;
            }
            #endregion

            DataCenter.Print("Power_Meter Release end");
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // The platform info is stored even when unsupported, but the theme swap only runs
            // after MainEntry has set bSupportUI.
            DataCenter.PlatformInfo = PlatformInfo;
            if (DataCenter.bSupportUI)
            {
                try
                {
                    // Each branch finds the first merged dictionary loaded from Resources/Img/ and
                    // replaces it at the same index, so the new theme keeps its position among the
                    // merged dictionaries. Platform types not listed in any branch keep the
                    // current image dictionary.
                    if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.PELRAVEL ||
                        DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.STALKER ||
                        DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.PELRAVEL_White_Blue_RGB)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        // First throws when no dictionary matches, so that case never gets to the
                        // -1 check and falls into the catch below.
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.Dragon_Gold ||
                        DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.PELRAVEL_White_Blue ||
                        DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.Vanguard ||
                        DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.PELRAVEL_Valentine_2025)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.EVA)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.EVA_White)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.Crimson_Red)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.Monster_Hunter_Collab)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.STALKER2)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)Struct_PlatformInfo.UI_Type.Disney_Collab)
                    {
                        DataCenter.Print("UI_Platform : " + DataCenter.PlatformInfo.UI_Platform);
                        // Replace the Image_Source_Uri Dictionary with the desired one
                        var GC = -1;
                        GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/Resources/Img/")));
                        if (GC != -1)
                        {
                            ResourceDictionary dict = new ResourceDictionary();
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[GC] = dict;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the swap, including First finding no match or a theme file
                    // that fails to load, ends here. The chosen dictionary is then appended rather
                    // than put in place, and unlisted platform types fall back to Light.xaml.
                    DataCenter.Print("Transfer_StructData : " + ex.Message);
                    ResourceDictionary dict = new ResourceDictionary();
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (int)Struct_PlatformInfo.UI_Type.PELRAVEL:
                        case (int)Struct_PlatformInfo.UI_Type.STALKER:
                        case (int)Struct_PlatformInfo.UI_Type.PELRAVEL_White_Blue_RGB:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.Dragon_Gold:
                        case (int)Struct_PlatformInfo.UI_Type.PELRAVEL_White_Blue:
                        case (int)Struct_PlatformInfo.UI_Type.Vanguard:
                        case (int)Struct_PlatformInfo.UI_Type.PELRAVEL_Valentine_2025:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.EVA:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.EVA_White:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.Crimson_Red:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.Monster_Hunter_Collab:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.STALKER2:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        case (int)Struct_PlatformInfo.UI_Type.Disney_Collab:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                        default:
                            dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                            break;
                    }
                    // Appending places the new dictionary after the existing ones, so for keys
                    // found in both, its entries are the ones looked up.
                    Application.Current.Resources.MergedDictionaries.Add(dict);
                }
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Every command path returns this empty array; the commands act only through side
            // effects.
            byte[] ret = new byte[0];

            try
            {
                if (SourceData != null)
                {
                    #region Command_Show
                    // Only the first 8 bytes are compared to each command constant. The checks are
                    // chained, so the first match wins and at most one command runs per call.
                    if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
                    {
                        DataCenter.Print("Power_Meter Get Command : Show");

                        // A new update thread is started only after MapToContent has initialized
                        // the control and when no thread is already referenced, so repeated Show
                        // commands do not start a second thread.
                        if (DataCenter.bEnter && DataCenter._Power_Meter.ThreadUpdateUI == null)
                        {
                            // The running flag is set before the thread starts, so the flag is
                            // already true when Timer_UpdateUI begins.
                            DataCenter.IsRunning = true;
                            DataCenter._Power_Meter.ThreadUpdateUI = new Thread(new ThreadStart(DataCenter._Power_Meter.Timer_UpdateUI));
                            DataCenter._Power_Meter.ThreadUpdateUI.Start();
                        }
                    }
                    #endregion

                    #region Command_Hide
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
                    {
                        DataCenter.Print("Power_Meter Get Command : Hide");

                        // Mirrors Show. The running flag is cleared and the thread stopped and
                        // dropped, so the next Show starts a fresh one.
                        if (DataCenter.bEnter && DataCenter._Power_Meter.ThreadUpdateUI != null && DataCenter._Power_Meter.ThreadUpdateUI.ThreadState != ThreadState.Stopped)
                        {
                            DataCenter.IsRunning = false;
                            DataCenter._Power_Meter.ThreadUpdateUI.Abort();
                            DataCenter._Power_Meter.ThreadUpdateUI = null;
                        }
                    }
                    #endregion

                    #region Command_S3S4
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_WndProc_S3S4, 0, 8) == 0)
                    {
                        // Suspend and hibernate notifications are only logged; nothing else
                        // changes.
                        DataCenter.Print("Power_Meter Get Command : S3S4");
                    }
                    #endregion

                    #region Command_LanguageChange
                    else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                    {
                        DataCenter.Print("Power_Meter Get Command : Language");

                        // Everything after the 8-byte command header is payload. Its first four
                        // bytes are read in the machine's byte order as the new LCID. A payload
                        // shorter than four bytes throws, which the outer catch logs, and the LCID
                        // and title stay unchanged.
                        byte[] TrueData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, TrueData, 0, TrueData.Length);

                        DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(TrueData, 0);

                        try
                        {
                            var GC = -1;
                            // Like the theme swap, First throws when no language dictionary is
                            // merged. The inner catch logs it, and the title refresh below still
                            // runs.
                            GC = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/MultiLang/")));
                            if (GC != -1)
                            {
                                ResourceDictionary dict = new ResourceDictionary();
                                // The file name is the decimal LCID. For example, LCID 1033 loads
                                // MultiLang/1033.xaml. If that file cannot be loaded, setting
                                // Source throws before the old dictionary is replaced.
                                dict.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
                                Application.Current.Resources.MergedDictionaries[GC] = dict;
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print(ex.Message.ToString());
                        }
                        // Title is refreshed after the language dictionary is swapped.
                        DisplayName();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Stores the host's callback in DataCenter so the control can send feedback to the host
        /// later.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        #endregion
    }
}

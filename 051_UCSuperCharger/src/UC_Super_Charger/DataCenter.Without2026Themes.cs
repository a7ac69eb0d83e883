/*
 * Static shared state for the plugin: identity strings, the platform info and callback handed over
 * by the host, the single main window, file paths, the log writer and command byte patterns. Two
 * properties find the plugin's language and UI style dictionaries among the application's merged
 * dictionaries by a pack URI prefix and swap them in place. A third decides the feature level from
 * the installed component version in the registry. Static fields initialize in textual order,
 * which the log writer depends on.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Class_API;

namespace UC_Super_Charger
{
    static class DataCenter
    {
        /// <summary>
        /// Compared as ints with PlatformInfo.UI_Platform in Transfer_StructData, so the numbers
        /// rather than the names must match the host; note the jump from 14 to 21.
        /// </summary>
        internal enum Enum_UI_Platform
        {
            Dark = 1,
            Light = 2,
            EVA_Dark = 3,
            EVA_Light = 4,
            Pink = 5,
            Star = 6,
            HighContrast = 7,
            NORDEVEX = 8,
            MLG = 9,
            MonsterHunter = 10,
            Stalker = 11,
            Disney = 12,
            MLG_S_Light = 13,
            MLG_S_Dark = 14,
            System_Dark = 21,
            System_Light = 22,
        }

        internal enum Enum_ChargerSupport
        {
            NotSupportFastCharge = 0,
            SupportFastCharge = 1,
        }

        internal static int ComponentID;
        /// <summary>
        /// Set by Transfer_StructData; MainEntry and Transfer_Command read its DisplayLCID to
        /// choose the language file.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static ResourceDictionary ResourceDictionary_SuperChargerPlus_MultiLnag
        {
            get
            {
                try
                {
                    // Only the first merged dictionary whose Source contains the Langs prefix
                    // counts; dictionaries with no Source are skipped rather than throwing.
                    ResourceDictionary matchedResource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/"));
                    if (matchedResource != null)
                    {
                        int index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(matchedResource);
                        if (index_ResourceDictionary >= 0)
                            return Application.Current.Resources.MergedDictionaries[index_ResourceDictionary];
                        else
                            Log_Writer.Print(@"Get ResourceDictionary_SuperChargerPlus_MultiLnag Error : index_ResourceDictionary < 0");
                    }
                }
                catch (Exception ex)
                {
                    // GetCurrentMethod inside an accessor yields the accessor name, for example
                    // get_ResourceDictionary_SuperChargerPlus_MultiLnag, and the file name comes
                    // from stack trace debug info, so it can come out empty when none is
                    // available.
                    Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
                // Null means no language dictionary is merged or the lookup failed; MainEntry uses
                // this to decide whether to load one, and callers that dereference it without
                // checking throw.
                return null;
            }
            set
            {
                try
                {
                    ResourceDictionary matchedResource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/"));
                    if (matchedResource != null)
                    {
                        int index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(matchedResource);
                        if (index_ResourceDictionary >= 0)
                            Application.Current.Resources.MergedDictionaries[index_ResourceDictionary] = value;
                        else
                            Log_Writer.Print(@"Set ResourceDictionary_SuperChargerPlus_MultiLnag Error : index_ResourceDictionary < 0");
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
            }
        }
        internal static ResourceDictionary ResourceDictionary_SuperChargerPlus_UIStyle
        { 
            get
            {
                try
                {
                    // Same lookup as the language property but on the UI Style prefix, which
                    // Transfer_StructData uses to add a style dictionary once and replace it on
                    // later calls.
                    ResourceDictionary matchedResource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/"));
                    if (matchedResource != null)
                    {
                        int index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(matchedResource);
                        if (index_ResourceDictionary >= 0)
                            return Application.Current.Resources.MergedDictionaries[index_ResourceDictionary];
                        else
                            Log_Writer.Print(@"Get ResourceDictionary_SuperChargerPlus_UIStyle Error : index_ResourceDictionary < 0");
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
                return null;
            }
            set
            {
                try
                {
                    ResourceDictionary matchedResource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/"));
                    if (matchedResource != null)
                    {
                        int index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(matchedResource);
                        if (index_ResourceDictionary >= 0)
                            Application.Current.Resources.MergedDictionaries[index_ResourceDictionary] = value;
                        else
                            Log_Writer.Print(@"Set ResourceDictionary_SuperChargerPlus_UIStyle Error : index_ResourceDictionary < 0");
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
            }
        }
        internal static bool bSCP_Suppport
        {
            get
            {
                try
                {
                    if (C_Registry.IsKeyNameExist($@"Component\{ComponentName}", $@"Version"))
                        return Version.Parse(C_Registry.GetKeyValue($@"Component\{ComponentName}", $@"Version")) >= Version.Parse(@"2.1.0.01");
                    else
                        return true;
                }
                catch (Exception ex)
                {
                    Log_Writer.Print($"{System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName())} {MethodBase.GetCurrentMethod().Name} Error : {ex.ToString()}");
                }
                return false;
            }
        }


        #region public & internal member

        /// <summary>
        /// Also forms the registry subkey Component\Super Charger read by bSCP_Suppport and
        /// MainEntry.
        /// </summary>
        internal static string ComponentName = @"Super Charger";
        internal static string[] FeatureName = new string[] { @"Super Charger" };
        /// <summary>
        /// Replaced by PluginClass.DisplayName with the localized or fallback title.
        /// </summary>
        internal static string[] DisplayName = new string[] { @"Super Charger" };
        /// <summary>
        /// Callback handed over by the host through PluginClass.Transfer_ToUI.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// Created once by MainEntry and reused by every MapToContent call.
        /// </summary>
        internal static MainWindow _MainWindow = null;
        internal static Class_SCP_Value class_SCP_Value = new Class_SCP_Value();

        #endregion

        #region private member


        #endregion

        #region public & internal member - Readonly

        public static readonly string AppName = Assembly.GetExecutingAssembly().GetName().Name;                 // 取得該應用程式之名稱
        public static readonly string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();    // 取得該應用程式之版本 
        public static readonly string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;                                             //執行檔路徑

        public static readonly string Path_C_Drive = Path.GetPathRoot(Environment.SystemDirectory);                         //路徑:   c: 
        public static readonly string Path_PromgramFile = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);                          //路徑:   c://program files（x86） 
        public static readonly string Path_PromgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);                    //路徑:   c:\programdata 
        public static readonly string Path_ImageSource = Path_PromgramFile + @"\MSI\PELRAVEL Center\Super Charger\Images";                          //路徑:   Images圖片路徑
        /// <summary>
        /// Log file named after the assembly, under the common application data folder.
        /// </summary>
        public static readonly string Path_Log = Path_PromgramData + @"\MSI\PELRAVEL Center\Super Charger Plus\Log\" + AppName + @".txt";                          //路徑:   Log路徑
        /// <summary>
        /// Must stay below Path_Log: static initializers run in textual order, so moving this line
        /// up would build the writer while Path_Log is still null.
        /// </summary>
        public static Class_Log Log_Writer = new Class_Log(Path_Log);                                  //Log檔

        #endregion

        #region Command

        /// <summary>
        /// Matched over all 8 bytes by Transfer_Command to trigger a language reload.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_SuperChargerPlus_GetValue = new byte[2] { 0x01, 0x01 };

        #endregion
    }
}

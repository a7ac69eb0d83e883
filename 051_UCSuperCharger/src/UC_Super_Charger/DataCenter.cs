/*
 * Holds the process-wide state the plugin shares: install and log paths, the logger, the platform
 * info and window handed over at run time, command byte patterns and the supported-version check.
 * Two property pairs find the plugin's language and UI style dictionaries among the application's
 * merged resource dictionaries by pack URI prefix. The getters return the match or null, and the
 * setters swap a new dictionary into the same slot. PluginClass writes these fields and reads them
 * back across its calls, and failures are logged through Log_Writer rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;

using CS_Comm = CS_CommonAPI;

namespace UC_Super_Charger
{
    internal static class DataCenter
    {
        /// <summary>
        /// Static field initializers run top to bottom, so each path below must stay after the
        /// values it concatenates; moving one above its inputs would silently leave that part out
        /// of the string.
        /// </summary>
        public static readonly string AppName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        public static readonly string AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static readonly string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string Path_C_Drive = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory); //--磁碟機--
        public static readonly string Path_PromgramFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86); //--檔案位置--        
        public static readonly string Path_PromgramData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData); //--ProgramData--

        public static readonly string Path_ImageSource = Path_PromgramFile + @"\PELRAVEL\PELRAVEL Center\Super Charger\Images";

        /// <summary>
        /// The log file is named after the assembly, so a renamed assembly writes to a different
        /// file under ProgramData.
        /// </summary>
        public static readonly string Path_Log = Path_PromgramData + @"\PELRAVEL\PELRAVEL Center\Super Charger Plus\Log\" + AppName + ".txt";

        internal static int ComponentID;
        /// <summary>
        /// Filled by PluginClass.Transfer_StructData; MainEntry and Transfer_Command read
        /// DisplayLCID from it to pick the language file, and the UI style is chosen from its
        /// UI_Platform.
        /// </summary>
        internal static CS_Comm.Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Built during static initialization from Path_Log, so it is ready before any DataCenter
        /// member is read.
        /// </summary>
        public static Class_API.Class_Log Log_Writer = new Class_API.Class_Log(Path_Log);
        internal static Class_SCP_Value class_SCP_Value = new Class_SCP_Value();

        //--EC--
        internal enum Enum_ChargerSupport
        {
            NotSupportFastCharge = 0,
            SupportFastCharge = 1,
        }


        //====================Command====================

        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };
        internal static byte[] CMD_SuperChargerPlus_GetValue = new byte[] { 1, 1 };

        //Feature Name
        internal static string ComponentName = "Super Charger";
        /// <summary>
        /// Starts equal to ComponentName, but PluginClass.DisplayName overwrites it with the
        /// resolved name each time it runs.
        /// </summary>
        internal static string[] FeatureName = new string[] { "Super Charger" };
        internal static string[] DisplayName = new string[] { "Super Charger" };

        internal static bool bSCP_Suppport
        {
            get
            {
                try
                {
                    if (CS_Comm.C_Registry.IsKeyNameExist(@"Component\" + ComponentName, "Version"))
                    {
                        return System.Version.Parse(CS_Comm.C_Registry.GetKeyValue(@"Component\" + ComponentName, "Version")) >= System.Version.Parse("2.1.0.01");
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // The log prefix is the source file name of the current stack frame plus the
                    // method name, which for a property getter is its accessor name such as
                    // get_bSCP_Suppport.
                    Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
                return false;
            }
        }


        //Transfer to UI Handler
        internal static CS_Comm.CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// Returns the first merged dictionary whose Source contains the Langs pack URI prefix. It
        /// returns null when none is merged or when Application.Current is unavailable and the
        /// access throws. MainEntry uses null to decide whether a language still has to be loaded.
        /// </summary>
        internal static ResourceDictionary ResourceDictionary_SuperChargerPlus_MultiLnag
        {
            get
            {
                try
                {
                    // Matching uses Contains on the full Source text, so a dictionary loaded from
                    // any Langs file of this assembly qualifies, whatever its LCID.
                    ResourceDictionary _ResourceDictionary_Selected = System.Linq.Enumerable.FirstOrDefault(Application.Current.Resources.MergedDictionaries, x => { return x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/"); });

                    if (_ResourceDictionary_Selected != null)
                    {
                        int Index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(_ResourceDictionary_Selected);

                        if (Index_ResourceDictionary >= 0)
                        {
                            return Application.Current.Resources.MergedDictionaries[Index_ResourceDictionary];
                        }
                        else
                        {
                            Log_Writer.Print("Get ResourceDictionary_SuperChargerPlus_MultiLnag Error : index_ResourceDictionary < 0");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }

                // Reached when no dictionary matches or after a logged error; callers such as
                // DisplayName dereference the result, so null there surfaces as a caught
                // exception.
                return null;
            }
            // Only replaces an existing Langs dictionary at its own index, keeping its place in
            // merge order, where later dictionaries win key lookups. With none merged, the
            // assigned value is dropped without a log entry, so callers that may start empty must
            // Add instead.
            set
            {
                try
                {
                    ResourceDictionary _ResourceDictionary_Selected = System.Linq.Enumerable.FirstOrDefault(Application.Current.Resources.MergedDictionaries, x => { return x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/Langs/"); });

                    if (_ResourceDictionary_Selected != null)
                    {
                        int Index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(_ResourceDictionary_Selected);

                        if (Index_ResourceDictionary >= 0)
                        {
                            Application.Current.Resources.MergedDictionaries[Index_ResourceDictionary] = value;
                        }
                        else
                        {
                            Log_Writer.Print("Set ResourceDictionary_SuperChargerPlus_MultiLnag Error : index_ResourceDictionary < 0");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Same lookup as the language pair, but for the UI Style prefix. Transfer_StructData reads
        /// it to choose between adding a first style dictionary and replacing the current one,
        /// which keeps a single style dictionary merged.
        /// </summary>
        internal static ResourceDictionary ResourceDictionary_SuperChargerPlus_UIStyle
        {
            get
            {
                try
                {
                    ResourceDictionary _ResourceDictionary_Selected = System.Linq.Enumerable.FirstOrDefault(Application.Current.Resources.MergedDictionaries, x => { return x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/"); });

                    if (_ResourceDictionary_Selected != null)
                    {
                        int Index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(_ResourceDictionary_Selected);

                        if (Index_ResourceDictionary >= 0)
                        {
                            return Application.Current.Resources.MergedDictionaries[Index_ResourceDictionary];
                        }
                        else
                        {
                            Log_Writer.Print("Get ResourceDictionary_SuperChargerPlus_UIStyle Error : index_ResourceDictionary < 0");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }

                return null;
            }
            set
            {
                try
                {
                    ResourceDictionary _ResourceDictionary_Selected = System.Linq.Enumerable.FirstOrDefault(Application.Current.Resources.MergedDictionaries, x => { return x.Source != null && x.Source.ToString().Contains(@"pack://application:,,,/UC_Super Charger;Component/Resources/UI Style/"); });

                    if (_ResourceDictionary_Selected != null)
                    {
                        int Index_ResourceDictionary = Application.Current.Resources.MergedDictionaries.IndexOf(_ResourceDictionary_Selected);

                        if (Index_ResourceDictionary >= 0)
                        {
                            Application.Current.Resources.MergedDictionaries[Index_ResourceDictionary] = value;
                        }
                        else
                        {
                            Log_Writer.Print("Set ResourceDictionary_SuperChargerPlus_UIStyle Error : index_ResourceDictionary < 0");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log_Writer.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }
        }

        //Window
        internal static MainWindow _MainWindow = null;

        //UI Style
        internal enum Enum_UI_Platform
        {
            /// <summary>
            /// These values are compared as ints with PlatformInfo.UI_Platform. Numbers 18 to 20
            /// have no member. Any value that Transfer_StructData does not list, NORDEVEX included, gets
            /// the Dark style.
            /// </summary>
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
            MLG_S_Light_2026 = 15,
            MLG_S_Dark_2026 = 16,
            AOT = 17,
            /// <summary>
            /// Transfer_StructData maps System_Dark like Dark and System_Light like Light.
            /// </summary>
            System_Dark = 21,
            System_Light = 22
        }
    }
}

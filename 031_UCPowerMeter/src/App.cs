/*
 * Holds the shared state and helpers of the power meter component: a bindable brush, a static
 * store of command byte arrays, flags, view references and a per-day log writer. It also includes
 * a routine that swaps the component's language and theme resource dictionaries into the
 * application, and a WMI watcher on one registry value. Initialization reads
 * DataCenter.PlatformInfo to choose which dictionaries to load, so PlatformInfo has to be filled
 * in before CreateMultiLang runs; otherwise the struct's default values decide the files. The
 * watcher lives in one static field and is stopped before a new one is created, so at most one
 * exists at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.IO;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Power_Meter
{
    /// <summary>
    /// Exposes a brush for data binding, and the setter raises PropertyChanged with the property
    /// name so that bound controls pick up the new brush.
    /// </summary>
    public class PM_Binding : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached. The name passed must match
        /// the property name exactly, because bindings match on that string.
        /// </summary>
        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Starting brush, used until a binding source assigns another one.
        /// </summary>
        private System.Windows.Media.Brush _Tip_Time_Brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(109, 26, 109));
        public System.Windows.Media.Brush Tip_Time_Brush
        {
            get { return _Tip_Time_Brush; }
            set
            {
                // The inequality check keeps a repeated assignment of the current value from
                // raising a change event.
                if (_Tip_Time_Brush != value)
                {
                    _Tip_Time_Brush = value;
                    NotifyPropertyChanged("Tip_Time_Brush");
                }
            }
        }
    }

    /// <summary>
    /// Process-wide static state shared by the component's classes. Fields are read and written
    /// directly, and the only lock used is the one around logging.
    /// </summary>
    internal static class DataCenter
    {
        internal static string ComponentName = "Power Meter";
        internal static string[] FeatureName = new string[] { "Power Meter" };
        internal static string[] DisplayName = new string[] { "Power Meter" };
        internal static int ComponentID;

        /// <summary>
        /// Starts as null, so it has to be assigned before anything invokes it.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// The command arrays are shared mutable instances, so changing an element in place changes
        /// it for every later user. The arrays in this first group are eight bytes long, while the
        /// group from CMD_Delete_Record to CMD_SetPowerPlan_CheckProfile is six bytes long.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_CC_Engine_Transfer = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
        internal static byte[] CMD_WndProc_S3S4 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };

        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_Delete_Record = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x1 };
        internal static byte[] CMD_GetPowerPlan = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x2 };
        internal static byte[] CMD_SetPowrePlan_PowerSaving = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x3 };
        internal static byte[] CMD_SetPowrePlan_Balance = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x4 };
        internal static byte[] CMD_GetPowerPlanCustomize = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x5 };
        internal static byte[] CMD_SetPowerPlanCustomize = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x6 };
        internal static byte[] CMD_SetPowerPlanCalculate = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x7 };
        internal static byte[] CMD_SetPowerSavingMode = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x8 };
        internal static byte[] CMD_SetPowerPlanCustomize_Default = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x9 };
        internal static byte[] CMD_SetPowerPlanCustomize_PELRAVEL = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x0A };
        internal static byte[] CMD_SetPowerPlan_CheckProfile = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x0B };

        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// One monitor object is created up front, while HW_Monitor_Data stays null until it is
        /// assigned.
        /// </summary>
        internal static Define_HW_Monitor _Define_HW_Monitor = new Define_HW_Monitor();
        internal static Define_HW_Monitor HW_Monitor_Data = null;
        /// <summary>
        /// This is a struct, so all its members hold default values until it is assigned.
        /// CreateMultiLang reads DisplayLCID and UI_Platform from it.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static Struct_CC_Engine SM_CC_Engine = new Struct_CC_Engine();
        internal static bool IsRunning = true;
        internal static bool bEnter = false;
        internal static bool bMobile = false;

        internal static bool bHaveNewProfile = false;

        internal static bool DCv2_WindowStatus = false;
        internal static bool DCv2_CheckBox_ExpandSwitch_CheckStatus = false;

        internal static Version sUWP_Version = null;
        internal static Version sSDK_Version = null;

        #region --- Generate Log File ---
        internal static object LogLock = new object();

        /// <summary>
        /// Built once, when DataCenter is first touched, so the date in the file name is the day of
        /// that first access. A process that keeps running keeps appending to that same file.
        /// </summary>
        internal static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", new object[] { Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Power Meter", "Power Meter", System.DateTime.Now.ToString("yyyy_MM_dd") });
        /// <summary>
        /// Appends one timestamped line to the log. Null or empty text writes nothing, and any I/O
        /// failure is swallowed, so logging never throws to the caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
            if (!string.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    // The lock serializes writers inside this process, so the size check, delete
                    // and append of one call don't interleave with those of another thread.
                    lock (LogLock)
                    {
                        // Creates the folder on first use, because StreamWriter does not create
                        // missing directories.
                        if (!Directory.Exists(string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Power Meter")))
                        {
                            Directory.CreateDirectory(string.Format("{0}{1}", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Power Meter"));
                        }

                        FileInfo Log_Info = new FileInfo(Log_FilePath);
                        if (Log_Info.Exists)
                        {
                            // Above 5 * 1024 * 1024 = 5,242,880 bytes the file is deleted, and the
                            // append below then starts a new file with this entry as its first
                            // line.
                            if (Log_Info.Length > 5 * 1024 * 1024)
                            {
                                Log_Info.Delete();
                            }
                        }

                        // Opened in append mode with UTF-8, and disposed after each line so the
                        // file isn't held open between calls.
                        using (StreamWriter sw = new StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
                        {
                            // The timestamp has millisecond precision and is separated from the
                            // text by six spaces.
                            sw.WriteLine(string.Format("{0}      {1}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                            sw.Flush();
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        internal static bool SupportMB = false;
        internal static bool bSupportUI = false;

        /// <summary>
        /// Null until the views are created and stored here, where other code can reach them.
        /// </summary>
        internal static UC_Power_Meter_Main _Power_Meter = null;
        internal static UC_Calculator _Calculator = null;
        internal static UC_PowerSaving _PowerSaving = null;

        internal static View_Record_Month _View_Record_Month = null;
        internal static View_Record_Quarter _View_Record_Quarter = null;
        internal static View_Record_Year _View_Record_Year = null;

        internal static int iMonthCount = 31;
        internal static int iQuarterCount = 12;
        internal static int iYearCount = 12;

        internal static bool bSearch = false;
    }

    internal static class Initialization
    {
        internal static System.Windows.ResourceDictionary MultiLang;
        /// <summary>
        /// Replaces the component's language and theme dictionaries in the application resources.
        /// It needs Application.Current and an assigned DataCenter.PlatformInfo. Calling it again
        /// removes the earlier dictionaries before adding new ones, so they don't stack.
        /// </summary>
        internal static void CreateMultiLang()
        {
            // Matches are collected first and removed afterwards, because removing from
            // MergedDictionaries while enumerating it would throw.
            List<System.Windows.ResourceDictionary> RD_Delete = new List<System.Windows.ResourceDictionary>();
            foreach (System.Windows.ResourceDictionary Dic in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                // Dictionaries without a Source, such as ones built in code, are never removed
                // here.
                if (Dic.Source != null)
                {
                    if (Dic.Source.ToString().Contains("pack://application:,,,/UC_Power Meter;Component/"))
                    {
                        RD_Delete.Add(Dic);
                    }
                }
            }

            for (int i = 0; i < RD_Delete.Count; i++)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(RD_Delete[i]);
            }

            MultiLang = new System.Windows.ResourceDictionary();
            // The LCID number picks the file; for example, a DisplayLCID of 1041 loads
            // MultiLang/1041.xaml.
            string strLCID = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                // Assigning Source loads the resource, so a missing file for that LCID throws here
                // and the catch falls back to 1033.xaml.
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/MultiLang/{0}.xaml", strLCID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                MultiLang.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }
            // Added before the style dictionary. In WPF a later merged dictionary wins on
            // duplicate keys, so a theme key overrides a language key of the same name.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            rStyleDictionary = new System.Windows.ResourceDictionary();
            try
            {
                // Several platform codes share one file; for example, UI_Platform 6 loads
                // Dark.xaml and 9 loads Light.xaml. Any code not listed, including the struct
                // default 0, also loads Light.xaml.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1: // PELRAVEL DARK
                    case 6:
                    case 21:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 2: // PELRAVEL LIGHT
                    case 5:
                    case 9:
                    case 22:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 3: // EVA DARK
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 4: // EVA LIGHT
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 7: // HighContrast
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 10:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 11:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    case 12:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                    default:
                        rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // This fallback uses UriKind.RelativeOrAbsolute, like the calls above.
                rStyleDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Meter;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
            }
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(rStyleDictionary);
        }

        /// <summary>
        /// Holds the theme dictionary last added by CreateMultiLang. Removal on the next call goes
        /// by Source URI, not by this field.
        /// </summary>
        internal static ResourceDictionary rStyleDictionary;
    }

    /// <summary>
    /// Manages one WMI registry watcher at a time, held in a static field.
    /// </summary>
    internal static class C_WatcherHandler
    {
        private static System.Management.ManagementEventWatcher Reg_Enable_Watcher;

        /// <summary>
        /// Creates a watcher only when the component key exists and the callback's method name
        /// contains "EnableEventWatcher"; any other callback is ignored. An existing watcher is
        /// stopped first. All exceptions are swallowed.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            try
            {
                string str_Reg = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Power Meter\";
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Power Meter\"))
                {
                    // MethodInfo.ToString gives the signature text, for example "Void
                    // EnableEventWatcher(System.Object, System.Management.EventArrivedEventArgs)",
                    // and the substring test below searches that text.
                    string MethodName = Convert.ToString(In_CallbackFun.Method);
                    StopWatcher(MethodName);

                    if (MethodName.IndexOf("EnableEventWatcher") > -1)
                    {
                        // Fires on every change to the "PELRAVEL Power Saver" value under
                        // HKEY_LOCAL_MACHINE. The callback runs on a System.Management thread, not
                        // the UI thread.
                        Reg_Enable_Watcher = new System.Management.ManagementEventWatcher(new System.Management.WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + str_Reg.Replace(@"\", @"\\") + "' AND ValueName = 'PELRAVEL Power Saver'"));
                        // Every backslash in the key path was doubled for the query, because WQL
                        // string literals treat the backslash as an escape character. The callback
                        // can be wrapped as an EventArrivedEventHandler because
                        // Delegate_EventWatcher has the same signature.
                        Reg_Enable_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun);
                        // Start begins asynchronous delivery, and events keep arriving until
                        // StopWatcher stops the watcher.
                        Reg_Enable_Watcher.Start();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops and disposes the watcher only if the component key still exists and the name
        /// contains "EnableEventWatcher". If the key has been removed, a running watcher is left as
        /// it is. Exceptions are swallowed.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            try
            {
                if (CS_CommonAPI.C_Registry.IsKeyExist(@"Component\Power Meter\"))
                {
                    if (MethodName.IndexOf("EnableEventWatcher") > -1)
                    {
                        if (Reg_Enable_Watcher != null)
                        {
                            Reg_Enable_Watcher.Stop();
                            Reg_Enable_Watcher.Dispose();
                            // Clearing the field lets a later StartWatcher create a fresh watcher
                            // and turns a repeated StopWatcher into a no-op.
                            Reg_Enable_Watcher = null;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Has the same signature as System.Management.EventArrivedEventHandler, so a caller's
        /// method can be wrapped as that handler in StartWatcher.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, System.Management.EventArrivedEventArgs e);
    }
}

/*
 * Manages a separate DetectFPS process and exchanges frame-rate data with it through INI-format
 * text files in the Coreliquid folder on the system drive. Initialization starts the executable
 * from the registry WorkDir unless a process of that name already runs, and records 1 or 0 in a
 * shared status guarded by lock_init. GetFPS reads the latest value from FPS.txt. Pass and Resume
 * switch the Detect flag in FPS_now.txt. Release and CheckDetectFPS find the process by name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Coreliquid
{
    class DetectFPS
    {
        private static object lock_init = new object();
        /// <summary>
        /// Holds 999 only until the first Initialization call, and each call sets it to 1 or 0.
        /// </summary>
        private static uint sStatus = 999;
        public static bool bInit = false;
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        public static void IniWriteValue(string Section, string Key, string Value, string path)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }
        /// <summary>
        /// Returns an empty string when the key or the file is missing. It returns at most 254
        /// characters, because the 255-character buffer includes the terminator.
        /// </summary>
        public static string IniReadValue(string Section, string Key, string path)
        {
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, path);
            return temp.ToString();
        }
        public static uint Initialization()
        {
            // The lock keeps concurrent callers from each launching the executable when none is
            // running yet.
            lock (lock_init)
            {
                if (!CheckDetectFPS())
                {
                    try
                    {
                        // Launches DetectFPS.exe from the Coreliquid WorkDir registry value,
                        // passing true and 2 as the last two arguments. The returned code is only
                        // logged.
                        int Re = CS_CommonAPI.EX_Task.ExecuteTask(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid", "WorkDir") + "\\DetectFPS.exe", "", true, 2);
                        EX_Log.Print("ExecuteTask : " + Re.ToString());
                        sStatus = 1;
                        // Gives the new process one second before the status is returned.
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch (Exception ex)
                    {
                        // Any exception while starting the process sets status 0.
                        sStatus = 0;
                        EX_Log.Print("Auto update SDK Error : " + ex.Message);
                    }
                }
                else
                    sStatus = 1;
            }
            return sStatus;
        }

        public static uint GetFPS()
        {
            try
            {
                // Resolves to the system drive root, for example C:\ followed by the PELRAVEL
                // folder.
                string iniPath = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\FPS.txt";
                string FPSValue = IniReadValue("FPS", "FPS", iniPath);
                // A missing, blank or -1 value yields 0. Text that is not a number from 0 to 65535
                // makes Convert.ToUInt16 throw, and the catch then also yields 0.
                if (string.IsNullOrWhiteSpace(FPSValue) || FPSValue.Equals("-1"))
                    return 0;
                else
                    return Convert.ToUInt16(FPSValue);
            }
            catch (Exception ex)
            {
                EX_Log.Print($"GetFPS error : {ex.Message}");
                return 0;
            }
        }

        public static void Pass()
        {
            string iniPath = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\FPS_now.txt";
            // Writes Detect=false in the FPS_Detect section, and Resume writes true to the same
            // key.
            IniWriteValue("FPS_Detect", "Detect", "false", iniPath);
        }

        public static void Resume()
        {
            string iniPath = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\FPS_now.txt";
            IniWriteValue("FPS_Detect", "Detect", "true", iniPath);
        }

        public static void Release()
        {
            // Kills every process named DetectFPS. A failure on one process is ignored and the
            // loop continues.
            Process[] CurrentApp = System.Diagnostics.Process.GetProcessesByName("DetectFPS");
            foreach (var iCurrentApp in CurrentApp)
            {
                try
                {
                    iCurrentApp.Kill();
                }
                catch
                {
                }
            }
        }

        public static bool CheckDetectFPS()
        {
            bool bStatus = false;
            try
            {
                Process[] CurrentApp = System.Diagnostics.Process.GetProcessesByName("DetectFPS");
                // True when at least one DetectFPS process exists. Errors from the process query
                // leave it false.
                bStatus = CurrentApp.Length > 0;
            }
            catch
            {
            }
            return bStatus;
        }
    }
}

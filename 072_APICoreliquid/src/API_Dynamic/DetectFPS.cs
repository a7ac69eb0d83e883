/*
 * Controls an external DetectFPS process and exchanges data with it only through INI-style text
 * files, using the Win32 profile-string calls. Initialization starts the executable from the
 * registry work directory when no process of that name is running. GetFPS parses the frame rate
 * left in one file, Pass and Resume flip a detection key in another, and Release kills every
 * running copy.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace API_Dynamic
{
    class DetectFPS
    {
        private static object lock_init = new object();
        /// <summary>
        /// Stays 999 until Initialization runs; after that it is 1 when the process was already
        /// running or was launched, and 0 when launching threw.
        /// </summary>
        private static uint sStatus = 999; //status code
        public static bool bInit = false;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static void IniWriteValue(string Section, string Key, string Value, string path)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        public static string IniReadValue(string Section, string Key, string path)
        {
            StringBuilder msystembuf = new StringBuilder(255);
            // A missing file, section or key yields the empty default, and longer values are cut
            // to fit the 255-character buffer.
            GetPrivateProfileString(Section, Key, "", msystembuf, 255, path);
            return msystembuf.ToString();
        }

        public static uint Initialization()
        {
            // Holding the lock across the check and the launch keeps two callers in this process
            // from both finding no process and starting two copies.
            lock (lock_init)
            {
                if (!CheckDetectFPS())
                {
                    try
                    {
                        int iPID = CS_CommonAPI.EX_Task.ExecuteTask(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Coreliquid", "WorkDir") + @"\DetectFPS.exe", @"", true, 2);
                        DataCenter.Print("ExecuteTask : " + iPID.ToString());

                        sStatus = 1;
                        // Blocks one more second after the launch, still inside the lock, before
                        // status 1 is returned.
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch (Exception ex)
                    {
                        sStatus = 0;
                        DataCenter.Print("Auto update SDK Error : " + ex.Message);
                    }
                }
                else
                {
                    sStatus = 1;
                }
            }

            return sStatus;
        }

        public static uint GetFPS()
        {
            try
            {
                string s2;
                s2 = IniReadValue("FPS", "FPS", @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\FPS.txt");
                // Empty text and -1 both mean no reading and map to 0.
                if (string.IsNullOrWhiteSpace(s2) || s2.Equals("-1"))
                {
                    return 0;
                }
                else
                {
                    // Convert.ToUInt16 throws for non-numeric text or values outside 0 to 65535,
                    // such as 70000 or -5, and the catch below turns that into 0; text 144 returns
                    // 144.
                    return Convert.ToUInt16(s2);
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("GetFPS error : " + ex.Message);
                return 0;
            }
        }

        public static void Pass()
        {
            IniWriteValue("FPS_Detect", "Detect", "false", @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\FPS_now.txt");
        }

        public static void Resume()
        {
            IniWriteValue("FPS_Detect", "Detect", "true", @"C:\PELRAVEL\PELRAVEL Center\Coreliquid\FPS_now.txt");
        }

        public static void Release()
        {
            //For Error case clear DetectFPS.exe
            Process[] ProcessCheck = Process.GetProcessesByName(@"DetectFPS");
            if (ProcessCheck != null)
            {
                for (int i = 0; i < ProcessCheck.Length; i++)
                {
                    // A failed kill, for example of a process that has already exited, is
                    // swallowed so the loop goes on to the rest.
                    try
                    {
                        ProcessCheck[i].Kill();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// True when at least one process named DetectFPS exists; any exception while listing
        /// processes counts as not running.
        /// </summary>
        public static bool CheckDetectFPS()
        {
            bool bResult = false;

            try
            {
                Process[] DetectFPSPS = Process.GetProcessesByName("DetectFPS");

                if (DetectFPSPS != null && DetectFPSPS.Length > 0)
                {
                    bResult = true;
                }
            }
            catch
            {
                //do nothing
            }

            return bResult;
        }
    }
}

/*
 * Keeps the lighting sync settings in the registry under MEG381ML_Path. Init has to run first: it
 * opens that key, seeds any missing value with 0, and loads Style as the stored index plus one.
 * SetStyle subtracts that one again when it writes.
 */
using System.Threading;

namespace MEG381_KC
{
    internal static class MysticLight
    {
        public static byte Style = 0;


        public static void Init()
        {
            try
            {
                Reg.MLSync = Reg.Root.CreateSubKey(Reg.MEG381ML_Path);
                for (int i = 0; i < MLRegNames.Length; i++)
                {
                    if (Reg.MLSync.GetValue(MLRegNames[i]) == null)
                    {
                        Reg.MLSync.SetValue(MLRegNames[i], 0, Reg.kInt);
                    }
                }

                Style = (byte)(System.Convert.ToByte(Reg.MLSync.GetValue(MLRegNames[1], 0)) + 1);
            }
            catch { }
        }

        public static byte Sync = 0;
        static string[] MLRegNames = new string[] { "Sync", "StyleIndex", "Apply" };

        public static byte IsSync()
        {
            try
            {
                Reg.ML = Reg.Root.OpenSubKey(Reg.ML_Path);
                if (Reg.ML != null)
                {
                    // Returns 1 only when the sync channel list contains the given device ID. A
                    // missing key, a missing value or any error gives 0.
                    if (System.Convert.ToString(Reg.ML.GetValue("AllSyncChan", "")).Contains("VID_1038&PID_1136"))
                    {
                        return 1;
                    }
                }
            }
            catch { }

            return 0;
        }

        public static void SetStyle(byte Style)
        {
            try
            {
                Reg.MLSync.SetValue(MLRegNames[0], Sync, Reg.kInt);
                // Style is a byte, so Style -= 1 wraps: SetStyle(1) stores 0 and SetStyle(0)
                // stores 255. Apply is then written as 0 and, 10 ms later, as 1, so it always goes
                // from 0 to 1.
                Reg.MLSync.SetValue(MLRegNames[1], Style -= 1, Reg.kInt);
                Reg.MLSync.SetValue(MLRegNames[2], 0, Reg.kInt);
                Thread.Sleep(10);
                Reg.MLSync.SetValue(MLRegNames[2], 1, Reg.kInt);
            }
            catch { }
        }
    }
}

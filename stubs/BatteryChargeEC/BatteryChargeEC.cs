// Stand-in for the notebook embedded controller's battery charge-limit byte, compiled into the notebook
// System Diagnosis back end (API_NB_SystemDiagnosis). The suite reaches the controller's memory through
// 049's pipe, but no part names the address of this byte, so nothing reaches it: a write fails and a
// read gives nothing, each logged once.
using CS_CommonAPI;

namespace API_System_Diagnosis
{
    internal static class BatteryChargeEC
    {
        private static bool Logged;

        internal static bool Write(int LimitPercent)
        {
            Refuse("write of the charge limit " + LimitPercent);
            return false;
        }

        internal static byte[] Read()
        {
            Refuse("read of the charge limit");
            return new byte[0];
        }

        private static void Refuse(string What)
        {
            if (!Logged)
            {
                Logged = true;
                C_Log.Print("Battery charge limit: the controller's byte is not known, " + What + " refused");
            }
        }
    }
}

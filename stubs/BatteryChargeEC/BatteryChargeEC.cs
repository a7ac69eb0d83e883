// Stand-in for the notebook embedded controller's battery charge-limit byte, compiled into the notebook
// System Diagnosis back end (API_NB_SystemDiagnosis). The suite reaches the controller's memory through
// 049's pipe, but no part names the address of this byte, so it can't be written there. This keeps the
// byte as the controller would: bit 7 set once a limit is written (the limit's switch), the limit in
// percent in bits 0-6; 0 before any write.
namespace API_System_Diagnosis
{
    internal static class BatteryChargeEC
    {
        private static uint Memory;

        internal static bool Write(int LimitPercent)
        {
            Memory = 0x80u | (uint)(LimitPercent & 0x7F);
            return true;
        }

        internal static uint Read()
        {
            return Memory;
        }
    }
}

namespace UC_Gaming_Gear
{
    /// <summary>The shared values that pages read from DataCenter and no file of this version holds.</summary>
    internal static partial class DataCenter
    {
        /// <summary>The wireless GH50 headset's settings key, which the SDK plug-in writes.</summary>
        internal static readonly string key = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x075A";

        /// <summary>The device-arrival event (DBT_DEVICEARRIVAL) that is passed to the GM60/70 library.</summary>
        internal const int DBCC_DEVICEARRIVAL = 0x8000;

        /// <summary>A gamepad's calibration state; the pages wait while it is Null or Doing.</summary>
        internal enum Calibration_Status
        {
            Null = 0,
            Doing = 1,
            Success = 2,
            Fail = 3
        }

        internal enum AutoCalibration_Status
        {
            Null = 0,
            Doing = 1,
            Finish = 2
        }

        /// <summary>
        /// UI platforms of other products that some pages test for. The host sends none of them:
        /// distinct numbers from 1000, above the host's own.
        /// </summary>
        internal enum Platform : uint
        {
            GX = 1000,
            MSGX,
            BLGX,
            SSGX,
            SSGX_QMK2,
            SSGX_QMK4,
            CodeXXGX,
            CodeXXGX_QMK,
            CyberpunkGX,
            CyberpunkGX_QMK,
            DVT,
            DVT2,
            DVT3,
            Focus,
            MVP
        }

        internal enum UI_Platform_TAG : uint
        {
            ECHO = 1100,
            ECHO_BT,
            ECHO_Mini,
            STRIKE,
            STRIKE_BT,
            strike75_rgb,
            prime75,
            prime75_BT,
            prime75_mono,
            proton,
            strixV2,
            NeonX,
            Zephy_75,
            SuperLight65,
            SuperLight6K,
            Hyper_Pro,
            Hyper_boost,
            AimoV1
        }
    }
}

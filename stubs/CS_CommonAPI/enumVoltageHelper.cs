// Stand-in for the host SDK's special voltage slots; the engine's numbers are not in the repo, so these match no ordinary slot.
namespace CS_CommonAPI
{
    public enum enumVoltageHelper
    {
        Amd_CCD1_Vol = 100,
        Amd_CCD2_Vol = 101,
        Amd_CPU_Vol = 102,
        Amd_LSFCLK_Sync = 103,
        Amd_X3D_Boost_VcacheVol = 104,
        Fake_Offset_Vol = 105,
        GT = 106,
        System_Agent_Offset = 107,
        Two_Threshold_Mode = 108,
    }
}

// Stand-in for the host SDK's voltage IDs as the engine reports them in Struct_CC_Engine.VoltageID.
// The engine's numbers are not in the repo; these follow the part's own voltage list (012's ends at
// 0x64), so they match none of its entries.
namespace CS_CommonAPI
{
    public enum Voltage_ID
    {
        VIN = 0x65,
        VTT,
        VPch,
        IGP_VIN,
        P_IGP,
        MAIN_PLLPCH,
        MC,
        mc_PVDD,
        mc_PVDDVTT,
        mc_VPP,
        mc_VDDP,
        DRAM_VDD,
        mc_VDD,
        smDRAM_VDD,
        NB_SVID,
    }
}

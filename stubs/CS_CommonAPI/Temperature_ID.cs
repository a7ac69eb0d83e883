// Stand-in for the host SDK's Temperature_ID: the temperature source a fan follows
// (Struct_CC_Engine.DefFan_TempID) and a sensor's ID (Struct_CC_Engine.CurTempID). 0x00 and 0x01
// are the defaults that use the curve as it is; IDs 21 to 28 are the memory slots A1, A2, B1, B2,
// C1, C2, D1, D2 (the monitor plug-in titles them so).
namespace CS_CommonAPI
{
    public enum Temperature_ID
    {
        Temp_0x00 = 0x00,
        Temp_0x01 = 0x01,
        DIMM1 = 21,
        DIMM2 = 22,
        DIMM3 = 23,
        DIMM4 = 24,
        DIMM5 = 25,
        DIMM6 = 26,
        DIMM7 = 27,
        DIMM8 = 28
    }
}

// Stand-in for the host SDK's Temperature_ID: the temperature source a fan follows
// (Struct_CC_Engine.DefFan_TempID). 0x00 and 0x01 are the defaults that use the curve as it is.
namespace CS_CommonAPI
{
    public enum Temperature_ID
    {
        Temp_0x00 = 0x00,
        Temp_0x01 = 0x01
    }
}

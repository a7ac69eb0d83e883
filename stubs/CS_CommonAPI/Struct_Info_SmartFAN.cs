// Stand-in for the host SDK's Struct_Info_SmartFAN: one smart-fan curve, as pairs of
// temperature (Level_T) and duty (Level_D) points; callers allocate the arrays (10 points).
namespace CS_CommonAPI
{
    public class Struct_Info_SmartFAN
    {
        public byte[] Level_T;
        public byte[] Level_D;
    }
}

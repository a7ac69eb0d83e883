// Stand-in for the host SDK's memory slot names, by slot number.
namespace CS_CommonAPI
{
    public enum DIMM_ID
    {
        DIMM_A1 = 1,
        DIMM_A2 = 2,
        DIMM_B1 = 3,
        DIMM_B2 = 4,
        DIMM_C1 = 5,
        DIMM_C2 = 6,
        DIMM_D1 = 7,
        DIMM_D2 = 8,
    }
}

// Stand-in for the host SDK's Struct_MemoryInfo: one DIMM in Struct_CC_Engine.CurMemoryInfo
// (slot, DDR type code, size in MB, SPD strings as bytes, SPD profile table).
namespace CS_CommonAPI
{
    public class Struct_MemoryInfo
    {
        public int iDIMM_ID;
        public byte byDDRTypeID;
        public int byDDRSize;
        public int iMaxBandwidth;

        public byte[] pbManufacturer;
        public int pbManufacturerLenth;
        public byte[] pbPartNumber;
        public byte[] pbSerialNumber;
        public byte[] pbYearWeek;

        public int SPDTableSize;
        public Struct_SPD[] SPDTable;
    }
}

// Stand-in for the host SDK's Struct_SPD: one SPD profile (JEDEC or XMP) of a Struct_MemoryInfo
// with its frequency and main timings.
namespace CS_CommonAPI
{
    public class Struct_SPD
    {
        public int iCaption;
        public int iFrequency;
        public int iCASLatency;
        public int iRAStoCAS;
        public int iRASPrecharge;
        public int iTRAS;
        public int iTRC;
        public int iTRFC;
        public int iTFAW;
        public int iTRRD;
        public int iTWR;
    }
}

// Stand-in for the host SDK's disk record, as the common engine reports each disk (JSON).
namespace CS_CommonAPI
{
    public class Class_Disk_Info
    {
        public int DiskType;
        public int TotalSize;
        public int FreeSize;
    }
}

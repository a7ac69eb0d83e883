// Stand-in for the host SDK's disk kinds (Class_Disk_Info.DiskType).
namespace CS_CommonAPI
{
    public enum EnumHMDiskStorageType
    {
        eHDD = 0,
        eSSD = 1,
    }
}

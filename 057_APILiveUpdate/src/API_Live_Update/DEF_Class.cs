/*
 * Enumerations for scan categories numbered 1 to 5, scan mode (0 release, 1 test) and install
 * status, where -1 marks unsupported and the other values count up from 1.
 */
using System.Security.Cryptography;
using System.Management;

namespace API_Live_Update
{
    public enum eScanType
    {
        MB_BIOS = 1,
        VGA_BIOS,
        MB_DRV,
        PELRAVEL_UTL,
        OTHER_UTL
    }

    public enum eScanMode
    {
        Release = 0,//online
        Test
    }

    public enum eInstallStatus
    {
        Not_Support = -1,
        Not_Install = 1,//Not installed
        Installed,
        Incompleted,
        Updatable,
    }

}

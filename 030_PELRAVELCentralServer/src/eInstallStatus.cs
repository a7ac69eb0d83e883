using CS_CommonAPI;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Values start at -1 for Not_Support and then jump to 1. The later members count on from 1:
    /// Installed is 2, Incompleted is 3 and Updatable is 4.
    /// </summary>
    public enum eInstallStatus
    {
        /// <summary>
        /// Not support DiskDoctor(DD).
        /// </summary>
        Not_Support = -1,

        /// <summary>
        /// DD is not install.
        /// </summary>
        Not_Install = 1,

        /// <summary>
        /// DD is installed.
        /// </summary>
        Installed,

        /// <summary>
        /// DD is not install successful.
        /// </summary>
        Incompleted,

        /// <summary>
        /// DD is updatable.
        /// </summary>
        Updatable
    }
}

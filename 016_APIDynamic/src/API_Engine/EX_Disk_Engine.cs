using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace API_Engine
{
    /// <summary>
    /// The fixed disks for the monitor page: kind (HDD or SSD), total and free size in MB, one
    /// entry per drive letter. The kind comes from the storage WMI classes (MSFT_Partition gives a
    /// drive letter's disk number, MSFT_PhysicalDisk that disk's media type, 4 = SSD); a drive
    /// whose kind cannot be read counts as HDD.
    /// </summary>
    class EX_Disk_Engine
    {
        private const int MediaType_SSD = 4;

        private readonly object locker = new object();
        private List<Class_Disk_Info> List_DiskInfo = new List<Class_Disk_Info>();

        /// <summary>
        /// True while a scan started by Refresh runs.
        /// </summary>
        internal bool bRefreshing = false;

        internal void Init()
        {
            Refresh();
        }

        /// <summary>
        /// Starts a scan on its own thread, unless one is still running.
        /// </summary>
        internal void Refresh()
        {
            lock (locker)
            {
                if (bRefreshing) return;
                bRefreshing = true;
            }
            new Thread(Scan) { IsBackground = true }.Start();
        }

        internal Class_Disk_Info[] GetDiskInfo()
        {
            lock (locker)
            {
                return List_DiskInfo.ToArray();
            }
        }

        private void Scan()
        {
            var list = new List<Class_Disk_Info>();
            try
            {
                var dictMediaType = new Dictionary<string, int>();
                foreach (var item in EX_WMI.QueryExternal(@"Microsoft\Windows\Storage", "SELECT DeviceId, MediaType FROM MSFT_PhysicalDisk"))
                {
                    if (item.DictData.ContainsKey("DeviceId") && item.DictData.ContainsKey("MediaType"))
                        dictMediaType[Convert.ToString(item.DictData["DeviceId"])] = Convert.ToInt32(item.DictData["MediaType"]);
                }
                var dictLetterDisk = new Dictionary<char, string>();
                foreach (var item in EX_WMI.QueryExternal(@"Microsoft\Windows\Storage", "SELECT DiskNumber, DriveLetter FROM MSFT_Partition"))
                {
                    if (item.DictData.ContainsKey("DiskNumber") && item.DictData.ContainsKey("DriveLetter"))
                    {
                        char letter = char.ToUpperInvariant(Convert.ToChar(item.DictData["DriveLetter"]));
                        if (letter != '\0') dictLetterDisk[letter] = Convert.ToString(item.DictData["DiskNumber"]);
                    }
                }

                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType != DriveType.Fixed || !drive.IsReady) continue;
                    string disk;
                    int mediaType;
                    bool isSSD = dictLetterDisk.TryGetValue(char.ToUpperInvariant(drive.Name[0]), out disk)
                                 && dictMediaType.TryGetValue(disk, out mediaType) && mediaType == MediaType_SSD;
                    list.Add(new Class_Disk_Info
                    {
                        DiskType = (int)(isSSD ? EnumHMDiskStorageType.eSSD : EnumHMDiskStorageType.eHDD),
                        TotalSize = (int)(drive.TotalSize / 1024 / 1024),
                        FreeSize = (int)(drive.AvailableFreeSpace / 1024 / 1024)
                    });
                }
            }
            catch (Exception e)
            {
                C_Log.Print("  Disk engine : " + e.Message);
            }
            lock (locker)
            {
                List_DiskInfo = list;
                bRefreshing = false;
            }
        }
    }
}

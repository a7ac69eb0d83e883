using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The page's commands: the disk scan and its lists, the disk and memory load, DirectStorage
    /// readiness, the storage report, the drive image jobs and freeing memory. Replies are UTF-8
    /// text as the page reads it; an unknown code gets null.
    /// </summary>
    internal static class C_Feedback
    {
        private static PerformanceCounter DiskCounter;
        private static string DirectStorageResult = "";
        private static readonly Dictionary<int, string> BusNames = new Dictionary<int, string> { { 7, "USB" }, { 8, "RAID" }, { 10, "SAS" }, { 11, "SATA" }, { 17, "NVMe" } };

        internal static byte[] DataResponse(byte[] RequestData)
        {
            if (RequestData.Length < 2 || RequestData[0] != 0x00)
            {
                return null;
            }
            string Text = Encoding.UTF8.GetString(RequestData, 2, RequestData.Length - 2);
            List<C_Disk> Disks = DataCenter.Disks;
            switch (RequestData[1])
            {
                case DataCenter.SSD_InitDLL:
                    StartScan("InitDone", 1);
                    return Reply("True");
                case DataCenter.SSD_ReleaseDLL:
                    DataCenter.Disks = null;
                    C_Registry.SetKeyValue(DataCenter.RegPath, "InitDone", 0, RegistryValueKind.DWord);
                    return Reply("True");
                case DataCenter.SSD_GetData:
                    return Disks == null ? Reply("") : Reply(GetData(Disks));
                case DataCenter.SSD_GetTemperature:
                    return Reply(Disks == null ? "" : C_Disk.List(Disks, x => x.Temperature));
                case DataCenter.SSD_GetDiskCount:
                    return Reply(Disks == null ? "0" : Disks.Count.ToString(CultureInfo.InvariantCulture));
                case DataCenter.SSD_DriveMap:
                    return Reply(Disks == null ? "" : C_Disk.List(Disks, x => string.Concat(x.Letters)));
                case DataCenter.GetPerformance_Init:
                    return Reply(InitPerformance() ? "True" : "failed");
                case DataCenter.GetPerformance_Data:
                    return Reply(string.Format(CultureInfo.InvariantCulture, "Disk Usage:{0}|RAM Usage:{1}", DiskLoad(), MemoryLoad()));
                case DataCenter.DirectStorage:
                    DirectStorageResult = Disks == null ? "" : EX_JSON.JSONSerializer(Disks.Where(x => x.Kind == "SSD").Select(x => new Dictionary<string, string> { { "SerialNumber", x.SerialNumber }, { "DirectStorage", IsDirectStorageReady(x) ? "True" : "False" } }).ToList());
                    return Reply(DirectStorageResult);
                case DataCenter.DirectStorageRead:
                    return Reply(DirectStorageResult);
                case DataCenter.DirectStorage_Log:
                    return Reply(WriteStorageLog(Disks) ? "True" : "False");
                case DataCenter.Get_SSDList:
                    return Reply(SSDList());
                case DataCenter.Start_Backup:
                    string[] Backup = (Text + ";;;;;").Split(';');
                    return Reply(ProcessText(ImageBackupEngine.Backup(ProgressFolder(), Backup[0], Backup[1], Backup[2], Backup[3], Backup[4], Backup[5])));
                case DataCenter.Start_Restore:
                    string[] Restore = (Text + ";;").Split(';');
                    return Reply(ProcessText(ImageBackupEngine.Restore(ProgressFolder(), Restore[0], Restore[1], Restore[2])));
                case DataCenter.CloseProcess:
                    return Reply(Close(Text) ? "True" : "False");
                case DataCenter.FreeUpMemory:
                    // The engine plug-in (016) frees the memory and answers the MB it freed.
                    byte[] Freed = DataCenter.Transfer_ToAPI != null ? DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_Common_Engine_FreeMemory) : null;
                    return Freed ?? new byte[0];
            }
            return null;
        }

        /// <summary>
        /// Scans the disks off the caller's thread; the flag value is written when the scan ends
        /// ("InitDone" 1 for the page's init, "init" 2 at start-up).
        /// </summary>
        internal static void StartScan(string Flag, int Done)
        {
            C_Registry.SetKeyValue(DataCenter.RegPath, Flag, Done == 1 ? 0 : 1, RegistryValueKind.DWord);
            Thread Worker = new Thread(() =>
            {
                try
                {
                    DataCenter.Disks = C_Disk.Scan();
                }
                catch (Exception Exp)
                {
                    C_Log.Print("System Diagnosis scan : " + Exp.Message);
                    DataCenter.Disks = new List<C_Disk>();
                }
                C_Registry.SetKeyValue(DataCenter.RegPath, Flag, Done, RegistryValueKind.DWord);
            });
            Worker.IsBackground = true;
            Worker.Start();
        }

        /// <summary>"Name=&lt;list&gt;;" for each of the page's per-disk lists.</summary>
        internal static string GetData(List<C_Disk> Disks)
        {
            var Lists = new List<KeyValuePair<string, Func<C_Disk, object>>>
            {
                new KeyValuePair<string, Func<C_Disk, object>>("Model", x => x.Model),
                new KeyValuePair<string, Func<C_Disk, object>>("IsSSD", x => x.Kind == "HDD" ? 0 : 1),
                new KeyValuePair<string, Func<C_Disk, object>>("Temperature", x => x.Temperature),
                new KeyValuePair<string, Func<C_Disk, object>>("LifeCycle", x => x.LifeCycle),
                new KeyValuePair<string, Func<C_Disk, object>>("TotalDiskSize", x => x.TotalMB),
                new KeyValuePair<string, Func<C_Disk, object>>("FreeDiskSize", x => x.FreeMB),
                new KeyValuePair<string, Func<C_Disk, object>>("PowerOnHours", x => x.PowerOnHours),
                new KeyValuePair<string, Func<C_Disk, object>>("SizeUsage", x => x.TotalMB > 0 ? Math.Round(x.UsedMB * 100 / x.TotalMB) : 0),
                new KeyValuePair<string, Func<C_Disk, object>>("UseSize", x => x.UsedMB),
                new KeyValuePair<string, Func<C_Disk, object>>("FreeSizePercent", x => x.TotalMB > 0 ? Math.Round(x.FreeMB * 100 / x.TotalMB) : 0),
                new KeyValuePair<string, Func<C_Disk, object>>("SerialNumber", x => x.SerialNumber),
                new KeyValuePair<string, Func<C_Disk, object>>("FirmwareRev", x => x.FirmwareRev),
                new KeyValuePair<string, Func<C_Disk, object>>("TransferMode", x => BusName(x.BusType)),
                new KeyValuePair<string, Func<C_Disk, object>>("MaxTransferMode", x => BusName(x.BusType))
            };
            return "DiskCount=" + Disks.Count + ";" + string.Concat(Lists.Select(x => x.Key + "=" + C_Disk.List(Disks, x.Value) + ";"));
        }

        /// <summary>DirectStorage needs an NVMe drive and Windows 10 1909 (build 18363) or later.</summary>
        internal static bool IsDirectStorageReady(C_Disk Disk)
        {
            int Build;
            int.TryParse(C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber"), out Build);
            return Disk.BusType == 17 && Build >= 18363;
        }

        /// <summary>
        /// The storage report the page reads a RAID volume's size from: a "Get-PhysicalDisk" part
        /// of "Name : value" lines per disk, parted by "--", then a "Get-Partition" part.
        /// </summary>
        private static bool WriteStorageLog(List<C_Disk> Disks)
        {
            if (Disks == null)
            {
                return false;
            }
            StringBuilder Log = new StringBuilder("Get-PhysicalDisk\r\n");
            foreach (C_Disk Disk in Disks)
            {
                Log.Append("--\r\nFriendlyName : " + Disk.Model + "\r\nBusType : " + BusName(Disk.BusType) + "\r\nAllocatedSize : " + Disk.AllocatedSize + "\r\n");
            }
            Log.Append("Get-Partition\r\n");
            foreach (C_Disk Disk in Disks)
            {
                foreach (string Letter in Disk.Letters)
                {
                    Log.Append("--\r\nDiskNumber : " + Disk.Number + "\r\nDriveLetter : " + Letter.TrimEnd(':') + "\r\n");
                }
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DataCenter.Path_StorageLog));
                File.WriteAllText(DataCenter.Path_StorageLog, Log.ToString());
                return true;
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Diagnosis storage log : " + Exp.Message);
                return false;
            }
        }

        /// <summary>The model names the package data lists for this component, by device type.</summary>
        private static string SSDList()
        {
            PackageDetailV1 Package = DataCenter.PlatformInfo.PackageData == null || DataCenter.PlatformInfo.PackageData.DefinePackage == null ? null
                : DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component == DataCenter.ComponentName);
            if (Package == null || Package.Support == null || Package.Support.DeviceType == null || Package.Support.DeviceID == null)
            {
                return "";
            }
            return EX_JSON.JSONSerializer(Package.Support.DeviceType.Select((Type, i) => new Dictionary<string, object> { { "Type", Type }, { "DeviceID", i < Package.Support.DeviceID.Length ? Package.Support.DeviceID[i] : null } }).ToList());
        }

        private static bool InitPerformance()
        {
            try
            {
                if (DiskCounter == null)
                {
                    DiskCounter = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total");
                    DiskCounter.NextValue();
                }
                C_Registry.SetKeyValue(DataCenter.RegPath, "Performance_init", 2, RegistryValueKind.DWord);
                return true;
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Diagnosis performance : " + Exp.Message);
                return false;
            }
        }

        private static int DiskLoad()
        {
            try
            {
                return DiskCounter == null ? 0 : (int)Math.Min(100, Math.Round(DiskCounter.NextValue()));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static int MemoryLoad()
        {
            return (int)C_Memory.Status().dwMemoryLoad;
        }

        private static string ProgressFolder()
        {
            return DataCenter.PlatformInfo.Path_Root + @"System Diagnosis\ActiphyBackup";
        }

        private static string ProcessText(int ProcessID)
        {
            return ProcessID > 0 ? ProcessID.ToString(CultureInfo.InvariantCulture) : "";
        }

        /// <summary>Ends the image engine's process the page started.</summary>
        private static bool Close(string ProcessID)
        {
            int ID;
            if (!int.TryParse(ProcessID, out ID) || ID <= 0)
            {
                return false;
            }
            try
            {
                Process.GetProcessById(ID).Kill();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string BusName(int BusType)
        {
            string Name;
            return BusNames.TryGetValue(BusType, out Name) ? Name : BusType.ToString(CultureInfo.InvariantCulture);
        }

        private static byte[] Reply(string Text)
        {
            return Encoding.UTF8.GetBytes(Text);
        }
    }
}

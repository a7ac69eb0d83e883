using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CS_CommonAPI;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The notebook page's requests: the battery's charge limit in the embedded controller, the
    /// battery calibration program, and the drive lists and DirectStorage state the page shows.
    /// Replies are UTF-8 text, except the controller's memory (four bytes).
    /// </summary>
    internal static class C_NB_Feedback
    {
        internal static byte[] DataResponse(string Request)
        {
            string[] Fields = Request.Split(';');
            List<C_SSD> Drives = DataCenter.Drives ?? new List<C_SSD>();
            switch (Fields[0])
            {
                case "WriteECtoBatteryMode":
                    int Mode;
                    bool Written = int.TryParse(Fields.Length > 1 ? Fields[1] : "", out Mode) && Mode >= 0 && Mode < DataCenter.ChargeLimit.Length
                        && BatteryChargeEC.Write(DataCenter.ChargeLimit[Mode]);
                    return Reply(Written ? "True" : "False");
                case "ReadECBatteryMemory":
                    return BatteryChargeEC.Read();
                case "CallBatteryCalibration":
                    return Reply(CallBatteryCalibration() ? "True" : "False");
                case "SSD_InitDLL":
                    return Reply(Init() ? "True" : "False");
                case "SSD_ReleaseDLL":
                    DataCenter.Drives = null;
                    return Reply("True");
                case "SSD_GetDiskCount":
                    return Reply(Drives.Count.ToString(CultureInfo.InvariantCulture));
                case "SSD_GetModel":
                    return Reply(C_SSD.List(Drives, x => x.Model));
                case "SSD_GetTemperature":
                    return Reply(C_SSD.List(Drives, x => x.Temperature));
                case "SSD_GetLifeCycle":
                    return Reply(C_SSD.List(Drives, x => x.LifeCycle));
                case "SSD_GetTotalDiskSize":
                    return Reply(C_SSD.List(Drives, x => x.TotalMB));
                case "SSD_GetFreeDiskSize":
                    return Reply(C_SSD.List(Drives, x => Math.Round(x.FreeMB, 1)));
                case "SSD_GetDriveMap":
                    return Reply(C_SSD.List(Drives, x => string.Concat(x.Letters)));
                case "SSD_GetDirectStorageStatus":
                case "SSD_RunDirectStorageDiagnosis":
                    return Reply(DirectStorageStatus(Drives, BuildNumber()));
            }
            return null;
        }

        /// <summary>Scans the drives once; true when the storage management answered.</summary>
        private static bool Init()
        {
            if (DataCenter.Drives != null)
            {
                return true;
            }
            try
            {
                DataCenter.Drives = C_SSD.Scan<C_SSD>();
                return true;
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Diagnosis drives : " + Exp.Message);
                return false;
            }
        }

        /// <summary>
        /// "&lt;drive&gt;,&lt;true|false&gt;" for each drive: DirectStorage needs an NVMe drive and
        /// Windows 10 1909 (build 18363) or later. "" when there are no drives.
        /// </summary>
        internal static string DirectStorageStatus(List<C_SSD> Drives, int Build)
        {
            return string.Join(",", Drives.Select(x => x.Kind + "_" + x.Model.Replace(",", " ") + "," + (x.BusType == 17 && Build >= 18363 ? "true" : "false")));
        }

        private static int BuildNumber()
        {
            int Build;
            int.TryParse(C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber"), out Build);
            return Build;
        }

        /// <summary>Starts the calibration program, where the page finds it, in the signed-in user's session.</summary>
        private static bool CallBatteryCalibration()
        {
            string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\";
            string Program = new[] { @"PELRAVEL NBFoundation Service\PELRAVELBatteryCalibration.exe", @"Battery Calibration\PELRAVELBatteryCalibration.exe" }
                .Select(x => Folder + x).FirstOrDefault(File.Exists);
            if (Program == null)
            {
                return false;
            }
            try
            {
                EX_Task.ExecuteTask(Program, "", "", DataCenter.PlatformInfo.CurUserFullName, true);
                return true;
            }
            catch (Exception Exp)
            {
                C_Log.Print("Battery calibration : " + Exp.Message);
                return false;
            }
        }

        private static byte[] Reply(string Text)
        {
            return Encoding.UTF8.GetBytes(Text);
        }
    }
}

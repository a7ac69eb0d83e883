/*
 * Windows service that periodically samples machine state and hands it to cfunction for storage.
 * OnStart reads a StopService registry flag; unless it is true, a backup timer runs
 * Timer_backup_Elapsed, which, once the database exists, switches to hourly and writes resource
 * usage, per-process top users, fan speeds and temperatures. Once per calendar day it also writes
 * display, battery, disk and installed-program data. A second timer, started whatever the flag
 * says, appends battery readings to a CSV file. The Log methods read the shared str_queryTime and
 * performanceMonitor, so each tick must set both before calling them.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceProcess;
using System.Timers;
using System.Configuration.Install;
using System.Windows.Forms;
using IniParser;
using Microsoft.Win32;
using System.Security.Principal;
using System.Security.AccessControl;
using SCM_Service.Libraries;
using SCM_Service.function;
using SCM_Service.Controls.PerfMon;
using System.Data.OleDb;
using System.Threading;
using SCM_Service.Controls;

namespace SCM_Service
{
    public class AlroVio : ServiceBase
    {
        /// <summary>
        /// Drives the database logging. It is created only when the stop flag is off, so it can
        /// stay null, which OnStop and the tick check for.
        /// </summary>
        private System.Timers.Timer Timer_backup;
        private System.Timers.Timer Timer_AI_Battery;
        /// <summary>
        /// Last row number used for the ResourceUsage table; 0 means it has not yet been read from
        /// the database.
        /// </summary>
        private int int_DBColumn = 0;
        /// <summary>
        /// Timestamp stamped on every row of one backup tick, so all rows written in that tick
        /// share a single time value.
        /// </summary>
        private string str_queryTime = DateTime.Now.ToString();
        /// <summary>
        /// Recreated at the start of each backup tick; each Log method calls UpdateAll on it before
        /// reading values.
        /// </summary>
        private PerformanceMonitor performanceMonitor;
        /// <summary>
        /// Stays false when the registry value is absent, so logging is on by default.
        /// </summary>
        private bool bool_stopService;

        /// <summary>
        /// 必要的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AlroVio()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // The value is read only if present. Convert.ToBoolean turns a "True"/"False"
                // string or a nonzero number into the flag; a value it cannot convert throws, and
                // the empty catch then leaves both timers unstarted.
                if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Dragon Center", "StopService", null) != null)
                {
                    bool_stopService = Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Dragon Center", "StopService", null));
                }

                if (bool_stopService == false)
                {
                    //開啟資料紀錄
                    this.Timer_backup = new System.Timers.Timer();
                    //20分鐘取一次
                    this.Timer_backup.Interval = 1200000;
                    this.Timer_backup.Elapsed += new ElapsedEventHandler(Timer_backup_Elapsed);
                    // The first backup tick fires 20 minutes after start. The handler then raises
                    // the interval to one hour, so writes land at roughly 20 min, 1 h 20 min, 2 h
                    // 20 min and so on.
                    this.Timer_backup.Start();
                }
                //開啟紀錄AI Battery資料
                this.Timer_AI_Battery = new System.Timers.Timer();
                // The 1 s interval only makes the first battery sample come right after start. The
                // handler then sets 10 minutes, so samples follow at about 1 s, 10 min 1 s, 20 min
                // 1 s.
                this.Timer_AI_Battery.Interval = 1000;
                this.Timer_AI_Battery.Elapsed += new ElapsedEventHandler(Timer_AI_Battery_Elapsed);
                this.Timer_AI_Battery.Start();
            }
            catch
            {

            }
        }
        private void Timer_AI_Battery_Elapsed(Object sender, ElapsedEventArgs e)
        {
            //更改為10分鐘執行一次
            Timer_AI_Battery.Interval = 600000;
            // BatteryLifePercent from SystemInformation is a fraction from 0 to 1, so 0.85 is
            // written as 85. The CSV line also gets "AC" when the power line status is "Online"
            // and "DC" for any other status.
            BatteryInfoList batteryinfo = BatteryInfo.GetBatteryInfo();

            //記錄為csv
            cfunction.InsertBatteryInfoToCSVFile(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), batteryinfo.DesignedCapacity.ToString(), batteryinfo.FullChargedCapacity.ToString(), batteryinfo.PowerLineStatus == "Online" ? "AC" : "DC", (SystemInformation.PowerStatus.BatteryLifePercent * 100).ToString()); //電量從NT端系統API取
        }

        /// <summary>
        /// Logs only when CreateAccessDB reports success; otherwise nothing is written and the
        /// interval stays at 20 minutes, so the next attempt comes sooner.
        /// </summary>
        private void Timer_backup_Elapsed(Object sender, ElapsedEventArgs e)
        {
            performanceMonitor = new PerformanceMonitor();
            if (cfunction.CreateAccessDB() == true)
            {
                if (Timer_backup != null)
                {
                    //修改為每隔1小時取一次
                    Timer_backup.Interval = 3600000;
                }

                //時間
                str_queryTime = DateTime.Now.ToString();

                // The date part is compared with the newest date stored in DriverUtility, so the
                // daily block runs on the first successful tick of each new day. The round trip
                // through ToString and Convert.ToDateTime uses the current culture both ways.
                string NTqueryTime = Convert.ToDateTime(str_queryTime).ToString("yyyy/MM/dd");

                if (cfunction.GetNewDateTimeFormDB("DriverUtility", true) != NTqueryTime)
                {
                    Log_Display_Battery_StorageInfo(); //每天
                    // The driver list fills DriverUtility, whose newest date gates this block.
                    Log_DriverList();
                }

                // Usage, fan and temperature rows are written on every tick, after the daily block.
                LogPerformanceUsageToDB();
                Log_FanTemp();
            }
        }

        //每小時
        private void Log_FanTemp()
        {
            // UpdateAll refreshes the readings just before the four values are read; the row
            // carries the tick's str_queryTime, like the usage rows.
            performanceMonitor.UpdateAll();
            cfunction.InsertFan_temp(performanceMonitor.CpuTemperature, performanceMonitor.GpuTemperature, performanceMonitor.CpuFanSpeed, performanceMonitor.GpuFanSpeed, str_queryTime);
        }

        //每天
        private void Log_Display_Battery_StorageInfo()
        {
            // Builds one raw-data row of BIOS and EC versions, power plan, battery and display
            // details, and up to five disk summaries.
            MonitorInfo monitor = Display.GetDisplayInfo();
            BatteryInfoList battery = BatteryInfo.GetBatteryInfo();
            List<string> list = new List<string>();
            foreach (var item in HDSmart.GetSMART())
            {
                string smartinfo = string.Empty;
                string powerCount = string.Empty;
                string loadCount = string.Empty;

                // Only attributes that have data and are marked OK count; a disk lacking either
                // counter leaves that field empty.
                foreach (var attri in item.Value.Attributes)
                {
                    if (attri.Value.HasData && attri.Value.IsOK)
                    {
                        if (attri.Value.Attribute == "Power cycle count")
                        {
                            powerCount = attri.Value.Data.ToString();
                        }
                        else if (attri.Value.Attribute == "Load/Unload cycle count")
                        {
                            loadCount = attri.Value.Data.ToString();
                        }
                    }
                }

                // Fields are joined with a full-width slash, so a disk without counters ends in
                // two empty fields after FreeSpace.
                smartinfo = item.Value.Name + "／" + item.Value.Model + "／" + item.Value.Type + "／" + item.Value.PnPId + "／" + item.Value.Serial + "／" + item.Value.Size + "／" + item.Value.FreeSpace + "／" + powerCount + "／" + loadCount;
                list.Add(smartinfo);
            }
            performanceMonitor.UpdateAll();
            // Disk slots are filled in order. With two disks, slots three to five get empty
            // strings, and a sixth or later disk is not stored.
            cfunction.InsertRawData(cfunction.GetBiosVersion(), cfunction.GetECVersion(), performanceMonitor.PowerPlanName, battery.ID, battery.DesignedCapacity.ToString(), battery.FullChargedCapacity.ToString(), battery.HealthDegree.ToString(), battery.PowerLineStatus, performanceMonitor.BatteryLifePercent.ToString(), monitor.DeviceName, monitor.Resolution, monitor.RefreshRate, monitor.DPI, monitor.Brightness, monitor.Gamma, list.Count >= 1 ? list[0] : "", list.Count >= 2 ? list[1] : "", list.Count >= 3 ? list[2] : "", list.Count >= 4 ? list[3] : "", list.Count >= 5 ? list[4] : "", str_queryTime);
        }

        /// <summary>
        /// Stores the whole list returned by Driver.GetInstalledApplicationList under the tick's
        /// timestamp.
        /// </summary>
        private void Log_DriverList()
        {
            cfunction.InsertDriverVerToDB(Driver.GetInstalledApplicationList(), str_queryTime);
        }

        /// <summary>
        /// Writes one ResourceUsage row and up to three rows each for the top CPU, GPU, memory and
        /// IO processes, all tagged with the same row number so they can be matched. Any exception
        /// ends the method and is discarded, leaving the remaining categories unwritten for that
        /// tick.
        /// </summary>
        private void LogPerformanceUsageToDB()
        {
            try
            {
                performanceMonitor.UpdateAll();

                //DB

                if (int_DBColumn == 0)
                {
                    // The last number is read from the database only while the field is still 0.
                    // For example, if QueryToDB returns 41, this tick writes 42 and the next
                    // writes 43 without querying again.
                    int_DBColumn = cfunction.QueryToDB(cfunction.DBNAME.ResourceUsage);
                }

                int_DBColumn += 1;
                // Ethernet traffic is divided by 1024 before it is stored.
                cfunction.InsertToDB(cfunction.DBNAME.ResourceUsage, int_DBColumn.ToString(), performanceMonitor.CpuUsage.ToString(), performanceMonitor.GpuUsage.ToString(), performanceMonitor.DiskLoading.ToString(), performanceMonitor.MemoryUsage.ToString(), (performanceMonitor.EthernetTraffic / 1024).ToString(), str_queryTime);

                List<Usage> list = performanceMonitor.GetProcessUsage();

                //CPU
                list.Sort(delegate(Usage x, Usage y)
                {
                    // Negating CompareTo sorts descending, so the largest users come first; the
                    // same list is re-sorted for each category below.
                    return -x.CPU_Usage.CompareTo(y.CPU_Usage);
                });
                // Takes at most three processes and skips zero values, so a category can get fewer
                // than three rows or none.
                for (int i = 0; i < list.Count && i < 3; i++)
                {
                    if (list[i].CPU_Usage > 0)
                        cfunction.InsertToDB(cfunction.DBNAME.CPU, int_DBColumn.ToString(), list[i].ProcessName, list[i].CPU_Usage.ToString(), str_queryTime);
                }

                //GPU
                list.Sort(delegate(Usage x, Usage y)
                {
                    return -x.GPU_Usage.CompareTo(y.GPU_Usage);
                });
                for (int i = 0; i < list.Count && i < 3; i++)
                {
                    if (list[i].GPU_Usage > 0)
                        cfunction.InsertToDB(cfunction.DBNAME.GPU, int_DBColumn.ToString(), list[i].ProcessName, list[i].GPU_Usage.ToString(), str_queryTime);
                }

                //RAM
                list.Sort(delegate(Usage x, Usage y)
                {
                    return -x.Memory_Usage.CompareTo(y.Memory_Usage);
                });
                for (int i = 0; i < list.Count && i < 3; i++)
                {
                    if (list[i].Memory_Usage > 0)
                        cfunction.InsertToDB(cfunction.DBNAME.MEMORY, int_DBColumn.ToString(), list[i].ProcessName, list[i].Memory_Usage.ToString(), str_queryTime);
                }

                //IO
                list.Sort(delegate(Usage x, Usage y)
                {
                    return -x.IO_Usage.CompareTo(y.IO_Usage);
                });
                for (int i = 0; i < list.Count && i < 3; i++)
                {
                    if (list[i].IO_Usage > 0)
                        cfunction.InsertToDB(cfunction.DBNAME.IO, int_DBColumn.ToString(), list[i].ProcessName, list[i].IO_Usage.ToString(), str_queryTime);
                }

                list = null;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Stops both timers and drops the references; the backup tick tests Timer_backup for null
        /// before changing its interval. A handler already running when OnStop is called is not
        /// waited for.
        /// </summary>
        protected override void OnStop()
        {
            if (Timer_backup != null)
            {
                Timer_backup.Stop();
                Timer_backup = null;
            }

            if (Timer_AI_Battery != null)
            {
                this.Timer_AI_Battery.Stop();
                Timer_AI_Battery = null;
            }
        }

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // AlroVio
            // 
            this.ServiceName = "PELRAVEL Service";
        }
        #endregion
    }

}

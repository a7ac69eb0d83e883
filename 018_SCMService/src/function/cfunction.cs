using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using SCM_Service.Libraries;

namespace SCM_Service.function
{
    /// <summary>
    /// The service's store: an Access database (Constants.__DB_NAME in the application settings
    /// folder, through the Jet OLE DB provider) for the hardware logs, and a CSV file in the AI
    /// battery folder for the battery log. Every call opens its own connection; a failure is
    /// swallowed and shows as false, 0 or "".
    /// </summary>
    public static class cfunction
    {
        /// <summary>
        /// The per-tick usage tables: ResourceUsage holds the machine's totals, the others the top
        /// processes by CPU, GPU, memory and I/O.
        /// </summary>
        public enum DBNAME
        {
            ResourceUsage,
            CPU,
            GPU,
            MEMORY,
            IO
        }

        private const string BatteryCSVFileName = "BatteryInfo.csv";
        private const string BatteryCSVHeader = "Time,DesignedCapacity,FullChargedCapacity,PowerSource,BatteryLifePercent";

        /// <summary>
        /// The battery CSV's folder: Constants.__FOLDER_PATH_AI_BATTERY__ unless set before. The
        /// default is read through a delegate, so Constants (whose initialiser registers a window
        /// message through user32) is loaded only when the default is used.
        /// </summary>
        internal static string AIBatteryFolder;
        private static readonly Lazy<string> DefaultAIBatteryFolder = new Lazy<string>(() => Constants.__FOLDER_PATH_AI_BATTERY__);

        /// <summary>
        /// The tables and their columns. ID is a number and QueryTime a date; every other column is
        /// text.
        /// </summary>
        private static readonly Dictionary<string, string[]> Tables = new Dictionary<string, string[]>
        {
            { DBNAME.ResourceUsage.ToString(), new[] { "ID", "CPU", "GPU", "Disk", "Memory", "Network", "QueryTime" } },
            { DBNAME.CPU.ToString(), new[] { "ID", "ProcessName", "Usage", "QueryTime" } },
            { DBNAME.GPU.ToString(), new[] { "ID", "ProcessName", "Usage", "QueryTime" } },
            { DBNAME.MEMORY.ToString(), new[] { "ID", "ProcessName", "Usage", "QueryTime" } },
            { DBNAME.IO.ToString(), new[] { "ID", "ProcessName", "Usage", "QueryTime" } },
            { "Fan_Temp", new[] { "CpuTemperature", "GpuTemperature", "CpuFanSpeed", "GpuFanSpeed", "QueryTime" } },
            { "RawData", new[] { "BiosVersion", "ECVersion", "PowerPlan", "BatteryID", "DesignedCapacity", "FullChargedCapacity", "HealthDegree", "PowerLineStatus", "BatteryLifePercent",
                                 "MonitorName", "Resolution", "RefreshRate", "DPI", "Brightness", "Gamma", "Disk1", "Disk2", "Disk3", "Disk4", "Disk5", "QueryTime" } },
            { "DriverUtility", new[] { "DisplayName", "DisplayVersion", "Publisher", "InstallDate", "QueryTime" } }
        };

        private static string DBPath
        {
            get { return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__DB_NAME); }
        }

        private static string ConnectionString
        {
            get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DBPath + ";"; }
        }

        /// <summary>
        /// Makes the settings folder, the database file (through ADOX) and any missing table.
        /// True when all of them are there.
        /// </summary>
        public static bool CreateAccessDB()
        {
            try
            {
                if (!Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__))
                    FileProcess.CreateAppDataFolders(true);

                if (!File.Exists(DBPath))
                {
                    Type catalogType = Type.GetTypeFromProgID("ADOX.Catalog");
                    if (catalogType == null)
                        return false;
                    object catalog = Activator.CreateInstance(catalogType);
                    try
                    {
                        object connection = catalogType.InvokeMember("Create", BindingFlags.InvokeMethod, null, catalog, new object[] { ConnectionString });
                        // The catalog keeps the new file open until its connection closes.
                        connection?.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, connection, null);
                    }
                    finally
                    {
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(catalog);
                    }
                }

                using (OleDbConnection conn = new OleDbConnection(ConnectionString))
                {
                    conn.Open();
                    DataTable schema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    HashSet<string> existing = new HashSet<string>(schema.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["TABLE_NAME"])), StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, string[]> table in Tables)
                    {
                        if (existing.Contains(table.Key))
                            continue;
                        string columns = string.Join(", ", table.Value.Select(c => "[" + c + "] " + ColumnType(c)));
                        using (OleDbCommand cmd = new OleDbCommand("CREATE TABLE [" + table.Key + "] (" + columns + ")", conn))
                            cmd.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string ColumnType(string column)
        {
            if (column == "ID")
                return "LONG";
            if (column == "QueryTime")
                return "DATETIME";
            return "TEXT(255)";
        }

        /// <summary>
        /// One row of a usage table, values in column order: ID first, QueryTime last.
        /// </summary>
        public static bool InsertToDB(DBNAME table, params string[] values)
        {
            return Insert(table.ToString(), values);
        }

        /// <summary>
        /// The highest ID in the table, 0 when it is empty or cannot be read.
        /// </summary>
        public static int QueryToDB(DBNAME table)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(ConnectionString))
                using (OleDbCommand cmd = new OleDbCommand("SELECT MAX([ID]) FROM [" + table + "]", conn))
                {
                    conn.Open();
                    object max = cmd.ExecuteScalar();
                    return max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max);
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static bool InsertFan_temp(int cpuTemperature, int gpuTemperature, int cpuFanSpeed, int gpuFanSpeed, string queryTime)
        {
            return Insert("Fan_Temp", new[] { cpuTemperature.ToString(), gpuTemperature.ToString(), cpuFanSpeed.ToString(), gpuFanSpeed.ToString(), queryTime });
        }

        public static bool InsertRawData(string biosVersion, string ecVersion, string powerPlan, string batteryID, string designedCapacity, string fullChargedCapacity,
                                         string healthDegree, string powerLineStatus, string batteryLifePercent, string monitorName, string resolution, string refreshRate,
                                         string dpi, string brightness, string gamma, string disk1, string disk2, string disk3, string disk4, string disk5, string queryTime)
        {
            return Insert("RawData", new[] { biosVersion, ecVersion, powerPlan, batteryID, designedCapacity, fullChargedCapacity, healthDegree, powerLineStatus, batteryLifePercent,
                                             monitorName, resolution, refreshRate, dpi, brightness, gamma, disk1, disk2, disk3, disk4, disk5, queryTime });
        }

        /// <summary>
        /// One DriverUtility row per installed program, all with the same QueryTime.
        /// </summary>
        public static bool InsertDriverVerToDB(List<Driver> drivers, string queryTime)
        {
            bool ok = true;
            foreach (Driver driver in drivers)
                ok &= Insert("DriverUtility", new[] { driver.DisplayName, driver.DisplayVersion, driver.Publisher, driver.InstallDate, queryTime });
            return ok;
        }

        /// <summary>
        /// The newest QueryTime in the table; with dateOnly as "yyyy/MM/dd" (the form AlroVio
        /// compares with), otherwise in full. "" when the table is empty or cannot be read.
        /// </summary>
        public static string GetNewDateTimeFormDB(string table, bool dateOnly)
        {
            try
            {
                using (OleDbConnection conn = new OleDbConnection(ConnectionString))
                using (OleDbCommand cmd = new OleDbCommand("SELECT MAX([QueryTime]) FROM [" + table + "]", conn))
                {
                    conn.Open();
                    object max = cmd.ExecuteScalar();
                    if (max == null || max == DBNull.Value)
                        return "";
                    DateTime newest = Convert.ToDateTime(max);
                    return dateOnly ? newest.ToString("yyyy/MM/dd") : newest.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Appends one line to the AI battery CSV, writing the header first when the file is new.
        /// </summary>
        public static bool InsertBatteryInfoToCSVFile(string time, string designedCapacity, string fullChargedCapacity, string powerSource, string batteryLifePercent)
        {
            try
            {
                string folder = AIBatteryFolder ?? DefaultAIBatteryFolder.Value;
                FileProcess.CreateFolder(folder);
                string file = Path.Combine(folder, BatteryCSVFileName);
                bool isNew = !File.Exists(file);
                using (StreamWriter writer = new StreamWriter(file, true, Encoding.UTF8))
                {
                    if (isNew)
                        writer.WriteLine(BatteryCSVHeader);
                    writer.WriteLine(string.Join(",", time, designedCapacity, fullChargedCapacity, powerSource, batteryLifePercent));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetBiosVersion()
        {
            try
            {
                return Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BIOSVersion", "")) ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The embedded controller's firmware version from the SMBIOS ("major.minor"); "" when the
        /// firmware does not report it (255).
        /// </summary>
        public static string GetECVersion()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT EmbeddedControllerMajorVersion, EmbeddedControllerMinorVersion FROM Win32_BIOS"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        int major = Convert.ToInt32(mo["EmbeddedControllerMajorVersion"] ?? 255);
                        int minor = Convert.ToInt32(mo["EmbeddedControllerMinorVersion"] ?? 255);
                        if (major != 255)
                            return major + "." + minor;
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        private static bool Insert(string table, string[] values)
        {
            try
            {
                string[] columns = Tables[table];
                using (OleDbConnection conn = new OleDbConnection(ConnectionString))
                using (OleDbCommand cmd = new OleDbCommand("INSERT INTO [" + table + "] ([" + string.Join("], [", columns) + "]) VALUES (" + string.Join(", ", columns.Select(c => "?")) + ")", conn))
                {
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (columns[i] == "ID")
                            cmd.Parameters.Add("p" + i, OleDbType.Integer).Value = Convert.ToInt32(values[i]);
                        else if (columns[i] == "QueryTime")
                            cmd.Parameters.Add("p" + i, OleDbType.Date).Value = Convert.ToDateTime(values[i]);
                        else
                            cmd.Parameters.Add("p" + i, OleDbType.VarWChar).Value = values[i] ?? "";
                    }
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Opens a SQLite database file kept under the common application data folder, creating the folder
 * and an empty file when absent. It then loads every row of the ALL_Status table into one list per
 * component: CPU, RAM, disk, fan and GPU. Connect_DB must run first, because it opens the
 * connection and builds the single command object that Read_DB reuses. Disconnect_DB closes that
 * connection. Read_DB reads columns by fixed ordinal, so the table's column order is part of the
 * contract.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Management;
using System.IO;

namespace UC_Analysis
{
    class Data_Input
    {
        /// <summary>
        /// Opened by Connect_DB and left open until Disconnect_DB; sqlite_cmd is created from it
        /// and reused by every Read_DB call.
        /// </summary>
        private SQLiteConnection sqlite_connect;
        private SQLiteCommand sqlite_cmd;

        private string folderName = "";
        private string fileName = "";

        /// <summary>
        /// Number of rows read by the last Read_DB, which equals the length of CPU_Data, RAM_Data,
        /// Disk_Data and GPU_Data.
        /// </summary>
        internal int count = 0;
        internal int sync = 0;

        /// <summary>
        /// Each list holds one entry per row from the last Read_DB, in reader order. The single
        /// struct beside it is scratch space that is filled for each row and then copied into the
        /// list by Add, since these are structs.
        /// </summary>
        internal List<CPU_Status> CPU_Data = new List<CPU_Status>();
        internal CPU_Status CPU_status;

        internal List<RAM_Status> RAM_Data = new List<RAM_Status>();
        internal RAM_Status RAM_status;
        internal double scale_page;

        internal List<Disk_Status> Disk_Data = new List<Disk_Status>();
        internal Disk_Status Disk_status;
        internal double scale_disk;
        internal double scale_disk2;
        internal double scale_disk3;
        internal double scale_disk4;
        internal int disk_temp = 1;

        internal List<Fan_Status> Fan_Data = new List<Fan_Status>();
        internal Fan_Status Fan_status;
        internal double scale_fan = 8000;

        internal List<GPU_Status> GPU_Data = new List<GPU_Status>();
        internal GPU_Status GPU_status;


        /// <summary>
        /// Directory.CreateDirectory does nothing when the folder already exists, so repeated calls
        /// leave it as it is.
        /// </summary>
        internal void Connect_DB()
        {
            fileName = "PerfAnal_DB.db";
            folderName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Performance Analysis\\History\\";
            Directory.CreateDirectory(folderName);

            // SQLiteConnection.CreateFile writes an empty database file. Both branches then build
            // the same connection string, so the only difference is whether the file is created
            // first.
            if (!File.Exists(folderName + fileName))
            {
                SQLiteConnection.CreateFile(folderName + fileName);
                sqlite_connect = new SQLiteConnection("Data source=" + folderName + fileName);
            }
            else
            {
                sqlite_connect = new SQLiteConnection("Data source=" + folderName + fileName);
            }

            // The command is bound to this open connection, so Read_DB only works between
            // Connect_DB and Disconnect_DB.
            sqlite_connect.Open();
            sqlite_cmd = sqlite_connect.CreateCommand();
        }


        /// <summary>
        /// Replaces the contents of all five lists with the table's rows. Columns 0 and 1 are never
        /// read; CPU uses 2–8, RAM 9–15, disk 16–36, GPU 37–44 and fans 45–48.
        /// </summary>
        internal void Read_DB()
        {
            sqlite_cmd.CommandText = "SELECT * FROM ALL_Status";

            SQLiteDataReader sqlite_datareader;
            sqlite_datareader = sqlite_cmd.ExecuteReader();

            // Clearing first means a second call does not append duplicates; on an empty table
            // every list ends empty and count is 0.
            CPU_Data.Clear();
            RAM_Data.Clear();
            Disk_Data.Clear();
            Fan_Data.Clear();
            GPU_Data.Clear();

            count = 0;

            while (sqlite_datareader.Read())
            {
                count++;

                CPU_status.usage = sqlite_datareader.GetDouble(2);
                // A Degree_Temperature of 0 keeps the stored value, and any other value applies
                // the formula below. For example, a stored 50 gives 50·9 = 450, /5 = 90, +32 =
                // 122, /2 = 61, and Math.Round to 0 digits keeps 61; exact halves round to the
                // even neighbour.
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    CPU_status.temp = sqlite_datareader.GetDouble(3);
                }
                else
                {
                    CPU_status.temp = Math.Round(((((sqlite_datareader.GetDouble(3) * 9) / 5) + 32) / 2), 0);
                }
                // A new list per row is required because the struct copy stored in CPU_Data shares
                // this Top5 reference. Reusing one list would make every stored row show the last
                // row's names.
                CPU_status.Top5 = new List<string>();
                CPU_status.Top5.Add(sqlite_datareader.GetString(4));
                CPU_status.Top5.Add(sqlite_datareader.GetString(5));
                CPU_status.Top5.Add(sqlite_datareader.GetString(6));
                CPU_status.Top5.Add(sqlite_datareader.GetString(7));
                CPU_status.Top5.Add(sqlite_datareader.GetString(8));
                CPU_Data.Add(CPU_status);

                RAM_status.usage = sqlite_datareader.GetDouble(9);
                RAM_status.page = sqlite_datareader.GetDouble(10);
                RAM_status.Top5 = new List<string>();
                RAM_status.Top5.Add(sqlite_datareader.GetString(11));
                RAM_status.Top5.Add(sqlite_datareader.GetString(12));
                RAM_status.Top5.Add(sqlite_datareader.GetString(13));
                RAM_status.Top5.Add(sqlite_datareader.GetString(14));
                RAM_status.Top5.Add(sqlite_datareader.GetString(15));
                RAM_Data.Add(RAM_status);

                // Each of the four disk slots takes usage, read, write and temp from four
                // consecutive columns in that order (16–19, 20–23, 24–27, 28–31), even though temp
                // is assigned before read and write.
                Disk_status.usage = sqlite_datareader.GetDouble(16);
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    Disk_status.temp = sqlite_datareader.GetDouble(19);
                }
                else
                {
                    Disk_status.temp = Math.Round(((((sqlite_datareader.GetDouble(19) * 9) / 5) + 32) / 2), 0);
                }
                Disk_status.read = sqlite_datareader.GetDouble(17);
                Disk_status.write = sqlite_datareader.GetDouble(18);
                Disk_status.usage2 = sqlite_datareader.GetDouble(20);
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    Disk_status.temp2 = sqlite_datareader.GetDouble(23);
                }
                else
                {
                    Disk_status.temp2 = Math.Round(((((sqlite_datareader.GetDouble(23) * 9) / 5) + 32) / 2), 0);
                }
                Disk_status.read2 = sqlite_datareader.GetDouble(21);
                Disk_status.write2 = sqlite_datareader.GetDouble(22);
                Disk_status.usage3 = sqlite_datareader.GetDouble(24);
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    Disk_status.temp3 = sqlite_datareader.GetDouble(27);
                }
                else
                {
                    Disk_status.temp3 = Math.Round(((((sqlite_datareader.GetDouble(27) * 9) / 5) + 32) / 2), 0);
                }
                Disk_status.read3 = sqlite_datareader.GetDouble(25);
                Disk_status.write3 = sqlite_datareader.GetDouble(26);
                Disk_status.usage4 = sqlite_datareader.GetDouble(28);
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    Disk_status.temp4 = sqlite_datareader.GetDouble(31);
                }
                else
                {
                    Disk_status.temp4 = Math.Round(((((sqlite_datareader.GetDouble(31) * 9) / 5) + 32) / 2), 0);
                }
                Disk_status.read4 = sqlite_datareader.GetDouble(29);
                Disk_status.write4 = sqlite_datareader.GetDouble(30);
                Disk_status.Top5 = new List<string>();
                Disk_status.Top5.Add(sqlite_datareader.GetString(32));
                Disk_status.Top5.Add(sqlite_datareader.GetString(33));
                Disk_status.Top5.Add(sqlite_datareader.GetString(34));
                Disk_status.Top5.Add(sqlite_datareader.GetString(35));
                Disk_status.Top5.Add(sqlite_datareader.GetString(36));
                Disk_Data.Add(Disk_status);

                // FieldCount is fixed for the whole result set, so either every row adds a fan
                // entry or none does. With 46 or fewer columns, Fan_Data stays empty while the
                // other lists fill.
                if (sqlite_datareader.FieldCount > 46)
                {
                    Fan_status.speed1 = sqlite_datareader.GetDouble(45);
                    Fan_status.speed2 = sqlite_datareader.GetDouble(46);
                    Fan_status.speed3 = sqlite_datareader.GetDouble(47);
                    Fan_status.speed4 = sqlite_datareader.GetDouble(48);
                    Fan_Data.Add(Fan_status);
                }

                GPU_status.usage = sqlite_datareader.GetDouble(37);
                GPU_status.mem = sqlite_datareader.GetDouble(38);
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {
                    GPU_status.temp = sqlite_datareader.GetDouble(39);
                }
                else
                {
                    GPU_status.temp = Math.Round(((((sqlite_datareader.GetDouble(39) * 9) / 5) + 32) / 2), 0);
                }
                GPU_status.Top5 = new List<string>();
                GPU_status.Top5.Add(sqlite_datareader.GetString(40));
                GPU_status.Top5.Add(sqlite_datareader.GetString(41));
                GPU_status.Top5.Add(sqlite_datareader.GetString(42));
                GPU_status.Top5.Add(sqlite_datareader.GetString(43));
                GPU_status.Top5.Add(sqlite_datareader.GetString(44));
                GPU_Data.Add(GPU_status);
            }

            sqlite_datareader.Close();
        }



        /// <summary>
        /// These are value types: copying one copies the numbers but shares the Top5 list
        /// reference.
        /// </summary>
        internal struct CPU_Status
        {
            internal double usage;
            internal double temp;
            internal List<string> Top5;
        }
        internal struct RAM_Status
        {
            internal double usage;
            internal double page;
            internal List<string> Top5;
        }
        /// <summary>
        /// Holds four disks. The unsuffixed fields come from columns 16–19, and suffixes 2 to 4
        /// come from the next three groups of four.
        /// </summary>
        internal struct Disk_Status
        {
            internal double usage;
            internal double temp;
            internal double read;
            internal double write;
            internal double usage2;
            internal double temp2;
            internal double read2;
            internal double write2;
            internal double usage3;
            internal double temp3;
            internal double read3;
            internal double write3;
            internal double usage4;
            internal double temp4;
            internal double read4;
            internal double write4;
            internal List<string> Top5;
        }
        /// <summary>
        /// Speeds come from columns 45–48 and are filled only when the table has more than 46
        /// columns.
        /// </summary>
        internal struct Fan_Status
        {
            internal double speed1;
            internal double speed2;
            internal double speed3;
            internal double speed4;
        }
        internal struct GPU_Status
        {
            internal double usage;
            internal double mem;
            internal double temp;
            internal List<string> Top5;
        }


        /// <summary>
        /// The empty catch swallows any failure from Close, including a NullReferenceException when
        /// Connect_DB never ran, so callers can invoke this unconditionally.
        /// </summary>
        internal void Disconnect_DB()
        {
            try
            {
                sqlite_connect.Close();
            }
            catch
            { }
        }
    }
}

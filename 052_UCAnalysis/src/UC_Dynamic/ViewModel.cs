/*
 * Loads stored performance history rows from a SQLite file and turns them into chart point series
 * for CPU, RAM, two disks, GPU and, when present, fans. The ViewModel constructor drives the
 * shared DataCenter.data_Input instance through Connect_DB, Read_DB and Disconnect_DB in that
 * order, then reads the lists it filled. It writes the computed page and disk scales and a
 * disk-temperature flag back onto that instance for other code to read. Perf_Fn sends start,
 * check, init, stop and exit requests through CS_CommonAPI.C_Client and picks the newest history
 * file by parsing file names.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace UC_Dynamic
{
    /// <summary>
    /// Built once per chart load; all series are filled in the constructor, so a new instance is
    /// needed to pick up fresh database contents.
    /// </summary>
    public class ViewModel
    {
        /// <summary>
        /// Scratch holder for the peak value of whichever series is being scaled; it is overwritten
        /// three times in a row, once each for page faults, the first disk and the second disk.
        /// </summary>
        private double item;

        /// <summary>
        /// Replaces DataCenter.data_Input with a new instance, so any values left on the old one
        /// are lost. The connect, read and disconnect calls must run in this order because Read_DB
        /// uses the command that Connect_DB creates.
        /// </summary>
        public ViewModel()
        {
            DataCenter.data_Input = new Data_Input();
            DataCenter.data_Input.Connect_DB();
            DataCenter.data_Input.Read_DB();
            DataCenter.data_Input.Disconnect_DB();

            CPU_usage = new ChartValues<ObservablePoint>();
            CPU_temp = new ChartValues<ObservablePoint>();
            RAM_usage = new ChartValues<ObservablePoint>();
            RAM_page = new ChartValues<ObservablePoint>();
            Disk1_usage = new ChartValues<ObservablePoint>();
            Disk1_temp = new ChartValues<ObservablePoint>();
            Disk1_read = new ChartValues<ObservablePoint>();
            Disk1_write = new ChartValues<ObservablePoint>();
            Disk2_usage = new ChartValues<ObservablePoint>();
            Disk2_temp = new ChartValues<ObservablePoint>();
            Disk2_read = new ChartValues<ObservablePoint>();
            Disk2_write = new ChartValues<ObservablePoint>();
            GPU_usage = new ChartValues<ObservablePoint>();
            GPU_mem = new ChartValues<ObservablePoint>();
            GPU_temp = new ChartValues<ObservablePoint>();

            // Fan series are created only when rows carried fan columns; otherwise the four
            // Fan_speed properties stay null, and bindings must allow for that.
            if (DataCenter.data_Input.Fan_Data.Count > 0)
            {
                Fan_speed1 = new ChartValues<ObservablePoint>();
                Fan_speed2 = new ChartValues<ObservablePoint>();
                Fan_speed3 = new ChartValues<ObservablePoint>();
                Fan_speed4 = new ChartValues<ObservablePoint>();
            }

            List<double> List_Page = new List<double>();
            List<double> List_DiskRead = new List<double>();
            List<double> List_DiskWrite = new List<double>();
            List<double> List_DiskRead2 = new List<double>();
            List<double> List_DiskWrite2 = new List<double>();
            // These lists exist only to find the peak values used for scaling. With no rows each
            // peak counts as 0.
            for (int j = 0; j < DataCenter.data_Input.count; j++)
            {
                List_Page.Add(DataCenter.data_Input.RAM_Data[j].page);
                List_DiskRead.Add(DataCenter.data_Input.Disk_Data[j].read);
                List_DiskWrite.Add(DataCenter.data_Input.Disk_Data[j].write);
                List_DiskRead2.Add(DataCenter.data_Input.Disk_Data[j].read2);
                List_DiskWrite2.Add(DataCenter.data_Input.Disk_Data[j].write2);
            }

            item = List_Page.DefaultIfEmpty().Max();
            double test = 100d / item;

            // Scale snaps the peak down to a step value. Example: a page-fault peak of 3000 is
            // above 2500, so the step is 1000. That step is stored as scale_page.
            test = Scale(item);
            DataCenter.data_Input.scale_page = test;
            // The step is split into 20 parts, and each point is divided by one part. With a step
            // of 1000 one part is 50, so a raw value of 3000 plots as 60.
            test = test / 20;

            double readMax1 = List_DiskRead.DefaultIfEmpty().Max(), writeMax1 = List_DiskWrite.DefaultIfEmpty().Max();
            // Read and write share one scale, taken from the larger of their two peaks, so both
            // lines for the first disk are drawn in the same units.
            item = readMax1 > writeMax1 ? readMax1 : writeMax1;
            double t = 0;
            t = Scale(item);
            DataCenter.data_Input.scale_disk = t;
            t = t / 20;

            // The second disk gets its own scale from its own read and write peaks, independent of
            // the first disk.
            double readMax2 = List_DiskRead2.DefaultIfEmpty().Max(), writeMax2 = List_DiskWrite2.DefaultIfEmpty().Max();
            item = readMax2 > writeMax2 ? readMax2 : writeMax2;
            double t2 = 0;
            t2 = Scale(item);
            DataCenter.data_Input.scale_disk2 = t2;
            t2 = t2 / 20;

            for (int j = 0; j < DataCenter.data_Input.count; j++)
            {
                // Rows are placed half an X unit apart in row order, so row 3 sits at X = 1.5; no
                // timestamp from the database is used.
                double i = j / 2.0;

                CPU_usage.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.CPU_Data[j].usage
                });


                CPU_temp.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.CPU_Data[j].temp
                });


                RAM_usage.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.RAM_Data[j].usage
                });


                // Divided by one twentieth of scale_page and rounded to a whole number; see the
                // worked example at the scale step above.
                RAM_page.Add(new ObservablePoint
                {
                    X = i,
                    Y = Math.Round(DataCenter.data_Input.RAM_Data[j].page / test, 0)
                });


                // Usage readings above 100 are drawn as 100 so the series stays within a
                // percentage range; lower values pass through unchanged.
                if (DataCenter.data_Input.Disk_Data[j].usage > 100)
                {

                    Disk1_usage.Add(new ObservablePoint
                    {
                        X = i,
                        Y = 100
                    });

                }
                else
                {

                    Disk1_usage.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Disk_Data[j].usage
                    });

                }


                Disk1_temp.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.Disk_Data[j].temp
                });

                // Divided by the first disk's shared step part t, then rounded, so read and write
                // stay comparable on one axis.
                Disk1_read.Add(new ObservablePoint
                {
                    X = i,
                    Y = Math.Round(DataCenter.data_Input.Disk_Data[j].read / t, 0)
                });

                Disk1_write.Add(new ObservablePoint
                {
                    X = i,
                    Y = Math.Round(DataCenter.data_Input.Disk_Data[j].write / t, 0)
                });

                if (DataCenter.data_Input.Disk_Data[j].usage2 > 100)
                {

                    Disk2_usage.Add(new ObservablePoint
                    {
                        X = i,
                        Y = 100
                    });

                }
                else
                {

                    Disk2_usage.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Disk_Data[j].usage2
                    });

                }


                Disk2_temp.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.Disk_Data[j].temp2
                });

                Disk2_read.Add(new ObservablePoint
                {
                    X = i,
                    Y = Math.Round(DataCenter.data_Input.Disk_Data[j].read2 / t2, 0)
                });

                Disk2_write.Add(new ObservablePoint
                {
                    X = i,
                    Y = Math.Round(DataCenter.data_Input.Disk_Data[j].write2 / t2, 0)
                });


                GPU_usage.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.GPU_Data[j].usage
                });

                GPU_mem.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.GPU_Data[j].mem
                });

                GPU_temp.Add(new ObservablePoint
                {
                    X = i,
                    Y = DataCenter.data_Input.GPU_Data[j].temp
                });

                // Fan_Data is either empty or holds one entry per row, because Read_DB checks the
                // same column count on every row; so when it is non-empty, index j is valid here.
                if (DataCenter.data_Input.Fan_Data.Count > 0)
                {

                    Fan_speed1.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Fan_Data[j].speed1,
                    });

                    Fan_speed2.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Fan_Data[j].speed2,
                    });

                    Fan_speed3.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Fan_Data[j].speed3,
                    });

                    Fan_speed4.Add(new ObservablePoint
                    {
                        X = i,
                        Y = DataCenter.data_Input.Fan_Data[j].speed4,
                    });

                }


            }//for

            // Only the first row is checked: disk_temp becomes 0 when there are no rows or that
            // row's first-disk temperature is 0, and 1 otherwise.
            if (DataCenter.data_Input.count == 0 || DataCenter.data_Input.Disk_Data[0].temp == 0)
            {
                DataCenter.data_Input.disk_temp = 0;
            }
            else
            {
                DataCenter.data_Input.disk_temp = 1;
            }

        }//public ViewModel()

        /// <summary>
        /// Maps a peak to a step value through fixed thresholds, checked from largest to smallest.
        /// Example: 30000 is above 25000 but not above 50000, so it returns 10000; anything above
        /// 1000000 returns 500000.
        /// </summary>
        private double Scale(double input)
        {
            if (input > 1000000)
            {
                input = 500000;
            }
            else if (input > 500000)
            {
                input = 200000;
            }
            else if (input > 250000)
            {
                input = 100000;
            }
            else if (input > 100000)
            {
                input = 50000;
            }
            else if (input > 50000)
            {
                input = 20000;
            }
            else if (input > 25000)
            {
                input = 10000;
            }
            else if (input > 10000)
            {
                input = 5000;
            }
            else if (input > 5000)
            {
                input = 2000;
            }
            else if (input > 2500)
            {
                input = 1000;
            }
            else if (input > 1000)
            {
                input = 500;
            }
            else if (input > 500)
            {
                input = 200;
            }
            else if (input > 250)
            {
                input = 100;
            }
            else if (input > 100)
            {
                input = 50;
            }
            else if (input > 50)
            {
                input = 20;
            }
            else if (input > 25)
            {
                input = 10;
            }
            else if (input > 10)
            {
                input = 5;
            }
            else if (input <= 10)
            {
                input = 2;
            }

            return input;
        }//private double Scale(double input)

        /// <summary>
        /// Chart series exposed for binding; each holds one point per database row, in row order.
        /// </summary>
        public ChartValues<ObservablePoint> CPU_usage { get; set; }
        public ChartValues<ObservablePoint> CPU_temp { get; set; }
        public ChartValues<ObservablePoint> RAM_usage { get; set; }
        public ChartValues<ObservablePoint> RAM_page { get; set; }
        public ChartValues<ObservablePoint> Disk1_usage { get; set; }
        public ChartValues<ObservablePoint> Disk1_temp { get; set; }
        public ChartValues<ObservablePoint> Disk1_read { get; set; }
        public ChartValues<ObservablePoint> Disk1_write { get; set; }
        public ChartValues<ObservablePoint> Disk2_usage { get; set; }
        public ChartValues<ObservablePoint> Disk2_temp { get; set; }
        public ChartValues<ObservablePoint> Disk2_read { get; set; }
        public ChartValues<ObservablePoint> Disk2_write { get; set; }
        public ChartValues<ObservablePoint> GPU_usage { get; set; }
        public ChartValues<ObservablePoint> GPU_mem { get; set; }
        public ChartValues<ObservablePoint> GPU_temp { get; set; }
        public ChartValues<ObservablePoint> Fan_speed1 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed2 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed3 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed4 { get; set; }
    }//public class ViewModel

    /// <summary>
    /// Holds everything read from the history database, plus display settings that ViewModel writes
    /// back after reading.
    /// </summary>
    internal class Data_Input
    {
        private string folderName = "";
        private string fileName = "";
        private SQLiteConnection sqlite_connect;
        private SQLiteCommand sqlite_cmd;

        /// <summary>
        /// Number of rows read by the last Read_DB; the CPU, RAM, Disk and GPU lists each hold
        /// exactly this many entries.
        /// </summary>
        internal int count = 0;
        internal int sync = 0;

        /// <summary>
        /// The single status struct beside each list is reused as a scratch record for every row.
        /// Adding it to a list stores a copy, so later rows do not change earlier entries.
        /// </summary>
        internal List<CPU_Status> CPU_Data = new List<CPU_Status>();
        internal CPU_Status CPU_status;

        internal List<RAM_Status> RAM_Data = new List<RAM_Status>();
        internal RAM_Status RAM_status;

        /// <summary>
        /// Set by ViewModel to the page-fault step value that Scale returned.
        /// </summary>
        internal double scale_page;

        internal List<Disk_Status> Disk_Data = new List<Disk_Status>();
        internal Disk_Status Disk_status;

        internal double scale_disk;
        internal double scale_disk2;

        /// <summary>
        /// Set by ViewModel to 0 or 1 from the first row's disk temperature.
        /// </summary>
        internal int disk_temp = 1;

        internal List<Fan_Status> Fan_Data = new List<Fan_Status>();
        internal Fan_Status Fan_status;

        internal double scale_fan = 8000;

        internal List<GPU_Status> GPU_Data = new List<GPU_Status>();
        internal GPU_Status GPU_status;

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
            internal List<string> Top5;
        }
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
        /// Must run before Read_DB, which uses the command created here. The database sits in a
        /// fixed folder under the common application data directory.
        /// </summary>
        internal void Connect_DB()
        {
            fileName = "PerfAnal_DB.db";
            folderName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Performance Analysis\History\";

            // CreateDirectory does nothing when the folder already exists, so this is harmless on
            // later runs.
            System.IO.Directory.CreateDirectory(folderName);

            // A missing database file is created empty first; both branches then open the same
            // connection string.
            if (System.IO.File.Exists(folderName + fileName) == false)
            {
                //create new file if PerfAnal_DB.db does not exit.
                SQLiteConnection.CreateFile(folderName + fileName);
                sqlite_connect = new SQLiteConnection("Data source=" + folderName + fileName);
            }
            else
            {
                sqlite_connect = new SQLiteConnection("Data source=" + folderName + fileName);
            }

            // The command created here is kept in a field and reused by Read_DB.
            sqlite_connect.Open();  // Open database
            sqlite_cmd = sqlite_connect.CreateCommand();
        }//internal void Connect_DB()

        internal void Read_DB()
        {
            // Columns are read by position: 2 and 3 CPU usage and temperature, 9 and 10 RAM usage
            // and page faults, 16 to 19 and 20 to 23 the two disks, 29 to 31 GPU, and 37 to 40
            // fans. Each block of five text columns after a component holds its Top5 entries.
            sqlite_cmd.CommandText = "SELECT * FROM ALL_Status";
            SQLiteDataReader sqlite_datareader = sqlite_cmd.ExecuteReader();

            // All lists and the count are reset first, so calling Read_DB again replaces the
            // previous data instead of appending to it.
            CPU_Data.Clear();
            RAM_Data.Clear();
            Disk_Data.Clear();
            Fan_Data.Clear();
            GPU_Data.Clear();
            count = 0;

            while (sqlite_datareader.Read())
            {
                count++;

                //CPU
                CPU_status.usage = sqlite_datareader.GetDouble(2);//CPU usage

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {//Celsius
                    CPU_status.temp = sqlite_datareader.GetDouble(3);//CPU temperature
                }
                else
                {//Fahrenheit
                    // For the non-Celsius setting the stored value v becomes round((v * 9 / 5 +
                    // 32) / 2). Example: 50 gives 122, then 61. The disk and GPU temperatures
                    // below use the same formula.
                    CPU_status.temp = Math.Round((sqlite_datareader.GetDouble(3) * 9 / 5 + 32) / 2, 0);//CPU temperature
                }

                // A new list is created for every row. Because the struct copy shares the list
                // reference, reusing one list would make every stored row show the last row's
                // names.
                CPU_status.Top5 = new List<string>();
                CPU_status.Top5.Add(sqlite_datareader.GetString(4));
                CPU_status.Top5.Add(sqlite_datareader.GetString(5));
                CPU_status.Top5.Add(sqlite_datareader.GetString(6));
                CPU_status.Top5.Add(sqlite_datareader.GetString(7));
                CPU_status.Top5.Add(sqlite_datareader.GetString(8));

                CPU_Data.Add(CPU_status);

                //RAM
                RAM_status.usage = sqlite_datareader.GetDouble(9);//RAM usage
                RAM_status.page = sqlite_datareader.GetDouble(10);//Page faults

                RAM_status.Top5 = new List<string>();
                RAM_status.Top5.Add(sqlite_datareader.GetString(11));
                RAM_status.Top5.Add(sqlite_datareader.GetString(12));
                RAM_status.Top5.Add(sqlite_datareader.GetString(13));
                RAM_status.Top5.Add(sqlite_datareader.GetString(14));
                RAM_status.Top5.Add(sqlite_datareader.GetString(15));

                RAM_Data.Add(RAM_status);


                //Disk_Data
                Disk_status.usage = sqlite_datareader.GetDouble(16);//Disk usage(%)

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {//Celsius
                    Disk_status.temp = sqlite_datareader.GetDouble(19);//Disk temperature
                }
                else
                {//Fahrenheit
                    Disk_status.temp = Math.Round((sqlite_datareader.GetDouble(19) * 9 / 5 + 32) / 2, 0);//Disk temperature
                }

                Disk_status.read = sqlite_datareader.GetDouble(17);//Disk read speed
                Disk_status.write = sqlite_datareader.GetDouble(18);//Disk write speed

                Disk_status.usage2 = sqlite_datareader.GetDouble(20);//Disk usage(%)

                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {//Celsius
                    Disk_status.temp2 = sqlite_datareader.GetDouble(23);//Disk temperature
                }
                else
                {//Fahrenheit
                    Disk_status.temp2 = Math.Round((sqlite_datareader.GetDouble(23) * 9 / 5 + 32) / 2, 0);//Disk temperature
                }

                Disk_status.read2 = sqlite_datareader.GetDouble(21);//Disk read speed
                Disk_status.write2 = sqlite_datareader.GetDouble(22);//Disk write speed

                Disk_status.Top5 = new List<string>();
                Disk_status.Top5.Add(sqlite_datareader.GetString(24));
                Disk_status.Top5.Add(sqlite_datareader.GetString(25));
                Disk_status.Top5.Add(sqlite_datareader.GetString(26));
                Disk_status.Top5.Add(sqlite_datareader.GetString(27));
                Disk_status.Top5.Add(sqlite_datareader.GetString(28));

                Disk_Data.Add(Disk_status);

                //Fan
                if (sqlite_datareader.FieldCount > 38)
                {
                    // Fan values are read only when the reader reports more than 38 columns; rows
                    // from files with fewer columns leave Fan_Data empty.
                    Fan_status.speed1 = sqlite_datareader.GetDouble(37);
                    Fan_status.speed2 = sqlite_datareader.GetDouble(38);
                    Fan_status.speed3 = sqlite_datareader.GetDouble(39);
                    Fan_status.speed4 = sqlite_datareader.GetDouble(40);

                    Fan_Data.Add(Fan_status);

                }

                //GPU
                GPU_status.usage = sqlite_datareader.GetDouble(29);//GPU usage
                GPU_status.mem = sqlite_datareader.GetDouble(30);//GPU vram
                if (DataCenter.PlatformInfo.Degree_Temperature == 0)
                {//Celsius
                    GPU_status.temp = sqlite_datareader.GetDouble(31);//GPU temperature
                }
                else
                {//Fahrenheit
                    GPU_status.temp = Math.Round((sqlite_datareader.GetDouble(31) * 9 / 5 + 32) / 2, 0);//GPU temperature
                }

                GPU_status.Top5 = new List<string>();
                GPU_status.Top5.Add(sqlite_datareader.GetString(32));
                GPU_status.Top5.Add(sqlite_datareader.GetString(33));
                GPU_status.Top5.Add(sqlite_datareader.GetString(34));
                GPU_status.Top5.Add(sqlite_datareader.GetString(35));
                GPU_status.Top5.Add(sqlite_datareader.GetString(36));

                GPU_Data.Add(GPU_status);

            }//while

            // The reader is closed here, but the connection stays open until Disconnect_DB is
            // called.
            sqlite_datareader.Close();

        }//internal void Read_DB()


        /// <summary>
        /// Any exception from Close is swallowed, so the caller can always continue after reading.
        /// </summary>
        internal void Disconnect_DB()
        {

            try
            {
                sqlite_connect.Close();//PerfAnal_DB Disconnect
            }
            catch
            {

            }
        }//internal void Disconnect_DB()

    }//internal class Data_Input

    /// <summary>
    /// Sends performance-analysis control requests through CS_CommonAPI.C_Client using the byte
    /// arrays kept in DataCenter, and finds the newest history file.
    /// </summary>
    internal class Perf_Fn
    {
        internal double select_time;
        /// <summary>
        /// Multiplier applied to the chosen hour count; with 3600 a "2 HR" choice gives 7200.
        /// </summary>
        internal double zoom = 3600;
        private byte[] ByteBuffer;
        private string[] result;
        private string[] result_split;
        private string file_path;
        private string file_time;
        private List<string> get_file = new List<string>();
        private double date;
        private double time;
        private string date_info = "";
        internal string chose_time;
        private double max_time;

        internal void start(string input_time)
        {
            chose_time = input_time;

            // Any label other than the four listed leaves select_time at its previous value, which
            // is 0 on a new instance.
            switch (input_time)
            {
                case "1 HR":
                    select_time = 1 * zoom;
                    break;
                case "2 HR":
                    select_time = 2 * zoom;
                    break;
                case "4 HR":
                    select_time = 4 * zoom;
                    break;
                case "8 HR":
                    select_time = 8 * zoom;
                    break;
            }

            // The payload is the decimal text of select_time, written after the first byte of
            // PerfAnal_Start. Example: 7200 gives 4 bytes, so the array becomes 5 bytes long.
            // Array.Resize keeps existing elements, so byte 0 keeps whatever it already held.
            ByteBuffer = System.Text.Encoding.UTF8.GetBytes(select_time.ToString());
            Array.Resize(ref DataCenter.PerfAnal_Start, 1 + ByteBuffer.Length);
            Array.Copy(ByteBuffer, 0, DataCenter.PerfAnal_Start, 1, ByteBuffer.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Start);
        }

        internal string check()
        {
            // The reply bytes are decoded as UTF-8 text and returned to the caller as they are;
            // init below works the same way.
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Check);
            return System.Text.Encoding.UTF8.GetString(ByteBuffer);
        }//internal string check()

        internal string init()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Init);
            return System.Text.Encoding.UTF8.GetString(ByteBuffer);
        }//internal string init()

        internal void stop()
        {
            // The reply is stored in ByteBuffer but not returned; exit below behaves the same way.
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Stop);
        }

        internal void exit()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Exit);
        }

        internal List<string> Get_File()
        {
            // Cleared on each call, so the returned list reflects only the latest scan. The caller
            // receives this same list object every time.
            get_file.Clear();
            // File names are split on '_'. Index 2 is the length in minutes, 3 the date as
            // yyyyMMdd, 4 the start time as HHmmss, and 5 ends with the extension.
            result = System.IO.Directory.GetFiles(DataCenter.perf_file_path);//get history_file folder

            date = 0;
            time = 0;

            for (int i = 0; i < result.Count(); i++)
            {

                result_split = System.IO.Path.GetFileName(result[i]).Split('_');

                // Names with fewer than six '_' parts are skipped entirely.
                if (result_split.Count() > 5)
                {

                    // A strictly newer date always replaces the current choice, with no check on
                    // part 5.
                    if (date < Convert.ToDouble(result_split[3]))
                    {

                        date = Convert.ToDouble(result_split[3]);
                        time = Convert.ToDouble(result_split[4]);

                        file_path = result[i];
                        file_time = result_split[2];//use data collect time for calculate tile range

                    }
                    else if (date == Convert.ToDouble(result_split[3]))
                    {

                        // On the same date, a time equal to or later than the current one updates
                        // date and time even when the file itself is not taken by the check below.
                        if (time <= Convert.ToDouble(result_split[4]))
                        {

                            date = Convert.ToDouble(result_split[3]);
                            time = Convert.ToDouble(result_split[4]);

                            string[] file_time_split;

                            // The extension is cut off so that part 5 can be read as a number.
                            file_time_split = result_split[5].Split('.');
                            result_split[5] = file_time_split[0];

                            // The file is chosen only if that number exceeds max_time.
                            if (Convert.ToDouble(result_split[5]) > max_time)
                            {

                                file_path = result[i];
                                file_time = result_split[2];//use data collect time for calculate tile range

                            }

                        }

                    }

                }
                //if (result_split.Count() > 5)
            }//for

            // No name matched, so the returned list stays empty; "Nothing" is kept only in
            // date_info.
            if (date == 0)
            {

                date_info = "Nothing";

            }
            else
            {

                string tmp_date = date.ToString();
                string tmp_time = time.ToString();
                get_file.Add(file_path);

                // The date number is reformatted as yyyy/MM/dd; this expects at least eight
                // digits, otherwise Substring throws.
                date_info = tmp_date.Substring(0, 4) + "/" + tmp_date.Substring(4, 2) + "/" + tmp_date.Substring(6, 2);
                get_file.Add(date_info);

                // Parsing the time as a number drops its leading zeros, so they are added back to
                // reach six digits. Example: "093000" becomes 93000, then "93000", then "093000".
                if (tmp_time.Length < 1)
                {
                    tmp_time = "000000" + tmp_time;
                }
                else if (tmp_time.Length < 2)
                {
                    tmp_time = "00000" + tmp_time;
                }
                else if (tmp_time.Length < 3)
                {
                    tmp_time = "0000" + tmp_time;
                }
                else if (tmp_time.Length < 4)
                {
                    tmp_time = "000" + tmp_time;
                }
                else if (tmp_time.Length < 5)
                {
                    tmp_time = "00" + tmp_time;
                }
                else if (tmp_time.Length < 6)
                {
                    tmp_time = "0" + tmp_time;
                }

                // Only the clock time matters here; the fixed calendar day just gives DateTime
                // something to carry the time.
                DateTime myDate = new DateTime(2021, 1, 1, Convert.ToInt16(tmp_time.Substring(0, 2)), Convert.ToInt16(tmp_time.Substring(2, 2)), Convert.ToInt16(tmp_time.Substring(4, 2)));
                string time1;
                time1 = myDate.ToString(@"HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                string time2;
                // The end is the start plus the file's length in minutes. Example: 09:30 with "30"
                // gives "30mins (09:30-10:00)". A range that passes midnight wraps around, because
                // only HH:mm is shown.
                time2 = myDate.AddMinutes(Convert.ToDouble(file_time)).ToString(@"HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                get_file.Add(file_time + "mins" + " " + "(" + time1 + "-" + time2 + ")");

            }

            // When a file was found the list holds three entries in order: the full path, the
            // formatted date and the length with its time range.
            return get_file;
        }
    }
}

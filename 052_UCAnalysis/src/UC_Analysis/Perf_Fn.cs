/*
 * Sends start, check, init, stop and exit requests to another component through
 * CS_CommonAPI.C_Client.SendData, each with DataCenter.ComponentID and a byte payload kept in
 * DataCenter. Only start changes its payload before sending; check and init return the reply as
 * UTF-8 text, while stop and exit discard it. Get_File picks the newest result file in
 * DataCenter.perf_file_path and turns its underscore-separated name into a date and time range for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;

namespace UC_Analysis
{
    class Perf_Fn
    {
        /// <summary>
        /// Multiplier per hour of the chosen duration; start turns "1 HR" into 3600 and "8 HR" into
        /// 28800.
        /// </summary>
        internal double zoom = (double)3600;
        internal double select_time;

        byte[] ByteBuffer;

        private List<string> get_file = new List<string>();
        private string[] result;
        private string[] result_split;
        private string file_path;
        private string file_time;
        private double date;
        private double time;
        private string date_info = "";

        internal string chose_time;
        private double max_time;

        internal void start(string input_time)
        {
            chose_time = input_time;
            // An unrecognized label leaves select_time at its previous value, or 0 before any
            // match.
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

            // The number is sent as text after byte 0 of PerfAnal_Start, and Array.Resize keeps
            // existing elements, so that first byte survives. For example, "2 HR" gives 7200,
            // which is four bytes of "7200" in an array of length 5.
            ByteBuffer = Encoding.UTF8.GetBytes(select_time.ToString());
            Array.Resize(ref DataCenter.PerfAnal_Start, (1 + ByteBuffer.Length));
            Array.Copy(ByteBuffer, 0, DataCenter.PerfAnal_Start, 1, ByteBuffer.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Start);
        }

        internal string check()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Check);
            return Encoding.UTF8.GetString(ByteBuffer);
        }

        internal string init()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Init);
            return Encoding.UTF8.GetString(ByteBuffer);
        }

        internal void stop()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Stop);
        }

        internal void exit()
        {
            ByteBuffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PerfAnal_Exit);
        }

        /// <summary>
        /// Returns an empty list when no file qualifies. Otherwise it returns three entries: the
        /// path, the date as yyyy/MM/dd, and a label such as "30mins (09:30-10:00)".
        /// </summary>
        internal List<string> Get_File()
        {
            get_file.Clear();
            result = Directory.GetFiles(DataCenter.perf_file_path);

            date = 0;
            time = 0;

            for (int i = 0; i < result.Count(); i++)
            {
                result_split = Path.GetFileName(result[i]).Split('_');
                if (result_split.Count() > 5)
                {
                    if (date < Convert.ToDouble(result_split[3]))
                    {
                        date = Convert.ToDouble(result_split[3]);
                        time = Convert.ToDouble(result_split[4]);
                        file_path = result[i];
                        file_time = result_split[2];
                    }
                    else if (date == Convert.ToDouble(result_split[3]) && time <= Convert.ToDouble(result_split[4]))
                    {
                        date = Convert.ToDouble(result_split[3]);
                        time = Convert.ToDouble(result_split[4]);

                        string[] transform;
                        transform = result_split[5].Split('.');
                        result_split[5] = transform[0];

                        if (Convert.ToDouble(result_split[5]) > max_time)
                        {
                            file_path = result[i];
                            file_time = result_split[2];
                        }
                    }
                }
            }
            if (date == 0) date_info = "Nothing";
            else
            {
                string date_write = date.ToString();
                string time_write = time.ToString();
                get_file.Add(file_path);
                date_info = date_write.Substring(0, 4) + "/" + date_write.Substring(4, 2) + "/" + date_write.Substring(6, 2);
                get_file.Add(date_info);

                // Converting to double drops leading zeros, so the time is padded back to six
                // digits: 93000 becomes "093000", which reads as 09:30.
                if (time_write.Length < 1) time_write = "000000" + time_write;
                else if (time_write.Length < 2) time_write = "00000" + time_write;
                else if (time_write.Length < 3) time_write = "0000" + time_write;
                else if (time_write.Length < 4) time_write = "000" + time_write;
                else if (time_write.Length < 5) time_write = "00" + time_write;
                else if (time_write.Length < 6) time_write = "0" + time_write;

                // Only the hour and minute of this DateTime are shown. Adding the duration can
                // cross midnight, so 23:50 plus 30 minutes displays as 00:20.
                DateTime myDateTime = new DateTime(2021, 1, 1, Convert.ToInt16(time_write.Substring(0, 2)), Convert.ToInt16(time_write.Substring(2, 2)), Convert.ToInt16(time_write.Substring(4, 2)));
                string formattedTime = myDateTime.ToString("HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

                DateTime finalTime = myDateTime.AddMinutes(Convert.ToDouble(file_time));
                string finaltimeTime = finalTime.ToString("HH:mm", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

                get_file.Add(file_time + "mins (" + formattedTime + "-" + finaltimeTime + ")");
            }
            return get_file;
        }


    }
}

/*
 * Loads recorded hardware samples once through the shared DataCenter.data_Input object and turns
 * them into LiveCharts point series for CPU, RAM, four disks, the GPU and up to four fans. The
 * constructor does all the work in a fixed order: read the database, create the series, find
 * per-metric maxima, pick a scale step with Scale, then fill every series with one point per
 * sample. RAM paging and the disk read/write rates are divided down by a factor derived from that
 * step. The chosen steps, plus a flag for whether disk temperature readings exist, are written
 * back to data_Input for other code to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiveCharts;
using LiveCharts.Defaults;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Windows.Media.Media3D;

namespace UC_Analysis
{
    /// <summary>
    /// Exposes one ChartValues collection per plotted metric. All of them are filled in the
    /// constructor and nothing here refreshes them afterwards.
    /// </summary>
    public class ViewModel
    {
        /// <summary>
        /// Scratch value reused for each maximum in turn: first paging, then the larger of read and
        /// write for disks 1 to 4. It is overwritten before each Scale call.
        /// </summary>
        private double item;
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
        public ChartValues<ObservablePoint> Disk3_usage { get; set; }
        public ChartValues<ObservablePoint> Disk3_temp { get; set; }
        public ChartValues<ObservablePoint> Disk3_read { get; set; }
        public ChartValues<ObservablePoint> Disk3_write { get; set; }
        public ChartValues<ObservablePoint> Disk4_usage { get; set; }
        public ChartValues<ObservablePoint> Disk4_temp { get; set; }
        public ChartValues<ObservablePoint> Disk4_read { get; set; }
        public ChartValues<ObservablePoint> Disk4_write { get; set; }
        public ChartValues<ObservablePoint> GPU_usage { get; set; }
        public ChartValues<ObservablePoint> GPU_mem { get; set; }
        public ChartValues<ObservablePoint> GPU_temp { get; set; }
        /// <summary>
        /// The four fan series are created only when Fan_Data has rows, so they stay null
        /// otherwise.
        /// </summary>
        public ChartValues<ObservablePoint> Fan_speed1 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed2 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed3 { get; set; }
        public ChartValues<ObservablePoint> Fan_speed4 { get; set; }
        /// <summary>
        /// Assumes CPU_Data, RAM_Data, Disk_Data and GPU_Data each hold at least data_Input.count
        /// entries. Fan_Data must also hold that many when it is non-empty, because every list is
        /// indexed by the same i.
        /// </summary>
        public ViewModel()
        {
            // The database is opened, read and closed before any series is built, because all the
            // later steps read the lists that Read_DB fills.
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
            Disk3_usage = new ChartValues<ObservablePoint>();
            Disk3_temp = new ChartValues<ObservablePoint>();
            Disk3_read = new ChartValues<ObservablePoint>();
            Disk3_write = new ChartValues<ObservablePoint>();
            Disk4_usage = new ChartValues<ObservablePoint>();
            Disk4_temp = new ChartValues<ObservablePoint>();
            Disk4_read = new ChartValues<ObservablePoint>();
            Disk4_write = new ChartValues<ObservablePoint>();
            GPU_usage = new ChartValues<ObservablePoint>();
            GPU_mem = new ChartValues<ObservablePoint>();
            GPU_temp = new ChartValues<ObservablePoint>();
            // The same check is repeated inside the fill loop, so the fan series are touched only
            // when they exist.
            if (DataCenter.data_Input.Fan_Data.Count > 0)
            {
                Fan_speed1 = new ChartValues<ObservablePoint>();
                Fan_speed2 = new ChartValues<ObservablePoint>();
                Fan_speed3 = new ChartValues<ObservablePoint>();
                Fan_speed4 = new ChartValues<ObservablePoint>();
            }
            // Buffers for the values that need rescaling: paging in data_item, then read and write
            // pairs for disks 1 to 4 in data_item2 to data_item9.
            List<double> data_item = new List<double>();
            List<double> data_item2 = new List<double>();
            List<double> data_item3 = new List<double>();
            List<double> data_item4 = new List<double>();
            List<double> data_item5 = new List<double>();
            List<double> data_item6 = new List<double>();
            List<double> data_item7 = new List<double>();
            List<double> data_item8 = new List<double>();
            List<double> data_item9 = new List<double>();
            double ratio, ratio2, ratio3, ratio4, ratio5;
            for (int i = 0; i < DataCenter.data_Input.count; i++)
            {
                data_item.Add(DataCenter.data_Input.RAM_Data[i].page);
                data_item2.Add(DataCenter.data_Input.Disk_Data[i].read);
                data_item3.Add(DataCenter.data_Input.Disk_Data[i].write);
                data_item4.Add(DataCenter.data_Input.Disk_Data[i].read2);
                data_item5.Add(DataCenter.data_Input.Disk_Data[i].write2);
                data_item6.Add(DataCenter.data_Input.Disk_Data[i].read3);
                data_item7.Add(DataCenter.data_Input.Disk_Data[i].write3);
                data_item8.Add(DataCenter.data_Input.Disk_Data[i].read4);
                data_item9.Add(DataCenter.data_Input.Disk_Data[i].write4);
            }
            // DefaultIfEmpty makes an empty list yield 0 instead of throwing. Scale(0) then
            // returns 2, so the divisor becomes 0.1 and is never zero.
            item = data_item.DefaultIfEmpty().Max();
            ratio = 100 / item;
            ratio = Scale(item);
            DataCenter.data_Input.scale_page = ratio;
            // The scale step is split into 20 parts to get the divisor. For example, a paging
            // maximum of 3000 gives a step of 1000 and a divisor of 50, so a sample of 3000 plots
            // as 60.
            ratio = ratio / 20;
            double readMax1 = data_item2.DefaultIfEmpty().Max(), writeMax1 = data_item3.DefaultIfEmpty().Max();
            // Reads and writes of one disk share one scale, taken from whichever of the two maxima
            // is larger. This keeps both series comparable on the same chart.
            item = readMax1 > writeMax1 ? readMax1 : writeMax1;
            ratio2 = 0;
            ratio2 = Scale(item);
            DataCenter.data_Input.scale_disk = ratio2;
            ratio2 = ratio2 / 20;
            double readMax2 = data_item4.DefaultIfEmpty().Max(), writeMax2 = data_item5.DefaultIfEmpty().Max();
            item = readMax2 > writeMax2 ? readMax2 : writeMax2;
            ratio3 = 0;
            ratio3 = Scale(item);
            DataCenter.data_Input.scale_disk2 = ratio3;
            ratio3 = ratio3 / 20;
            double readMax3 = data_item6.DefaultIfEmpty().Max(), writeMax3 = data_item7.DefaultIfEmpty().Max();
            item = readMax3 > writeMax3 ? readMax3 : writeMax3;
            ratio4 = 0;
            ratio4 = Scale(item);
            DataCenter.data_Input.scale_disk3 = ratio4;
            ratio4 = ratio4 / 20;
            double readMax4 = data_item8.DefaultIfEmpty().Max(), writeMax4 = data_item9.DefaultIfEmpty().Max();
            item = readMax4 > writeMax4 ? readMax4 : writeMax4;
            ratio5 = 0;
            ratio5 = Scale(item);
            DataCenter.data_Input.scale_disk4 = ratio5;
            ratio5 = ratio5 / 20;
            // Second pass over the samples. Each series gets exactly one point per sample, so all
            // series line up by index.
            for (int i = 0; i < DataCenter.data_Input.count; i++)
            {
                // X advances by 0.5 per sample, so sample 3 sits at X = 1.5.
                double index = (double)i / 2;
                CPU_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.CPU_Data[i].usage});
                CPU_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.CPU_Data[i].temp});
                RAM_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.RAM_Data[i].usage});
                // Paging is divided by the step/20 factor and rounded to a whole number. For
                // example, with a maximum of 3000 and a divisor of 50, a value of 1234 becomes
                // 24.68, which rounds to 25.
                RAM_page.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.RAM_Data[i].page / ratio, 0)});
                // Disk usage readings above 100 are clamped to 100. Readings at or below 100 pass
                // through unchanged.
                if (DataCenter.data_Input.Disk_Data[i].usage > 100) Disk1_usage.Add(new ObservablePoint { X = index, Y = 100 });
                else Disk1_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].usage });
                Disk1_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].temp});
                // Disk 1 read and write use ratio2. Disks 2, 3 and 4 below use ratio3, ratio4 and
                // ratio5 the same way.
                Disk1_read.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].read / ratio2, 0) });
                Disk1_write.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].write / ratio2, 0) });
                if (DataCenter.data_Input.Disk_Data[i].usage2 > 100) Disk2_usage.Add(new ObservablePoint { X = index, Y = 100 });
                else Disk2_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].usage2 });
                Disk2_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].temp2});
                Disk2_read.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].read2 / ratio3, 0) });
                Disk2_write.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].write2 / ratio3, 0) });
                if (DataCenter.data_Input.Disk_Data[i].usage3 > 100) Disk3_usage.Add(new ObservablePoint { X = index, Y = 100 });
                else Disk3_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].usage3 });
                Disk3_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].temp3});
                Disk3_read.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].read3 / ratio4, 0) });
                Disk3_write.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].write3 / ratio4, 0) });
                if (DataCenter.data_Input.Disk_Data[i].usage4 > 100) Disk4_usage.Add(new ObservablePoint { X = index, Y = 100 });
                else Disk4_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].usage4 });
                Disk4_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Disk_Data[i].temp4});
                Disk4_read.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].read4 / ratio5, 0) });
                Disk4_write.Add(new ObservablePoint { X = index, Y = Math.Round(DataCenter.data_Input.Disk_Data[i].write4 / ratio5, 0) });
                GPU_usage.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.GPU_Data[i].usage});
                GPU_mem.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.GPU_Data[i].mem});
                GPU_temp.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.GPU_Data[i].temp});
                if (DataCenter.data_Input.Fan_Data.Count > 0)
                {
                    Fan_speed1.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Fan_Data[i].speed1 });
                    Fan_speed2.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Fan_Data[i].speed2 });
                    Fan_speed3.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Fan_Data[i].speed3 });
                    Fan_speed4.Add(new ObservablePoint { X = index, Y = DataCenter.data_Input.Fan_Data[i].speed4 });
                }
            }
            // The count check comes first, so Disk_Data[0] is never indexed when there are no
            // samples. The flag is 0 when there are no rows or the first disk 1 temperature is 0,
            // and 1 otherwise.
            if (DataCenter.data_Input.count == 0 || DataCenter.data_Input.Disk_Data[0].temp == 0) DataCenter.data_Input.disk_temp = 0;
            else DataCenter.data_Input.disk_temp = 1;
        }
        /// <summary>
        /// Maps a maximum to a rounded step from a fixed ladder in a 1-2-5 pattern, from 2 up to
        /// 500000. The result is roughly a fifth to a half of the input. For example, 30000 falls
        /// in the over-25000 band and gives 10000, and 800000 gives 200000.
        /// </summary>
        private double Scale(double input)
        {
            // The bands are tested from the largest down, so the first threshold the input exceeds
            // picks the step. Any value of 10 or less, including 0, gives 2.
            if (input > 1000000) input = 500000;
            else if (input > 500000) input = 200000;
            else if (input > 250000) input = 100000;
            else if (input > 100000) input = 50000;
            else if (input > 50000) input = 20000;
            else if (input > 25000) input = 10000;
            else if (input > 10000) input = 5000;
            else if (input > 5000) input = 2000;
            else if (input > 2500) input = 1000;
            else if (input > 1000) input = 500;
            else if (input > 500) input = 200;
            else if (input > 250) input = 100;
            else if (input > 100) input = 50;
            else if (input > 50) input = 20;
            else if (input > 25) input = 10;
            else if (input > 10) input = 5;
            else if (input <= 10) input = 2;
            // A NaN input fails every comparison, including the final one, so it is returned
            // unchanged.
            return input;
        }
    }
}

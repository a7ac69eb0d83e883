/*
 * Shows upload progress by polling. initial resets the counters and starts a background thread
 * that reads the total and current values from the LED registry key once a second, pushes each bar
 * update onto the UI thread, and stops once current reaches total. Close resets the bar and aborts
 * that thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_Progress.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Progress : UserControl
    {
        ThreadStart ThreadStart_UPLOAD;
        Thread Thread_UPLOAD;
        int UpdateIndex = 0;
        int BinFileLenth = 0;
        public UC_Panel_Progress()
        {
            InitializeComponent();            
        }

        public void initial() {
            pbState.Value = 0;
            BinFileLenth = 0;
            UpdateIndex= 0;
            ThreadStart_UPLOAD = new ThreadStart(TimerUpload);
            Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
            Thread_UPLOAD.Start();
        }

        public void Close()
        {
            pbState.Value = 0;
            BinFileLenth = 0;
            UpdateIndex = 0;
            if (Thread_UPLOAD != null)
                Thread_UPLOAD.Abort();
        }

        private void TimerUpload()
        {
            try
            {
                while (true)
                {
                    BinFileLenth = Convert.ToInt32(MainData.GetRegKey("LED", "PROGRESS_BASE"));
                    UpdateIndex = Convert.ToInt32(MainData.GetRegKey("LED", "PROGRESS_VALUE"));
                    if (BinFileLenth > 0)
                        this.Dispatcher.Invoke(new RunProgress(Update_Progress), new object[]{});
                    // The loop exits only once a positive total is known and reached; a total of 0
                    // keeps it polling, and any parse or registry error ends it through the empty
                    // catch.
                    if (BinFileLenth > 0 && UpdateIndex >= BinFileLenth) break;
                    Thread.Sleep(1000);
                }
            }
            catch { }
        }

        delegate void RunProgress();
        private void Update_Progress()
        {
            int Result = 0;
            try
            {
                // Example: 250 of 1000 gives 250*100/1000 = 25. Integer math truncates, and
                // multiplying first keeps small ratios from dropping to 0; a zero total is caught
                // and leaves the bar at 0.
                Result =  UpdateIndex * 100 / BinFileLenth;
            }
            catch { }
            pbState.Value = Result;           
        }
    }
}

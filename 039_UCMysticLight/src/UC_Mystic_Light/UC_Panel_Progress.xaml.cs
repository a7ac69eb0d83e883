/*
 * Polls two LED settings through MainData.GetRegKey once a second on a background thread and
 * pushes their percentage to pbState through the UI dispatcher. initial resets the state and
 * starts the thread; Close resets it and aborts the thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Threading;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_Progress : UserControl
    {

        private ThreadStart ThreadStart_UPLOAD;
        private Thread Thread_UPLOAD;
        private int UpdateIndex = 0;
        private int BinFileLenth = 0;
        private delegate void RunProgress();

        public UC_Panel_Progress()
        {
            InitializeComponent();
        }

        public void initial()
        {
            pbState.Value = 0;
            BinFileLenth = 0;
            UpdateIndex = 0;
            ThreadStart_UPLOAD = new ThreadStart(TimerUpload);
            Thread_UPLOAD = new Thread(ThreadStart_UPLOAD);
            Thread_UPLOAD.Start();
        }

        public void Close()
        {
            pbState.Value = 0;
            BinFileLenth = 0;
            UpdateIndex = 0;
            // The null check covers Close being called before initial has ever started a thread.
            if(Thread_UPLOAD != null)  Thread_UPLOAD.Abort();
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
                    {
                        // Invoke runs Update_Progress on the UI thread, since WPF controls such as
                        // pbState may only be touched there.
                        this.Dispatcher.Invoke(new RunProgress(Update_Progress));
                    }
                    // While the base is still zero the loop keeps polling; it exits once the value
                    // reaches the base.
                    if (BinFileLenth > 0 && UpdateIndex >= BinFileLenth) break;
                    Thread.Sleep(1000);
                }
            }
            catch { }
        }


        private void Update_Progress()
        {
            int pb = 0;
            try
            {
                // Integer percent, e.g. 30 of 120 gives 3000 / 120 = 25; a zero base is caught and
                // leaves pb at 0.
                pb = UpdateIndex * 100 / BinFileLenth;
            }
            catch { }
            pbState.Value = pb;
        }
    }
}

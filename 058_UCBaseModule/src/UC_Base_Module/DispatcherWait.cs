using System;
using System.Windows.Threading;

namespace UC_Base_Module
{
    public static class DispatcherWait
    {
        /// <summary>
        /// Waits on the calling thread while its dispatcher keeps running: a nested frame is pushed
        /// and a timer on the same dispatcher ends it after the given time.
        /// </summary>
        public static void Wait(int milliseconds)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (s, e) => { timer.Stop(); frame.Continue = false; };
            timer.Start();
            Dispatcher.PushFrame(frame);
        }
    }
}

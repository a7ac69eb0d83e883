/*
 * Starts a rainbow storyboard for a device code and stops all started ones on request. With bStart
 * true it waits 10 ms, looks up the storyboard named for the code, stores it in that code's slot
 * and begins it. With bStart false it stops every non-null slot and returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync15.xaml
    /// </summary>
    public partial class UC_Panel_Sync15 : UserControl
    {
        /// <summary>
        /// Five slots, one per case group below (M03, T06, T07, T08, monitor); the array length
        /// must cover the largest index, 4.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[5];
        int SleepTime = 10;
        public UC_Panel_Sync15()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            // Stop path: stops each stored storyboard and returns without reaching the switch.
            if (!bStart)
            {
                for (int i = 0; i < (Array_Storyboard.Length); i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Blocks the caller 10 ms on every start, even when no case matches.
            System.Threading.Thread.Sleep(SleepTime);
            switch (device)
            {
                case "M03":
                    {
                        // TryFindResource yields null for a missing key and the as cast yields
                        // null for another type, so Begin runs only when a real Storyboard was
                        // found.
                        Array_Storyboard[0] = TryFindResource("Animations_Rainbow_NB_PerKey") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                case "T06":
                    {
                        Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                        if (Array_Storyboard[1] != null)
                            Array_Storyboard[1].Begin();
                    }
                    break;
                case "T07":
                    {
                        Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                        if (Array_Storyboard[2] != null)
                            Array_Storyboard[2].Begin();
                    }
                    break;
                case "T08":
                    {
                        Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                        if (Array_Storyboard[3] != null)
                            Array_Storyboard[3].Begin();
                    }
                    break;
                // T0C and T0E share slot 4 and the monitor storyboard.
                case "T0C":
                case "T0E":
                    {
                        Array_Storyboard[4] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                        if (Array_Storyboard[4] != null)
                            Array_Storyboard[4].Begin();
                    }
                    break;
            }
        }
    }
}

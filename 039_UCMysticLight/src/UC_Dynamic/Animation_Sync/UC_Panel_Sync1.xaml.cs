/*
 * Starts and stops rainbow storyboards on this panel according to a device code. SetStyleEffect
 * with bStart true waits briefly, looks up the storyboard resource for that code, stores it in a
 * fixed slot of Array_Storyboard and begins it. With bStart false it stops every storyboard stored
 * so far. Slots keep their entries between calls, so one stop call reaches every device started
 * earlier.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync1.xaml
    /// </summary>
    public partial class UC_Panel_Sync1 : UserControl
    {
        /// <summary>
        /// Nine slots indexed by device group, and T06 uses index 8, so the length must stay at
        /// least 9; entries are overwritten but never cleared.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[9];
        int SleepTime = 10;
        public UC_Panel_Sync1()
        {
            // Loads the XAML, which must happen before the named elements and storyboard resources
            // below can be found.
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            // Stop path skips empty slots, so stopping before any start does nothing, and it
            // returns before the switch.
            if (!bStart)
            {
                for (int i = 0; i < (Array_Storyboard.Length); i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Blocks the calling thread for SleepTime (10 ms) on every start call, even for codes
            // the switch ignores.
            System.Threading.Thread.Sleep(SleepTime);
            // Exact, case-sensitive match; a null or unlisted code starts nothing.
            switch (device)
            {
                case "M02":
                    {
                        // The fill is reset each time M02 starts, and the stop path does not
                        // restore it.
                        Path_spb_rainbow.Fill = Brushes.Transparent;
                        // TryFindResource returns null for a missing key and the as cast gives
                        // null for a non-Storyboard, so the check skips Begin instead of throwing.
                        Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                // V01 and V02 share slot 1.
                case "V01":
                case "V02":
                    {
                        Array_Storyboard[1] = TryFindResource("Animations_Rainbow_vga") as Storyboard;
                        if (Array_Storyboard[1] != null)
                            Array_Storyboard[1].Begin();
                    }
                    break;
                case "T06":
                    {
                        // The keyboard uses slot 8, the last one, not the next index after 0 and
                        // 1.
                        Array_Storyboard[8] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                        if (Array_Storyboard[8] != null)
                            Array_Storyboard[8].Begin();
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
                case "T0A":
                    {
                        Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                        if (Array_Storyboard[4] != null)
                            Array_Storyboard[4].Begin();
                    }
                    break;
                case "T0B":
                    {
                        Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                        if (Array_Storyboard[5] != null)
                            Array_Storyboard[5].Begin();
                    }
                    break;
                // T0C and T0E share slot 6, so both drive the same monitor storyboard.
                case "T0C":
                case "T0E":
                    {
                        Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                        if (Array_Storyboard[6] != null)
                            Array_Storyboard[6].Begin();
                    }
                    break;
                case "T0D":
                    {
                        Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                        if (Array_Storyboard[7] != null)
                            Array_Storyboard[7].Begin();
                    }
                    break;
            }
        }
    }
}

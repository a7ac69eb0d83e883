/*
 * Starts and stops rainbow storyboards on this panel by device code, in the same way as the other
 * sync panels but with its own set of codes and nine slots. A start call waits 10 ms, looks up the
 * storyboard resource for the code, stores it in that code's slot and begins it. A stop call stops
 * whatever the slots hold. The M02 case also changes a path's fill on the panel before starting.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_Sync1 : UserControl
    {
        /// <summary>
        /// Nine slots, 0 to 8; the graphics card and keyboard codes each have their own. The stop
        /// request walks all of them, so only storyboards stored here are stopped.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[9];
        int SleepTime = 10;
        public UC_Panel_Sync1()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            // With bStart false the device code plays no part: each non-null slot is stopped, and
            // the method returns without the delay.
            if (bStart == false)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }

                return;
            }

            // Blocks the calling thread for SleepTime, 10 ms, on every start call. This includes
            // codes with no matching case, such as "M01", which begin nothing here.
            System.Threading.Thread.Sleep(SleepTime);

            // A lookup that returns null leaves null in the slot and begins nothing, and the stop
            // loop then skips that slot.
            switch (device)
            {
                case "M02":
                    // Sets the fill to transparent before the spb storyboard begins; stopping does
                    // not set it back, since the stop path only touches storyboards.
                    Path_spb_rainbow.Fill = Brushes.Transparent;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;

                // Both graphics card codes fetch the same vga resource into slot 1, so starting
                // one after the other just replaces the slot with the new lookup result.
                case "V02":
                case "V01":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_vga") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[1] != null)
                        Array_Storyboard[1].Begin();
                    break;

                case "T06":
                    // Uses its own slot, so a graphics card storyboard started earlier is still
                    // reached by a stop.
                    Array_Storyboard[8] = TryFindResource("Animations_Rainbow_keyboard") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[8] != null)
                        Array_Storyboard[8].Begin();
                    break;

                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[2] != null)
                        Array_Storyboard[2].Begin();
                    break;

                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[3] != null)
                        Array_Storyboard[3].Begin();
                    break;

                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[4] != null)
                        Array_Storyboard[4].Begin();
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[5] != null)
                        Array_Storyboard[5].Begin();
                    break;

                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[6] != null)
                        Array_Storyboard[6].Begin();
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[7] != null)
                        Array_Storyboard[7].Begin();
                    break;
            }

            return;
        }
    }
}

/*
 * Controls the rainbow preview animations on a sync panel. A start call looks up one storyboard by
 * resource key, records it in that device group's slot and begins it. A stop call stops whatever
 * the slots hold. The storyboard array is the only state kept between calls, and starts for
 * different devices accumulate until the next stop.
 */
namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync5.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync5 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Eight slots, one per device group. Index 0 holds the M02 storyboard, and index 6 is
        /// shared by the two monitor codes.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[8];

        /// <summary>
        /// Delay in milliseconds applied to each start request, blocking the calling thread.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_Sync5()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart == false)
            {
                // Stops each storyboard that has been started at least once. Each slot is
                // independent, so the order of the loop has no effect.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                return;
            }

            // The delay is applied even when the device code matches no case.
            System.Threading.Thread.Sleep(SleepTime);

            switch (device)
            {
                case "M02":
                    // The path's fill is cleared to transparent here and stays that way after a
                    // stop.
                    this.Path_spb_Trident_Rainbow.Fill = System.Windows.Media.Brushes.Transparent;
                    // A missing key leaves slot 0 null, so the null check skips Begin and a later
                    // stop skips the slot.
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Calling Begin on a storyboard that is already running restarts it, so repeated
                // start calls for the same code replay the animation from the start.
                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[1] != null)
                    {
                        Array_Storyboard[1].Begin();
                    }
                    break;
                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[2] != null)
                    {
                        Array_Storyboard[2].Begin();
                    }
                    break;
                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[3] != null)
                    {
                        Array_Storyboard[3].Begin();
                    }
                    break;
                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[4] != null)
                    {
                        Array_Storyboard[4].Begin();
                    }
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[5] != null)
                    {
                        Array_Storyboard[5].Begin();
                    }
                    break;
                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[6] != null)
                    {
                        Array_Storyboard[6].Begin();
                    }
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[7] != null)
                    {
                        Array_Storyboard[7].Begin();
                    }
                    break;
            }
        }
    }
}

/*
 * Starts or stops the rainbow preview animations of one sync panel. SetStyleEffect either begins
 * the storyboard tied to one device code or stops every storyboard begun so far. Storyboards are
 * found by resource key through the control's resource lookup and kept in a fixed array slot per
 * device group, which is the only state carried between calls. Starting one device leaves the
 * others running, so several can play together until a stop call.
 */
namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync4.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync4 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Indices 0 to 7 follow the switch below. A slot stays null until its device has been
        /// started once, and the stop loop skips null slots.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[8];

        private int SleepTime = 10;

        public UC_Panel_Sync4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With bStart false the device code is ignored. With bStart true, a null or unmatched code
        /// does nothing after the sleep.
        /// </summary>
        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart == false)
            {
                // Slots are stopped but not cleared, so their references remain for the next start
                // or stop.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                return;
            }

            System.Threading.Thread.Sleep(SleepTime);

            switch (device)
            {
                //"Nightblade MI3"
                case "M02":
                    // Only this case changes an element directly: the path's fill becomes
                    // transparent before the storyboard starts, and the stop branch does not
                    // restore it.
                    this.Path_spb_NightbladeMI3_Rainbow.Fill = System.Windows.Media.Brushes.Transparent;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    // TryFindResource gives null for a missing key, and the as-cast gives null for
                    // a resource that is not a storyboard. In either case the slot stays null and
                    // nothing starts.
                    if (Array_Storyboard[0] != null) 
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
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
                // Both codes share the monitor storyboard and slot 6, so starting either one
                // restarts the same animation.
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

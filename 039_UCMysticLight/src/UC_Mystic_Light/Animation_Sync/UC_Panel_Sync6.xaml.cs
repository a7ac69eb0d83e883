/*
 * Runs the rainbow preview animations for a sync panel that also handles the V01 and V02 codes. A
 * start call maps the device code to a resource key, finds the storyboard, stores it in a fixed
 * slot and begins it. A stop call stops every stored storyboard and ignores the code. Stored
 * storyboards are the only state kept across calls and are never removed, and starts for several
 * devices run side by side until stopped.
 */
namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync6.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync6 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Nine slots: indices 0 to 7 serve the same device groups as the other sync panels, and
        /// index 8 is added at the end for V01 and V02.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[9];
        private int SleepTime = 10;

        public UC_Panel_Sync6()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns nothing. The only visible effects are the started or stopped animations and, for
        /// M02, the changed path fill.
        /// </summary>
        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart == false)
            {
                // Iterates all nine slots, including slot 8, so stopping also halts the V01/V02
                // animation.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                return;
            }

            // Only start requests pay this 10 ms block.
            System.Threading.Thread.Sleep(SleepTime);

            switch (device)
            {
                case "M02":
                    // The fill is set before the storyboard lookup, so it turns transparent even
                    // when the resource is missing.
                    this.Path_spb_rainbow.Fill = System.Windows.Media.Brushes.Transparent;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null) 
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // V02 and V01 share the Animations_Rainbow_vga storyboard in slot 8. This index
                // breaks from the order of the cases but keeps slots 0 to 7 the same as in the
                // other sync panels.
                case "V02":
                case "V01":
                    Array_Storyboard[8] = TryFindResource("Animations_Rainbow_vga") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[8] != null) 
                    {
                        Array_Storyboard[8].Begin();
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
                // T0C and T0E both resolve to the monitor storyboard, so either code restarts one
                // shared animation in slot 6.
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

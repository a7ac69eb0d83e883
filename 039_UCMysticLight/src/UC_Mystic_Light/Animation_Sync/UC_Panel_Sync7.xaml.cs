/*
 * Drives the rainbow preview animations for a sync panel. On construction it hides two paths when
 * the first part item's main device name contains a given model text. SetStyleEffect either starts
 * the storyboard for one device code and records it in a slot, or stops every recorded storyboard.
 * The slot array is the state shared across calls.
 */
namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync7.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync7 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Eight slots indexed as in the switch. T0C and T0E map to the same slot.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[8];
        private int SleepTime = 10;

        public UC_Panel_Sync7()
        {
            InitializeComponent();

            // Reads element 0 of MainData.List_PartItem, so that collection must already hold at
            // least one item when this control is built. IndexOf returns -1 when the text is
            // absent, so any match position, including 0, hides the paths.
            if(MainData.List_PartItem[0].MainDevice.IndexOf("Trident A 10") >-1)
            {
                // Collapsed removes both paths from layout as well as from view, and nothing in
                // this class makes them visible again.
                Path.Visibility = System.Windows.Visibility.Collapsed;
                Path_Copy.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        public void SetStyleEffect(string device, bool bStart)
        {
            // A stop request needs no device code and skips the sleep.
            if (bStart == false)
            {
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
                case "M02":
                    // For M02 this control sets Animation_R to full opacity before the storyboard
                    // lookup, and the stop branch leaves it at 1.
                    this.Animation_R.Opacity = 1;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    break;
                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[1] != null) { Array_Storyboard[1].Begin(); }
                    break;
                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[2] != null) { Array_Storyboard[2].Begin(); }
                    break;
                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[3] != null) { Array_Storyboard[3].Begin(); }
                    break;
                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[4] != null) { Array_Storyboard[4].Begin(); }
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[5] != null) { Array_Storyboard[5].Begin(); }
                    break;
                // Both monitor codes share slot 6 and restart the same storyboard.
                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[6] != null) { Array_Storyboard[6].Begin(); }
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[7] != null) { Array_Storyboard[7].Begin(); }
                    break;
            }


           
        }

    }
}

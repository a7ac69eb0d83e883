/*
 * Starts and stops rainbow storyboards on this panel by device code, with eight slots and no case
 * for the graphics card codes, so "V01" and "V02" begin nothing here. A start waits 10 ms, looks
 * up the code's storyboard resource, stores it in a slot and begins it. A stop walks the slots and
 * stops each one that is filled.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync10.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_Sync10 : UserControl
    {
        /// <summary>
        /// Eight slots, 0 to 7, one per resource key; "T0C" and "T0E" share slot 6 because they use
        /// the same monitor storyboard.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[8];
        int SleepTime = 10;
        public UC_Panel_Sync10()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart == false)
            {
                // Stops only storyboards stored in slots, in slot order; the code argument is
                // ignored on this path.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }

                return;
            }

            // Delay of SleepTime, 10 ms, on the calling thread before any lookup, taken for
            // unmatched codes too.
            System.Threading.Thread.Sleep(SleepTime);

            // When TryFindResource finds no resource with the key it yields null; the slot keeps
            // that null and nothing begins.
            switch (device)
            {
                case "M02":
                    // Makes the element fully opaque before the spb storyboard begins; the stop
                    // path leaves the opacity as it is.
                    Rainbow.Opacity = 1;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;



                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[1] != null)
                        Array_Storyboard[1].Begin();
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

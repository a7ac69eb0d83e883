/*
 * Starts and stops rainbow storyboards on this panel for a device code string.
 * SetStyleEffect(code, true) finds the Storyboard resource named for the code, keeps it in that
 * code's slot among eight and begins it. SetStyleEffect(anything, false) stops the non-null slots
 * and ignores the code. For M02, it also makes one path's fill transparent.
 */
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic.Animation_Sync
{
    public partial class UC_Panel_Sync4 : UserControl
    {
        // Defined Storyboard
        Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Every start blocks the calling thread for this many milliseconds before the switch runs.
        /// </summary>
        int SleepTime = 10;
        #region Construtor
        public UC_Panel_Sync4() => InitializeComponent();
        #endregion
        public void SetStyleEffect(string device, bool bStart)
        {
            // The device argument is unused in this branch, and all slots are stopped. For
            // example, after starting T06 and T0D, slots 1 and 7 are stopped and the six null
            // slots are skipped.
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
            Thread.Sleep(SleepTime);
            switch (device)
            {
                case "M02":
                    // This is assigned before the lookup and stays in place after a stop, since
                    // the stop branch does not restore the fill.
                    Path_spb_NightbladeMI3_Rainbow.Fill = Brushes.Transparent;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                    Array_Storyboard[0]?.Begin();
                    break;
                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                    Array_Storyboard[1]?.Begin();
                    break;
                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                    Array_Storyboard[2]?.Begin();
                    break;
                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                    Array_Storyboard[3]?.Begin();
                    break;
                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                    Array_Storyboard[4]?.Begin();
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                    Array_Storyboard[5]?.Begin();
                    break;
                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                    Array_Storyboard[6]?.Begin();
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                    Array_Storyboard[7]?.Begin();
                    break;
            }
        }
    }
}

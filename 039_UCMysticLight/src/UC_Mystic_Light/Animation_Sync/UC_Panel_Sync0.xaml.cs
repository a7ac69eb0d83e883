/*
 * Starts and stops looping rainbow storyboards on this panel, chosen by a device code string. A
 * call with bStart true waits 10 ms, looks up the storyboard resource tied to the code, keeps it
 * in that resource's slot of the array and begins it. A call with bStart false stops every
 * storyboard held in the array. The array is the only state the two paths share, so a storyboard
 * begun any other way is not stopped here.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync0.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_Sync0 : UserControl
    {
        /// <summary>
        /// Thirteen slots, 0 to 12, one per resource key used below; codes that share a key share a
        /// slot, and slot 11 belongs to the S01 code rather than following case order. A slot is
        /// filled only when its case runs, and each later start of the same key overwrites it.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[13];
        /// <summary>
        /// Milliseconds the start path blocks the calling thread before looking up a storyboard.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync0()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            // Stop request: the device code is ignored and every filled slot is stopped, whichever
            // codes began them. Empty slots are skipped, so a stop before any start does nothing.
            if (bStart == false)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }

                return;
            }
            
            // Runs on every start call, even when the code matches no case below, so an unknown
            // code still costs the delay and then begins nothing.
            System.Threading.Thread.Sleep(SleepTime);

            // Example: "T10" falls into the first case with "M01" and "T11", so it fetches the mb
            // storyboard into slot 0, where a later stop reaches it. TryFindResource returns null
            // when no resource with the key is within reach of this control; the null checks then
            // skip Begin while the slot holds null.
            switch (device)
            {
                case "M01":
                case "T11":
                case "T10":
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_mb") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;

                case "V01":
                case "V02":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_vga") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[1] != null)
                        Array_Storyboard[1].Begin();
                    break;

                case "S01":
                    Array_Storyboard[11] = TryFindResource("Animations_Rainbow_bridge") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[11] != null)
                        Array_Storyboard[11].Begin();
                    break;

                case "T01":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_dram") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[2] != null)
                        Array_Storyboard[2].Begin();
                    break;
                case "T03":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_ssd") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[3] != null)
                        Array_Storyboard[3].Begin();
                    break;
                case "T06":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_keyboard") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[4] != null)
                        Array_Storyboard[4].Begin();
                    break;
                case "T07":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_mouse") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[5] != null)
                        Array_Storyboard[5].Begin();
                    break;
                case "T08":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_headset") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[6] != null)
                        Array_Storyboard[6].Begin();
                    break;
                case "T09":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_fan") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[7] != null)
                        Array_Storyboard[7].Begin();
                    break;

                case "T0A":
                    Array_Storyboard[8] = TryFindResource("Animations_Rainbow_mousepad") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[8] != null)
                        Array_Storyboard[8].Begin();
                    break;
                case "T0B":
                    Array_Storyboard[9] = TryFindResource("Animations_Rainbow_headset_stand") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[9] != null)
                        Array_Storyboard[9].Begin();
                    break;

                case "T0C":
                case "T0E":
                    Array_Storyboard[10] = TryFindResource("Animations_Rainbow_monitor") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[10] != null)
                        Array_Storyboard[10].Begin();
                    break;
                case "T0D":
                    Array_Storyboard[12] = TryFindResource("Animations_Rainbow_hub") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[12] != null)
                        Array_Storyboard[12].Begin();
                    break;
            }

            return;
        }
    }
}

/*
 * Starts or stops looping rainbow animations on this panel, keyed by device code. Starting looks
 * up a storyboard resource by name, keeps it in a fixed index of Array_Storyboard and begins it.
 * Stopping walks that array and halts each entry that has been filled. Repeated starts for the
 * same device overwrite its slot with whatever TryFindResource returns at that time.
 */
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Markup;

namespace UC_Dynamic.Animation_Sync
{
    public partial class UC_Panel_Sync13 : UserControl, IComponentConnector
    {
        /// <summary>
        /// Slot 0 is the spb animation and slots 1 to 7 are the device animations. Slots that were
        /// never started remain null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        int SleepTime = 10;
        public UC_Panel_Sync13()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            if (bStart == false)
            {
                // Only slots filled by an earlier start are stopped. If nothing was ever started,
                // the method returns without effect.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                return;
            }


            // Waits 10 ms on the calling thread before the lookup, delaying every start by that
            // amount.
            Thread.Sleep(SleepTime);

            switch (device)
            {
                case "M02":
                    // Path_spb_Rainbow is made visible only for M02. Nothing in this class sets it
                    // back.
                    Path_spb_Rainbow.Opacity = 1;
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
                // T0C and T0E share slot 6 and the monitor animation, so one stop call covers both
                // codes.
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

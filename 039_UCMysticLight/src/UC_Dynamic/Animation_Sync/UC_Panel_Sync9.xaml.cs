/*
 * Runs the same per-device rainbow storyboard control as UC_Panel_Sync8, without the extra opacity
 * change for M02. A call with bStart true waits SleepTime milliseconds, resolves the storyboard
 * for the device code, stores it in its slot of Array_Storyboard and begins it. A call with bStart
 * false stops everything stored so far, whatever device string is passed.
 */
namespace UC_Dynamic.Animation_Sync
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Threading;

    public partial class UC_Panel_Sync9 : UserControl 
    {
        /// <summary>
        /// Each code has a fixed slot: M02 is 0, T06 is 1, T07 is 2, T08 is 3, T0A is 4, T0B is 5,
        /// T0C and T0E share 6, and T0D is 7.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[8];
        int SleepTime = 10;

        public UC_Panel_Sync9()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            int i;
            // The device argument is ignored when stopping. Empty slots are skipped, and stopped
            // storyboards stay in their slots.
            if (!bStart)
            {
                for (i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                return;
            }

            // The wait blocks the calling thread before the switch, so it applies to unknown codes
            // as well.
            Thread.Sleep(SleepTime);

            switch (device)
            {
                case "M02":
                    // Each start looks up the resource again and overwrites the slot. A failed
                    // lookup stores null, and whatever the slot held before is then missed by a
                    // later stop call.
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                    if (Array_Storyboard[1] != null)
                    {
                        Array_Storyboard[1].Begin();
                    }
                    break;
                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                    if (Array_Storyboard[2] != null)
                    {
                        Array_Storyboard[2].Begin();
                    }
                    break;
                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                    if (Array_Storyboard[3] != null)
                    {
                        Array_Storyboard[3].Begin();
                    }
                    break;
                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                    if (Array_Storyboard[4] != null)
                    {
                        Array_Storyboard[4].Begin();
                    }
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                    if (Array_Storyboard[5] != null)
                    {
                        Array_Storyboard[5].Begin();
                    }
                    break;
                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                    if (Array_Storyboard[6] != null)
                    {
                        Array_Storyboard[6].Begin();
                    }
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                    if (Array_Storyboard[7] != null)
                    {
                        Array_Storyboard[7].Begin();
                    }
                    break;

                // An unknown code leaves every slot as it was.
                default:
                    break;
            }

        }
    }
}

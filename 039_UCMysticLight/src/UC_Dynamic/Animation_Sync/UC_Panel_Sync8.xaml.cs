/*
 * Starts and stops rainbow storyboards for device types, keyed by a device code string.
 * SetStyleEffect with bStart true pauses SleepTime milliseconds, finds the storyboard resource for
 * that code, stores it in a fixed slot of Array_Storyboard and begins it. With bStart false it
 * stops every storyboard stored so far. Start calls for several devices add up, and one stop call
 * ends them all.
 */
namespace UC_Dynamic.Animation_Sync
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Threading;

    public partial class UC_Panel_Sync8 : UserControl
    {
        /// <summary>
        /// There is one slot per storyboard resource, eight in all, and T0C and T0E share slot 6.
        /// Stopping does not empty a slot, so a later stop call stops the same storyboard again.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[8];
        int SleepTime = 10;

        public UC_Panel_Sync8()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            int i;
            // Stopping skips empty slots, so a stop before any start does nothing.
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

            // The pause comes before any lookup, so every start call, even one with an unknown
            // code, blocks the calling thread for SleepTime milliseconds.
            Thread.Sleep(SleepTime);

            switch (device)
            {
                case "M02":
                    // Unlike the other codes, M02 also makes Path_spb_Rainbow visible before
                    // starting, and nothing in this class hides it again on stop.
                    Path_spb_Rainbow.Opacity = 1;
                    // If the resource is missing, the slot becomes null, and a storyboard stored
                    // there earlier can no longer be stopped through this array.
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
                // An unrecognized code starts nothing and leaves all slots unchanged.
                default:
                    break;
            }
        }
    }
}

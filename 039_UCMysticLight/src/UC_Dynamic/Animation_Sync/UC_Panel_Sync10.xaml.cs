/*
 * Starts and stops rainbow storyboards for a device code: a true bStart waits, finds the named
 * storyboard, keeps it in that device's slot and begins it, while a false bStart stops whatever
 * the slots hold. The slots persist across calls, so a stop applies to all devices started before
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync10.xaml
    /// </summary>
    public partial class UC_Panel_Sync10 : UserControl
    {
        /// <summary>
        /// Eight slots, one per device group, with the highest index used being 7 (T0D); a new case
        /// with a larger index needs a longer array.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        int SleepTime = 10;
        public UC_Panel_Sync10()
        {
            // Must run before the Rainbow element and the storyboard resources can be reached.
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            if (!bStart)
            {
                // Null slots are skipped, so devices that were never started are left alone.
                for (int i = 0; i < (Array_Storyboard.Length); i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Pauses the calling thread 10 ms before any lookup, including for unknown codes.
            System.Threading.Thread.Sleep(SleepTime);
            // Unlisted or null codes fall through with no effect.
            switch (device)
            {
                case "M02":
                    {
                        // Makes the Rainbow element fully visible before its storyboard starts;
                        // stopping leaves the opacity at 1.
                        Rainbow.Opacity = 1;
                        // If the resource is missing or not a Storyboard this stores null, and
                        // Begin is skipped.
                        Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;
                case "T06":
                    {
                        Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                        if (Array_Storyboard[1] != null)
                            Array_Storyboard[1].Begin();
                    }
                    break;
                case "T07":
                    {
                        Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                        if (Array_Storyboard[2] != null)
                            Array_Storyboard[2].Begin();
                    }
                    break;
                case "T08":
                    {
                        Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                        if (Array_Storyboard[3] != null)
                            Array_Storyboard[3].Begin();
                    }
                    break;
                case "T0A":
                    {
                        Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                        if (Array_Storyboard[4] != null)
                            Array_Storyboard[4].Begin();
                    }
                    break;
                case "T0B":
                    {
                        Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                        if (Array_Storyboard[5] != null)
                            Array_Storyboard[5].Begin();
                    }
                    break;
                // T0C and T0E share slot 6 and the monitor storyboard.
                case "T0C":
                case "T0E":
                    {
                        Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                        if (Array_Storyboard[6] != null)
                            Array_Storyboard[6].Begin();
                    }
                    break;
                case "T0D":
                    {
                        Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                        if (Array_Storyboard[7] != null)
                            Array_Storyboard[7].Begin();
                    }
                    break;
            }
        }
    }
}

/*
 * Starts and stops rainbow Storyboard animations for one panel, chosen by a device code passed to
 * SetStyleEffect. A start call looks up the Storyboard resource for the code with TryFindResource,
 * records it in Array_Storyboard and begins it. A stop call stops every recorded animation.
 * Because the array is the only shared state, a stop has no effect until some start has found a
 * resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync2.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_Sync2 : UserControl
    {
        /// <summary>
        /// Slot per code: 0 M02, 1 T06, 2 T07, 3 T08, 4 T0A, 5 T0B, 6 shared by T0C and T0E, 7 T0D.
        /// An entry is null until started and found, and a stop leaves entries in place.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Milliseconds the calling thread is blocked before each start lookup.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When bStart is false, device is ignored and all stored animations stop; when true, only
        /// the animation for device starts.
        /// </summary>
        public void SetStyleEffect(string device,bool bStart)
        {
            if (!bStart)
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
            // Applies to every start call, even when device matches no case.
            Thread.Sleep(SleepTime);
            // Comparison is exact and case-sensitive; null or any unlisted string goes to default
            // and starts nothing.
            switch (device)
            {
                case ("M02"):
                    // Only M02 changes an element's opacity here, and the stop branch does not
                    // reset it.
                    Path_spb_AegisTi3_Rainbow.Opacity = 1;
                    // The null check below covers both a missing key and a resource that is not a
                    // Storyboard, since as yields null for the latter.
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case ("T06"):
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                    if (Array_Storyboard[1] != null)
                    {
                        Array_Storyboard[1].Begin();
                    }
                    break;
                case ("T07"):
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                    if (Array_Storyboard[2] != null)
                    {
                        Array_Storyboard[2].Begin();
                    }
                    break;
                case ("T08"):
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                    if (Array_Storyboard[3] != null)
                    {
                        Array_Storyboard[3].Begin();
                    }
                    break;
                case ("T0A"):
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                    if (Array_Storyboard[4] != null)
                    {
                        Array_Storyboard[4].Begin();
                    }
                    break;
                case ("T0B"):
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                    if (Array_Storyboard[5] != null)
                    {
                        Array_Storyboard[5].Begin();
                    }
                    break;
                case ("T0C"):
                // T0C and T0E both map to slot 6 and the monitor resource.
                case ("T0E"):
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                    if (Array_Storyboard[6] != null)
                    {
                        Array_Storyboard[6].Begin();
                    }
                    break;
                case ("T0D"):
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                    if (Array_Storyboard[7] != null)
                    {
                        Array_Storyboard[7].Begin();
                    }
                    break;
                default:
                    break;
            }
        }

    }
}

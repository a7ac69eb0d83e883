/*
 * Starts and stops rainbow Storyboard animations for one panel, chosen by a device code passed to
 * SetStyleEffect. A start call looks up the Storyboard resource for that code with
 * TryFindResource, stores it in a slot of Array_Storyboard and begins it. A stop call stops
 * whatever the slots hold, so it reaches only animations that an earlier start actually found.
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
    /// UC_Panel_Sync13.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_Sync13 : UserControl
    {
        /// <summary>
        /// Slot per code: 0 M02, 1 T06, 2 T07, 3 T08, 4 T0A, 5 T0B, 6 shared by T0C and T0E, 7 T0D.
        /// A slot stays null until its code is started and its resource is found, and a stop does
        /// not clear it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Milliseconds the calling thread is blocked before each start lookup.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync13()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With bStart false the device argument is ignored and every stored animation is stopped;
        /// with bStart true only the animation mapped to device is started.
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
            // Runs on every start call, even for a code the switch does not know.
            Thread.Sleep(SleepTime);
            // Codes match exactly and case-sensitively; any other string, null included, reaches
            // default and starts nothing.
            switch (device)
            {
                case ("M02"):
                    // Only the M02 branch sets a path's opacity; the stop branch leaves it at 1.
                    Path_spb_Rainbow.Opacity = 1;
                    // A missing key gives null from TryFindResource, and a non-Storyboard resource
                    // gives null from as, so the check below skips Begin in both cases.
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
                // T0C and T0E share slot 6 and the same resource, so starting either one
                // overwrites the other's entry.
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

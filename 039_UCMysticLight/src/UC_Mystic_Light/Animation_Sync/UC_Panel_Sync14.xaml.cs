/*
 * Starts and stops rainbow Storyboard animations for one panel, chosen by a device code passed to
 * SetStyleEffect. A start call fetches the Storyboard resource for that code with TryFindResource,
 * keeps it in Array_Storyboard and begins it. A stop call stops the stored animations and also
 * hides the Rainbow element. The array slots are the only state the two kinds of call share.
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
    /// UC_Panel_Sync14.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_Sync14 : UserControl
    {
        /// <summary>
        /// Slot per code: 0 M02, 1 T06, 2 T07, 3 T08, 4 T0A, 5 T0B, 6 shared by T0C and T0E, 7 T0D.
        /// Slots stay null until a start finds their resource and are never cleared.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Milliseconds the calling thread sleeps before each start lookup.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync14()
        {
            InitializeComponent();
        }

        /// <summary>
        /// bStart false ignores device and stops all stored animations; bStart true starts only the
        /// one mapped to device.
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
                        // This runs once per non-null slot, so Rainbow is hidden only if at least
                        // one animation was stored. If no start ever found a resource, Rainbow
                        // keeps its opacity.
                        Rainbow.Opacity = 0;
                    }
                }
                return;
            }
            // Runs on every start call, including unknown codes.
            Thread.Sleep(SleepTime);
            // Matching is exact and case-sensitive; a null or unlisted code falls to default and
            // does nothing.
            switch (device)
            {
                case ("M02"):
                    // M02 makes Rainbow visible, and the stop loop above sets its opacity back to
                    // 0.
                    Rainbow.Opacity = 1;
                    // The null check below guards against both a missing key and a resource that
                    // is not a Storyboard.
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
                // T0C and T0E share slot 6 and the monitor animation.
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

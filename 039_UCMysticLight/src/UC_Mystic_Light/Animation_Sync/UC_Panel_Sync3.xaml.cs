/*
 * Starts and stops rainbow Storyboard animations for one panel, chosen by a device code passed to
 * SetStyleEffect. A start call resolves the Storyboard resource for the code with TryFindResource,
 * saves it in Array_Storyboard and begins it. A stop call stops every saved animation. The saved
 * slots are the only state the two kinds of call share, so a stop reaches only animations that a
 * start managed to find.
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
    /// UC_Panel_Sync3.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_Sync3 : UserControl
    {
        /// <summary>
        /// Slot per code: 0 M02, 1 T06, 2 T07, 3 T08, 4 T0A, 5 T0B, 6 shared by T0C and T0E, 7 T0D.
        /// Entries stay null until found and are not cleared by a stop.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Milliseconds the calling thread sleeps before each start lookup.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With bStart false the device is ignored and all saved animations stop; with bStart true
        /// only the animation for device begins.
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
            // Happens on every start call, including codes the switch does not list.
            Thread.Sleep(SleepTime);
            // Codes are compared exactly and case-sensitively; null or any other string reaches
            // default and does nothing.
            switch (device)
            {
                case ("M02"):
                    // Only the M02 case sets an opacity, and stopping leaves it at 1.
                    Path_spb_Aegis3_Rainbow.Opacity = 1;
                    // TryFindResource gives null for a missing key and as gives null for a
                    // non-Storyboard, so the check below skips Begin in either case.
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
                // T0C and T0E share slot 6 and the monitor animation, so the later start replaces
                // the earlier entry.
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

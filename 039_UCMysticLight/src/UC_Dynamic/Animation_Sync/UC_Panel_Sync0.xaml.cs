/*
 * Starts or stops the rainbow preview storyboards on a sync panel, choosing which one from a
 * device code string. Started storyboards are kept in slots of Array_Storyboard, so a later stop
 * call can find and halt them. When SetStyleEffect is called with bStart true, it pauses briefly,
 * looks up the storyboard resource for the device's group, stores it in that group's slot and
 * begins it. A start call never stops storyboards started for other devices; only a call with
 * bStart false does, and that call stops every filled slot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Threading;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;

using ControlzEx;

using System.Windows.Resources;
using System.ServiceModel.Syndication;

using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Management;

using System.Web.Script.Serialization;
using MS.WindowsAPICodePack.Internal;
using DeviceLED;


namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync0.xaml
    /// </summary>
    public partial class UC_Panel_Sync0 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Slots 0 through 12 each belong to exactly one case of the switch in SetStyleEffect.
        /// Several device codes can share a slot. A new resource key needs a free index and a
        /// larger array.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[13];
        /// <summary>
        /// Pause in milliseconds taken before a storyboard is looked up and started.
        /// </summary>
        int SleepTime = 10; 
        public UC_Panel_Sync0()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// With bStart false, device is ignored. With bStart true, a code that matches no case does
        /// nothing after the pause.
        /// </summary>
        public void SetStyleEffect(string device, bool bStart)
        {
            if(!bStart)
            {
                // Slots never filled stay null and are skipped, so stopping is harmless before
                // anything has started.
                for (int x = 0; x < Array_Storyboard.Length; x++)
                {
                    if (Array_Storyboard[x] != null)
                    {
                        Array_Storyboard[x].Stop();
                    }
                }
                return;
            }
            // Blocks the calling thread for SleepTime milliseconds on every start call, including
            // calls with an unknown device code.
            Thread.Sleep(SleepTime);
            switch (device)
            {
                case "T10":
                case "T11":
                case "M01":
                    // TryFindResource returns null when the key is missing, and the as-cast gives
                    // null for a resource that is not a Storyboard. Either way the slot holds null
                    // and Begin is skipped. T10, T11 and M01 all share slot 0.
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_mb") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                case "V01":
                case "V02":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_vga") as Storyboard;
                    if (Array_Storyboard[1] != null)
                    {
                        Array_Storyboard[1].Begin();
                    }
                    break;

                case "S01":
                    // Slot indices are not in case order. S01 takes 11 because indices 0 to 10
                    // already belong to other groups; only uniqueness matters to the stop loop.
                    Array_Storyboard[11] = TryFindResource("Animations_Rainbow_bridge") as Storyboard;
                    if (Array_Storyboard[11] != null)
                    {
                        Array_Storyboard[11].Begin();
                    }
                    break;

                case "T01":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_dram") as Storyboard;
                    if (Array_Storyboard[2] != null)
                    {
                        Array_Storyboard[2].Begin();
                    }
                    break;

                case "T03":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_ssd") as Storyboard;
                    if (Array_Storyboard[3] != null)
                    {
                        Array_Storyboard[3].Begin();
                    }
                    break;

                case "T06":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                    if (Array_Storyboard[4] != null)
                    {
                        Array_Storyboard[4].Begin();
                    }
                    break;

                case "T07":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                    if (Array_Storyboard[5] != null)
                    {
                        Array_Storyboard[5].Begin();
                    }
                    break;

                case "T08":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                    if (Array_Storyboard[6] != null)
                    {
                        Array_Storyboard[6].Begin();
                    }
                    break;

                case "T09":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_fan") as Storyboard;
                    if (Array_Storyboard[7] != null)
                    {
                        Array_Storyboard[7].Begin();
                    }
                    break;
                case "T0A":
                    Array_Storyboard[8] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                    if (Array_Storyboard[8] != null)
                    {
                        Array_Storyboard[8].Begin();
                    }
                    break;
                case "T0B":
                    Array_Storyboard[9] = TryFindResource("Animations_Rainbow_headset_stand") as Storyboard;
                    if (Array_Storyboard[9] != null)
                    {
                        Array_Storyboard[9].Begin();
                    }
                    break;
                case "T0C":
                // T0C and T0E start the same monitor storyboard in slot 10.
                case "T0E":
                    Array_Storyboard[10] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                    if (Array_Storyboard[10] != null)
                    {
                        Array_Storyboard[10].Begin();
                    }
                    break;
                case "T0D":
                    Array_Storyboard[12] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                    if (Array_Storyboard[12] != null)
                    {
                        Array_Storyboard[12].Begin();
                    }
                    break;
            }
        }
    }
}

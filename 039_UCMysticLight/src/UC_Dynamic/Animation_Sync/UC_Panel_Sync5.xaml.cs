/*
 * Starts and stops rainbow storyboards on this panel, one per device code. When bStart is true,
 * SetStyleEffect looks up the storyboard resource for the code, stores it in a fixed slot of
 * Array_Storyboard and begins it. When bStart is false, it stops whatever the slots hold, so a
 * stop reaches only storyboards that a start call has stored.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync5.xaml
    /// </summary>
    public partial class UC_Panel_Sync5 : UserControl
    {
        /// <summary>
        /// Holds one slot per device group; T0C and T0E share slot 6, so eight slots cover nine
        /// codes. Each slot stays null until its code is started.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];

        /// <summary>
        /// The number of milliseconds the start path blocks the calling thread before looking up a
        /// storyboard.
        /// </summary>
        int SleepTime = 10;
        public UC_Panel_Sync5()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            // The stop path skips the delay and skips null slots, which belong to codes never
            // started or whose resource was not found.
            if (!bStart)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Runs on every start call, including codes that match no case and so start nothing.
            Thread.Sleep(SleepTime);
            switch (device)
            {
                case "M02":
                    // Only M02 changes an element before starting: the path's fill becomes
                    // transparent, and a later stop does not restore it.
                    Path_spb_Trident_Rainbow.Fill = Brushes.Transparent;
                    // TryFindResource yields null when the key is absent; the slot is then
                    // overwritten with null and no storyboard begins.
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
                case "T06":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                if (Array_Storyboard[1] != null)
                    Array_Storyboard[1].Begin();
                    break;
                case "T07":
                    Array_Storyboard[2] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                if (Array_Storyboard[2] != null)
                    Array_Storyboard[2].Begin();
                    break;
                case "T08":
                    Array_Storyboard[3] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                if (Array_Storyboard[3] != null)
                    Array_Storyboard[3].Begin();
                    break;
                case "T0A":
                    Array_Storyboard[4] = TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                if (Array_Storyboard[4] != null)
                    Array_Storyboard[4].Begin();
                    break;
                case "T0B":
                    Array_Storyboard[5] = TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                    if (Array_Storyboard[5] != null)
                        Array_Storyboard[5].Begin();
                    break;
                case "T0C":
                case "T0E":
                    Array_Storyboard[6] = TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                    if (Array_Storyboard[6] != null)
                        Array_Storyboard[6].Begin();
                    break;
                case "T0D":
                    Array_Storyboard[7] = TryFindResource("Animations_Rainbow_hub") as Storyboard;
                if (Array_Storyboard[7] != null)
                    Array_Storyboard[7].Begin();
                    break;
            }
        }
    }
}

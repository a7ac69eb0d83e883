using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync6.xaml
    /// </summary>
    public partial class UC_Panel_Sync6 : UserControl
    {
        /// <summary>
        /// Fixed at 9 slots; the graphics card and keyboard codes each have their own slot, so
        /// neither overwrites the other's entry.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[9];

        int SleepTime = 10;

        public UC_Panel_Sync6()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            // A stop halts all stored storyboards whatever device is passed, and leaves them in
            // their slots.
            if (!bStart)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // 10 ms pause before any start; on the UI thread it freezes the panel for that long.
            Thread.Sleep(SleepTime);
            switch (device)
            {
                case "M02":
                    // This panel's spb rainbow shape is cleared before the animation starts, so
                    // only animated colour shows.
                    Path_spb_rainbow.Fill = Brushes.Transparent;
                    Array_Storyboard[0] = TryFindResource("Animations_Rainbow_spb") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
                // V01 and V02 share a storyboard, stored in slot 1;
                // starting one after the other replaces the slot entry, and only the one still
                // stored is halted by a stop.
                case "V01":
                case "V02":
                    Array_Storyboard[1] = TryFindResource("Animations_Rainbow_vga") as Storyboard;
                    if (Array_Storyboard[1] != null)
                        Array_Storyboard[1].Begin();
                    break;
                case "T06":
                    // Uses its own slot, so a graphics card storyboard started earlier is still
                    // reached by a stop.
                    Array_Storyboard[8] = TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                    if (Array_Storyboard[8] != null)
                        Array_Storyboard[8].Begin();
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
                // Both monitor codes use slot 6 and the same storyboard.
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

/*
 * Shows a sync panel whose rainbow storyboards are started and stopped per device code. The
 * constructor hides two paths when the first part item's main device name contains a fixed
 * substring, so MainData.List_PartItem must already hold at least one item when the control is
 * built. SetStyleEffect keeps each started storyboard in a slot of Array_Storyboard, and a later
 * stop call halts every stored one.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync7.xaml
    /// </summary>
    public partial class UC_Panel_Sync7 : UserControl
    {
        /// <summary>
        /// Holds eight slots; slot 6 is shared by T0C and T0E, and a slot is filled only when its
        /// code is started.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[8];

        int SleepTime = 10;
        public UC_Panel_Sync7()
        {
            InitializeComponent();
            // IndexOf returns -1 when the substring is absent, so a match at any position,
            // including 0, hides both paths; the comparison is case-sensitive.
            if (MainData.List_PartItem[0].MainDevice.IndexOf("Trident A 10") > -1) 
            {
                Path.Visibility = Visibility.Collapsed;
                Path_Copy.Visibility = Visibility.Collapsed;
            }
        }

        public void SetStyleEffect(string device, bool bStart)
        {
            // The stop path returns at once without the delay and skips null slots.
            if (!bStart)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Blocks the calling thread for 10 ms on every start call, even for codes that no case
            // handles.
            Thread.Sleep(SleepTime);
            switch (device)
            {
                case "M02":
                    // For M02, Animation_R is made fully opaque before its storyboard begins; a
                    // stop does not reset that opacity.
                    Animation_R.Opacity = 1;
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
                    // Both codes look up the same resource key, so starting T0E after T0C replaces
                    // the reference stored in slot 6.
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

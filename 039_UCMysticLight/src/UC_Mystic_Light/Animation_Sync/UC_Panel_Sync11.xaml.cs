/*
 * Drives the rainbow sync animation preview on this panel, one device at a time.
 * SetStyleEffect(device, true) maps a device code to a Storyboard resource, stores it in a fixed
 * slot of Array_Storyboard and begins it. SetStyleEffect(any, false) stops every storyboard stored
 * so far. The array is the only state shared between start and stop calls, so a stop reaches only
 * storyboards that an earlier start found.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync11.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync11 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// One slot per device code: 0 for "M03", 1 for "T07", 2 for "T08". A slot stays null until
        /// its lookup runs and keeps the last result afterwards.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private int SleepTime = 10;

        public UC_Panel_Sync11()
        {
            this.InitializeComponent();
        }

        #region "Animation Effect"

        public void SetStyleEffect(string device, bool bStart)
        {
            //Stop All
            if (!bStart)
            {
                for (int i = 0; i < this.Array_Storyboard.Length; i++)
                {
                    // Null slots are skipped, so stopping before any start, or after a failed
                    // lookup, does nothing for that slot.
                    if (this.Array_Storyboard[i] != null) this.Array_Storyboard[i].Stop();
                }
                return;
            }

            // Blocks the calling thread for SleepTime (10 ms) on every start call, even when the
            // code matches no branch. Stop calls return before reaching this.
            Thread.Sleep(SleepTime);

            // A null or unknown device code fails every comparison, so the call ends after the
            // sleep without touching any slot.
            if (device == "M03") //NB Keyboard
            {
                // The opacity and the seven fills are applied before the lookup, so they stay even
                // if the storyboard is missing. The stop path does not undo them.
                this.color_shift.Opacity = 1;

                this.p_1.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x0, 0x0));
                this.p_2.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x50, 0x0));
                this.p_3.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0x0));
                this.p_4.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0x0, 0xff, 0x0));
                this.p_5.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0x00, 0x00, 0xff));
                this.p_6.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0x96, 0x00, 0xff));
                this.p_7.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0xff));

                // TryFindResource gives null when no resource has this key, and the as cast gives
                // null when the resource is not a Storyboard. Either way the slot becomes null and
                // nothing starts.
                this.Array_Storyboard[0] = this.TryFindResource("Animations_Rainbow_NB_Keyboard") as Storyboard;
                if (this.Array_Storyboard[0] == null) return;
                this.Array_Storyboard[0].Begin();
            }
            else if (device == "T07") //Mouse
            {
                this.Array_Storyboard[1] = this.TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                if (this.Array_Storyboard[1] == null) return;
                this.Array_Storyboard[1].Begin();
            }
            else if (device == "T08") //Headset
            {
                this.Array_Storyboard[2] = this.TryFindResource("Animations_Rainbow_headset") as Storyboard;
                if (this.Array_Storyboard[2] == null) return;
                this.Array_Storyboard[2].Begin();
            }
        }
        #endregion
    }
}

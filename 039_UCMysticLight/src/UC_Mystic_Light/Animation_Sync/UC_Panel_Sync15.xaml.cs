/*
 * Starts and stops the rainbow sync preview for five device kinds on this panel. A start call
 * looks up the Storyboard resource for the device code, keeps it in that device's fixed slot of
 * Array_Storyboard and begins it. A stop call stops every slot that holds a storyboard. "T0C" and
 * "T0E" share one slot.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync15.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync15 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Slots: 0 "M03", 1 "T06", 2 "T07", 3 "T08", 4 "T0C"/"T0E". Each entry keeps the last
        /// lookup result for its code.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[5];
        private int SleepTime = 10;

        public UC_Panel_Sync15()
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
                    // A slot is null until its device was started with a storyboard found, so such
                    // slots are skipped.
                    if (this.Array_Storyboard[i] != null) this.Array_Storyboard[i].Stop();
                }
                return;
            }

            // Every start call pauses the calling thread for 10 ms first. Stop calls have already
            // returned.
            Thread.Sleep(SleepTime);

            // An unlisted or null code matches nothing, so only the sleep happens.
            if (device == "M03") //NB Per-Key
            {
                // A null lookup result, from a missing key or a non-Storyboard resource, clears
                // the slot and returns without starting anything.
                this.Array_Storyboard[0] = this.TryFindResource("Animations_Rainbow_NB_PerKey") as Storyboard;
                if (this.Array_Storyboard[0] == null) return;
                this.Array_Storyboard[0].Begin();
            }
            else if (device == "T06") //Keyboard
            {
                this.Array_Storyboard[1] = this.TryFindResource("Animations_Rainbow_keyboard") as Storyboard;
                if (this.Array_Storyboard[1] == null) return;
                this.Array_Storyboard[1].Begin();
            }
            else if (device == "T07") //Mouse
            {
                this.Array_Storyboard[2] = this.TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                if (this.Array_Storyboard[2] == null) return;
                this.Array_Storyboard[2].Begin();
            }
            else if (device == "T08") //Headset
            {
                this.Array_Storyboard[3] = this.TryFindResource("Animations_Rainbow_headset") as Storyboard;
                if (this.Array_Storyboard[3] == null) return;
                this.Array_Storyboard[3].Begin();
            }
            else if (device == "T0C" || device == "T0E") //Monitor
            {
                // Either monitor code lands here and restarts the same storyboard in slot 4.
                this.Array_Storyboard[4] = this.TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                if (this.Array_Storyboard[4] == null) return;
                this.Array_Storyboard[4].Begin();
            }
        }
        #endregion
    }
}

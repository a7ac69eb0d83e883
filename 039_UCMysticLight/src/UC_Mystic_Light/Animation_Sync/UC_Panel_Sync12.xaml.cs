/*
 * Starts and stops the rainbow sync preview for up to eight device kinds on this panel. A start
 * call maps the device code to a Storyboard resource key, stores the result in that device's fixed
 * slot of Array_Storyboard and begins it. A stop call walks the whole array and stops whatever
 * earlier starts stored. "T0C" and "T0E" share one slot and one storyboard. The "M02" branch also
 * makes Path_spb_Rainbow visible.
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
    /// UC_Panel_Sync12.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync12 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Slot per code: 0 "M02", 1 "T06", 2 "T07", 3 "T08", 4 "T0A", 5 "T0B", 6 "T0C"/"T0E", 7
        /// "T0D". The length must cover every index used below.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Milliseconds the start path waits before choosing a branch.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_Sync12()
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
                    // Only slots filled by a successful earlier start hold a storyboard. Null
                    // slots are skipped.
                    if (this.Array_Storyboard[i] != null) this.Array_Storyboard[i].Stop();
                }
                return;
            }

            // Runs on every start call, blocking the caller 10 ms, including for codes no branch
            // handles.
            Thread.Sleep(SleepTime);

            // Codes are compared exactly and case-sensitively. Null or unmatched codes fall
            // through every branch and do nothing further.
            if (device == "M02") //SPB
            {
                // Set before the lookup, so the path stays visible even if the storyboard is not
                // found. Stopping leaves this opacity unchanged.
                this.Path_spb_Rainbow.Opacity = 1;
                // A missing key, or a resource that is not a Storyboard, makes the slot null and
                // returns before Begin.
                this.Array_Storyboard[0] = this.TryFindResource("Animations_Rainbow_spb") as Storyboard;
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
            else if (device == "T0A") //Mousepad
            {
                this.Array_Storyboard[4] = this.TryFindResource("Animations_Rainbow_mousepad") as Storyboard;
                if (this.Array_Storyboard[4] == null) return;
                this.Array_Storyboard[4].Begin();
            }
            else if (device == "T0B") //Headset Stand
            {
                this.Array_Storyboard[5] = this.TryFindResource("Animations_Rainbow_heaset_stand") as Storyboard;
                if (this.Array_Storyboard[5] == null) return;
                this.Array_Storyboard[5].Begin();
            }
            else if (device == "T0C" || device == "T0E") //Monitor
            {
                // Both codes write the same slot and key. Starting one after the other begins the
                // same resource again rather than a second animation.
                this.Array_Storyboard[6] = this.TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                if (this.Array_Storyboard[6] == null) return;
                this.Array_Storyboard[6].Begin();
            }
            else if (device == "T0D") //Hub
            {
                // Highest slot, index 7, the last one the array can hold.
                this.Array_Storyboard[7] = this.TryFindResource("Animations_Rainbow_hub") as Storyboard;
                if (this.Array_Storyboard[7] == null) return;
                this.Array_Storyboard[7].Begin();
            }
        }
        #endregion
    }
}

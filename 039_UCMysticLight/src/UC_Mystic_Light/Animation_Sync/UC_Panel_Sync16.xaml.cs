/*
 * Shows the rainbow sync preview on this panel, with a background image loaded from disk at
 * construction. The constructor builds a path under the 32-bit Program Files folder, loads
 * Sync16.png into bg and ignores any failure. SetStyleEffect(device, true) looks up the device's
 * Storyboard resource, keeps it in a fixed slot of Array_Storyboard and begins it.
 * SetStyleEffect(any, false) stops every stored storyboard and hides the Rainbow element. The
 * "M02" branch is the only one that makes Rainbow visible.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_Sync
{
    /// <summary>
    /// UC_Panel_Sync16.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Sync16 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Slots: 0 "M02", 1 "T06", 2 "T07", 3 "T08", 4 "T0A", 5 "T0B", 6 "T0C"/"T0E", 7 "T0D".
        /// They stay null until a lookup succeeds.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[8];
        private int SleepTime = 10;

        public UC_Panel_Sync16()
        {
            this.InitializeComponent();
            try
            {
                // The folder comes from the 32-bit Program Files special folder, and a fixed
                // subfolder is appended to it before the file name.
                string exePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
                exePath = Path.Combine(exePath + "\\Contoso\\Contoso Center\\Mystic Light\\Images\\MiddleZone\\Sync", "Sync16.png");
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad reads the whole image into memory during EndInit, so the file is not held
                // open after loading.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.UriSource = new Uri(exePath);
                bitmapImage.EndInit();
                bg.Source = bitmapImage;
            }
            catch
            {
            }
        }

        #region "Animation Effect"

        public void SetStyleEffect(string device, bool bStart)
        {
            //Stop All
            if (!bStart)
            {
                for (int i = 0; i < this.Array_Storyboard.Length; i++)
                {
                    if (this.Array_Storyboard[i] != null)
                    {
                        this.Array_Storyboard[i].Stop();
                        // Rainbow is hidden only when at least one slot holds a storyboard. The
                        // assignment repeats for each non-null slot, which has the same effect as
                        // running once.
                        this.Rainbow.Opacity = 0;
                    }
                }
                return;
            }

            // Blocks the caller for 10 ms on each start call, before any branch is chosen.
            Thread.Sleep(SleepTime);

            // An unknown or null code leaves both the slots and Rainbow untouched.
            if (device == "M02") //SPB
            {
                // Rainbow is shown before the lookup. If the "M02" lookup fails and no other slot
                // is filled, a later stop leaves it visible, because the hiding above runs only
                // for non-null slots.
                this.Rainbow.Opacity = 1;
                // A null lookup result clears this slot and returns before Begin, so this device's
                // storyboard cannot be stopped later.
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
                // Both monitor codes use slot 6 and the same resource key.
                this.Array_Storyboard[6] = this.TryFindResource("Animations_Rainbow_monitor") as Storyboard;
                if (this.Array_Storyboard[6] == null) return;
                this.Array_Storyboard[6].Begin();
            }
            else if (device == "T0D") //Hub
            {
                this.Array_Storyboard[7] = this.TryFindResource("Animations_Rainbow_hub") as Storyboard;
                if (this.Array_Storyboard[7] == null) return;
                this.Array_Storyboard[7].Begin();
            }
        }
        #endregion

    }
}

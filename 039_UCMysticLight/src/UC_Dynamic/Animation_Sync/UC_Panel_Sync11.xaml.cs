/*
 * Drives rainbow storyboards for three device codes, keeping each started storyboard in its own
 * slot so that a later call with bStart false can stop them all. Starting M03 also sets up its
 * element first: opacity to 1 and seven fixed fill colours before the storyboard begins.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace UC_Dynamic.Animation_Sync
{
    /// <summary>
    /// Interaction logic for UC_Panel_Sync11.xaml
    /// </summary>
    public partial class UC_Panel_Sync11 : UserControl
    {
        /// <summary>
        /// Slots 0 to 2 hold the M03, T07 and T08 storyboards in that order.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        int SleepTime = 10;
        public UC_Panel_Sync11()
        {
            InitializeComponent();
        }
        public void SetStyleEffect(string device, bool bStart)
        {
            if (!bStart)
            {
                // Stops only storyboards already stored; an empty slot is skipped.
                for (int i = 0; i < (Array_Storyboard.Length); i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                return;
            }
            // Every start call waits 10 ms on the calling thread before checking the code.
            System.Threading.Thread.Sleep(SleepTime);
            switch (device)
            {
                // Codes other than M03, T07 and T08, or null, do nothing.
                case "M03":
                    {
                        // Opacity is set to 1 here but never lowered on stop.
                        color_shift.Opacity = 1;
                        // Seven new opaque brushes, from red through orange, yellow, green, blue
                        // and violet to magenta, are assigned on each M03 start, replacing
                        // whatever fills p_1 to p_7 had.
                        p_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 000, 000));
                        p_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 80, 000));
                        p_3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 000));
                        p_4.Fill = new SolidColorBrush(Color.FromArgb(255, 000, 255, 000));
                        p_5.Fill = new SolidColorBrush(Color.FromArgb(255, 000, 000, 255));
                        p_6.Fill = new SolidColorBrush(Color.FromArgb(255, 150, 000, 255));
                        p_7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 000, 255));
                        // A null lookup result is kept in the slot and Begin is skipped.
                        Array_Storyboard[0] = TryFindResource("Animations_Rainbow_NB_Keyboard") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    break;             
                case "T07":
                    {
                        Array_Storyboard[1] = TryFindResource("Animations_Rainbow_mouse") as Storyboard;
                        if (Array_Storyboard[1] != null)
                            Array_Storyboard[1].Begin();
                    }
                    break;
                case "T08":
                    {
                        Array_Storyboard[2] = TryFindResource("Animations_Rainbow_headset") as Storyboard;
                        if (Array_Storyboard[2] != null)
                            Array_Storyboard[2].Begin();
                    }
                    break;                
            }
        }
    }
}

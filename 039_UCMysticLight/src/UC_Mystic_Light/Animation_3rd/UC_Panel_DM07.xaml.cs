/*
 * Previews three shapes, p1, p2 and p3, for a small set of static or breathing effects.
 * SetStyleEffect tags all three "Stop" and waits SleepTime milliseconds. For Off, NoAnimation or
 * Breathing it then applies the matching "Animation_" style to all three with a white brush; any
 * other style leaves them tagged "Stop" and otherwise unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_DM07 : UserControl
    {             
        private Style StyleResource;
        
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];        
        private int SleepTime = 10;

        public UC_Panel_DM07() {
            InitializeComponent();
        }

        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Only the alpha depends on the requested color: any non-black value shows white, and
            // all-zero RGB makes the shapes transparent.
            byte A = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                A = 0;
            }

            p1.Tag = "Stop";
            p2.Tag = "Stop";
            p3.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string Style_Prefix = "Animation";
            
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:                    
                    StyleResource = TryFindResource($"{Style_Prefix}_{style}") as Style;
                    p1.Fill = new SolidColorBrush(Color.FromArgb(A, 255, 255, 255));
                    p2.Fill = new SolidColorBrush(Color.FromArgb(A, 255, 255, 255));
                    p3.Fill = new SolidColorBrush(Color.FromArgb(A, 255, 255, 255));

                    // If the style key is missing, the fills still change but the shapes keep
                    // their previous style and stay tagged "Stop".
                    if (StyleResource != null)
                    {
                        p1.Style = StyleResource;
                        p2.Style = StyleResource;
                        p3.Style = StyleResource;

                        p1.Tag = "Start";
                        p2.Tag = "Start";
                        p3.Tag = "Start";
                    }
                    break;
            }
        }
    }
}

#pragma warning disable 1591

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd {

    /// <summary>
    /// UC_Panel_MPG321QRF_Back
    /// </summary>
    public partial class UC_Panel_MPG321QRF_Back : System.Windows.Controls.UserControl {

        public bool IsMPG321UR_XBOX { get; set; } 
        private System.Windows.Style StyleResource;

        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        private int SleepTime   = 10;
            
        public UC_Panel_MPG321QRF_Back()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop();
            }

            byte alfa = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) { alfa = 0; }

            Rainbow_x1.Visibility = System.Windows.Visibility.Hidden;
            Meteor_x1.Visibility = System.Windows.Visibility.Hidden;
            Stack_x1.Visibility = System.Windows.Visibility.Hidden;
            Planetary_x1.Visibility = System.Windows.Visibility.Hidden;
            DoubleMeteor_x1.Visibility = System.Windows.Visibility.Hidden;
            Energy_x1.Visibility = System.Windows.Visibility.Hidden;
            Blink_x1.Visibility = System.Windows.Visibility.Hidden;
            Clock_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorPulse_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorShift_x1.Visibility = System.Windows.Visibility.Hidden;
            ColorWave_x1.Visibility = System.Windows.Visibility.Hidden;
            Marquee_x1.Visibility = System.Windows.Visibility.Hidden;
            RainbowWave_x1.Visibility = System.Windows.Visibility.Hidden;
            Visor_x1.Visibility = System.Windows.Visibility.Hidden;

            path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            path_for_Andy.Tag        = "Stop";

            System.Threading.Thread.Sleep(SleepTime);   // Delay 10ms

            string        key_prex   = "Animation";

            // MPG321 QRF X3 U...
            if (MainDevice == "VID_1462&PID_3FA4")
            {                
                if (style == EnumStyle.Off || style == EnumStyle.NoAnimation ||
                    style == EnumStyle.Breathing || style == EnumStyle.Flashing || style == EnumStyle.Doubleflashing)
                {
                    StyleResource = TryFindResource(key_prex + "_" + style.ToString()) as Style;
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource == null) return;
                    path_for_Andy.Style = StyleResource;
                    path_for_Andy.Tag = "Start";

                    return;
                }

                if (style == EnumStyle.MusicMovie || style == EnumStyle.MusicJAZZ)
                {
                    StyleResource = TryFindResource(key_prex + "_" + "Music") as Style;
                    path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource == null) return;
                    path_for_Andy.Style = StyleResource;
                    path_for_Andy.Tag = "Start";

                    return;
                }
                if (style == EnumStyle.MusicPOP || style == EnumStyle.MusicRAP || style == EnumStyle.MusicPlay)
                {
                    StyleResource = TryFindResource(key_prex + "_" + "MusicPOP") as Style;
                    if (StyleResource == null) return;
                    path_for_Andy.Style = StyleResource;
                    path_for_Andy.Tag = "Start";

                    return;
                }

                if (style == EnumStyle.Rainbow)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Rainbow_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.Default)
                {
                    if (IsMPG321UR_XBOX.Equals(true))
                    {
                        StyleResource = TryFindResource(key_prex + "_" + "NoAnimation") as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(alfa, 0, 64, 0));
                        if (StyleResource == null) return;
                        path_for_Andy.Style = StyleResource;
                        path_for_Andy.Tag = "Start";

                        return;
                    }

                    path_for_Andy.Visibility = Visibility.Hidden;

                    Rainbow_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.Meteor)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Meteor_x1.Visibility = System.Windows.Visibility.Visible;
                    Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.Stack)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Stack_x1.Visibility = System.Windows.Visibility.Visible;
                    Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.JCORSAIR_Marquee)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Marquee_x1.Visibility = System.Windows.Visibility.Visible;
                    Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.Lightning)
                {
                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString() + "_" + "0") as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.Energy)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Energy_x1.Visibility = System.Windows.Visibility.Visible;

                    Energy_x1_Andy.Fill = new SolidColorBrush(Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.Planetary)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Planetary_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.DoubleMeteor)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    DoubleMeteor_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.JCORSAIR_Blink)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Blink_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.JCORSAIR_Clock)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Clock_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.JCORSAIR_ColorPulse)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    ColorPulse_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.JCORSAIR_ColorShift)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    ColorShift_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }
                if (style == EnumStyle.JCORSAIR_ColorWave)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    ColorWave_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.JCORSAIR_RainbowWave)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    RainbowWave_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();

                    return;
                }

                if (style == EnumStyle.JCORSAIR_Visor)
                {
                    path_for_Andy.Visibility = Visibility.Hidden;

                    Visor_x1.Visibility = System.Windows.Visibility.Visible;

                    Array_Storyboard[0] = TryFindResource(key_prex + "s" + "_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] == null) return;
                    Array_Storyboard[0].Begin();
                }
            } // MPG321 QRF X3 U...
        }

    }
}

#pragma warning restore 1591

#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_VGA {

    /// <summary>
    /// UC_Panel_4000_AD103_TRIO_MS41_Back
    /// </summary>
    public partial class UC_Panel_4000_AD103_TRIO_MS41_Back : System.Windows.Controls.UserControl {

        private System.Windows.Style StyleResource;

        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        private int SleepTime = 10;

        private string[] ItemStylesName = new string[]{"Animation_Off",
                                "Animations_Wave",
                                "Animations_Streaming",
                                "Animations_ColorCycle",
                                "Animations_Flowing",
                                "Animations_Rhythm",
                                "Animations_Stack",
                                "Animations_Whirling",
                                "Animations_Twisting",
                                "Animations_Lightning",
                                "Animations_Meteor",
                                "Animations_Marquee",
                                "Animations_FadeIn",
                                "Animations_Patrolling",
                                "Animations_Breathing",
                                "Animations_Flashing",
                                "Animations_DoubleFlashing",
                                "Animation_NoAnimation"};

        public UC_Panel_4000_AD103_TRIO_MS41_Back() {

            this.InitializeComponent();

        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false) {

            if ((!In_AllArea) &&
                (In_Area != 0)) {
                return;
            }

            byte TempAlpha;

            for (int i = 0; i < Array_Storyboard.Length; i++) {
                if (Array_Storyboard[i] != null) {
                    Array_Storyboard[i].Stop();
                }
            }

            TempAlpha = 0xFF;
            if ((In_ColorValue[0] == 0) &&
                (In_ColorValue[1] == 0) &&
                (In_ColorValue[2] == 0)) {
                TempAlpha = 0x00;
            }

            Animation.Visibility = System.Windows.Visibility.Hidden;
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0) {
                path2.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);

                switch (ItemStylesName[In_StyleIndex]) {
                    case "Animations_Patrolling":       patrolling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));  break;
                    case "Animations_Marquee":          marquee2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));  break;
                    case "Animations_Meteor":           meteor2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));  break;
                    case "Animations_Stack":            stack2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                    case "Animations_Rhythm":           rhythm2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                    case "Animations_Flowing":          flowing_2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                    case "Animations_Whirling":         whirling2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                    case "Animations_Twisting":         twisting2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                    case "Animations_FadeIn":
                        fade_in2.Fill =            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2_1.Fill =          new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                    case "Animations_Wave":
                        if (MainData.main_window.CurrentDirection.Equals(1)) {
                            Wave_3color_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        } else {
                            Wave_3color_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        }
                        break;
                    case "Animations_ColorCycle":
                        ColorCycle_3color_c1.Fill =          new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill =          new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill =          new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        break;
                    case "Animations_Breathing":
                        Breath_2color_c1.Fill =              new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Breath_2color_c2.Fill =              new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                    case "Animations_Flashing":         Flashing_1color.Fill =              new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));   break;
                    case "Animations_DoubleFlashing":   DoubleFlashing_1color.Fill =        new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));   break;
                }
                Animation.Visibility = System.Windows.Visibility.Visible;

                if (bRainbowMode &&
                    (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Meteor")  ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Stack")   ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm")  ||
                     ItemStylesName[In_StyleIndex].Equals("Animations_ColorCycle"))) {

                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as System.Windows.Media.Animation.Storyboard;
                } else {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Wave")) {
                        if (bRainbowMode) {
                            if (MainData.main_window.CurrentDirection.Equals(1)) {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way2") as System.Windows.Media.Animation.Storyboard;
                            } else {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow_way1") as System.Windows.Media.Animation.Storyboard;
                            }
                        } else {
                            if (MainData.main_window.CurrentDirection.Equals(1)) {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_way2") as System.Windows.Media.Animation.Storyboard;
                            } else {
                                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_way1") as System.Windows.Media.Animation.Storyboard;
                            }
                        }
                    } else {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                    }
                }
                if (Array_Storyboard[0] != null) {
                    Array_Storyboard[0].Begin();
                }
                return;
            }
            
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;
            if (In_AllArea || In_Area <= 0) {
                path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(TempAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                if (StyleResource != null) {
                    path2.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    path2.Style = StyleResource;
                    path2.Tag = "Start";
                }
            }

        }

    }
}

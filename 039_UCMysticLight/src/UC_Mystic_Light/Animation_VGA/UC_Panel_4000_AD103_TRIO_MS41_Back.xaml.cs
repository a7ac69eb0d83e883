#pragma warning disable 1591

namespace UC_Mystic_Light.Animation_VGA {
    
    
    /// <summary>
    /// UC_Panel_4000_AD103_TRIO_MS41_Back
    /// </summary>
    public class UC_Panel_4000_AD103_TRIO_MS41_Back : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        private System.Windows.Style StyleResource;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Grid Animation;
        internal System.Windows.Controls.Canvas patrolling;
        internal System.Windows.Shapes.Path patrolling2;
        internal System.Windows.Controls.Canvas streaming;
        internal System.Windows.Shapes.Path streaming2;
        internal System.Windows.Controls.Canvas Wave_Rainbow;
        internal System.Windows.Shapes.Path Wave_Rainbow1;
        internal System.Windows.Controls.Canvas Wave_3color_way1;
        internal System.Windows.Shapes.Path Wave_3color_c1_way1;
        internal System.Windows.Shapes.Path Wave_3color_c2_way1;
        internal System.Windows.Shapes.Path Wave_3color_c3_way1;
        internal System.Windows.Controls.Canvas Wave_3color_way2;
        internal System.Windows.Shapes.Path Wave_3color_c1_way2;
        internal System.Windows.Shapes.Path Wave_3color_c2_way2;
        internal System.Windows.Shapes.Path Wave_3color_c3_way2;
        internal System.Windows.Controls.Canvas ColorCycle_Rainbow;
        internal System.Windows.Shapes.Path magic2;
        internal System.Windows.Controls.Canvas ColorCycle_3color;
        internal System.Windows.Shapes.Path ColorCycle_3color_c1;
        internal System.Windows.Shapes.Path ColorCycle_3color_c2;
        internal System.Windows.Shapes.Path ColorCycle_3color_c3;
        internal System.Windows.Controls.Canvas flowing;
        internal System.Windows.Shapes.Path flowing_2;
        internal System.Windows.Controls.Canvas flowing_R;
        internal System.Windows.Shapes.Path flowing_R2;
        internal System.Windows.Controls.Canvas rhythm;
        internal System.Windows.Shapes.Path rhythm2;
        internal System.Windows.Controls.Canvas rhythm_R;
        internal System.Windows.Shapes.Path rhythm_R2;
        internal System.Windows.Controls.Canvas stack;
        internal System.Windows.Shapes.Path stack2;
        internal System.Windows.Controls.Canvas stack_R;
        internal System.Windows.Shapes.Path stack_R2;
        internal System.Windows.Controls.Canvas whirling;
        internal System.Windows.Shapes.Path whirling2;
        internal System.Windows.Controls.Canvas whirling_R;
        internal System.Windows.Shapes.Path whirling_R2;
        internal System.Windows.Controls.Canvas twisting;
        internal System.Windows.Shapes.Path twisting2;
        internal System.Windows.Controls.Canvas twisting_R;
        internal System.Windows.Shapes.Path twisting_R2;
        internal System.Windows.Controls.Canvas steady;
        internal System.Windows.Shapes.Path steady2;
        internal System.Windows.Controls.Canvas fade_in;
        internal System.Windows.Shapes.Path fade_in2;
        internal System.Windows.Shapes.Path fade_in2_1;
        internal System.Windows.Controls.Canvas lightning;
        internal System.Windows.Shapes.Path lightning_2;
        internal System.Windows.Shapes.Path lightning_2_star;
        internal System.Windows.Controls.Canvas meteor;
        internal System.Windows.Shapes.Path meteor2;
        internal System.Windows.Controls.Canvas meteor_R;
        internal System.Windows.Shapes.Path meteor_R2;
        internal System.Windows.Shapes.Path meteor_R2_1;
        internal System.Windows.Controls.Canvas marquee;
        internal System.Windows.Shapes.Path marquee2;
        internal System.Windows.Controls.Canvas marquee_R;
        internal System.Windows.Shapes.Path marquee_R2;
        internal System.Windows.Controls.Canvas Breath_2color;
        internal System.Windows.Shapes.Path Breath_2color_c1;
        internal System.Windows.Shapes.Path Breath_2color_c2;
        internal System.Windows.Shapes.Path Flashing_1color;
        internal System.Windows.Shapes.Path DoubleFlashing_1color;
        internal System.Windows.Shapes.Path Steady;
        internal System.Windows.Controls.Canvas path_for_Velnefen;
        internal System.Windows.Shapes.Path path2;
        private bool _contentLoaded;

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


        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_4000_ad103_trio_ms41_back.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\Animation_VGA\UC_Panel_4000_AD103_TRIO_MS41_Back.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.Animation = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.patrolling = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            this.patrolling2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 5:
            this.streaming = ((System.Windows.Controls.Canvas)(target));
            return;
            case 6:
            this.streaming2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.Wave_Rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 8:
            this.Wave_Rainbow1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 9:
            this.Wave_3color_way1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 10:
            this.Wave_3color_c1_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.Wave_3color_c2_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.Wave_3color_c3_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Wave_3color_way2 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 14:
            this.Wave_3color_c1_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.Wave_3color_c2_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.Wave_3color_c3_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.ColorCycle_Rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 18:
            this.magic2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.ColorCycle_3color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 20:
            this.ColorCycle_3color_c1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 21:
            this.ColorCycle_3color_c2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 22:
            this.ColorCycle_3color_c3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.flowing = ((System.Windows.Controls.Canvas)(target));
            return;
            case 24:
            this.flowing_2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 25:
            this.flowing_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 26:
            this.flowing_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.rhythm = ((System.Windows.Controls.Canvas)(target));
            return;
            case 28:
            this.rhythm2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.rhythm_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 30:
            this.rhythm_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 31:
            this.stack = ((System.Windows.Controls.Canvas)(target));
            return;
            case 32:
            this.stack2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.stack_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 34:
            this.stack_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 35:
            this.whirling = ((System.Windows.Controls.Canvas)(target));
            return;
            case 36:
            this.whirling2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 37:
            this.whirling_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 38:
            this.whirling_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 39:
            this.twisting = ((System.Windows.Controls.Canvas)(target));
            return;
            case 40:
            this.twisting2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 41:
            this.twisting_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 42:
            this.twisting_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 43:
            this.steady = ((System.Windows.Controls.Canvas)(target));
            return;
            case 44:
            this.steady2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 45:
            this.fade_in = ((System.Windows.Controls.Canvas)(target));
            return;
            case 46:
            this.fade_in2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 47:
            this.fade_in2_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 48:
            this.lightning = ((System.Windows.Controls.Canvas)(target));
            return;
            case 49:
            this.lightning_2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 50:
            this.lightning_2_star = ((System.Windows.Shapes.Path)(target));
            return;
            case 51:
            this.meteor = ((System.Windows.Controls.Canvas)(target));
            return;
            case 52:
            this.meteor2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 53:
            this.meteor_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 54:
            this.meteor_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 55:
            this.meteor_R2_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 56:
            this.marquee = ((System.Windows.Controls.Canvas)(target));
            return;
            case 57:
            this.marquee2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 58:
            this.marquee_R = ((System.Windows.Controls.Canvas)(target));
            return;
            case 59:
            this.marquee_R2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.Breath_2color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 61:
            this.Breath_2color_c1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 62:
            this.Breath_2color_c2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 63:
            this.Flashing_1color = ((System.Windows.Shapes.Path)(target));
            return;
            case 64:
            this.DoubleFlashing_1color = ((System.Windows.Shapes.Path)(target));
            return;
            case 65:
            this.Steady = ((System.Windows.Shapes.Path)(target));
            return;
            case 66:
            this.path_for_Velnefen = ((System.Windows.Controls.Canvas)(target));
            return;
            case 67:
            this.path2 = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

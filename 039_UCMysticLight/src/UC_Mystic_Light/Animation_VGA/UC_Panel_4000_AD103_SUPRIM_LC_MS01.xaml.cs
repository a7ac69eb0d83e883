using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using System.Windows.Shell;


namespace UC_Mystic_Light.Animation_VGA {
    /// <summary>
    /// UC_Panel_4000_AD103_SUPRIM_LC_MS01
    /// </summary>
    public class UC_Panel_4000_AD103_SUPRIM_LC_MS01 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid Animation;
        
        internal System.Windows.Controls.Canvas Wave_Rainbow_way1;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_bg;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path1_way1;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path2_way1;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path3_way1;
        
        internal System.Windows.Controls.Canvas Wave_Rainbow_way2;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_bg1;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path1_way2;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path2_way2;
        
        internal System.Windows.Shapes.Path Wave_Rainbow_path3_way2;
        
        internal System.Windows.Controls.Canvas Wave_3color_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_bg_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c1_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c2_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c3_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c1_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c2_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c3_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c1_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c2_way1;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c3_way1;
        
        internal System.Windows.Controls.Canvas Wave_3color_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_bg_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c1_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c2_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path1_c3_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c1_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c2_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path2_c3_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c1_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c2_way2;
        
        internal System.Windows.Shapes.Path Wave_3color_path3_c3_way2;
        
        internal System.Windows.Shapes.Path ColorCycle_Rainbow;
        
        internal System.Windows.Controls.Canvas ColorCycle_3color;
        
        internal System.Windows.Shapes.Path ColorCycle_3color_c1;
        
        internal System.Windows.Shapes.Path ColorCycle_3color_c2;
        
        internal System.Windows.Shapes.Path ColorCycle_3color_c3;
        
        internal System.Windows.Controls.Canvas Flowing_Rainbow;
        
        internal System.Windows.Shapes.Path Flowing_Rainbow_bg;
        
        internal System.Windows.Shapes.Path Flowing_Rainbow_path1;
        
        internal System.Windows.Shapes.Path Flowing_Rainbow_path2;
        
        internal System.Windows.Shapes.Path Flowing_Rainbow_path3;
        
        internal System.Windows.Controls.Canvas Flowing_1color;
        
        internal System.Windows.Shapes.Path Flowing_1color_bg;
        
        internal System.Windows.Shapes.Path Flowing_1color_path1;
        
        internal System.Windows.Shapes.Path Flowing_1color_path2;
        
        internal System.Windows.Shapes.Path Flowing_1color_path3;
        
        internal System.Windows.Controls.Canvas Whirling_Rainbow;
        
        internal System.Windows.Shapes.Path Whirling_Rainbow_bg;
        
        internal System.Windows.Shapes.Path Whirling_Rainbow_path1;
        
        internal System.Windows.Shapes.Path Whirling_Rainbow_path2;
        
        internal System.Windows.Shapes.Path Whirling_Rainbow_path3;
        
        internal System.Windows.Controls.Canvas Whirling_1color;
        
        internal System.Windows.Shapes.Path Whirling_1color_bg;
        
        internal System.Windows.Shapes.Path Whirling_1color_path1;
        
        internal System.Windows.Shapes.Path Whirling_1color_path2;
        
        internal System.Windows.Shapes.Path Whirling_1color_path3;
        
        internal System.Windows.Controls.Canvas Lighting;
        
        internal System.Windows.Shapes.Path Lighting_bg;
        
        internal System.Windows.Shapes.Path Lighting_Rainbow;
        
        internal System.Windows.Shapes.Path Lighting_flash_path1;
        
        internal System.Windows.Shapes.Path Lighting_flash_path2;
        
        internal System.Windows.Shapes.Path Lighting_flash_path3;
        
        internal System.Windows.Controls.Canvas Fade_in_2color;
        
        internal System.Windows.Shapes.Path Fade_in_2color_c1;
        
        internal System.Windows.Shapes.Path Fade_in_2color_c2;
        
        internal System.Windows.Controls.Canvas Patrolling_1color;
        
        internal System.Windows.Shapes.Path Patrolling_1color_bg;
        
        internal System.Windows.Shapes.Path Patrolling_1color_path1;
        
        internal System.Windows.Shapes.Path Patrolling_1color_path2;
        
        internal System.Windows.Shapes.Path Patrolling_1color_path3;
        
        internal System.Windows.Controls.Canvas Breath_2color;
        
        internal System.Windows.Shapes.Path Breath_2color_bg;
        
        internal System.Windows.Shapes.Path Breath_2color_c1;
        
        internal System.Windows.Shapes.Path Breath_2color_c2;
        
        internal System.Windows.Controls.Canvas Flashing_1color;
        
        internal System.Windows.Shapes.Path Flashing_1color_bg;
        
        internal System.Windows.Shapes.Path Flashing;
        
        internal System.Windows.Controls.Canvas DoubleFlashing_1color;
        
        internal System.Windows.Shapes.Path DoubleFlashing_1color_bg;
        
        internal System.Windows.Shapes.Path DoubleFlashing;
        
        internal System.Windows.Controls.Canvas Default_1color;
        
        internal System.Windows.Shapes.Path Default_1color_bg;
        
        internal System.Windows.Shapes.Path Default_1color_path1;
        
        internal System.Windows.Shapes.Path Default_1color_path2;
        
        internal System.Windows.Shapes.Path Steady;
        
        private bool _contentLoaded;
        
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Whirling", "Animations_Lightning", "Animations_FadeIn", "Animations_Patrolling", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Rainbow" };
        
        public UC_Panel_4000_AD103_SUPRIM_LC_MS01() {
            InitializeComponent();
        }
        
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false) {
            if (!In_AllArea && In_Area != 1) {
                return;
            }
            for (int i = 0; i < Array_Storyboard.Length; i++) {
                if (Array_Storyboard[i] != null) {
                    Array_Storyboard[i].Stop();
                }
            }
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) {
                alpha = 0;
            }
            string storyboardKey;
            switch (In_StyleIndex) {
            case 0:
                return;
            case 1:
                MainData.GetRegKey("LED", "VGA DIRECTION");
                bool reverse = MainData.main_window.CurrentDirection.Equals(1);
                if (bRainbowMode) {
                    storyboardKey = reverse ? "Wave_Rainbow_way2" : "Wave_Rainbow_way1";
                } else if (reverse) {
                    Wave_3color_path1_c1_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path1_c2_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path1_c3_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    Wave_3color_path2_c1_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path2_c2_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path2_c3_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    Wave_3color_path3_c1_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path3_c2_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path3_c3_way2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    storyboardKey = "Wave_3color_way2";
                } else {
                    Wave_3color_path1_c1_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path1_c2_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path1_c3_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    Wave_3color_path2_c1_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path2_c2_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path2_c3_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    Wave_3color_path3_c1_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    Wave_3color_path3_c2_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    Wave_3color_path3_c3_way1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    storyboardKey = "Wave_3color_way1";
                }
                break;
            case 2:
                if (bRainbowMode) {
                    storyboardKey = "ColorCycle_Rainbow";
                } else {
                    ColorCycle_3color_c1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                    ColorCycle_3color_c2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                    ColorCycle_3color_c3.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[2]);
                    storyboardKey = "ColorCycle_3color";
                }
                break;
            case 3:
                if (bRainbowMode) {
                    storyboardKey = "Flowing_Rainbow";
                } else {
                    Flowing_1color_path1.Fill = CreateBrush(alpha, In_ColorValue);
                    Flowing_1color_path2.Fill = CreateBrush(alpha, In_ColorValue);
                    Flowing_1color_path3.Fill = CreateBrush(alpha, In_ColorValue);
                    storyboardKey = "Flowing_1color";
                }
                break;
            case 4:
                if (bRainbowMode) {
                    storyboardKey = "Whirling_Rainbow";
                } else {
                    Whirling_1color_path1.Fill = CreateBrush(alpha, In_ColorValue);
                    Whirling_1color_path2.Fill = CreateBrush(alpha, In_ColorValue);
                    Whirling_1color_path3.Fill = CreateBrush(alpha, In_ColorValue);
                    storyboardKey = "Whirling_1color";
                }
                break;
            case 5:
                storyboardKey = "Lighting";
                break;
            case 6:
                Fade_in_2color_c1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                Fade_in_2color_c2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                storyboardKey = "Fade_in_2color";
                break;
            case 7:
                Patrolling_1color_path1.Fill = CreateBrush(alpha, In_ColorValue);
                Patrolling_1color_path2.Fill = CreateBrush(alpha, In_ColorValue);
                Patrolling_1color_path3.Fill = CreateBrush(alpha, In_ColorValue);
                storyboardKey = "Patrolling_1color";
                break;
            case 8:
                Breath_2color_c1.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[0]);
                Breath_2color_c2.Fill = CreateBrush(alpha, MainData.main_window.Array_MultiColorValue[1]);
                storyboardKey = "Breath_2color";
                break;
            case 9:
                Flashing.Fill = CreateBrush(alpha, In_ColorValue);
                storyboardKey = "Flashing_1color";
                break;
            case 10:
                DoubleFlashing.Fill = CreateBrush(alpha, In_ColorValue);
                storyboardKey = "DoubleFlashing_1color";
                break;
            case 11:
                Steady.Fill = CreateBrush(alpha, In_ColorValue);
                return;
            case 12:
                Default_1color_path1.Fill = CreateBrush(alpha, In_ColorValue);
                Default_1color_path2.Fill = CreateBrush(alpha, In_ColorValue);
                storyboardKey = "Default_1color";
                break;
            default:
                return;
            }
            Array_Storyboard[0] = this.TryFindResource(storyboardKey) as System.Windows.Media.Animation.Storyboard;
            if (Array_Storyboard[0] != null) {
                Array_Storyboard[0].Begin();
            }
            this.Animation.Visibility = System.Windows.Visibility.Visible;
        }
        
        private static Brush CreateBrush(byte alpha, byte[] rgb) {
            return new SolidColorBrush(Color.FromArgb(alpha, rgb[0], rgb[1], rgb[2]));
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
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_4000_ad103_suprim_lc_ms01." +
                    "xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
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
            this.Wave_Rainbow_way1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            this.Wave_Rainbow_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 5:
            this.Wave_Rainbow_path1_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 6:
            this.Wave_Rainbow_path2_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.Wave_Rainbow_path3_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 8:
            this.Wave_Rainbow_way2 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 9:
            this.Wave_Rainbow_bg1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.Wave_Rainbow_path1_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.Wave_Rainbow_path2_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.Wave_Rainbow_path3_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Wave_3color_way1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 14:
            this.Wave_3color_bg_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.Wave_3color_path1_c1_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.Wave_3color_path1_c2_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.Wave_3color_path1_c3_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 18:
            this.Wave_3color_path2_c1_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.Wave_3color_path2_c2_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.Wave_3color_path2_c3_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 21:
            this.Wave_3color_path3_c1_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 22:
            this.Wave_3color_path3_c2_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.Wave_3color_path3_c3_way1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 24:
            this.Wave_3color_way2 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 25:
            this.Wave_3color_bg_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 26:
            this.Wave_3color_path1_c1_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.Wave_3color_path1_c2_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 28:
            this.Wave_3color_path1_c3_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.Wave_3color_path2_c1_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 30:
            this.Wave_3color_path2_c2_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 31:
            this.Wave_3color_path2_c3_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 32:
            this.Wave_3color_path3_c1_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.Wave_3color_path3_c2_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 34:
            this.Wave_3color_path3_c3_way2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 35:
            this.ColorCycle_Rainbow = ((System.Windows.Shapes.Path)(target));
            return;
            case 36:
            this.ColorCycle_3color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 37:
            this.ColorCycle_3color_c1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 38:
            this.ColorCycle_3color_c2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 39:
            this.ColorCycle_3color_c3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 40:
            this.Flowing_Rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 41:
            this.Flowing_Rainbow_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 42:
            this.Flowing_Rainbow_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 43:
            this.Flowing_Rainbow_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 44:
            this.Flowing_Rainbow_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 45:
            this.Flowing_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 46:
            this.Flowing_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 47:
            this.Flowing_1color_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 48:
            this.Flowing_1color_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 49:
            this.Flowing_1color_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 50:
            this.Whirling_Rainbow = ((System.Windows.Controls.Canvas)(target));
            return;
            case 51:
            this.Whirling_Rainbow_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 52:
            this.Whirling_Rainbow_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 53:
            this.Whirling_Rainbow_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 54:
            this.Whirling_Rainbow_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 55:
            this.Whirling_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 56:
            this.Whirling_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 57:
            this.Whirling_1color_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 58:
            this.Whirling_1color_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 59:
            this.Whirling_1color_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.Lighting = ((System.Windows.Controls.Canvas)(target));
            return;
            case 61:
            this.Lighting_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 62:
            this.Lighting_Rainbow = ((System.Windows.Shapes.Path)(target));
            return;
            case 63:
            this.Lighting_flash_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 64:
            this.Lighting_flash_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 65:
            this.Lighting_flash_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 66:
            this.Fade_in_2color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 67:
            this.Fade_in_2color_c1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 68:
            this.Fade_in_2color_c2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 69:
            this.Patrolling_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 70:
            this.Patrolling_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 71:
            this.Patrolling_1color_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 72:
            this.Patrolling_1color_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 73:
            this.Patrolling_1color_path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 74:
            this.Breath_2color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 75:
            this.Breath_2color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 76:
            this.Breath_2color_c1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 77:
            this.Breath_2color_c2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 78:
            this.Flashing_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 79:
            this.Flashing_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 80:
            this.Flashing = ((System.Windows.Shapes.Path)(target));
            return;
            case 81:
            this.DoubleFlashing_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 82:
            this.DoubleFlashing_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 83:
            this.DoubleFlashing = ((System.Windows.Shapes.Path)(target));
            return;
            case 84:
            this.Default_1color = ((System.Windows.Controls.Canvas)(target));
            return;
            case 85:
            this.Default_1color_bg = ((System.Windows.Shapes.Path)(target));
            return;
            case 86:
            this.Default_1color_path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 87:
            this.Default_1color_path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 88:
            this.Steady = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

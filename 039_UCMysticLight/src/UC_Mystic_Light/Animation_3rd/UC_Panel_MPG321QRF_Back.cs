#pragma warning disable 1591

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd {
    
    
    /// <summary>
    /// UC_Panel_MPG321QRF_Back
    /// </summary>
    public class UC_Panel_MPG321QRF_Back : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
         
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
         
        
        internal System.Windows.Shapes.Path path_for_Andy;
        
         
        
        internal System.Windows.Shapes.Path Rainbow_x1;
        
         
        
        internal System.Windows.Shapes.Path Meteor_x1;
        
         
        
        internal System.Windows.Shapes.Path Stack_x1;
        
         
        
        internal System.Windows.Shapes.Path Planetary_x1;
        
         
        
        internal System.Windows.Controls.Canvas DoubleMeteor_x1;
        
         
        
        internal System.Windows.Shapes.Path DoubleMeteor_x1_1;
        
         
        
        internal System.Windows.Shapes.Path DoubleMeteor_x1_tracing;
        
         
        
        internal System.Windows.Controls.Canvas Energy_x1;
        
         
        
        internal System.Windows.Shapes.Path Energy_x1_Andy;
        
         
        
        internal System.Windows.Shapes.Path Energy_x1_1;
        
         
        
        internal System.Windows.Shapes.Path Blink_x1;
        
         
        
        internal System.Windows.Shapes.Path Clock_x1;
        
         
        
        internal System.Windows.Shapes.Path ColorPulse_x1;
        
         
        
        internal System.Windows.Shapes.Path ColorShift_x1;
        
         
        
        internal System.Windows.Shapes.Path ColorWave_x1;
        
         
        
        internal System.Windows.Shapes.Path Marquee_x1;
        
         
        
        internal System.Windows.Shapes.Path RainbowWave_x1;
        
         
        
        internal System.Windows.Shapes.Path Visor_x1;
        
         
        
        private bool _contentLoaded;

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
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation_3rd/uc_panel_mpg321qrf_back.xaml", System.UriKind.Relative);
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
            this.path_for_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 3:
            this.Rainbow_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.Meteor_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 5:
            this.Stack_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 6:
            this.Planetary_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.DoubleMeteor_x1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 8:
            this.DoubleMeteor_x1_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 9:
            this.DoubleMeteor_x1_tracing = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.Energy_x1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 11:
            this.Energy_x1_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.Energy_x1_1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Blink_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 14:
            this.Clock_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.ColorPulse_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.ColorShift_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.ColorWave_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 18:
            this.Marquee_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.RainbowWave_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.Visor_x1 = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591

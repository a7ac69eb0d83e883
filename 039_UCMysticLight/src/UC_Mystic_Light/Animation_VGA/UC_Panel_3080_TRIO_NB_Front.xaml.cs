using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public class UC_Panel_3080_TRIO_NB_Front : UserControl, IComponentConnector
    {
        private Style StyleResource;

        private Storyboard[] Array_Storyboard = new Storyboard[1];

        private int SleepTime = 10;

        private string[] ItemStylesName = new string[14]
        {
            "Animation_Off",
            "Animations_Rainbow",
            "Animations_Magic",
            "Animations_Patrolling",
            "Animations_Streaming",
            "Animations_Lightning",
            "Animations_Flowing",
            "Animations_Whirling",
            "Animations_FadeIn",
            "Animation_NoAnimation",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animations_Rainbow"
        };

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Grid LayoutRoot;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path AlwasysKeep;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Grid Animation;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Streaming;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel9;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front19;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front20;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas FadeIn;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Color1;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Color2;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Whirling_R;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel8;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front17;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front18;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Whirling;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel7;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front15;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front16;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Flowing_R;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel6;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front13;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front14;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Flowing;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel5;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front11;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front12;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Lightning;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel4;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front9;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front10;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel4_Copy;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front9_Copy;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front10_Copy;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Patrolling;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel3;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front7;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front8;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Magic;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel2;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front5;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front6;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Rainbow;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel1;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front3;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front4;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas BasicStyle;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front1;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Front2;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Image bg;

        private bool _contentLoaded;

        public UC_Panel_3080_TRIO_NB_Front(string mkt)
        {
            InitializeComponent();
            if (mkt == "NV")
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/3060 Ti Gaming.png"));
            }
            else if (mkt == "AMD")
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/AMD 6700.png"));
            }
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte a = byte.MaxValue;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                a = 0;
            }

            Animation.Visibility = Visibility.Collapsed;
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                pelravel.Tag = "Stop";
                Front1.Tag = "Stop";
                Front2.Tag = "Stop";
                System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                string text = ItemStylesName[In_StyleIndex];
                if (text == "Animations_Patrolling")
                {
                    ((Shape)pelravel3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front8).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_Flowing")
                {
                    ((Shape)pelravel5).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front11).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front12).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_Whirling")
                {
                    ((Shape)pelravel7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front15).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front16).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_FadeIn")
                {
                    ((Shape)Color1).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    ((Shape)Color2).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                }

                Animation.Visibility = Visibility.Visible;
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling"))
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }

                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
                if (In_AllArea || In_Area == 1)
                {
                    ((Shape)pelravel).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front1).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front2).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        pelravel.Tag = "Stop";
                        Front1.Tag = "Stop";
                        Front2.Tag = "Stop";
                        System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                        ((FrameworkElement)pelravel).Style = StyleResource;
                        ((FrameworkElement)Front1).Style = StyleResource;
                        ((FrameworkElement)Front2).Style = StyleResource;
                        pelravel.Tag = "Start";
                        Front1.Tag = "Start";
                        Front2.Tag = "Start";
                    }
                }
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Uri resourceLocator = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_3080_trio_nb_front.xaml", System.UriKind.Relative);
                System.Windows.Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    LayoutRoot = (Grid)target;
                    break;
                case 2:
                    AlwasysKeep = (Path)target;
                    break;
                case 3:
                    Animation = (Grid)target;
                    break;
                case 4:
                    Streaming = (Canvas)target;
                    break;
                case 5:
                    pelravel9 = (Path)target;
                    break;
                case 6:
                    Front19 = (Path)target;
                    break;
                case 7:
                    Front20 = (Path)target;
                    break;
                case 8:
                    FadeIn = (Canvas)target;
                    break;
                case 9:
                    Color1 = (Path)target;
                    break;
                case 10:
                    Color2 = (Path)target;
                    break;
                case 11:
                    Whirling_R = (Canvas)target;
                    break;
                case 12:
                    pelravel8 = (Path)target;
                    break;
                case 13:
                    Front17 = (Path)target;
                    break;
                case 14:
                    Front18 = (Path)target;
                    break;
                case 15:
                    Whirling = (Canvas)target;
                    break;
                case 16:
                    pelravel7 = (Path)target;
                    break;
                case 17:
                    Front15 = (Path)target;
                    break;
                case 18:
                    Front16 = (Path)target;
                    break;
                case 19:
                    Flowing_R = (Canvas)target;
                    break;
                case 20:
                    pelravel6 = (Path)target;
                    break;
                case 21:
                    Front13 = (Path)target;
                    break;
                case 22:
                    Front14 = (Path)target;
                    break;
                case 23:
                    Flowing = (Canvas)target;
                    break;
                case 24:
                    pelravel5 = (Path)target;
                    break;
                case 25:
                    Front11 = (Path)target;
                    break;
                case 26:
                    Front12 = (Path)target;
                    break;
                case 27:
                    Lightning = (Canvas)target;
                    break;
                case 28:
                    pelravel4 = (Path)target;
                    break;
                case 29:
                    Front9 = (Path)target;
                    break;
                case 30:
                    Front10 = (Path)target;
                    break;
                case 31:
                    pelravel4_Copy = (Path)target;
                    break;
                case 32:
                    Front9_Copy = (Path)target;
                    break;
                case 33:
                    Front10_Copy = (Path)target;
                    break;
                case 34:
                    Patrolling = (Canvas)target;
                    break;
                case 35:
                    pelravel3 = (Path)target;
                    break;
                case 36:
                    Front7 = (Path)target;
                    break;
                case 37:
                    Front8 = (Path)target;
                    break;
                case 38:
                    Magic = (Canvas)target;
                    break;
                case 39:
                    pelravel2 = (Path)target;
                    break;
                case 40:
                    Front5 = (Path)target;
                    break;
                case 41:
                    Front6 = (Path)target;
                    break;
                case 42:
                    Rainbow = (Canvas)target;
                    break;
                case 43:
                    pelravel1 = (Path)target;
                    break;
                case 44:
                    Front3 = (Path)target;
                    break;
                case 45:
                    Front4 = (Path)target;
                    break;
                case 46:
                    BasicStyle = (Canvas)target;
                    break;
                case 47:
                    pelravel = (Path)target;
                    break;
                case 48:
                    Front1 = (Path)target;
                    break;
                case 49:
                    Front2 = (Path)target;
                    break;
                case 50:
                    bg = (Image)target;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
    }
}

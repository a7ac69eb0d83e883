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
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public class UC_Panel_3080_TRIO_NB_N3_Front : UserControl, IComponentConnector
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
        internal Canvas FadeIn;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Color3;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path Color4;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Whirling_R;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel8;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Whirling;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel7;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Flowing_R;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel6;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Flowing;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel5;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Lightning;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel4;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel4_Copy;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Patrolling;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel3;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Magic;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel2;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas Rainbow;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel1;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Canvas BasicStyle;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Path pelravel;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        internal Image bg;

        private bool _contentLoaded;

        public UC_Panel_3080_TRIO_NB_N3_Front()
        {
            InitializeComponent();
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
                System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        ((Shape)pelravel3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        ((Shape)pelravel5).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        ((Shape)pelravel7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        ((Shape)Color3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ((Shape)Color4).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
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
                    if (StyleResource != null)
                    {
                        pelravel.Tag = "Stop";
                        System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                        ((FrameworkElement)pelravel).Style = StyleResource;
                        pelravel.Tag = "Start";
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
                Uri resourceLocator = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_3080_trio_nb_n3_front.xaml", System.UriKind.Relative);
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
                    FadeIn = (Canvas)target;
                    break;
                case 7:
                    Color3 = (Path)target;
                    break;
                case 8:
                    Color4 = (Path)target;
                    break;
                case 9:
                    Whirling_R = (Canvas)target;
                    break;
                case 10:
                    pelravel8 = (Path)target;
                    break;
                case 11:
                    Whirling = (Canvas)target;
                    break;
                case 12:
                    pelravel7 = (Path)target;
                    break;
                case 13:
                    Flowing_R = (Canvas)target;
                    break;
                case 14:
                    pelravel6 = (Path)target;
                    break;
                case 15:
                    Flowing = (Canvas)target;
                    break;
                case 16:
                    pelravel5 = (Path)target;
                    break;
                case 17:
                    Lightning = (Canvas)target;
                    break;
                case 18:
                    pelravel4 = (Path)target;
                    break;
                case 19:
                    pelravel4_Copy = (Path)target;
                    break;
                case 20:
                    Patrolling = (Canvas)target;
                    break;
                case 21:
                    pelravel3 = (Path)target;
                    break;
                case 22:
                    Magic = (Canvas)target;
                    break;
                case 23:
                    pelravel2 = (Path)target;
                    break;
                case 24:
                    Rainbow = (Canvas)target;
                    break;
                case 25:
                    pelravel1 = (Path)target;
                    break;
                case 26:
                    BasicStyle = (Canvas)target;
                    break;
                case 27:
                    pelravel = (Path)target;
                    break;
                case 28:
                    bg = (Image)target;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
    }
}

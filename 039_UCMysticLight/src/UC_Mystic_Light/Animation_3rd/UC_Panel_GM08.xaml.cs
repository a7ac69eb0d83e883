/*
 * Recolours three Path elements (p1, p2, p3) with an RGB byte triple and applies a Style found
 * under "Animation_" plus the EnumStyle name. Only Off, NoAnimation and Breathing get this far.
 * The paths are tagged "Stop" before the change and "Start" once a style is found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GM08.xaml
    /// </summary>
    public partial class UC_Panel_GM08 : UserControl
    { 
        System.Windows.Style StyleResource;

        Storyboard[] Array_Storyboard = new Storyboard[1];

        int SleepTime = 10;

        public UC_Panel_GM08()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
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

            byte In_Alpha = 255;

            // Black {0,0,0} gives alpha 0, a transparent fill; any non-zero channel keeps 255.
            if (In_ColorValue[0] == 0) { if (In_ColorValue[1] == 0) { if (In_ColorValue[2] == 0) { In_Alpha = 0; } } }

            p1.Tag = p2.Tag = p3.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            string objKey = "Animation";



            // Any other style returns here with the paths already tagged "Stop", leaving their
            // fills and styles unchanged.
            switch (style)
            {
                case EnumStyle.Off:
                    break;
                case EnumStyle.NoAnimation:

                    break;
                case EnumStyle.Breathing:
                    break;
                default:
                    return;
            }


            // EnumStyle.Breathing, for example, builds the key "Animation_Breathing"; a missing
            // key or a non-Style resource gives null.
            StyleResource = this.TryFindResource(objKey + "_" + style.ToString()) as Style;

            p1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            p2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            p3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

            // With no Style found the new fills remain but Tag stays "Stop".
            if (StyleResource != null)
            {
                p1.Style = p2.Style = p3.Style = StyleResource;

                p1.Tag = p2.Tag = p3.Tag = "Start";
            }
        }
    }


}

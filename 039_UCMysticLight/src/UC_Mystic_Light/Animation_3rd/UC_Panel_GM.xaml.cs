/*
 * Recolours eleven Path elements (Path1–Path10 and Path_logo) from an RGB byte triple and applies
 * an effect picked by index into ItemStylesName. Keys beginning "Animations" are looked up as a
 * Storyboard and started. Other keys are looked up as a Style and assigned to every path. Each
 * call first stops the storyboard a previous call started, then tags every path "Stop" before
 * changing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GM.xaml
    /// </summary>
    public partial class UC_Panel_GM : UserControl
    { 
        //Animation_Off
        //Animation_NoAnimation
        //Animation_Breathing
        //Animations_ColorCycle
        //Animations_Rainbow
        //Animations_MarqueeForward
        //Animations_MarqueeBackward
        //Animations_MarqueeLtoR
        //Animations_MarqueeRtoL
        //Animations_MarqueeRepeat
        //Animations_Rainbow

        System.Windows.Style StyleResource;

        /// <summary>
        /// Holds the one storyboard started by the last Animations call, so the next SetStyleEffect
        /// call can stop it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the calling thread is blocked after the paths are tagged "Stop" and before
        /// their fills change.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Resource keys indexed by In_StyleIndex; an index outside 0–10 throws
        /// IndexOutOfRangeException. Indexes 4 and 10 both give "Animations_Rainbow".
        /// </summary>
        string[] ItemStylesName = new string[]
        {
            "Animation_Off","Animation_NoAnimation","Animation_Breathing",
            "Animations_ColorCycle","Animations_Rainbow","Animations_MarqueeForward","Animations_MarqueeBackward",
            "Animations_MarqueeLtoR","Animations_MarqueeRtoL","Animations_MarqueeRepeat","Animations_Rainbow"
        };

        public UC_Panel_GM()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }
        /// <summary>
        /// 子板面顯示變換顏色
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte In_Alpha = 255;

            // In_ColorValue needs at least three bytes, read as red, green, blue. Pure black
            // {0,0,0} gives alpha 0, a fully transparent fill; any non-zero channel, e.g. {0,0,1},
            // keeps 255.
            if (In_ColorValue[0] == 0) { if (In_ColorValue[1] == 0) { if (In_ColorValue[2] == 0) { In_Alpha = 0; } } }

            // The three "Animation_" keys don't start with "Animations", so Off, NoAnimation and
            // Breathing take the style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                //Animations - Stop then reset to main color then start

                Path1.Tag = Path2.Tag = Path3.Tag = Path4.Tag = Path5.Tag =
                Path6.Tag = Path7.Tag = Path8.Tag = Path9.Tag = Path10.Tag =
                Path_logo.Tag = "Stop";

                System.Threading.Thread.Sleep(SleepTime);

                // Rainbow keeps the current fills; every other storyboard starts from the solid
                // main color.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    Path1.Fill = Path2.Fill = Path3.Fill = Path4.Fill = Path5.Fill =
                    Path6.Fill = Path7.Fill = Path8.Fill = Path9.Fill = Path10.Fill =
                    Path_logo.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // A missing key or a non-Storyboard resource gives null, so nothing starts.
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
            }
            else
            {
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                Path1.Tag = Path2.Tag = Path3.Tag = Path4.Tag = Path5.Tag =
                Path6.Tag = Path7.Tag = Path8.Tag = Path9.Tag = Path10.Tag =
                Path_logo.Tag = "Stop";

                System.Threading.Thread.Sleep(SleepTime);

                Path1.Fill = Path2.Fill = Path3.Fill = Path4.Fill = Path5.Fill =
                Path6.Fill = Path7.Fill = Path8.Fill = Path9.Fill = Path10.Fill =
                Path_logo.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                // Without a matching Style the paths keep their old style and the new fill, and
                // stay tagged "Stop".
                if (StyleResource != null)
                {
                    Path1.Style = Path2.Style = Path3.Style = Path4.Style = Path5.Style =
                    Path6.Style = Path7.Style = Path8.Style = Path9.Style = Path10.Style =
                    Path_logo.Style = StyleResource;

                    Path1.Tag = Path2.Tag = Path3.Tag = Path4.Tag = Path5.Tag =
                    Path6.Tag = Path7.Tag = Path8.Tag = Path9.Tag = Path10.Tag =
                    Path_logo.Tag = "Start";
                }
            }
        }
    }
}

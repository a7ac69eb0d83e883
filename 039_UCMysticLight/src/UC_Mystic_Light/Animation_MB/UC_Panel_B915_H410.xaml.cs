/*
 * Previews an effect on a panel with an Animation element and two LED shapes: SetStyleEffect maps
 * a style index to a resource key, then starts a Storyboard or assigns a Style to LED_BasicStyle.
 * Keys beginning with "Animations" take the storyboard path, where Lighting loads a per-area
 * storyboard and every other effect uses slot 0 and reveals Animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B915_H410.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B915_H410 : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private Style StyleResource;
        private int SleepTime = 10;

        /// <summary>
        /// There are 16 keys for indexes 0 to 15; indexes 11, 12 and 14 all name
        /// Animation_MusicPOP, and 13 and 15 name Animation_Music, so those indexes load the same
        /// resource. Animation_Random lacks the s and takes the style path.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing",
        "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random", "Animations_JCORSAIR_Visor" , "Animations_Stack" , "Animation_CPUTemp"
          ,"Animations_Lighting", "Animations_Rainbow", "Animation_MusicPOP" , "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music"};
        public UC_Panel_B915_H410() {
            this.InitializeComponent();

        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue) {

            if (In_Area > 0)
            { return; }
 
            byte TransparentPercent = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                TransparentPercent = 0x00;
            }

            // Hidden on every call that passes the area check; only the non-Lighting storyboard
            // branch shows it again.
            Animation.Visibility = Visibility.Hidden;
         

            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
           
                System.Threading.Thread.Sleep(SleepTime);
                

                // Of the four tests only the last decides: it holds just for Animations_Stack, the
                // only effect that recolours LED_Stack.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") == false && ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") == false && ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor") == false &&
                    ItemStylesName[In_StyleIndex] == "Animations_Stack")
                {
                    LED_Stack.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
               

                // Lighting looks up a per-area storyboard named with the suffix "_" plus the area,
                // and stops the storyboard already in its slot first.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // With positive areas already returned, only area 0 gets past here, so the key
                    // is "Animations_Lighting_0" and the slot is Array_Storyboard[0].
                    if (In_Area < 0)
                    {
                        return;
                    }
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex]+"_"+ In_Area.ToString()) as System.Windows.Media.Animation.Storyboard;

                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Begin();
                    }
                    
                }
                else
                {
                    // Every slot is stopped here, whereas Lighting stops only its own slot.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        { Array_Storyboard[i].Stop(); }
                    }

                    System.Threading.Thread.Sleep(SleepTime);
                    // Shown only after the old storyboard is stopped and the thread has slept.
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
                return;
            }

            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Negative areas skip this, so on the style path they only hide Animation and leave
            // any storyboard running.
            if (In_Area > -1)
            {
                if (Array_Storyboard[In_Area] != null) { Array_Storyboard[In_Area].Stop(); }

                // The colour is applied even when no Style exists for the key.
                LED_BasicStyle.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                if (StyleResource != null)
                {
                    // The Style swap is bracketed by Tag "Stop" and "Start", with a SleepTime
                    // pause after Stop.
                    LED_BasicStyle.Tag = "Stop"; 
                    System.Threading.Thread.Sleep(SleepTime);
                    LED_BasicStyle.Style = StyleResource;
                    LED_BasicStyle.Tag = "Start"; 
                }
            }

        }
    }
}

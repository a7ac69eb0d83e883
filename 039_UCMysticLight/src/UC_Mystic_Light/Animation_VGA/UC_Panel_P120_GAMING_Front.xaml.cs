/*
 * Drives the front view of one card zone. Plain effects are styles on three paths, while names
 * beginning with "Animations" run a storyboard on the Animation layer. SetStyleEffect keeps the
 * running storyboard in Array_Storyboard so the next call can stop it before switching. The fade
 * effect reads its colors from the main window's multi-color values.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Threading;
    using static UC_Mystic_Light.MainData;

    
    /// <summary>
    /// UC_Panel_P120_GAMING_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_P120_GAMING_Front : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// One slot holding the storyboard last begun; every call that reaches area 1 stops it
        /// first.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        int SleepTime = 10;
        /// <summary>
        /// Valid indices are 0 to 9. Index 9 repeats "Animations_Rainbow" from index 1, so both
        /// start the same storyboard.
        /// </summary>
        string[] ItemStylesName = new string[] { 
            "Animation_Off" , "Animations_Rainbow" , "Animations_Magic" , "Animations_Lightning" , "Animations_FadeIn" , "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing",
            "Animations_Rainbow"
        };

        /// <summary>
        /// Front view of the P120 card with one zone of three paths (pelravel, Front1, Front2) plus
        /// a Grid of animated canvases.
        /// </summary>
        public UC_Panel_P120_GAMING_Front()
        {
            this.InitializeComponent();
        }
        public void SetStyleEffect(bool In_AllArea, Int32 In_Area, Int32 In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
              // This view has only area 1. A call for any other single area changes nothing,
              // including a running storyboard.
              if (In_AllArea == false && In_Area != 1)
              {
                  return;
              }

                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }
                byte Alpha = 255;
                if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                    Alpha = 0;
                // Hidden here so plain style effects leave the animation layer off; only the
                // storyboard branch shows it again.
                Animation.Visibility = System.Windows.Visibility.Hidden;                
                // Names starting with "Animations" (indices 1 to 4 and 9) run a storyboard. The
                // three paths keep their old fill and style, with Tag "Stop".
                if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
                {
                    pelravel.Tag = "Stop";
                    Front1.Tag = "Stop";
                    Front2.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    // Fade-in takes its two colors from the first two entries of the main window's
                    // Array_MultiColorValue instead of In_ColorValue, with the same black-based
                    // alpha.
                    if (ItemStylesName[In_StyleIndex] == "Animations_FadeIn")
                    {
                        Color1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    }
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")))
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    else
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    // If the storyboard resource is missing, the slot is null: the layer is
                    // visible but nothing runs, and the next call has nothing to stop.
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
                else
                {
                    // Plain effects: for example, index 6 gives "Animation_Breathing". The three
                    // paths take In_ColorValue at alpha 255, or alpha 0 when it is black, even if
                    // no style was found. The style swap is bracketed by Tag "Stop", a SleepTime
                    // pause, then Tag "Start".
                    StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                    if (In_AllArea == true || In_Area == 1)
                    {
                        pelravel.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front1.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front2.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            pelravel.Tag = "Stop";
                            Front1.Tag = "Stop";
                            Front2.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            pelravel.Style = StyleResource;
                            Front1.Style = StyleResource;
                            Front2.Style = StyleResource;
                            pelravel.Tag = "Start";
                            Front1.Tag = "Start";
                            Front2.Tag = "Start";
                        }
                    }
                }
            
        }
    }
}

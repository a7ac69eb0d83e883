/*
 * Shows a preview panel for one graphics-card lighting zone: a background bitmap loaded from disk
 * at construction, and XAML storyboards that animate shapes to preview a chosen effect.
 * SetStyleEffect is the only entry point. It filters by zone, stops the storyboard it started
 * last, hides the animation layer and clears the steady fill. It then picks a storyboard by style
 * index, recolors that style's shapes from either the passed color or the main window's
 * multi-color table, starts it and shows the animation layer again. The only state kept between
 * calls is Array_Storyboard, whose one slot holds the storyboard to stop next time.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_AD107_GAMING_TF_MS51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_AD107_GAMING_TF_MS51 : System.Windows.Controls.UserControl
    {
        public UC_Panel_4000_AD107_GAMING_TF_MS51()
        {
            this.InitializeComponent();
            // Any failure while loading the image, such as a missing file or a decode error, is
            // written to the error log and construction still completes, leaving bg without a
            // source.
            try
            {
                var image = new BitmapImage();
                // UriSource and CacheOption only take effect when set between BeginInit and
                // EndInit, and EndInit performs the load.
                image.BeginInit();
                // Set image's cache as OnLoad, so file stream can be removed after loading image
                image.CacheOption = BitmapCacheOption.OnLoad;
                // The folder comes from the 32-bit Program Files location plus a fixed subfolder
                // joined with backslashes, and Path.Combine then appends the PNG file name.
                image.UriSource = new System.Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_VGA", "AD107_GAMING_TF_MS51.png"));
                image.EndInit();
                this.bg.Source = image;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// Holds one slot because every style starts at most one storyboard. The slot is filled
        /// from TryFindResource, so it can be null when a resource key is absent, which is why each
        /// use checks for null.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only a call for all areas or for area 1 changes this panel. Any other area returns
            // before anything is stopped, so the current animation keeps running.
            if (!(
                In_AllArea.Equals(true)
                || In_Area == 1
                ))
            {
                return;
            }

            // Stops the previously started storyboard before a new one is chosen. Without this,
            // switching styles would leave the old animation running on its shapes alongside the
            // new one.
            for (int array_sb = 0; array_sb < Array_Storyboard.Length; array_sb++)
            {
                if(Array_Storyboard[array_sb] != null)
                    Array_Storyboard[array_sb].Stop();
            }
            // The animation layer stays hidden unless an animating style makes it visible again,
            // so Off, NoAnimation and unknown indices end with it hidden.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;

            // Clears the steady fill to fully transparent. Only NoAnimation paints it again, so
            // animated styles show only the animation layer.
            this.Steady.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

            // Pure black in In_ColorValue counts as off: Alpha 0 makes every brush built below
            // transparent. For example, {0,0,0} gives Alpha 0 and {0,0,1} gives Alpha 255. This
            // alpha is applied even to colors taken from the multi-color table, and In_ColorValue
            // must have at least three entries.
            byte Alpha = 255;
            if (In_ColorValue[0] == 0 &&
                In_ColorValue[1] == 0 &&
                In_ColorValue[2] == 0)
            {
                Alpha = 0;
            }

            // The index is compared with enumAnimationStyle values cast to int. An index matching
            // none of them falls to default, leaving the panel stopped, hidden and transparent.
            switch (In_StyleIndex)
            {
                case (int)enumAnimationStyle.Wave:
                    // The returned value is not used here. The direction is read next from the
                    // main window's CurrentDirection.
                    MainData.GetRegKey("LED", "VGA DIRECTION");

                    if (bRainbowMode.Equals(true))
                    {
                        // A direction of 1 selects the way2 storyboard and shapes, and any other
                        // value selects way1.
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // The rainbow storyboards carry their own colors, so no fill is set
                            // before starting them.
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            Array_Storyboard[0] = this.TryFindResource("Wave_Rainbow_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                    }
                    else if (bRainbowMode.Equals(false))
                    {
                        if (MainData.main_window.CurrentDirection.Equals(1))
                        {
                            // Each row of Array_MultiColorValue is read as red, green and blue at
                            // indices 0, 1 and 2. Rows 0 to 2 color the three wave paths, all
                            // sharing the Alpha computed from In_ColorValue.
                            this.Wave_3color_path1_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_path1_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            this.Wave_3color_path1_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            this.Wave_3color_path1_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Wave_3color_path1_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            this.Wave_3color_path1_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                    }
                    // Made visible even when the storyboard resource was not found, in which case
                    // the shapes show still.
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int)enumAnimationStyle.ColorCycle:
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // Same three-row color mapping as the wave style, applied to the
                        // color-cycle shapes.
                        this.ColorCycle_3color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        this.ColorCycle_3color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        this.ColorCycle_3color_c3.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int)enumAnimationStyle.Flowing:
                    if (bRainbowMode.Equals(true))
                    {
                        Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        // The single-color flowing style takes its color from In_ColorValue, not
                        // from the multi-color table.
                        this.Flowing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int)enumAnimationStyle.Lighting:
                    // Lighting sets no colors and ignores bRainbowMode, so it always runs the same
                    // storyboard.
                    Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();

                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int) enumAnimationStyle.FadeIn:
                    // Fade-in uses only table rows 0 and 1 for its two colors and ignores
                    // bRainbowMode.
                    this.Fade_in_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    this.Fade_in_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int)enumAnimationStyle.Breathing:
                    // Breathing likewise takes two colors from table rows 0 and 1 and has no
                    // rainbow variant.
                    this.Breath_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    this.Breath_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                
                case (int)enumAnimationStyle.Flashing:
                    // Flashing and DoubleFlashing each color one shape from In_ColorValue. Black
                    // there yields a transparent shape because Alpha is 0.
                    this.Flashing.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (int)enumAnimationStyle.DoubleFlashing:
                    this.DoubleFlashing.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    
                    this.Animation.Visibility = System.Windows.Visibility.Visible;
                    break;
                // Off adds nothing, so the result is what the reset above left: no storyboard
                // running, animation hidden and steady fill transparent.
                case (int)enumAnimationStyle.Off:
                    break;
                case (int)enumAnimationStyle.NoAnimation:
                    // NoAnimation shows a still color by painting Steady from In_ColorValue while
                    // the animation layer stays hidden.
                    this.Steady.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ten style names in fixed order, from Animation_Off at index 0 to Animation_NoAnimation
        /// at index 9. The order matters to any code that looks a name up by position.
        /// </summary>
        private string[] ItemStylesName = {
                "Animation_Off",
                "Animations_Wave",
                "Animations_ColorCycle",
                "Animations_Flowing",
                "Animations_Lightning",
                "Animations_FadeIn",
                "Animation_Breathing",
                "Animation_Flashing",
                "Animation_Doubleflashing",
                "Animation_NoAnimation"
        };
    }
}

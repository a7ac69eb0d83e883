/*
 * A WPF user control that previews a lighting style on one panel picture. The constructor loads
 * that picture from a folder under the 32-bit Program Files directory. SetStyleEffect first stops
 * the storyboard held in a one-slot array, hides the Animation element and clears the Steady fill.
 * It then colors the shapes for the chosen style index and starts a storyboard looked up by
 * resource key. Colors come from the caller's RGB bytes or from the three-entry multi-color table
 * on MainData.main_window, and the wave direction comes from that window's CurrentDirection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_Stalker_MS51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_Stalker_MS51 : UserControl
    {
        /// <summary>
        /// Holds the storyboard that is currently playing. Each style runs at most one storyboard,
        /// and SetStyleEffect stops this slot before it starts another, so a replaced style never
        /// keeps running alongside the new one.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Entry i names the style that the switch in SetStyleEffect handles for index i, from 0
        /// (off) to 9 (steady, with no storyboard).
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Wave", "Animations_ColorCycle", "Animations_Flowing", "Animations_Lightning", "Animations_FadeIn", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation" };

        public UC_Panel_4000_Stalker_MS51()
        {
            InitializeComponent();

            try
            {
                BitmapImage bmpImg = new BitmapImage();
                bmpImg.BeginInit();
                // OnLoad reads the whole file during EndInit, so the image does not depend on the
                // file staying readable afterwards.
                bmpImg.CacheOption = BitmapCacheOption.OnLoad;
                string filepath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Contoso\Contoso Center\Mystic Light\Images\MiddleZone\Style_Button_VGA";
                string filename = System.IO.Path.Combine(filepath, "Stalker.png");
                // The Uri constructor throws on a malformed path, and EndInit throws if the file
                // is missing; both are caught below.
                bmpImg.UriSource = new Uri(filename);
                bmpImg.EndInit();
                bg.Source = bmpImg;
            }
            catch (Exception ex)
            {
                // On failure the error is only logged: bg keeps no image, and the control still
                // works for SetStyleEffect.
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /*
         * In_AllArea : To select JET style or set Animation on All Area
         *              0->Set For 1 Area
         *              1->Set For All Area
         * In_Area : To identify which number of area as In_AllArea is "0"
         */
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue,bool bRainbowMode = false)
        {
            // A per-area call only applies to area 1, the single area this control draws. For
            // example, (false, 2, ...) returns here and leaves the running animation untouched,
            // while any call with In_AllArea true goes on.
            if ((In_AllArea == false) && (In_Area != 1))
                return;

            // Stop the previous style before the shapes are recolored, so two storyboards never
            // animate the panel at once.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Every animated case makes this visible again after starting its storyboard. Off,
            // Steady and unknown indexes leave it hidden.
            Animation.Visibility = Visibility.Hidden;

            //20160620-Fade_out the dark background to light effect
            Steady.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));

            // The alpha depends on In_ColorValue alone, even in styles whose colors come from
            // Array_MultiColorValue. An input of {0,0,0} gives alpha 0, so every brush built below
            // is fully transparent. {0,0,1} gives 0xff. In_ColorValue needs at least three bytes,
            // or the index throws.
            byte In_Alpha = 0xff;
            if ((In_ColorValue[0]==0) && (In_ColorValue[1]==0) && (In_ColorValue[2]==0))
            {
                In_Alpha = 0x00;
            }


            switch (In_StyleIndex)
            {
                case 1://Wave
                    {
                        // The return value is discarded. The direction is read from
                        // CurrentDirection on the main window.
                        MainData.GetRegKey("LED", "VGA DIRECTION");

                        if (bRainbowMode.Equals(true))
                        {
                            // Direction 1 selects the way2 shapes and storyboard, and any other
                            // value selects way1.
                            if (MainData.main_window.CurrentDirection.Equals(1))
                            {
                                // TryFindResource yields null for a missing key. Nothing then
                                // plays, but Animation is still made visible below.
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
                                // The way2 shapes take the first three entries of the multi-color
                                // table. Each entry must hold at least three bytes (R, G, B).
                                Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way2") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                            else
                            {
                                // The same three table colors, applied to the way1 shapes.
                                Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Array_Storyboard[0] = this.TryFindResource("Wave_3color_way1") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                            }
                        }
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 2://Color Cycle
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            // The rainbow storyboard supplies its own colors, so no fill is set
                            // and In_ColorValue matters nowhere in this branch.
                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_Rainbow") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Three-color cycle, using the multi-color table entries 0 to 2.
                            ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = this.TryFindResource("ColorCycle_3color") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        Animation.Visibility = Visibility.Visible;
                        break;
                   }
                case 3://Flowing
                    {
                        if (bRainbowMode.Equals(true))
                        {
                            Array_Storyboard[0] = this.TryFindResource("Flowing_Rainbow") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        else
                        {
                            // Flowing without rainbow uses the caller's single color instead of
                            // the table.
                            Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = this.TryFindResource("Flowing_1color") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                        }
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 4://Lighting
                    {
                        // Lightning sets no colors and ignores the rainbow flag, so every call
                        // plays the same storyboard.
                        Array_Storyboard[0] = this.TryFindResource("Lighting") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 5://Fade In
                    {
                        // Fade in uses only the first two table entries. Only In_ColorValue can
                        // make them transparent.
                        Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        Array_Storyboard[0] = this.TryFindResource("Fade_in_2color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 6://Breath
                    {
                        // Breathing is also two-colored from the table. Like styles 4 to 9, it
                        // ignores bRainbowMode.
                        Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        Array_Storyboard[0] = this.TryFindResource("Breath_2color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 7://Flashing
                    {
                        // A single flash color taken straight from In_ColorValue.
                        Flashing.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Flashing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 8://Double Flashing
                    {
                        // Double flashing likewise uses the caller's color on its own shape and
                        // storyboard.
                        DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("DoubleFlashing_1color") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        Animation.Visibility = Visibility.Visible;
                        break;
                    }
                case 9://Steady
                    {
                        // Steady starts no storyboard and keeps Animation hidden. Only this fill
                        // shows, and it is invisible when the input is black, because the alpha is
                        // then 0.
                        Steady.Fill = new SolidColorBrush(Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    }
                // Nothing left to do: the steps above already stopped the storyboard, hid
                // Animation and cleared Steady. An index outside 0 to 9 matches no case and ends
                // in the same state.
                case 0://Off
                    {
                        break;
                    }
            }
        }

    }
}

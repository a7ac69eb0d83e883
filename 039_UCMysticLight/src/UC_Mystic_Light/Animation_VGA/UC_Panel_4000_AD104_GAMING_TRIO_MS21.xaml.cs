/*
 * A WPF panel that previews a lighting style over a fixed background picture. The constructor
 * loads the background from a folder under the 32-bit Program Files directory. SetStyleEffect then
 * shows one style at a time. Each call stops the storyboard kept from the previous call and hides
 * the animation layer. It clears the steady-colour shape, then paints the shapes the chosen style
 * needs. It starts that style's storyboard from the control's resources and stores it so the next
 * call can stop it. Colours come either from the In_ColorValue argument or from the main window's
 * Array_MultiColorValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_4000_AD104_GAMING_TRIO_MS21.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_AD104_GAMING_TRIO_MS21 : UserControl
    {
        /// <summary>
        /// Holds one slot, the storyboard started by the last SetStyleEffect call, so the next call
        /// can stop it before another one begins.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Style names, in the same order as the style indices that SetStyleEffect switches on: 0
        /// is off and 9 is the steady, non-animated style.
        /// </summary>
        string[] ItemStylesName = new string[] 
        { 
            "Animation_Off",
            "Animations_Wave",
            "Animations_ColorCycle",
            "Animations_Flowing",
            "Animations_Lightning",
            "Animations_FadeIn",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation",
        };

        public UC_Panel_4000_AD104_GAMING_TRIO_MS21()
        {
            this.InitializeComponent();

            InitializeComponent();

            // Load Back ground
            try
            {
                // If anything in building the image throws, such as a missing file or a bad path,
                // the catch below logs it and bg keeps no source; the control is still created.
                BitmapImage IMG_file = new BitmapImage();
                IMG_file.BeginInit();
                // OnLoad reads the whole file when EndInit runs, so the image does not depend on
                // the file staying readable after the constructor.
                IMG_file.CacheOption = BitmapCacheOption.OnLoad;
                // The path is the 32-bit Program Files folder joined with a fixed image subfolder
                // and the file name "AD104-250.png".
                IMG_file.UriSource = new Uri(System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "AD104-250.png")));
                IMG_file.EndInit();
                this.bg.Source = IMG_file;
            }
            catch (Exception Err)
            {
                MainData.LogMessage.WriteErrLog("" + Err.ToString());
            }
        }


        /// <summary>
        /// Only the first three bytes of In_ColorValue are read, as red, green and blue. They are
        /// read before the style is examined, so even styles that ignore them need an array of at
        /// least three elements.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // The panel answers to area 1 or to an all-area request. For example, In_AllArea false
            // with In_Area 2 returns at once and leaves whatever is running untouched.
            if (In_AllArea == false && In_Area != 1) { return; }

            // Stopping first matters because slot 0 is overwritten below; without this, the
            // earlier storyboard would keep animating under the new style.
            for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) { Array_Storyboard[i].Stop(); } }

            // Resetting both layers here means style 0, or any unknown index, ends with the
            // animation layer hidden and Steady transparent.
            this.Animation.Visibility = Visibility.Hidden;
            this.Steady.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            // Pure black in In_ColorValue becomes full transparency. For example, {0,0,0} gives
            // alpha 0, so every brush built in this call is invisible, including the ones made
            // from Array_MultiColorValue.
            byte AlphaValue = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                AlphaValue = 0;
            }

            switch (In_StyleIndex)
            {
                default:
                    break;
                // CurrentDirection 1 selects the "way2" shapes and storyboards; any other value
                // selects "way1".
                case 1://Wave
                    string direction = MainData.GetRegKey("LED", "VGA DIRECTION");
                    // Rainbow mode starts a rainbow storyboard without setting any colours;
                    // otherwise the first three Array_MultiColorValue entries colour the three
                    // wave shapes, each entry giving red, green and blue at indices 0 to 2.
                    if (bRainbowMode == true)
                    {
						if (MainData.main_window.CurrentDirection == 1)
						{
							Array_Storyboard[0] = (Storyboard)TryFindResource("Wave_Rainbow_way2");
							// TryFindResource yields null when no resource has that key, so Begin
							// is guarded and the slot may stay null; the stop loop skips null
							// slots.
							if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
						}
						else
						{
							Array_Storyboard[0] = (Storyboard)TryFindResource("Wave_Rainbow_way1");
							if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
						}
                    }
                    else if (bRainbowMode == false)
                    {
                        if (MainData.main_window.CurrentDirection == 1)
                        {
                            Wave_3color_path1_c1_way2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = (Storyboard)TryFindResource("Wave_3color_way2");
                            if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        }
                        else
                        {
                            Wave_3color_path1_c1_way1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Wave_3color_path1_c2_way1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Wave_3color_path1_c3_way1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            Array_Storyboard[0] = (Storyboard)TryFindResource("Wave_3color_way1");
                            if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                        }
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // Same split as Wave, without a direction: a rainbow storyboard, or three colours
                // from Array_MultiColorValue.
                case 2://Color_Cycle
                    if (bRainbowMode == true)
                    {
                        Array_Storyboard[0] = (Storyboard)TryFindResource("ColorCycle_Rainbow");
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    }
                    else
                    {
                        ColorCycle_3color_c1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ColorCycle_3color_c2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        ColorCycle_3color_c3.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource("ColorCycle_3color");
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // Non-rainbow flowing uses the single colour from In_ColorValue rather than the
                // multi-colour array.
                case 3://Flowing Rainbow
                    if (bRainbowMode == true)
                    {
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Flowing_Rainbow");
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    }
                    else
                    {
                        Flowing_1color_path1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Flowing_1color");
                        if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // Lighting sets no colour and ignores bRainbowMode; its look comes entirely from
                // the storyboard.
                case 4://Lighting
                    Array_Storyboard[0] = (Storyboard)TryFindResource("Lighting");
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // Fade-in and Breath ignore bRainbowMode and take two colours, entries 0 and 1 of
                // Array_MultiColorValue.
                case 5://Fade_in
                    Fade_in_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Fade_in_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = (Storyboard)TryFindResource("Fade_in_2color");
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 6://Breath
                    Breath_2color_c1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    Breath_2color_c2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    Array_Storyboard[0] = (Storyboard)TryFindResource("Breath_2color");
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // Flashing and Double Flashing paint one shape with In_ColorValue before starting
                // their storyboard.
                case 7://Flashing
					Flashing.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = (Storyboard)TryFindResource("Flashing_1color");
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                case 8://Double_Flashing
					DoubleFlashing.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					Array_Storyboard[0] = (Storyboard)TryFindResource("DoubleFlashing_1color");
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    this.Animation.Visibility = Visibility.Visible;
                    break;
                // The steady style starts no storyboard and leaves the animation layer hidden, so
                // only Steady shows the colour.
                case 9://NoAnimation
                    Steady.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                case 0://All Off
                    break;
            }
        }
	}
}

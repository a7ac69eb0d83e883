/*
 * A WPF user control that previews a lighting style on a picture of one device. The constructor
 * loads the device PNG from a fixed folder under the 32-bit Program Files directory into
 * GM51_Image, and leaves the image empty if loading fails. SetStyleEffect is the single entry
 * point: it stops the storyboard started last time and hides every effect layer. It then shows the
 * layer for the chosen style, paints its shapes with the given RGB color and starts a storyboard
 * looked up by resource key. For Wave and Radar the direction comes from the static
 * Multimedia.GM51_Direction rather than a parameter, so callers must set it before the call.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM51.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM51 : System.Windows.Controls.UserControl
    {
        #region [Local Private Variable]
        /// <summary>
        /// One slot holding the storyboard started by the latest SetStyleEffect call, so the next
        /// call can stop it. Every case writes only index 0. The slot is null before the first
        /// animated style and after any lookup whose key is missing.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        #endregion
        public UC_Panel_GM51()
        {
            // Must run before anything else so GM51_Image and the other named XAML elements exist
            // when they are used.
            InitializeComponent();

            // Any failure, such as a missing file or an unreadable image, is swallowed by the
            // empty catch below. The control stays usable with no device picture.
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // OnLoad decodes the whole file inside EndInit. The file is not held open
                // afterwards, and read errors are raised here, inside the try, rather than later
                // during rendering.
                b.CacheOption = BitmapCacheOption.OnLoad;
                // The folder is joined to the Program Files (x86) path by plain string
                // concatenation, and Path.Combine then appends only the file name.
                b.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Contoso\Contoso Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "GM51.png"));
                b.EndInit();
                GM51_Image.Source = b;
            }
            catch
            {
            }
        }
        #region    [Public Helper Method]
        /// <summary>
        /// In_ColorValue is read as R, G, B at indices 0 to 2 for every style, Off included. A null
        /// array or one shorter than three bytes throws at the black check below. bRainbowMode
        /// matters only for Reactive and Radar.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops the previous animation before the layers are reconfigured, so an old
            // storyboard does not keep driving shapes behind the new style.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black is drawn fully transparent instead of as a black fill. For example,
            // (0,0,0) gives alpha 0x00, while (0,0,1) keeps alpha 0xFF and shows a near-black
            // color.
            byte alpha = 0xFF;
            if ((In_ColorValue[0] == 0x00) && (In_ColorValue[1] == 0x00) && (In_ColorValue[2] == 0x00))
            {
                alpha = 0x00;
            }

            // Baseline state for every style: all effect layers are hidden and only the All
            // container is visible. Each case below then turns on just what it needs.
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            Steady.Visibility = System.Windows.Visibility.Hidden;
            All.Visibility = System.Windows.Visibility.Visible;
            textBlock.Visibility = System.Windows.Visibility.Hidden;
            mouse_click.Visibility = System.Windows.Visibility.Hidden;

            switch (style)
            {
                // The storyboard is already stopped and the layers hidden above, so Off only
                // repeats the hidden states and starts nothing.
                case EnumStyle.Off:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Hidden;
                        textBlock.Visibility = System.Windows.Visibility.Hidden;
                        mouse_click.Visibility = System.Windows.Visibility.Hidden;
                        break;
                    }
                case EnumStyle.NoAnimation:
                    {
                        Steady.Visibility = System.Windows.Visibility.Visible;
                        // The same ARGB brush color is given to all three shapes of the steady
                        // layer. Only NoAnimation shows the Steady layer.
                        Steady_right.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Steady_dragon.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Steady_left.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    }
                case EnumStyle.Breath:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        Breath_right.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Breath_dragon.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Breath_left.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // TryFindResource returns null instead of throwing when the key is
                        // missing. In that case the slot becomes null, the layer is shown but
                        // nothing animates, and the next call has nothing to stop.
                        Array_Storyboard[0] = TryFindResource("Animation_Breath") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin(); // Starts the storyboard
                        }
                        break;
                    }
                // Color Cycle ignores In_ColorValue and alpha. Its storyboard is expected to
                // supply the colors, and no fills are set here.
                case EnumStyle.ColorCycle:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource("Animation_ColorCycle") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin(); // Starts the storyboard
                        }
                        break;
                    }
                case EnumStyle.Wave:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        // Wave maps direction 0 to left-to-right, 1 to right-to-left, 2 to
                        // top-to-bottom and 3 to bottom-to-top. Any other value starts no
                        // storyboard, and slot 0 keeps the storyboard stopped earlier.
                        switch (Multimedia.GM51_Direction)
                        {
                            case 0:
                                Array_Storyboard[0] = TryFindResource("Animation_Wave_LtoR") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin(); // Starts the storyboard
                                }
                                break;
                            case 1:
                                Array_Storyboard[0] = TryFindResource("Animation_Wave_RtoL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin(); // Starts the storyboard
                                }
                                break;
                            case 2:
                                Array_Storyboard[0] = TryFindResource("Animation_Wave_TtoB") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin(); // Starts the storyboard
                                }
                                break;
                            case 3:
                                Array_Storyboard[0] = TryFindResource("Animation_Wave_BtoT") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                {
                                    Array_Storyboard[0].Begin(); // Starts the storyboard
                                }
                                break;
                        }
                        break;
                    }
                case EnumStyle.Reactive:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        // Reactive is the only style that also shows the mouse-click hint and its
                        // text.
                        textBlock.Visibility = System.Windows.Visibility.Visible;
                        mouse_click.Visibility = System.Windows.Visibility.Visible;
                        // The rainbow variant uses its own storyboard and leaves the Reactive
                        // shape's fill as it was. The solid variant below repaints the fill before
                        // starting.
                        if (bRainbowMode == true)
                        {
                            Array_Storyboard[0] = TryFindResource("Animation_Reactive_R") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin(); // Starts the storyboard
                            }
                        }
                        else
                        {
                            Reactive.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = TryFindResource("Animation_Reactive") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin(); // Starts the storyboard
                            }
                        }
                        break;
                    }
                case EnumStyle.Dance:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        // Dance, like Color Cycle, sets no fill and relies on the storyboard
                        // alone.
                        Array_Storyboard[0] = TryFindResource("Animation_Dance") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin(); // Starts the storyboard
                        }
                        break;
                    }
                case EnumStyle.Radar:
                    {
                        Animation1.Visibility = System.Windows.Visibility.Visible;
                        // Radar accepts directions 0 to 4. Case 0 selects a right-to-left key and
                        // case 1 a left-to-right key, the opposite order to Wave. Case 2 is the
                        // two-way sweep, and 3 and 4 are the vertical sweeps. Values outside 0 to
                        // 4 start nothing.
                        if (bRainbowMode == true)
                        {
                            switch (Multimedia.GM51_Direction)
                            {
                                case 0:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_RtoL") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 1:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_LtoR") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 2:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_LR_RL") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 3:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_TtoB") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 4:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_BtoT") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The solid color is applied to all three radar shapes, horizontal,
                            // two-way and vertical, whichever direction is chosen. The storyboard
                            // picked below then decides which shape moves.
                            Radar.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Radar_LR_RL.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Radar_TB.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            switch (Multimedia.GM51_Direction)
                            {
                                case 0:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_RtoL") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 1:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_LtoR") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 2:
                                    // Resource keys must match the XAML exactly. This solid
                                    // two-way key uses a hyphen, while the rainbow two-way key
                                    // above uses underscores.
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_LR-RL") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 3:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_TtoB") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                                case 4:
                                    Array_Storyboard[0] = TryFindResource("Animation_Radar_BtoT") as Storyboard;
                                    if (Array_Storyboard[0] != null)
                                    {
                                        Array_Storyboard[0].Begin(); // Starts the storyboard
                                    }
                                    break;
                            }
                        }
                        break;
                    }
                // Horizon changes nothing beyond the baseline reset. All layers stay hidden except
                // All, and no storyboard is started.
                case EnumStyle.Horizon:
                    {
                        break;
                    }
            }

        }
        #endregion
    }
}

/*
 * Previews lighting styles on a device picture inside a WPF user control. The constructor loads
 * the picture from a fixed folder. SetStyleEffect then stops whatever storyboard is running,
 * resets which layers are visible, paints the requested colour onto the shapes of the chosen style
 * and starts a storyboard found by resource name. The one-slot Array_Storyboard field is the only
 * state kept between calls, so each call replaces the previous animation. Wave and Radar also read
 * the shared direction value Multimedia.GM51W_Direction to pick a variant.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;
using System.Management;
using System.Security.AccessControl;

using System.Windows.Shell;
using System.Windows.Media.Imaging;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM51W : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call, so the next call can stop
        /// it first. It has one slot, so only one animation is ever tracked at a time. Styles that
        /// start nothing leave the old, already stopped reference in place.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];


        /// <summary>
        /// Builds the XAML tree before touching GM51W_Image, which is created by
        /// InitializeComponent.
        /// </summary>
        public UC_Panel_GM51W()
        {
            InitializeComponent();
            try {
                // Joins the 32-bit Program Files folder with a fixed subfolder and the file name
                // GM51W.png. Any failure here, such as a missing file or folder, is swallowed by
                // the empty catch, so the control still constructs with no image.
                string logoPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "GM51W.png");
                BitmapImage bitMap = new BitmapImage();
                bitMap.BeginInit();
                // OnLoad reads the whole file during EndInit, so the bitmap does not keep the file
                // open after loading.
                bitMap.CacheOption = BitmapCacheOption.OnLoad;
                bitMap.UriSource = new Uri(logoPath);
                bitMap.EndInit();
                GM51W_Image.Source = bitMap;
            } catch {}

        }

        /// <summary>
        /// Applies one lighting style to the preview. In_ColorValue must hold at least three bytes,
        /// read as red, green, blue. bRainbowMode only changes the Reactive and Radar styles.
        /// MainDevice is not read here. Every colour brush is built from the same alpha and RGB
        /// values.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode=false)
        {
            #region StopAnimation
            // Stops the previous animation before any layer is switched. Without this step, an old
            // storyboard could keep changing shapes that the new style reuses.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            #endregion
            #region 公用變數設定
            // Pure black means off: for example, {0,0,0} gives alpha 0 and fully transparent
            // brushes, while {255,0,0} gives opaque red.
            byte alpha = 255; //設定亮度
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            { alpha = 0; }
            #endregion

            // Resets visibility to a known base state, with only the All layer shown. Each case
            // below then shows just the layers it needs. The All layer is never hidden by this
            // method.
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            Steady.Visibility = System.Windows.Visibility.Hidden;
            All.Visibility = System.Windows.Visibility.Visible;
            textBlock.Visibility = System.Windows.Visibility.Hidden;
            mouse_click.Visibility = System.Windows.Visibility.Hidden;

            switch (style)
            {
                // The base state already hides these layers, so Off ends with only All visible and
                // no storyboard running.
                case EnumStyle.Off:
                    Animation1.Visibility = System.Windows.Visibility.Hidden;
                    textBlock.Visibility = System.Windows.Visibility.Hidden;
                    mouse_click.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // A static colour with no storyboard. The same colour is painted onto the right,
                // dragon and left shapes of the Steady layer.
                case EnumStyle.NoAnimation:
                    Steady.Visibility = System.Windows.Visibility.Visible;
                    Steady_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;

                // Colours the Breath shapes first, then starts the storyboard, so the animation
                // works on the new fills.
                case EnumStyle.Breath:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Breath_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // TryFindResource returns null when no resource has this key. In that case the
                    // null check skips Begin and the preview stays still.
                    Array_Storyboard[0] = this.TryFindResource("Animation_Breath") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    { Array_Storyboard[0].Begin(); }
                    break;

                // The passed colour is not applied here. Only the storyboard drives the colours.
                case EnumStyle.ColorCycle:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource("Animation_ColorCycle") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    { Array_Storyboard[0].Begin(); }
                    break;

                // Chooses among four wave storyboards by the shared direction value, compared with
                // EnumDirection_3rd members. A value that matches none of them starts no
                // animation.
                case EnumStyle.Wave:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    if (Multimedia.GM51W_Direction == (byte)EnumDirection_3rd.LEFT_TO_RIGHT)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Wave_LtoR") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    else if(Multimedia.GM51W_Direction == (byte)EnumDirection_3rd.RIGHT_TO_LEFT)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Wave_RtoL") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    else if(Multimedia.GM51W_Direction == (byte)EnumDirection_3rd.TOP_TO_BUTTOM)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Wave_TtoB") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    else if (Multimedia.GM51W_Direction == (byte)EnumDirection_3rd.BUTTOM_TO_TOP)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Wave_BtoT") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    break;

                // Reactive also shows the text and mouse-click layers, unlike every other style.
                case EnumStyle.Reactive:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    textBlock.Visibility = System.Windows.Visibility.Visible;
                    mouse_click.Visibility = System.Windows.Visibility.Visible;
                    // In rainbow mode the Reactive fill is left untouched and a separate
                    // storyboard is used. Otherwise the Reactive shape is coloured first and the
                    // plain storyboard starts.
                    if (bRainbowMode)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Reactive_R") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    else
                    {
                        Reactive.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Animation_Reactive") as System.Windows.Media.Animation.Storyboard;
                        if (Array_Storyboard[0] != null)
                        { Array_Storyboard[0].Begin(); }
                    }
                    break;

                // Like ColorCycle, Dance ignores In_ColorValue and relies on its storyboard alone.
                case EnumStyle.Dance:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource("Animation_Dance") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    { Array_Storyboard[0].Begin(); }
                    break;

                // Radar compares the direction with the raw numbers 0 to 4, not with enum members.
                // Each number selects one resource key: 0 right-to-left, 1 left-to-right, 2 both
                // ways, 3 top-to-bottom, 4 bottom-to-top. Any other value starts nothing.
                case EnumStyle.Radar:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    // The rainbow variants set no fill, so the colour argument has no effect on
                    // them.
                    if (bRainbowMode)
                    {
                        #region bRainbowMode
                        if (Multimedia.GM51W_Direction == 0)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_RtoL") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if(Multimedia.GM51W_Direction == 1)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_LtoR") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if(Multimedia.GM51W_Direction == 2)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_LR_RL") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if(Multimedia.GM51W_Direction == 3)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_TtoB") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if(Multimedia.GM51W_Direction == 4)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_BtoT") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        #endregion
                    }
                    else
                    {
                        #region nomal
                        // All three radar shapes are coloured whichever direction is chosen, so
                        // switching direction later keeps the same colour.
                        Radar.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_LR_RL.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_TB.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        if (Multimedia.GM51W_Direction == 0)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_RtoL") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if (Multimedia.GM51W_Direction == 1)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_LtoR") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if (Multimedia.GM51W_Direction == 2)
                        {
                            // This key uses a hyphen, while the rainbow counterpart uses an
                            // underscore (Animation_Radar_Rainbow_LR_RL). Any rename of the
                            // resource must match each spelling exactly.
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_LR-RL") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if (Multimedia.GM51W_Direction == 3)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_TtoB") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        else if (Multimedia.GM51W_Direction == 4)
                        {
                            Array_Storyboard[0] = this.TryFindResource("Animation_Radar_BtoT") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            { Array_Storyboard[0].Begin(); }
                        }
                        #endregion
                    }
                    
                    break;
            }
        }
    }
}

/*
 * Drives a keyboard preview control: it loads two keyboard pictures when constructed, then
 * SetStyleEffect switches the preview to a lighting style by stopping the running storyboard,
 * hiding the overlay layers and resetting LED_Key, and then showing the layers that style needs.
 * Each case then starts a storyboard looked up by a key built from the style name, and sometimes
 * from Multimedia.GK41Lite_Direction. Only one storyboard slot is kept, so each call replaces the
 * previous animation. The customize style also picks one of three keyboard layouts from
 * Class_GK41Lite.Language, once per entry into that style.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK41Lite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GK41Lite : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call. Only index 0 is ever
        /// filled, and the next call stops it before starting another.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Holds the style last found for the Off case. It stays null when no resource matches, and
        /// the fill colour is still applied.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Milliseconds the calling thread blocks after LED_Key is reset and before the new style
        /// is applied.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// True while the customize layout has already been set up. Every non-customize style
        /// clears it, so the layout and Set_GK41Lite_Customize_UI run again on the next switch into
        /// Customize.
        /// </summary>
        private bool bCustSel = false;
        /// <summary>
        /// The product argument is not read here. If either image fails to load, the exception is
        /// swallowed and the control is left with whatever images loaded before the failure.
        /// </summary>
        public UC_Panel_GK41Lite(string product)
        {
            this.InitializeComponent();
            try
            {
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                // OnLoad makes WPF decode the whole file during EndInit instead of on first
                // render.
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Contoso\\Contoso Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Keyboard", "GK41LITE.png"));
                myBitmapImage.EndInit();
                GK41LITE_Image.Source = myBitmapImage;

                // The second image is only attempted if the first loaded without throwing, because
                // both loads share one try block.
                myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Contoso\\Contoso Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Keyboard", "GK41LITE_UK.png"));
                myBitmapImage.EndInit();
                bg_eu.Source = myBitmapImage;
            }
            catch { }
        }
        /// <summary>
        /// In_ColorValue must hold at least three bytes read as red, green and blue. A shorter
        /// array throws IndexOutOfRangeException and null throws NullReferenceException. MainDevice
        /// and bRainbowMode are not used by this method.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops the previous animation before the layers are reset, so the old storyboard does
            // not keep animating the layers this call hides or reuses.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black becomes fully transparent. For example, {0,0,0} gives alpha 0, while
            // {255,0,0} gives opaque red, and {0,0,1} stays opaque.
            byte ColorA = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                ColorA = 0;
            }

            // Every layer starts hidden and LED_Key visible, so each case only has to switch on
            // what it uses. Off ends with no animation layer shown, and NoAnimation keeps LED_Key
            // visible under Animation1.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation4.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;

            LED_Key.Visibility = Visibility.Visible;
            // The tag stays "Stop" for every style except Off with a found style resource, which
            // sets it to "Start".
            LED_Key.Tag = "Stop";
            Thread.Sleep(SleepTime);

            // Only the Off case uses this "Animation_" prefix for a Style. The animated cases
            // build "Animations_" keys for storyboards instead.
            string StyleResourceKey = "Animation" + "_";

            switch (style)
            {
                case EnumStyle.Off:
                    {
                        bCustSel = false;
                        // The key is "Animation_Off". The fill is set whether or not the style is
                        // found.
                        StyleResource = this.TryFindResource(StyleResourceKey + style.ToString()) as Style;
                        LED_Key.Fill = new SolidColorBrush(Color.FromArgb(ColorA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            LED_Key.Style = StyleResource;
                            LED_Key.Tag = "Start";
                        }
                        break;
                    }
                case EnumStyle.NoAnimation:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        // Looks up "Animations_NoAnimation". A missing resource leaves slot 0 null
                        // and nothing animates.
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Breath:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Hidden;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Radar:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Hidden;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        // The direction text is appended to the key, so each direction needs its
                        // own storyboard resource. If one is missing, the layers are still shown
                        // but stay static.
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        // Animation2 is shown only for directions whose text is "3" or "4", after
                        // the storyboard has already been started.
                        if (Multimedia.GK41Lite_Direction.ToString() == "3" || Multimedia.GK41Lite_Direction.ToString() == "4")
                        {
                            Animation2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Animation2.Visibility = Visibility.Hidden;
                        }
                        break;
                    }
                case EnumStyle.Overlap:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Wave:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Hidden;
                        LED_Key.Visibility = Visibility.Hidden;
                        // Wave, like Breath, shows only Animation1. The direction only changes
                        // which storyboard is found.
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Whirlpool:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Hidden;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        // Whirlpool reveals Animation2 for direction text "2" or "3". This differs
                        // from the Radar pair.
                        if (Multimedia.GK41Lite_Direction.ToString() == "2" || Multimedia.GK41Lite_Direction.ToString() == "3")
                        {
                            Animation2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Animation2.Visibility = Visibility.Hidden;
                        }
                        break;
                    }
                case EnumStyle.Horizon:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Ripple:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Reactive:
                    {
                        bCustSel = false;
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        LED_Key.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + style.ToString() + Multimedia.GK41Lite_Direction.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        break;
                    }
                case EnumStyle.Customize:
                    {
                        // Customize leaves bCustSel unchanged when it is already true, so repeated
                        // calls only restart the static storyboard and keep the existing layout.
                        Animation5.Visibility = Visibility.Visible;

                        Animation2.Visibility = Visibility.Hidden;
                        LED_Key.Visibility = Visibility.Hidden;
                        Animation1.Visibility = Visibility.Visible;
                        // Reuses the NoAnimation storyboard regardless of the style value.
                        Array_Storyboard[0] = this.TryFindResource("Animation" + "s_" + "NoAnimation") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        if (!bCustSel)
                        {
                            bCustSel = true;
                            LayoutRoot_US.Visibility = Visibility.Collapsed;
                            LayoutRoot_EU.Visibility = Visibility.Collapsed;
                            LayoutRoot_JP.Visibility = Visibility.Collapsed;
                            // US and KR share the US layout. Any other language value leaves all
                            // three layouts collapsed, but Set_GK41Lite_Customize_UI still runs.
                            if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.US || Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.KR)
                            {
                                LayoutRoot_US.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.EU)
                            {
                                LayoutRoot_EU.Visibility = Visibility.Visible;
                            }
                            else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.JP)
                            {
                                LayoutRoot_JP.Visibility = Visibility.Visible;
                            }
                            Set_GK41Lite_Customize_UI();
                        }
                        break;
                    }
                // Unlisted styles only get the reset state: the old storyboard is stopped,
                // overlays are hidden, and LED_Key is visible with its current fill. bCustSel is
                // left as it was.
                default:
                    {
                        break;
                    }
            }
        }
    }
}

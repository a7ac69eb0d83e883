/*
 * Switches the panel between two display modes on each call to SetStyleEffect. In one mode the
 * four shapes U, U_w, Dragon and Dragon_w are filled with one solid color and given a shared
 * Style. In the other, the five Animation layers are shown and up to two storyboards run. Every
 * call first stops the storyboards kept from the previous call and resets the four shapes to
 * visible, with Tag "Stop". It then looks up resources whose keys are built from "Animation", the
 * style name, and either an "R" rainbow suffix or Multimedia.GM11_Direction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM11.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM11 : UserControl
    {
        public UC_Panel_GM11()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Style found by the latest lookup; it is assigned only in the Off, NoAnimation and
        /// non-rainbow Breath paths, and otherwise keeps its earlier value.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Slot 0 holds the storyboard found under an "s_" key and slot 1 the one under "sw_"; both
        /// persist between calls so the next call can stop them.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[2];


        /// <summary>
        /// Milliseconds passed to Thread.Sleep below, which blocks the calling thread for that
        /// time.
        /// </summary>
        int SleepTime = 10; //計時用

        /*
        bRainbowMode = false RGB Style不支援多個顏色，以RGB Color為主
        */
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Null slots, as on the first call, are skipped; slots are never cleared, so a later
            // static style leaves old references that get stopped again next time.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }           

            // Fully opaque unless the color is pure black.
            byte bAlpha = 255;

            // Reads indices 0 to 2 on every call, so In_ColorValue needs at least three bytes; for
            // example {0,0,0} gives alpha 0, a transparent fill rather than black.
            if( In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0  )
            {
                bAlpha = 0;
            }

            // Animation layers start hidden; only the animated paths show them again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation3.Visibility = Visibility.Hidden;
            Animation4.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;

            U_w.Visibility = Visibility.Visible;
            U.Visibility = Visibility.Visible;
            Dragon_w.Visibility = Visibility.Visible;
            Dragon.Visibility = Visibility.Visible;

                     
            // Reset so a shape ends the call with "Start" only if a Style resource was found and
            // applied in this call.
            U.Tag = "Stop";
            U_w.Tag = "Stop";
            Dragon.Tag = "Stop";
            Dragon_w.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime); //等候前緒Task完成            

            // Example keys: Breath without rainbow looks up "Animation_Breath"; with rainbow it
            // looks up "Animations_BreathR" and "Animationsw_BreathR".
            string strResource = "Animation";

            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                    // TryFindResource yields null when the key is missing; the fills are still
                    // set, but no Style is applied and the Tags stay "Stop".
                    this.StyleResource = this.TryFindResource(strResource + "_" + style.ToString()) as Style;
                    U.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    U_w.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Dragon.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Dragon_w.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if( this.StyleResource != null)
                    {
                        U.Style = StyleResource;
                        U_w.Style = StyleResource;
                        Dragon.Style = StyleResource;
                        Dragon_w.Style = StyleResource;

                        U.Tag = "Start";
                        U_w.Tag = "Start";
                        Dragon.Tag = "Start";
                        Dragon_w.Tag = "Start";
                    }
                    break;
                case EnumStyle.Breath:
                    // Rainbow breathing ignores In_ColorValue and swaps the solid shapes for the
                    // animation layers.
                    if (bRainbowMode)
                    {
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        Animation3.Visibility = Visibility.Visible;
                        Animation4.Visibility = Visibility.Visible;
                        Animation5.Visibility = Visibility.Visible;
                        U.Visibility = Visibility.Hidden;
                        U_w.Visibility = Visibility.Hidden;
                        Dragon.Visibility = Visibility.Hidden;
                        Dragon_w.Visibility = Visibility.Hidden;

                        Array_Storyboard[0] = this.TryFindResource(strResource + "s_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        Array_Storyboard[1] = this.TryFindResource(strResource + "sw_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[1] != null)
                        {
                            Array_Storyboard[1].Begin();
                        }
                    }
                    else
                    {
                        this.StyleResource = this.TryFindResource(strResource + "_" + style.ToString()) as Style;
                        U.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        U_w.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Dragon.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Dragon_w.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        if (this.StyleResource != null)
                        {
                            U.Style = StyleResource;
                            U_w.Style = StyleResource;
                            Dragon.Style = StyleResource;
                            Dragon_w.Style = StyleResource;

                            U.Tag = "Start";
                            U_w.Tag = "Start";
                            Dragon.Tag = "Start";
                            Dragon_w.Tag = "Start";
                        }
                    }
                    break;
                // Reactive always uses the animation layers; only the non-rainbow branch colors
                // the four *_Reactive shapes before starting the plain storyboards.
                case EnumStyle.Reactive:
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    Animation3.Visibility = Visibility.Visible;
                    Animation4.Visibility = Visibility.Visible;
                    Animation5.Visibility = Visibility.Visible;
                    U.Visibility = Visibility.Hidden;
                    U_w.Visibility = Visibility.Hidden;
                    Dragon.Visibility = Visibility.Hidden;
                    Dragon_w.Visibility = Visibility.Hidden;

                    if ( !bRainbowMode )
                    {                        
                        U_Reactive.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        U_w_Reactive.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        D_Reactive.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        D_w_Reactive.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource(strResource + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        Array_Storyboard[1] = this.TryFindResource(strResource + "sw_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[1] != null)
                        {
                            Array_Storyboard[1].Begin();
                        }
                    }
                    else
                    {
                        // Rainbow Reactive leaves the *_Reactive fills as they were and runs the
                        // "R" storyboards.
                        Array_Storyboard[0] = this.TryFindResource(strResource + "s_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        Array_Storyboard[1] = this.TryFindResource(strResource + "sw_" + style.ToString() + "R") as Storyboard;
                        if (Array_Storyboard[1] != null)
                        {
                            Array_Storyboard[1].Begin();
                        }
                    }
                    break;
                // Any other style ignores the color and picks storyboards by style name plus the
                // current direction.
                default:
                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;
                    Animation3.Visibility = Visibility.Visible;
                    Animation4.Visibility = Visibility.Visible;
                    Animation5.Visibility = Visibility.Visible;
                    U.Visibility = Visibility.Hidden;
                    U_w.Visibility = Visibility.Hidden;
                    Dragon.Visibility = Visibility.Hidden;
                    Dragon_w.Visibility = Visibility.Hidden;

                    // The key depends on the static Multimedia.GM11_Direction at call time, so
                    // changing the direction takes effect only on the next call.
                    Array_Storyboard[0] = this.TryFindResource(strResource + "s_" + style.ToString() + Multimedia.GM11_Direction.ToString() ) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Array_Storyboard[1] = this.TryFindResource(strResource + "sw_" + style.ToString() + Multimedia.GM11_Direction.ToString() ) as Storyboard;
                    if (Array_Storyboard[1] != null)
                    {
                        Array_Storyboard[1].Begin();
                    }
                    break;
            }
        }
    }
}

/*
 * Shows a router preview. The constructor loads the background picture, and SetStyleEffect maps a
 * numeric style index to either static fills or one of three storyboards. Each call first stops
 * the previous storyboard, hides the animation layer and clears the steady shapes, so only the
 * chosen effect stays visible.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GRAXE66 : UserControl
    {
        public UC_Panel_GRAXE66()
        {
            this.InitializeComponent();

            try
            {
                BitmapImage bi3 = new BitmapImage();
                bi3.BeginInit();
                // OnLoad reads the whole file during EndInit. A missing or unreadable file
                // therefore throws here, inside the try, rather than later, and the file is not
                // held open afterwards.
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Router", @"Router.png"));
                bi3.EndInit();
                this.bg.Source = bi3;
            }
            catch
            {
                // Any failure while loading the installed copy falls back to the image packaged
                // with the assembly.
                this.bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_Router/Router.png"));
            }
        }

        /// <summary>
        /// Remembers the one storyboard started, so the next call can stop it before starting
        /// another.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private String[] ItemStylesName = {"Animation_Off",
                                            "Animations_Rainbow",
                                            "Animation_NoAnimation",
                                            "Animations_Breathing",
                                            "Animations_ColorShift",
                                            };
        public void SetStyleEffect(Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            ////Stop Current Storyboard
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Reset shared by every index: the animation layer is hidden and both steady shapes
            // are made fully transparent. Index 0, or any value outside 0 to 4, therefore leaves
            // the panel blank.
            Animation.Visibility = Visibility.Hidden;
            System.Threading.Thread.Sleep(10);
            Steady_dragon.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            Steady_led.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));


            // Alpha is 0 only for a pure black input such as {0,0,0}. Any other colour is drawn
            // opaque at 0xff.
            Byte cValue = 0xff;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                cValue = 0x00;
            }
            switch (In_StyleIndex)
            {
                case 0:
                    break;
                case 1:
                    // Indexes 1 and 4 start a storyboard without using the input colour, then show
                    // the animation layer.
                    Array_Storyboard[0] = this.TryFindResource("Rainbow") as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;

                    break;
                case 2:
                    // Steady mode paints both shapes directly and starts no storyboard, so the
                    // animation layer stays hidden.
                    Steady_dragon.Fill = new SolidColorBrush(Color.FromArgb(cValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_led.Fill = new SolidColorBrush(Color.FromArgb(cValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                case 3:

                    // The breath shapes are coloured before their storyboard starts. The reset
                    // never clears these fills, but they stay unseen while the animation layer is
                    // hidden.
                    Breath_dragon.Fill = new SolidColorBrush(Color.FromArgb(cValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_led.Fill = new SolidColorBrush(Color.FromArgb(cValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Array_Storyboard[0] = this.TryFindResource("Breath") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
                case 04:
                    Array_Storyboard[0] = this.TryFindResource("Color_Shift") as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Animation.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}

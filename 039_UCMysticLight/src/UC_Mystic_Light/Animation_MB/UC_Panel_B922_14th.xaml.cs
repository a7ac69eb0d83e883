/*
 * Previews a lighting effect on a panel picture. The constructor loads the picture into bg, and
 * SetStyleEffect picks an effect by its index into a table of resource keys. Keys that begin with
 * "Animations" name a Storyboard: the stored storyboards are stopped, some zone shapes are
 * recolored, and the new one is started. Every other key names a Style that is applied to Zone1
 * through Zone3 after they are filled. Array_Storyboard keeps what was started so the next call
 * can stop it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B922_14th.xaml の相互作用ロジック
    /// </summary>
    public partial class UC_Panel_B922_14th : UserControl
    {
        /// <summary>
        /// Storyboards started by SetStyleEffect, kept so a later call can stop them; this class
        /// only ever stores into slot 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private Style StyleResource;
        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping, hiding and restarting
        /// effects.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// The position of each key is the style index callers pass, so reordering this table
        /// changes which effect an index picks. The plural "Animations" prefix sends a key to the
        /// Storyboard branch, and every other key goes to the Style branch. For example, index 3
        /// "Animation_Breathing" is a Style and index 12 "Animations_Rainbow" is a Storyboard.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off",
            "Animations_Default",
            "Animation_NoAnimation",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animations_JCORSAIR_Visor" ,
            "Animations_Stack",
            "Animations_JCORSAIR_Marquee",
            "Animation_CPUTemp",
            "Animations_Meteor",
            "Animations_Lightning",
            "Animations_Rainbow",
            "Animations_ColorRing",
            "Animations_JCORSAIR_ColorShift",
            "Animation_Random",
            "Animations_Pop",
            "Animations_Rap" ,
            "Animation_Music",
            "Animation_MusicPOP",
            "Animations_Movie"
        };

        /// <summary>
        /// Builds the XAML content first, so bg exists before the picture is assigned to it.
        /// </summary>
        public UC_Panel_B922_14th()
        {
            InitializeComponent();

            try
            {
                BitmapImage myImageSource = new BitmapImage();
                myImageSource.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not kept open after
                // loading.
                myImageSource.CacheOption = BitmapCacheOption.OnLoad;
                // The path is the 32-bit Program Files folder joined with a fixed subfolder and
                // file name. If loading fails, for example because the file is missing, the empty
                // catch swallows the error and bg keeps no image.
                myImageSource.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_SPB", "B922_14th.png"));
                myImageSource.EndInit();
                bg.Source = myImageSource;
            }
            catch
            {

            }
        }

        /// <summary>
        /// In_ColorValue is read as R, G, B at indices 0 to 2. An In_Area above 0 returns at once,
        /// and In_StyleIndex must lie between 0 and 20 or the table lookup throws.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (In_Area > 0) return;
            byte Init_A = 0xFF;
            // Pure black becomes fully transparent instead of drawn black, and any other color is
            // opaque. For example, {0,0,0} gives alpha 0x00, while {0,0,1} gives 0xFF.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Init_A = 0x00;
            }
            else
            {
                Init_A = 0xFF;
            }
            // Animation is shown again only in the Storyboard branch, so after a Style effect it
            // stays hidden.
            Animation.Visibility = Visibility.Hidden;

            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Only the three-zone groups below are recolored before the storyboard starts.
                // Keys that just break keep their current fills.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Rainbow":
                    case "Animations_Lightning":
                    case "Animations_Default":
                    case "Animations_ColorRing":
                    case "Animations_JCORSAIR_ColorShift":
                    case "Animations_JCORSAIR_Visor":
                    case "Animations_Pop":
                    case "Animations_Rap":
                        break;
                    case "Animations_Meteor":
                        Zone7.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone8.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone9.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_JCORSAIR_Marquee":
                        Zone19.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone20.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone21.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        Zone22.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone23.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone24.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animation_Random":
                        Zone25.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone26.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone27.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Movie":
                        Zone40.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone41.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone42.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }

                // Every stored storyboard is stopped before slot 0 is replaced, so the earlier
                // effect does not keep running beside the new one.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Thread.Sleep(SleepTime);
                Animation.Visibility = Visibility.Visible;

                // A missing key, or a resource that is not a Storyboard, leaves slot 0 null and
                // nothing starts, yet Animation is still made visible.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The lookup runs for any In_Area, including a negative one, and gives null when
                // the key is missing or is not a Style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Because of the early return, only area 0 gets here, so the storyboard stopped is
                // the one in slot 0.
                if (In_Area > -1)
                {
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    string StyleName = ItemStylesName[In_StyleIndex];
                    // For these four effects, bColorsAll decides whether all three zones take the
                    // input color or each zone takes its own row of Array_MultiColorValue, with
                    // rows 0 to 2 matching Zone1 to Zone3. Alpha still comes from the input color,
                    // so a black input hides the multi-colored zones too.
                    if (StyleName == "Animation_NoAnimation" || StyleName == "Animation_Breathing" || StyleName == "Animation_Flashing" || StyleName == "Animation_Doubleflashing")
                    {
                        if (MainData.main_window.bColorsAll)
                        {
                            Zone1.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone2.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        }
                        else
                        {
                            Zone1.Fill = new SolidColorBrush(Color.FromArgb(Init_A, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Zone2.Fill = new SolidColorBrush(Color.FromArgb(Init_A, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            Zone3.Fill = new SolidColorBrush(Color.FromArgb(Init_A, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                        }
                    }
                    else
                    {
                        // Every other non-storyboard key fills all three zones with the input
                        // color.
                        Zone1.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone2.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Zone3.Fill = new SolidColorBrush(Color.FromArgb(Init_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }

                    // Each zone's Tag is set to "Stop" before its Style is replaced and to "Start"
                    // after, with a short sleep before the swap. If the lookup failed, the styles
                    // and tags are left as they were, but the fills above have already changed.
                    if (StyleResource != null)
                    {
                        Zone1.Tag = "Stop";
                        Zone2.Tag = "Stop";
                        Zone3.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        Zone1.Style = StyleResource;
                        Zone2.Style = StyleResource;
                        Zone3.Style = StyleResource;
                        Zone1.Tag = "Start";
                        Zone2.Tag = "Start";
                        Zone3.Tag = "Start";
                    }
                }
            }
        }
    }
}

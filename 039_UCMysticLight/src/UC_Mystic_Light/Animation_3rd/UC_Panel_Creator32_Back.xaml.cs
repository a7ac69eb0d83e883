/*
 * Switches the back-panel preview among lighting effects for one device identifier string. Each
 * SetStyleEffect call first stops the storyboard kept from the previous call, hides the Animation
 * layer and tags Andy_path "Stop". It then either applies a named Style to Andy_path or starts a
 * named Storyboard, tinting the shapes that effect uses with the requested color. The storyboard
 * it starts stays in Array_Storyboard so the next call can stop it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_Creator32_Back : UserControl
    {             
        /// <summary>
        /// Style looked up in the current call; it is overwritten by every style-based branch and
        /// is not read by any later call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Single slot for the storyboard started most recently, so a storyboard begun by one call
        /// is stopped at the start of the next.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];        
        /// <summary>
        /// Milliseconds the calling thread is blocked between clearing the old effect and applying
        /// the new one.
        /// </summary>
        private int SleepTime = 10;

        public UC_Panel_Creator32_Back() {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indices 0 to 2, so it needs at least
        /// three entries; a null or shorter array throws at the alpha check, after the previous
        /// storyboard has already been stopped.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black means off: {0,0,0} gives alpha 0, a fully transparent brush, while
            // {0,0,1} keeps alpha 255.
            byte A = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                A = 0;
            }

            // Reset to a neutral state before choosing an effect; branches that need the Animation
            // layer show it again, and the tag returns to "Start" only when a style resource is
            // found.
            Animation.Visibility = System.Windows.Visibility.Hidden;
            Andy_path.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string Style_Prefix = "Animation";

            // Only one identifier string is handled; for any other MainDevice the method ends
            // here, leaving the Animation layer hidden and Andy_path tagged "Stop".
            switch (MainDevice)
            {   
                case "VID_1462&PID_3FA4":                    
                    switch (style)
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Breathing:
                        case EnumStyle.Flashing:
                        case EnumStyle.Doubleflashing:
                            // The key is built from the enum name, e.g. Breathing looks up
                            // "Animation_Breathing"; if the key is missing, the fill is still
                            // updated but the old style and the "Stop" tag remain.
                            StyleResource = TryFindResource($"{Style_Prefix}_{style}") as Style;
                            Andy_path.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));                            
                            if (StyleResource != null)
                            {
                                Andy_path.Style = StyleResource;
                                Andy_path.Tag = "Start";
                            }
                            break;

                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicPlay:
                            // All three music modes share one style and leave Andy_path.Fill as an
                            // earlier call set it, so the color argument has no effect here.
                            StyleResource = TryFindResource($"{Style_Prefix}_MusicPOP") as Style;                            
                            if (StyleResource != null)
                            {
                                Andy_path.Style = StyleResource;
                                Andy_path.Tag = "Start";
                            }
                            break;

                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicMovie:
                            // Jazz and Movie use the generic "Animation_Music" style and, unlike
                            // the other music modes, take the requested color.
                            StyleResource = TryFindResource($"{Style_Prefix}_Music") as Style;
                            Andy_path.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Andy_path.Style = StyleResource;
                                Andy_path.Tag = "Start";
                            }
                            break;

                        // Color-cycling modes ignore In_ColorValue and run "Animations_ColorRing";
                        // every storyboard key uses the plural "Animations" prefix, while style
                        // keys use the singular one.
                        case EnumStyle.Default:
                        case EnumStyle.Rainbow:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource($"Animations_ColorRing") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        case EnumStyle.Meteor:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Meteor_1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_2.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            // Appending "s" to the prefix makes Meteor resolve to
                            // "Animations_Meteor"; if that key is missing, nothing starts but the
                            // layer still shows the tinted meteors.
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Stack and the marquee case below follow the Meteor pattern: tint their
                        // two shapes, show the layer, then start "Animations_" plus the enum name.
                        case EnumStyle.Stack:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Stack_1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_2.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        case EnumStyle.JCORSAIR_Marquee:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Marquee_1.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_2.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Lightning fills Andy_path with fixed red, though the alpha still follows
                        // In_ColorValue. It leaves the Animation layer hidden and starts the key
                        // with a "_0" suffix, "Animations_Lightning_0".
                        case EnumStyle.Lightning:
                            Andy_path.Fill = new SolidColorBrush(Color.FromArgb(A, 255, 0, 0));
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}_0") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Energy tints only Energy_3 before starting "Animations_Energy".
                        case EnumStyle.Energy:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Energy_3.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;

                        // Any other style shows the layer and starts "Animations_" plus the enum
                        // name without recoloring; with no matching key the slot becomes null and
                        // the layer stays visible with nothing started by this call.
                        default:
                            Animation.Visibility = System.Windows.Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                    }
                    break;                
            }
        }
    }
}

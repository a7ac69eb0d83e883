/*
 * Previews a lighting effect on a drawn keyboard panel. A single public method takes a style and
 * an RGB colour. It first stops the last storyboard it started and sets the Tag of every shape to
 * "Stop", then waits briefly. It then paints only the shapes that the chosen style uses and either
 * applies a looked-up Style to the steady shape or finds and begins a storyboard resource.
 * Resource keys are built from "Animation" plus the enum member name, so the XAML resources must
 * carry matching keys. The two fields hold the last effect between calls, so each new call can
 * stop it first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media;
using CommonAPI;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GK80.xaml
    /// </summary>
    public partial class UC_Panel_GK80 : UserControl
    {
        /// <summary>
        /// Holds a single slot. Every storyboard case writes slot 0, and the stop loop at the top
        /// of SetStyleEffect walks the whole array, so any added slots must also be assigned
        /// somewhere to be stopped.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Overwritten each time Off, NoAnimation or Breathing runs, and set to null when no Style
        /// with the expected key is found. Other styles leave it unchanged.
        /// </summary>
        System.Windows.Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread on every call, whatever the
        /// style.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_GK80()
        {
            // Creates the named shapes (path to path16 and the Path_ shapes) that SetStyleEffect
            // writes to, so that method depends on this having run.
            InitializeComponent();
        }
        #region panel control
        /// <summary>
        /// MainDevice is not read. In_ColorValue must hold at least three bytes, read as red, green
        /// and blue; a shorter array throws IndexOutOfRangeException at the black check, and extra
        /// bytes are ignored. The same colour is used for every shape the style paints.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stops whatever the previous call began before anything is repainted. Null slots are
            // skipped; a slot is null on the first call or after a lookup that found nothing.
            for (int index = 0; index < Array_Storyboard.Length; index++)
            {
                if (Array_Storyboard[index] != null)
                {
                    Array_Storyboard[index].Stop();
                }
            }
            #region clear
            // Alpha for every brush built below. It stays opaque unless the colour is exactly
            // black.
            byte AArgb = 255;
            // Pure black makes the shapes transparent instead of drawing them black. For example,
            // {0,0,0} gives ARGB(0,0,0,0), while {0,0,1} gives ARGB(255,0,0,1).
            if (In_ColorValue[0] == 0 &&
                In_ColorValue[1] == 0 &&
                In_ColorValue[2] == 0)
            { AArgb = 0; }
            #region stop H_all
            // All 29 shapes get Tag "Stop" here. Later, only Path_steady is set back to "Start",
            // and only in the three steady cases when their Style is found. After any other style,
            // every shape keeps "Stop".
            this.path.Tag = "Stop";
            this.path1.Tag = "Stop";
            this.path2.Tag = "Stop";
            this.path3.Tag = "Stop";
            this.path4.Tag = "Stop";
            this.path5.Tag = "Stop";
            this.path6.Tag = "Stop";
            this.path7.Tag = "Stop";
            this.path8.Tag = "Stop";
            this.path9.Tag = "Stop";
            this.path10.Tag = "Stop";
            this.path11.Tag = "Stop";
            this.path12.Tag = "Stop";
            this.path13.Tag = "Stop";
            this.path14.Tag = "Stop";
            this.path15.Tag = "Stop";
            this.path16.Tag = "Stop";
            this.Path_PELRAVEL.Tag = "Stop";
            this.Path_steady.Tag = "Stop";
            this.Path_snake1.Tag = "Stop";
            this.Path_snake2.Tag = "Stop";
            this.Path_snake3.Tag = "Stop";
            this.Path_snake4.Tag = "Stop";
            this.Path_snake5.Tag = "Stop";
            this.Path_snake6.Tag = "Stop";
            this.Path_cross1.Tag = "Stop";
            this.Path_cross2.Tag = "Stop";
            this.Path_cross3.Tag = "Stop";
            this.Path_cross4.Tag = "Stop";
            #endregion
            // Adds SleepTime to the cost of every call, since it runs before the switch regardless
            // of style.
            System.Threading.Thread.Sleep(SleepTime);
            #endregion clear
            // Style keys take the form "Animation_" + name and storyboard keys take the form
            // "Animations_" + name. For example, Breathing looks up "Animation_Breathing" and
            // CrossMode looks up "Animations_CrossMode".
            string AnimationName = "Animation";
            switch (style)
            {
                #region
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                    // These three cases share one lookup keyed by the member name. A missing
                    // resource, or one that is not a Style, leaves StyleResource null. No
                    // storyboard is begun here, so slot 0 keeps the storyboard that was stopped
                    // above.
                    this.StyleResource = this.TryFindResource(AnimationName + "_" + style.ToString()) as Style;
                    // The fill is applied even when no Style was found, so the colour changes
                    // while the shape keeps its previous Style and its Tag of "Stop".
                    this.Path_steady.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (this.StyleResource != null)
                    {
                        this.Path_steady.Style = StyleResource;
                        // Set only after the Style is applied, so "Start" never appears without a
                        // Style found in this call.
                        this.Path_steady.Tag = "Start";
                    }
                    break;
                #endregion
                #region
                // Paints the four cross shapes plus path2, path7, path15 and path16, the same four
                // numbered paths that Dimming paints. All other shapes keep their earlier fill.
                case EnumStyle.CrossMode:
                    this.Path_cross1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_cross2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_cross3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_cross4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    this.path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // If no storyboard has this key, or the resource is of another type, slot 0
                    // becomes null. Only the fills above change, and the next call's stop loop
                    // skips the slot.
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;

                    if (this.Array_Storyboard[0] != null)
                    {
                        // Begins the storyboard on whatever targets it names in its XAML; the
                        // fills set above are the colours it works on.
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                #region
                // Star is the only storyboard effect that colours every numbered path from path to
                // path16 and also the logo shape Path_PELRAVEL.
                case EnumStyle.StarEffect:
                    // Each shape gets its own new brush, so a storyboard that animates one shape's
                    // brush leaves the others unchanged.
                    this.path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    this.Path_PELRAVEL.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Looks up "Animations_StarEffect" and begins it only if found, the same as
                    // the other storyboard cases.
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;

                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                #region
                // Rain drop colours path through path14 only, so path15, path16 and Path_PELRAVEL
                // keep whatever fill an earlier effect gave them.
                case EnumStyle.RainDrop:
                    // Starts the fifteen shapes, path through path14, that this effect colours.
                    this.path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Looks up "Animations_RainDrop"; a failed lookup leaves the fills changed but
                    // nothing animating.
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;

                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                #region
                // Dimming colours only path2, path7, path15 and path16. Other numbered paths, the
                // cross shapes and the logo shape keep whatever fill they had before.
                case EnumStyle.Dimming:
                    this.path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Looks up "Animations_Dimming" and stores the result in slot 0 so the next
                    // call can stop it.
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                #region
                // Snake colours only its six snake shapes and leaves every numbered path and the
                // logo shape untouched.
                case EnumStyle.Snake:
                    this.Path_snake1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_snake2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_snake3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_snake4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_snake5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path_snake6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Looks up "Animations_Snake"; if the key is missing, the snake shapes change
                    // colour but do not move.
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                #region
                // Word colours only the logo shape. It is also the one case whose key has "80"
                // inserted, so it looks up "Animations_80Word" rather than "Animations_Word".
                case EnumStyle.Word:
                    this.Path_PELRAVEL.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(
                        AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + "80" + style.ToString()) as Storyboard;
                    // A missing "Animations_80Word" resource leaves slot 0 null, and only the logo
                    // fill changes.
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
                #endregion
                // Any other style changes no fill and only tries a storyboard lookup. A value
                // outside the enum's defined members makes ToString return its number, so, for
                // example, 42 looks up "Animations_42" and normally finds nothing.
                default:
                    this.Array_Storyboard[0] =
                        this.TryFindResource(AnimationName + "s_" + style.ToString()) as Storyboard;
                    // When nothing is found, the shapes keep their earlier fills and their Tag of
                    // "Stop", and slot 0 is left null.
                    if (this.Array_Storyboard[0] != null)
                    {
                        this.Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }
        #endregion
    }
}

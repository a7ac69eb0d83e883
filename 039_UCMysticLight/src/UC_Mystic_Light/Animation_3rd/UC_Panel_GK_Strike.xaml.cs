using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using Path = System.Windows.Shapes.Path;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK_Strike : UserControl
    {
        /// <summary>
        /// Set once in the constructor from the "StyleResource" resource. FindResource throws if
        /// the key cannot be found in this control's resource lookup chain, so a missing resource
        /// stops construction.
        /// </summary>
        private Style StyleResource;
        private bool bCustSel=false;

        // Another version of the constructor and its effect-event handlers, on an effect library that exists nowhere; the constructor in UC_Panel_GK_Strike.StyleEffect.cs is built.
#if OTHER_VERSION
        /// <summary>
        /// Builds the panel from its XAML, hooks the two effect events, and gives the US layout
        /// image keyboard focus. InitializeComponent must run first, because it assigns every
        /// element field above, including bg_us and the preview paths that the handlers repaint.
        /// </summary>
        public UC_Panel_GK_Strike()
        {
            this.InitializeComponent();

            // This lookup runs after InitializeComponent so that resources declared in this
            // control's XAML are already in its resource chain.
            this.StyleResource = (Style)base.FindResource("StyleResource");

            // AddHandler on this control receives these routed events whenever they are routed
            // through it, including events raised by descendant elements. Both events carry their
            // data as an ArrayList in OriginalSource rather than in a typed args class.
            base.AddHandler(UC_Animation_Effects.EffectCustomModeEvent
                , new RoutedEventHandler(this.HandlerEffectCustomModeEvent));
            base.AddHandler(UC_Animation_Effects.LEDColorChangedEvent
                , new RoutedEventHandler(this.HandlerLEDColorChangedEvent));

            new Animation_Collision();

            // Focus is given to the US image only. With the EU or JP layout showing, focus still
            // goes to bg_us.
            this.bg_us.Focus();
        }

        #region System event handler.
        /// <summary>
        /// Expects OriginalSource to be an ArrayList whose element 0 is an AniColor and element 1
        /// is a boxed bool. With any other source, `as` yields null and the indexer throws
        /// NullReferenceException. A shorter list throws ArgumentOutOfRangeException, and an
        /// element of the wrong type throws InvalidCastException from the cast or unbox.
        /// </summary>
        private void HandlerEffectCustomModeEvent(
            object sender, RoutedEventArgs args)
        {
            System.Collections.ArrayList arrayList = 
                args.OriginalSource as System.Collections.ArrayList;

            AniColor aniColor = (AniColor)arrayList[0];

            // The flag is stored before the repaint, so it already holds the new value while
            // SetAnimation_Color runs.
            this.bCustSel = (bool)arrayList[1];

            this.SetAnimation_Color(aniColor);
        }

        /// <summary>
        /// Same payload contract as the custom-mode event, but only element 0 is read. A
        /// one-element list is enough here, and bCustSel keeps its previous value.
        /// </summary>
        private void HandlerLEDColorChangedEvent(
            object sender, RoutedEventArgs args)
        {
            System.Collections.ArrayList arrayList = 
                args.OriginalSource as System.Collections.ArrayList;

            AniColor aniColor = (AniColor)arrayList[0];

            this.SetAnimation_Color(aniColor);
        }
        #endregion

        /// <summary>
        /// Repaints only the three single-colour radar paths and the four plain wave paths with
        /// clr_key. The RGB variants (Radar_RGB_*, Wave_*_R, Breath_RGB) and the swirl, ripple and
        /// reactive shapes are not touched, so they keep the fill they were given in the XAML. Each
        /// path receives its own new SolidColorBrush, so a later change to one brush does not
        /// affect the others. The method has to run on the UI thread, because it sets Fill on
        /// elements owned by that thread.
        /// </summary>
        private void SetAnimation_Color(AniColor aniColor)
        {
            this.Radar_single_0.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Radar_single_1.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Radar_single_2.Fill = 
                new SolidColorBrush(aniColor.clr_key);

            this.Wave_down.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_left.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_up.Fill = 
                new SolidColorBrush(aniColor.clr_key);
            this.Wave_right.Fill = 
                new SolidColorBrush(aniColor.clr_key);
        }
#endif
    }
}

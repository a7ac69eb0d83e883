/*
 * Drives a WPF preview of 28 LED shapes, LED_L8 to LED_L21 and LED_L_up1 to LED_L_up14, through
 * the single public SetStyleEffect call. Each call first stops the storyboard the previous call
 * started. It then repaints the shapes from the caller's colour or from fixed presets, builds a
 * resource key from the style, the bZero flag and sometimes FanCount, and starts the Storyboard
 * found under that key. The only state kept between calls is a one-slot storyboard array, so at
 * most one animation started here is running at a time. The constructor must finish first, because
 * the shapes and storyboard resources come from the XAML that InitializeComponent loads.
 */
namespace UC_Mystic_Light.Animation_VGA {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// UC_Panel_2080Ti_LIGNTNING_Persistence
    /// </summary>
    public partial class UC_Panel_2080Ti_LIGNTNING_Persistence : UserControl {

        #region Storyboard

        /// <summary>
        /// Holds the storyboard started by the latest SetStyleEffect call so the next call can stop
        /// it before starting another. A failed key lookup overwrites the slot with null, which is
        /// why the stop loop checks for null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread sleeps inside SetStyleEffect between stopping the old
        /// storyboard and repainting. The method sets WPF element properties, so it runs on the
        /// control's dispatcher thread, and each call blocks that thread for this long.
        /// </summary>
        private int SleepTime = 10;

        #endregion

        #region Initialize

        public UC_Panel_2080Ti_LIGNTNING_Persistence() {
            // Creates the XAML-declared LED shapes and the resource dictionary. The LED_ fields
            // stay null and the storyboard keys cannot resolve until this has run.
            this.InitializeComponent();
        }

        #endregion

        #region SetStyleEffect

        /// <summary>
        /// Works in three ordered steps: stop the previous storyboard, set the LED fills, then look
        /// up a storyboard by a composed key and begin it. In_ColorValue must hold at least three
        /// bytes, read as red, green and blue, for every style, because the black check reads them
        /// unconditionally. In_LStyleIndex matters only when In_StyleIndex is 0, and FanCount only
        /// for styles 3 to 5 when bZero is false. A style value outside 0 to 5 only stops the old
        /// animation and sleeps.
        /// </summary>
        public void SetStyleEffect(bool bZero, int In_StyleIndex, int In_LStyleIndex, int FanCount, byte[] In_ColorValue) {

            // Stopping first keeps the old and new storyboards from running against the same
            // shapes; with a one-slot array this loop runs once.
            for (int i = 0; i < Array_Storyboard.Length; i++) {
                // The slot is null before the first call and after any failed lookup, so Stop is
                // only called on a storyboard that was actually stored.
                if (Array_Storyboard[i] != null) {
                    Array_Storyboard[i].Stop();
                }
            }

            // Alpha for fills painted in the caller's colour: opaque unless the colour is pure
            // black, which is drawn fully transparent. Example: (0,0,0) gives alpha 0, while
            // (1,0,0) keeps 255.
            byte b0 = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) {
                b0 = 0;
            }
            // Pauses between stopping the old animation and changing any fill.
            System.Threading.Thread.Sleep(SleepTime);

            // This first pass sets fills from the caller's colour only. Styles 0 and 5 are not
            // listed, so this switch leaves their shapes untouched.
            switch (In_StyleIndex) {
                case 1:
                    // Style 1 forces alpha to 0 whatever the colour, so even (255,0,0) leaves all
                    // 28 shapes fully transparent.
                    b0 = 0;

                    // All fourteen LED_L shapes and all fourteen LED_L_up shapes receive identical
                    // colour values, with a new SolidColorBrush created for each shape rather than
                    // one shared brush.
                    LED_L8.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L9.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L10.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L11.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L12.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L13.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L14.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L15.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L16.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L17.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L18.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L19.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L20.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L21.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
                // Styles 2, 3 and 4 paint every shape in the caller's colour with the alpha worked
                // out above. For example, (0,0,0) with style 3 gives 28 invisible fills.
                case 2:
                case 3:
                case 4:
                    LED_L8.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L9.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L10.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L11.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L12.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L13.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L14.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L15.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L16.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L17.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L18.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L19.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L20.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L21.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(b0, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    break;
            }

            // The storyboard key is an optional prefix, then a mode word, then, for some modes, a
            // suffix. The result must match a resource key reachable from this control, or no
            // animation starts.
            string strName = "";

            // With bZero the prefix is "ZeroFrozr_". In every branch below, bZero also skips the
            // numeric suffixes and the whole-name replacements, so that family of keys has no
            // fan-count variants.
            if (bZero) {
                strName = "ZeroFrozr_";
            }

            // This second pass picks the storyboard and, unlike the first switch, also covers
            // styles 0 and 5. Any other value, such as 6 or -1, leaves the slot holding the
            // storyboard that was just stopped.
            switch (In_StyleIndex) {
                case 0:
                    // Style 0 uses In_LStyleIndex as a preset selector. Presets 0 to 4 paint all
                    // 28 shapes in a fixed opaque colour, ignoring In_ColorValue and the alpha
                    // computed above; preset 5 leaves the fills as they were. A value outside 0 to
                    // 5 adds no mode word, so the lookup key is "" or just "ZeroFrozr_".
                    switch (In_LStyleIndex) {
                        case 0:
                            // Preset 0 paints every shape opaque (230,0,0).
                            LED_L8.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L9.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L10.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L11.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L12.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L13.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L14.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L15.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L16.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L17.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L18.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L19.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L20.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L21.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));
                            LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(255, 230, 0, 0));

                            // Without bZero the key becomes "Flashing_14"; with bZero it becomes
                            // "ZeroFrozr_Flashing".
                            strName += "Flashing";
                            if (!bZero) {
                                strName += "_14";
                            }
                            break;
                        case 1:
                            // Preset 1 paints every shape opaque (255,191,0).
                            LED_L8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L11.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L12.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L13.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L14.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L15.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L16.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L17.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L18.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L19.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L20.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L21.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));
                            LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 191, 0));

                            // The appended "Flashing" survives only with bZero, giving
                            // "ZeroFrozr_Flashing". Without bZero the whole key is replaced by
                            // "CheetahGold", so no prefix or suffix applies.
                            strName += "Flashing";
                            if (!bZero) {
                                strName = "CheetahGold";
                            }
                            break;
                        case 2:
                            // Preset 2 paints every shape opaque (22,152,43).
                            LED_L8.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L9.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L10.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L11.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L12.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L13.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L14.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L15.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L16.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L17.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L18.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L19.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L20.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L21.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));
                            LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(255, 22, 152, 43));

                            // The key becomes "Steady_14" without bZero, or "ZeroFrozr_Steady"
                            // with it.
                            strName += "Steady";
                            if (!bZero) {
                                strName += "_14";
                            }
                            break;
                        case 3:
                            // Preset 3 paints every shape opaque (0,0,255).
                            LED_L8.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L9.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L10.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L11.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L12.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L13.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L14.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L15.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L16.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L17.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L18.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L19.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L20.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L21.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                            LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));

                            // Among presets 0 to 4, only preset 3 gets no suffix or replacement:
                            // its key is "Breathing" or "ZeroFrozr_Breathing".
                            strName += "Breathing";
                            break;
                        case 4:
                            // Preset 4 paints every shape opaque (80,0,184).
                            LED_L8.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L9.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L10.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L11.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L12.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L13.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L14.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L15.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L16.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L17.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L18.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L19.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L20.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L21.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up1.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up2.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up3.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up4.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up5.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up6.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up7.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up8.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up9.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up10.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up11.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up12.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up13.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));
                            LED_L_up14.Fill = new SolidColorBrush(Color.FromArgb(255, 80, 0, 184));

                            // Without bZero the key is replaced outright by "IllusionPurple". With
                            // bZero it is "ZeroFrozr_Breathing", the same key preset 3 uses in
                            // that mode.
                            strName += "Breathing";
                            if (!bZero) {
                                strName = "IllusionPurple";
                            }
                            break;
                        // Preset 5 changes no fills, so the shapes keep the colours left by
                        // earlier calls or by the XAML. The key is "Default" or
                        // "ZeroFrozr_Default".
                        case 5:
                            strName += "Default";
                            break;
                    }


                    // TryFindResource returns null rather than throwing when the key is missing,
                    // and the as cast also yields null for a resource that is not a Storyboard. In
                    // either case the slot is cleared, nothing starts, and the fills set above
                    // stay as painted.
                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    // Begin is guarded because a failed lookup stores null, and calling Begin on
                    // it would throw.
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }

                    break;
                // Style 1 fills were made transparent in the first pass. Its key is "Steady_0"
                // without bZero or "ZeroFrozr_Steady" with it, reusing the "Steady_" family that
                // style 4 indexes by FanCount.
                case 1:
                    strName += "Steady";
                    if (!bZero) {
                        strName += "_0";
                    }


                    // This follows the same lookup-and-start pattern as the other branches. A
                    // missing key leaves the slot null, which the next call's stop loop tolerates.
                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case 2:
                    // Style 2 never gets a suffix, with or without bZero: the key is "Breathing"
                    // or "ZeroFrozr_Breathing", the same keys style 0 preset 3 uses.
                    strName += "Breathing";

                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case 3:
                    // Without bZero, style 3 appends FanCount as decimal text: FanCount 3 gives
                    // "Flashing_3". A count with no matching resource finds nothing, and the
                    // shapes keep the fills set in the first pass.
                    strName += "Flashing";
                    if (!bZero) {
                        strName += "_" + FanCount;
                    }

                    // Whatever key was built, the slot is overwritten here, so the storyboard
                    // stopped at the top of this call is no longer referenced.
                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case 4:
                    // Style 4 builds "Steady_" plus FanCount, for example "Steady_2" for a count
                    // of 2, or "ZeroFrozr_Steady" with bZero.
                    strName += "Steady";
                    if (!bZero) {
                        strName += "_" + FanCount;
                    }

                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case 5:
                    // Style 5 is skipped by the first pass, so the shapes keep their previous
                    // colours apart from whatever this storyboard changes. The key is "Rainbow_"
                    // plus FanCount, for example "Rainbow_4", or "ZeroFrozr_Rainbow" with bZero.
                    strName += "Rainbow";
                    if (!bZero) {
                        strName += "_" + FanCount;
                    }

                    // After a successful Begin, this storyboard stays in the slot until the next
                    // SetStyleEffect call stops it.
                    Array_Storyboard[0] = this.TryFindResource(strName) as Storyboard;
                    if (Array_Storyboard[0] != null) {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }

        #endregion
    }
}

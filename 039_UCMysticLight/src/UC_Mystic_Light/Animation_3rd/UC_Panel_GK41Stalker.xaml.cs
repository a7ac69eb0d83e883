/*
 * Drives a WPF keyboard preview panel: the constructor loads two keyboard pictures from disk,
 * SetStyleEffect chooses which animation layers are visible and starts the storyboard named for
 * the chosen lighting style, and the mouse handlers let the user pick per-key colors while the
 * Customize style is active. Per-key state is not held here but in the static Class_GK41Lite,
 * whose table GK41LP_US keeps one row per key index 0 to 103 (columns 2 to 4 hold R, G, B and
 * column 5 marks a colored key), and whose GK41_RadioButtonList_US holds the matching shapes. The
 * mouse handlers turn a shape's Name into that index, storing it in GK41LP_US_Number for hover and
 * in GK41LP_US_Number_Checked for clicks, and MouseLeave later reads the index that MouseEnter or
 * MouseDown left behind. Colors come from MainData.main_window.ColorPalette, and
 * Set_GK41Lite_Customize_UI redraws every key from the table the first time Customize is entered
 * after another style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GK41Stalker.xaml
    /// </summary>
    public partial class UC_Panel_GK41Stalker : UserControl
    {
        /// <summary>
        /// Loads the two panel pictures after InitializeComponent has created GK41Stalker_Image and
        /// bg_us; both files sit in one folder under the 32-bit Program Files folder, located
        /// through Environment.GetFolderPath rather than a fixed drive letter.
        /// </summary>
        public UC_Panel_GK41Stalker()
        {
            InitializeComponent();

            // Any failure, such as a missing file or folder, is swallowed by the empty catch, so
            // the panel still opens; if the first load throws, neither image is set, and if only
            // the second throws, just GK41Stalker_Image shows.
            try
            {
                BitmapImage bitmap_top = new BitmapImage();
                bitmap_top.BeginInit();
                // OnLoad makes EndInit read the whole file into memory, so the file is not kept
                // open after loading.
                bitmap_top.CacheOption = BitmapCacheOption.OnLoad;
                // Path.Combine joins the folder string, itself built by plain concatenation onto
                // the Program Files path, with the file name.
                bitmap_top.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Keyboard", "GK41_Stalker_top.png"));
                bitmap_top.EndInit();
                GK41Stalker_Image.Source = bitmap_top;

                // The local variable is reused for the second bitmap; the first one is already
                // assigned to GK41Stalker_Image, so rebinding the local does not change that
                // image.
                bitmap_top = new BitmapImage();
                bitmap_top.BeginInit();
                bitmap_top.CacheOption = BitmapCacheOption.OnLoad;
                bitmap_top.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Keyboard", "GK41_Stalker.png"));
                bitmap_top.EndInit();
                bg_us.Source = bitmap_top;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Set only by the Off branch of SetStyleEffect, to the Style found under the key
        /// Animation_Off; null when no such resource exists.
        /// </summary>
        private Style StyleResource;

        #region Set Style Effect

        /// <summary>
        /// Holds the storyboard currently running, in a single slot; every SetStyleEffect call
        /// stops it before choosing the next style, so a storyboard started here never keeps
        /// running after the next call.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds SetStyleEffect blocks with Thread.Sleep after resetting the layers and
        /// before starting the new style; the wait happens on the calling thread, which must be the
        /// one that owns these elements since the method changes them directly.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Switches the preview to one lighting style. In_ColorValue needs at least three entries
        /// read as R, G, B; a shorter array throws IndexOutOfRangeException and null throws
        /// NullReferenceException, after the running storyboard has already been stopped. A style
        /// that matches no branch leaves all four animation layers hidden, LED_Key visible with Tag
        /// Stop, and bCustSel unchanged.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops the previous style's storyboard first, so its animations do not keep running
            // under the new one; an empty slot, null before the first call, is skipped.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Alpha for the Off fill, and only the Off branch reads it: for example (0, 0, 0)
            // gives ARGB (0, 0, 0, 0), a fully transparent key, while (10, 0, 0) gives (255, 10,
            // 0, 0).
            byte byte_255;
            byte_255 = 255;
            // Check the color - If the color is (0, 0, 0), opacity is 0
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                byte_255 = 0;

            // Resets to a common starting state: all four animation layers hidden and LED_Key
            // shown with Tag Stop; each branch below then turns on only the layers its style uses.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            Animation4.Visibility = Visibility.Hidden;
            Animation5.Visibility = Visibility.Hidden;

            LED_Key.Visibility = Visibility.Visible;
            // Tag becomes Start only when the Off branch finds its Style resource, so every other
            // outcome leaves Stop.
            LED_Key.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // Resource keys are built from this prefix: Off is looked up as Animation_Off, every
            // other style as Animations_ plus the enum name, and several also append
            // Multimedia.GK41Lite_Direction, for example Animations_Wave2 when the direction is 2.
            string prefix = "Animation";

            // Off keeps LED_Key visible and paints it with the given color; the fill is set even
            // when the Style resource is missing, and only a found Style is applied and switches
            // the Tag to Start.
            if (style == EnumStyle.Off)
            {
                // Every handled branch except Customize clears bCustSel, so the next Customize
                // call rebuilds the per-key view.
                bCustSel = false;
                StyleResource = this.TryFindResource(prefix + "_" + style.ToString()) as System.Windows.Style;
                LED_Key.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte_255, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                if (StyleResource != null)
                {
                    LED_Key.Style = StyleResource;
                    LED_Key.Tag = "Start";
                }
            }
            else if (style == EnumStyle.NoAnimation)
            {
                // NoAnimation keeps LED_Key visible from the reset and also shows Animation1
                // running the Animations_NoAnimation storyboard.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;

                // TryFindResource returns null instead of throwing when the key is absent, and the
                // null check then simply starts nothing; the slot is still overwritten, so the
                // stopped storyboard is no longer held by this array.
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Breath)
            {
                // Breath shows only Animation1 and hides LED_Key; its storyboard key takes no
                // direction suffix.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Hidden;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Radar)
            {
                // Radar shows Animation1 and Animation4 and picks the storyboard by direction;
                // Animation2 is hidden first and shown afterwards only for some directions.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Hidden;
                Animation4.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                // For example direction 3 looks up Animations_Radar3; a direction with no matching
                // resource leaves the layers visible but nothing animating.
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();

                // Compares the direction's ToString text: directions 3 and 4 show Animation2, and
                // any other value, for example 1, keeps it hidden.
                if (Multimedia.GK41Lite_Direction.ToString() == "3" || Multimedia.GK41Lite_Direction.ToString() == "4")
                    Animation2.Visibility = Visibility.Visible;
                else
                    Animation2.Visibility = Visibility.Hidden;

            }
            else if (style == EnumStyle.Overlap)
            {
                // Overlap shows Animation1, 2 and 4 and, unlike the directional styles, uses the
                // fixed storyboard key Animations_Overlap.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Visible;
                Animation4.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString()) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Wave)
            {
                // Wave shows only Animation1; the direction only affects which storyboard is
                // chosen.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Hidden;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Whirlpool)
            {
                // Whirlpool shows Animation1 and Animation4; Animation2 depends on the direction
                // checked below.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Hidden;
                Animation4.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();

                // Here directions 2 and 3 show Animation2, a different pair from Radar's 3 and 4;
                // for example direction 4 shows it under Radar but hides it under Whirlpool.
                if (Multimedia.GK41Lite_Direction.ToString() == "2" || Multimedia.GK41Lite_Direction.ToString() == "3")
                    Animation2.Visibility = Visibility.Visible;
                else
                    Animation2.Visibility = Visibility.Hidden;

            }
            else if (style == EnumStyle.Horizon)
            {
                // Horizon shows Animation1, 2 and 4 for every direction; the storyboard key is
                // Animations_Horizon plus the direction.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Visible;
                Animation4.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Ripple)
            {
                // Same layers as Horizon; only the storyboard key, Animations_Ripple plus the
                // direction, differs.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Visible;
                Animation4.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();

            }
            else if (style == EnumStyle.Reactive)
            {
                // Reactive shows Animation1 and Animation2 but leaves Animation4 hidden from the
                // reset above.
                bCustSel = false;
                Animation1.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Visible;
                LED_Key.Visibility = Visibility.Hidden;
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_" + style.ToString() + Multimedia.GK41Lite_Direction) as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else if (style == EnumStyle.Customize)
            {
                // Customize shows Animation5 together with Animation1 and runs the NoAnimation
                // storyboard behind them; bCustSel is not cleared here.
                Animation5.Visibility = Visibility.Visible;
                Animation2.Visibility = Visibility.Hidden;
                LED_Key.Visibility = Visibility.Hidden;
                Animation1.Visibility = Visibility.Visible;
                // Uses the fixed key Animations_NoAnimation regardless of direction, the same
                // storyboard the NoAnimation branch starts.
                Array_Storyboard[0] = this.TryFindResource(prefix + "s_NoAnimation") as Storyboard;
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();

                // bCustSel latches the per-key view: the first Customize call after any other
                // handled style sets it, shows LayoutRoot_US and redraws all keys from the table,
                // while further Customize calls in a row skip this and leave the keys as they are
                // on screen.
                if (bCustSel == false)
                {
                    bCustSel = true;
                    // No code in this class hides LayoutRoot_US again; switching to another style
                    // only clears bCustSel.
                    LayoutRoot_US.Visibility = Visibility.Visible;
                    Set_GK41Lite_Customize_UI();
                }

            }
        }
        #endregion

        #region Set UI

        /// <summary>
        /// Redraws all 104 key shapes, indices 0 to 103 as mapped in the mouse handlers, from the
        /// stored table and recomputes column 5 for each; both the shape list and the table must
        /// hold at least 104 rows or the loop throws.
        /// </summary>
        public void Set_GK41Lite_Customize_UI()
        {
            for (int i = 0; i < 104; i++)
            {
                // Each key first gets the resting look: 40 percent opacity, no outline and column
                // 5 cleared.
                Class_GK41Lite.GK41_RadioButtonList_US[i].Opacity = 0.4;
                Class_GK41Lite.GK41_RadioButtonList_US[i].StrokeThickness = 0;
                Class_GK41Lite.GK41LP_US[i, 5] = 0;
                // Fills with the stored R, G, B from columns 2 to 4; Convert.ToByte throws
                // OverflowException for a numeric value outside 0 to 255.
                Class_GK41Lite.GK41_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(Class_GK41Lite.GK41LP_US[i, 2]), Convert.ToByte(Class_GK41Lite.GK41LP_US[i, 3]), Convert.ToByte(Class_GK41Lite.GK41LP_US[i, 4])));

                // A key with any nonzero channel counts as colored: column 5 becomes 1 and the
                // stored-color fill just set is replaced by a red fill with a white outline of
                // thickness 4. For example stored (0, 128, 255) shows red with an outline, while
                // (0, 0, 0) stays black with column 5 at 0.
                if ((Class_GK41Lite.GK41LP_US[i, 2]) != 0 || (Class_GK41Lite.GK41LP_US[i, 3]) != 0 || (Class_GK41Lite.GK41LP_US[i, 4]) != 0)
                {
                    Class_GK41Lite.GK41LP_US[i, 5] = 1;
                    Class_GK41Lite.GK41_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    Class_GK41Lite.GK41_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Class_GK41Lite.GK41_RadioButtonList_US[i].StrokeThickness = 4;
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles a click on a key shape in the Customize view and toggles that key between
        /// colored and cleared; only a left-button press acts, and any other button or state does
        /// nothing.
        /// </summary>
        private void GK41_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    // sender must be a Path: the as cast gives null for anything else, and reading
                    // Name then throws NullReferenceException.
                    Path RadioButtonSP = (Path)(sender as Path);
                    // Maps the shape name to its key index, 0 to 103, in the same order MouseEnter
                    // uses; a name not listed leaves GK41LP_US_Number_Checked at its previous
                    // value, so the click acts on the previously clicked key.
                    switch (RadioButtonSP.Name)
                    {
                        case "RadioButton_Escape": Class_GK41Lite.GK41LP_US_Number_Checked = 0; break;

                        case "RadioButton_F1": Class_GK41Lite.GK41LP_US_Number_Checked = 1; break;
                        case "RadioButton_F2": Class_GK41Lite.GK41LP_US_Number_Checked = 2; break;
                        case "RadioButton_F3": Class_GK41Lite.GK41LP_US_Number_Checked = 3; break;
                        case "RadioButton_F4": Class_GK41Lite.GK41LP_US_Number_Checked = 4; break;
                        case "RadioButton_F5": Class_GK41Lite.GK41LP_US_Number_Checked = 5; break;
                        case "RadioButton_F6": Class_GK41Lite.GK41LP_US_Number_Checked = 6; break;
                        case "RadioButton_F7": Class_GK41Lite.GK41LP_US_Number_Checked = 7; break;
                        case "RadioButton_F8": Class_GK41Lite.GK41LP_US_Number_Checked = 8; break;
                        case "RadioButton_F9": Class_GK41Lite.GK41LP_US_Number_Checked = 9; break;
                        case "RadioButton_F10": Class_GK41Lite.GK41LP_US_Number_Checked = 10; break;
                        case "RadioButton_F11": Class_GK41Lite.GK41LP_US_Number_Checked = 11; break;
                        case "RadioButton_F12": Class_GK41Lite.GK41LP_US_Number_Checked = 12; break;

                        case "RadioButton_PrintScreen": Class_GK41Lite.GK41LP_US_Number_Checked = 13; break;
                        case "RadioButton_ScrollLock": Class_GK41Lite.GK41LP_US_Number_Checked = 14; break;
                        case "RadioButton_PauseBreak": Class_GK41Lite.GK41LP_US_Number_Checked = 15; break;

                        case "RadioButton_Insert": Class_GK41Lite.GK41LP_US_Number_Checked = 16; break;
                        case "RadioButton_Home": Class_GK41Lite.GK41LP_US_Number_Checked = 17; break;
                        case "RadioButton_PageUp": Class_GK41Lite.GK41LP_US_Number_Checked = 18; break;
                        case "RadioButton_Delete": Class_GK41Lite.GK41LP_US_Number_Checked = 19; break;
                        case "RadioButton_End": Class_GK41Lite.GK41LP_US_Number_Checked = 20; break;
                        case "RadioButton_PageDown": Class_GK41Lite.GK41LP_US_Number_Checked = 21; break;

                        case "RadioButton_UpArrow": Class_GK41Lite.GK41LP_US_Number_Checked = 22; break;
                        case "RadioButton_LeftArrow": Class_GK41Lite.GK41LP_US_Number_Checked = 23; break;
                        case "RadioButton_DownArrow": Class_GK41Lite.GK41LP_US_Number_Checked = 24; break;
                        case "RadioButton_RightArrow": Class_GK41Lite.GK41LP_US_Number_Checked = 25; break;

                        case "RadioButton_NumLock": Class_GK41Lite.GK41LP_US_Number_Checked = 26; break;
                        case "RadioButton_KeypadSlash": Class_GK41Lite.GK41LP_US_Number_Checked = 27; break;
                        case "RadioButton_KeypadAsterisk": Class_GK41Lite.GK41LP_US_Number_Checked = 28; break;
                        case "RadioButton_KeypadMinus": Class_GK41Lite.GK41LP_US_Number_Checked = 29; break;

                        case "RadioButton_Keypad7": Class_GK41Lite.GK41LP_US_Number_Checked = 30; break;
                        case "RadioButton_Keypad8": Class_GK41Lite.GK41LP_US_Number_Checked = 31; break;
                        case "RadioButton_Keypad9": Class_GK41Lite.GK41LP_US_Number_Checked = 32; break;

                        case "RadioButton_KeypadPlus": Class_GK41Lite.GK41LP_US_Number_Checked = 33; break;

                        case "RadioButton_Keypad4": Class_GK41Lite.GK41LP_US_Number_Checked = 34; break;
                        case "RadioButton_Keypad5": Class_GK41Lite.GK41LP_US_Number_Checked = 35; break;
                        case "RadioButton_Keypad6": Class_GK41Lite.GK41LP_US_Number_Checked = 36; break;

                        case "RadioButton_Keypad1": Class_GK41Lite.GK41LP_US_Number_Checked = 37; break;
                        case "RadioButton_Keypad2": Class_GK41Lite.GK41LP_US_Number_Checked = 38; break;
                        case "RadioButton_Keypad3": Class_GK41Lite.GK41LP_US_Number_Checked = 39; break;

                        case "RadioButton_Keypad0": Class_GK41Lite.GK41LP_US_Number_Checked = 40; break;
                        case "RadioButton_KeypadComma": Class_GK41Lite.GK41LP_US_Number_Checked = 41; break;
                        case "RadioButton_KeypadEnter": Class_GK41Lite.GK41LP_US_Number_Checked = 42; break;

                        case "RadioButton_GraveAccentAndTilde": Class_GK41Lite.GK41LP_US_Number_Checked = 43; break;
                        case "RadioButton_1": Class_GK41Lite.GK41LP_US_Number_Checked = 44; break;
                        case "RadioButton_2": Class_GK41Lite.GK41LP_US_Number_Checked = 45; break;
                        case "RadioButton_3": Class_GK41Lite.GK41LP_US_Number_Checked = 46; break;
                        case "RadioButton_4": Class_GK41Lite.GK41LP_US_Number_Checked = 47; break;
                        case "RadioButton_5": Class_GK41Lite.GK41LP_US_Number_Checked = 48; break;
                        case "RadioButton_6": Class_GK41Lite.GK41LP_US_Number_Checked = 49; break;
                        case "RadioButton_7": Class_GK41Lite.GK41LP_US_Number_Checked = 50; break;
                        case "RadioButton_8": Class_GK41Lite.GK41LP_US_Number_Checked = 51; break;
                        case "RadioButton_9": Class_GK41Lite.GK41LP_US_Number_Checked = 52; break;
                        case "RadioButton_0": Class_GK41Lite.GK41LP_US_Number_Checked = 53; break;
                        case "RadioButton_MinusAndUnderscore": Class_GK41Lite.GK41LP_US_Number_Checked = 54; break;
                        case "RadioButton_EqualsAndPlus": Class_GK41Lite.GK41LP_US_Number_Checked = 55; break;
                        case "RadioButton_Backspace": Class_GK41Lite.GK41LP_US_Number_Checked = 56; break;

                        case "RadioButton_Tab": Class_GK41Lite.GK41LP_US_Number_Checked = 57; break;
                        case "RadioButton_Q": Class_GK41Lite.GK41LP_US_Number_Checked = 58; break;
                        case "RadioButton_W": Class_GK41Lite.GK41LP_US_Number_Checked = 59; break;
                        case "RadioButton_E": Class_GK41Lite.GK41LP_US_Number_Checked = 60; break;
                        case "RadioButton_R": Class_GK41Lite.GK41LP_US_Number_Checked = 61; break;
                        case "RadioButton_T": Class_GK41Lite.GK41LP_US_Number_Checked = 62; break;
                        case "RadioButton_Y": Class_GK41Lite.GK41LP_US_Number_Checked = 63; break;
                        case "RadioButton_U": Class_GK41Lite.GK41LP_US_Number_Checked = 64; break;
                        case "RadioButton_I": Class_GK41Lite.GK41LP_US_Number_Checked = 65; break;
                        case "RadioButton_O": Class_GK41Lite.GK41LP_US_Number_Checked = 66; break;
                        case "RadioButton_P": Class_GK41Lite.GK41LP_US_Number_Checked = 67; break;
                        case "RadioButton_BracketLeft": Class_GK41Lite.GK41LP_US_Number_Checked = 68; break;
                        case "RadioButton_BracketRight": Class_GK41Lite.GK41LP_US_Number_Checked = 69; break;
                        case "RadioButton_Backslash": Class_GK41Lite.GK41LP_US_Number_Checked = 70; break;

                        case "RadioButton_CapsLock": Class_GK41Lite.GK41LP_US_Number_Checked = 71; break;
                        case "RadioButton_A": Class_GK41Lite.GK41LP_US_Number_Checked = 72; break;
                        case "RadioButton_S": Class_GK41Lite.GK41LP_US_Number_Checked = 73; break;
                        case "RadioButton_D": Class_GK41Lite.GK41LP_US_Number_Checked = 74; break;
                        case "RadioButton_F": Class_GK41Lite.GK41LP_US_Number_Checked = 75; break;
                        case "RadioButton_G": Class_GK41Lite.GK41LP_US_Number_Checked = 76; break;
                        case "RadioButton_H": Class_GK41Lite.GK41LP_US_Number_Checked = 77; break;
                        case "RadioButton_J": Class_GK41Lite.GK41LP_US_Number_Checked = 78; break;
                        case "RadioButton_K": Class_GK41Lite.GK41LP_US_Number_Checked = 79; break;
                        case "RadioButton_L": Class_GK41Lite.GK41LP_US_Number_Checked = 80; break;
                        case "RadioButton_SemicolonAndColon": Class_GK41Lite.GK41LP_US_Number_Checked = 81; break;
                        case "RadioButton_ApostropheAndDoubleQuote": Class_GK41Lite.GK41LP_US_Number_Checked = 82; break;
                        case "RadioButton_Enter": Class_GK41Lite.GK41LP_US_Number_Checked = 83; break;

                        case "RadioButton_LeftShift": Class_GK41Lite.GK41LP_US_Number_Checked = 84; break;
                        case "RadioButton_Z": Class_GK41Lite.GK41LP_US_Number_Checked = 85; break;
                        case "RadioButton_X": Class_GK41Lite.GK41LP_US_Number_Checked = 86; break;
                        case "RadioButton_C": Class_GK41Lite.GK41LP_US_Number_Checked = 87; break;
                        case "RadioButton_V": Class_GK41Lite.GK41LP_US_Number_Checked = 88; break;
                        case "RadioButton_B": Class_GK41Lite.GK41LP_US_Number_Checked = 89; break;
                        case "RadioButton_N": Class_GK41Lite.GK41LP_US_Number_Checked = 90; break;
                        case "RadioButton_M": Class_GK41Lite.GK41LP_US_Number_Checked = 91; break;
                        case "RadioButton_CommaAndLessThan": Class_GK41Lite.GK41LP_US_Number_Checked = 92; break;
                        case "RadioButton_PeriodAndBiggerThan": Class_GK41Lite.GK41LP_US_Number_Checked = 93; break;
                        case "RadioButton_SlashAndQuestionMark": Class_GK41Lite.GK41LP_US_Number_Checked = 94; break;
                        case "RadioButton_RightShift": Class_GK41Lite.GK41LP_US_Number_Checked = 95; break;

                        case "RadioButton_LeftCtrl": Class_GK41Lite.GK41LP_US_Number_Checked = 96; break;
                        case "RadioButton_LeftGui": Class_GK41Lite.GK41LP_US_Number_Checked = 97; break;
                        case "RadioButton_LeftAlt": Class_GK41Lite.GK41LP_US_Number_Checked = 98; break;
                        case "RadioButton_Space": Class_GK41Lite.GK41LP_US_Number_Checked = 99; break;
                        case "RadioButton_RightAlt": Class_GK41Lite.GK41LP_US_Number_Checked = 100; break;
                        case "RadioButton_RightGui": Class_GK41Lite.GK41LP_US_Number_Checked = 101; break;
                        case "RadioButton_RightCtrl": Class_GK41Lite.GK41LP_US_Number_Checked = 102; break;
                        // RadioButton_MM takes the last index, 103, which matches the 104-key loop
                        // in Set_GK41Lite_Customize_UI.
                        case "RadioButton_MM": Class_GK41Lite.GK41LP_US_Number_Checked = 103; break;

                    }
                    // The hover index is set to the clicked key so that the later MouseLeave
                    // redraws this key from its updated row.
                    Class_GK41Lite.GK41LP_US_Number = Class_GK41Lite.GK41LP_US_Number_Checked;

                    // A click toggles the key just clicked, whose index the switch above
                    // stored. If any of its stored R, G, B (columns 2 to 4) is
                    // nonzero, the key is cleared to black with no outline. Otherwise it takes the
                    // palette's current color. Either way column 0 is set to 1.
                    if ((Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2]) != 0 || (Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3]) != 0 || (Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4]) != 0)
                    {
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 0;
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
                        // Column 0 becomes 1 on both paths, so unlike column 5 it does not tell
                        // the two outcomes apart.
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 0] = 1;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2] = 0;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3] = 0;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4] = 0;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] = 0;
                    }
                    else
                    {
                        // The shape shows the red marker rather than the palette color itself,
                        // which goes only into columns 2 to 4. Stroke is not assigned here, so the
                        // outline uses the brush last given to this shape, which MouseEnter sets
                        // to white. If the palette is black (0, 0, 0), column 5 becomes 1 but the
                        // channels stay zero, so the next click takes this branch again instead of
                        // clearing.
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 4;
                        Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 0] = 1;
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                        Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] = 1;
                    }
                }
        }

        /// <summary>
        /// Highlights the key under the pointer and records its index in GK41LP_US_Number, which
        /// GK41_MouseLeave reads to undo the highlight; the stored table is not touched.
        /// </summary>
        private void GK41_MouseEnter(object sender, MouseEventArgs e)
        {
            Path RadioButtonSP = (Path)(sender as Path);
            // Same name-to-index mapping as GK41_MouseDown; an unknown name keeps the previous
            // hover index, so the highlight below lands on that earlier key, and a sender that is
            // not a Path throws as it does there.
            switch (RadioButtonSP.Name)
            {
                case "RadioButton_Escape": Class_GK41Lite.GK41LP_US_Number = 0; break;

                case "RadioButton_F1": Class_GK41Lite.GK41LP_US_Number = 1; break;
                case "RadioButton_F2": Class_GK41Lite.GK41LP_US_Number = 2; break;
                case "RadioButton_F3": Class_GK41Lite.GK41LP_US_Number = 3; break;
                case "RadioButton_F4": Class_GK41Lite.GK41LP_US_Number = 4; break;
                case "RadioButton_F5": Class_GK41Lite.GK41LP_US_Number = 5; break;
                case "RadioButton_F6": Class_GK41Lite.GK41LP_US_Number = 6; break;
                case "RadioButton_F7": Class_GK41Lite.GK41LP_US_Number = 7; break;
                case "RadioButton_F8": Class_GK41Lite.GK41LP_US_Number = 8; break;
                case "RadioButton_F9": Class_GK41Lite.GK41LP_US_Number = 9; break;
                case "RadioButton_F10": Class_GK41Lite.GK41LP_US_Number = 10; break;
                case "RadioButton_F11": Class_GK41Lite.GK41LP_US_Number = 11; break;
                case "RadioButton_F12": Class_GK41Lite.GK41LP_US_Number = 12; break;

                case "RadioButton_PrintScreen": Class_GK41Lite.GK41LP_US_Number = 13; break;
                case "RadioButton_ScrollLock": Class_GK41Lite.GK41LP_US_Number = 14; break;
                case "RadioButton_PauseBreak": Class_GK41Lite.GK41LP_US_Number = 15; break;

                case "RadioButton_Insert": Class_GK41Lite.GK41LP_US_Number = 16; break;
                case "RadioButton_Home": Class_GK41Lite.GK41LP_US_Number = 17; break;
                case "RadioButton_PageUp": Class_GK41Lite.GK41LP_US_Number = 18; break;
                case "RadioButton_Delete": Class_GK41Lite.GK41LP_US_Number = 19; break;
                case "RadioButton_End": Class_GK41Lite.GK41LP_US_Number = 20; break;
                case "RadioButton_PageDown": Class_GK41Lite.GK41LP_US_Number = 21; break;

                case "RadioButton_UpArrow": Class_GK41Lite.GK41LP_US_Number = 22; break;
                case "RadioButton_LeftArrow": Class_GK41Lite.GK41LP_US_Number = 23; break;
                case "RadioButton_DownArrow": Class_GK41Lite.GK41LP_US_Number = 24; break;
                case "RadioButton_RightArrow": Class_GK41Lite.GK41LP_US_Number = 25; break;

                case "RadioButton_NumLock": Class_GK41Lite.GK41LP_US_Number = 26; break;
                case "RadioButton_KeypadSlash": Class_GK41Lite.GK41LP_US_Number = 27; break;
                case "RadioButton_KeypadAsterisk": Class_GK41Lite.GK41LP_US_Number = 28; break;
                case "RadioButton_KeypadMinus": Class_GK41Lite.GK41LP_US_Number = 29; break;

                case "RadioButton_Keypad7": Class_GK41Lite.GK41LP_US_Number = 30; break;
                case "RadioButton_Keypad8": Class_GK41Lite.GK41LP_US_Number = 31; break;
                case "RadioButton_Keypad9": Class_GK41Lite.GK41LP_US_Number = 32; break;

                case "RadioButton_KeypadPlus": Class_GK41Lite.GK41LP_US_Number = 33; break;

                case "RadioButton_Keypad4": Class_GK41Lite.GK41LP_US_Number = 34; break;
                case "RadioButton_Keypad5": Class_GK41Lite.GK41LP_US_Number = 35; break;
                case "RadioButton_Keypad6": Class_GK41Lite.GK41LP_US_Number = 36; break;

                case "RadioButton_Keypad1": Class_GK41Lite.GK41LP_US_Number = 37; break;
                case "RadioButton_Keypad2": Class_GK41Lite.GK41LP_US_Number = 38; break;
                case "RadioButton_Keypad3": Class_GK41Lite.GK41LP_US_Number = 39; break;

                case "RadioButton_Keypad0": Class_GK41Lite.GK41LP_US_Number = 40; break;
                case "RadioButton_KeypadComma": Class_GK41Lite.GK41LP_US_Number = 41; break;
                case "RadioButton_KeypadEnter": Class_GK41Lite.GK41LP_US_Number = 42; break;

                case "RadioButton_GraveAccentAndTilde": Class_GK41Lite.GK41LP_US_Number = 43; break;
                case "RadioButton_1": Class_GK41Lite.GK41LP_US_Number = 44; break;
                case "RadioButton_2": Class_GK41Lite.GK41LP_US_Number = 45; break;
                case "RadioButton_3": Class_GK41Lite.GK41LP_US_Number = 46; break;
                case "RadioButton_4": Class_GK41Lite.GK41LP_US_Number = 47; break;
                case "RadioButton_5": Class_GK41Lite.GK41LP_US_Number = 48; break;
                case "RadioButton_6": Class_GK41Lite.GK41LP_US_Number = 49; break;
                case "RadioButton_7": Class_GK41Lite.GK41LP_US_Number = 50; break;
                case "RadioButton_8": Class_GK41Lite.GK41LP_US_Number = 51; break;
                case "RadioButton_9": Class_GK41Lite.GK41LP_US_Number = 52; break;
                case "RadioButton_0": Class_GK41Lite.GK41LP_US_Number = 53; break;
                case "RadioButton_MinusAndUnderscore": Class_GK41Lite.GK41LP_US_Number = 54; break;
                case "RadioButton_EqualsAndPlus": Class_GK41Lite.GK41LP_US_Number = 55; break;
                case "RadioButton_Backspace": Class_GK41Lite.GK41LP_US_Number = 56; break;

                case "RadioButton_Tab": Class_GK41Lite.GK41LP_US_Number = 57; break;
                case "RadioButton_Q": Class_GK41Lite.GK41LP_US_Number = 58; break;
                case "RadioButton_W": Class_GK41Lite.GK41LP_US_Number = 59; break;
                case "RadioButton_E": Class_GK41Lite.GK41LP_US_Number = 60; break;
                case "RadioButton_R": Class_GK41Lite.GK41LP_US_Number = 61; break;
                case "RadioButton_T": Class_GK41Lite.GK41LP_US_Number = 62; break;
                case "RadioButton_Y": Class_GK41Lite.GK41LP_US_Number = 63; break;
                case "RadioButton_U": Class_GK41Lite.GK41LP_US_Number = 64; break;
                case "RadioButton_I": Class_GK41Lite.GK41LP_US_Number = 65; break;
                case "RadioButton_O": Class_GK41Lite.GK41LP_US_Number = 66; break;
                case "RadioButton_P": Class_GK41Lite.GK41LP_US_Number = 67; break;
                case "RadioButton_BracketLeft": Class_GK41Lite.GK41LP_US_Number = 68; break;
                case "RadioButton_BracketRight": Class_GK41Lite.GK41LP_US_Number = 69; break;
                case "RadioButton_Backslash": Class_GK41Lite.GK41LP_US_Number = 70; break;

                case "RadioButton_CapsLock": Class_GK41Lite.GK41LP_US_Number = 71; break;
                case "RadioButton_A": Class_GK41Lite.GK41LP_US_Number = 72; break;
                case "RadioButton_S": Class_GK41Lite.GK41LP_US_Number = 73; break;
                case "RadioButton_D": Class_GK41Lite.GK41LP_US_Number = 74; break;
                case "RadioButton_F": Class_GK41Lite.GK41LP_US_Number = 75; break;
                case "RadioButton_G": Class_GK41Lite.GK41LP_US_Number = 76; break;
                case "RadioButton_H": Class_GK41Lite.GK41LP_US_Number = 77; break;
                case "RadioButton_J": Class_GK41Lite.GK41LP_US_Number = 78; break;
                case "RadioButton_K": Class_GK41Lite.GK41LP_US_Number = 79; break;
                case "RadioButton_L": Class_GK41Lite.GK41LP_US_Number = 80; break;
                case "RadioButton_SemicolonAndColon": Class_GK41Lite.GK41LP_US_Number = 81; break;
                case "RadioButton_ApostropheAndDoubleQuote": Class_GK41Lite.GK41LP_US_Number = 82; break;
                case "RadioButton_Enter": Class_GK41Lite.GK41LP_US_Number = 83; break;

                case "RadioButton_LeftShift": Class_GK41Lite.GK41LP_US_Number = 84; break;
                case "RadioButton_Z": Class_GK41Lite.GK41LP_US_Number = 85; break;
                case "RadioButton_X": Class_GK41Lite.GK41LP_US_Number = 86; break;
                case "RadioButton_C": Class_GK41Lite.GK41LP_US_Number = 87; break;
                case "RadioButton_V": Class_GK41Lite.GK41LP_US_Number = 88; break;
                case "RadioButton_B": Class_GK41Lite.GK41LP_US_Number = 89; break;
                case "RadioButton_N": Class_GK41Lite.GK41LP_US_Number = 90; break;
                case "RadioButton_M": Class_GK41Lite.GK41LP_US_Number = 91; break;
                case "RadioButton_CommaAndLessThan": Class_GK41Lite.GK41LP_US_Number = 92; break;
                case "RadioButton_PeriodAndBiggerThan": Class_GK41Lite.GK41LP_US_Number = 93; break;
                case "RadioButton_SlashAndQuestionMark": Class_GK41Lite.GK41LP_US_Number = 94; break;
                case "RadioButton_RightShift": Class_GK41Lite.GK41LP_US_Number = 95; break;

                case "RadioButton_LeftCtrl": Class_GK41Lite.GK41LP_US_Number = 96; break;
                case "RadioButton_LeftGui": Class_GK41Lite.GK41LP_US_Number = 97; break;
                case "RadioButton_LeftAlt": Class_GK41Lite.GK41LP_US_Number = 98; break;
                case "RadioButton_Space": Class_GK41Lite.GK41LP_US_Number = 99; break;
                case "RadioButton_RightAlt": Class_GK41Lite.GK41LP_US_Number = 100; break;
                case "RadioButton_RightGui": Class_GK41Lite.GK41LP_US_Number = 101; break;
                case "RadioButton_RightCtrl": Class_GK41Lite.GK41LP_US_Number = 102; break;
                case "RadioButton_MM": Class_GK41Lite.GK41LP_US_Number = 103; break;

            }

            // Hover look: white fill at alpha 33 of 255, white outline of thickness 4 and full
            // opacity, replacing whatever colored or red fill the key had until MouseLeave
            // restores it.
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 4;
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 1;

        }

        /// <summary>
        /// Undoes the hover highlight on the key whose index MouseEnter or MouseDown last stored,
        /// not on sender, so it relies on enter and leave events arriving in pairs for the same
        /// key.
        /// </summary>
        private void GK41_MouseLeave(object sender, MouseEventArgs e)
        {
            // Redraws from stored R, G, B at 40 percent opacity, the same resting look
            // Set_GK41Lite_Customize_UI gives.
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb((byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 2], (byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 3], (byte)Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 4]));
            Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Opacity = 0.4;
            // A key marked colored in column 5 keeps the thickness-4 outline left by the hover and
            // gets the red marker fill; an unmarked key loses its outline and shows its stored
            // color, black when all channels are zero.
            if (Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number, 5] != 1)
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].StrokeThickness = 0;
            else
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number].Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));

        }

        /// <summary>
        /// Applies the palette's current color to the last clicked key. Unlike GK41_MouseDown it
        /// paints the shape with the actual palette color instead of the red marker, and it always
        /// sets column 5 to 1, even when the palette color is black.
        /// </summary>
        private void GK41_ChangePerKeyColor()
        {
            // 255 means no key is selected; any other value must be a valid index from 0 to 103,
            // since it indexes the shape list and the table directly.
            if (Class_GK41Lite.GK41LP_US_Number_Checked != 255)
            {
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(MainData.main_window.ColorPalette.GetCurrentRGB[0], MainData.main_window.ColorPalette.GetCurrentRGB[1], MainData.main_window.ColorPalette.GetCurrentRGB[2]));
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].StrokeThickness = 4;
                Class_GK41Lite.GK41_RadioButtonList_US[Class_GK41Lite.GK41LP_US_Number_Checked].Opacity = 0.4;
                // Writes the same columns as the coloring path of GK41_MouseDown, so a later
                // MouseLeave shows the red marker; Set_GK41Lite_Customize_UI does too, unless all
                // three channels are zero, in which case it resets column 5 and shows the key
                // black.
                Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 0] = 1;
                Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 2] = MainData.main_window.ColorPalette.GetCurrentRGB[0];
                Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 3] = MainData.main_window.ColorPalette.GetCurrentRGB[1];
                Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 4] = MainData.main_window.ColorPalette.GetCurrentRGB[2];
                Class_GK41Lite.GK41LP_US[Class_GK41Lite.GK41LP_US_Number_Checked, 5] = 1;
            }
        }
        /// <summary>
        /// True while the Customize per-key view is already set up; set by the Customize branch of
        /// SetStyleEffect and cleared by every other handled style.
        /// </summary>
        private bool bCustSel;

    }
}

/*
 * Draws a preview of the GK30 device and its lighting effects in this panel, and lets the user
 * pick a colour for each zone in Customize mode. The constructor adds the panel's shapes to the
 * shared lists on Multimedia.Device_GK30 and picks the background artwork from the saved device
 * colour. SetStyleEffect then shows one of three things: a plain styled fill, a storyboard
 * animation, or the per-zone customize layout. In Customize mode the mouse handlers move a hover
 * overlay and a checked zone, and they share the GK30 table with the paint methods: column 2 holds
 * a palette index and column 3 marks the checked zone. Zone 4 is drawn by two shapes, so it is
 * mirrored at index 6 of the LED list and the overlay list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_GK30 : UserControl
    {
        /// <summary>
        /// Style found by the last Off, NoAnimation or Breathing request; when the lookup fails it
        /// holds null and is not applied.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// True once Customize mode has loaded the saved per-zone colours. Every other style resets
        /// it, so the next switch to Customize reloads them from the GK30 table.
        /// </summary>
        private bool bCustSel = false;

        public UC_Panel_GK30()
        {
            // The named shapes used below exist only after InitializeComponent has loaded the
            // markup.
            InitializeComponent();

            // The shared lists are cleared before filling, so a rebuilt panel replaces the shapes
            // of an earlier one instead of adding to them. List position is the zone number used
            // by every handler below, and index 6 holds the second shape of zone 4.
            Multimedia.Device_GK30.GK30_LED.Clear();
            Multimedia.Device_GK30.GK30_LED.Add(User1);
            Multimedia.Device_GK30.GK30_LED.Add(User2);
            Multimedia.Device_GK30.GK30_LED.Add(User3);
            Multimedia.Device_GK30.GK30_LED.Add(User4);
            Multimedia.Device_GK30.GK30_LED.Add(User5);
            Multimedia.Device_GK30.GK30_LED.Add(User6);
            Multimedia.Device_GK30.GK30_LED.Add(User5_2);

            // Hover overlays use the same index layout: User7 to User12 are zones 0 to 5, and
            // User5_1 at index 6 is the partner of User11 for zone 4.
            Multimedia.Device_GK30.GK30_LED_Over.Clear();
            Multimedia.Device_GK30.GK30_LED_Over.Add(User7);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User8);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User9);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User10);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User11);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User12);
            Multimedia.Device_GK30.GK30_LED_Over.Add(User5_1);
            // Only six line shapes exist, one for each of zones 0 to 5, so code that walks all
            // seven LED entries must stop at index 5 for this list.
            Multimedia.Device_GK30.GK30_LED_Line.Clear();
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line1);
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line2);
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line3);
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line4);
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line5);
            Multimedia.Device_GK30.GK30_LED_Line.Add(User_line6);

            UserControl_ColorDotCBItem CBI_0 = new UserControl_ColorDotCBItem(0);
            UserControl_ColorDotCBItem CBI_1 = new UserControl_ColorDotCBItem(1);

            CBI_0.img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/B_dot.png"));
            CBI_1.img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/W_dot.png"));

            // The handler is attached before SelectedIndex is assigned below, so that assignment
            // also runs ComboBox_Color_SelectionChanged whenever it changes the index.
            MainData.main_window.ComboBox_GK30Dot.ComboBox_Color.SelectionChanged += ComboBox_Color_SelectionChanged;

            try
            {
                // For the saved device colour, "0", null or an empty string select the default
                // artwork and reset the combo box, and "1" selects the white artwork. Any other
                // value leaves GK30_ColorDot as it was, and a failed read falls back to 0.
                string STR_Value = MainData.GetRegKey("LED", "GK30 DEVICECOLOR");

                if (STR_Value == "0" || STR_Value == null || STR_Value == "")
                {
                    Multimedia.GK30_ColorDot = 0;
                    MainData.main_window.ComboBox_GK30Dot.ComboBox_Color.SelectedIndex = 0;
                }
                else if (STR_Value == "1")
                {
                    Multimedia.GK30_ColorDot = 1;                    
                }
            }
            catch (Exception)
            {
                Multimedia.GK30_ColorDot = 0;
            }

            // A value other than 0 or 1 matches no case and keeps the current backgrounds.
            switch (Multimedia.GK30_ColorDot)
            {
                case 0:
                    bg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_1.png"));
                    bg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_2.png"));
                    bg3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_1.png"));
                    bg4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_2.png"));
                    break;
                case 1:
                    bg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w.png"));
                    bg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w_top.png"));
                    bg3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w.png"));
                    bg4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w_top.png"));
                    break;
            }
        }

        /// <summary>
        /// A single slot holding the storyboard started by the last animated style, so the next
        /// call can stop it before starting another.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread blocks after the shapes are tagged "Stop".
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Switches the preview to a style. Any running storyboard is stopped and the static shapes
        /// are reset to visible with a "Stop" tag; then the branch for the style decides which
        /// layer is shown. In_ColorValue must hold at least three bytes, read as red, green and
        /// blue.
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

            // Pure black is drawn fully transparent instead of black: (0,0,0) gives alpha 0, while
            // (0,0,1) already gives alpha 255.
            byte Brightness = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Brightness = 0;
            }

            // The preview is reset to the static layer so that each branch only has to show what
            // it needs. The customize layout stays collapsed unless the Customize branch reopens
            // it.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            LED_Key.Visibility = Visibility.Visible;
            LED_Line.Visibility = Visibility.Visible;
            LayoutRoot_GK30.Visibility = Visibility.Collapsed;
            LayoutRoot.Visibility = Visibility.Visible;

            // Both shapes stay tagged "Stop" unless the static branch finds a style and switches
            // them to "Start".
            LED_Key.Tag = "Stop";
            LED_Line.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // Resources are looked up by name. Static styles use "Animation_" plus the style name,
            // such as "Animation_Breathing", and storyboards use "Animations_" plus the name, such
            // as "Animations_Dimming".
            string SearchStr = "Animation";

            switch(style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                    bCustSel = false;

                    // TryFindResource returns null for a missing key. In that case the brushes
                    // below are still set, but the style and the "Start" tags are not.
                    StyleResource = this.TryFindResource(SearchStr + "_" + style.ToString()) as Style;
                    LED_Key.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_Line.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        LED_Key.Style = StyleResource;
                        LED_Line.Style = StyleResource;

                        LED_Key.Tag = "Start";
                        LED_Line.Tag = "Start";
                    }
                    break;

                // Works like the default branch, except that the colour is also copied to the
                // reactive shapes the storyboard shows.
                case EnumStyle.Dimming:
                    bCustSel = false;

                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;

                    LED_Key.Visibility = Visibility.Hidden;
                    LED_Line.Visibility = Visibility.Hidden;

                    LED_Key_Reactive.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED_Line_Reactive.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // A missing storyboard leaves the slot null, so nothing starts and the next
                    // call has nothing to stop.
                    Array_Storyboard[0] = this.TryFindResource(SearchStr + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Customize replaces the whole preview with the per-zone layout, and the
                // storyboard stopped above stays stopped.
                case EnumStyle.Customize:
                    LayoutRoot.Visibility = Visibility.Collapsed;
                    LayoutRoot_GK30.Visibility = Visibility.Visible;

                    // Saved colours are reloaded only on the first Customize request after another
                    // style, so repeated Customize calls keep what the user has painted since.
                    if (bCustSel == false)
                    {
                        bCustSel = true;
                        GK30_LoadCustomizeData();
                    }

                    // Unless the main window's bGK30_CustApply flag is set, the currently selected
                    // palette colour is painted on the checked zone again.
                    if (MainData.main_window.bGK30_CustApply == false)
                    {
                        GK30_ChangePerKeyColor();
                    }
                    break;

                // Any other animated style shows the animation layer and starts its named
                // storyboard, with no colour applied here.
                default:
                    bCustSel = false;

                    Animation1.Visibility = Visibility.Visible;
                    Animation2.Visibility = Visibility.Visible;

                    LED_Key.Visibility = Visibility.Hidden;
                    LED_Line.Visibility = Visibility.Hidden;

                    Array_Storyboard[0] = this.TryFindResource(SearchStr + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }

        /// <summary>
        /// Paints the zone in GK30_Number_Checked with the palette colour and marks it in the GK30
        /// table: column 0 is set to 1, column 2 to the palette index and column 3 to the checked
        /// marker. For zone 4 it also fills the second shape at index 6.
        /// </summary>
        private void GK30_ChangePerKeyColor()
        {
            byte R = 0;
            byte G = 0;
            byte B = 0;

            // Maps the palette index to a colour: 0 red, 1 yellow, 2 green, 3 cyan, 4 blue, 5
            // magenta, 6 white. Any other value falls to the default and gives red. The byte cast
            // wraps, so -1 becomes 255 and also gives red.
            switch ((byte)MainData.main_window.ColorPalette2.GridViewSelectIndex)
            {
                case 0: default: R = 255; G = 0; B = 0; break;
                case 1: R = 255; G = 255; B = 0; break;
                case 2: R = 0; G = 255; B = 0; break;
                case 3: R = 0; G = 255; B = 255; break;
                case 4: R = 0; G = 0; B = 255; break;
                case 5: R = 255; G = 0; B = 255; break;
                case 6: R = 255; G = 255; B = 255; break;
            }

            // The shape at index 6 is dimmed like the main shape, but it keeps its stroke only
            // when the table marks entry 6 as checked.
            if (Multimedia.Device_GK30.GK30_Number_Checked == 4)
            {
                Multimedia.Device_GK30.GK30_LED[6].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                Multimedia.Device_GK30.GK30_LED[6].Opacity = 0.4;
                if (Multimedia.Device_GK30.GK30[6, 3] != 1)
                {
                    Multimedia.Device_GK30.GK30_LED[6].StrokeThickness = 0;
                }
            }

            Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
            Multimedia.Device_GK30.GK30_LED_Line[Multimedia.Device_GK30.GK30_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));

            // A 4-pixel stroke at 0.4 opacity marks the checked zone; unchecked zones get stroke 0
            // in GK30_LoadCustomizeData.
            Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].StrokeThickness = 4;
            Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].Opacity = 0.4;

            Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 0] = 1;
            Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 2] = (byte)MainData.main_window.ColorPalette2.GridViewSelectIndex;
            Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 3] = 1;
        }

        /// <summary>
        /// Rebuilds all seven LED shapes from the palette indices saved in column 2 of the GK30
        /// table, using the same colour mapping as GK30_ChangePerKeyColor.
        /// </summary>
        private void GK30_LoadCustomizeData()
        {
            byte R = 0;
            byte G = 0;
            byte B = 0;

            for (int i=0;i<7;i++)
            {
                switch (Multimedia.Device_GK30.GK30[i, 2])
                {
                    case 0: default: R = 255; G = 0; B = 0; break;
                    case 1: R = 255; G = 255; B = 0; break;
                    case 2: R = 0; G = 255; B = 0; break;
                    case 3: R = 0; G = 255; B = 255; break;
                    case 4: R = 0; G = 0; B = 255; break;
                    case 5: R = 255; G = 0; B = 255; break;
                    case 6: R = 255; G = 255; B = 255; break;
                }

                Multimedia.Device_GK30.GK30_LED[i].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                
                // GK30_LED_Line has only six entries, so entry 6, the second shape of zone 4, has
                // no line to colour.
                if (i<6)
                    Multimedia.Device_GK30.GK30_LED_Line[i].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                
                Multimedia.Device_GK30.GK30_LED[i].Opacity = 0.4;
                // Entries marked as checked keep whatever stroke they have; all others lose
                // theirs.
                if (Multimedia.Device_GK30.GK30[i, 3] != 1)
                {
                    Multimedia.Device_GK30.GK30_LED[i].StrokeThickness = 0;
                }
            }
        }

        /// <summary>
        /// Makes the clicked shape the checked zone. It hides the old zone's overlay, clears the
        /// checked marker for zones 0 to 5, then paints the new zone with the palette colour and
        /// marks it. Only a left-button press does anything.
        /// </summary>
        private void GK30_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                int GK30DebugVal = 0;
                string STRname = (sender as System.Windows.Shapes.Path).Name;
                // Finds the zone of the clicked shape. User11 and User5_1 are both zone 4, and a
                // name not listed leaves the value at 0.
                switch (STRname)
                {
                    case "User7": GK30DebugVal = 0; break;
                    case "User8": GK30DebugVal = 1; break;
                    case "User9": GK30DebugVal = 2; break;
                    case "User10": GK30DebugVal = 3; break;
                    case "User11":
                    case "User5_1":
                        GK30DebugVal = 4; break;
                    case "User12": GK30DebugVal = 5; break;
                }

                // Clicking the zone that is already checked does nothing, so its colour is not
                // repainted.
                if (Multimedia.Device_GK30.GK30[GK30DebugVal, 3] == 1)
                {
                    return;
                }

                // The previous checked zone's overlay is hidden with fill alpha 0, stroke 0 and
                // opacity 0; for zone 4, its partner at index 6 is hidden too.
                if (Multimedia.Device_GK30.GK30_Number_Checked == 4)
                {
                    Multimedia.Device_GK30.GK30_LED_Over[6].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].StrokeThickness = 0;
                    Multimedia.Device_GK30.GK30_LED_Over[6].Opacity = 0;
                }

                Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number_Checked].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number_Checked].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number_Checked].StrokeThickness = 0;
                Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number_Checked].Opacity = 0;

                STRname = (sender as System.Windows.Shapes.Path).Name;
                // Uses the same mapping as above, but here a name not listed keeps the previous
                // checked zone.
                switch (STRname)
                {
                    case "User7": Multimedia.Device_GK30.GK30_Number_Checked = 0; break;
                    case "User8": Multimedia.Device_GK30.GK30_Number_Checked = 1; break;
                    case "User9": Multimedia.Device_GK30.GK30_Number_Checked = 2; break;
                    case "User10": Multimedia.Device_GK30.GK30_Number_Checked = 3; break;
                    case "User11":
                    case "User5_1":
                        Multimedia.Device_GK30.GK30_Number_Checked = 4; break;
                    case "User12": Multimedia.Device_GK30.GK30_Number_Checked = 5; break;
                }

                // Only zones 0 to 5 are cleared; column 3 of entry 6 is not touched here.
                for (int i = 0; i < 6; i++)
                {
                    Multimedia.Device_GK30.GK30[i, 3] = 0;
                }

                byte R = 0;
                byte G = 0;
                byte B = 0;

                switch ((byte)MainData.main_window.ColorPalette2.GridViewSelectIndex)
                {
                    case 0: default: R = 255; G = 0; B = 0; break;
                    case 1: R = 255; G = 255; B = 0; break;
                    case 2: R = 0; G = 255; B = 0; break;
                    case 3: R = 0; G = 255; B = 255; break;
                    case 4: R = 0; G = 0; B = 255; break;
                    case 5: R = 255; G = 0; B = 255; break;
                    case 6: R = 255; G = 255; B = 255; break;
                }

                // Zone 4 also paints its second shape and stores the palette index in entry 6, so
                // GK30_LoadCustomizeData rebuilds both halves with the same colour.
                if (Multimedia.Device_GK30.GK30_Number_Checked == 4)
                {
                    Multimedia.Device_GK30.GK30_LED[6].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                    Multimedia.Device_GK30.GK30_LED[6].StrokeThickness = 4;
                    Multimedia.Device_GK30.GK30_LED[6].Opacity = 0.4;
                    Multimedia.Device_GK30.GK30[6, 2] = (byte)MainData.main_window.ColorPalette2.GridViewSelectIndex;
                }

                Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));
                Multimedia.Device_GK30.GK30_LED_Line[Multimedia.Device_GK30.GK30_Number_Checked].Fill = new SolidColorBrush(Color.FromRgb(R, G, B));

                Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].StrokeThickness = 4;
                Multimedia.Device_GK30.GK30_LED[Multimedia.Device_GK30.GK30_Number_Checked].Opacity = 0.4;

                // Makes the same table writes as GK30_ChangePerKeyColor. Setting column 3 to 1 is
                // what makes the next click on this zone return early, and what stops
                // GK30_MouseLeave from hiding its overlay.
                Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 0] = 1;
                Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 2] = (byte)MainData.main_window.ColorPalette2.GridViewSelectIndex;
                Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number_Checked, 3] = 1;
            }
        }

        /// <summary>
        /// Records the hovered zone in GK30_Number and shows its overlay as a translucent white
        /// fill (alpha 33 of 255) with a 4-pixel white stroke. Zone 4 lights both of its overlay
        /// shapes, and a name not listed keeps the last hovered zone.
        /// </summary>
        private void GK30_MouseEnter(object sender, MouseEventArgs e)
        {
            string STRname = (sender as System.Windows.Shapes.Path).Name;
            switch (STRname)
            {
                case "User7": Multimedia.Device_GK30.GK30_Number = 0; break;
                case "User8": Multimedia.Device_GK30.GK30_Number = 1; break;
                case "User9": Multimedia.Device_GK30.GK30_Number = 2; break;
                case "User10": Multimedia.Device_GK30.GK30_Number = 3; break;
                case "User11":
                case "User5_1":
                    Multimedia.Device_GK30.GK30_Number = 4; break;
                case "User12": Multimedia.Device_GK30.GK30_Number = 5; break;
            }

            if (Multimedia.Device_GK30.GK30_Number == 4)
            {
                Multimedia.Device_GK30.GK30_LED_Over[6].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
                Multimedia.Device_GK30.GK30_LED_Over[6].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Multimedia.Device_GK30.GK30_LED_Over[6].StrokeThickness = 4;
                Multimedia.Device_GK30.GK30_LED_Over[6].Opacity = 1;
            }

            Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Fill = new SolidColorBrush(Color.FromArgb(33, 255, 255, 255));
            Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].StrokeThickness = 4;
            Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Opacity = 1;
        }

        /// <summary>
        /// Hides the overlay of the zone recorded by the last GK30_MouseEnter instead of reading
        /// the sender. The overlay of the checked zone stays lit as the selection mark.
        /// </summary>
        private void GK30_MouseLeave(object sender, MouseEventArgs e)
        {
            // For zone 4, both overlay shapes are hidden together, and only when zone 4 is not
            // checked.
            if (Multimedia.Device_GK30.GK30_Number == 4)
            {
                if (Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number, 3] != 1)
                {
                    Multimedia.Device_GK30.GK30_LED_Over[6].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].StrokeThickness = 0;
                    Multimedia.Device_GK30.GK30_LED_Over[6].Opacity = 0;

                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].StrokeThickness = 0;
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Opacity = 0;
                }
            }
            else
            {
                // Leaving another zone also hides the overlay at index 6 unless zone 4 is checked,
                // so a half of zone 4 does not stay lit by itself.
                if (Multimedia.Device_GK30.GK30[4, 3] != 1)
                {
                    Multimedia.Device_GK30.GK30_LED_Over[6].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[6].StrokeThickness = 0;
                    Multimedia.Device_GK30.GK30_LED_Over[6].Opacity = 0;
                }
                if (Multimedia.Device_GK30.GK30[Multimedia.Device_GK30.GK30_Number, 3] != 1)
                {
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].StrokeThickness = 0;
                    Multimedia.Device_GK30.GK30_LED_Over[Multimedia.Device_GK30.GK30_Number].Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Stores the combo box index as GK30_ColorDot and swaps the background artwork: 0 uses
        /// GK30_1 and GK30_2, and 1 uses the white GK30_w and GK30_w_top set. Any other index, such
        /// as -1 when nothing is selected, is stored but changes no image.
        /// </summary>
        private void ComboBox_Color_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Multimedia.GK30_ColorDot = MainData.main_window.ComboBox_GK30Dot.ComboBox_Color.SelectedIndex;
            switch (Multimedia.GK30_ColorDot)
            {
                case 0:
                    bg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_1.png"));
                    bg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_2.png"));
                    bg3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_1.png"));
                    bg4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_2.png"));
                    break;
                case 1:
                    bg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w.png"));
                    bg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w_top.png"));
                    bg3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w.png"));
                    bg4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK30_w_top.png"));
                    break;
            }
        }

    }
}

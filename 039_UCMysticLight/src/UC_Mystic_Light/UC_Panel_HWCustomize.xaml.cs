/*
 * Lets the user pick a frame colour, a text colour and one of three fonts for a hardware-monitor
 * LCD layout, previews them, and on OK writes recoloured PNG images for that layout to folders
 * under MainData.Panel_OLED3.BasePath. SetPara stores the colours, orientation and font index, but
 * only the Loaded handler and ColorChangeCallBack paint the swatches and previews, so values set
 * before loading show once the control loads. The shared ColorPalette reports each change through
 * ColorChangeCallBack, which sends it to the frame or font colour depending on which radio button
 * last set iSelect. Button_OK_Click copies the choices to MainData.Panel_OLED3, tints the bundled
 * background, title, unit and digit images, renders the CPU, VGA and memory names with
 * StatusImgTrans, and saves each image in four rotations. The bInit and IsTextChangeEvent flags
 * stop handlers from acting during construction and during programmatic text updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_HWCustomize.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_HWCustomize : UserControl
    {
        /// <summary>
        /// Which colour the palette edits: 0 for the frame (set by RdbFrameColor_Checked) and 1 for
        /// the font (set by RdbFontColor_Checked). ColorChangeCallBack ignores any other value.
        /// </summary>
        private int iSelect;
        /// <summary>
        /// Orientation code stored by SetPara. There, values 1 and 3 show the horizontal frame
        /// bordH, and any other value shows the vertical bordV.
        /// </summary>
        private int Direction = 1;
        /// <summary>
        /// Frame colour channels. They are kept as ints but cast to byte for WPF brushes and passed
        /// to System.Drawing.Color.FromArgb, which throws for values outside 0 to 255, so SetPara
        /// callers must stay in that range.
        /// </summary>
        private int FrameColorR;
        private int FrameColorG;
        private int FrameColorB;

        /// <summary>
        /// Text colour channels. They are used for the preview text, the tinted glyph images and
        /// the rendered status images written on OK.
        /// </summary>
        private int FontColorR;
        private int FontColorG;
        private int FontColorB;

        /// <summary>
        /// Stays false until the end of the constructor, so the radio and combo handlers do nothing
        /// while InitializeComponent and the constructor set initial values. For example, setting
        /// cmbFontFamily.SelectedIndex to 1 in the constructor never reaches ChangeFontFamily.
        /// </summary>
        private bool bInit;

        /// <summary>
        /// Each list holds 42 pack URIs for one font, in a fixed layout that Button_OK_Click relies
        /// on: indices 0 to 26 are the 27 titles, 27 to 30 the four unit images, 31 to 40 the
        /// digits 0 to 9, and 41 the decimal point.
        /// </summary>
        private List<string> listResourceFont0 = new List<string>();
        private List<string> listResourceFont1 = new List<string>();
        private List<string> listResourceFont2 = new List<string>();

        /// <summary>
        /// Spinning loading indicator. It is built in the constructor, started at the top of
        /// Button_OK_Click and stopped at its end.
        /// </summary>
        private Storyboard story = new Storyboard();

        public UC_Panel_HWCustomize()
        {
            InitializeComponent();

            // The palette gets an array of four null entries and red as its starting colour.
            // Focusing block 0 and hiding the rainbow option leave a single plain colour picker.
            byte[][] data = new byte[4][];
            ColorPalette.InitBlockColor(data, new byte[3] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            // From here on, every palette change calls ColorChangeCallBack, which writes into the
            // frame or font fields.
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;

            // The three labels are the combo entries, each showing the same resource string in its
            // own font. Their order (0 DINPro, 1 ONE_CND_Fonts, 2 Square721 BT) is the same index
            // mapping that ChangeFontFamily and StatusImgTrans use.
            Label label_0 = new Label();
            label_0.Content = TryFindResource("MLOLED3StringMEG") as string;
            label_0.FontSize = 28;
            label_0.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");

            Label label_1 = new Label();
            label_1.Content = TryFindResource("MLOLED3StringMEG") as string;
            label_1.FontSize = 28;
            label_1.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");

            Label label_2 = new Label();
            label_2.Content = TryFindResource("MLOLED3StringMEG") as string;
            label_2.FontSize = 28;
            label_2.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");

            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(label_0);
            cmbFontFamily.Items.Add(label_1);
            cmbFontFamily.Items.Add(label_2);

            // Index 1 is the default font until SetPara passes another one. Because bInit is still
            // false, the selection-changed handler returns early here.
            cmbFontFamily.SelectedIndex = 1;

            listResourceFont0.Clear();
            // Titles are numbered from 01 with two digits, so i = 7 gives "HW
            // monitor_title_07.png". These entries take list positions 0 to 26.
            for (int i = 1; i <= 27; i++)
            {
                listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/HW monitor_title_" + i.ToString("D2") + ".png");
            }

            // The four unit images are added in the order 01, 04, 05, 03. Button_OK_Click maps
            // positions 27 to 30 to the C, RPM, LM and V folders in that order, so reordering
            // these lines changes where each unit image is written.
            listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/HW monitor_unit_01.png");
            listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/HW monitor_unit_04.png");
            listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/HW monitor_unit_05.png");
            listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/HW monitor_unit_03.png");

            // Digits have no padding ("S_HW monitor_3.png") and take positions 31 to 40, with the
            // point image at 41.
            for (int i = 0; i <= 9; i++)
            {
                listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/S_HW monitor_" + i.ToString() + ".png");
            }

            listResourceFont0.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font0/S_HW monitor_point.png");

            // The Font1 and Font2 lists repeat the same 42-entry layout from their own folders.
            // All three lists must keep the same order and length for the index ranges in
            // Button_OK_Click to hold.
            listResourceFont1.Clear();
            for (int i = 1; i <= 27; i++)
            {
                listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/HW monitor_title_" + i.ToString("D2") + ".png");
            }

            listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/HW monitor_unit_01.png");
            listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/HW monitor_unit_04.png");
            listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/HW monitor_unit_05.png");
            listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/HW monitor_unit_03.png");

            for (int i = 0; i <= 9; i++)
            {
                listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/S_HW monitor_" + i.ToString() + ".png");
            }

            listResourceFont1.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font1/S_HW monitor_point.png");

            listResourceFont2.Clear();
            for (int i = 1; i <= 27; i++)
            {
                listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/HW monitor_title_" + i.ToString("D2") + ".png");
            }

            listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/HW monitor_unit_01.png");
            listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/HW monitor_unit_04.png");
            listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/HW monitor_unit_05.png");
            listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/HW monitor_unit_03.png");

            for (int i = 0; i <= 9; i++)
            {
                listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/S_HW monitor_" + i.ToString() + ".png");
            }

            listResourceFont2.Add("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/Font2/S_HW monitor_point.png");

            // Turning 0 to 3600 degrees in 20 seconds is ten turns, or 180 degrees per second,
            // repeated forever. The animation targets the Angle of the RotateTransform assigned
            // just below, so LCD_Loading must keep that transform for the property path to
            // resolve.
            DoubleAnimation da = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(da, LCD_Loading);
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));
            da.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(da);

            // Set last so the handlers start acting only after every initial value above is in
            // place.
            this.bInit = true;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded clears any loading overlay left showing and asks the main window to hide its
            // mask.
            Canvas_Loading.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            // While IsTextChangeEvent is set, ColorChangeCallBack does not copy palette values. So
            // if filling these text boxes makes the palette raise its callback, the colour fields
            // are left as they are.
            this.IsTextChangeEvent = true;
            this.ColorPalette.Text_ColorR.Text = this.FrameColorR.ToString();
            this.ColorPalette.Text_ColorG.Text = this.FrameColorG.ToString();
            this.ColorPalette.Text_ColorB.Text = this.FrameColorB.ToString();
            this.IsTextChangeEvent = false;

            // The swatches and previews are painted from the fields only here and in
            // ColorChangeCallBack, so values passed to SetPara appear once the control loads.
            this.FrameColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)this.FrameColorR, (byte)this.FrameColorG, (byte)this.FrameColorB));
            this.bordH.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)this.FrameColorR, (byte)this.FrameColorG, (byte)this.FrameColorB));
            this.bordV.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)this.FrameColorR, (byte)this.FrameColorG, (byte)this.FrameColorB));

            this.FontColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)this.FontColorR, (byte)this.FontColorG, (byte)this.FontColorB));
            this.tbxPreText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)this.FontColorR, (byte)this.FontColorG, (byte)this.FontColorB));

            // Applies the font for the current combo index, because the selection change made in
            // the constructor was skipped while bInit was false.
            ChangeFontFamily();

            // The labels were created in code, so their foreground is taken from the theme
            // resource here. A missing resource leaves a null brush.
            for (int i = 0; i < this.cmbFontFamily.Items.Count; i++)
            {
                (this.cmbFontFamily.Items[i] as Label).Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
            }
        }

        /// <summary>
        /// Stores the saved settings: direct picks the preview frame orientation, the six ints are
        /// the RGB channels for frame and text, and _select is the font index (0 to 2). It does not
        /// paint the colour swatches; the Loaded handler does that.
        /// </summary>
        public void SetPara(int direct, int _FrameColorR, int _FrameColorG, int _FrameColorB, int _FontColorR, int _FontColorG, int _FontColorB, int _select)
        {
            this.Direction = direct;

            this.FrameColorR = _FrameColorR;
            this.FrameColorG = _FrameColorG;
            this.FrameColorB = _FrameColorB;

            this.FontColorR = _FontColorR;
            this.FontColorG = _FontColorG;
            this.FontColorB = _FontColorB;

            // Clearing and then setting IsChecked forces the Checked event even when the frame
            // button is already checked. This resets iSelect to 0, so the palette edits the frame
            // colour.
            this.rdbFrameColor.IsChecked = false;
            this.rdbFrameColor.IsChecked = true;
            // Changing the index raises the combo's selection handler, which calls
            // ChangeFontFamily once bInit is true.
            this.cmbFontFamily.SelectedIndex = _select;

            // Example: direct 1 or 3 shows bordH; 0, 2 or any other value shows bordV.
            if ((direct == 1) || (direct == 3))
            {
                this.bordH.Visibility = Visibility.Visible;
                this.bordV.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.bordH.Visibility = Visibility.Collapsed;
                this.bordV.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Selecting the frame button sends later palette changes to the frame colour and outlines
        /// its swatch in white.
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.iSelect = 0;
            this.FrameColor.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        }
        /// <summary>
        /// Unchecking only clears the outline. iSelect is left for the font button's Checked
        /// handler to change.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FrameColor.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Hovering outlines the frame swatch in white. Leaving clears the outline whether or not
        /// the button is checked.
        /// </summary>
        private void RdbFrameColor_MouseEnter(object sender, MouseEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FrameColor.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        }
        private void RdbFrameColor_MouseLeave(object sender, MouseEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FrameColor.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Selecting the text button sends later palette changes to the font colour and outlines
        /// its swatch.
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.iSelect = 1;
            this.FontColor.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        }
        private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FontColor.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Same hover outline as the frame button, applied to the text swatch.
        /// </summary>
        private void RdbFontColor_MouseEnter(object sender, MouseEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FontColor.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        }
        private void RdbFontColor_MouseLeave(object sender, MouseEventArgs e)
        {
            if (false == this.bInit)
                return;

            this.FontColor.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Registered as the palette's SetColorCallback. It reads GetCurrentRGB, stores the values
        /// in the frame or font fields chosen by iSelect, and repaints the matching swatch and
        /// preview. It always returns null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Skipped while Loaded writes the palette text boxes, so those writes cannot change
            // the fields.
            if (this.IsTextChangeEvent == false)
            {
                switch (this.iSelect)
                {
                    case 0:
                        // The frame colour feeds the swatch and both preview borders, of which
                        // SetPara makes only one visible.
                        this.FrameColorR = this.ColorPalette.GetCurrentRGB[0];
                        this.FrameColorG = this.ColorPalette.GetCurrentRGB[1];
                        this.FrameColorB = this.ColorPalette.GetCurrentRGB[2];

                        this.FrameColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                        this.bordH.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                        this.bordV.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                        break;
                    case 1:
                        // The font colour feeds its swatch and the preview text.
                        this.FontColorR = this.ColorPalette.GetCurrentRGB[0];
                        this.FontColorG = this.ColorPalette.GetCurrentRGB[1];
                        this.FontColorB = this.ColorPalette.GetCurrentRGB[2];

                        this.FontColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                        this.tbxPreText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, this.ColorPalette.GetCurrentRGB[0], this.ColorPalette.GetCurrentRGB[1], this.ColorPalette.GetCurrentRGB[2]));
                        break;
                }
            }

            return null;
        }

        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (false == this.bInit)
                return;

            ChangeFontFamily();
        }

        /// <summary>
        /// Sets the font on both the combo and the preview text from SelectedIndex: 1 is
        /// ONE_CND_Fonts, 2 is Square721 BT, and any other value, including 0 and -1 for no
        /// selection, is DINPro.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (this.cmbFontFamily.SelectedIndex)
            {
                default:
                    this.cmbFontFamily.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                    this.tbxPreText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#DINPro");
                    break;
                case 1:
                    this.cmbFontFamily.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    this.tbxPreText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    this.cmbFontFamily.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                    this.tbxPreText.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Mystic Light;Component/OLED3/Font/"), "./#Square721 BT");
                    break;
            }
        }

        /// <summary>
        /// Closes with false. The OK path passes true, and only after writing all of its files.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.Close_HWCustomize(false);
        }

        /// <summary>
        /// Saves the customisation in sequence within this handler. It records the choices, writes
        /// the two tinted backgrounds, writes the 42 glyph images of the chosen font in four
        /// rotations each, writes the three status images, and then closes.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The overlay is shown here on the UI thread, before any file is written.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // The chosen colours and font index are copied to the CurrentHW properties of
            // MainData.Panel_OLED3 before any image is written.
            MainData.Panel_OLED3.CurrentHWFrameColorR = this.FrameColorR;
            MainData.Panel_OLED3.CurrentHWFrameColorG = this.FrameColorG;
            MainData.Panel_OLED3.CurrentHWFrameColorB = this.FrameColorB;
            MainData.Panel_OLED3.CurrentHWFontColorR = this.FontColorR;
            MainData.Panel_OLED3.CurrentHWFontColorG = this.FontColorG;
            MainData.Panel_OLED3.CurrentHWFontColorB = this.FontColorB;
            MainData.Panel_OLED3.CurrentHWFontType = this.cmbFontFamily.SelectedIndex;

            // In the v1 template, each fully transparent pixel (alpha 0) becomes the opaque frame
            // colour and all other pixels stay as they are. The result is saved as M0-S0-V-R6.png
            // in the background folder, which must already exist because nothing here creates it.
            Bitmap bmp = null;
            bmp = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v1.png", UriKind.Absolute)));
            if (bmp != null)
            {
                for (int i = 0; i < bmp.Size.Width; i++)
                {
                    for (int j = 0; j < bmp.Size.Height; j++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(i, j);
                        if (c.A == 0)
                        {
                            bmp.SetPixel(i, j, System.Drawing.Color.FromArgb(255, this.FrameColorR, this.FrameColorG, this.FrameColorB));
                        }
                    }
                }
                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "background" + "\\" + "M0-S0-V-R6.png", bmp.RawFormat);
                bmp.Dispose();
            }

            // The h1 template is tinted the same way and saved as R7.
            bmp = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h1.png", UriKind.Absolute)));
            if (bmp != null)
            {
                for (int i = 0; i < bmp.Size.Width; i++)
                {
                    for (int j = 0; j < bmp.Size.Height; j++)
                    {
                        System.Drawing.Color c = bmp.GetPixel(i, j);
                        if (c.A == 0)
                        {
                            bmp.SetPixel(i, j, System.Drawing.Color.FromArgb(255, this.FrameColorR, this.FrameColorG, this.FrameColorB));
                        }
                    }
                }
                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "background" + "\\" + "M0-S0-V-R7.png", bmp.RawFormat);
                bmp.Dispose();
            }

            // Font list per index: 0 uses Font0, 2 uses Font2, and 1 or any other value, -1
            // included, uses Font1. This differs from ChangeFontFamily, which falls back to
            // DINPro. The list is copied, so the loop works on its own list.
            List<string> ListResource = new List<string>();
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    ListResource = new List<string>(listResourceFont0);
                    break;
                default:
                    ListResource = new List<string>(listResourceFont1);
                    break;
                case 2:
                    ListResource = new List<string>(listResourceFont2);
                    break;
            }

            // Each glyph image keeps its shape: every pixel with any alpha becomes the font colour
            // at full opacity, and fully transparent pixels stay transparent, so soft edges become
            // hard. Each image is then saved four times into folders that must already exist.
            for (int i = 0; i < ListResource.Count; i++)
            {
                bmp = ImageSourceToBitmap(new BitmapImage(new Uri(ListResource[i], UriKind.Absolute)));
                if (bmp != null)
                {
                    for (int j = 0; j < bmp.Size.Width; j++)
                    {
                        for (int k = 0; k < bmp.Size.Height; k++)
                        {
                            System.Drawing.Color c = bmp.GetPixel(j, k);
                            if (c.A != 0)
                            {
                                bmp.SetPixel(j, k, System.Drawing.Color.FromArgb(255, this.FontColorR, this.FontColorG, this.FontColorB));
                            }
                        }
                    }

                    // Titles (positions 0 to 26) go to title\<i>\ with a code of i + 11 in two
                    // digits, so i = 0 gives R011 and i = 26 gives R037. The saves follow the
                    // rotation: R0 unrotated, R2 after 90 degrees clockwise, R1 after 180, R3
                    // after 270, so the digit after R is not the rotation count.
                    if (i < 27)
                    {
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "title" + "\\" + i.ToString() + "\\" + "M0-S1-O-R0" + (i + 11).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "title" + "\\" + i.ToString() + "\\" + "M0-S1-O-R2" + (i + 11).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "title" + "\\" + i.ToString() + "\\" + "M0-S1-O-R1" + (i + 11).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "title" + "\\" + i.ToString() + "\\" + "M0-S1-O-R3" + (i + 11).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.Dispose();
                    }
                    else if (i < 31)
                    {
                        // Positions 27 to 30 each have a fixed folder and code: 27 is C with 41,
                        // 28 is RPM with 44, 29 is LM with 45, and 30 is V with 43. Each is saved
                        // in the same R0, R2, R1, R3 rotation order.
                        switch (i)
                        {
                            case 27:
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "C" + "\\" + "M0-S1-O-R041" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "C" + "\\" + "M0-S1-O-R241" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "C" + "\\" + "M0-S1-O-R141" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "C" + "\\" + "M0-S1-O-R341" + ".png", bmp.RawFormat);
                                break;
                            case 28:
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "RPM" + "\\" + "M0-S1-O-R044" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "RPM" + "\\" + "M0-S1-O-R244" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "RPM" + "\\" + "M0-S1-O-R144" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "RPM" + "\\" + "M0-S1-O-R344" + ".png", bmp.RawFormat);
                                break;
                            case 29:
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "LM" + "\\" + "M0-S1-O-R045" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "LM" + "\\" + "M0-S1-O-R245" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "LM" + "\\" + "M0-S1-O-R145" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "LM" + "\\" + "M0-S1-O-R345" + ".png", bmp.RawFormat);
                                break;
                            case 30:
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "V" + "\\" + "M0-S1-O-R043" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "V" + "\\" + "M0-S1-O-R243" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "V" + "\\" + "M0-S1-O-R143" + ".png", bmp.RawFormat);
                                bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "unit" + "\\" + "V" + "\\" + "M0-S1-O-R343" + ".png", bmp.RawFormat);
                                break;
                        }
                        // Disposed after the switch, which covers each value from 27 to 30.
                        bmp.Dispose();
                    }
                    else
                    {
                        // Positions 31 to 41 go to number\<i - 31>\ with that value in two digits.
                        // For example, i = 31 (digit 0) gives number\0\M0-S1-O-R000.png, and i =
                        // 41, the point image, gives number\10\M0-S1-O-R010.png.
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "number" + "\\" + (i - 31).ToString() + "\\" + "M0-S1-O-R0" + (i - 31).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "number" + "\\" + (i - 31).ToString() + "\\" + "M0-S1-O-R2" + (i - 31).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "number" + "\\" + (i - 31).ToString() + "\\" + "M0-S1-O-R1" + (i - 31).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        bmp.Save(MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "number" + "\\" + (i - 31).ToString() + "\\" + "M0-S1-O-R3" + (i - 31).ToString("D2") + ".png", bmp.RawFormat);
                        bmp.Dispose();
                    }
                }
            }

            #region Status
            // The CPU image is written only when the registry holds a CPU name. The VGA and memory
            // images are always written, as a blank space when their value is empty.
            string status = "";
            if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
            {
                status = MainData.GetRegKey("LED", "App.CPU_Name");
                // The name is cut to start at the first "INTEL". The match is case-insensitive
                // through ToUpper, while Substring keeps the original case, so "abc Intel xyz"
                // becomes "Intel xyz". A name without it stays whole.
                int intelIndex = status.ToUpper().IndexOf("INTEL");
                if (intelIndex >= 0)
                    status = status.Substring(intelIndex);
                // The path is a file prefix, not a folder: StatusImgTrans appends "-0.png" and the
                // other suffixes, giving files such as HWMonitor\C_CPU-0.png.
                StatusImgTrans(status, MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "C_CPU");
            }
            StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "C_VGA");
            StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + "\\" + "LCD" + "\\" + "HWMonitor" + "\\" + "C_DDR");
            #endregion

            // Closed with true only after every file above is written. The loading indicator and
            // the mask are then removed.
            MainData.Panel_OLED3.Close_HWCustomize(true);

            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Copies a WPF BitmapSource into a new 32-bit ARGB System.Drawing.Bitmap, which the caller
        /// owns and must dispose. The cast throws for an ImageSource that is not a BitmapSource.
        /// </summary>
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource bitmapSource = (BitmapSource)imageSource;

            // The target format matches the BGRA byte order that CopyPixels writes, so the locked
            // pixel memory can take those bytes directly.
            Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Locking the whole bitmap provides Scan0 and Stride for the copy. The UnlockBits call
            // below must come before the bitmap is used.
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // CopyPixels with Int32Rect.Empty copies the whole source without converting its
            // format. The source must already be 4 bytes per pixel, since its bytes are taken as
            // straight-alpha BGRA exactly as stored. The buffer size is Height times Stride of the
            // target, which is 4 times the width per row.
            bitmapSource.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);

            bitmap.UnlockBits(data);

            return bitmap;
        }

        /// <summary>
        /// Renders status as a text image in the current font and font colour, and writes it in
        /// four rotations to filepath with the suffixes -0, -2, -1 and -3. Null or empty text
        /// becomes a single space, so there is still something to measure and draw.
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            if (string.IsNullOrEmpty(status))
                status = " ";

            // This 218 by 70 bitmap only supplies a Graphics object for measuring; the output
            // image is bitmap2.
            Bitmap bitmap = new Bitmap(218, 70);
            Bitmap bitmap2 = null;

            int iWidth = 0;

            Graphics g = Graphics.FromImage(bitmap);
            // GDI+ draws from a font file loaded into a private collection from a fixed folder
            // under the system drive root, while the WPF preview box gets the matching embedded
            // font. The index mapping matches ChangeFontFamily: DINPro for any value except 1 and
            // 2.
            System.Drawing.Text.PrivateFontCollection pf = new System.Drawing.Text.PrivateFontCollection();

            switch (this.cmbFontFamily.SelectedIndex)
            {
                default:
                    pf.AddFontFile(System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                    this.tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    break;
                case 1:
                    pf.AddFontFile(System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                    this.tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    pf.AddFontFile(System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                    this.tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    break;
            }

            this.tbxStatusText_Copy.Text = status;

            // Measured at size 55 with GenericTypographic and no width limit, so the result is the
            // width of the text on a single line.
            System.Drawing.SizeF strSize = g.MeasureString(this.tbxStatusText_Copy.Text, new System.Drawing.Font(pf.Families[0], 55), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            // The width is the measured width rounded, plus 200 pixels of room; for example, 311.6
            // becomes 312 + 200 = 512. The height, stored in iWidth, is the rounded measured
            // height. Convert.ToInt16 throws OverflowException above 32767.
            int iWidth2 = Convert.ToInt16(strSize.Width) + 200;
            iWidth = Convert.ToInt16(strSize.Height);

            // The height is capped at 85, and a zero or negative height also falls back to 85: a
            // measured 72.4 gives 72, and 90 gives 85.
            if (iWidth > 85)
                iWidth = 85;
            else if (iWidth <= 0)
                iWidth = 85;

            // A new Bitmap starts fully transparent, so only the drawn text gets alpha. The text
            // is centred both ways in the full rectangle.
            bitmap2 = new Bitmap(iWidth2, iWidth);
            System.Drawing.RectangleF rf = new System.Drawing.RectangleF(0, 0, bitmap2.Width, bitmap2.Height);
            Graphics g2 = Graphics.FromImage(bitmap2);

            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            System.Drawing.StringFormat sf = new System.Drawing.StringFormat() { Alignment = System.Drawing.StringAlignment.Center, LineAlignment = System.Drawing.StringAlignment.Center };
            // Drawn in black because the colour is replaced below; only the alpha of each pixel
            // matters.
            g2.DrawString(this.tbxStatusText_Copy.Text, new System.Drawing.Font(pf.Families[0], 55), System.Drawing.Brushes.Black, rf, sf);
            g2.Flush();

            int r = FontColorR;
            int g3 = FontColorG;
            int b = FontColorB;

            // Every pixel with any alpha takes the font colour but keeps its own alpha, so
            // anti-aliased edges stay soft. The glyph images in Button_OK_Click, by contrast,
            // become fully opaque.
            for (int i = 0; i < bitmap2.Size.Width; i++)
            {
                for (int j = 0; j < bitmap2.Size.Height; j++)
                {
                    System.Drawing.Color c = bitmap2.GetPixel(i, j);
                    if (c.A != 0)
                    {
                        bitmap2.SetPixel(i, j, System.Drawing.Color.FromArgb(c.A, r, g3, b));
                    }
                }
            }

            // The WPF preview box shows the same text in the same colour.
            tbxStatusText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g3, (byte)b));

            // Same order as the glyph images: -0 unrotated, -2 at 90 degrees clockwise, -1 at 180,
            // and -3 at 270.
            bitmap2.Save(filepath + "-0.png");
            bitmap2.RotateFlip(RotateFlipType.Rotate90FlipNone);
            bitmap2.Save(filepath + "-2.png");
            bitmap2.RotateFlip(RotateFlipType.Rotate90FlipNone);
            bitmap2.Save(filepath + "-1.png");
            bitmap2.RotateFlip(RotateFlipType.Rotate90FlipNone);
            bitmap2.Save(filepath + "-3.png");
            bitmap2.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// True only while Loaded writes the palette text boxes. ColorChangeCallBack checks it to
        /// leave the colour fields alone during those writes.
        /// </summary>
        private bool IsTextChangeEvent = false;
    }
}

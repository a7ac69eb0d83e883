/*
 * Lets the user pick a frame colour, a text colour and one of three bundled fonts for a
 * hardware-monitor screen, shows them in a live preview, and on OK writes recoloured image files
 * for that screen. SetPara seeds the stored colours, orientation and font index, and
 * UserControl_Loaded then pushes those values into the palette text boxes and the preview. The
 * palette's callback writes into either the frame or the font fields, depending on iSelect, which
 * the two radio buttons set. Button_OK_Click copies the stored values to whichever main window
 * exists, recolours the background and glyph images by their alpha, saves them to fixed paths and
 * asks that window to close the panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Threading.Tasks;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Brushes = System.Windows.Media.Brushes;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace UC_Dynamic
{
    public partial class UC_Panel_HWCustomize : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Which colour the palette edits: 0 means the frame colour and 1 means the font colour.
        /// Only the radio Checked handlers change it, and ColorChangeCallBack reads it.
        /// </summary>
        int iSelect = 0;
        /// <summary>
        /// Current frame colour channels, kept as ints in 0..255 and cast to byte wherever a brush
        /// or pixel is built. They are filled by SetPara and by the palette callback.
        /// </summary>
        int FrameColorR, FrameColorG, FrameColorB;
        /// <summary>
        /// Current font colour channels, with the same range and sources as the frame colour
        /// fields.
        /// </summary>
        int FontColorR, FontColorG, FontColorB;
        /// <summary>
        /// Orientation passed to SetPara. Values 1 and 3 select the horizontal preview, and any
        /// other value selects the vertical one.
        /// </summary>
        int Direction = 1;

        /// <summary>
        /// Stays false until the end of the constructor, so the radio and combo handlers do nothing
        /// while InitializeComponent and the initial SelectedIndex assignment raise events.
        /// </summary>
        bool bInit = false;
        /// <summary>
        /// Set to true while this control writes the palette's text boxes itself, so
        /// ColorChangeCallBack ignores any callback those writes cause.
        /// </summary>
        bool IsTextChangeEvent = false;
        /// <summary>
        /// Each of the three lists holds 40 pack URIs for one font: indexes 0–14 are title images,
        /// 15–29 are unit images and 30–39 are digit images 0–9. Button_OK_Click depends on this
        /// layout when it picks output folders by index.
        /// </summary>
        private List<string> listResourceFont0 = new List<string>();
        private List<string> listResourceFont1 = new List<string>();
        private List<string> listResourceFont2 = new List<string>();
        /// <summary>
        /// Spins the loading indicator while Button_OK_Click runs. It is started through the
        /// dispatcher and stopped at the end of that handler.
        /// </summary>
        Storyboard story = new Storyboard();
        /// <summary>
        /// Builds the preview images, palette, font combo, per-font image lists and loading
        /// animation, then sets bInit last so handlers only act once everything exists.
        /// </summary>
        public UC_Panel_HWCustomize()
        {
            InitializeComponent();
            // The image folder path includes MainData.sS_SP, so the preview art depends on that
            // value. The same two files are reloaded in Button_OK_Click.
            ImgH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png"));
            ImgV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png"));

            // Starts the palette at pure red with the first colour block focused, then subscribes
            // to its colour-change callback.
            ColorPalette.InitBlockColor(new byte[] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            // Each combo entry is a Label showing the same resource string in its own font, so the
            // list previews every font. Item order 0, 1, 2 must match the cases in
            // ChangeFontFamily and the three resource lists.
            Label label0 = new Label() { Content = this.TryFindResource("CoreliquidStringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro") } ;
            Label label1 = new Label() { Content = this.TryFindResource("CoreliquidStringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts") };
            Label label2 = new Label() { Content = this.TryFindResource("CoreliquidStringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT") } ;
            // The second font is the default. This assignment runs before bInit is true, so
            // CmbFontFamily_SelectionChanged returns early and the fonts are applied later, in
            // UserControl_Loaded.
            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(label0);
            cmbFontFamily.Items.Add(label1);
            cmbFontFamily.Items.Add(label2);
            cmbFontFamily.SelectedIndex = 1;

            // Father Data List A : Title , B : Unit , C : Number.
            this.listResourceFont0.Clear();
            // Title images are numbered 01 to 15 with two-digit padding. For example, iIndexA = 3
            // gives "HW monitor_title_03.png".
            for (int iIndexA = 1; iIndexA <= 15; iIndexA++)
                this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_title_" + iIndexA.ToString("D2") + ".png");
            // Fifteen unit images in a fixed order, with some files repeated. Position 15+n in the
            // list becomes output unit n.
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_07.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_05.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
            this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/HW monitor_unit_02.png");
            // Digit images 0 to 9 without padding fill positions 30–39.
            for (int iIndexB = 0; iIndexB <= 9; iIndexB++)
                this.listResourceFont0.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font0/S_HW monitor_" + iIndexB.ToString() + ".png");
            // Same 40-entry layout as the first list, taken from the Font1 folder.
            this.listResourceFont1.Clear();
            for (int iIndexA = 1; iIndexA <= 15; iIndexA++)
                this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_title_" + iIndexA.ToString("D2") + ".png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_07.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_05.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
            this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/HW monitor_unit_02.png");
            for (int iIndexB = 0; iIndexB <= 9; iIndexB++)
                this.listResourceFont1.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font1/S_HW monitor_" + iIndexB.ToString() + ".png");
            // Same 40-entry layout again, taken from the Font2 folder.
            this.listResourceFont2.Clear();
            for (int iIndexA = 1; iIndexA <= 15; iIndexA++)
                this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_title_" + iIndexA.ToString("D2") + ".png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_07.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_05.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
            this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/HW monitor_unit_02.png");
            for (int iIndexB = 0; iIndexB <= 9; iIndexB++)
                this.listResourceFont2.Add("pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor resource/Font2/S_HW monitor_" + iIndexB.ToString() + ".png");

            // One run takes 20 seconds.
            Duration duration = new Duration(TimeSpan.FromSeconds(20));//時間
            // Animates from 0 to 3600 degrees, which is ten full turns per run, or 180 degrees per
            // second.
            DoubleAnimation doubleanimation = new DoubleAnimation(0, 360 * 10, duration);

            // A fresh RotateTransform is assigned so that the "RenderTransform.Angle" property
            // path below resolves on LCD_Loading.
            RotateTransform rotateTransform = new RotateTransform();
            this.LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(doubleanimation, this.LCD_Loading);
            Storyboard.SetTargetProperty(doubleanimation, new PropertyPath("RenderTransform.Angle"));

            // Repeats forever, so only story.Stop() in Button_OK_Click ends the spin.
            doubleanimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(doubleanimation);

            // Enables the guarded event handlers from this point on.
            bInit = true;
        }

        /// <summary>
        /// Runs after SetPara has normally stored the values. It hides the loading overlay, shows
        /// the frame colour in the palette text boxes and paints every preview element from the
        /// stored fields.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The overlay starts hidden, and Button_OK_Click shows it only while it saves.
            Canvas_Loading.Visibility = Visibility.Collapsed;
            // The guard is raised only around the three text writes, so edits the user makes later
            // still reach ColorChangeCallBack.
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
            ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
            ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
            // Brushes are built from the fields rather than from the palette, which gives the same
            // result whichever colour iSelect points at.
            IsTextChangeEvent = false;
            // The frame colour fills the swatch and both orientation previews, so switching
            // orientation needs no repaint.
            FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordH.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordV.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            FontColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            // Applies the selected font to the combo and preview text, because the selection made
            // in the constructor skipped its handler.
            ChangeFontFamily();

            // Update Label Color
            for(int i = 0; i < cmbFontFamily.Items.Count; i++)
                (cmbFontFamily.Items[i] as Label).Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
        }

        /// <summary>
        /// Loads the settings to edit: orientation, frame RGB, font RGB and font index. It resets
        /// the palette target to the frame colour and chooses which preview border is visible.
        /// </summary>
        public void SetPara(int direct, int _FrameColorR, int _FrameColorG, int _FrameColorB, int _FontColorR, int _FontColorG, int _FontColorB, int _select)
        {
            Direction = direct;
            FrameColorR = _FrameColorR;
            FrameColorG = _FrameColorG;
            FrameColorB = _FrameColorB;
            FontColorR = _FontColorR;
            FontColorG = _FontColorG;
            FontColorB = _FontColorB;
            // Clearing and then setting the radio button raises Checked even if it was already
            // checked, which puts iSelect back to 0 and redraws the frame swatch highlight.
            rdbFrameColor.IsChecked = false;
            rdbFrameColor.IsChecked = true;
            // Changing the index fires CmbFontFamily_SelectionChanged, which updates the fonts
            // because bInit is already true. An index equal to the current one fires nothing.
            cmbFontFamily.SelectedIndex = _select;
            // For example, direct = 3 shows bordH, while direct = 2 or 0 shows bordV.
            if (direct == 1 || direct == 3)
            {
                bordH.Visibility = Visibility.Visible;
                bordV.Visibility = Visibility.Collapsed;
            }
            else
            {
                bordH.Visibility = Visibility.Collapsed;
                bordV.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Selecting the frame colour routes later palette changes into the frame fields and keeps
        /// the swatch outlined in white.
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;

            // ColorChangeCallBack uses this value to pick its case 0 branch.
            iSelect = 0;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
        }

        /// <summary>
        /// Removes the white outline when the other radio button takes the selection.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;

            FrameColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Hover outline only. The Unchecked and MouseLeave handlers both clear it, so the outline
        /// can be cleared while the radio button is still checked.
        /// </summary>
        private void RdbFrameColor_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!bInit)
                return;

            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
        }

        /// <summary>
        /// Clears the hover outline, whether or not the frame radio button is checked.
        /// </summary>
        private void RdbFrameColor_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!bInit)
                return;

            FrameColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Selecting the font colour routes later palette changes into the font fields and outlines
        /// the font swatch.
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            iSelect = 1;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
        }
        /// <summary>
        /// Removes the font swatch outline when the frame radio button takes the selection.
        /// </summary>
        private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = Brushes.Transparent;
        }
        /// <summary>
        /// Hover outline for the font swatch, which works the same way as the frame one.
        /// </summary>
        private void RdbFontColor_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb((byte)255, (byte)255, (byte)255));
        }
        /// <summary>
        /// Clears the font swatch outline on leave.
        /// </summary>
        private void RdbFontColor_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Palette callback. It reads GetCurrentRGB as R, G and B at indexes 0–2, stores them into
        /// the frame or font fields chosen by iSelect, and repaints the matching swatch and
        /// preview. It always returns null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Skipped while UserControl_Loaded writes the text boxes, so those writes cannot store
            // a value into the selected colour fields.
            if (!IsTextChangeEvent)
            {

                // Case 0 repaints the swatch and both orientation borders. Case 1 repaints the
                // swatch and the preview text. Any other iSelect value changes nothing.
                switch (iSelect)
                {
                    case 0:
                        FrameColorR = ColorPalette.GetCurrentRGB[0];
                        FrameColorG = ColorPalette.GetCurrentRGB[1];
                        FrameColorB = ColorPalette.GetCurrentRGB[2];
                        FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0],
                            (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordH.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0],
                         (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordV.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0],
                         (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                    case 1:
                        FontColorR = ColorPalette.GetCurrentRGB[0];
                        FontColorG = ColorPalette.GetCurrentRGB[1];
                        FontColorB = ColorPalette.GetCurrentRGB[2];
                        FontColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0],
                            (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0],
                        (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                    default:
                        break;
                }
            }
            // Callers receive null in every case, including the skipped one.
            return null;
        }

        // Font
        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit)
                return;
            ChangeFontFamily();
        }

        /// <summary>
        /// Applies the font for the current combo index to both the combo box and the preview text,
        /// with the same three-way order as the combo items.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (cmbFontFamily.SelectedIndex)
            {
                // Index 0 lands here too, as does any out-of-range value such as -1 when nothing
                // is selected. All of these give the first font.
                default:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    break;
                case 1:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    break;
            }
        }

        /// <summary>
        /// Closes the panel without saving through whichever main window is set, trying
        /// main_window_s first. If both are null, nothing happens.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.Close_HWCustomize(false);
                return;
            }
            // Reached only when main_window_s is null.
            if (MainData.main_window_x != null)
            {
                MainData.main_window_x.Close_HWCustomize(false);
                return;
            }
        }

        /// <summary>
        /// Saves the settings. It shows the loading overlay, copies the colours and font index to
        /// the main window, writes two recoloured background images and 40 recoloured glyph images,
        /// asks the window to close the panel with true, and finally hides the overlay.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The background task only posts the overlay and animation start back to the UI thread
            // with BeginInvoke. Everything after this line runs synchronously in the click
            // handler.
            Task ts = Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    this.story.Begin();
                }));
            });

            // The window values are updated whether or not the image saving below succeeds, and
            // main_window_s takes priority when both windows are set.
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CurrentHWFrameColorR = FrameColorR;
                MainData.main_window_s.CurrentHWFrameColorG = FrameColorG;
                MainData.main_window_s.CurrentHWFrameColorB = FrameColorB;
                MainData.main_window_s.CurrentHWFontColorR = FontColorR;
                MainData.main_window_s.CurrentHWFontColorG = FontColorG;
                MainData.main_window_s.CurrentHWFontColorB = FontColorB;
                MainData.main_window_s.CurrentHWFontType = cmbFontFamily.SelectedIndex;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CurrentHWFrameColorR = FrameColorR;
                MainData.main_window_x.CurrentHWFrameColorG = FrameColorG;
                MainData.main_window_x.CurrentHWFrameColorB = FrameColorB;
                MainData.main_window_x.CurrentHWFontColorR = FontColorR;
                MainData.main_window_x.CurrentHWFontColorG = FontColorG;
                MainData.main_window_x.CurrentHWFontColorB = FontColorB;
                MainData.main_window_x.CurrentHWFontType = cmbFontFamily.SelectedIndex;
            }

            // Save Background Picture
            Bitmap bitmapBK;
            // The vertical art is saved with suffix R0 and the horizontal art with suffix R1. Both
            // are loaded through the same sS_SP-dependent path as the preview.
            bitmapBK = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png", UriKind.Absolute)));
            if (bitmapBK != null)
            {
                // GetPixel/SetPixel visits every pixel once, giving width × height calls per
                // image.
                for (int i = 0; i < bitmapBK.Size.Width; i++)
                {
                    for (int j = 0; j < bitmapBK.Size.Height; j++)
                    {
                        System.Drawing.Color passPixcol = bitmapBK.GetPixel(i, j);
                        // Only fully transparent pixels are filled with opaque frame colour. Drawn
                        // pixels, including partly transparent ones, keep their colour.
                        if (passPixcol.A == 0)
                            bitmapBK.SetPixel(i, j, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                    }
                }
                // The background is written to a fixed absolute path in the format reported by
                // RawFormat. The bitmap is disposed only after a successful Save.
                bitmapBK.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R0.png", bitmapBK.RawFormat);
                bitmapBK.Dispose();
            }

            // Same fill and save as above, for the horizontal art.
            bitmapBK = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png", UriKind.Absolute)));
            if (bitmapBK != null)
            {
                for (int i = 0; i < bitmapBK.Size.Width; i++)
                {
                    for (int j = 0; j < bitmapBK.Size.Height; j++)
                    {
                        System.Drawing.Color passPixcol = bitmapBK.GetPixel(i, j);
                        if (passPixcol.A == 0)
                            bitmapBK.SetPixel(i, j, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                    }
                }
                // Saved with suffix R1, next to the vertical file.
                bitmapBK.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\background\\M0-S0-V-R1.png", bitmapBK.RawFormat);
                bitmapBK.Dispose();
            }

            // Save Foreground Picture
            List<string> listTemp = new List<string>();
            // The list is copied, so the per-font resource lists themselves are never changed.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    listTemp = new List<string>(listResourceFont0);
                    break;
                case 1:
                    listTemp = new List<string>(listResourceFont1);
                    break;
                case 2:
                    listTemp = new List<string>(listResourceFont2);
                    break;
                // Any other index falls back to the second font's images.
                default:
                    listTemp = new List<string>(listResourceFont1);
                    break;
            }
            // The output folder and file name come from the list index, following the 15/15/10
            // layout built in the constructor.
            for (int i = 0; i < listTemp.Count; i++)
            {
                bitmapBK = ImageSourceToBitmap(new BitmapImage(new Uri(listTemp[i], UriKind.Absolute)));
                if (bitmapBK != null)
                {
                    for (int k = 0; k < bitmapBK.Size.Width; k++)
                    {
                        for (int j = 0; j < bitmapBK.Size.Height; j++)
                        {
                            System.Drawing.Color passPixcol = bitmapBK.GetPixel(k, j);
                            // The glyph shape is kept and only its colour changes: every pixel
                            // with any alpha becomes the font colour at alpha 255, so partly
                            // transparent edges become solid.
                            if (passPixcol.A != 0)
                                bitmapBK.SetPixel(k, j, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                        }
                    }

                    // Indexes 0–14 are titles named by their own index. For example, i = 4 writes
                    // "M0-S4-O-R12.png" in the title folder.
                    if (i < 15)
                        {
                            bitmapBK.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\title\\M0-S" + i.ToString() + "-O-R12.png", bitmapBK.RawFormat);
                        bitmapBK.Dispose();
                    }
                    else if (i < 30)
                    {
                        bitmapBK.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\unit\\M0-S" + (i - 15).ToString() + "-O-R13.png", bitmapBK.RawFormat);
                        bitmapBK.Dispose();
                    }
                    else
                    {
                        // Digits all use S0, and the digit value is appended after "R2". For
                        // example, i = 33 gives digit 3 and "M0-S0-O-R23.png".
                        bitmapBK.Save("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\HWMonitor\\number\\M0-S0-O-R2" + (i - 30).ToString() + ".png", bitmapBK.RawFormat);
                        bitmapBK.Dispose();
                    }
                }
            }

            // Closes the panel with true once all files are written, trying main_window_s first in
            // the same way as Cancel.
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.Close_HWCustomize(true);
            }
            else if (MainData.main_window_x != null)
            {
            MainData.main_window_x.Close_HWCustomize(true);
            }  
            // Stops the endless spin and hides the overlay after the close request returns.
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Converts a WPF bitmap into a GDI+ Bitmap by copying its raw pixels into a 32-bit
        /// premultiplied ARGB buffer. The caller owns the result and must dispose it.
        /// </summary>
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            // A direct cast, so any ImageSource that is not a BitmapSource throws
            // InvalidCastException here.
            BitmapSource bitmapSource = (BitmapSource)imageSource;

            // The GDI+ bitmap has the same pixel size as the source and a fixed 32bpp PArgb
            // format.
            Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, PixelFormat.Format32bppPArgb);
            // The whole bitmap is locked write-only, because its pixels are only filled from the
            // source.
            BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole source. The buffer size is Height × Stride and uses
            // the GDI+ stride. For example, a 100×50 image at 4 bytes per pixel has a stride of
            // 400 and a buffer of 20000 bytes.
            bitmapSource.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            // Unlocking commits the copied bytes into the bitmap before it is returned.
            bitmap.UnlockBits(data);

            return bitmap;
        }
    }
}

/*
 * A WPF panel lets the user pick a frame colour, a font colour and one of three fonts for a
 * hardware-monitor LCD layout, previews them live, and on OK writes recoloured PNG images to disk.
 * The host calls SetPara to seed the direction, colours and font index. The Loaded handler then
 * pushes those values into the palette and the previews. After that, the palette's callback
 * updates whichever colour the radio buttons select through iSelect. On OK, GetHWCustomize stores
 * the choices in DataCenter._MEG_HMI, recolours a bundled background and the selected font's 28
 * source images, and saves them under BasePath with fixed names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    public partial class UC_Panel_HWCustomize : UserControl
    {
        /// <summary>
        /// Current frame colour components, 0–255; they are cast to byte when painted and copied to
        /// DataCenter on OK.
        /// </summary>
        private int FrameColorR, FrameColorG, FrameColorB;
        /// <summary>
        /// Current font colour components, applied to the preview text and to every glyph image on
        /// save.
        /// </summary>
        private int FontColorR, FontColorG, FontColorB;
        /// <summary>
        /// Selects which colour the palette edits: 0 for the frame, 1 for the font. The radio
        /// Checked handlers set it and ColorChangeCallBack reads it.
        /// </summary>
        private int iSelect = 0;
        /// <summary>
        /// Layout direction from SetPara; 1 and 3 show the horizontal border preview, any other
        /// value the vertical one.
        /// </summary>
        private int Direction = 1;

        /// <summary>
        /// Stays false until the constructor's last line, so handlers raised during
        /// InitializeComponent and the combo setup do nothing.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Locale ID read from the registry; it picks the language folder of the title images and
        /// whether the font chooser is shown.
        /// </summary>
        private string lcid = "1033";
        /// <summary>
        /// While true, ColorChangeCallBack ignores palette changes; Loaded raises it around its
        /// writes to the palette text boxes.
        /// </summary>
        private bool IsTextChangeEvent = false;
        /// <summary>
        /// Source PNG paths for the first font, always in the order 11 titles, 6 units, 10 digits,
        /// 1 point (28 entries). GetHWCustomize relies on this order to choose output names.
        /// </summary>
        private List<string> listResourceFont1 = new List<string>();
        private List<string> listResourceFont2 = new List<string>();
        private List<string> listResourceFont3 = new List<string>();
        /// <summary>
        /// Loading spinner animation, started and stopped by Button_OK_Click.
        /// </summary>
        Storyboard story = new Storyboard();

        public UC_Panel_HWCustomize()
        {
            InitializeComponent();

            // Seeds the palette with a red block, focuses block 0, subscribes to its colour
            // changes and hides the rainbow option.
            byte[][] colorIndex = new byte[4][];
            ColorPalette.InitBlockColor(colorIndex, new byte[] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = Visibility.Hidden;

            // The LCID may be stored as a string or as an integer value; an empty string from the
            // first read falls back to the integer read.
            lcid = CS_CommonAPI.C_Registry.GetExternKeyValue(DataCenter._MEG_HMI.MEG_HMI_Path, "LCID");
            if (lcid == "") lcid = CS_CommonAPI.C_Registry.GetExternKeyIntValue(DataCenter._MEG_HMI.MEG_HMI_Path, "LCID").ToString();

            // Only locale 1033 shows the font chooser; other locales keep whatever index is set.
            if (lcid != "1033")
            {
                cmbFontFamily.Visibility = Visibility.Hidden;
                ChooseFontStyle.Visibility = Visibility.Hidden;
            }
            else
            {
                cmbFontFamily.Visibility = Visibility.Visible;
                ChooseFontStyle.Visibility = Visibility.Visible;
            }

            // Each combo entry is a label drawn in its own embedded font, so the list previews the
            // fonts. Index order 0, 1, 2 matches ChangeFontFamily and GetHWCustomize.
            Label labCandyland = new Label();
            labCandyland.Content = TryFindResource("T_String_MEG_HMI_Font1") as string;
            labCandyland.FontSize = 28;
            labCandyland.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#DINPro");

            Label labProggy = new Label();
            labProggy.Content = TryFindResource("T_String_MEG_HMI_Font2") as string;
            labProggy.FontSize = 28;
            labProggy.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#ONE_CND_Fonts");

            Label labVictorian = new Label();
            labVictorian.Content = TryFindResource("T_String_MEG_HMI_Font3") as string;
            labVictorian.FontSize = 28;
            labVictorian.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#Square721 BT");

            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(labCandyland);
            cmbFontFamily.Items.Add(labProggy);
            cmbFontFamily.Items.Add(labVictorian);
            // Index 1 is the default; the SelectionChanged handler returns early here because
            // bInit is still false.
            cmbFontFamily.SelectedIndex = 1;

            // Title images live under a per-locale subfolder, while units, digits and the point
            // are shared. Example: with lcid "1033" the first title entry ends in
            // "1033\Font-01\hw_monitor_title_1.png".
            listResourceFont1.Clear();
            for (int i = 1; i <= 11; i++)
                listResourceFont1.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-01\\hw_monitor_title_" + i + ".png"));

            for (int i = 1; i <= 6; i++)
                listResourceFont1.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_unit_" + i + ".png"));

            // Digits are added in order 0 to 9, so list index 17 + d holds digit d.
            for (int i = 0; i <= 9; i++)
                listResourceFont1.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_" + i + ".png"));

            listResourceFont1.Add(Path.Combine(
                        @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_point.png"));

            // Same 28-entry layout as listResourceFont1, taken from the Font-02 folder.
            listResourceFont2.Clear();
            listResourceFont2.Clear();
            for (int i = 1; i <= 11; i++)
                listResourceFont2.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-02\\hw_monitor_title_" + i + ".png"));

            for (int i = 1; i <= 6; i++)
                listResourceFont2.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_unit_" + i + ".png"));

            for (int i = 0; i <= 9; i++)
                listResourceFont2.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_" + i + ".png"));

            listResourceFont2.Add(Path.Combine(
                        @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_point.png"));

            // Same layout again, taken from the Font-03 folder.
            listResourceFont3.Clear();
            listResourceFont3.Clear();
            for (int i = 1; i <= 11; i++)
                listResourceFont3.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-03\\hw_monitor_title_" + i + ".png"));

            for (int i = 1; i <= 6; i++)
                listResourceFont3.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_unit_" + i + ".png"));

            for (int i = 0; i <= 9; i++)
                listResourceFont3.Add(Path.Combine(
                            @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_" + i + ".png"));

            listResourceFont3.Add(Path.Combine(
                        @Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_point.png"));



            // Turns the loading image from 0 to 3600 degrees every 20 seconds and repeats forever:
            // ten full turns, or 180 degrees per second. The RotateTransform must be on the
            // element before the storyboard can target RenderTransform.Angle.
            DoubleAnimation daMain = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            LCD_Loading.RenderTransform = rt;

            Storyboard.SetTarget(daMain, LCD_Loading);
            Storyboard.SetTargetProperty(daMain, new PropertyPath("RenderTransform.Angle"));
            daMain.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(daMain);

            // From here on the radio, combo and palette handlers take effect.
            bInit = true;
        }

        #region UserControl

        /// <summary>
        /// UserControl被load
        /// 主要做UI显示的转变
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the spinner, then shows the colours set by SetPara in the palette boxes, the
            // swatches, the border previews and the preview text.
            Canvas_Loading.Visibility = Visibility.Hidden;

            // The flag is raised around the text writes so that any callback they trigger does not
            // replace the stored colours.
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
            ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
            ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
            IsTextChangeEvent = false;

            FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordH.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordV.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            FontColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            // Reapplies the preview font for the current combo index.
            ChangeFontFamily();

            // Recolours the combo labels with the theme's foreground brush, looked up each time
            // the control loads.
            for (
                int i = 0; i < cmbFontFamily.Items.Count; i++)
                (cmbFontFamily.Items[i] as Label).Foreground = TryFindResource("MEG_HMI_Main_NewButton_Foreground") as SolidColorBrush;
        }




        #endregion
        /// <summary>
        /// Seeds the panel from stored settings before it is shown. Colours arrive as ints and are
        /// later cast to byte, so values outside 0–255 wrap.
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

            // Clearing and then re-checking makes Checked fire even when the button is already
            // checked. That resets iSelect to 0 and highlights the frame swatch.
            rdbFrameColor.IsChecked = false;
            rdbFrameColor.IsChecked = true;
            // Changing the index raises SelectionChanged, which updates the preview font because
            // bInit is already true.
            cmbFontFamily.SelectedIndex = _select;

            // Directions 1 and 3 use the horizontal preview border; every other value, including 0
            // and 2, uses the vertical one.
            switch(direct)
            {
                case 1:
                case 3:
                    bordH.Visibility = Visibility.Visible;
                    bordV.Visibility = Visibility.Hidden;
                    break;
                default:
                    bordH.Visibility = Visibility.Hidden;
                    bordV.Visibility = Visibility.Visible;
                    break;
            }
        }

        #region Select Color
        /// <summary>
        /// 设置bar color
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            // Makes the palette edit the frame colour and marks its swatch with a white border.
            if (!bInit) return;
            iSelect = 0;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
        /// <summary>
        /// Unchecking and mouse leave clear the swatch border; mouse enter draws it white.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;
            FrameColor.BorderBrush = Brushes.Transparent;
        }
        private void RdbFrameColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit) return;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
        private void RdbFrameColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit) return;
            FrameColor.BorderBrush = Brushes.Transparent;
        }


        /// <summary>
        /// 设置字体Color
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
            // Makes the palette edit the font colour and marks the font swatch with a white
            // border.
            if (!bInit) return;
            iSelect = 1;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
        private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;
            FontColor.BorderBrush = Brushes.Transparent;
        }
        private void RdbFontColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit) return;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
        private void RdbFontColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit) return;
            FontColor.BorderBrush = Brushes.Transparent;
        }
        #endregion Select Color

        #region Use UC_ColorPalette
        /// <summary>
        /// The palette calls this whenever its colour changes. It copies the current RGB into the
        /// frame or font fields according to iSelect and repaints the matching previews. It always
        /// returns null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (!IsTextChangeEvent)
            {
                // An iSelect other than 0 or 1 changes nothing.
                switch (iSelect)
                {
                    case 0:
                        FrameColorR = ColorPalette.GetCurrentRGB[0];
                        FrameColorG = ColorPalette.GetCurrentRGB[1];
                        FrameColorB = ColorPalette.GetCurrentRGB[2];

                        // The frame colour drives the swatch and both border previews, whichever
                        // one is visible.
                        FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        bordH.Background = new SolidColorBrush(Color.FromArgb(255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        bordV.Background = new SolidColorBrush(Color.FromArgb(255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        break;
                    case 1:
                        FontColorR = ColorPalette.GetCurrentRGB[0];
                        FontColorG = ColorPalette.GetCurrentRGB[1];
                        FontColorB = ColorPalette.GetCurrentRGB[2];

                        FontColor.Background = new SolidColorBrush(Color.FromArgb(255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        break;
                }
            }
            return null;

        }
        #endregion Use UC_ColorPalette

        #region FontChange
        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit) return;
            ChangeFontFamily();
        }
        /// <summary>
        /// Maps the combo index to the preview font: 1 and 2 pick the second and third embedded
        /// fonts. Index 0, or any other index including -1 for no selection, picks the first.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (cmbFontFamily.SelectedIndex)
            {
                case 1:
                    tbxPreText.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#ONE_CND_Fonts");
                    break;
                case 2:
                    tbxPreText.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#Square721 BT");
                    break;
                default:
                    tbxPreText.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Font/"), @"./#DINPro");
                    break;
            }
        }
        #endregion FontChange

        #region Save
        /// <summary>
        /// Writes a copy of the bitmap to path at scale 1, or at 1.7392 when the path contains
        /// "M0-S0-V-R6". Example: a 100×50 image becomes (int)173.92 × (int)86.96 = 173×86. The
        /// caller keeps ownership of myBitmap and disposes it.
        /// </summary>
        private void SaveHWMonitorImage(System.Drawing.Bitmap myBitmap, string path)
        {

            double dTransform = 0;
            if (path.Contains("M0-S0-V-R6"))
                dTransform = 1.7392;
            else
                dTransform = 1;

            System.Drawing.Bitmap saveBitmap = new System.Drawing.Bitmap((int)(myBitmap.Width * dTransform), (int)(myBitmap.Height * dTransform));
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(saveBitmap);
            g.DrawImage(myBitmap, 0, 0, (int)(myBitmap.Width * dTransform), (int)(myBitmap.Height * dTransform));
            saveBitmap.Save(path, saveBitmap.RawFormat);
            saveBitmap.Dispose();
            g.Dispose();
        }
        #endregion


        #region Button function
        /// <summary>
        /// Closes the panel without saving anything, passing false to the host.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MEG_HMI.Close_HWCustomize(false);
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {

            // The spinner is shown through the dispatcher from a background task, while the save
            // below runs synchronously on this thread. Afterwards the host is told to close with
            // true, and the spinner is stopped and hidden.
            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                }));
            });

            GetHWCustomize();
            DataCenter._MEG_HMI.Close_HWCustomize(true);
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Stores the colours and font index in DataCenter._MEG_HMI, then renders the custom
        /// images. The background gets the frame colour and every glyph of the selected font gets
        /// the font colour. Target folders under BasePath are not created here.
        /// </summary>
        public void GetHWCustomize()
        {
            //保存资料
            DataCenter._MEG_HMI.CurrentHWFrameColorR = FrameColorR;
            DataCenter._MEG_HMI.CurrentHWFrameColorG = FrameColorG;
            DataCenter._MEG_HMI.CurrentHWFrameColorB = FrameColorB;
            DataCenter._MEG_HMI.CurrentHWFontColorR = FontColorR;
            DataCenter._MEG_HMI.CurrentHWFontColorG = FontColorG;
            DataCenter._MEG_HMI.CurrentHWFontColorB = FontColorB;
            DataCenter._MEG_HMI.CurrentHWFontType = cmbFontFamily.SelectedIndex;

            //訂製背景
            BitmapImage TempBitmapImage;
            System.Drawing.Bitmap myBitmap = null;
            // Pixels with alpha below 191 are filled with the opaque frame colour. Transparent and
            // semi-transparent areas take the frame colour, while opaque artwork keeps its pixels.
            TempBitmapImage = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/MEG_HMI/img_HMI_hwmonitor_customize_v.png", UriKind.Absolute));
            myBitmap = ImageSourceToBitmap(TempBitmapImage);
            if (myBitmap != null)
            {
                for (int i = 0; i < myBitmap.Size.Width; i++)
                {
                    for (int j = 0; j < myBitmap.Size.Height; j++)
                    {
                        if (myBitmap.GetPixel(i, j).A < 191)
                            myBitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                    }
                }
                // This path contains the marker that makes SaveHWMonitorImage scale the image by
                // 1.7392.
                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png");
                myBitmap.Dispose();
            }

            List<string> listResource = new List<string>();
            // Index 0 picks font 1, index 2 picks font 3, and 1 or any other index picks font 2,
            // matching ChangeFontFamily.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    listResource = new List<string>(listResourceFont1);
                    break;
                case 2:
                    listResource = new List<string>(listResourceFont3);
                    break;
                default:
                    listResource = new List<string>(listResourceFont2);
                    break;
            }

            for (int i = 0; i < listResource.Count; i++)
            {
                TempBitmapImage = new BitmapImage(new Uri(listResource[i], UriKind.Absolute));
                myBitmap = ImageSourceToBitmap(TempBitmapImage);
                if (myBitmap != null)
                {
                    for (int j = 0; j < myBitmap.Size.Width; j++)
                    {
                        for (int k = 0; k < myBitmap.Size.Height; k++)
                        {
                            // Every pixel with any alpha becomes the fully opaque font colour, so
                            // antialiased edges turn solid.
                            if (myBitmap.GetPixel(j, k).A != 0)
                                myBitmap.SetPixel(j, k, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                        }
                    }

                    // Output names follow list order. Titles 0–10 go to title\i with suffix i+11:
                    // i = 0 gives "title\0\M0-S1-O-R011.png", and i = 10 gives suffix R021.
                    if (i < 11)
                    {
                        SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\title\\" + i.ToString() + "\\" + "M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                        myBitmap.Dispose();
                    }
                    else if (i < 17)
                    {
                        // Entries 11–16 are the six unit images, each saved to its own unit folder
                        // with suffixes 041 to 046.
                        switch (i)
                        {
                            case 11:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\C\\" + "M0-S1-O-R041.png");
                                break;
                            case 12:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\" + "M0-S1-O-R042.png");
                                break;
                            case 13:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\V\\" + "M0-S1-O-R043.png");
                                break;
                            case 14:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\" + "M0-S1-O-R044.png");
                                break;
                            case 15:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\" + "M0-S1-O-R045.png");
                                break;
                            case 16:
                                SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\" + "M0-S1-O-R046.png");
                                break;
                        }
                        myBitmap.Dispose();
                    }
                    else
                    {
                        // Entries 17–27 go to number\(i-17): i = 17 gives
                        // "number\0\M0-S1-O-R000.png", and digit 9 at i = 26 gives R009. The point
                        // at i = 27 gives "number\10\M0-S1-O-R010.png".
                        SaveHWMonitorImage(myBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\number\\" + (i - 17).ToString() + "\\" + "M0-S1-O-R0" + (i - 17).ToString("D2") + ".png");
                        myBitmap.Dispose();
                    }

                }
            }
        }

        /// <summary>
        /// Copies a WPF BitmapSource into a new GDI+ bitmap of the same pixel size in 32-bit
        /// premultiplied ARGB. It locks the bitmap's buffer and copies the whole source
        /// (Int32Rect.Empty) with the bitmap's stride. The caller owns the result and must dispose
        /// it. A source that is not a BitmapSource makes the cast throw InvalidCastException.
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource bmpSource = (BitmapSource)imageSource;
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bmpSource.PixelWidth, bmpSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            bmpSource.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bitmap.UnlockBits(data);
            return bitmap;

        }

        /// <summary>
        /// Renders status text as an image in the chosen font and font colour, and saves it in four
        /// orientations as filepath plus "-0", "-2", "-1" and "-3" with ".png". Null or empty text
        /// becomes a single space.
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            if (String.IsNullOrEmpty(status))
                status = " ";
            // This 218×70 bitmap only provides a Graphics for MeasureString; the output is drawn
            // on newbm.
            System.Drawing.Bitmap SourceBitmap = new System.Drawing.Bitmap(218, 70);
            System.Drawing.Bitmap newbm = null;
            int TotalWidth = 50;
            int TotalHeight = 0;
            System.Drawing.Graphics gp = System.Drawing.Graphics.FromImage(SourceBitmap);
            System.Drawing.Text.PrivateFontCollection myFontCollection = new System.Drawing.Text.PrivateFontCollection();

            // Loads a font file from disk into a private collection for GDI+ drawing, and sets the
            // WPF copy text box to the matching family.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    myFontCollection.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\ONE_CND_Fonts-Regular.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Font/"), @"./#ONE_CND_Fonts");
                    break;
                case 2:
                    myFontCollection.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\squ721rm.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Font/"), @"./#Square721 BT");
                    break;
                default:
                    myFontCollection.AddFontFile(@"C:\PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\DINPro.otf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Font/"), @"./#DINPro");
                    break;
            }



            tbxStatusText_Copy.Text = status;
            // The text is measured at size 55. The width gets 200 extra and the height is capped
            // at 85. Example: a measured 120.4 × 90.2 gives a 320×85 bitmap. Convert.ToInt16
            // rounds, and throws OverflowException above 32767.
            System.Drawing.SizeF sztmp1 = gp.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font(myFontCollection.Families[0], Convert.ToInt16(55)), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            TotalWidth = Convert.ToInt16(sztmp1.Width);
            TotalWidth += 200;
            TotalHeight = Convert.ToInt16(sztmp1.Height);
            if (TotalHeight > 85)
                TotalHeight = 85;

            newbm = new System.Drawing.Bitmap(TotalWidth, TotalHeight);

            System.Drawing.RectangleF fontRec = new System.Drawing.RectangleF(0, 0, newbm.Width, newbm.Height);
            System.Drawing.Graphics gp1 = System.Drawing.Graphics.FromImage(newbm);
            gp1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            gp1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            gp1.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            gp1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            System.Drawing.StringFormat strFT = new System.Drawing.StringFormat();
            strFT.Alignment = System.Drawing.StringAlignment.Center;
            strFT.LineAlignment = System.Drawing.StringAlignment.Center;
            // The text is drawn in black, centred in the whole bitmap, and recoloured below.
            gp1.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font(myFontCollection.Families[0], Convert.ToInt16(55)), System.Drawing.Brushes.Black, fontRec, strFT);
            gp1.Flush();
            int r1 = FontColorR;
            int g1 = FontColorG;
            int b1 = FontColorB;
            // Each drawn pixel keeps its alpha but takes the font colour, so antialiased edges
            // stay soft.
            for (int i1 = 0; i1 < newbm.Size.Width; i1++)
            {
                for (int i2 = 0; i2 < newbm.Size.Height; i2++)
                {
                    System.Drawing.Color pixel = newbm.GetPixel(i1, i2);
                    if (pixel.A != 0)
                        newbm.SetPixel(i1, i2, System.Drawing.Color.FromArgb(pixel.A, r1, g1, b1));
                }
            }

            tbxStatusText_Copy.Foreground = new SolidColorBrush(Color.FromRgb((byte)r1, (byte)g1, (byte)b1));
            // Each RotateFlip adds 90 degrees clockwise, so "-2" is turned 90, "-1" 180 and "-3"
            // 270 degrees from "-0".
            newbm.Save(filepath + "-0.png");
            newbm.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newbm.Save(filepath + "-2.png");
            newbm.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newbm.Save(filepath + "-1.png");
            newbm.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newbm.Save(filepath + "-3.png");

            newbm.Dispose();
            SourceBitmap.Dispose();
        }


        #endregion Button function
    }
}

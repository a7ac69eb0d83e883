/*
 * Lets the user choose a frame color, a font color and one of three font styles for a
 * hardware-monitor screen, shows a live preview, and on OK writes recolored PNG files under
 * DataCenter._MEG_HMI.BasePath. The constructor builds three pairs of source-image path lists,
 * whose layout depends on DataCenter._MEG_HMI.bFWver, and registers ColorChangeCallBack with the
 * palette. SetPara seeds the color fields and font index. UserControl_Loaded paints the preview
 * from those fields, and palette callbacks then change whichever target iSelect points at.
 * Button_OK_Click runs GetHWCustomize, which stores the choices in DataCenter and recolors every
 * listed image by pixel index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using System.IO;
using System.Drawing.Text;
using System.Threading;
using System.Management;
using System.Threading.Tasks;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Panel_HWCustomize.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_HWCustomize : UserControl
    {
        /// <summary>
        /// Orientation code stored by SetPara; in SetPara, 1 and 3 show the horizontal border
        /// preview and every other value shows the vertical one.
        /// </summary>
        private int Direction = 1;
        /// <summary>
        /// Target of palette changes: 0 sends them to the frame color, 1 to the font color. Any
        /// other value makes ColorChangeCallBack ignore the palette.
        /// </summary>
        private int iSelect;

        /// <summary>
        /// Current frame color channels. They reach byte casts and System.Drawing.Color.FromArgb,
        /// which throws for values outside 0–255, so they are expected to stay in that range.
        /// </summary>
        private int FrameColorR, FrameColorG, FrameColorB;
        /// <summary>
        /// Current font color channels. The same 0–255 range applies, since GetHWCustomize and
        /// StatusImgTrans pass them to System.Drawing.Color.FromArgb.
        /// </summary>
        private int FontColorR, FontColorG, FontColorB;
        
        /// <summary>
        /// Static source images for each font, in a fixed order: titles, then units, then digits
        /// 0–9, then the decimal point. GetHWCustomize maps each list index to an output file, so
        /// this order and these counts must not change on their own.
        /// </summary>
        List<string> listResourceFont1 = new List<string>();
        List<string> listResourceFont2 = new List<string>();
        List<string> listResourceFont3 = new List<string>();

        /// <summary>
        /// Source images for the dynamic page, filled only when bFWver is set. GetHWCustomize reads
        /// them with the same index as the static list, so each one must have exactly as many
        /// entries, in the same order.
        /// </summary>
        List<string> Dynamic_listResourceFont1 = new List<string>();
        List<string> Dynamic_listResourceFont2 = new List<string>();
        List<string> Dynamic_listResourceFont3 = new List<string>();

        /// <summary>
        /// Locale ID used as a folder name in the title image paths. It falls back to "1033" when
        /// the registry returns 0 or -1.
        /// </summary>
        string lcid = "1033";

        /// <summary>
        /// Spinner animation shown on the loading overlay while the OK handler works. It is built
        /// once in the constructor and reused on every OK click.
        /// </summary>
        private Storyboard story = new Storyboard();

        /// <summary>
        /// Set only at the very end of the constructor. Handlers check it so that events raised
        /// during construction are ignored, such as checks from XAML or the SelectedIndex
        /// assignment below.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// While true, ColorChangeCallBack ignores palette notifications. UserControl_Loaded sets
        /// it around writing the palette's text boxes.
        /// </summary>
        private bool IsTextChangeEvent;

        public UC_Panel_HWCustomize()
        {
            InitializeComponent();
            // A jagged array of four null rows, which is passed as is to the palette together with
            // the initial RGB 255,0,0.
            byte[][] m_blocks = new byte[4][];
            ColorPalette.InitBlockColor(m_blocks, new byte[] { 255, 0, 0 });
            ColorPalette.ColorBlockFocus = 0;
            // From here on, every palette color change calls ColorChangeCallBack, which routes the
            // color according to iSelect.
            ColorPalette.SetColorCallback += new Func<object>(this.ColorChangeCallBack);
            ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;

            // The registry value is an int turned into a string. The checks below treat 0 and -1
            // as "not set" and use 1033 instead.
            lcid = C_Registry.GetExternKeyIntValue(DataCenter._MEG_HMI.MEG_HMI_Path, "LCID").ToString();
            if ((lcid == ""))
                lcid = C_Registry.GetExternKeyIntValue(DataCenter._MEG_HMI.MEG_HMI_Path, "LCID").ToString();
            else if ((lcid == "0" || lcid == "-1"))
                lcid = "1033";
            // The font picker and its label are shown only for LCID 1033. For any other locale the
            // default selection made below stays in effect.
            if (lcid != "1033")
            {
                cmbFontFamily.Visibility = Visibility.Collapsed;
                ChooseFontStyle.Visibility = Visibility.Collapsed;
            }
            else
            {
                cmbFontFamily.Visibility = Visibility.Visible;
                ChooseFontStyle.Visibility = Visibility.Visible;
            }

            // Each combo item is a Label drawn in the font it stands for, so item index 0, 1 and 2
            // lines up with the font lists and with ChangeFontFamily.
            Label lbl1 = new Label();
            lbl1.Content = TryFindResource("T_String_MEG_HMI_Font1") as String;
            lbl1.FontSize = 28;
            // Pack URI to the Font folder in this assembly's resources. The "./#Name" part picks
            // the family by its internal name within that folder.
            lbl1.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#DINPro");
            Label lbl2 = new Label();
            lbl2.Content = TryFindResource("T_String_MEG_HMI_Font2") as String;
            lbl2.FontSize = 28;
            lbl2.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#ONE_CND_Fonts");
            Label lbl3 = new Label();
            lbl3.Content = TryFindResource("T_String_MEG_HMI_Font3") as String;
            lbl3.FontSize = 28;
            lbl3.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#Square721 BT");
            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(lbl1);
            cmbFontFamily.Items.Add(lbl2);
            cmbFontFamily.Items.Add(lbl3);
            // Index 1 is the default font. Because bInit is still false,
            // CmbFontFamily_SelectionChanged returns early and the preview is set later in
            // UserControl_Loaded.
            cmbFontFamily.SelectedIndex = 1;
            // With bFWver set, each font gets 18 titles, 10 units, 10 digits and a point, which is
            // 39 entries. It also gets a matching dynamic list with "_s" names under "Multi info".
            if (DataCenter._MEG_HMI.bFWver)
            {
                listResourceFont1.Clear();
                Dynamic_listResourceFont1.Clear();
                // Only title images sit inside the lcid folder. Unit, digit and point images are
                // shared by all locales.
                for (int i = 1; i <= 18; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-01\\hw_monitor_title_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-01\\hw_monitor_title_" + i.ToString() + "_s.png" }));
                }
                // Unit indices 1–10 take list positions 18–27. GetHWCustomize maps them in this
                // order to C, FPS, V, RPM, LM, PERCENT, Kbs, Mbs, Gbs and F.
                for (int i = 1; i <= 10; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_unit_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-01\\hw_monitor_unit_" + i.ToString() + "_s.png" }));
                }
                // Digits 0–9 take positions 28–37, so list index minus 28 gives the digit.
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-01\\hw_monitor_" + i.ToString() + "_s.png" }));
                }
                // The point takes position 38. Its dynamic name, "hw_monitor_._s.png", differs
                // from the static "hw_monitor_point.png", which is why GetHWCustomize handles i ==
                // 38 separately for the dynamic list only.
                listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_point.png" }));
                Dynamic_listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-01\\hw_monitor_._s.png" }));
                listResourceFont2.Clear();
                Dynamic_listResourceFont2.Clear();
                for (int i = 1; i <= 18; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-02\\hw_monitor_title_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-02\\hw_monitor_title_" + i.ToString() + "_s.png" }));
                }
                for (int i = 1; i <= 10; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_unit_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-02\\hw_monitor_unit_" + i.ToString() + "_s.png" }));
                }
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-02\\hw_monitor_" + i.ToString() + "_s.png" }));
                }
                listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_point.png" }));
                Dynamic_listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-02\\hw_monitor_._s.png" }));
                listResourceFont3.Clear();
                Dynamic_listResourceFont3.Clear();
                for (int i = 1; i <= 18; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-03\\hw_monitor_title_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-03\\hw_monitor_title_" + i.ToString() + "_s.png" }));
                }
                for (int i = 1; i <= 10; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_unit_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-03\\hw_monitor_unit_" + i.ToString() + "_s.png" }));
                }
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_" + i.ToString() + ".png" }));
                    Dynamic_listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-03\\hw_monitor_" + i.ToString() + "_s.png" }));
                }
                listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_point.png" }));
                Dynamic_listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\Multi info\\style4_customize\\Font-03\\hw_monitor_._s.png" }));
            }
            else
            {
                // Without bFWver, each list holds 11 titles, 6 units, 10 digits and the point,
                // which is 28 entries. No dynamic lists are built, and GetHWCustomize uses the
                // 11/17 index limits for this layout.
                listResourceFont1.Clear();
                for (int i = 1; i <= 11; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-01\\hw_monitor_title_" + i.ToString() + ".png" }));
                }
                for (int i = 1; i <= 6; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_unit_" + i.ToString() + ".png" }));
                }
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_" + i.ToString() + ".png" }));
                }
                listResourceFont1.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-01\\hw_monitor_point.png" }));
                listResourceFont2.Clear();

                listResourceFont2.Clear();
                for (int i = 1; i <= 11; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-02\\hw_monitor_title_" + i.ToString() + ".png" }));
                }
                for (int i = 1; i <= 6; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_unit_" + i.ToString() + ".png" }));
                }
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_" + i.ToString() + ".png" }));
                }
                listResourceFont2.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-02\\hw_monitor_point.png" }));
                listResourceFont3.Clear();

                listResourceFont3.Clear();
                for (int i = 1; i <= 11; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\" + lcid + "\\Font-03\\hw_monitor_title_" + i.ToString() + ".png" }));
                }
                for (int i = 1; i <= 6; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_unit_" + i.ToString() + ".png" }));
                }
                for (int i = 0; i <= 9; i++)
                {
                    listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_" + i.ToString() + ".png" }));
                }
                listResourceFont3.Add(Path.Combine(new string[] { System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\HMI_2.0\\Hardware Monitor\\style4_customize\\Font-03\\hw_monitor_point.png" }));
            }

            // The angle goes from 0 to 3600 degrees in 20 seconds, which is ten turns at 180
            // degrees per second, and repeats forever once the storyboard starts.
            DoubleAnimation db_Ani = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            // A fresh RotateTransform must be in place before the animation can target
            // RenderTransform.Angle on LCD_Loading.
            LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(db_Ani, LCD_Loading);
            Storyboard.SetTargetProperty(db_Ani, new PropertyPath("RenderTransform.Angle"));
            db_Ani.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(db_Ani);
            // Set last so that handlers only react once all lists and controls are ready.
            bInit = true;
        }

        /// <summary>
        /// Paints the palette text, the swatches, the border previews and the preview text from the
        /// fields that SetPara stored. Values set by SetPara therefore show up here, not at the
        /// moment SetPara is called.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Collapsed;
            // The flag wraps the text writes so that any palette callback they raise leaves the
            // fields and swatches alone.
            IsTextChangeEvent = true;
            ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
            ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
            ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
            IsTextChangeEvent = false;
            // The frame color fills both border previews. Only one of them is visible, depending
            // on the direction passed to SetPara.
            FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordH.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordV.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            FontColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            ChangeFontFamily();

            // Each combo Label gets the themed foreground brush. A missing resource yields null
            // through the as-cast, and the Label then shows no explicit foreground.
            for (int i = 0; i < cmbFontFamily.Items.Count; i++)
            {
                Label lbl = cmbFontFamily.Items[i] as Label;
                lbl.Foreground = (TryFindResource("MEG_HMI_Main_NewButton_Foreground") as SolidColorBrush);
            };
        }

        /// <summary>
        /// Stores the orientation, both colors and the font index, then resets palette targeting to
        /// the frame color. The color swatches are painted in UserControl_Loaded, not here.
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

            // Clearing and then setting IsChecked makes Checked fire even when the button was
            // already checked. This resets iSelect to 0 and highlights the frame swatch.
            rdbFrameColor.IsChecked = false;
            rdbFrameColor.IsChecked = true;

            // Changing the index triggers CmbFontFamily_SelectionChanged, which updates the
            // preview font once bInit is true.
            cmbFontFamily.SelectedIndex = _select;

            if ((direct == 1 || direct == 3))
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
        /// Sends later palette changes to the frame color and outlines its swatch in white.
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;
            iSelect = 0;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Removes the outline. Hovering and leaving also toggle it, so after the mouse leaves, a
        /// checked swatch loses its outline until it is checked again.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;
            FrameColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Hover highlight for the frame swatch. It does not change iSelect.
        /// </summary>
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
        /// Sends later palette changes to the font color and outlines the font swatch.
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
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

        /// <summary>
        /// Called by the palette on each color change. It copies the palette's current RGB into the
        /// fields chosen by iSelect and repaints the matching preview elements.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Skipped while UserControl_Loaded writes the palette text, so those writes cannot
            // overwrite the fields being displayed.
            if (!IsTextChangeEvent)
            {
                // Case 0 updates the frame fields, its swatch and both border previews. Case 1
                // updates the font fields, its swatch and the preview text. Other values change
                // nothing.
                switch (iSelect)
                {
                    case 0:
                        FrameColorR = ColorPalette.GetCurrentRGB[0];
                        FrameColorG = ColorPalette.GetCurrentRGB[1];
                        FrameColorB = ColorPalette.GetCurrentRGB[2];
                        FrameColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordH.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordV.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                    case 1:
                        FontColorR = ColorPalette.GetCurrentRGB[0];
                        FontColorG = ColorPalette.GetCurrentRGB[1];
                        FontColorB = ColorPalette.GetCurrentRGB[2];
                        FontColor.Background = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                }
            }
            // The return value is always null, and nothing here depends on it.
            return null;
        }

        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit) return;
            ChangeFontFamily();
        }

        /// <summary>
        /// Sets the preview text font from the combo index. Index 1 and 2 have their own fonts, and
        /// every other index, including 0 and -1, falls to the default DINPro branch.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (cmbFontFamily.SelectedIndex)
            {
                default:
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#DINPro");
                    break;
                case 1:
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Font/"), "./#Square721 BT");
                    break;
            }
        }

        /// <summary>
        /// Scales the bitmap by a factor chosen from the output path, then saves it in the bitmap's
        /// own RawFormat. Only paths containing "M0-S0-V-R6" are scaled, by 1.7392; for example, a
        /// 100-pixel width becomes (int)173.92, which is 173.
        /// </summary>
        private void SaveHWMonitorImage(System.Drawing.Bitmap myBitmap, string path)
        {
            double xRatio = 0;
            if (path.Contains("M0-S0-V-R6"))
                xRatio = 1.7392;
            else
                xRatio = 1d;
            // Both sizes are truncated to int after scaling. With a ratio of 1, the image is
            // redrawn at the same size.
            System.Drawing.Bitmap newImage = new System.Drawing.Bitmap((int)(myBitmap.Width * xRatio), (int)(myBitmap.Height * xRatio));
            System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(newImage);
            graph.DrawImage(myBitmap, 0, 0, (int)(myBitmap.Width * xRatio), (int)(myBitmap.Height * xRatio));
            // RawFormat of a bitmap built in memory with new Bitmap(w, h) is the in-memory format.
            // The result goes to the path given, whatever its extension is.
            newImage.Save(path, newImage.RawFormat);
            newImage.Dispose();
            graph.Dispose();
        }

        /// <summary>
        /// Closes the panel with false. GetHWCustomize is not called, so no files are written and
        /// no DataCenter values change here.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MEG_HMI.Close_HWCustomize(false);
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The overlay is shown here on the UI thread, before any file is written.
            Canvas_Loading.Visibility = Visibility.Visible;
            // The spinner runs while GetHWCustomize and Close_HWCustomize(true) run on this same
            // thread. It is stopped and hidden once both return.
            story.Begin();
            // All file writing happens in this call. Errors are logged inside it and not rethrown,
            // so the panel closes with true even after a failed write.
            GetHWCustomize();
            DataCenter._MEG_HMI.Close_HWCustomize(true);
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Saves the chosen colors and font index to DataCenter, then rebuilds the frame background
        /// and every font image with the chosen colors. Any exception stops the remaining writes
        /// and is logged, and files already written stay in place.
        /// </summary>
        public void GetHWCustomize()
        {
            try
            {
                // These values are stored before any image work starts, so they persist even when
                // a later file operation throws.
                DataCenter._MEG_HMI.CurrentHWFrameColorR = FrameColorR;
                DataCenter._MEG_HMI.CurrentHWFrameColorG = FrameColorG;
                DataCenter._MEG_HMI.CurrentHWFrameColorB = FrameColorB;
                DataCenter._MEG_HMI.CurrentHWFontColorR = FontColorR;
                DataCenter._MEG_HMI.CurrentHWFontColorG = FontColorG;
                DataCenter._MEG_HMI.CurrentHWFontColorB = FontColorB;
                DataCenter._MEG_HMI.CurrentHWFontType = cmbFontFamily.SelectedIndex;

                System.Drawing.Bitmap newBitmap = null;
                // The frame background comes from an embedded resource image. Its translucent
                // pixels are the ones recolored below.
                newBitmap = ImageSourceToBitmap(new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/MEG_HMI/img_HMI_hwmonitor_customize_v.png", UriKind.Absolute)));
                if ((newBitmap != null))
                {
                    for (int px = 0; px < newBitmap.Size.Width; px++)
                    {
                        for (int py = 0; py < newBitmap.Size.Height; py++)
                        {
                            // Pixels with alpha below 191 become the opaque frame color. Pixels at
                            // 191 or above keep their original color.
                            if (newBitmap.GetPixel(px, py).A < 191)
                                newBitmap.SetPixel(px, py, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                        }
                    }
                    // This path contains "M0-S0-V-R6", so SaveHWMonitorImage enlarges the image by
                    // 1.7392 before saving.
                    SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png");
                    newBitmap.Dispose();
                }
                List<string> listResource = new List<string>();
                // Index 0 uses font 1 and index 2 uses font 3. Every other index, including -1,
                // uses font 2. The list is copied, so the fields are left unchanged.
                switch (cmbFontFamily.SelectedIndex)
                {
                    case 0:
                        listResource = new List<string>(listResourceFont1);
                        break;
                    default:
                        listResource = new List<string>(listResourceFont2);
                        break;
                    case 2:
                        listResource = new List<string>(listResourceFont3);
                        break;
                }
                // The two branches differ in list length and output layout. This one writes both
                // the static HWMonitor files and the "_s" dynamic files from index-aligned lists.
                if (DataCenter._MEG_HMI.bFWver)
                {
                    FileStream fs = null;
                    BitmapImage bi2 = new BitmapImage();
                    fs = new FileStream(DataCenter._MEG_HMI.ImagePath + "\\Hardware Monitor\\Multi info\\style4_customize\\monitor_customize_one_page.png", FileMode.Open, FileAccess.Read);
                    bi2.BeginInit();
                    // OnLoad decodes the whole image during EndInit, which is what lets the stream
                    // be closed right after.
                    bi2.CacheOption = BitmapCacheOption.OnLoad;
                    bi2.StreamSource = fs;
                    bi2.EndInit();
                    fs.Close();
                    newBitmap = ImageSourceToBitmap(bi2);
                    if ((newBitmap != null))
                    {
                        for (int px = 0; px < newBitmap.Size.Width; px++)
                        {
                            for (int py = 0; py < newBitmap.Size.Height; py++)
                            {
                                if (newBitmap.GetPixel(px, py).A < 191)
                                    newBitmap.SetPixel(px, py, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                            }
                        }
                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\Dynamic\\monitor_customize_one_page.png");
                        newBitmap.Dispose();
                    }

                    // Uses the same font choice as listResource, so both lists follow the same
                    // 39-entry layout and can share index i.
                    List<string> Dynamic_listResource = new List<string>();
                    switch (cmbFontFamily.SelectedIndex)
                    {
                        case 0:
                            Dynamic_listResource = new List<string>(Dynamic_listResourceFont1);
                            break;
                        default:
                            Dynamic_listResource = new List<string>(Dynamic_listResourceFont2);
                            break;
                        case 2:
                            Dynamic_listResource = new List<string>(Dynamic_listResourceFont3);
                            break;
                    }
                    // Each pass handles one static image and the dynamic image at the same index.
                    // If a dynamic entry is missing, the resulting exception ends the whole run.
                    for (int i = 0; i < listResource.Count; i++)
                    {
                        newBitmap = ImageSourceToBitmap(new BitmapImage(new Uri(listResource[i], UriKind.Absolute)));
                        if ((newBitmap != null))
                        {
                            for (int px = 0; px < newBitmap.Size.Width; px++)
                            {
                                for (int py = 0; py < newBitmap.Size.Height; py++)
                                {
                                    // Every pixel that is not fully transparent becomes the opaque
                                    // font color, so partly transparent edge pixels lose their
                                    // alpha.
                                    if (newBitmap.GetPixel(px, py).A != 0)
                                        newBitmap.SetPixel(px, py, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                }
                            }
                            // Titles 0–17 go to title\i with number i+11; for example, i = 5 is
                            // saved as title\5\M0-S1-O-R016.png.
                            if (i < 18)
                            {
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\title\\" + i.ToString() + "\\M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                newBitmap.Dispose();
                            }
                            else if (i < 28)
                            {
                                // Positions 18–27 go to fixed unit folders and numbers R041 to
                                // R050, following the unit order in the lists.
                                switch (i)
                                {
                                    case 18:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R041.png");
                                        break;
                                    case 19:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R042.png");
                                        break;
                                    case 20:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R043.png");
                                        break;
                                    case 21:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R044.png");
                                        break;
                                    case 22:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png");
                                        break;
                                    case 23:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R046.png");
                                        break;
                                    case 24:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\Kbs\\M0-S1-O-R047.png");
                                        break;
                                    case 25:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\Mbs\\M0-S1-O-R048.png");
                                        break;
                                    case 26:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\Gbs\\M0-S1-O-R049.png");
                                        break;
                                    case 27:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\F\\M0-S1-O-R050.png");
                                        break;
                                }
                                newBitmap.Dispose();
                            }
                            else
                            {
                                // Digits and the point share this branch. i = 30 becomes
                                // number\2\M0-S1-O-R002.png, and the point at i = 38 becomes
                                // number\10\M0-S1-O-R010.png.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\number\\" + (i - 28).ToString() + "\\M0-S1-O-R0" + (i - 28).ToString("D2") + ".png");
                                newBitmap.Dispose();
                            }
                        }
                        // The dynamic image at the same index goes through the same recolor rule,
                        // but is saved with its own naming scheme under LCD\Dynamic.
                        newBitmap = ImageSourceToBitmap(new BitmapImage(new Uri(Dynamic_listResource[i], UriKind.Absolute)));
                        if ((newBitmap != null))
                        {
                            for (int px = 0; px < newBitmap.Size.Width; px++)
                            {
                                for (int py = 0; py < newBitmap.Size.Height; py++)
                                {
                                    if (newBitmap.GetPixel(px, py).A != 0)
                                        newBitmap.SetPixel(px, py, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                }
                            }
                            // Dynamic titles keep their one-based number, so i = 0 becomes
                            // hw_monitor_title_1_s.png.
                            if (i < 18)
                            {
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\Dynamic\\hw_monitor_title_" + (i + 1).ToString() + "_s.png");
                                newBitmap.Dispose();
                            }
                            else if (i < 28)
                            {
                                // Units are numbered from 1 again, so i = 18 becomes
                                // hw_monitor_unit_1_s.png and i = 27 becomes
                                // hw_monitor_unit_10_s.png.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\Dynamic\\hw_monitor_unit_" + (i + 1 - 18).ToString() + "_s.png");
                                newBitmap.Dispose();
                            }
                            else if (i == 38)
                            {
                                // The point at index 38 gets its own name here rather than being
                                // treated as digit 10.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\Dynamic\\hw_monitor_._s.png");
                                newBitmap.Dispose();
                            }
                            else
                            {
                                // The remaining indices 28–37 become hw_monitor_0_s.png through
                                // hw_monitor_9_s.png.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\Dynamic\\hw_monitor_" + (i - 28).ToString() + "_s.png");
                                newBitmap.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // This layout has 28 entries and no dynamic files: 11 titles, 6 units, 10
                    // digits and the point.
                    for (int i = 0; i < listResource.Count; i++)
                    {
                        newBitmap = ImageSourceToBitmap(new BitmapImage(new Uri(listResource[i], UriKind.Absolute)));
                        if ((newBitmap != null))
                        {
                            for (int px = 0; px < newBitmap.Size.Width; px++)
                            {
                                for (int py = 0; py < newBitmap.Size.Height; py++)
                                {
                                    if (newBitmap.GetPixel(px, py).A != 0)
                                        newBitmap.SetPixel(px, py, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                }
                            }
                            if (i < 11)
                            {
                                // Titles 0–10 go to numbers R011 to R021; for example, i = 10 is
                                // saved as title\10\M0-S1-O-R021.png.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\title\\" + i.ToString() + "\\M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                newBitmap.Dispose();
                            }
                            else if (i < 17)
                            {
                                // Only six units exist here, at positions 11–16. They map to the
                                // same files as the first six units in the larger layout.
                                switch (i)
                                {
                                    case 11:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R041.png");
                                        break;
                                    case 12:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R042.png");
                                        break;
                                    case 13:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R043.png");
                                        break;
                                    case 14:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R044.png");
                                        break;
                                    case 15:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png");
                                        break;
                                    case 16:
                                        SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R046.png");
                                        break;

                                }
                                newBitmap.Dispose();
                            }
                            else
                            {
                                // Offset 17 turns positions 17–26 into digits 0–9. The point at 27
                                // becomes number\10\M0-S1-O-R010.png.
                                SaveHWMonitorImage(newBitmap, DataCenter._MEG_HMI.BasePath + "\\LCD\\HWMonitor\\number\\" + (i - 17).ToString() + "\\M0-S1-O-R0" + (i - 17).ToString("D2") + ".png");
                                newBitmap.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Only the message is logged. The caller is not told that the write failed.
                DataCenter._MainWindow.WriteLog("-GetHWCustomize error :" + ee.Message);
            }
        }

        /// <summary>
        /// The copy assumes the source pixels are 32 bits each; the cast throws when imageSource is
        /// not a BitmapSource. The bitmap is created with straight alpha, as the PNG sources hold it.
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(System.Windows.Media.ImageSource imageSource)
        {
            var source = (BitmapSource)imageSource;

            // The target is always 32-bit ARGB, sized to the source's pixel dimensions.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(source.PixelWidth, source.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Int32Rect.Empty copies the whole source. The buffer size is Height times Stride,
            // which is the full locked area.
            source.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>
        /// Renders a status string in the selected font, recolors it with the font color, and saves
        /// it four times at 90-degree steps, with suffixes -0, -2, -1 and -3 in that order.
        /// </summary>
        private void StatusImgTrans(String status, string filepath)
        {
            // An empty or null status becomes a single space, so the measurement and drawing below
            // always get a string.
            if (String.IsNullOrEmpty(status)) { status = " "; };

            // This bitmap serves only as a Graphics surface for measuring text. The output is
            // drawn on a second bitmap sized from that measurement.
            System.Drawing.Bitmap pic = new System.Drawing.Bitmap(218, 70);
            System.Drawing.Bitmap bmt = null;
            int height = 0;
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pic);
            // The font file loaded here supplies Families[0] for measuring and drawing. The same
            // combo index also sets the WPF copy text box's font.
            System.Drawing.Text.PrivateFontCollection privateFonts = new System.Drawing.Text.PrivateFontCollection();
            switch (cmbFontFamily.SelectedIndex)
            {
                case 1:
                    privateFonts.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\ONE_CND_Fonts-Regular.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    privateFonts.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\squ721rm.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    break;
                default:
                    privateFonts.AddFontFile("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Font\\DINPro.otf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    break;
            }
            tbxStatusText_Copy.Text = status;
            // Measured at size 55 with GenericTypographic and no width limit. That gives a tight
            // size for a single line.
            System.Drawing.SizeF textSize = g.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font(privateFonts.Families[0], 55), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            // 200 pixels of padding are added to the width. Convert.ToInt16 throws
            // OverflowException if the value exceeds 32767.
            int width = (Convert.ToInt16(textSize.Width) + 200);
            height = Convert.ToInt16(textSize.Height);
            // The height is capped at 85, so taller text is clipped. The centered format below
            // keeps the clipping even at the top and bottom.
            if (height > 85) height = 85;
            bmt = new System.Drawing.Bitmap(width, height);
            System.Drawing.RectangleF rectf = new System.Drawing.RectangleF(0, 0, bmt.Width, bmt.Height);
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bmt);
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Centering on both axes puts the text in the middle of the padded bitmap.
            System.Drawing.StringFormat format = new System.Drawing.StringFormat()
            {
                Alignment = System.Drawing.StringAlignment.Center,
                LineAlignment = System.Drawing.StringAlignment.Center
            };
            g2.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font(privateFonts.Families[0], 55), System.Drawing.Brushes.Black, rectf, format);
            g2.Flush();

            // The text is drawn in black first, and then every pixel that is not transparent gets
            // the font color.
            int R = FontColorR;
            int G = FontColorG;
            int B = FontColorB;
            // The outer variable walks columns (x) and j walks rows (y).
            for (int py = 0; py < bmt.Size.Width; py++)
            {
                for (int j = 0; j < bmt.Size.Height; j++)
                {
                    System.Drawing.Color col = bmt.GetPixel(py, j);
                    // Unlike GetHWCustomize, this keeps each pixel's original alpha, so
                    // antialiased edges stay smooth.
                    if (col.A != 0) bmt.SetPixel(py, j, System.Drawing.Color.FromArgb(col.A, R, G, B));
                }
            }
            tbxStatusText_Copy.Foreground = new SolidColorBrush(Color.FromRgb((byte)R, (byte)G, (byte)B));
            // Saved with the default PNG encoder through Bitmap.Save with a path only.
            bmt.Save(filepath + "-0.png");
            // Each RotateFlip turns the same bitmap a further 90 degrees clockwise, so -2 holds 90
            // degrees, -1 holds 180 degrees and -3 holds 270 degrees.
            bmt.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            bmt.Save(filepath + "-2.png");
            bmt.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            bmt.Save(filepath + "-1.png");
            bmt.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            bmt.Save(filepath + "-3.png");
            bmt.Dispose();
            pic.Dispose();
        }
    }
}

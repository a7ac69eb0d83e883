/*
 * Lets the user pick a frame color, a font color and one of three fonts for a hardware-monitor
 * display, then renders recolored PNG image sets under MainData.Panel_OLED3.BasePath. The
 * constructor connects the shared ColorPalette to ColorChangeCallBack and fills three per-font
 * lists of packed image URIs, whose length and order depend on Panel_OLED3.bIsIntel. SetPara
 * stores the colors and font index, and UserControl_Loaded paints from those fields, so SetPara
 * must run before the control loads for its colors to appear. The radio buttons set iSelect, which
 * decides whether palette changes update the frame color or the font color. Button_OK_Click copies
 * the settings to Panel_OLED3, recolors the two background templates and every image in the chosen
 * list, saves each image in four rotations, renders the CPU, VGA and DDR strings through
 * StatusImgTrans, and closes the panel with true; Button_Cancel_Click closes it with false without
 * writing anything.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using System.Collections.Generic;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_HWCustomize : UserControl
    {
        /// <summary>
        /// Sets up the palette, the font combo box, the glyph lists and the spinner animation.
        /// bInit is set last, so every handler guarded by bInit ignores events raised during
        /// InitializeComponent and during the SelectedIndex assignment below.
        /// </summary>
        public UC_Panel_HWCustomize()
        {
            // Must come first, because the named elements used below (ColorPalette, cmbFontFamily,
            // LCD_Loading) exist only after it has run.
            InitializeComponent();

            byte[][] bArrayColor = new byte[4][];
            // The palette starts with a single red seed color; how it uses the four empty slots is
            // up to the palette control.
            ColorPalette.InitBlockColor(bArrayColor, new byte[] { 0xff, 0x00, 0x00 }); // red
            ColorPalette.ColorBlockFocus = 0;
            // From here on, palette changes call ColorChangeCallBack for as long as this control
            // lives; the handler routes them by iSelect and ignores them while IsTextChangeEvent
            // is true.
            ColorPalette.SetColorCallback += ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = Visibility.Collapsed;

            // The three labels show the same resource string in different fonts, so the drop-down
            // also previews each font. Their order must match the indices used by
            // ChangeFontFamily, Button_OK_Click and StatusImgTrans: 0 DINPro, 1 ONE_CND_Fonts, 2
            // Square721 BT. If the resource key is missing, TryFindResource yields null and the
            // label is empty.
            Label f = new Label() { Content = this.TryFindResource("MVISION2StringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro") };
            Label f0 = new Label() { Content = this.TryFindResource("MVISION2StringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts") };
            Label f1 = new Label() { Content = this.TryFindResource("MVISION2StringMEG") as string, FontSize = 28, FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT") };
            // Removes any items defined in markup, so indices 0 to 2 are exactly the three labels
            // added below.
            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(f);
            cmbFontFamily.Items.Add(f0);
            cmbFontFamily.Items.Add(f1);
            // Index 1 is the starting font. bInit is still false, so
            // CmbFontFamily_SelectionChanged returns early; the preview font is applied later by
            // ChangeFontFamily in UserControl_Loaded.
            cmbFontFamily.SelectedIndex = 1;

            // The two branches build lists of different lengths, and Button_OK_Click splits them
            // by position. This branch gives 32 title images at indices 0–31, 6 unit images at
            // 32–37 and 11 digit or point images at 38–48, 49 in all. Titles 30–34 come before
            // 27–29, and Button_OK_Click names output folders by list index, not by file number.
            if (MainData.Panel_OLED3.bIsIntel == true)
            {
                // Each list is cleared before filling, so its contents depend only on the branch
                // taken here.
                listResourceFont0.Clear();
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_01.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_02.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_03.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_04.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_05.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_08.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_09.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_10.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_11.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_12.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_13.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_14.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_15.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_16.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_17.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_18.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_19.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_20.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_21.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_22.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_23.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_24.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_25.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_26.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_30.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_31.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_32.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_33.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_34.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_27.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_28.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_29.png");
                // Units are listed in the order 01, 04, 05, 03, 07, 08. Button_OK_Click sends
                // positions 32–37 to the C, RPM, LM, V, FPS and PERCENT folders in that order, so
                // reordering these lines changes which folder each image lands in.
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_05.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_07.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_08.png");
                // Digits 0–9 and then the point image, at positions 38–48. Button_OK_Click
                // subtracts 38 to get the number folder, so the point image goes to folder 10.
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_0.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_1.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_2.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_3.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_4.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_5.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_6.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_7.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_8.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_9.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_point.png");

                // Font1 uses the same file names in the same order as Font0, only from its own
                // folder, so the same index boundaries apply whichever list is chosen.
                listResourceFont1.Clear();
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_01.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_02.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_03.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_04.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_05.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_08.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_09.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_10.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_11.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_12.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_13.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_14.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_15.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_16.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_17.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_18.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_19.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_20.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_21.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_22.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_23.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_24.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_25.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_26.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_30.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_31.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_32.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_33.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_34.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_27.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_28.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_29.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_05.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_07.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_08.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_0.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_1.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_2.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_3.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_4.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_5.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_6.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_7.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_8.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_9.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_point.png");

                // Font2 repeats the same layout; within one branch, all three lists must keep the
                // same length and order for the fixed boundaries in Button_OK_Click to hold.
                listResourceFont2.Clear();
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_01.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_02.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_03.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_04.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_05.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_08.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_09.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_10.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_11.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_12.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_13.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_14.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_15.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_16.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_17.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_18.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_19.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_20.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_21.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_22.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_23.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_24.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_25.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_26.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_30.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_31.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_32.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_33.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_34.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_27.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_28.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_29.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_05.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_07.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_08.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_0.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_1.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_2.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_3.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_4.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_5.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_6.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_7.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_8.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_9.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_point.png");
            }
            else
            {
                // This branch drops titles 05, 08–11 and 23 and adds 06 and 07. That gives 28
                // titles at indices 0–27, the same 6 units at 28–33 and 11 digit or point images
                // at 34–44, 45 in all; Button_OK_Click uses 28 and 34 as its boundaries in this
                // case.
                listResourceFont0.Clear();
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_01.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_02.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_03.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_04.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_06.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_07.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_12.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_13.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_14.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_15.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_16.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_17.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_18.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_19.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_20.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_21.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_22.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_24.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_25.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_26.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_30.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_31.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_32.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_33.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_34.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_27.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_28.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_title_29.png");
                // The units keep the order 01, 04, 05, 03, 07, 08, now at positions 28–33, which
                // Button_OK_Click maps to C, RPM, LM, V, FPS and PERCENT.
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_01.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_04.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_05.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_03.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_07.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/HW monitor_unit_08.png");
                // Digits and point at positions 34–44; subtracting 34 gives number folders 0–10,
                // with the point image in folder 10.
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_0.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_1.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_2.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_3.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_4.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_5.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_6.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_7.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_8.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_9.png");
                listResourceFont0.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font0/S_HW monitor_point.png");

                // Font1 for this branch, in the same shorter layout as Font0 above.
                listResourceFont1.Clear();
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_01.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_02.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_03.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_04.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_06.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_07.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_12.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_13.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_14.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_15.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_16.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_17.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_18.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_19.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_20.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_21.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_22.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_24.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_25.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_26.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_30.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_31.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_32.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_33.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_34.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_27.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_28.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_title_29.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_01.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_04.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_05.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_03.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_07.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/HW monitor_unit_08.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_0.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_1.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_2.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_3.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_4.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_5.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_6.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_7.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_8.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_9.png");
                listResourceFont1.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font1/S_HW monitor_point.png");

                // Font2 for this branch; its length must stay equal to the other two lists.
                listResourceFont2.Clear();
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_01.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_02.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_03.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_04.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_06.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_07.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_12.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_13.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_14.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_15.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_16.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_17.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_18.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_19.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_20.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_21.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_22.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_24.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_25.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_26.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_30.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_31.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_32.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_33.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_34.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_27.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_28.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_title_29.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_01.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_04.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_05.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_03.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_07.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/HW monitor_unit_08.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_0.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_1.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_2.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_3.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_4.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_5.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_6.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_7.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_8.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_9.png");
                listResourceFont2.Add(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/Font2/S_HW monitor_point.png");
            }
            // Going from 0 to 3600 degrees in 20 seconds is ten full turns at 180 degrees per
            // second. With RepeatBehavior.Forever the spinner keeps turning until story.Stop is
            // called at the end of Button_OK_Click.
            DoubleAnimation doubleAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // A new RotateTransform is assigned so that the property path RenderTransform.Angle
            // resolves on LCD_Loading whatever transform the markup set.
            RotateTransform rorate = new RotateTransform();
            LCD_Loading.RenderTransform = rorate;
            Storyboard.SetTarget(doubleAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            // The storyboard is built once here; later code only starts and stops it.
            story.Children.Add(doubleAnimation);
            // From this point on, the bInit-guarded handlers respond to events.
            bInit = true;
        }


        /// <summary>
        /// Orientation code set by SetPara. The values 1 and 3 show the horizontal frame border,
        /// and any other value shows the vertical one.
        /// </summary>
        private int Direction = 1;
        /// <summary>
        /// 0 sends palette changes to the frame color and 1 to the font color. It is set by the
        /// radio buttons' Checked handlers and read by ColorChangeCallBack.
        /// </summary>
        private int iSelect;
        /// <summary>
        /// Color channels are kept as int but must stay within 0–255. The WPF painting casts them
        /// to byte, which wraps larger values, and System.Drawing.Color.FromArgb in Button_OK_Click
        /// throws ArgumentException for values outside that range.
        /// </summary>
        private int FrameColorR;
        private int FrameColorG;
        private int FrameColorB;
        private int FontColorR;
        private int FontColorG;
        private int FontColorB;
        /// <summary>
        /// Pack URIs of the glyph images for each font, filled by the constructor; Button_OK_Click
        /// copies one of these lists according to the combo index.
        /// </summary>
        private List<string> listResourceFont0 = new List<string>();
        private List<string> listResourceFont1 = new List<string>();
        private List<string> listResourceFont2 = new List<string>();
        /// <summary>
        /// False until the constructor finishes; the event handlers check it so that events raised
        /// during setup change nothing.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// While true, ColorChangeCallBack does nothing, so the stored frame color is not
        /// overwritten while UserControl_Loaded sets the three palette text boxes one at a time.
        /// </summary>
        private bool IsTextChangeEvent;
        /// <summary>
        /// Holds the spinner animation built in the constructor; it is started and stopped by
        /// Button_OK_Click.
        /// </summary>
        private Storyboard story = new Storyboard();
        #region 程式進入點

        /// <summary>
        /// Runs when the control loads. It hides the spinner and the main window's mask, copies the
        /// frame color into the palette's text boxes, and paints the swatches, borders and preview
        /// text from the stored fields, so values set earlier by SetPara show up here.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Collapsed;
            // Sends the hide-mask command to MainUI, so the control opens without the overlay that
            // Button_OK_Click shows.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            // Raised for the three text assignments and lowered right after, so only these writes
            // are ignored by the palette callback.
            IsTextChangeEvent = true;
            // Only the frame color goes into the palette, which matches iSelect 0, the selection
            // SetPara makes by checking rdbFrameColor.
            ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
            ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
            ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
            IsTextChangeEvent = false;
            // The int fields are cast to byte here; for example, 300 would wrap to 44, which is
            // why callers must stay within 0–255.
            FrameColor.Background = new SolidColorBrush(Color.FromArgb(0xff, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            // Both borders get the frame color, although only one of them is visible, so that
            // switching orientation in SetPara shows the right color.
            bordH.Background = new SolidColorBrush(Color.FromArgb(0xff, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordV.Background = new SolidColorBrush(Color.FromArgb(0xff, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            FontColor.Background = new SolidColorBrush(Color.FromArgb(0xff, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(0xff, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));

            // Applies the font chosen by SetPara, or the starting index 1. The SelectionChanged
            // event raised before bInit was set did nothing, so this call is what first sets the
            // preview font.
            ChangeFontFamily();

            // Every item is a Label added by the constructor, so the cast holds. The brush is
            // looked up each time this runs, so it follows the resources in effect at load time.
            for (int i = 0; i < cmbFontFamily.Items.Count; i++)
            {
                (cmbFontFamily.Items[i] as Label).Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
            }
        }
        /// <summary>
        /// Stores orientation, colors and font index, resets the selection to the frame color and
        /// shows the matching border. The colors only reach the swatches through UserControl_Loaded
        /// or later palette changes, so this should be called before the control loads.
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
            // Setting false and then true makes Unchecked and Checked fire even if the button was
            // already checked. This resets iSelect to 0 and redraws the white outline, but only
            // once bInit is true.
            rdbFrameColor.IsChecked = false;
            rdbFrameColor.IsChecked = true;
            // This reaches CmbFontFamily_SelectionChanged, and so ChangeFontFamily, only when the
            // index actually changes; assigning the current index raises no event.
            cmbFontFamily.SelectedIndex = _select;

            // The values 1 and 3 select the horizontal border; 0, 2 or any other value select the
            // vertical one.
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
        /// Checking the frame button sends later palette changes to the frame color and outlines
        /// its swatch in white.
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            iSelect = 0;
            // The white outline marks which swatch the palette is currently editing.
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
        }

        /// <summary>
        /// Clears the outline when the selection moves to the font button.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Hovering draws the same white outline as selection does.
        /// </summary>
        private void RdbFrameColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
        }

        /// <summary>
        /// Leaving clears the outline even when the button is checked, so the selection outline
        /// stays gone until the button is checked again.
        /// </summary>
        private void RdbFrameColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = Brushes.Transparent;
        }
        /// <summary>
        /// Checking the font button sends later palette changes to the font color and the preview
        /// text.
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            iSelect = 1;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
        }

        /// <summary>
        /// Clears the font swatch outline when the selection moves back to the frame button.
        /// </summary>
        private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Hover outline for the font swatch, the same as for the frame swatch.
        /// </summary>
        private void RdbFontColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
        }

        /// <summary>
        /// Like the frame button, leaving clears the outline regardless of the checked state.
        /// </summary>
        private void RdbFontColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Registered on ColorPalette.SetColorCallback. It copies the palette's current RGB bytes
        /// into the color named by iSelect and repaints the swatch and the dependent preview. It
        /// always returns null, and an iSelect other than 0 or 1 matches no case, so nothing
        /// changes.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            // Skipped while UserControl_Loaded is writing the palette's text boxes.
            if (!IsTextChangeEvent)
            {
                switch (iSelect)
                {
                    case 0:
                        // Indices 0, 1 and 2 are red, green and blue, matching the argument order
                        // of Color.FromArgb below. The bytes fit the int fields without loss,
                        // which keeps the 0–255 range.
                        FrameColorR = ColorPalette.GetCurrentRGB[0];
                        FrameColorG = ColorPalette.GetCurrentRGB[1];
                        FrameColorB = ColorPalette.GetCurrentRGB[2];
                        FrameColor.Background = new SolidColorBrush(Color.FromArgb(0xff, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        // Both borders are repainted for the same reason as in UserControl_Loaded:
                        // the hidden one must be ready if the orientation changes.
                        bordH.Background = new SolidColorBrush(Color.FromArgb(0xff, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        bordV.Background = new SolidColorBrush(Color.FromArgb(0xff, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        break;
                    case 1:
                        // The stored font color is what Button_OK_Click and StatusImgTrans use to
                        // recolor the images.
                        FontColorR = ColorPalette.GetCurrentRGB[0];
                        FontColorG = ColorPalette.GetCurrentRGB[1];
                        FontColorB = ColorPalette.GetCurrentRGB[2];
                        FontColor.Background = new SolidColorBrush(Color.FromArgb(0xff, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        // The preview text shows the font color live, before anything is saved.
                        tbxPreText.Foreground = new SolidColorBrush(Color.FromArgb(0xff, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));
                        break;
                }
            }
            // Returning null is required by the Func<object> signature.
            return null;
        }

        /// <summary>
        /// Ignored until the constructor has finished, so the SelectedIndex assignment in the
        /// constructor does not reach ChangeFontFamily.
        /// </summary>
        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit)
                return;
            ChangeFontFamily();
        }

        /// <summary>
        /// Applies the selected font to the combo box and the preview text. Index 0, and any index
        /// other than 1 or 2 (including -1 when nothing is selected), falls to the default case,
        /// DINPro, which matches label 0 from the constructor.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (cmbFontFamily.SelectedIndex)
            {
                default:
                    // Both the closed combo box and the preview use the same pack font URI as the
                    // matching label.
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#DINPro");
                    break;
                case 1:
                    // Index 1, ONE_CND_Fonts, is the constructor's starting choice.
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    // Index 2, Square721 BT, is the last of the three labels.
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Font/"), "./#Square721 BT");
                    break;
            }
        }
        /// <summary>
        /// Scales the bitmap by 1.7392 in both directions and writes it to path; the caller keeps
        /// ownership of myBitmap and disposes it. The int casts truncate, so a 100 by 50 image
        /// becomes 173 by 86, not 174 by 87.
        /// </summary>
        private void SaveHWMonitorImage(System.Drawing.Bitmap myBitmap, string path)
        {
            double cmp_Width = myBitmap.Width * 1.7392;
            double cmp_Height = myBitmap.Height * 1.7392;

            // The new bitmap has the scaled size; the source is not modified, so the caller can
            // rotate and save it again afterwards.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(
                    (int)cmp_Width,
                    (int)cmp_Height);

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            // DrawImage stretches the whole source over the new size, using the Graphics object's
            // default quality settings, not the high-quality modes set in StatusImgTrans.
            g.DrawImage(myBitmap, 0, 0, (int)cmp_Width, (int)cmp_Height);

            // The target folder must already exist; nothing here creates it, and GDI+ fails the
            // save when the directory is missing.
            bitmap.Save(path, bitmap.RawFormat);
            bitmap.Dispose();
            g.Dispose();
        }
        #endregion
        /// <summary>
        /// Passes false. On this path nothing collected by the panel is stored on Panel_OLED3 and
        /// no file is written.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.Close_HWCustomize(false);
        }

        /// <summary>
        /// Commits the settings to Panel_OLED3 and regenerates the hardware-monitor images under
        /// BasePath\LCD\HWMonitor from the chosen colors and font. All the work happens inside this
        /// call; the mask and spinner are turned on at the start and off at the end.
        /// </summary>
        internal void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The overlay is shown here on the UI thread, before any file is written.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            // The spinner canvas was hidden in UserControl_Loaded and is shown only for the length
            // of this method.
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // The settings are stored before any image is written, so if a load or save below
            // throws, Panel_OLED3 already holds the new values while the files may be only partly
            // rewritten.
            MainData.Panel_OLED3.CurrentHWFrameColorR = FrameColorR;
            MainData.Panel_OLED3.CurrentHWFrameColorG = FrameColorG;
            MainData.Panel_OLED3.CurrentHWFrameColorB = FrameColorB;
            MainData.Panel_OLED3.CurrentHWFontColorR = FontColorR;
            MainData.Panel_OLED3.CurrentHWFontColorG = FontColorG;
            MainData.Panel_OLED3.CurrentHWFontColorB = FontColorB;
            // The combo index is stored as the font type; StatusImgTrans and the list choice below
            // read the same index.
            MainData.Panel_OLED3.CurrentHWFontType = cmbFontFamily.SelectedIndex;

            #region Background

            // bmp1 is reused for every image below; each bitmap is disposed before the next one is
            // loaded into it.
            System.Drawing.Bitmap bmp1 = null;
            // The vertical background template is converted into a GDI+ bitmap so that its pixels
            // can be read and written one by one.
            bmp1 = ImageSourceToBitmap(new BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_v.png", UriKind.Absolute)));
            if (bmp1 != null)
            {
                for (int x = 0; x < bmp1.Size.Width; x++)
                {
                    for (int y = 0; y < bmp1.Size.Height; y++)
                    {
                        System.Drawing.Color bmp1Color = bmp1.GetPixel(x, y);
                        // Pixels with alpha below 191 out of 255 become the opaque frame color,
                        // and pixels at 191 or above keep their color. For example, alpha 0 and
                        // alpha 190 are both painted, but alpha 191 is not.
                        if (bmp1Color.A < 191) //更換邊框顏色
                        {
                            bmp1.SetPixel(x, y, System.Drawing.Color.FromArgb(0xFF, FrameColorR, FrameColorG, FrameColorB));
                        }
                    }
                }
                // The vertical template is saved as R6 and the horizontal one below as R7, both in
                // the background folder and both scaled by SaveHWMonitorImage.
                SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png");
                bmp1.Dispose();
            }

            // The horizontal template goes through the same alpha test and frame color as the
            // vertical one.
            bmp1 = ImageSourceToBitmap(new BitmapImage(new Uri(@"pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/HW Monitor resource/img_coreliquid_s_hwmonitor_customize_h.png", UriKind.Absolute)));
            if (bmp1 != null)
            {
                for (int x = 0; x < bmp1.Size.Width; x++)
                {
                    for (int y = 0; y < bmp1.Size.Height; y++)
                    {
                        System.Drawing.Color bmp1Color = bmp1.GetPixel(x, y);
                        if (bmp1Color.A < 191) //更換邊框顏色
                        {
                            bmp1.SetPixel(x, y, System.Drawing.Color.FromArgb(0xFF, FrameColorR, FrameColorG, FrameColorB));
                        }
                    }
                }
                // Written to the same background folder as the R6 file, alongside it.
                SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R7.png");
                bmp1.Dispose();
            }

            List<string> listResouce = new List<string>();
            // Case 0 takes Font0, case 2 takes Font2, and every other index, including 1, takes
            // Font1.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    // The loops iterate over a copy, so the field lists are never touched while
                    // images are generated.
                    listResouce = new List<string>(listResourceFont0);
                    break;
                default:
                    listResouce = new List<string>(listResourceFont1);
                    break;
                case 2:
                    listResouce = new List<string>(listResourceFont2);
                    break;
            }

            #endregion Background

            // The index boundaries below (32 and 38 here, 28 and 34 in the other branch) assume
            // the list layout the constructor built for the same bIsIntel value.
            if (MainData.Panel_OLED3.bIsIntel == true)
            {
                for (int fontlist = 0; fontlist < listResouce.Count; fontlist++)
                {
                    // Each entry is a pack URI from the constructor; a missing resource makes the
                    // BitmapImage load throw.
                    bmp1 = ImageSourceToBitmap(new BitmapImage(new Uri(listResouce[fontlist], UriKind.Absolute)));
                    if (bmp1 != null)
                    {
                        for (int x = 0; x < bmp1.Size.Width; x++)
                        {
                            for (int y = 0; y < bmp1.Size.Height; y++)
                            {
                                System.Drawing.Color bmp1Color = bmp1.GetPixel(x, y);
                                // Any pixel that is not fully transparent becomes the opaque font
                                // color, so partly transparent edge pixels lose their alpha.
                                // StatusImgTrans, by contrast, keeps alpha.
                                if (bmp1Color.A != 0x00)
                                {
                                    bmp1.SetPixel(x, y, System.Drawing.Color.FromArgb(0xFF, FontColorR, FontColorG, FontColorB));
                                }
                            }
                        }

                        // Titles: the list index names the folder and index + 11 gives the file
                        // code. Index 0 writes title\0\M0-S1-O-R011.png, and index 31 writes
                        // title\31\M0-S1-O-R042.png.
                        if (fontlist < 32)
                        {
                            // Each image is saved upright and then after each clockwise quarter
                            // turn. The digit after R records the turn: 0 upright, 2 after 90
                            // degrees, 1 after 180 and 3 after 270.
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R0" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R2" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R1" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R3" + (fontlist + 11).ToString("D2") + ".png");
                            // The bitmap ends up rotated 270 degrees; it is disposed, not turned
                            // back, so the next image starts from a fresh load.
                            bmp1.Dispose();
                        }
                        else if (fontlist < 38)
                        {
                            // Units: positions 32–37 go to C (code 51), RPM (54), LM (55), V (53),
                            // FPS (52) and PERCENT (56), with the same rotation digits as the
                            // titles.
                            switch (fontlist)
                            {
                                // Position 32 holds unit_01, so it is saved to the C folder.
                                case 32:
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R051.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R251.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R151.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R351.png");
                                    break;
                                case 33:
                                    // Position 33 holds unit_04; the RPM files use code 54.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R054.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R254.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R154.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R354.png");
                                    break;
                                case 34:
                                    // Position 34 holds unit_05; the LM files use code 55.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R055.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R255.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R155.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R355.png");
                                    break;
                                case 35:
                                    // Position 35 holds unit_03; the V files use code 53.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R053.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R253.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R153.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R353.png");
                                    break;
                                case 36:
                                    // Position 36 holds unit_07; the FPS files use code 52.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R052.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R252.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R152.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R352.png");
                                    break;
                                case 37:
                                    // Position 37 holds unit_08; the PERCENT files use code 56.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R056.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R256.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R156.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R356.png");
                                    break;
                            }
                            // A single dispose after the switch covers all six unit cases.
                            bmp1.Dispose();
                        }
                        else
                        {
                            // Digits: index 38 writes number\0\M0-S1-O-R000.png, and index 48, the
                            // point image, writes number\10\M0-S1-O-R010.png, using the same four
                            // rotations.
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 38).ToString() + "\\M0-S1-O-R0" + (fontlist - 38).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 38).ToString() + "\\M0-S1-O-R2" + (fontlist - 38).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 38).ToString() + "\\M0-S1-O-R1" + (fontlist - 38).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 38).ToString() + "\\M0-S1-O-R3" + (fontlist - 38).ToString("D2") + ".png");
                            bmp1.Dispose();
                        }
                    }
                }
            }
            else
            {
                // This branch runs the same load, recolor and four-rotation steps over the shorter
                // 45-entry list.
                for (int fontlist = 0; fontlist < listResouce.Count; fontlist++)
                {
                    bmp1 = ImageSourceToBitmap(new BitmapImage(new Uri(listResouce[fontlist], UriKind.Absolute)));
                    if (bmp1 != null)
                    {
                        for (int x = 0; x < bmp1.Size.Width; x++)
                        {
                            for (int y = 0; y < bmp1.Size.Height; y++)
                            {
                                System.Drawing.Color bmp1Color = bmp1.GetPixel(x, y);
                                if (bmp1Color.A != 0x00)
                                {
                                    // As in the other branch, every pixel that is not fully
                                    // transparent becomes the opaque font color.
                                    bmp1.SetPixel(x, y, System.Drawing.Color.FromArgb(0xFF, FontColorR, FontColorG, FontColorB));
                                }
                            }
                        }

                        // Titles are indices 0–27 here, so the file codes run from 11 (R011) to 38
                        // (R038).
                        if (fontlist < 28)
                        {
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R0" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R2" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R1" + (fontlist + 11).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\title\\" + fontlist + "\\M0-S1-O-R3" + (fontlist + 11).ToString("D2") + ".png");
                            // The bitmap is disposed still rotated, as in the other branch.
                            bmp1.Dispose();
                        }
                        else if (fontlist < 34)
                        {
                            // Positions 28–33 map to the same unit folders as in the other branch,
                            // but with codes 41–46 instead of 51–56.
                            switch (fontlist)
                            {
                                // Position 28 holds unit_01 and is saved to the C folder with code
                                // 41.
                                case 28:
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R041.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R241.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R141.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R341.png");
                                    break;
                                case 29:
                                    // Position 29 holds unit_04; the RPM files use code 44.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R044.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R244.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R144.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R344.png");
                                    break;
                                case 30:
                                    // Position 30 holds unit_05; the LM files use code 45.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R245.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R145.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R345.png");
                                    break;
                                case 31:
                                    // Position 31 holds unit_03; the V files use code 43.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R043.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R243.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R143.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R343.png");
                                    break;
                                case 32:
                                    // Position 32 holds unit_07; the FPS files use code 42.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R042.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R242.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R142.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R342.png");
                                    break;
                                case 33:
                                    // Position 33 holds unit_08; the PERCENT files use code 46.
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R046.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R246.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R146.png");
                                    bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                    SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R346.png");
                                    break;
                            }
                            bmp1.Dispose();
                        }
                        else
                        {
                            // Digits start at index 34: index 34 writes number\0\M0-S1-O-R000.png,
                            // and index 44, the point image, writes number\10\M0-S1-O-R010.png.
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 34).ToString() + "\\M0-S1-O-R0" + (fontlist - 34).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 34).ToString() + "\\M0-S1-O-R2" + (fontlist - 34).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 34).ToString() + "\\M0-S1-O-R1" + (fontlist - 34).ToString("D2") + ".png");
                            bmp1.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                            SaveHWMonitorImage(bmp1, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\number\\" + (fontlist - 34).ToString() + "\\M0-S1-O-R3" + (fontlist - 34).ToString("D2") + ".png");
                            bmp1.Dispose();
                        }
                    }
                }
            }
            #region CPU_Status
            // If the stored CPU name reads as empty, no CPU image is written, and any existing
            // C_CPU files stay as they were.
            string sCPU_Name = "";
            if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
            {
                sCPU_Name = MainData.GetRegKey("LED", "App.CPU_Name");

                // startstr starts at -1, so the INTEL search always runs, and AMD is searched only
                // when INTEL is not found. Both searches ignore case through ToUpper, but
                // Substring keeps the original casing: "ABC Intel XYZ" becomes "Intel XYZ".
                int startstr = -1;
                if (startstr.Equals(-1))
                    startstr = sCPU_Name.ToUpper().IndexOf("INTEL");
                if (startstr.Equals(-1))
                    startstr = sCPU_Name.ToUpper().IndexOf("AMD");

                // A name containing neither INTEL nor AMD produces no CPU image.
                if (!startstr.Equals(-1))
                {
                    sCPU_Name = sCPU_Name.Substring(startstr);
                    // The four files are named C_CPU-0, -2, -1 and -3 directly under the HWMonitor
                    // folder.
                    StatusImgTrans(sCPU_Name, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\C_CPU");
                }
            }
            #endregion
            #region VGA_Status
            // The VGA and DDR values go to StatusImgTrans without filtering; an empty value is
            // drawn as a single space, so their images are still written.
            StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\C_VGA");

            #endregion
            #region DDR_Status
            StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\C_DDR");
            #endregion
            // Called with true only after every image has been written; the spinner and the mask
            // are cleared afterwards.
            MainData.Panel_OLED3.Close_HWCustomize(true);

            // Stopping the storyboard ends the forever-repeating rotation started at the top of
            // this method.
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
            // Sends the same hide-mask command that UserControl_Loaded sends, undoing the show
            // command at the start.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Copies the pixels of a WPF bitmap into a new 32bpp ARGB GDI+ bitmap, which
        /// the caller owns and must dispose. The cast throws InvalidCastException when the source
        /// is not a BitmapSource. CopyPixels writes the source bytes into the locked buffer without
        /// converting them. The buffer holds Height × Stride bytes: for example, 100 by 40 pixels
        /// give a stride of 400 and 16000 bytes. Int32Rect.Empty selects the whole image.
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource bitmapSource = (BitmapSource)imageSource;
            // The target format is always 32bpp ARGB, whatever the source format is.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bitmapSource.CopyPixels(System.Windows.Int32Rect.Empty, bitmapData.Scan0,
                   bitmapData.Height * bitmapData.Stride, bitmapData.Stride);
            // Callers go on to use GetPixel and SetPixel, which need the bits unlocked first.
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }

        /// <summary>
        /// Renders one status string in the selected font and the font color, and saves it as four
        /// PNGs named filepath-0, -2, -1 and -3: upright, then after each clockwise quarter turn.
        /// Along the way it sets the text, font and color of tbxStatusText_Copy, and the measuring
        /// and drawing read the text back from that control.
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            // Null or empty becomes a single space, so the string that is measured and drawn is
            // never empty.
            if (string.IsNullOrEmpty(status))
            {
                status = " ";
            }

            // The 218 by 70 bitmap only supplies a Graphics for MeasureString; its size does not
            // limit the measurement, and nothing is drawn on it.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(218, 70); //先產生一張假圖，之後用來計算出字串大小
            System.Drawing.Bitmap tmpbmp = null;
            int high = 0;
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            System.Drawing.Text.PrivateFontCollection myFonts = new System.Drawing.Text.PrivateFontCollection();

            // Uses the same index mapping as ChangeFontFamily: 1 is ONE_CND_Fonts, 2 is Square721
            // BT, and 0 or any other value is DINPro. The font files are loaded from a fixed
            // folder under the root of the system drive, and AddFontFile throws if the file is not
            // there.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 1:
                    myFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\ONE_CND_Fonts-Regular.ttf");
                    // The WPF copy of the text gets the matching font from another assembly's pack
                    // URI; only the GDI+ font loaded into myFonts affects the saved images.
                    tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    myFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\squ721rm.ttf");
                    tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    break;
                default:
                    myFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\DINPro.otf");
                    tbxStatusText_Copy.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    break;
            }

            // The string goes through the text box; the next lines read it back from there to
            // measure and draw it.
            tbxStatusText_Copy.Text = status;
            // Families[0] is the one family just added. Size 55 is in points, the Font default
            // unit; GenericTypographic measures without the default padding, and a width of
            // Int32.MaxValue means the text never wraps.
            System.Drawing.SizeF sizeTest = g.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font(myFonts.Families[0], 55), Int32.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            // The width gets a margin of 200 pixels on top of the measured width, and
            // Convert.ToInt16 rounds: a measured 412.6 gives 413 + 200 = 613. Convert.ToInt16
            // throws OverflowException for values above 32767.
            int width = System.Convert.ToInt16(sizeTest.Width) + 200;
            high = System.Convert.ToInt16(sizeTest.Height);//產生正確高度
            // The height is clamped: anything above 85 or not positive becomes 85, so a measured
            // 62.4 gives 62 and 97 gives 85. Text taller than 85 pixels is centered and falls off
            // the top and bottom of the bitmap.
            if (high > 85)
            {
                high = 85;
            }
            else if (high <= 0)
            {
                high = 85;
            }
            // A new bitmap starts fully transparent, which the recolor loop relies on to tell text
            // pixels from background.
            tmpbmp = new System.Drawing.Bitmap(width, high);

            // The layout rectangle covers the whole bitmap, so the centered alignment below
            // centers the text in the full width, including the 200-pixel margin.
            System.Drawing.RectangleF drawRect = new System.Drawing.RectangleF(0, 0, tmpbmp.Width, tmpbmp.Height); //建立矩型區域
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(tmpbmp);
            // These quality modes apply only to this Graphics, not to the measuring one.
            g2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            // Anti-aliased text gives edge pixels partial alpha, which the recolor step then
            // keeps.
            g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            System.Drawing.StringFormat sft = new System.Drawing.StringFormat();
            sft.Alignment = System.Drawing.StringAlignment.Center;
            sft.LineAlignment = System.Drawing.StringAlignment.Center;
            // The text is drawn in black and centered both ways; its color is replaced pixel by
            // pixel afterwards.
            g2.DrawString(tbxStatusText_Copy.Text, new System.Drawing.Font(myFonts.Families[0], 55), System.Drawing.Brushes.Black, drawRect, sft);
            // Flush makes sure all drawing has reached the bitmap before GetPixel reads it.
            g2.Flush();

            #region 換顏色
            int red = FontColorR;
            int green = FontColorG;
            int blue = FontColorB;
            // Every pixel with nonzero alpha takes the font color but keeps its own alpha, so
            // anti-aliased edges stay smooth; fully transparent pixels are skipped.
            for (int x = 0; x < tmpbmp.Size.Width; x++)
            {
                for (int y = 0; y < tmpbmp.Size.Height; y++)
                {
                    System.Drawing.Color bmp2Color = tmpbmp.GetPixel(x, y);
                    if (bmp2Color.A == 0x00)
                    { }
                    else
                    {
                        tmpbmp.SetPixel(x, y, System.Drawing.Color.FromArgb(bmp2Color.A, red, green, blue));
                    }
                }
            }
            // The WPF text box gets the same color, so it matches the saved images.
            tbxStatusText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
            #endregion

            // The files go to filepath with -N.png appended, for example C_CPU-0.png, followed by
            // -2, -1 and -3 after each clockwise quarter turn, the same 0/2/1/3 order as the glyph
            // images. They are saved at the rendered size, without SaveHWMonitorImage's scaling.
            tmpbmp.Save(filepath + "-0.png");
            tmpbmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tmpbmp.Save(filepath + "-2.png");
            tmpbmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tmpbmp.Save(filepath + "-1.png");
            tmpbmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            tmpbmp.Save(filepath + "-3.png");
            // Only the two bitmaps are disposed here; the bitmap ends up rotated 270 degrees.
            tmpbmp.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Looks the label brush up again and applies it to every combo item, so calling this after
        /// the resources change gives the items the current foreground; it repeats the final loop
        /// of UserControl_Loaded.
        /// </summary>
        public void UI_Refresh()
        {
            for (int i = 0; i < cmbFontFamily.Items.Count; i++)
            {
                (cmbFontFamily.Items[i] as Label).Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
            }
        }
    }
}

/*
 * Lets the user pick a frame color, a font color and one of three fonts for a hardware-monitor
 * screen, previews the choice live, and writes recolored PNG images for that screen to disk. The
 * constructor builds per-font lists of source image paths from the ckbHWM_MultiPage and bIsIntel
 * settings on MainData.Panel_OLED3. SetPara loads starting values, and the palette callback, radio
 * handlers and combo handler keep the shared color fields and the preview in step. Button_OK_Click
 * and InitHW then recolor the background and font images, render status text through
 * StatusImgTrans, and save everything under Panel_OLED3.BasePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// Interaction logic for UC_Panel_HWCustomize.xaml
    /// </summary>
    public partial class UC_Panel_HWCustomize : UserControl
    {
        /// <summary>
        /// Selects which color the palette edits. The radio Checked handlers set it, and
        /// ColorChangeCallBack reads it; any value other than 0 or 1 makes the callback change
        /// nothing.
        /// </summary>
        private int iSelect = 0;    //0:FrameColor 1:FontColor
        /// <summary>
        /// Frame color channels. SetPara and ColorChangeCallBack write them; the preview swatches
        /// and the background recolor read them. They start at 0, so any reader that runs before
        /// SetPara sees black.
        /// </summary>
        int FrameColorR, FrameColorG, FrameColorB;
        /// <summary>
        /// Font color channels. The font image recolor, StatusImgTrans and the preview text read
        /// them, and they are written in the same places as the frame channels. Values are expected
        /// in 0 to 255 because several readers cast them to byte.
        /// </summary>
        int FontColorR, FontColorG, FontColorB;
        int Direction = 1;
        /// <summary>
        /// Stays false until the last line of the constructor. The radio and combo handlers that
        /// fire while controls are being set up, such as the SelectedIndex assignment below, return
        /// at once and do not touch the half-built preview.
        /// </summary>
        bool bInit = false;
        /// <summary>
        /// Set only while this control writes numbers into the palette's text boxes. If
        /// ColorChangeCallBack runs during those writes it does nothing, so partly written values
        /// are not copied back into the color fields.
        /// </summary>
        bool IsTextChangeEvent = false;

        /// <summary>
        /// Holds the endless rotation of LCD_Loading built at the end of the constructor.
        /// Button_OK_Click starts it before the file work and stops it afterwards.
        /// </summary>
        Storyboard story = new Storyboard();
        /// <summary>
        /// Absolute source image paths for combo index 0. The position of each entry decides where
        /// its recolored copy is saved, so the order must stay fixed: titles, then the optional
        /// status titles, then seven units, then ten digits and the point.
        /// </summary>
        List<string> listResourceFont0 = new List<string>();
        /// <summary>
        /// Source paths for combo index 1, read from the font1 folder. They use the same layout as
        /// listResourceFont0.
        /// </summary>
        List<string> listResourceFont1 = new List<string>();
        /// <summary>
        /// Source paths for combo index 2, read from the font2 folder. They use the same layout as
        /// listResourceFont0.
        /// </summary>
        List<string> listResourceFont2 = new List<string>();

        /// <summary>
        /// Hooks the palette, fills the font combo, loads the preview picture, builds the three
        /// source lists and prepares the spinner. The lists are built from the MultiPage and
        /// bIsIntel values as they stand at construction, so a later change to those settings only
        /// reaches the lists through a new instance.
        /// </summary>
        public UC_Panel_HWCustomize()
        {
            InitializeComponent();

            //item color setup
            byte[][] itemcolor = new byte[4][];
            // Hands the palette an array of four unallocated rows and a red starting color. What
            // InitBlockColor does with them is decided inside ColorPalette.
            ColorPalette.InitBlockColor(itemcolor, new byte[] {255,0,0});
            ColorPalette.ColorBlockFocus = 0;
            // Combines ColorChangeCallBack with whatever delegate the palette already holds. The
            // palette then calls it together with any earlier handlers, and the method's own guard
            // decides whether a given call changes anything.
            ColorPalette.SetColorCallback = ColorPalette.SetColorCallback + ColorChangeCallBack;
            ColorPalette.RainbowColor.Visibility = System.Windows.Visibility.Collapsed;

            //font list
            Label obj0 = new Label()
            {
                Content = this.TryFindResource("DD_StringMEG") as string,
                FontSize = 28,
                FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#DINPro"),
            };
            // The three labels differ only in font family. Their order here is DINPro,
            // ONE_CND_Fonts, Square721 BT, and that index order is what ChangeFontFamily,
            // StatusImgTrans and the listResourceFont lists key on.
            Label obj1 = new Label()
            {
                Content = this.TryFindResource("DD_StringMEG") as string,
                FontSize = 28,
                FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts"),
            };
            Label obj2 = new Label()
            {
                Content = this.TryFindResource("DD_StringMEG") as string,
                FontSize = 28,
                FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#Square721 BT"),
            };

            //preview image
            UpdateImageSource(ImgV, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\DYNAMIC DASHBOARD\Images\HW Monitor", "img_ms4490_hwmonitor_customize_180x387.png"));

            // Clearing first means the combo holds exactly the three labels added below, so
            // indexes 0 to 2 line up with the three source lists.
            cmbFontFamily.Items.Clear();
            cmbFontFamily.Items.Add(obj0);
            cmbFontFamily.Items.Add(obj1);
            cmbFontFamily.Items.Add(obj2);
            // Runs while bInit is still false, so CmbFontFamily_SelectionChanged returns early.
            // UserControl_Loaded applies the font to the preview later, and SetPara can replace
            // this index.
            cmbFontFamily.SelectedIndex = 1;

            //HW Panel
            string Path_Res_Panel = "";
            // IsChecked is a nullable bool, so == false is true only for an explicit false. A null
            // (indeterminate) checkbox takes the MultiHWMonitor branch, and every other check of
            // this form in this file behaves the same way.
            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
            {
                // Single-page source folder. The font0, font1 and font2 subfolders under it hold
                // the images listed below.
                Path_Res_Panel = @"PELRAVEL Center\DYNAMIC DASHBOARD\HWMonitor\";
            }
            else
            {
                // Multi-page source folder. It has the same subfolder layout, but the lists built
                // for it leave out the three status titles.
                Path_Res_Panel = @"PELRAVEL Center\DYNAMIC DASHBOARD\MultiHWMonitor\";
            }

            // The two branches build lists of the same length and order. Only title indexes 1 to 4
            // name different images, so the index arithmetic in the writers fits either branch.
            if (MainData.Panel_OLED3.bIsIntel.Equals(true))
            {
                // Each list is cleared before it is filled, so its contents come only from this
                // pass.
                listResourceFont0.Clear();
                // Each path is Path_ProgramData, then Path_Res_Panel, then a font folder and file
                // name, joined with no added separator. Path_ProgramData must therefore end in a
                // separator. With the checkbox unchecked, this entry resolves to the HWMonitor
                // folder, then font0, then hw_monitor_cus_font2_title_cpu_core_temp.png.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_core_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_socket_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_mos_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_pch_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_t_sen_1_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_t_sen_2_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_fan.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_pump_sys_fan1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_pump_sys_fan2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan3.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan4.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan5.png");
                // This entry is title index 15 and sits between system_fan5 and system_fan7. The
                // writers depend on its position in the list, not on its file name.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + @"\font0\hw_monitor_cus_font2_title_system_fan6.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan7.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ez_conn_fan.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_w_flow.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_voltage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ddr_voltage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_usage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_gpu_usage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ram_usage.png");
                // Title index 24, the last of the 25 titles present in both modes. Multi-page
                // writers treat indexes 0 to 24 as titles because of this count.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    // Single-page mode appends three status titles at indexes 25 to 27. That is
                    // why single-page writers treat i < 28 as a title and multi-page writers use i
                    // < 25.
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_status.png");
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ddr_status.png");
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monito_cus_font2_title_gpu_status.png");
                }

                // First unit. It is index 28 in single-page mode and 25 in multi-page mode. The
                // seven units go by position to the C, RPM, LM, V, FPS, PERCENT and F folders, in
                // this exact order.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_c.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_rpm.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_lm.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_v.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_fps.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_percent.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_f.png");
                // Digits follow the units. In single-page mode num_0 is index 35 and num_point is
                // index 45, saved to number folders 0 to 10. In multi-page mode the same images
                // sit at 32 to 42.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_0.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_3.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_4.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_5.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_6.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_7.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_8.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_9.png");
                // The point image is last, so it lands in number folder 10 after digits 0 to 9.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_point.png");

                // Combo index 1 list: 25 titles, optional 3 status titles, 7 units, 11 digit
                // images, in the same order as listResourceFont0.
                listResourceFont1.Clear();
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_core_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_socket_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_mos_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_pch_temp_1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_t_sen_1_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_t_sen_2_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_fan.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_pump_sys_fan1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_pump_sys_fan2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan3.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan4.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan5.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan6.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan7.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ez_conn_fan.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_w_flow.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_voltage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ddr_voltage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_usage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_gpu_usage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ram_usage.png");
                // Index 24, the last shared title. The status titles, when present, come straight
                // after it.
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_status.png");
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ddr_status.png");
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monito_cus_font1_title_gpu_status.png");
                }

                // Unit block for this font. Its seventh entry maps to the F folder, matching the
                // case order in the writers.
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_c.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_rpm.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_lm.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_v.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_fpt.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_percent.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_f.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_0.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_3.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_4.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_5.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_6.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_7.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_8.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_9.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_point.png");

                // Combo index 2 list, read from the font2 folder. Its file names carry font3, but
                // only the list position matters to the writers.
                listResourceFont2.Clear();
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_core_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_socket_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_mos_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_pch_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_t_sen_1_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_t_sen_2_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_fan.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_pump_sys_fan1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_pump_sys_fan2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan3.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan4.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan5.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan6.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan7.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ez_conn_fan.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_w_flow.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_voltage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ddr_voltage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_usage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_gpu_usage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ram_usage.png");
                // Last shared title at index 24, the same slot as in the other two lists.
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_status.png");
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ddr_status.png");
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monito_cus_font3_title_gpu_status.png");
                }

                // Units start here, right after the titles, so their indexes match the other
                // lists.
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_c.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_rpm.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_lm.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_v.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monito_cus_font3_unit_fps.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_percent.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_f.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_0.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_3.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_4.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_5.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_6.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_7.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_8.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_9.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_point.png");
            }
            else
            {
                // Lists for the non-bIsIntel case. Counts and order match the branch above, so
                // title index 0 and everything from index 5 on refer to the same kinds of image.
                listResourceFont0.Clear();
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_core_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_mos_temp.png");
                // Title index 3 in this branch. It takes the place held by mos_temp in the other
                // branch, which that branch stores at index 3 as well.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monito_cus_font2_title_chipseta_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_chipsetb_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_t_sen_1_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_t_sen_2_temp.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_fan.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_pump_sys_fan1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_pump_sys_fan2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan3.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan4.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan5.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan6.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_system_fan7.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ez_conn_fan.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_w_flow.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_voltage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ddr_voltage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_usage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_gpu_usage.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ram_usage.png");
                // Index 24 again closes the shared titles, keeping multi-page units at 25.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    // Same three optional status titles at 25 to 27, added only when the checkbox
                    // is explicitly unchecked.
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_cpu_status.png");
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_title_ddr_status.png");
                    listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monito_cus_font2_title_gpu_status.png");
                }

                // Units begin at 28 (single-page) or 25 (multi-page), the same split as in the
                // other branch.
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_c.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_rpm.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_lm.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_v.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_fps.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_percent.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_unit_f.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_0.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_1.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_2.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_3.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_4.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_5.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_6.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_7.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_8.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_9.png");
                listResourceFont0.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font0\\hw_monitor_cus_font2_num_point.png");

                // Combo index 1 list for this branch, with the same layout as listResourceFont0
                // here.
                listResourceFont1.Clear();
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_core_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_mos_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monito_cus_font1_title_chipseta_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_chipsetb_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_t_sen_1_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_t_sen_2_temp.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_fan.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_pump_sys_fan1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_pump_sys_fan2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan3.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan4.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan5.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan6.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_system_fan7.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ez_conn_fan.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_w_flow.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_voltage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ddr_voltage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_usage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_gpu_usage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ram_usage.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_cpu_status.png");
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_title_ddr_status.png");
                    listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monito_cus_font1_title_gpu_status.png");
                }

                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_c.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_rpm.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_lm.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_v.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_fpt.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_percent.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_unit_f.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_0.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_1.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_2.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_3.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_4.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_5.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_6.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_7.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_8.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_9.png");
                listResourceFont1.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font1\\hw_monitor_cus_font1_num_point.png");

                // Combo index 2 list for this branch, read from the font2 folder.
                listResourceFont2.Clear();
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_core_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_mos_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monito_cus_font3_title_chipseta_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_chipsetb_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_t_sen_1_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_t_sen_2_temp.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_fan.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_pump_sys_fan1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_pump_sys_fan2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan3.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan4.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan5.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan6.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_system_fan7.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ez_conn_fan.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_w_flow.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_voltage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ddr_voltage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_usage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_gpu_usage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ram_usage.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_fram_rate.png");

                //HW
                if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                {
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_cpu_status.png");
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_title_ddr_status.png");
                    listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monito_cus_font3_title_gpu_status.png");
                }

                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_c.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_rpm.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_lm.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_v.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monito_cus_font3_unit_fps.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_percent.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_unit_f.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_0.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_1.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_2.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_3.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_4.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_5.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_6.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_7.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_8.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_9.png");
                listResourceFont2.Add(DataCenter.PlatformInfo.Path_ProgramData + Path_Res_Panel + "font2\\hw_monitor_cus_font3_num_point.png");
            }

            // Turns from 0 to 3600 degrees in 20 seconds, which is ten full turns at 180 degrees
            // per second. It repeats until Button_OK_Click stops the storyboard.
            DoubleAnimation daAngle = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform = new RotateTransform();
            // A new RotateTransform is attached before targeting. The property path
            // RenderTransform.Angle can only resolve when the render transform is a
            // RotateTransform.
            LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(daAngle, LCD_Loading);
            // The animation targets LCD_Loading's transform angle. The storyboard therefore needs
            // no name scope, and story.Begin can be called without a container argument.
            Storyboard.SetTargetProperty(daAngle, new PropertyPath("RenderTransform.Angle"));
            daAngle.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(daAngle);

            // Set last. Every handler guarded by bInit ignores the events raised while the
            // controls above were being configured.
            bInit = true;
        }

        /// <summary>
        /// Loads a file into an Image with CacheOption OnLoad. The whole picture is read into
        /// memory during EndInit, so the file is not kept open afterwards.
        /// UriKind.RelativeOrAbsolute accepts either form; the constructor passes an absolute path
        /// under Program Files (x86).
        /// </summary>
        private void UpdateImageSource(Image imageView, string path)
        {
            BitmapImage bitmapImageSource = new BitmapImage();
            bitmapImageSource.BeginInit();
            bitmapImageSource.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImageSource.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            bitmapImageSource.EndInit();
            imageView.Source = bitmapImageSource;
        }

        /// <summary>
        /// Refreshes the preview from the stored color fields each time the control loads. The
        /// frame color goes to the palette text boxes, the frame swatch and both borders; the font
        /// color goes to the font swatch and the preview text.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the spinner overlay. It is shown only while Button_OK_Click is writing files.
            Canvas_Loading.Visibility = Visibility.Collapsed;

            //init param
            IsTextChangeEvent = true;
            // Only the frame color is written to the palette. This matches iSelect 0, the frame
            // mode that SetPara selects, and the guard flag around these writes stops
            // ColorChangeCallBack from acting on them.
            ColorPalette.Text_ColorR.Text = FrameColorR.ToString();
            ColorPalette.Text_ColorG.Text = FrameColorG.ToString();
            ColorPalette.Text_ColorB.Text = FrameColorB.ToString();
            IsTextChangeEvent = false;
            // In an unchecked context the (byte) cast keeps only the low eight bits. A stored 255
            // shows as 255, but 256 would show as 0, so the fields must stay within 0 to 255.
            FrameColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordH.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            bordV.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)FrameColorR, (byte)FrameColorG, (byte)FrameColorB));
            FontColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));
            tbxPreText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)FontColorR, (byte)FontColorG, (byte)FontColorB));

            //init font border
            ChangeFontFamily();
            //init font color
            for (int i = 0; i < cmbFontFamily.Items.Count; i++)
            {
                (cmbFontFamily.Items[i] as Label).Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
            }
        }

        /// <summary>
        /// Reads the theme brush again for the three combo labels, repeating the coloring done in
        /// UserControl_Loaded. If the resource is missing or is not a SolidColorBrush, the as cast
        /// yields null and each label's Foreground is set to null.
        /// </summary>
        public void UI_Refresh()
        {
            for (int i = 0; i < cmbFontFamily.Items.Count; i++)
            {
                (cmbFontFamily.Items[i] as Label).Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
            }
        }

        // Interface function
        public void SetPara(int direct, int _FrameColorR, int _FrameColorG, int _FrameColorB, int _FontColorR, int _FontColorG, int _FontColorB, int _select)
        {
            // Stores the direction and the six channels. Nothing here repaints the swatches;
            // UserControl_Loaded paints them from these fields, and Button_OK_Click or InitHW use
            // them to recolor images.
            Direction = direct;
            FrameColorR = _FrameColorR;
            FrameColorG = _FrameColorG;
            FrameColorB = _FrameColorB;
            FontColorR = _FontColorR;
            FontColorG = _FontColorG;
            FontColorB = _FontColorB;

            // Unchecking and then checking forces the Checked event even when the frame radio was
            // already on. This puts iSelect back to 0 and gives the frame swatch its white border,
            // once bInit is true.
            rdbFrameColor.IsChecked = false;
            rdbFrameColor.IsChecked = true;
            // Changing the index raises SelectionChanged, which applies the matching font to the
            // combo and the preview. Assigning the index already selected raises no event and
            // leaves the font unchanged.
            cmbFontFamily.SelectedIndex = _select;
            // Directions 1 and 3 show the horizontal preview border. Every other value, including
            // 0 and 2, shows the vertical one.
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
        /// Points the palette at the frame color by setting iSelect to 0, and marks the frame
        /// swatch with a white border.
        /// </summary>
        private void RdbFrameColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            iSelect = 0;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255,255,255));
        }

        /// <summary>
        /// Clears the frame swatch border when the frame radio loses its check.
        /// </summary>
        private void RdbFrameColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = (System.Windows.Media.Brush)Brushes.Transparent;
        }

        /// <summary>
        /// Hover highlight: shows the same white border the checked state uses.
        /// </summary>
        private void RdbFrameColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Removes the frame swatch border when the pointer leaves the radio.
        /// </summary>
        private void RdbFrameColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FrameColor.BorderBrush = (System.Windows.Media.Brush)Brushes.Transparent;
        }

        /// <summary>
        /// Points the palette at the font color by setting iSelect to 1, and marks the font swatch
        /// with a white border.
        /// </summary>
        private void RdbFontColor_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            iSelect = 1;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Clears the font swatch border when the font radio loses its check.
        /// </summary>
        private void RdbFontColor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = (System.Windows.Media.Brush)Brushes.Transparent;
        }

        /// <summary>
        /// Hover highlight for the font swatch.
        /// </summary>
        private void RdbFontColor_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        /// <summary>
        /// Removes the font swatch border when the pointer leaves the radio.
        /// </summary>
        private void RdbFontColor_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!bInit)
                return;
            FontColor.BorderBrush = (System.Windows.Media.Brush)Brushes.Transparent;
        }

        /// <summary>
        /// Invoked through ColorPalette.SetColorCallback. It copies the palette's current RGB into
        /// the frame or font fields chosen by iSelect and repaints the matching preview parts. It
        /// returns null, so a caller that reads the delegate's result gets nothing.
        /// </summary>
        public System.Func<object> ColorChangeCallBack()
        {
            // Skipped while IsTextChangeEvent is set, so this control's own writes into the
            // palette text boxes are not copied back into the fields.
            if (!IsTextChangeEvent)
            {
                switch (iSelect)
                {
                    // Frame mode updates the swatch and both preview borders together, so the
                    // result is right whichever border SetPara made visible.
                    case 0:
                        // GetCurrentRGB is read afresh for each channel and each brush. Items 0, 1
                        // and 2 are taken as red, green and blue, and the brush casts keep only
                        // the low byte of each.
                        FrameColorR = ColorPalette.GetCurrentRGB[0];
                        FrameColorG = ColorPalette.GetCurrentRGB[1];
                        FrameColorB = ColorPalette.GetCurrentRGB[2];
                        FrameColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordH.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        bordV.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                    // Font mode changes only the font swatch and the preview text. The status-text
                    // sample gets its color later, inside StatusImgTrans.
                    case 1:
                        FontColorR = ColorPalette.GetCurrentRGB[0];
                        FontColorG = ColorPalette.GetCurrentRGB[1];
                        FontColorB = ColorPalette.GetCurrentRGB[2];
                        FontColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        tbxPreText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)ColorPalette.GetCurrentRGB[0], (byte)ColorPalette.GetCurrentRGB[1], (byte)ColorPalette.GetCurrentRGB[2]));
                        break;
                    // Any other iSelect value leaves the fields and the preview untouched.
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// cmbFontFamily
        /// </summary>
        private void CmbFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the selection made while the constructor filled the combo. After that, every
            // change goes to ChangeFontFamily.
            if (!bInit)
                return;

            ChangeFontFamily();
        }

        /// <summary>
        /// Maps the combo index to one of the three embedded fonts and applies it to both the combo
        /// and the preview text. Index 1 picks ONE_CND_Fonts and index 2 picks Square721 BT. Every
        /// other index, including 0 and -1 for no selection, falls back to DINPro.
        /// </summary>
        private void ChangeFontFamily()
        {
            switch (cmbFontFamily.SelectedIndex)
            {
                case 1:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#Square721 BT");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#Square721 BT");
                    break;
                default:
                    cmbFontFamily.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#DINPro");
                    tbxPreText.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/"), "./#DINPro");
                    break;
            }
        }

        /// <summary>
        /// HWMonitor Image Save
        /// </summary>
        /// <param name="myBitmap"></param>
        /// <param name="path"></param>
        private void SaveHWMonitorImage(System.Drawing.Bitmap myBitmap, string path)
        {
            // Draws the source onto a new bitmap of the same size and saves that copy. The caller
            // keeps ownership of myBitmap and disposes it after this returns.
            System.Drawing.Bitmap newImg = new System.Drawing.Bitmap(myBitmap.Width, myBitmap.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImg);
            g.DrawImage(myBitmap, 0, 0, myBitmap.Width, myBitmap.Height);
            // Nothing here creates folders, so the target directory must already exist. GDI+ Save
            // throws when it does not, and any existing file at the path is replaced.
            newImg.Save(path, newImg.RawFormat);
            newImg.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Hides the main window's mask and closes the panel with false. No color or font choice is
        /// copied to Panel_OLED3, and no file is written.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            MainData.Panel_OLED3.Close_HWCustomize(false);
        }

        /// <summary>
        /// Commits the current choices: shows the spinner and mask, copies the colors and font
        /// index to Panel_OLED3, recolors and saves the background, font and status images, then
        /// closes the panel with true and hides the overlay. InitHW repeats the same path and file
        /// logic, so any change to output names must be made in both.
        /// </summary>
        internal void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // BasePath here is the source folder under Path_ProgramData, not Panel_OLED3.BasePath.
            // TargetPath is the destination under Panel_OLED3.BasePath. Both must agree with
            // Path_Res_Panel in the constructor.
            string BasePath = "PELRAVEL Center\\DYNAMIC DASHBOARD\\";
            string TargetPath = "\\LCD";

            // Example: single-page mode with bIsIntel true gives a BasePath ending in HWMonitor
            // and a TargetPath of \LCD\Images_693A\HWMonitor\. The background then goes to
            // Panel_OLED3.BasePath plus \LCD\Images_693A\HWMonitor\background\M0-S0-V-R6.png.
            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
            {
                BasePath += "HWMonitor\\";
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    TargetPath += "\\Images_693A\\HWMonitor\\";
                }
                else
                {
                    TargetPath += "\\Images_84DF\\HWMonitor\\";
                } 
            }
            else
            {
                BasePath += "MultiHWMonitor\\";
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    TargetPath += "\\Images_693A\\MultiHWMonitor\\";
                }
                else
                {
                    TargetPath += "\\Images_84DF\\MultiHWMonitor\\";
                }
            }
                
            // The overlay changes run here on the UI thread, before any file is written.
            Canvas_Loading.Visibility = Visibility.Visible;
            // Asks the main UI to show its pop-up mask while images are written. The matching hide
            // is the last line of this method.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            // Starts the LCD_Loading spin built in the constructor.
            story.Begin();

            // Colors and the font index are copied to Panel_OLED3 before any image work. They stay
            // recorded even if a later load or save throws.
            MainData.Panel_OLED3.CurrentHWFrameColorR = FrameColorR;
            MainData.Panel_OLED3.CurrentHWFrameColorG = FrameColorG;
            MainData.Panel_OLED3.CurrentHWFrameColorB = FrameColorB;
            MainData.Panel_OLED3.CurrentHWFontColorR = FontColorR;
            MainData.Panel_OLED3.CurrentHWFontColorG = FontColorG;
            MainData.Panel_OLED3.CurrentHWFontColorB = FontColorB;
            MainData.Panel_OLED3.CurrentHWFontType = cmbFontFamily.SelectedIndex;

            //FrameColor Modify
            System.Drawing.Bitmap ImgFrameColorModify = null;
            // Loads the background template from the source folder. ImageSourceToBitmap returns a
            // 32-bit ARGB GDI+ bitmap that can be edited pixel by pixel.
            ImgFrameColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(DataCenter.PlatformInfo.Path_ProgramData + BasePath + @"hw_monitor_customize_bg.png", UriKind.Absolute)));
            if (ImgFrameColorModify != null)
            {
                // Each pixel with alpha below 191 becomes fully opaque frame color, and pixels at
                // 191 or above keep their color. For example, a pixel with alpha 100 is replaced,
                // while one with alpha 200 is kept.
                for (int x = 0; x < ImgFrameColorModify.Size.Width; x++)
                {
                    for (int y = 0; y < ImgFrameColorModify.Size.Height; y++)
                    {
                        // GetPixel and SetPixel are called per pixel, so the time taken grows with
                        // width times height. All of it runs on the calling thread.
                        System.Drawing.Color c = ImgFrameColorModify.GetPixel(x, y);
                        if (c.A < 191)
                        {
                            ImgFrameColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                        }
                    }
                }

                // Single-page output is named M0-S0-V-R6 and multi-page output M27-S0-V-R0.
                // bIsIntel does not change the name here; only the folder already built into
                // TargetPath differs.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M0-S0-V-R6.png");
                    }
                    else
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M27-S0-V-R0.png");
                    }
                }
                else
                {
                    if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M0-S0-V-R6.png");
                    }
                    else
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M27-S0-V-R0.png");
                    }
                }

                // The edited background is disposed once it is saved. Each font image below is
                // disposed after its own save.
                ImgFrameColorModify.Dispose();
            }

            //Panel Modify
            List<string> resource_font = new List<string>();
            // Index 0 and index 2 take their own lists. Any other index, including -1, takes
            // listResourceFont1, even though ChangeFontFamily shows DINPro for -1. The chosen list
            // is copied, so the loop works on its own snapshot.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    resource_font = new List<string>(listResourceFont0);
                    break;
                case 2:
                    resource_font = new List<string>(listResourceFont2);
                    break;
                default:
                    resource_font = new List<string>(listResourceFont1);
                    break;
            }

            //HW
            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
            {
                // Four writers follow, sharing one recolor step and differing in index ranges.
                // Single-page, this branch, has titles 0 to 27, units 28 to 34 and number images
                // from 35. Multi-page has titles 0 to 24, units 25 to 31 and number images from
                // 32.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        // Each source image is loaded fresh from its absolute path and converted
                        // to an editable bitmap.
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            // Only fully transparent pixels, alpha 0, are painted opaque font
                            // color. Every pixel with alpha above 0 keeps its original color and
                            // alpha.
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // Title example: i = 5 goes to title\5\M0-S1-O-R016.png, because (5 +
                            // 11).ToString("D2") gives "16" after the literal R0. The last title,
                            // i = 27, gives R038.
                            if (i < 28)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 35)
                            {
                                // Each unit index has its own folder and fixed file name. The
                                // order of the cases must match the unit order in the source
                                // lists.
                                switch (i)
                                {
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M0-S1-O-R041.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M0-S1-O-R044.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M0-S1-O-R045.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M0-S1-O-R043.png");
                                        break;
                                    case 32:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M0-S1-O-R042.png");
                                        break;
                                    case 33:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M0-S1-O-R046.png");
                                        break;
                                    case 34:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M0-S1-O-R050.png");
                                        break;
                                }

                                // Disposed once after the switch. For i from 28 to 34 exactly one
                                // case has already saved it.
                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // Numbers: i = 35 goes to number\0\M0-S1-O-R000.png, and the point
                                // at i = 45 goes to number\10\M0-S1-O-R010.png, since D2 pads 0 to
                                // "00" and leaves 10 as "10".
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 35) + @"\M0-S1-O-R0" + (i - 35).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Same recolor step, ranges and file names as the branch above. TargetPath,
                    // fixed earlier from bIsIntel, supplies the folder.
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        // The source paths in resource_font were already chosen for this case by
                        // the constructor's else branch.
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // Titles 0 to 27 follow the same naming, with i + 11 after R0.
                            if (i < 28)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 35)
                            {
                                switch (i)
                                {
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M0-S1-O-R041.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M0-S1-O-R044.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M0-S1-O-R045.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M0-S1-O-R043.png");
                                        break;
                                    case 32:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M0-S1-O-R042.png");
                                        break;
                                    case 33:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M0-S1-O-R046.png");
                                        break;
                                    case 34:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M0-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // Number images 0 to 10 for this case, same names as in the first
                                // writer.
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 35) + @"\M0-S1-O-R0" + (i - 35).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
            }
            else //MultiHW
            {
                // Multi-page writers use the M27 prefix and move every range down by three,
                // because the multi-page lists hold no status titles.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            // Same rule as in the single-page writers: alpha 0 becomes opaque font
                            // color, everything else is kept.
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // The last multi-page title, i = 24, goes to
                            // title\24\M27-S1-O-R035.png.
                            if (i < 25)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M27-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 32)
                            {
                                // Units at indexes 25 to 31 use the same folders and R numbers as
                                // single-page mode, with M27 in place of M0.
                                switch (i)
                                {
                                    case 25:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M27-S1-O-R041.png");
                                        break;
                                    case 26:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M27-S1-O-R044.png");
                                        break;
                                    case 27:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M27-S1-O-R045.png");
                                        break;
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M27-S1-O-R043.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M27-S1-O-R042.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M27-S1-O-R046.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M27-S1-O-R050.png");
                                        break;
                                }

                                // Disposed after whichever unit case ran.
                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // i = 32 goes to number\0\M27-S1-O-R000.png, and the point at i =
                                // 42 goes to number\10\M27-S1-O-R010.png.
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 32) + @"\M27-S1-O-R0" + (i - 32).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Multi-page writer for the non-bIsIntel folder. Its ranges and names are the
                    // same as the branch above.
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // Titles 0 to 24 here too; index 25 is the first unit.
                            if (i < 25)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M27-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 32)
                            {
                                switch (i)
                                {
                                    case 25:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M27-S1-O-R041.png");
                                        break;
                                    case 26:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M27-S1-O-R044.png");
                                        break;
                                    case 27:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M27-S1-O-R045.png");
                                        break;
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M27-S1-O-R043.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M27-S1-O-R042.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M27-S1-O-R046.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M27-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // Number and point images at 32 to 42 map to folders 0 to 10.
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 32) + @"\M27-S1-O-R0" + (i - 32).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
            }          

            //Notes: Intel 文字列較長，不固定位置顯示
            string cpu_status = "";
            // The CPU status image is made only when the CPU name value is not empty and contains
            // one of the two tokens searched below. Otherwise no D_CPU files are written or
            // replaced. GetRegKey is called again on the next line for the same value.
            if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
            {
                cpu_status = MainData.GetRegKey("LED", "App.CPU_Name");
                // i starts at -1, so the first search always runs. IndexOf also returns -1 when a
                // token is absent, which is what the later checks test.
                int i = -1;
                if (i.Equals(-1))
                {
                    // The search runs on an upper-cased copy, so the token matches in any letter
                    // case. The index found there is then applied to the original text.
                    i = cpu_status.ToUpper().IndexOf("INTEL");
                }

                if (i.Equals(-1))
                {
                    // The second token is tried only when the first is not found.
                    i = cpu_status.ToUpper().IndexOf("AMD");
                }

                if (!i.Equals(-1))
                {
                    // Drops everything before the token. For example, if the token starts at index
                    // 4, the first four characters are cut and the rest is rendered.
                    cpu_status = cpu_status.Substring(i);
                    // Writes D_CPU-0.png to D_CPU-3.png in the TargetPath folder.
                    StatusImgTrans(cpu_status, MainData.Panel_OLED3.BasePath + TargetPath + @"D_CPU");
                }
            }

            if (MainData.Panel_OLED3.bIsIntel.Equals(true))
            {
                // VGA and DDR text are always rendered. StatusImgTrans draws an empty or missing
                // value as a single space, and both bIsIntel branches use the same keys and names,
                // so only TargetPath differs.
                StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_VGA");
                StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_DDR");
            }
            else
            {
                StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_VGA");
                StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_DDR");
            }

            // The panel is closed before the spin stops and the overlay and mask are hidden.
            MainData.Panel_OLED3.Close_HWCustomize(true);
            story.Stop();
            Canvas_Loading.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Writes the same images as Button_OK_Click from the current fields and font index,
        /// without the spinner or mask and without closing the panel. It needs SetPara or palette
        /// input first: on a fresh instance all six channels are 0, so every recolored pixel would
        /// be black, and the font index is the constructor's 1.
        /// </summary>
        internal void InitHW()
        {
            // Path building is identical to Button_OK_Click, and both methods must yield the same
            // source and target folders.
            string BasePath = "PELRAVEL Center\\DYNAMIC DASHBOARD\\";
            string TargetPath = "\\LCD";

            // The same nullable check as elsewhere: only an explicit false selects the single-page
            // folders.
            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
            {
                BasePath += "HWMonitor\\";
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    TargetPath += "\\Images_693A\\HWMonitor\\";
                }
                else
                {
                    TargetPath += "\\Images_84DF\\HWMonitor\\";
                }
            }
            else
            {
                BasePath += "MultiHWMonitor\\";
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    TargetPath += "\\Images_693A\\MultiHWMonitor\\";
                }
                else
                {
                    TargetPath += "\\Images_84DF\\MultiHWMonitor\\";
                }
            }              

            // Records the applied choices on Panel_OLED3, as Button_OK_Click does, before any file
            // work.
            MainData.Panel_OLED3.CurrentHWFrameColorR = FrameColorR;
            MainData.Panel_OLED3.CurrentHWFrameColorG = FrameColorG;
            MainData.Panel_OLED3.CurrentHWFrameColorB = FrameColorB;
            MainData.Panel_OLED3.CurrentHWFontColorR = FontColorR;
            MainData.Panel_OLED3.CurrentHWFontColorG = FontColorG;
            MainData.Panel_OLED3.CurrentHWFontColorB = FontColorB;
            MainData.Panel_OLED3.CurrentHWFontType = cmbFontFamily.SelectedIndex;                       

            //FrameColor Modify
            System.Drawing.Bitmap ImgFrameColorModify = null;
            // Source template from Path_ProgramData. Nothing here catches an exception, so a
            // failed load or save ends InitHW and the exception passes to its caller.
            ImgFrameColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(DataCenter.PlatformInfo.Path_ProgramData + BasePath + @"hw_monitor_customize_bg.png", UriKind.Absolute)));
            if (ImgFrameColorModify != null)
            {
                // Alpha below 191 becomes opaque frame color; alpha 191 and above is left as is.
                for (int x = 0; x < ImgFrameColorModify.Size.Width; x++)
                {
                    for (int y = 0; y < ImgFrameColorModify.Size.Height; y++)
                    {
                        System.Drawing.Color c = ImgFrameColorModify.GetPixel(x, y);
                        if (c.A < 191)
                        {
                            ImgFrameColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FrameColorR, FrameColorG, FrameColorB));
                        }
                    }
                }

                // Output name depends only on the page mode: M0-S0-V-R6 for single-page,
                // M27-S0-V-R0 for multi-page.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M0-S0-V-R6.png");
                    }
                    else
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M27-S0-V-R0.png");
                    }
                }
                else
                {
                    if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M0-S0-V-R6.png");
                    }
                    else
                    {
                        SaveHWMonitorImage(ImgFrameColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"background\M27-S0-V-R0.png");
                    }
                }

                // Releases the background bitmap after it is saved.
                ImgFrameColorModify.Dispose();
            }


            //Panel Modify
            List<string> resource_font = new List<string>();
            // Same list choice as Button_OK_Click: 0 and 2 take their own lists, every other index
            // takes listResourceFont1.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 0:
                    resource_font = new List<string>(listResourceFont0);
                    break;
                case 2:
                    resource_font = new List<string>(listResourceFont2);
                    break;
                default:
                    resource_font = new List<string>(listResourceFont1);
                    break;
            }

            //HW
            if (MainData.Panel_OLED3.ckbHWM_MultiPage.IsChecked == false)
            {
                // Single-page writers: titles below 28, units 28 to 34, number images from 35.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        // Each image is loaded, recolored, saved and disposed before the next one,
                        // so only one font bitmap is held at a time.
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            // Fully transparent pixels take the opaque font color; any pixel with
                            // alpha keeps its own color.
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // i = 0 goes to title\0\M0-S1-O-R011.png, because 0 + 11 padded to two
                            // digits is "11".
                            if (i < 28)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M0-S1-O-R0" + (i+11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 35)
                            {
                                // The unit folders and numbers must match the ones used in
                                // Button_OK_Click for the same index.
                                switch (i)
                                {
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M0-S1-O-R041.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M0-S1-O-R044.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M0-S1-O-R045.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M0-S1-O-R043.png");
                                        break;
                                    case 32:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M0-S1-O-R042.png");
                                        break;
                                    case 33:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M0-S1-O-R046.png");
                                        break;
                                    case 34:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M0-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // i = 44, the digit 9, goes to number\9\M0-S1-O-R009.png.
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 35) + @"\M0-S1-O-R0" + (i - 35).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Non-bIsIntel single-page writer; it differs from the branch above only
                    // through TargetPath.
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            if (i < 28)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M0-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 35)
                            {
                                switch (i)
                                {
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M0-S1-O-R041.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M0-S1-O-R044.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M0-S1-O-R045.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M0-S1-O-R043.png");
                                        break;
                                    case 32:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M0-S1-O-R042.png");
                                        break;
                                    case 33:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M0-S1-O-R046.png");
                                        break;
                                    case 34:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M0-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 35) + @"\M0-S1-O-R0" + (i - 35).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
            }
            else //MultiHW
            {
                // Multi-page writers: titles below 25, units 25 to 31, number images from 32, all
                // with the M27 prefix.
                if (MainData.Panel_OLED3.bIsIntel.Equals(true))
                {
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        // Sources come from the multi-page lists built in the constructor, which
                        // are three entries shorter than the single-page ones.
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            // i = 10 goes to title\10\M27-S1-O-R021.png.
                            if (i < 25)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M27-S1-O-R0" + (i+11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 32)
                            {
                                switch (i)
                                {
                                    case 25:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M27-S1-O-R041.png");
                                        break;
                                    case 26:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M27-S1-O-R044.png");
                                        break;
                                    case 27:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M27-S1-O-R045.png");
                                        break;
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M27-S1-O-R043.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M27-S1-O-R042.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M27-S1-O-R046.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M27-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                // i = 35, the digit 3, goes to number\3\M27-S1-O-R003.png.
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 32) + @"\M27-S1-O-R0" + (i - 32).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    // Non-bIsIntel multi-page writer, with the same ranges and names as the branch
                    // above.
                    for (int i = 0; i < resource_font.Count; i++)
                    {
                        System.Drawing.Bitmap ImgFontColorModify = ImageSourceToBitmap(new BitmapImage(new Uri(resource_font[i], UriKind.Absolute)));
                        if (ImgFontColorModify != null)
                        {
                            for (int x = 0; x < ImgFontColorModify.Size.Width; x++)
                            {
                                for (int y = 0; y < ImgFontColorModify.Size.Height; y++)
                                {
                                    System.Drawing.Color c = ImgFontColorModify.GetPixel(x, y);
                                    if (c.A == 0)
                                    {
                                        ImgFontColorModify.SetPixel(x, y, System.Drawing.Color.FromArgb(255, FontColorR, FontColorG, FontColorB));
                                    }
                                }
                            }

                            if (i < 25)
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"title\" + i + @"\M27-S1-O-R0" + (i + 11).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                            else if (i < 32)
                            {
                                switch (i)
                                {
                                    case 25:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\C\M27-S1-O-R041.png");
                                        break;
                                    case 26:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\RPM\M27-S1-O-R044.png");
                                        break;
                                    case 27:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\LM\M27-S1-O-R045.png");
                                        break;
                                    case 28:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\V\M27-S1-O-R043.png");
                                        break;
                                    case 29:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\FPS\M27-S1-O-R042.png");
                                        break;
                                    case 30:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\PERCENT\M27-S1-O-R046.png");
                                        break;
                                    case 31:
                                        SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"unit\F\M27-S1-O-R050.png");
                                        break;
                                }

                                ImgFontColorModify.Dispose();
                            }
                            else
                            {
                                SaveHWMonitorImage(ImgFontColorModify, MainData.Panel_OLED3.BasePath + TargetPath + @"number\" + (i - 32) + @"\M27-S1-O-R0" + (i - 32).ToString("D2") + ".png");
                                ImgFontColorModify.Dispose();
                            }
                        }
                    }
                }
            }

            //Notes: Intel 文字列較長，不固定位置顯示
            string cpu_status = "";
            // CPU status is written only when the value is not empty and holds one of the two
            // tokens, as in Button_OK_Click.
            if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
            {
                cpu_status = MainData.GetRegKey("LED", "App.CPU_Name");
                // Starts at -1 so the first token search always runs.
                int i = -1;
                if (i.Equals(-1))
                {
                    i = cpu_status.ToUpper().IndexOf("INTEL");
                }

                if (i.Equals(-1))
                {
                    i = cpu_status.ToUpper().IndexOf("AMD");
                }

                // When neither token is found, no CPU image is written or replaced.
                if (!i.Equals(-1))
                {
                    cpu_status = cpu_status.Substring(i);
                    StatusImgTrans(cpu_status, MainData.Panel_OLED3.BasePath + TargetPath + @"D_CPU");
                }
            }
            
            // VGA and DDR images are always written. An empty value becomes a single space inside
            // StatusImgTrans.
            if (MainData.Panel_OLED3.bIsIntel.Equals(true))
            {
                StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_VGA");
                StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_DDR");
            }
            else
            {
                StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_VGA");
                StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + TargetPath + @"C_DDR");
            }
        }

        /// <summary>
        /// Converts a WPF bitmap to a GDI+ 32-bit ARGB bitmap by copying raw pixel rows into its
        /// locked buffer. The argument must be a BitmapSource, or the cast throws
        /// InvalidCastException. The caller owns the returned bitmap and must dispose it.
        /// </summary>
        public static System.Drawing.Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            BitmapSource srs = (BitmapSource)imageSource;
            System.Drawing.Bitmap btmap = new System.Drawing.Bitmap(srs.PixelWidth, srs.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // WriteOnly locking gives a buffer to fill without first reading the bitmap's existing
            // contents.
            System.Drawing.Imaging.BitmapData data = btmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, btmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Int32Rect.Empty copies the whole image into a buffer of Height times Stride bytes.
            // The bytes arrive in the source's own pixel format; they match this layout when the
            // source is 32-bit BGRA, which is how Format32bppArgb is stored in memory.
            srs.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            // Unlocking commits the copied pixels. It must happen before GetPixel, SetPixel or
            // Save are used on the bitmap.
            btmap.UnlockBits(data);
            return btmap;
        }

        /// <summary>
        /// Renders one line of text in the selected font and the font color, then saves it in four
        /// rotations as filepath-0.png to filepath-3.png.
        /// </summary>
        private void StatusImgTrans(string status, string filepath)
        {
            // Null or empty text becomes one space, so a measure and an image are still produced.
            if (String.IsNullOrEmpty(status))
                status = " ";

            // oriImg only provides a Graphics for MeasureString. Its 218 by 70 size does not limit
            // the final image.
            System.Drawing.Bitmap oriImg = new System.Drawing.Bitmap(218, 70);
            System.Drawing.Bitmap newImg = null;
            int h = 0;
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(oriImg);
            System.Drawing.Text.PrivateFontCollection privateFonts = new System.Drawing.Text.PrivateFontCollection();
            // Loads the matching font file from disk into a private collection for GDI+ drawing,
            // while the on-screen TextBlock gets the same family from resources. Index 1 and 2
            // pick their own files and any other index uses DINPro.otf, in step with
            // ChangeFontFamily.
            switch (cmbFontFamily.SelectedIndex)
            {
                case 1:
                    // Path.GetPathRoot of the system directory gives the system drive root, for
                    // example C:\, and the install path is appended to it.
                    privateFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\ONE_CND_Fonts-Regular.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#ONE_CND_Fonts");
                    break;
                case 2:
                    privateFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\squ721rm.ttf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#Square721 BT");
                    break;
                default:
                    privateFonts.AddFontFile(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Font\DINPro.otf");
                    tbxStatusText_Copy.FontFamily = new FontFamily(new Uri("pack://application:,,,/UC_Coreliquid;Component/Font/"), "./#DINPro");
                    break;
            }

            // tbxStatusText_Copy holds the text that is measured and drawn. The on-screen copy
            // therefore shows the last status rendered.
            tbxStatusText_Copy.Text = status;
            // Measures at 55 units with GenericTypographic, which leaves out the extra padding
            // GDI+ adds by default, and with no width limit (int.MaxValue). Families[0] is the one
            // font loaded just above.
            System.Drawing.SizeF sizeF = g.MeasureString(tbxStatusText_Copy.Text, new System.Drawing.Font(privateFonts.Families[0], 55), int.MaxValue, System.Drawing.StringFormat.GenericTypographic);
            // Width adds 200 pixels to the measured width. Convert.ToInt16 rounds to the nearest
            // whole number and throws OverflowException above 32767. For example, a measure of
            // 412.6 by 66.3 gives an image 613 wide and 66 high.
            int w = Convert.ToInt16(sizeF.Width) + 200;
            h = Convert.ToInt16(sizeF.Height);
            // Height is capped at 85, and a zero or negative height is also replaced by 85. For
            // example, 92.4 rounds to 92 and becomes 85.
            if (h > 85)
            {
                h = 85;
            }
            else if (h <= 0)
            {
                h = 85;
            }
            newImg = new System.Drawing.Bitmap(w, h);

            // The text is centered both ways in the full image, so the extra 200 pixels of width
            // become about 100 blank pixels on each side.
            System.Drawing.RectangleF rectf = new System.Drawing.RectangleF(0, 0, newImg.Width, newImg.Height);
            System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(newImg);
            // Anti-aliasing leaves partly transparent edge pixels, which the recolor loop below
            // keeps at their partial alpha.
            g1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g1.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            System.Drawing.StringFormat penDraw = new System.Drawing.StringFormat();
            penDraw.Alignment = System.Drawing.StringAlignment.Center;
            penDraw.LineAlignment = System.Drawing.StringAlignment.Center;
            // Drawn in black on a transparent bitmap. Only the alpha of each pixel matters,
            // because the loop below replaces the color.
            g1.DrawString(tbxStatusText_Copy.Text,
                new System.Drawing.Font(privateFonts.Families[0], 55),
                System.Drawing.Brushes.Black,
                rectf,
                penDraw);
            g1.Flush();

            // Every pixel with alpha above 0 takes the font color and keeps its own alpha, so
            // edges stay partly transparent; alpha 0 pixels remain transparent. For example, an
            // edge pixel of alpha 128 becomes font color at alpha 128.
            int R = FontColorR, G = FontColorG, B = FontColorB;
            for (int x = 0; x < newImg.Size.Width; x++)
            {
                for (int y = 0; y < newImg.Size.Height; y++)
                {
                    System.Drawing.Color c = newImg.GetPixel(x, y);
                    if (c.A != 0)
                    {
                        newImg.SetPixel(x, y, System.Drawing.Color.FromArgb(c.A, R, G, B));
                    }
                }
            }
            // Colors the on-screen text sample with the same font color.
            tbxStatusText_Copy.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)R, (byte)G, (byte)B));

            //旋轉存檔
            newImg.Save(filepath + "-0.png");
            // Each RotateFlip turns the image a further 90 degrees clockwise. So -2 holds the 90
            // degree version, -1 the 180 degree version and -3 the 270 degree version, while -0 is
            // unrotated.
            newImg.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newImg.Save(filepath + "-2.png");

            newImg.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newImg.Save(filepath + "-1.png");
            newImg.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
            newImg.Save(filepath + "-3.png");
            // Releases the rendered image and the measuring bitmap once all four files are
            // written.
            newImg.Dispose();
            oriImg.Dispose();
        }
    }
}

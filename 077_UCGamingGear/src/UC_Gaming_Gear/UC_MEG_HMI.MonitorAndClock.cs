/*
 * Builds the vertical LCD preview for a hardware-monitor page and a clock page inside a WPF user
 * control, and handles the design radio buttons, the customize panel and the list of selected
 * metrics. HWM_Multi_preview draws a GDI+ bitmap of up to six rows, one per checked box in
 * checkboxCollection, converts it to a WPF BitmapImage and shows it in LCD_previewV.
 * RadioButton_HardwareMonitorV_Checked sets CurrentHWDesignIndex from the button's name and calls
 * that preview when bFWver is set. It then either restarts the GIF background in _CGIFParseV or
 * loads static PNG layers. Close_HWCustomize saves the colour and font fields to the registry and
 * re-checks the fourth design button so the preview is rebuilt. CheckHMlist turns checkbox states
 * into temp_check_list and clears bEditCheck; the Checked handlers set bEditCheck again, and the
 * clock handler restarts the clock GIF on the UI thread after a short delay.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {

        // 預覽 Hardware Monitor
        private void HWM_Multi_preview()
        {
            // Any exception in here, such as a missing PNG, is caught and logged at the end, so a
            // failed preview leaves LCD_previewV empty instead of throwing into the caller.
            try
            {
                // The preview is cleared first, so if anything below fails the old picture is not
                // left on screen.
                LCD_previewV.Source = null;

                // These are the layered overlay images of the static design-4 view; clearing them
                // stops them showing on top of the composed preview.
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;

                BitmapImage bitmapImage = new BitmapImage();

                // Maps the design index to an image folder number: 1 becomes style3, 2 becomes
                // style1 and 3 becomes style2. Index 4 and any other value keep 1, so design 4
                // still takes its separator line from the style1 folder.
                int MultiStyle = 1;
                switch (CurrentHWDesignIndex)
                {
                    case 1:
                        MultiStyle = 3;
                        break;
                    case 2:
                        MultiStyle = 1;
                        break;
                    case 3:
                        MultiStyle = 2;
                        break;
                    default:
                        break;
                }

                // Default canvas for designs other than 4; the design-4 branch swaps it and its
                // Graphics for a scaled background.
                Bitmap bitmap_preview = new Bitmap(276, 460);
                Graphics g = Graphics.FromImage(bitmap_preview);

                // iItem counts every checkbox visited, checked or not, so it names the metric by
                // its place in checkboxCollection; iPos counts only the rows actually drawn, from
                // 1 up to 6.
                int iItem = 1;
                int iPos = 1;   // 位置
                // Design 4 is the customize layout: each row is built from a separate icon, title,
                // digit and unit image, drawn over a background picture.
                if (CurrentHWDesignIndex == 4)
                {
                    bitmap_preview = new Bitmap(BasePath + @"\LCD\Dynamic\monitor_customize_one_page.png");
                    // Replaces the loaded background with a copy scaled to 280x470, and the
                    // Graphics below is re-created so drawing goes onto this copy.
                    bitmap_preview = new Bitmap(bitmap_preview, 280, 470);
                    g = Graphics.FromImage(bitmap_preview);
                    // Start values only: title and unit are reloaded for each drawn row, and point
                    // is the same digit image on every row.
                    Bitmap title = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_title_1_s.png");
                    Bitmap unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_5_s.png");
                    Bitmap point = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_0_s.png");
                    // The iteration order of checkboxCollection decides both the row order and the
                    // title image each metric gets.
                    foreach (System.Windows.Controls.CheckBox cb in checkboxCollection)
                    {
                        if (cb.IsChecked == true)
                        {
                            Bitmap temp_bitmap;

                            // Picks the row icon by checkbox name; fan speed and fan percentage
                            // share one fan icon, and any name not listed falls back to the CPU
                            // icon.
                            switch (cb.Name)
                            {
                                case "CheckBox_HardwareMonitor_CPU_Temperature_new":
                                case "CheckBox_HardwareMonitor_CPU_Frequency_new":
                                case "CheckBox_HardwareMonitor_CPU_Usage_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_cpu.png");
                                        break;
                                    }

                                case "CheckBox_HardwareMonitor_GPU_Clock_new":
                                case "CheckBox_HardwareMonitor_GPU_Temerature_new":
                                case "CheckBox_HardwareMonitor_GPU_Usage_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_gpu.png");
                                        break;
                                    }

                                case "CheckBox_HardwareMonitor_CPU_CPUFan_new":
                                case "CheckBox_HardwareMonitor_CPU_CPUFanF_new":
                                case "CheckBox_HardwareMonitor_CPU_PumpFan1_new":
                                case "CheckBox_HardwareMonitor_GPU_GPUFan_new":
                                case "CheckBox_HardwareMonitor_GPU_GPUFanF_new":
                                case "WrapPanel_HardwareMonitor_SystemFan_new":
                                case "WrapPanel_HardwareMonitor_SystemFanF_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_fan.png");
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_MOS_Temerature_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_mos_temp.png");
                                        break;
                                    }

                                case "WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_memory.png");
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_More_FPS_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_fps.png");
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_Upload_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_ul_speed.png");
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_Download_new":
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_dl_speed.png");
                                        break;
                                    }
                                default:
                                    {
                                        temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style4_customize\hw_icon_cpu.png");
                                        break;
                                    }
                            }

                            // The title image is chosen by the checkbox's place in the collection,
                            // not by its row. For example, if the third checkbox is the first one
                            // checked, it is drawn on row 1 with hw_monitor_title_3_s.png.
                            title = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_title_" + iItem + "_s.png");
                            //單位
                            //需注意，很多單位是不同於其他的
                            switch (cb.Name)
                            {
                                // Temperature rows show one of two unit images depending on the
                                // platform's Degree_Temperature setting. A name with no case in
                                // this switch keeps the unit from the previous row, or the initial
                                // unit_5 image on the first row.
                                case "CheckBox_HardwareMonitor_CPU_Temperature_new":
                                case "WrapPanel_HardwareMonitor_MOS_Temerature_new":
                                case "CheckBox_HardwareMonitor_GPU_Temerature_new":
                                    {
                                        if (DataCenter.PlatformInfo.Degree_Temperature == 1)
                                        {
                                            unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_10_s.png");      //有du
                                        }
                                        else
                                        {
                                            unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_1_s.png");       //攝氏
                                        }
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_More_FPS_new":
                                    {
                                        unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_2_s.png");
                                        break;
                                    }

                                case "CheckBox_HardwareMonitor_GPU_Clock_new":
                                case "WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new":
                                case "CheckBox_HardwareMonitor_CPU_Frequency_new":
                                    {
                                        // All three frequency rows share this case, but the CPU
                                        // frequency row gets unit_5 while the GPU clock and memory
                                        // frequency rows get unit_3.
                                        if (cb.Name != "CheckBox_HardwareMonitor_CPU_Frequency_new")
                                            unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_3_s.png");
                                        else
                                            unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_5_s.png");
                                        break;
                                    }

                                case "CheckBox_HardwareMonitor_CPU_PumpFan1_new":
                                case "CheckBox_HardwareMonitor_CPU_CPUFan_new":
                                case "CheckBox_HardwareMonitor_GPU_GPUFan_new":
                                case "WrapPanel_HardwareMonitor_SystemFan_new":
                                    {
                                        unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_4_s.png");   //RPM
                                        break;
                                    }

                                case "CheckBox_HardwareMonitor_CPU_Usage_new":
                                case "CheckBox_HardwareMonitor_GPU_Usage_new":
                                case "WrapPanel_HardwareMonitor_SystemFanF_new":
                                case "CheckBox_HardwareMonitor_CPU_CPUFanF_new":
                                case "CheckBox_HardwareMonitor_GPU_GPUFanF_new":
                                    {
                                        unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_6_s.png"); //%
                                        break;
                                    }
                                case "WrapPanel_HardwareMonitor_Upload_new":
                                case "WrapPanel_HardwareMonitor_Download_new":
                                    {
                                        unit = new Bitmap(BasePath + @"\LCD\Dynamic\hw_monitor_unit_7_s.png");
                                        break;
                                    }
                            }



                            // Rows are 62 px apart. For iPos = 3, the 56x56 icon goes at x 0, y
                            // 47+124 = 171, and the title and digit go at y 58+124 = 182. The unit
                            // uses a 63 px step, so it lands at y 74+126 = 200 at x 232. The title
                            // sits at x 57 and the digit at x 145.
                            g.DrawImage(new Bitmap(temp_bitmap, 56, 56), 0, 47 + (62 * (iPos - 1)));
                            // A new icon file is loaded for every row, so each one is disposed as
                            // soon as it has been drawn.
                            temp_bitmap.Dispose();
                            g.DrawImage(new Bitmap(title, 80, 34), 57, 58 + (62 * (iPos - 1)));
                            g.DrawImage(new Bitmap(point, 20, 35), 145, 58 + (62 * (iPos - 1)));
                            g.DrawImage(new Bitmap(unit, 32, 14), 232, 74 + (63 * (iPos - 1)));

                            // Stops after the sixth drawn row, so the last row gets no separator
                            // line and any later checked boxes are left out of the preview.
                            if (iPos == 6)
                                break;

                            //線條
                            Bitmap line = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style" + MultiStyle + @"\preview_bg_line.png");
                            // The separator starts at y 103 + 62*(iPos-1), which is just below the
                            // icon row (47 + 56 = 103).
                            g.DrawImage(new Bitmap(line, 276, 6), 0, 103 + (62 * (iPos - 1)));
                            line.Dispose();

                            iPos++;
                        }
                        // Unchecked boxes also advance iItem, which keeps title numbers tied to
                        // checkbox positions.
                        iItem++;
                    }
                    // Only the last title and unit bitmaps are still referenced at this point, so
                    // these are the ones released here.
                    title.Dispose();
                    unit.Dispose();
                    point.Dispose();
                }
                else
                {
                    // Designs 1 to 3 use one ready-made 276x56 image per metric instead of
                    // building each row from parts.
                    foreach (System.Windows.Controls.CheckBox cb in checkboxCollection)
                    {
                        if (cb.IsChecked == true)
                        {
                            // The MOS temperature box is never drawn in these styles. Because
                            // continue jumps past iItem++, the next checkbox takes the number the
                            // MOS box would have used.
                            if (cb.Name == "WrapPanel_HardwareMonitor_MOS_Temerature_new")
                            {
                                continue;
                            }
                            // The file name comes from the style and the item number. For example,
                            // design 1 (style 3) with iItem 5 loads style3\preview_font03_5.png.
                            Bitmap temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style" + MultiStyle + @"\preview_font0" + MultiStyle + "_" + iItem + ".png");
                            // When Degree_Temperature is 1, items 3, 7 and 10 switch to other
                            // images: 3 uses file 19, 7 uses file 21 and 10 uses file 20. For
                            // example, with style 2, item 7 loads preview_font02_21.png.
                            if (DataCenter.PlatformInfo.Degree_Temperature == 1 && (iItem == 3 || iItem == 7 || iItem == 10))
                            {
                                temp_bitmap = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style" + MultiStyle + @"\preview_font0" + MultiStyle + "_" + (iItem == 3 ? 19 : iItem == 7 ? 21 : 20).ToString() + ".png");
                            }
                            g.DrawImage(new Bitmap(temp_bitmap, 276, 56), 0, 47 + (62 * (iPos - 1)));
                            temp_bitmap.Dispose();

                            // Same six-row limit as the customize branch: there is no separator
                            // after the sixth row, and later boxes are not drawn.
                            if (iPos == 6)
                                break;

                            //線條
                            Bitmap line = new Bitmap(ImagePath + @"\Hardware Monitor\Multi info\style" + MultiStyle + @"\preview_bg_line.png");
                            g.DrawImage(new Bitmap(line, 276, 6), 0, 103 + (62 * (iPos - 1)));
                            iPos++;
                            line.Dispose();

                        }
                        iItem++;
                    }
                }

                // WPF cannot show a GDI+ Bitmap directly, so the picture is encoded as a PNG into
                // memory and decoded again as a BitmapImage.
                using (MemoryStream oms = new MemoryStream())
                {
                    // Saving the bitmap leaves the stream position at its end, so it is moved
                    // back to the start before BitmapImage reads it.
                    bitmap_preview.Save(oms, ImageFormat.Png);
                    oms.Position = 0;

                    bitmapImage.BeginInit();
                    // With OnLoad, all pixel data is read during EndInit, so the image stays valid
                    // after the using block disposes the stream.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = oms;
                    bitmapImage.EndInit();
                }

                LCD_previewV.Source = bitmapImage;

                // The GDI+ canvas is released once the WPF copy exists; its Graphics object g is
                // not disposed here.
                bitmap_preview.Dispose();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the preview stays blank.
                DataCenter._MainWindow.WriteLog("MEG-HMI HWM_Multi_preview Fail:" + ex.Message);
            }
        }

        // Hardware Monitor 設計(垂直)選擇
        private void RadioButton_HardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            // Marks that the user changed a setting; CheckHMlist clears this flag again.
            bEditCheck = true;

            // Parses the number at the end of the sender's name, so RadioButton_HardwareMonitorV3
            // gives 3. A name without a numeric suffix makes Convert throw, and this handler does
            // not catch it.
            CurrentHWDesignIndex = Convert.ToInt32((sender as RadioButton).Name.Replace("RadioButton_HardwareMonitorV", ""));

            FileStream FsTemp = null;
            BitmapImage _myBitmapImgTemp = new BitmapImage();

            // The preview and all overlay layers are cleared so that only the branch chosen below
            // fills them.
            LCD_previewV.Source = null;

            HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;//因兩者點選不會重疊所以共用一個Rect

            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            // On bFWver firmware the composed preview is drawn first. In the branch without
            // multi-info, the static image assignments below then replace LCD_previewV.Source.
            if (bFWver)
                HWM_Multi_preview();

            // Same mapping as in HWM_Multi_preview, except that design 4 maps to 4 here; that
            // value is what the GIF branch uses to skip the animation.
            int MultiStyle = 1;
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    MultiStyle = 3;
                    break;
                case 2:
                    MultiStyle = 1;
                    break;
                case 3:
                    MultiStyle = 2;
                    break;
                case 4:
                    MultiStyle = 4;
                    break;
                default:
                    break;
            }
            // With multi-info on, the background is an animated GIF on Canvas_CGIFParseV. Design 4
            // has no GIF, so the animation is only stopped and its canvas emptied.
            if (ToggleButton_Multi_info.IsChecked == true)
            {
                if (MultiStyle != 4)
                {
                    // The old parser is stopped and the canvas children removed before a new
                    // parser is created, so elements from the earlier animation are not left in
                    // the canvas.
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    _CGIFParseV = new CGIFParse();
                    // For style 2 this resolves to ...\Multi
                    // info\style2\hw_straight_one_page_bg_2.gif.
                    _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\Hardware Monitor\Multi info\style" + MultiStyle, @"hw_straight_one_page_bg_" + MultiStyle + ".gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }
                else
                {
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                }
            }
            else
            {
                // Without multi-info, designs 1 to 3 each show one static PNG from the style
                // folder given by the same mapping (1 to style3, 2 to style1, 3 to style2).
                switch (CurrentHWDesignIndex)
                {
                    case 1:
                        // OnLoad decodes the whole file during EndInit, so the FileStream can be
                        // closed right after without leaving the image empty.
                        FsTemp = new FileStream(ImagePath + "\\Hardware Monitor\\style3\\mb_hwmonitor_style3_1.png", FileMode.Open, FileAccess.Read);
                        _myBitmapImgTemp = new BitmapImage();
                        _myBitmapImgTemp.BeginInit();
                        _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                        _myBitmapImgTemp.StreamSource = FsTemp;
                        _myBitmapImgTemp.EndInit();
                        LCD_previewV.Source = _myBitmapImgTemp;
                        FsTemp.Close();
                        break;
                    case 2:
                        FsTemp = new FileStream(ImagePath + "\\Hardware Monitor\\style1\\mb_hwmonitor_style1_1.png", FileMode.Open, FileAccess.Read);
                        _myBitmapImgTemp = new BitmapImage();
                        _myBitmapImgTemp.BeginInit();
                        _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                        _myBitmapImgTemp.StreamSource = FsTemp;
                        _myBitmapImgTemp.EndInit();
                        LCD_previewV.Source = _myBitmapImgTemp;
                        FsTemp.Close();
                        break;
                    case 3:
                        FsTemp = new FileStream(ImagePath + "\\Hardware Monitor\\style2\\mb_hwmonitor_style2_1.png", FileMode.Open, FileAccess.Read);
                        _myBitmapImgTemp = new BitmapImage();
                        _myBitmapImgTemp.BeginInit();
                        _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                        _myBitmapImgTemp.StreamSource = FsTemp;
                        _myBitmapImgTemp.EndInit();
                        LCD_previewV.Source = _myBitmapImgTemp;
                        FsTemp.Close();
                        break;
                    // Design 4 and any other index use the layered customize view when its
                    // background PNG exists under BasePath; otherwise a default background from
                    // ImagePath is shown on its own.
                    default:
                        //定義read jpg背景檔案
                        if (File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
                        {
                            FsTemp = new FileStream(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
                            _myBitmapImgTemp = new BitmapImage();
                            _myBitmapImgTemp.BeginInit();
                            _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                            _myBitmapImgTemp.StreamSource = FsTemp;
                            _myBitmapImgTemp.EndInit();
                            LCD_previewV.Source = _myBitmapImgTemp;
                            FsTemp.Close();

                            //定義read title背景檔案
                            FsTemp = new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\0\\M0-S1-O-R011.png", FileMode.Open, FileAccess.Read);
                            _myBitmapImgTemp = new BitmapImage();
                            _myBitmapImgTemp.BeginInit();
                            _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                            _myBitmapImgTemp.StreamSource = FsTemp;
                            _myBitmapImgTemp.EndInit();
                            HardwareMonitor_title.Source = _myBitmapImgTemp;
                            FsTemp.Close();

                            //定義read Number背景檔案
                            FsTemp = new FileStream(BasePath + "\\LCD\\HWMonitor\\number\\0\\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
                            _myBitmapImgTemp = new BitmapImage();
                            _myBitmapImgTemp.BeginInit();
                            _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                            _myBitmapImgTemp.StreamSource = FsTemp;
                            _myBitmapImgTemp.EndInit();
                            HardwareMonitor_1.Source = _myBitmapImgTemp;
                            FsTemp.Close();

                            //定義read Unit背景檔案
                            FsTemp = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
                            _myBitmapImgTemp = new BitmapImage();
                            _myBitmapImgTemp.BeginInit();
                            _myBitmapImgTemp.CacheOption = BitmapCacheOption.OnLoad;
                            _myBitmapImgTemp.StreamSource = FsTemp;
                            _myBitmapImgTemp.EndInit();
                            HardwareMonitor_unit.Source = _myBitmapImgTemp;
                            FsTemp.Close();
                        }
                        else
                        {
                            // The fallback is loaded from a file Uri rather than through a
                            // FileStream.
                            LCD_previewV.Source = new BitmapImage(new Uri(System.IO.Path.Combine(ImagePath + "\\Hardware Monitor\\style4_customize\\BG", "mb_hwmonitor_customize_s_01.png")));
                        }
                        break;
                }
            }
        }

        // 開啟 一件展頁面
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            // A new panel is made on each click and seeded with the current direction, the frame
            // RGB values, the font RGB values and the font type.
            UC_Panel_HWCustomize ucpanel = new UC_Panel_HWCustomize();
            ucpanel.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);

            // The canvas is emptied first so it hosts only the newly created panel.
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(ucpanel);
            ucpanel.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }


        // 一件展頁面的按鈕事件
        public void Close_HWCustomize(bool bOK)
        {
            // The panel is hidden for both OK and cancel; only OK writes the current font and
            // colour fields to the registry.
            Canvas_HWCustomize.Visibility = Visibility.Hidden;

            if (bOK)
            {
                SetRegString(MEG_HMI_Path, "CurrentHWFontType", CurrentHWFontType);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorR", CurrentHWFrameColorR);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorG", CurrentHWFrameColorG);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorB", CurrentHWFrameColorB);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorR", CurrentHWFontColorR);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorG", CurrentHWFontColorG);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorB", CurrentHWFontColorB);

                // Setting false and then true raises Checked even when V4 is already selected, so
                // RadioButton_HardwareMonitorV_Checked runs again for design 4 and redraws with
                // the saved values.
                RadioButton_HardwareMonitorV4.IsChecked = false;
                RadioButton_HardwareMonitorV4.IsChecked = true;


            }
        }

        /// <summary>
        /// Builds temp_check_list as "1" or "0" per metric, each followed by "|". After the "|"
        /// separators are added, the trailing one is cut off whenever the string is longer than one
        /// character, and an empty checkboxCollection on bFWver leaves "".
        /// </summary>
        private void CheckHMlist()
        {
            
            temp_check_list = "";
            if (bFWver)
            {
                // On bFWver, flags follow checkboxCollection order. For example, boxes checked,
                // unchecked and checked give "1|0|1|", which is trimmed to "1|0|1".
                foreach(CheckBox temp in checkboxCollection)
                {
                    if (temp.IsChecked == true)
                        temp_check_list += "1" + "|";
                    else
                        temp_check_list += "0" + "|";
                }
            }
            else { 

            // Otherwise a fixed list of eleven controls is read in this order: CPU frequency,
            // usage, temperature, CPU fan, pump fan, GPU clock, usage, temperature, GPU fan,
            // memory frequency and FPS.
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_CPU_Usage.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_GPU_Clock.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_GPU_Usage.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

            if (CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == true)
                temp_check_list += "1" + "|";
            else
                temp_check_list += "0" + "|";

                if (WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == true)
                    temp_check_list += "1" + "|";
                else
                    temp_check_list += "0" + "|";

                if (WrapPanel_HardwareMonitor_More_FPS.IsChecked == true)
                    temp_check_list += "1" + "|";
                else
                    temp_check_list += "0" + "|";
            }
            //為了順利能鼠標事件操作以最後一個字"|"
            if (temp_check_list.Length > 1)
                temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);

            bEditCheck = false; //復歸bEditCheck ,可直接用於在run檢查
        }

        /// <summary>
        /// Reads the clock number from the button's name and restarts the clock GIF after a 100 ms
        /// delay.
        /// </summary>
        private void RadioButton_ClockV_Checked(object sender, RoutedEventArgs e)
        {
            // Clock selections are ignored until bInitial is set, so Checked events raised while
            // the control is still being built change nothing.
            if (!bInitial)
                return;

            bEditCheck = true;//bEditCheck：可直接用於判斷用戶是否有操作事件並用於在Release時檢查


            // RadioButton_ClockV3 gives clock type 3; the same number picks the GIF file below.
            CurrentClockType = Convert.ToInt32((sender as RadioButton).Name.Replace("RadioButton_ClockV", ""));
            // The running animation is stopped and the canvas cleared at once; the new one is
            // started later by the queued delegate.
            _CGIFParseV.Stop();

            Canvas_CGIFParseV.Children.Clear();

            // Only the first checked button in the panel is handled, because of the break at the
            // end.
            foreach (RadioButton radioButton in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
            {
                if (radioButton.IsChecked == true)
                {
                    // A worker task waits 100 ms and then queues the restart on the UI thread
                    // through the Dispatcher, since the canvas and the parser are UI objects. The
                    // delegate reads CurrentClockType when it runs, not when it is queued.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(100);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                        (Action)delegate ()
                        {
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            _CGIFParseV = new CGIFParse();
                            // {0:00} pads to two digits, so type 3 loads System
                            // Clock\clock_s_03.gif.
                            _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + @"\System Clock", @"clock_s_" + String.Format("{0:00}", CurrentClockType) + ".gif"), Canvas_CGIFParseV, false, true, 10);
                            _CGIFParseV.Start();
                        }
                        );
                    });
                    // Toggling IsChecked raises Checked again and re-enters this handler.
                    // bClockEvent is true during that nested call, so it does not toggle again,
                    // but it still queues its own delayed restart. One click therefore queues two
                    // restarts with the same clock type.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        radioButton.IsChecked = false;
                        radioButton.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                }
            }
        }
    }
}

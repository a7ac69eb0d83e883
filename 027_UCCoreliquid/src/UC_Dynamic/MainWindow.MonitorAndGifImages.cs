/*
 * Drives the LCD preview area of the control: an endless worker loop rotates eight
 * hardware-monitor pictures through the horizontal or vertical preview, and UI handlers pick
 * built-in or user-supplied images, keep the fan checkboxes consistent and manage the banner text
 * box. The loop and the handlers share the preview Image controls, the two GIF parser instances
 * with their canvases, and CurrentGifIndex. CurrentGifIndex holds 0 to 5 for built-in images, 6 to
 * 11 for user slots and -1 when a user pick is cancelled. Each image-selection handler does
 * nothing until bInitial is true, and it writes CurrentGifIndex to the registry as its last step.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Logging = CommonAPI.Logging;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Win32;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Runs forever and blocks with Thread.Sleep, so it has to be started on a worker thread;
        /// every control access goes to the UI thread through Dispatcher.BeginInvoke. Each pass
        /// handles one of eight slots (showIndex 0 to 7). It shows that slot's picture only if the
        /// slot's checkbox is ticked, and then holds it for 3 seconds. With all eight boxes ticked,
        /// a full rotation takes 8 × 3 = 24 seconds. With only CPU temperature ticked, the other
        /// seven slots are passed without the hold, so that picture is set again about every 3
        /// seconds.
        /// </summary>
        private void ShowMonitorImg()
        {
            // Position in the eight-slot rotation; it is kept while the page is not Info, so the
            // rotation resumes where it left off.
            int showIndex = 0;
            // bSleep and bWait are captured by the dispatcher delegates and written on the UI
            // thread. bSleep turns false when the slot's checkbox is unticked, which skips the
            // 3-second hold. bWait turns false once the delegate has run.
            bool bSleep = true;
            bool bWait = true;
            while(true)
            {
                if (CurrentLCDPage == LCDPage.Info)
                {
                    // Both flags are reset on every pass because the delegates only ever clear
                    // them.
                    bSleep = true;
                    bWait = true;
                    // Directions 1 and 3 draw into the horizontal preview; 0, 2 and any other
                    // value fall through to the vertical one.
                    switch (Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1: //horizontal
                        case 3: //horizontal revert
                            switch (showIndex)
                            {
                                case 0:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_01.png"));
                                        else
                                            bSleep = false;
                                        // Cleared in both branches, so the loop can tell the
                                        // delegate has run whatever the checkbox state.
                                        bWait = false;
                                    }));
                                    break;
                                case 1:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_02.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 2:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_03.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 3:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_04.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 4:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_05.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 5:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        // The radiator slot depends on the fan mode. In mode 3 it
                                        // shows the same picture as the GI smart slot: 09 when
                                        // bK240 is true and 08 otherwise. In any other mode it
                                        // shows 06.
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                            if (FanModeIndex == 3)
                                                if (bK240 == true)
                                                    LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_09.png"));
                                                else
                                                    LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_08.png"));
                                            else
                                                LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_06.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 6:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_07.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 7:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        // The GI smart slot picks its picture by bK240 alone: 09
                                        // when true, 08 when false.
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                            if (bK240 == true)
                                                LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_09.png"));
                                            else
                                                LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/h_hardware-monitor_08.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                            }
                            break;
                        // Mirrors the horizontal branch slot for slot, using the v_ pictures and
                        // LCD_previewV.
                        case 0: //vertical
                        case 2: //vertical revert
                        default:
                            switch (showIndex)
                            {
                                case 0:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbCPU_Frequency.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_01.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 1:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbCPU_Temperature.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_02.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 2:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbGPU_Frequency.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_03.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 3:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbGPU_Usage.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_04.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 4:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbFanSpeed_Pump.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_05.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 5:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        // Same fan-mode and bK240 choice as horizontal slot 5,
                                        // with the vertical pictures.
                                        if (ckbFanSpeed_Radiator.IsChecked == true)
                                            if(FanModeIndex == 3)
                                                if (bK240 == true)
                                                    LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_09.png"));
                                                else
                                                    LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_08.png"));
                                            else
                                                LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_06.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 6:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbFanSpeed_WaterBlock.IsChecked == true)
                                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_07.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                                case 7:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        if (ckbFanSpeed_GISmart.IsChecked == true)
                                            if (bK240 == true)
                                                LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_09.png"));
                                            else
                                                LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images/HW Monitor/v_hardware-monitor_08.png"));
                                        else
                                            bSleep = false;
                                        bWait = false;
                                    }));
                                    break;
                            }
                            break;
                    }

                    // BeginInvoke only queues the delegate, so one 5 ms pause gives the UI thread
                    // a chance to run it before bSleep is read. If the delegate already ran, the
                    // pause is skipped. There is no further waiting after this single pause.
                    if (bWait) Thread.Sleep(5);
                    // Holds a shown picture for 3 seconds; an unticked slot leaves bSleep false,
                    // and the loop moves straight on to the next index.
                    if (bSleep) Thread.Sleep(3000);
                    showIndex++;
                    // Wraps 7 back to 0, so slot 7 (GI smart) is followed by slot 0 (CPU
                    // frequency).
                    if (showIndex > 7)
                        showIndex = 0;
                }
                else
                {
                    // Off the Info page the loop only polls, checking the page again every 3
                    // seconds without touching any control.
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// Keeps the radiator and GI smart checkboxes exclusive according to the fan mode: mode 3
        /// enables only GI smart, and any other mode enables only radiator. A tick on the box being
        /// disabled is moved to the other box rather than dropped. CheckHMlist is called only while
        /// the Info page is current.
        /// </summary>
        private void CheckShowMonitor()
        {
            if (this.FanModeIndex == 3)//GI smart control
            {
                this.ckbFanSpeed_GISmart.IsEnabled = true;
                this.ckbFanSpeed_Radiator.IsEnabled = false;
                if(this.ckbFanSpeed_Radiator.IsChecked == true)
                {
                    this.ckbFanSpeed_Radiator.IsChecked = false;
                    this.ckbFanSpeed_GISmart.IsChecked = true;
                }
            }
            else
            {
                this.ckbFanSpeed_GISmart.IsEnabled = false;
                this.ckbFanSpeed_Radiator.IsEnabled = true;
                if (this.ckbFanSpeed_GISmart.IsChecked == true)
                {
                    this.ckbFanSpeed_GISmart.IsChecked = false;
                    this.ckbFanSpeed_Radiator.IsChecked = true;
                }
            }

            if(this.CurrentLCDPage == LCDPage.Info)
                CheckHMlist();
        }

        /// <summary>
        /// Handles the six built-in vertical images. The slot number is the last character of the
        /// radio button's name: a name ending in "3" gives tag "3" and index 2. Every button wired
        /// here must therefore end in a digit, or Convert.ToInt32 throws. The running parser is
        /// stopped and its canvas emptied first, so the previous animation stops drawing. Slots 1
        /// to 3 are animated GIFs played by a new CGIFParse on the canvas, with the preview Source
        /// set to null. Slots 4 to 6 copy a static image from the matching thumbnail and leave the
        /// parser stopped.
        /// </summary>
        private void RdbDefaultGifImgV_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores the event while bInitial is false, so nothing is sent to MainData or written
            // to the registry.
            if (bInitial == false)
                return;

            RadioButton rdb = sender as RadioButton;
            string tag = rdb.Name.Substring(rdb.Name.Length - 1);
            // Built-in slots map to indices 0 to 5, one below the slot number; user slots use 6 to
            // 11.
            MainData.SetGifDefault(Convert.ToInt32(tag) - 1);
            this.CurrentGifIndex = Convert.ToInt32(tag) - 1;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            switch (tag)
            {
                case "1":
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    // Model index 50 uses the v_gif_04 animation for slot 1 instead of v_gif_01.
                    if (MainData.ModelIndex == 50)
                        this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", this.Canvas_CGIFParseV, false, true, 10);
                    else
                        this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    break;
                case "2":
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    break;
                case "3":
                    this.LCD_previewV.Source = null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_03.gif", this.Canvas_CGIFParseV, false, true, 10);
                    this._CGIFParseV.Start();
                    break;
                case "4":
                    this.LCD_previewV.Source = this.DefaultGifImgV4.Source;
                    break;
                case "5":
                    this.LCD_previewV.Source = this.DefaultGifImgV5.Source;
                    break;
                case "6":
                    this.LCD_previewV.Source = this.DefaultGifImgV6.Source;
                    break;
            }
            // Persisted as a string value after every built-in selection, including the static
            // slots 4 to 6.
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentGifIndex", this.CurrentGifIndex, RegistryValueKind.String);
        }

        /// <summary>
        /// Handles the six user image slots for the vertical preview. The button's Tag acts as a
        /// filled flag: "1" means a file is already in the slot folder, so the stored thumbnail is
        /// reused. Any other value opens a file picker and copies the chosen file in. The selected
        /// slot maps to CurrentGifIndex 6 to 11; for example, slot 2 gives 2 + 6 - 1 = 7. The GIF
        /// parser is stopped and its canvas cleared and made transparent, so only the static image
        /// shows.
        /// </summary>
        private void RdbProfileGifImgV_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            RadioButton rdb = sender as RadioButton;
            string tag = rdb.Name.Substring(rdb.Name.Length - 1);
            // User files live under BasePath\LCD\GifImageV, one file per slot, named by the slot
            // number.
            string path = this.BasePath + "\\LCD\\GifImageV\\";

            if (rdb.Tag.ToString() == "1")
            {
                // Only a .bmp file is uploaded again when a filled slot is picked; a slot holding
                // a file with another extension just updates the preview.
                if (File.Exists(path + tag + ".bmp"))
                {
                    path = path + tag + ".bmp";
                    MainData.UploadProfile("Gif", path);
                }
                switch (tag)
                {
                    case "1":
                        this.LCD_previewV.Source = ProfileGifImgV1.Source;
                        break;
                    case "2":
                        this.LCD_previewV.Source = ProfileGifImgV2.Source;
                        break;
                    case "3":
                        this.LCD_previewV.Source = ProfileGifImgV3.Source;
                        break;
                    case "4":
                        this.LCD_previewV.Source = ProfileGifImgV4.Source;
                        break;
                    case "5":
                        this.LCD_previewV.Source = ProfileGifImgV5.Source;
                        break;
                    case "6":
                        this.LCD_previewV.Source = ProfileGifImgV6.Source;
                        break;
                }
                this.CurrentGifIndex = Convert.ToInt32(tag) + 6 - 1;
                this._CGIFParseV.Stop();
                this.Canvas_CGIFParseV.Children.Clear();
                this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            }
            else
            {
                // An empty string means the picker returned no file; this vertical handler passes
                // 0, the horizontal one passes 1.
                string sfile = GetOpenFile(0);
                if (sfile != "")
                {
                    // Keeps the last four characters of the source path as the extension, so
                    // "C:\pics\logo.bmp" picked for slot 3 becomes GifImageV\3.bmp. Overwrite is
                    // allowed, so a new pick replaces the slot's old file.
                    string destFile = path + tag + sfile.Substring(sfile.Length - 4);
                    File.Copy(sfile, destFile, true);
                    // Marks the slot as filled, so the next selection takes the reuse branch
                    // instead of asking again.
                    rdb.Tag = "1";
                    MainData.UploadProfile("Gif", destFile);

                    FileStream _filestream = new FileStream(destFile, FileMode.Open);

                    BitmapImage bmpimg = new BitmapImage();
                    bmpimg.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the stream can be closed
                    // below while the Image controls still show the bitmap, and the copied file is
                    // not left open.
                    bmpimg.CacheOption = BitmapCacheOption.OnLoad;
                    bmpimg.StreamSource = _filestream;
                    bmpimg.EndInit();
                    switch (tag)
                    {
                        case "1":
                            ProfileGifImgV1.Source = bmpimg;
                            // Opacity 1 shows the thumbnail at full strength now that the slot has
                            // content.
                            this.ProfileGifImgV1.Opacity = 1;
                            break;
                        case "2":
                            ProfileGifImgV2.Source = bmpimg;
                            this.ProfileGifImgV2.Opacity = 1;
                            break;
                        case "3":
                            ProfileGifImgV3.Source = bmpimg;
                            this.ProfileGifImgV3.Opacity = 1;
                            break;
                        case "4":
                            ProfileGifImgV4.Source = bmpimg;
                            this.ProfileGifImgV4.Opacity = 1;
                            break;
                        case "5":
                            ProfileGifImgV5.Source = bmpimg;
                            this.ProfileGifImgV5.Opacity = 1;
                            break;
                        case "6":
                            ProfileGifImgV6.Source = bmpimg;
                            this.ProfileGifImgV6.Opacity = 1;
                            break;
                    }
                    // The preview and the slot thumbnail share the same BitmapImage instance.
                    this.LCD_previewV.Source = bmpimg;
                    _filestream.Close();
                    this.CurrentGifIndex = Convert.ToInt32(tag) + 6 - 1;
                    this._CGIFParseV.Stop();
                    this.Canvas_CGIFParseV.Children.Clear();
                    this.Canvas_CGIFParseV.Background = Brushes.Transparent;
                }
                else
                {
                    // On cancel the radio button is unticked and CurrentGifIndex becomes -1; that
                    // -1 is still written to the registry below.
                    rdb.IsChecked = false;
                    this.CurrentGifIndex = -1;
                }
            }
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentGifIndex", this.CurrentGifIndex, RegistryValueKind.String);
        }

        /// <summary>
        /// Horizontal counterpart of the built-in vertical handler, using the h_ animations,
        /// Canvas_CGIFParseH and LCD_previewH, with the same name-digit-to-index mapping (tag "5"
        /// gives index 4).
        /// </summary>
        private void RdbDefaultGifImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            RadioButton rdb = sender as RadioButton;
            string tag = rdb.Name.Substring(rdb.Name.Length - 1);
            MainData.SetGifDefault(Convert.ToInt32(tag) - 1);
            this.CurrentGifIndex = Convert.ToInt32(tag) - 1;
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            switch (tag)
            {
                case "1":
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    // Model index 50 again swaps slot 1 for the h_gif_04 animation.
                    if (MainData.ModelIndex == 50)
                        this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", this.Canvas_CGIFParseH, false, true, 10);
                    else
                        this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
                case "2":
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
                case "3":
                    this.LCD_previewH.Source = null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_03.gif", this.Canvas_CGIFParseH, false, true, 10);
                    this._CGIFParseH.Start();
                    break;
                case "4":
                    this.LCD_previewH.Source = this.DefaultGifImgH4.Source;
                    break;
                case "5":
                    this.LCD_previewH.Source = this.DefaultGifImgH5.Source;
                    break;
                case "6":
                    this.LCD_previewH.Source = this.DefaultGifImgH6.Source;
                    break;
            }
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentGifIndex", this.CurrentGifIndex, RegistryValueKind.String);
        }

        /// <summary>
        /// Horizontal counterpart of the user-slot handler. Files go to BasePath\LCD\GifImageH, the
        /// picker is called with 1, and slots map to indices 6 to 11 the same way.
        /// </summary>
        private void RdbProfileGifImgH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            RadioButton rdb = sender as RadioButton;
            string tag = rdb.Name.Substring(rdb.Name.Length - 1);
            string path = this.BasePath + "\\LCD\\GifImageH\\";

            if (rdb.Tag.ToString() == "1")
            {
                if (File.Exists(path + tag + ".bmp"))
                {
                    path = path + tag + ".bmp";
                    MainData.UploadProfile("Gif", path);
                }
                switch (tag)
                {
                    case "1":
                        this.LCD_previewH.Source = ProfileGifImgH1.Source;
                        break;
                    case "2":
                        this.LCD_previewH.Source = ProfileGifImgH2.Source;
                        break;
                    case "3":
                        this.LCD_previewH.Source = ProfileGifImgH3.Source;
                        break;
                    case "4":
                        this.LCD_previewH.Source = ProfileGifImgH4.Source;
                        break;
                    case "5":
                        this.LCD_previewH.Source = ProfileGifImgH5.Source;
                        break;
                    case "6":
                        this.LCD_previewH.Source = ProfileGifImgH6.Source;
                        break;
                }
                this.CurrentGifIndex = Convert.ToInt32(tag) + 6 - 1;
                this._CGIFParseH.Stop();
                this.Canvas_CGIFParseH.Children.Clear();
                this.Canvas_CGIFParseH.Background = Brushes.Transparent;
            }
            else
            {
                string sfile = GetOpenFile(1);
                if (sfile != "")
                {
                    // Same naming as the vertical slots; for example, slot 5 with a .png source
                    // becomes GifImageH\5.png.
                    string destFile = path + tag + sfile.Substring(sfile.Length - 4);
                    File.Copy(sfile, destFile, true);
                    rdb.Tag = "1";
                    MainData.UploadProfile("Gif", destFile);

                    FileStream _filestream = new FileStream(destFile, FileMode.Open);

                    BitmapImage bmpimg = new BitmapImage();
                    bmpimg.BeginInit();
                    bmpimg.CacheOption = BitmapCacheOption.OnLoad;
                    bmpimg.StreamSource = _filestream;
                    bmpimg.EndInit();
                    switch (tag)
                    {
                        case "1":
                            ProfileGifImgH1.Source = bmpimg;
                            this.ProfileGifImgH1.Opacity = 1;
                            break;
                        case "2":
                            ProfileGifImgH2.Source = bmpimg;
                            this.ProfileGifImgH2.Opacity = 1;
                            break;
                        case "3":
                            ProfileGifImgH3.Source = bmpimg;
                            this.ProfileGifImgH3.Opacity = 1;
                            break;
                        case "4":
                            ProfileGifImgH4.Source = bmpimg;
                            this.ProfileGifImgH4.Opacity = 1;
                            break;
                        case "5":
                            ProfileGifImgH5.Source = bmpimg;
                            this.ProfileGifImgH5.Opacity = 1;
                            break;
                        case "6":
                            ProfileGifImgH6.Source = bmpimg;
                            this.ProfileGifImgH6.Opacity = 1;
                            break;
                    }
                    this.LCD_previewH.Source = bmpimg;
                    // Closed only after the bitmap is built and assigned; OnLoad caching has
                    // already read the whole file by then.
                    _filestream.Close();
                    this.CurrentGifIndex = Convert.ToInt32(tag) + 6 - 1;
                    this._CGIFParseH.Stop();
                    this.Canvas_CGIFParseH.Children.Clear();
                    this.Canvas_CGIFParseH.Background = Brushes.Transparent;
                }
                else
                {
                    rdb.IsChecked = false;
                    this.CurrentGifIndex = -1;
                }
            }
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentGifIndex", this.CurrentGifIndex, RegistryValueKind.String);
        }

        /// <summary>
        /// Shows the current length against 61; 12 characters read "12 / 61". The counter only
        /// reports the length and does not cut the text.
        /// </summary>
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bInitial != false)
                this.tbkBannerCount.Text = this.tbxBannerText.Text.Length.ToString() + " / 61";
        }

        /// <summary>
        /// Blocks multi-character compositions and the symbols &amp; * ^ ` { | } ~ by marking the
        /// event handled, which stops the text box from inserting them.
        /// </summary>
        private void TbxBannerText_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // The length test comes first, so char.Parse is reached only for one-character
                // text; the outer check has already excluded the empty string.
                if (e.Text.Length > 1 || char.Parse(e.Text) == '&' || 
                    char.Parse(e.Text) == '*' || char.Parse(e.Text) == '^' || 
                    char.Parse(e.Text) == '`' || char.Parse(e.Text) == '{' || 
                    char.Parse(e.Text) == '|' || char.Parse(e.Text) == '}' || 
                    char.Parse(e.Text) == '~')
                {
                    e.Handled = true;
                    if (e.Text == "\r")
                    {
                        (sender as TextBox).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        return;
                    }
                    // Also removes any copy of the rejected text already in the box; typing '~'
                    // into "a~b" leaves "ab", which also updates the counter through TextChanged.
                    this.tbxBannerText.Text = this.tbxBannerText.Text.Replace(e.Text, "");
                }
            }
        }

        /// <summary>
        /// The symbol-limit note is shown and hidden by switching its Visibility while the pointer
        /// is over the info icon.
        /// </summary>
        private void LCD_Banner_Text_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerSymbolLimit.Visibility = Visibility.Visible;
        }

        private void LCD_Banner_Text_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_BannerSymbolLimit.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the banner text in the registry first and then passes the same text to
        /// MainData.SetBannerText. No length or symbol check happens here beyond what the input
        /// filter already blocked while typing.
        /// </summary>
        private void Button_BannerUpload_Click(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "Banner Text", this.tbxBannerText.Text, RegistryValueKind.String);
            MainData.SetBannerText(this.tbxBannerText.Text);
        }
    }
}

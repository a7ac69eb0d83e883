/*
 * Manages the LCD section's lifecycle: on load it applies localized text, sets a
 * platform-dependent background and title icon, and starts one background thread running
 * ShowMonitorImg; on unload it aborts that thread. GetOpenFile lets the user pick a BMP, checks
 * its size and exact dimensions, and saves a 24-bit copy as LCD\temp.bmp. A right-click on a
 * filled profile slot opens Profile_Delete under that slot. Button_ProfileDelete_Click empties the
 * slot, falls back to the default GIF or banner when the deleted slot is the active one, saves
 * that choice and deletes the slot's BMP file. Selecting the hardware-monitor page stops both GIF
 * players and tells C_Client about the switch.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Management;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Treeview = System.Windows.Controls.TreeView;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Net.Http;
using System.Drawing.Text;
using System.Xaml;
using System.Windows.Markup;
using System.Security.RightsManagement;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using CS_CommonAPI;

namespace UC_Coreliquid
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Basic Function
        /// <summary>
        /// Reapplies every caption from the resource dictionary, so after a language or theme swap
        /// calling it again picks up the new strings.
        /// </summary>
        private void UI_Refresh()
        {
            // Named elements may not exist before initialization, so nothing is touched until
            // bInitial is true.
            if (bInitial == true)
            {
                try
                {
                    // Any exception from these assignments is swallowed by the empty catch, so one
                    // failing caption stops the captions after it without reaching the caller.
                    Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
                    // TryFindResource returns null for a missing key, and "as string" also gives
                    // null for a non-string resource, so a missing caption shows up as blank text
                    // rather than an error.
                    LCD_Switch.Text = TryFindResource("CoreliquidStringLCDDisplay") as string;
                    LCD_Preview.Text = TryFindResource("CoreliquidStringPreview") as string;
                    LCD_HW_Choose.Text = TryFindResource("CoreliquidStringChoose3Items") as string;
                    LCD_Image_Choose.Text = TryFindResource("CoreliquidStringChooseImage") as string;
                    LCD_Image_FormatV.Text = TryFindResource("CoreliquidStringSupportFileV") as string;
                    LCD_Image_FormatH.Text = TryFindResource("CoreliquidStringSupportFileH") as string;
                    LCD_Banner_Step1.Text = TryFindResource("CoreliquidStringStep1") as string;
                    LCD_Banner_Step2.Text = TryFindResource("CoreliquidStringStep2") as string;
                    // The banner format hints reuse the same SupportFileV and SupportFileH strings
                    // as the image tab, so both tabs state the same size rules that GetOpenFile
                    // enforces.
                    LCD_Banner_FormatV.Text = TryFindResource("CoreliquidStringSupportFileV") as string;
                    LCD_Banner_FormatH.Text = TryFindResource("CoreliquidStringSupportFileH") as string;
                    LCD_Banner_TextLimit.Text = TryFindResource("CoreliquidStringBannerTextLimit") as string;
                    LCD_Clock_Choose.Text = TryFindResource("CoreliquidStringChooseClock") as string;
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Runs on every Loaded event, including reloads after an Unloaded, so each step here must
        /// be safe to repeat.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.Print("Coreliquid K Loaded");
                // Cleared here and set again in UserControl_Unloaded, so it shows whether the
                // control is currently loaded.
                bUnLoad = false;
                RadioButton_LCD_Checked();
                // The slider value is multiplied by 10 to form the percentage: a value of 7 gives
                // the caption text followed by "70%", and 5.5 gives "55%".
                Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
                UI_Refresh(); //支援客製化文字修改

                // Platforms 5, 6 and 9 get the pink image background and every other platform gets
                // a transparent one. This overwrites whatever RadioButton_LCD_Checked set just
                // above.
                if (DataCenter.PlatformInfo.UI_Platform == 5
                    || DataCenter.PlatformInfo.UI_Platform == 6
                    || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    try
                    {
                        CanvasMain.Background = new ImageBrush(TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                    }
                    catch
                    {
                        CanvasMain.Background = new SolidColorBrush(Colors.Transparent);
                    }
                }
                else
                {
                    CanvasMain.Background = new SolidColorBrush(Colors.Transparent);
                }

                CheckTitleIcon();

                // The thread is only created when no reference is held, so repeated Loaded events
                // never start a second monitor thread. It is a background thread and does not keep
                // the process alive on exit. It is started last, so an exception in any earlier
                // step leaves this load with no thread.
                if (Thread_MonitorShow == null)
                {
                    ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    Thread_MonitorShow.IsBackground = true;
                    Thread_MonitorShow.Start();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reverses UserControl_Loaded: it marks the control as unloaded and drops the monitor
        /// thread.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Coreliquid K UnLoaded");
            bUnLoad = true;
            if (Thread_MonitorShow != null)
            {
                // Both references are cleared after the abort, so the next UserControl_Loaded sees
                // null and starts a new thread.
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }
        }

        /// <summary>
        /// Sizes, positions and shows the title icon by UI platform; every shown case binds the
        /// same "PNG_DCv2_title_icon" resource and only size and margin differ.
        /// </summary>
        private void CheckTitleIcon()
        {
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                // Platforms 3 and 4 share identical settings: a 50x50 icon with a 115-pixel top
                // margin.
                case 3:
                    {
                        img_Coreliquid_title_icon.Width = 50;
                        img_Coreliquid_title_icon.Height = 50;
                        img_Coreliquid_title_icon.Margin = new Thickness(0, 115, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        // SetResourceReference binds the image dynamically, so it follows the
                        // resource if the dictionary entry is replaced later, which a one-off
                        // TryFindResource lookup would not.
                        img_Coreliquid_title_icon.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_DCv2_title_icon");
                        break;
                    }
                case 4:
                    {
                        img_Coreliquid_title_icon.Width = 50;
                        img_Coreliquid_title_icon.Height = 50;
                        img_Coreliquid_title_icon.Margin = new Thickness(0, 115, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_DCv2_title_icon");
                        break;
                    }
                // Platforms 9 and 10 both use a 145x145 icon but differ in top margin, 55 here and
                // 44 for platform 10.
                case 9:
                    {
                        img_Coreliquid_title_icon.Width = 145;
                        img_Coreliquid_title_icon.Height = 145;
                        img_Coreliquid_title_icon.Margin = new Thickness(0, 55, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_DCv2_title_icon");
                        break;
                    }
                // Platforms 13 and 14 use the largest icon, 200x200, pulled 50 pixels left by a
                // negative margin.
                case 13:
                case 14:
                    {
                        img_Coreliquid_title_icon.Width = 200;
                        img_Coreliquid_title_icon.Height = 200;
                        img_Coreliquid_title_icon.Margin = new Thickness(-50, 6, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_DCv2_title_icon");
                        break;
                    }
                case 10:
                    {
                        img_Coreliquid_title_icon.Width = 145;
                        img_Coreliquid_title_icon.Height = 145;
                        img_Coreliquid_title_icon.Margin = new Thickness(0, 44, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(System.Windows.Controls.Image.SourceProperty, "PNG_DCv2_title_icon");
                        break;
                    }
                // Unlisted platforms hide the icon with Hidden rather than Collapsed, so it still
                // keeps its layout space.
                default:
                    {
                        img_Coreliquid_title_icon.Visibility = Visibility.Hidden;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the path of a validated copy of the chosen BMP, or an empty string when nothing
        /// usable was chosen. Type 0 needs a 240x320 (vertical) image and type 1 a 320x240
        /// (horizontal) one.
        /// </summary>
        private string GetOpenFile(int type)
        {
            string strPath = "";
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".bmp";
            // The dialog filter offers only .bmp files, and the decode below goes through
            // System.Drawing.Bitmap.
            openFileDialog.Filter = "BMP Files (*.bmp)|*.bmp";

            if (openFileDialog.ShowDialog() == true)
            {
                System.IO.FileInfo f = new System.IO.FileInfo(openFileDialog.FileName);
                // The limit is 1024 * 1024 = 1,048,576 bytes. A larger file skips everything below
                // and returns an empty string without showing a message.
                if (f.Length <= 1024 * 1024)
                {
                    Bitmap bmp = new Bitmap(openFileDialog.FileName);
                    // Redrawing onto a new Format24bppRgb bitmap turns any source pixel format
                    // (for example 32-bit or 8-bit indexed) into plain 24-bit RGB before it is
                    // saved.
                    Bitmap res = new Bitmap(bmp.Size.Width, bmp.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    // The source DPI is copied so that DrawImage at 0,0 draws the image at pixel
                    // size instead of rescaling it for a different resolution.
                    res.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
                    Graphics gg = Graphics.FromImage(res);
                    gg.DrawImage(bmp, 0, 0);
                    gg.Dispose();

                    int w = bmp.Width;
                    int h = bmp.Height;

                    // The dimensions must match exactly: a 320x240 file passed with type 0 leaves
                    // strPath empty and leads to the vertical-format message below.
                    switch (type)
                    {
                        case 0: //V
                            {
                                if (w == 240 && h == 320)
                                {
                                    strPath = openFileDialog.FileName;
                                }
                                break;
                            }
                        case 1: //H
                            {
                                if (w == 320 && h == 240)
                                {
                                    strPath = openFileDialog.FileName;
                                }
                                break;
                            }
                    }

                    // A rejected image raises the local message box and also sends
                    // CMD_Show_PopWindow_Mask to "MainUI" through DataCenter.Transfer_ToUI. A type
                    // other than 0 or 1 gets no message and an empty return.
                    if (strPath == "")
                    {
                        switch (type)
                        {
                            case 0: //V
                                {
                                    gr_MessageBox.Visibility = Visibility.Visible;
                                    PopMessage.tb_Message.Text = TryFindResource("CoreliquidStringSupportFileV") as string;
                                    PopMessage.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                    break;
                                }
                            case 1: //H
                                {
                                    gr_MessageBox.Visibility = Visibility.Visible;
                                    PopMessage.tb_Message.Text = TryFindResource("CoreliquidStringSupportFileH") as string;
                                    PopMessage.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                    break;
                                }
                        }
                    }
                    else
                    { 
                        // Every accepted pick is written to the same LCD\temp.bmp under BasePath,
                        // replacing the previous one. Callers receive this copy's path, not the
                        // original file's.
                        string savePath = BasePath + @"\LCD\" + "temp.bmp";
                        res.Save(savePath, ImageFormat.Bmp);
                        strPath = savePath;
                    }
                }
            }
            else
            {
                // When the dialog is cancelled or closed, the same format message is shown as for
                // a wrong-sized image.
                switch (type)
                {
                    case 0: //V
                        {
                            gr_MessageBox.Visibility = Visibility.Visible;
                            PopMessage.tb_Message.Text = TryFindResource("CoreliquidStringSupportFileV") as string;
                            PopMessage.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            break;
                        }
                    case 1: //H
                        {
                            gr_MessageBox.Visibility = Visibility.Visible;
                            PopMessage.tb_Message.Text = TryFindResource("CoreliquidStringSupportFileH") as string;
                            PopMessage.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            break;
                        }
                }
            }

            return strPath;
        }

        /// <summary>
        /// Walks the installed GDI+ encoders and returns the first whose MIME type matches exactly,
        /// for example "image/bmp". It returns null when no encoder matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        public void DeleteUpload_Close()
        {

        }

        /// <summary>
        /// Only a slot whose Tag is "1" offers the delete popup. Button_ProfileDelete_Click sets
        /// Tag back to "0", so an emptied slot stops offering it.
        /// </summary>
        private void RdbProfile_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (rdb.Tag.ToString() == "1")
            {
                Profile_Delete.SetPara(rdb);
                // The popup is placed directly under the clicked slot: the same left margin, and a
                // top margin equal to the slot's top plus its height.
                Profile_Delete.Margin = new Thickness(rdb.Margin.Left, rdb.Margin.Top + rdb.Height, 0, 0);
                // The popup takes this control's own Visibility rather than a fixed Visible value.
                Profile_Delete.Visibility = this.Visibility;
            }
        }

        /// <summary>
        /// Empties one profile slot identified by the radio button's name. It resets the slot's
        /// look, reverts to the default content if that slot is active, and deletes the slot's BMP
        /// from disk.
        /// </summary>
        public void Button_ProfileDelete_Click(RadioButton rdb)
        {
            string path = "";
            // The slot number is the last character of the name, for example "3" from
            // "rdbProfileGifImgV3", so only single-digit slots can be told apart.
            string index = rdb.Name.Substring(rdb.Name.Length - 1);
            string icon_path = "";
            // The name is checked for "V" before "H", so a name containing both is treated as
            // vertical. icon_path is only used by the banner slots; the GIF slots take their
            // placeholder from a resource key.
            if (rdb.Name.IndexOf("V") > -1)
            {
                icon_path = @"pack://application:,,,/UC_Coreliquid;Component/Images/ic_coreliquid_addimg_bg_v.png";
            }
            else if (rdb.Name.IndexOf("H") > -1)
            {
                icon_path = @"pack://application:,,,/UC_Coreliquid;Component/Images/ic_coreliquid_addimg_bg_h.png";
            }
            // The kind is taken from the name: names containing "GifImg" are image slots and names
            // containing "Banner" are banner slots. A name with neither leaves path empty.
            if (rdb.Name.IndexOf("GifImg") > -1) //Image
            {
                if (rdb.Name.IndexOf("V") > -1)
                {
                    // Vertical image uploads sit in LCD\GifImageV under BasePath, one BMP per slot
                    // named by its number.
                    path = BasePath + @"\LCD\GifImageV\";
                    switch (index)
                    {
                        case "1": //Image V1
                            {
                                // Resetting a slot unchecks it, marks it empty with Tag "0", shows
                                // the add-image placeholder and dims it to 30% opacity.
                                rdbProfileGifImgV1.IsChecked = false;
                                rdbProfileGifImgV1.Tag = "0";
                                ProfileGifImgV1.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV1.Opacity = 0.3;
                                break;
                            }
                        case "2": //Image V2
                            {
                                rdbProfileGifImgV2.IsChecked = false;
                                rdbProfileGifImgV2.Tag = "0";
                                ProfileGifImgV2.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV2.Opacity = 0.3;
                                break;
                            }
                        case "3": //Image V3
                            {
                                rdbProfileGifImgV3.IsChecked = false;
                                rdbProfileGifImgV3.Tag = "0";
                                ProfileGifImgV3.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV3.Opacity = 0.3;
                                break;
                            }
                        case "4": //Image V4
                            {
                                rdbProfileGifImgV4.IsChecked = false;
                                rdbProfileGifImgV4.Tag = "0";
                                ProfileGifImgV4.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV4.Opacity = 0.3;
                                break;
                            }
                        case "5": //Image V5
                            {
                                rdbProfileGifImgV5.IsChecked = false;
                                rdbProfileGifImgV5.Tag = "0";
                                ProfileGifImgV5.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV5.Opacity = 0.3;
                                break;
                            }
                        case "6": //Image V6
                            {
                                rdbProfileGifImgV6.IsChecked = false;
                                rdbProfileGifImgV6.Tag = "0";
                                ProfileGifImgV6.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_v") as ImageSource;
                                ProfileGifImgV6.Opacity = 0.3;
                                break;
                            }
                    }
                    
                    DataCenter.Print("[Debug] rdbIndex: " + index);
                    DataCenter.Print("[Debug] CurrentGifIndex: " + CurrentGifIndex);
                    // Uploaded GIF slots map to CurrentGifIndex values shifted by 5. Deleting slot
                    // 2 while CurrentGifIndex is 7 gives 7 - 5 = 2, so the deleted slot is the
                    // active one and the display reverts to the default.
                    if (Convert.ToInt32(index) == CurrentGifIndex - 5)
                    {                        
                        // The running player is stopped and its canvas and preview cleared before
                        // a new CGIFParse replaces it, so the old animation cannot keep drawing
                        // over the new one.
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        LCD_previewV.Source = null;

                        _CGIFParseV = new CGIFParse();
                        // Model index 50 gets v_gif_04.gif as its default animation and every
                        // other model gets v_gif_01.gif.
                        if (MainData.ModelIndex == 50)
                        {
                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
                        }
                        else
                        {
                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
                        }
                        _CGIFParseV.Start();

                        // The guard flag is raised around the programmatic check changes and
                        // lowered afterwards. If it is already raised, the radio buttons are left
                        // untouched.
                        if (bGifEvent == false)
                        {
                            bGifEvent = true;
                            rdbDefaultGifImgH1.IsChecked = false;
                            rdbDefaultGifImgV1.IsChecked = true;
                            bGifEvent = false;
                        }

                        // Index 0 stands for the default and is written both to the LCD registry
                        // key and through SetGifDefault, so the stored state matches the reverted
                        // display.
                        CurrentGifIndex = 0;
                        MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                        MainData.SetGifDefault(CurrentGifIndex);
                    }
                }
                else if (rdb.Name.IndexOf("H") > -1)
                {
                    // This mirrors the vertical branch for horizontal slots, using LCD\GifImageH,
                    // the h_gif files and the opposite pair of default radio buttons.
                    path = BasePath + @"\LCD\GifImageH\";
                    switch (index)
                    {
                        case "1": //Image H1
                            {
                                rdbProfileGifImgH1.IsChecked = false;
                                rdbProfileGifImgH1.Tag = "0";
                                ProfileGifImgH1.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH1.Opacity = 0.3;
                                break;
                            }
                        case "2": //Image H2
                            {
                                rdbProfileGifImgH2.IsChecked = false;
                                rdbProfileGifImgH2.Tag = "0";
                                ProfileGifImgH2.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH2.Opacity = 0.3;
                                break;
                            }
                        case "3": //Image H3
                            {
                                rdbProfileGifImgH3.IsChecked = false;
                                rdbProfileGifImgH3.Tag = "0";
                                ProfileGifImgH3.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH3.Opacity = 0.3;
                                break;
                            }
                        case "4": //Image H4
                            {
                                rdbProfileGifImgH4.IsChecked = false;
                                rdbProfileGifImgH4.Tag = "0";
                                ProfileGifImgH4.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH4.Opacity = 0.3;
                                break;
                            }
                        case "5": //Image H5
                            {
                                rdbProfileGifImgH5.IsChecked = false;
                                rdbProfileGifImgH5.Tag = "0";
                                ProfileGifImgH5.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH5.Opacity = 0.3;
                                break;
                            }
                        case "6": //Image H6
                            {
                                rdbProfileGifImgH6.IsChecked = false;
                                rdbProfileGifImgH6.Tag = "0";
                                ProfileGifImgH6.Source = TryFindResource("Coreliquid_PNG_AddImage_Button_Background_h") as ImageSource;
                                ProfileGifImgH6.Opacity = 0.3;
                                break;
                            }
                    }
                    
                    // Same shift of 5 as the vertical branch: deleting H4 reverts only when
                    // CurrentGifIndex is 9.
                    if (Convert.ToInt32(index) == CurrentGifIndex - 5)
                    {
                        
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        LCD_previewH.Source = null;

                        _CGIFParseH = new CGIFParse();
                        if (MainData.ModelIndex == 50)
                        {
                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
                        }
                        else
                        {
                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
                        }
                        _CGIFParseH.Start();
                        if (bGifEvent == false)
                        {
                            bGifEvent = true;
                            rdbDefaultGifImgV1.IsChecked = false;
                            rdbDefaultGifImgH1.IsChecked = true;
                            bGifEvent = false;
                        }

                        CurrentGifIndex = 0;
                        MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                        MainData.SetGifDefault(CurrentGifIndex);
                    }
                }
            }
            else if (rdb.Name.IndexOf("Banner") > -1) //Banner
            {
                if (rdb.Name.IndexOf("V") > -1)
                {
                    // Banner uploads are stored per orientation in LCD\BannerV or LCD\BannerH
                    // under BasePath.
                    path = BasePath + @"\LCD\BannerV\";
                    switch (index)
                    {
                        case "1": //Banner V1
                            {
                                rdbProfileBannerImgV1.IsChecked = false;
                                rdbProfileBannerImgV1.Tag = "0";
                                // A fresh BitmapImage is built from the pack URI chosen above, the
                                // vertical or horizontal add-image background.
                                ProfileBannerImgV1.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV1.Opacity = 0.3;
                                break;
                            }
                        case "2": //Banner V2
                            {
                                rdbProfileBannerImgV2.IsChecked = false;
                                rdbProfileBannerImgV2.Tag = "0";
                                ProfileBannerImgV2.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV2.Opacity = 0.3;
                                break;
                            }
                        case "3":  //Banner V3
                            {
                                rdbProfileBannerImgV3.IsChecked = false;
                                rdbProfileBannerImgV3.Tag = "0";
                                ProfileBannerImgV3.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV3.Opacity = 0.3;
                                break;
                            }
                        case "4": //Banner V4
                            {
                                rdbProfileBannerImgV4.IsChecked = false;
                                rdbProfileBannerImgV4.Tag = "0";
                                ProfileBannerImgV4.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV4.Opacity = 0.3;
                                break;
                            }
                        case "5": //Banner V5
                            {
                                rdbProfileBannerImgV5.IsChecked = false;
                                rdbProfileBannerImgV5.Tag = "0";
                                ProfileBannerImgV5.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV5.Opacity = 0.3;
                                break;
                            }
                        case "6": //Banner V6
                            {
                                rdbProfileBannerImgV6.IsChecked = false;
                                rdbProfileBannerImgV6.Tag = "0";
                                ProfileBannerImgV6.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgV6.Opacity = 0.3;
                                break;
                            }
                    }
                    
                    DataCenter.Print("[Debug] rdbIndex: " + index);
                    DataCenter.Print("[Debug] CurrentBannerIndex: " + CurrentBannerIndex);
                    // Banner slots are shifted by 3: deleting slot 1 reverts only when
                    // CurrentBannerIndex is 4.
                    if (Convert.ToInt32(index) == CurrentBannerIndex - 3)
                    {
                        // Banners need no player; the preview simply takes the default banner
                        // image's source.
                        LCD_previewV.Source = DefaultBannerImgV1.Source;
                        if (bBannerEvent == false)
                        {
                            bBannerEvent = true;
                            rdbDefaultBannerImgH1.IsChecked = false;
                            rdbDefaultBannerImgV1.IsChecked = true;
                            bBannerEvent = false;
                        }

                        // The banner index is reset to 0 and saved the same way as the GIF index,
                        // through the registry key and SetBannerDefault.
                        CurrentBannerIndex = 0;
                        MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                        MainData.SetBannerDefault(CurrentBannerIndex);
                    }
                }
                else if (rdb.Name.IndexOf("H") > -1)
                {
                    path = BasePath + @"\LCD\BannerH\";
                    switch (index)
                    {
                        case "1": //Banner H1
                            {
                                rdbProfileBannerImgH1.IsChecked = false;
                                rdbProfileBannerImgH1.Tag = "0";
                                ProfileBannerImgH1.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH1.Opacity = 0.3;
                                break;
                            }
                        case "2": //Banner H2
                            {
                                rdbProfileBannerImgH2.IsChecked = false;
                                rdbProfileBannerImgH2.Tag = "0";
                                ProfileBannerImgH2.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH2.Opacity = 0.3;
                                break;
                            }
                        case "3": //Banner H3
                            {
                                rdbProfileBannerImgH3.IsChecked = false;
                                rdbProfileBannerImgH3.Tag = "0";
                                ProfileBannerImgH3.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH3.Opacity = 0.3;
                                break;
                            }
                        case "4": //Banner H4
                            {
                                rdbProfileBannerImgH4.IsChecked = false;
                                rdbProfileBannerImgH4.Tag = "0";
                                ProfileBannerImgH4.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH4.Opacity = 0.3;
                                break;
                            }
                        case "5": //Banner H5
                            {
                                rdbProfileBannerImgH5.IsChecked = false;
                                rdbProfileBannerImgH5.Tag = "0";
                                ProfileBannerImgH5.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH5.Opacity = 0.3;
                                break;
                            }
                        case "6": //Banner H6
                            {
                                rdbProfileBannerImgH6.IsChecked = false;
                                rdbProfileBannerImgH6.Tag = "0";
                                ProfileBannerImgH6.Source = new BitmapImage(new Uri(icon_path));
                                ProfileBannerImgH6.Opacity = 0.3;
                                break;
                            }
                    }
                    if (Convert.ToInt32(index) == CurrentBannerIndex - 3)
                    {
                        LCD_previewH.Source = DefaultBannerImgH1.Source;
                        if (bBannerEvent == false)
                        {
                            bBannerEvent = true;
                            rdbDefaultBannerImgV1.IsChecked = false;
                            rdbDefaultBannerImgH1.IsChecked = true;
                            bBannerEvent = false;
                        }

                        CurrentBannerIndex = 0;
                        MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                        MainData.SetBannerDefault(CurrentBannerIndex);
                    }
                }
            }

            // The file is removed only if it exists, for example BasePath\LCD\BannerH\5.bmp, so
            // deleting a slot with no file on disk still resets the UI. With an empty path the
            // check uses just the bare slot file name, which is resolved against the working
            // directory.
            if (File.Exists(path + index + ".bmp"))
            {
                path = path + index + ".bmp";
                File.Delete(path);
            }
        }
        #endregion

        #region LCD Function
        /// <summary>
        /// Shows the LCD grid once initialized; platforms 5, 6 and 9 also get the pink background
        /// here, without the fallback used in UserControl_Loaded.
        /// </summary>
        private void RadioButton_LCD_Checked()
        {
            if (bInitial == true)
            {
                gridLCD.Visibility = Visibility.Visible;

                if (DataCenter.PlatformInfo.UI_Platform == 5
                    || DataCenter.PlatformInfo.UI_Platform == 6
                    || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    CanvasMain.Background = new ImageBrush(TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                }
            }
        }

        /// <summary>
        /// Switches the LCD panel to the hardware-monitor page and persists that choice, ignoring
        /// events raised before bInitial is set.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.HW_Monitor;

                // The enum value is stored by name, so the registry holds "HW_Monitor" rather than
                // a number.
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
                gridHardwareMonitor.Visibility = Visibility.Visible;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Hidden;

                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                // Both GIF players are stopped and their canvases emptied and made transparent, so
                // no animation keeps running behind the monitor page.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

                // CheckHMlist runs after the page is visible and the GIF canvases are cleared.
                CheckHMlist();

                // The page change is reported to C_Client only after the local UI has been
                // switched.
                C_Client.SendActionData("Coreliquid_HardwareMonitor");
            }
        }
        #endregion
    }
}

/*
 * Handles the weather and select-all checkboxes of the OLED panel settings. Checking weather sets
 * bUpdateWeather, stops and empties both GIF canvases, then starts a new animation only on the
 * canvas that matches Panel_DirectionSetting.CurrentDirection. Unchecking clears the flag, stops
 * both animations and shows a still disabled image in the matching preview through
 * UpdateImageSource. Both weather handlers do nothing while bInitial is false. The select-all pair
 * sets or clears whole groups of metric checkboxes, and checking picks a different temperature and
 * fan set when bIsIntel is true.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ixleRex;

namespace UC_M_VISION_DASHBOARD;

public partial class UC_Panel_OLED3 : UserControl
{
    /// <summary>
    /// Rebuilds the weather preview each time the box is checked, so repeated checks leave at most
    /// one of the two parsers running.
    /// </summary>
    private void CkbWeather_Checked(object sender, RoutedEventArgs e)
    {
        // While bInitial is false, a check leaves the flag, canvases and visibility unchanged.
        if (bInitial == false)
        {
            return;
        }

        LCD_Weather_Location.Text = "";

        bUpdateWeather = true;

        //Reset GIF control ---Vertical
        _CGIFParseV.Stop();
        // Both orientations are stopped and emptied whatever the direction, so a canvas from a
        // previous direction does not keep animating.
        Canvas_CGIFParseV.Children.Clear();
        Canvas_CGIFParseV.Background = Brushes.Transparent;

        //Reset GIF control --Horizontal
        _CGIFParseH.Stop();
        Canvas_CGIFParseH.Children.Clear();
        Canvas_CGIFParseH.Background = Brushes.Transparent;

        // Directions 1 and 3 use the horizontal canvas and GIF; any other value, such as 0 or 2,
        // uses the vertical ones.
        int indexView = Panel_DirectionSetting.CurrentDirection;
        if (indexView == 1 || indexView == 3)
        {
            //Setting GIF file --Horizontal
            _CGIFParseH = new CGIFParse();
            // A new CGIFParse replaces the stopped instance; its file is the horizontal GIF in the
            // Weather image folder under the 32-bit Program Files folder.
            _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Weather", "coreliquid_s_liveweather_h_01.gif"), Canvas_CGIFParseH, false, true, 10);
            _CGIFParseH.Start();
        }
        else
        {
            //Setting GIF file --Vertical
            _CGIFParseV = new CGIFParse();
            _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Weather", "coreliquid_s_liveweather_v_01.gif"), Canvas_CGIFParseV, false, true, 10);
            _CGIFParseV.Start();
        }

        // The location icon and the "on" grid are shown, and the "off" grid is hidden, the reverse
        // of what the unchecked handler does.
        LCD_Weather_imgLocation.Visibility = Visibility.Visible;

        gridWeatherOn.Visibility = Visibility.Visible;
        gridWeatherOff.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Only turns boxes on. With bIsIntel true it also checks the socket, PCH, PCIE and M2
    /// temperatures and the System7 fan; otherwise it checks the two chipset temperatures instead.
    /// </summary>
    private void CkbSelectAll_Checked(object sender, RoutedEventArgs e)
    {
        if (bIsIntel .Equals(true))
        {
            ckbTemperature_CPU_CORE.IsChecked = true;
            ckbTemperature_CPU_Socket.IsChecked = true;
            ckbTemperature_System.IsChecked = true;
            ckbTemperature_MOS.IsChecked = true;
            ckbTemperature_PCH.IsChecked = true;
            ckbTemperature_PCIE1.IsChecked = true;
            ckbTemperature_PCIE2.IsChecked = true;
            ckbTemperature_M21.IsChecked = true;
            ckbTemperature_M23.IsChecked = true;
            ckbTemperature_TSEN1.IsChecked = true;
            ckbTemperature_TSEN2.IsChecked = true; 
            ckbFanSpeed_CPU.IsChecked = true;
            ckbFanSpeed_PUMP1.IsChecked = true;
            ckbFanSpeed_PUMP2.IsChecked = true;
            ckbFanSpeed_System1.IsChecked = true;
            ckbFanSpeed_System2.IsChecked = true;
            ckbFanSpeed_System3.IsChecked = true;
            ckbFanSpeed_System4.IsChecked = true;
            ckbFanSpeed_System5.IsChecked = true;
            ckbFanSpeed_System6.IsChecked = true;
            ckbFanSpeed_System7.IsChecked = true;
            ckbFanSpeed_WFLOW.IsChecked = true;
        }
        else
        {
            ckbTemperature_CPU_CORE.IsChecked = true;
            ckbTemperature_System.IsChecked = true;
            ckbTemperature_MOS.IsChecked = true;
            ckbTemperature_CHIPSETA.IsChecked = true;
            ckbTemperature_CHIPSETB.IsChecked = true;
            ckbTemperature_TSEN1.IsChecked = true;
            ckbTemperature_TSEN2.IsChecked = true;
            ckbFanSpeed_CPU.IsChecked = true;
            ckbFanSpeed_PUMP1.IsChecked = true;
            ckbFanSpeed_PUMP2.IsChecked = true;
            ckbFanSpeed_System1.IsChecked = true;
            ckbFanSpeed_System2.IsChecked = true;
            ckbFanSpeed_System3.IsChecked = true;
            ckbFanSpeed_System4.IsChecked = true;
            ckbFanSpeed_System5.IsChecked = true;
            ckbFanSpeed_System6.IsChecked = true;
            ckbFanSpeed_WFLOW.IsChecked = true;
        }
   
        // The voltage, performance and status boxes below are checked on both branches.
        ckbVoltage_CPU.IsChecked = true;
        ckbVoltage_DDR.IsChecked = true;

        ckbPerformance_CPU.IsChecked = true;
        ckbPerformance_GPU.IsChecked = true;
        ckbPerformance_RAM.IsChecked = true;
        ckbPerformance_FPS.IsChecked = true;

        ckbHMStatus_CPU.IsChecked = true;
        ckbHMStatus_DDR.IsChecked = true;
        ckbHMStatus_GPU.IsChecked = true;
    }
    /// <summary>
    /// Clears the boxes of both platform sets together, plus the System8 fan and VRAM performance
    /// boxes, which the checked handler does not set.
    /// </summary>
    private void CkbSelectAll_Unchecked(object sender, RoutedEventArgs e)
    {
        ckbTemperature_CPU_CORE.IsChecked = false;
        ckbTemperature_CPU_Socket.IsChecked = false;
        ckbTemperature_System.IsChecked = false;
        ckbTemperature_MOS.IsChecked = false;
        ckbTemperature_PCH.IsChecked = false;
        ckbTemperature_PCIE1.IsChecked = false;
        ckbTemperature_PCIE2.IsChecked = false;
        ckbTemperature_M21.IsChecked = false;
        ckbTemperature_M23.IsChecked = false;
        ckbTemperature_CHIPSETA.IsChecked = false;
        ckbTemperature_CHIPSETB.IsChecked = false;
        ckbTemperature_TSEN1.IsChecked = false;
        ckbTemperature_TSEN2.IsChecked = false;
        ckbFanSpeed_CPU.IsChecked = false;
        ckbFanSpeed_PUMP1.IsChecked = false;
        ckbFanSpeed_PUMP2.IsChecked = false;
        ckbFanSpeed_System1.IsChecked = false;
        ckbFanSpeed_System2.IsChecked = false;
        ckbFanSpeed_System3.IsChecked = false;
        ckbFanSpeed_System4.IsChecked = false;
        ckbFanSpeed_System5.IsChecked = false;
        ckbFanSpeed_System6.IsChecked = false;
        ckbFanSpeed_System7.IsChecked = false;
        ckbFanSpeed_System8.IsChecked = false;
        ckbFanSpeed_WFLOW.IsChecked = false;
        ckbVoltage_CPU.IsChecked = false;
        ckbVoltage_DDR.IsChecked = false; 
        ckbPerformance_CPU.IsChecked = false;
        ckbPerformance_GPU.IsChecked = false;
        ckbPerformance_VRAM.IsChecked = false;
        ckbPerformance_RAM.IsChecked = false;
        ckbPerformance_FPS.IsChecked = false;
        ckbHMStatus_CPU.IsChecked = false;
        ckbHMStatus_DDR.IsChecked = false;
        ckbHMStatus_GPU.IsChecked = false;
    }

    private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
    {
        if (bInitial == false)
        {
            return;
        }

        // From here on the state mirrors CkbWeather_Checked, with the flag, grids and icon
        // visibility all reversed.
        bUpdateWeather = false;

        // Unlike the checked handler, the stopped parsers are kept rather than replaced; the next
        // check creates new ones.
        _CGIFParseV.Stop();
        Canvas_CGIFParseV.Children.Clear();
        Canvas_CGIFParseV.Background = Brushes.Transparent;

        //Reset GIF control --Horizontal
        _CGIFParseH.Stop();
        Canvas_CGIFParseH.Children.Clear();
        Canvas_CGIFParseH.Background = Brushes.Transparent;

        // Same direction rule as when checking: 1 or 3 picks the horizontal preview and disabled
        // image, anything else the vertical ones.
        int indexView = Panel_DirectionSetting.CurrentDirection;
        if (indexView == 1 || indexView == 3)
        {
            UpdateImageSource(LCD_previewH,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Weather", "coreliquid_s_liveweather_disable_h.png"));
        }
        else
        {
            UpdateImageSource(LCD_previewV,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Weather", "coreliquid_s_liveweather_disable_v.png"));
        }
 
        // The location text is emptied on both check and uncheck, so no earlier location stays
        // visible.
        LCD_Weather_Location.Text = "";
        LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;

        gridWeatherOn.Visibility = Visibility.Collapsed;
        gridWeatherOff.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Loads the file at path into imageView. Any failure, such as a missing file or a bad path, is
    /// logged, and imageView keeps its previous source.
    /// </summary>
    private void UpdateImageSource(Image imageView, string path)
    {
        try
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad makes EndInit read the whole image into memory, so the file is not kept open
            // after loading.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            // RelativeOrAbsolute accepts both a full path, as the callers here build, and a
            // relative one.
            bitmapImage.UriSource = new Uri(path, UriKind. RelativeOrAbsolute);
            bitmapImage.EndInit();
            // The source is assigned only after EndInit succeeds, so a failed load never leaves a
            // half-initialised image on screen.
            imageView.Source = bitmapImage;
        }
        catch (Exception ex1)
        {
            // The exception is written to C_Log.Print and not rethrown, so the calling checkbox
            // handler goes on to update the text and grids.
            C_Log.Print(ex1.ToString());
        }
    }
}

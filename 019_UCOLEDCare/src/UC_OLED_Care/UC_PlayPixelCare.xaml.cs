/*
 * Full-screen window that plays an OLED care video chosen to match the primary screen's aspect
 * ratio, read from an "OLED Care" folder under the platform root. The constructor picks the file,
 * then sets the playback speed from a model list in a data file and the board product name in the
 * registry, and starts playing. Clicking the window pauses playback and shows a warning panel, and
 * its No button hides the panel and resumes. Closing the window only hides it, and it plays again
 * when it becomes visible. LoadResource merges the language dictionary for the display LCID and
 * the dark skin into the window resources.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CS_CommonAPI;
using Microsoft.Win32;
using ThreadState = System.Threading.ThreadState;

namespace UC_OLED_Care;

public partial class UC_PlayPixelCare : Window
{
    private const string VideoFilename = "GamingSCR.mp4";
    private const string VideoFilename_MNT = "GamingSCR_MNT.mp4";
    private const string VideoFilename_1610 = "GamingSCR_16;10.mp4";
    private const string VideoFilename_3209 = "GamingSCR_32;9.mp4";
    public System.Windows.Forms.Screen mainScreen;
    /// <summary>
    /// Starts as an empty instance and is replaced in the constructor by LoadSupportList, which
    /// never returns null.
    /// </summary>
    private SupportModels supportModels = new SupportModels();

    public UC_PlayPixelCare()
    {
        // Must run before anything touches Auto_Prepare or vb_WarningView, because those XAML
        // elements are created here.
        InitializeComponent();
        supportModels = LoadSupportList();
        mainScreen = System.Windows.Forms.Screen.PrimaryScreen;
        var width = mainScreen.Bounds.Width;
        var height = mainScreen.Bounds.Height;
        // Casting to double avoids integer division: 1920 / 1080 gives 1.7778, not 1.
        var aspectRatio = (double)width / height;
        
		// The ratio checks run one after another without else, so a later match would overwrite
		// the Source set by an earlier one. With a 0.01 tolerance the 16:9 (1.778), 16:10 (1.6)
		// and 32:9 (3.556) windows cannot overlap.
		if (Math.Abs(aspectRatio - (16.0 / 9.0)) < 0.01)
		{
		    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename))
		    {
		        Auto_Prepare.Source = new Uri(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename, UriKind.RelativeOrAbsolute);
		    }
		    else
		        Helpers.Log("Not Found 16:9 Video");
		
		    Helpers.Log($"Screen Resolution: {width} x {height} , is16_9 = True");
		}
		
		// The ultra-wide case uses a decimal range check instead of a fixed tolerance. For
		// example, 3440x1440 gives 2.389 and 2560x1080 gives 2.370, and both fall inside it.
		var ratio = decimal.Divide(width, height);
		if (ratio >= 2.3076923076923076923076923077m && ratio <= 2.5925925925925925925925925926m)
		{
		    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_MNT))
		    {
		        Auto_Prepare.Source = new Uri(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_MNT, UriKind.RelativeOrAbsolute);
		    }
		    else
		        Helpers.Log("Not Found 21:9 Video");
		
		    Helpers.Log($"Screen Resolution : {width} x {height} , is21_9 = True");
		}
		
		if (Math.Abs(aspectRatio - (16.0 / 10.0)) < 0.01)
		{
		    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_1610))
		    {
		        Auto_Prepare.Source = new Uri(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_1610, UriKind.RelativeOrAbsolute);
		    }
		    else
		        Helpers.Log("Not Found 16:10 Video");
		
		    Helpers.Log($"Screen Resolution : {width} x {height} , is16_10 = True");
		}
		
		if (Math.Abs(aspectRatio - (32.0 / 9.0)) < 0.01)
		{
		    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_3209))
		    {
		        Auto_Prepare.Source = new Uri(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename_3209, UriKind.RelativeOrAbsolute);
		    }
		    else
		        Helpers.Log("Not Found 32:9 Video");
		
		    Helpers.Log($"Screen Resolution : {width} x {height} , is32_9 = True");
		}
		
		// Default
		if (Auto_Prepare.Source == null)
		{
		    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename))
		    {
		        Auto_Prepare.Source = new Uri(DataCenter.PlatformInfo.Path_Root + @"OLED Care\" + VideoFilename, UriKind.RelativeOrAbsolute);
		    }
		    else
		        Helpers.Log("Not Found Default Video");
		
		    Helpers.Log($"Screen Resolution : {width} x {height} , Not match condition");
		}

        // In Manual mode the element plays only through Play, Pause and Stop calls, which is what
        // the constructor and the event handlers below use.
        Auto_Prepare.LoadedBehavior = MediaState.Manual;
        Auto_Prepare.UseLayoutRounding = true;
        // The motherboard product string from the BIOS registry key is looked up in the SlowModels
        // list from the data file.
        var writeModel = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct");
        if (supportModels.SlowModels != null && supportModels.SlowModels.Contains(writeModel))
        {
            // Plays at half speed, so a 60-second clip runs for 120 seconds.
            Auto_Prepare.SpeedRatio = 0.5;
        }
        else
        {
            Auto_Prepare.SpeedRatio = 1;
        }

        Auto_Prepare.Play();
    }

    /// <summary>
    /// Pausing keeps the current position, so Btn_No_Click can resume from the same frame.
    /// </summary>
    private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        Auto_Prepare.Pause();
        vb_WarningView.Visibility = System.Windows.Visibility.Visible;
    }

    private void Element_MediaEnded_4(object sender, RoutedEventArgs e)
    {
        // Rewinds before stopping and closing, which releases the media once playback finishes.
        Auto_Prepare.Position = TimeSpan.Zero;
        Auto_Prepare.Stop();
        Auto_Prepare.Close();
    }

    private void Btn_No_Click(object sender, RoutedEventArgs e)
    {
        vb_WarningView.Visibility = System.Windows.Visibility.Collapsed;
        Auto_Prepare.Play();
    }

    /// <summary>
    /// Maps the vertical system DPI to a scale factor in steps of 24 DPI per 0.25. For example, 144
    /// DPI gives 1.5. Any DPI not listed returns 0.
    /// </summary>
    private float GetDPI()
    {
        var sysDpiX = 0f;
        var scale = 0f;
        using var graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
        sysDpiX = graphics.DpiY;
        switch (sysDpiX)
        {
            case 96:
                scale = 1.0f;
                break;
            case 120:
                scale = 1.25f;
                break;
            case 144:
                scale = 1.5f;
                break;
            case 168:
                scale = 1.75f;
                break;
            case 192:
                scale = 2;
                break;
            case 216:
                scale = 2.25f;
                break;
            case 240:
                scale = 2.5f;
                break;
            case 264:
                scale = 2.75f;
                break;
            case 288:
                scale = 3f;
                break;
        }

        return scale;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        try
        {
            // Cancelling the close and hiding the window keeps the instance alive so it can be
            // shown again. Any exception here is swallowed.
            e.Cancel = true;
            this.Hide();
            Auto_Prepare.Close();
        }
        catch
        {
            ;
        }
    }

    private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            var isVisible = Convert.ToBoolean(e.NewValue);
            var state = WindowState;
            // Playback restarts only when the window becomes visible. Hiding it does not pause
            // playback here.
            if (isVisible)
            {
                Auto_Prepare.Play();
            }
        }
        catch
        {
            ;
        }
    }

    /// <summary>
    /// Returns an empty SupportModels if the data file is missing or fails to read or deserialize,
    /// so the caller only has to check SlowModels for null.
    /// </summary>
    private SupportModels LoadSupportList()
    {
        var supportModels = new SupportModels();
        try
        {
            if (File.Exists(DataCenter.PlatformInfo.Path_Data + "OLEDCareData.dat"))
            {
                supportModels = EX_JSON.JSONDeSerializer<SupportModels>(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + "OLEDCareData.dat"));
            }
        }
        catch
        {
            ;
        }

        return supportModels;
    }

    /// <summary>
    /// The tolerance is a percentage of the target ratio. For example, an actual ratio of 1.7
    /// against 16:9 (1.7778) gives 4.375, which passes a tolerance of 5 but fails 4.
    /// </summary>
    private bool IsCloseToAspectRatio(double actualRatio, double targetRatio, double tolerance)
    {
        // 計算相對誤差百分比
        var relativeError = Math.Abs((actualRatio - targetRatio) / targetRatio) * 100;
        return relativeError <= tolerance;
    }

    internal void LoadResource()
    {
        // Clearing the merged dictionaries first stops repeated calls from stacking duplicate
        // dictionaries.
        Resources.MergedDictionaries.Clear();
        string filename = "";
        const string prefix = "Resx_Lang_";

        // Windows LCIDs map to language file suffixes. For example, 1041 selects Resx_Lang_ja, and
        // any LCID not listed uses en-US.
        switch (DataCenter.PlatformInfo.DisplayLCID)
        {
            case 2052:
                filename = prefix + "zh-CN";
                break;
            case 1028:
                filename = prefix + "zh-TW";
                break;
            case 1031:
                filename = prefix + "de";
                break;
            case 3082:
                filename = prefix + "es";
                break;
            case 1036:
                filename = prefix + "fr";
                break;
            case 1040:
                filename = prefix + "it";
                break;
            case 1041:
                filename = prefix + "ja";
                break;
            case 1042:
                filename = prefix + "ko";
                break;
            case 1043:
                filename = prefix + "nl";
                break;
            case 1045:
                filename = prefix + "pl";
                break;
            case 2070:
                filename = prefix + "pt";
                break;
            case 1049:
                filename = prefix + "ru";
                break;
            case 1055:
                filename = prefix + "tr";
                break;
            default:
                filename = prefix + "en-US"; // fallback
                break;
        }

        var commonResource = new ResourceDictionary
        {
            Source = new Uri(string.Format("pack://application:,,,/UC_OLED Care;Component/Language/{0}.xaml", filename), UriKind.RelativeOrAbsolute)
        };
        Resources.MergedDictionaries.Add(commonResource);

        var commonResource_2 = new ResourceDictionary
        {
            Source = new Uri("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_Dark.xaml", UriKind.RelativeOrAbsolute)
        };
        // The skin is added after the language dictionary, so if both define the same key, the
        // skin's value wins.
        Resources.MergedDictionaries.Add(commonResource_2);
    }
}

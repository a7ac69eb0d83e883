/*
 * Drives a charger panel with two modes, chosen on each Loaded from DataCenter.bSCP_Suppport. In
 * the SCP mode, SCP_ImageSource_Init first picks artwork per UI platform through
 * TryLoadBitmapImage and its fallback chain. SCP_ValueDetection_Init then starts a background loop
 * that asks the component for readings about once a second and hands each reply to the UI thread,
 * which shows power, voltage and current and swaps the on/off art. In the other mode,
 * LoadChargerSupport reads registry values to pick which card is shown, and the toggle,
 * confirmation popup and Yes/No buttons send one-byte commands and action names through C_Client.
 * The AOT bitmaps and isAOTImagePackAvailable are written during image setup and read by every
 * poll reply.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Reflection;

namespace UC_Super_Charger
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Art shown in Image_SuperChargerPlus_Default while power is above zero, on platform 17
        /// only. It stays null unless the AOT "tot" image actually loaded in SCP_ImageSource_Init.
        /// </summary>
        private BitmapImage bitmapImage_AOT_On = null;
        /// <summary>
        /// Art shown in the same image while power is zero or below, on platform 17. It is set only
        /// when the AOT off image loaded from its own file, not from a fallback.
        /// </summary>
        private BitmapImage bitmapImage_AOT_Off = null;
        /// <summary>
        /// True only when both AOT files exist and both loaded as primary images. The poll reply
        /// reads it to show static art instead of the on-animation grid.
        /// </summary>
        private bool isAOTImagePackAvailable = false;
        /// <summary>
        /// Made when polling starts and cancelled on Unloaded, or by the next start, to end it.
        /// </summary>
        private CancellationTokenSource ctsSCP_ValueDetection = null;

        /// <summary>
        /// InitializeComponent creates the XAML-named elements that every handler below uses, so no
        /// handler can run before it.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each load of the control. It sizes the title icon per platform, then picks the
        /// SCP or the plain charger layout.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Platform codes not listed here collapse the title icon. 13 to 17 share one size and
            // margin, and 3 and 4 share another.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3:
                case 4:
                    this.Image_Title_Icon.Width = 50;
                    this.Image_Title_Icon.Height = 50;
                    this.Image_Title_Icon.Margin = new Thickness(0, 60, 10, 0);
                    this.Image_Title_Icon.Visibility = Visibility.Visible;
                    break;
                case 9:
                    this.Image_Title_Icon.Width = 145;
                    this.Image_Title_Icon.Height = 145;
                    this.Image_Title_Icon.Margin = new Thickness(0, 0, 10, 0);
                    this.Image_Title_Icon.Visibility = Visibility.Visible;
                    break;
                case 10:
                    this.Image_Title_Icon.Width = 200;
                    this.Image_Title_Icon.Height = 180;
                    this.Image_Title_Icon.Margin = new Thickness(0, -10, 10, 0);
                    this.Image_Title_Icon.Visibility = Visibility.Visible;
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    this.Image_Title_Icon.Width = 200;
                    this.Image_Title_Icon.Height = 200;
                    this.Image_Title_Icon.Margin = new Thickness(-50, -49, 10, 0);
                    this.Image_Title_Icon.Visibility = Visibility.Visible;
                    break;
                case 17:
                    this.Image_Title_Icon.Width = 200;
                    this.Image_Title_Icon.Height = 200;
                    this.Image_Title_Icon.Margin = new Thickness(-50, -49, 10, 0);
                    this.Image_Title_Icon.Visibility = Visibility.Visible;
                    break;
                default:
                    this.Image_Title_Icon.Visibility = Visibility.Collapsed;
                    break;
            }

            // In the SCP layout the images are set up before polling starts, because each poll
            // reply reads the AOT bitmaps and isAOTImagePackAvailable set by SCP_ImageSource_Init.
            if (DataCenter.bSCP_Suppport)
            {
                Grid_SCP_Contents.Visibility = Visibility.Visible;
                Grid_SC_Contents.Visibility = Visibility.Collapsed;

                SCP_ImageSource_Init();
                SCP_ValueDetection_Init();
            }
            else
            {
                // Only this layout sets the title from the SC_String_Title resource.
                // TryFindResource yields null if the key is absent, and the title is then cleared.
                TextBlock_Title.Text = TryFindResource("SC_String_Title") as string;
                Grid_SCP_Contents.Visibility = Visibility.Collapsed;
                Grid_SC_Contents.Visibility = Visibility.Visible;
                LoadChargerSupport();
            }
        }

        /// <summary>
        /// The loop sees the request only at its next check. At most one more send and one more
        /// queued screen update can still happen after Unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bSCP_Suppport)
            {
                if (ctsSCP_ValueDetection != null) ctsSCP_ValueDetection.Cancel();
            }
        }

        /// <summary>
        /// Starts the polling loop. Each reply is deserialized into DataCenter.class_SCP_Value, so
        /// that shared value always holds the latest reading.
        /// </summary>
        private void SCP_ValueDetection_Init()
        {
            // Polls the component about once a second until Unloaded cancels it. The send
            // runs on this worker thread. The reply is handed to the UI thread with BeginInvoke,
            // so the loop does not wait for the screen update.
            if (ctsSCP_ValueDetection != null) ctsSCP_ValueDetection.Cancel();
            ctsSCP_ValueDetection = new CancellationTokenSource();
            // The token is copied into a local, so the lambda keeps watching this run's source
            // even after the field is replaced by a later start.
            CancellationToken token = ctsSCP_ValueDetection.Token;
            Task.Factory.StartNew(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    byte[] arrybSRC = DataCenter.CMD_SuperChargerPlus_GetValue;
                    // The reply is read as UTF-8 JSON below. If SendData returns null, GetString
                    // throws inside the try block, and the tick is only logged.
                    byte[] bySendBuffer = C_Client.SendData(DataCenter.ComponentID, arrybSRC);

                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // A reply that deserializes to null leaves every element as the
                            // previous tick set it.
                            DataCenter.class_SCP_Value = EX_JSON.JSONDeSerializer<Class_SCP_Value>(Encoding.UTF8.GetString(bySendBuffer));
                            if (DataCenter.class_SCP_Value != null)
                            {
                                // Power above zero counts as charging. Zero or a negative value
                                // takes the "-----" branch.
                                if (DataCenter.class_SCP_Value.Power > 0)
                                {
                                    // On platform 12 the charging state always uses static art. On
                                    // 17 it does so only when the AOT pack loaded. Any other
                                    // platform shows the on-animation grid.
                                    bool useAotOnScreenStatic = DataCenter.PlatformInfo.UI_Platform == 17U;
                                    bool useStaticAotOnScreen = DataCenter.PlatformInfo.UI_Platform == 12U ||
                                        (useAotOnScreenStatic && isAOTImagePackAvailable);
                                    Grid_SCP_Animation_On.Visibility = useStaticAotOnScreen ? Visibility.Collapsed : Visibility.Visible;
                                    Grid_SCP_Animation_Off.Visibility = useStaticAotOnScreen ? Visibility.Visible : Visibility.Collapsed;
                                    // Comparing the Source first means the bitmap is reassigned
                                    // only when the state flips, not on every one-second tick.
                                    if (useAotOnScreenStatic && bitmapImage_AOT_On != null &&
                                        Image_SuperChargerPlus_Default.Source != bitmapImage_AOT_On)
                                    {
                                        Image_SuperChargerPlus_Default.Source = bitmapImage_AOT_On;
                                    }


                                    TextBlock_Power.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Value.FontSize = 72;
                                    // The "0.000" format rounds to three decimals, so 12.3456
                                    // becomes "12.346". The decimal separator follows the current
                                    // culture.
                                    TextBlock_Power_Value.Text = DataCenter.class_SCP_Value.Power.ToString("0.000");

                                    TextBlock_Voltage.FontSize = 30;
                                    TextBlock_Voltage.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Value.Text = DataCenter.class_SCP_Value.Voltage.ToString("0.000");

                                    TextBlock_Current.FontSize = 30;
                                    TextBlock_Current.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Value.Text = DataCenter.class_SCP_Value.Current.ToString("0.000");
                                }
                                else
                                {
                                    // The idle state always shows the off grid, on every platform,
                                    // and uses the smaller 48-point power text set below.
                                    Grid_SCP_Animation_On.Visibility = Visibility.Collapsed;
                                    Grid_SCP_Animation_Off.Visibility = Visibility.Visible;
                                    if (DataCenter.PlatformInfo.UI_Platform == 17U && bitmapImage_AOT_Off != null &&
                                        Image_SuperChargerPlus_Default.Source != bitmapImage_AOT_Off)
                                    {
                                        // On platform 17 the off art is restored only if it
                                        // loaded. If it is null, the Default image keeps the dark
                                        // art that SCP_ImageSource_Init reloaded.
                                        Image_SuperChargerPlus_Default.Source = bitmapImage_AOT_Off;
                                    }

                                    TextBlock_Power.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Power_Value.FontSize = 48;
                                    TextBlock_Power_Value.Text = "-----";

                                    TextBlock_Voltage.FontSize = 34;
                                    TextBlock_Voltage.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Voltage_Value.Text = "-----";

                                    TextBlock_Current.FontSize = 34;
                                    TextBlock_Current.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Unit.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Value.Foreground = TryFindResource("SCP_SolidColorBrush_TextBlock_Foreground_NoValue") as System.Windows.Media.SolidColorBrush;
                                    TextBlock_Current_Value.Text = "-----";
                                }

                                // This check runs whatever the power value is. A reading of 9.0 V
                                // shows the PD icon and text, and 5.0 V hides them.
                                if (DataCenter.class_SCP_Value.Voltage >= 6)
                                {
                                    Image_PD.Visibility = Visibility.Visible;
                                    TextBlock_SCP_Info_PD.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    Image_PD.Visibility = Visibility.Collapsed;
                                    TextBlock_SCP_Info_PD.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Log_Writer.Print(Path.GetFileName((new StackTrace(true)).GetFrame(0).GetFileName()) + " " + (MethodBase.GetCurrentMethod()).Name + " " + "Error : " + ex.ToString());
                        }
                    }));
                    // The condition never becomes true, so this call simply waits for the 1000 ms
                    // timeout. The pause plus the send time sets the polling interval.
                    SpinWait.SpinUntil(() => false, 1000);
                }
            });
        }

        /// <summary>
        /// Loads every image of the SCP layout. Any exception thrown outside TryLoadBitmapImage,
        /// such as a Uri built from a relative Path_ImageSource, is caught at the end. It skips all
        /// remaining images but keeps the ones already assigned.
        /// </summary>
        private void SCP_ImageSource_Init()
        {
            // The fields are reset first, so a second Loaded never keeps bitmaps or the pack flag
            // from an earlier run.
            bitmapImage_AOT_On = null;
            bitmapImage_AOT_Off = null;
            isAOTImagePackAvailable = false;
            try
            {
                BitmapImage bitmapTemp;
                bool primaryImageLoaded;
                // A pack URI into this assembly's own resources. It still loads when files under
                // Path_ImageSource are missing, so it is the last fallback in each chain.
                const string embeddedFallbackPath = @"pack://application:,,,/UC_Super Charger;Component/Resources/Images/img_supercharger.png";

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bool useAotOffImages = false;
                string aotOffSource = null;
                // Used twice on platform 17: as the first fallback for the AOT off art, and to
                // reload the Default image when the pack turns out unusable.
                string darkSupercharger = Path.Combine(DataCenter.Path_ImageSource + "\\Dark", "img_supercharger_dark.png");
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 21:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Dark", "img_supercharger_dark.png"));
                        break;
                    case 2:
                    case 5:
                    case 9:
                    case 22:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Light", "img_supercharger_light.png"));
                        break;
                    case 3:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Dark", "img_supercharger_dark.png"));
                        break;
                    case 4:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Light", "img_supercharger_light.png"));
                        break;
                    case 7:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Light", "img_supercharger_light.png"));
                        break;
                    case 10:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\MonsterHunter", "img_supercharger_light_MH.png"));
                        break;
                    case 11:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Stalker", "img_supercharger_stalker.png"));
                        break;
                    case 12:
                        // Disney: no img_supercharger_off_tot.png; keep static on-style art, no power-on pulse.
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Disney", "img_supercharger.png"));
                        break;
                    case 17:
                        // Despite its name, this constant holds the AOT off-art file name.
                        const string aotRelDir = "img_supercharger_off_tot.png";
                        string aotTot = Path.Combine(DataCenter.Path_ImageSource + "\\AOT", "img_supercharger_tot.png");
                        aotOffSource = Path.Combine(DataCenter.Path_ImageSource + "\\AOT", aotRelDir);
                        // Both files must exist for the pack to count. Having only the on or only
                        // the off art falls back to the dark art and the animation.
                        isAOTImagePackAvailable = File.Exists(aotOffSource) && File.Exists(aotTot);
                        useAotOffImages = isAOTImagePackAvailable;
                        if (!isAOTImagePackAvailable)
                        {
                            DataCenter.Log_Writer.Print("AOT image pack not found or incomplete; using Dark images and animation: " + Path.GetDirectoryName(aotOffSource));
                        }

                        // Here the URI is only set. Nothing is read until TryLoadBitmapImage calls
                        // EndInit.
                        bitmapTemp.UriSource = new Uri(
                            useAotOffImages ? aotOffSource : Path.Combine(DataCenter.Path_ImageSource + "\\Dark", "img_supercharger_dark.png"));
                        break;
                    default:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Light", "img_supercharger_light.png"));
                        break;
                }

                // Trace for 17 with the pack present: the AOT off file is tried first, then the
                // dark image, then the embedded one. Every other case goes straight from its own
                // file to the embedded image.
                bitmapTemp = useAotOffImages
                    ? TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded, darkSupercharger, embeddedFallbackPath)
                    : TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded, embeddedFallbackPath);

                // Only a primary load counts as AOT art. If the dark fallback was used, the pack
                // is marked unusable, so the poll reply never swaps in AOT bitmaps.
                if (useAotOffImages && primaryImageLoaded)
                {
                    bitmapImage_AOT_Off = bitmapTemp;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 17U)
                {
                    isAOTImagePackAvailable = false;
                }

                // The Default image always gets whatever loaded, including a fallback, or null if
                // every path failed.
                Image_SuperChargerPlus_Default.Source = bitmapTemp;
                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                // Snapshot of the pack flag after the off-art step, so the on-art source and its
                // fallback chain match that outcome.
                bool wantNewAotOnPipeline = isAOTImagePackAvailable;
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 12:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Disney", "img_supercharger.png"));
                        break;
                    case 17:
                        // AOT build uses dedicated on art only when the pack is present; else or on load fail use default
                        string aotOnTot = Path.Combine(DataCenter.Path_ImageSource + "\\AOT", "img_supercharger_tot.png");
                        bitmapTemp.UriSource = new Uri(
                            wantNewAotOnPipeline ? aotOnTot : Path.Combine(DataCenter.Path_ImageSource, "img_supercharger_on.png"));
                        break;
                    default:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "img_supercharger_on.png"));
                        break;
                }

                string defaultOnSource = Path.Combine(DataCenter.Path_ImageSource, "img_supercharger_on.png");

                // The default on image is a fallback only on the AOT and platform 12 paths.
                // Elsewhere it is already the primary source, and only the embedded image remains.
                if (wantNewAotOnPipeline ||
                    DataCenter.PlatformInfo.UI_Platform == 12U)
                {
                    bitmapTemp = TryLoadBitmapImage(
                        bitmapTemp,
                        out primaryImageLoaded,
                        defaultOnSource,
                        embeddedFallbackPath);
                }
                else
                {
                    bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded, embeddedFallbackPath);
                }

                // The pack needs both images as primary loads. If the on art fell back, both AOT
                // bitmaps are dropped and the Default image goes back to the dark art, so the art
                // matches the animation the poll reply then uses.
                if (DataCenter.PlatformInfo.UI_Platform == 17U)
                {
                    isAOTImagePackAvailable = isAOTImagePackAvailable && primaryImageLoaded;
                    if (isAOTImagePackAvailable)
                    {
                        bitmapImage_AOT_On = bitmapTemp;
                    }
                    else
                    {
                        bitmapImage_AOT_Off = null;
                        bitmapImage_AOT_On = null;
                        Image_SuperChargerPlus_Default.Source = TryLoadBitmapImage(
                            darkSupercharger,
                            embeddedFallbackPath);
                    }
                }

                // The on-background gets the loaded on art in every case, even when the AOT pack
                // was dropped.
                Image_SuperChargerPlus_On_Background.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "top.png"));
                // No fallbacks are passed for these decorative images. A failed load returns null
                // and leaves the element without a source.
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded);
                top.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "charging_1.png"));
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded);
                charging_1.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "charging_2.png"));
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded);
                charging_2.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "charging_3.png"));
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded);
                charging_3.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "lightning.png"));
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded);
                lightning.Source = bitmapTemp;

                bitmapTemp = new BitmapImage();
                bitmapTemp.BeginInit();
                bitmapTemp.CacheOption = BitmapCacheOption.OnLoad;
                bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "ic_pd.png"));
                // The switch replaces the URI set just above, so that first assignment never
                // reaches EndInit.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 10:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\MonsterHunter", "ic_pd_MH.png"));
                        break;
                    case 11:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource + "\\Stalker", "ic_pd_staker.png"));
                        break;
                    default:
                        bitmapTemp.UriSource = new Uri(Path.Combine(DataCenter.Path_ImageSource, "ic_pd.png"));
                        break;
                }

                // The PD icon falls back to the copy embedded in the assembly.
                bitmapTemp = TryLoadBitmapImage(bitmapTemp, out primaryImageLoaded, @"pack://application:,,,/UC_Super Charger;Component/Resources/Images/ic_pd.png");
                Image_PD.Source = bitmapTemp;
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print(Path.GetFileName((new StackTrace(true)).GetFrame(0).GetFileName()) + " " + (MethodBase.GetCurrentMethod()).Name + " " + "Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Finishes a BitmapImage whose BeginInit, cache option and URI the caller has already set.
        /// primaryImageLoaded is true only when that image itself loaded. Otherwise the fallbacks
        /// are tried in order, and null comes back if none loads.
        /// </summary>
        private BitmapImage TryLoadBitmapImage(BitmapImage image, out bool primaryImageLoaded, params string[] fallbackPaths)
        {
            primaryImageLoaded = false;
            // The path is captured before EndInit so that the failure log and the final "no usable
            // image" message can name it.
            string imagePath = image.UriSource == null ? "(no URI)" : image.UriSource.ToString();

            try
            {
                // With BitmapCacheOption.OnLoad, EndInit reads the file now, so a missing or bad
                // file shows up as an exception here and not later while rendering.
                image.EndInit();
                primaryImageLoaded = true;
                return image;
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print("Load image failed. Path = " + imagePath + " Error : " + ex.ToString());
            }

            // The failed image is not reused. Each fallback is built as a fresh BitmapImage,
            // because an image can only be initialized once.
            return TryLoadFallbackBitmapImage(imagePath, fallbackPaths);
        }

        /// <summary>
        /// Builds an image from a string path for callers that need no primary flag. A relative or
        /// malformed path makes the Uri constructor throw, and that goes straight to the fallbacks.
        /// </summary>
        private BitmapImage TryLoadBitmapImage(string imagePath, params string[] fallbackPaths)
        {
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(imagePath, UriKind.Absolute);
                bool primaryImageLoaded;
                // Every load failure is handled inside the other overload, so only setup errors
                // before this line reach the catch below.
                return TryLoadBitmapImage(image, out primaryImageLoaded, fallbackPaths);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.Print("Load image failed. Path = " + imagePath + " Error : " + ex.ToString());
                return TryLoadFallbackBitmapImage(imagePath, fallbackPaths);
            }
        }

        /// <summary>
        /// Returns the first fallback that loads, in the order given, and logs which one was used.
        /// An empty list or all failures log once and return null.
        /// </summary>
        private BitmapImage TryLoadFallbackBitmapImage(string imagePath, string[] fallbackPaths)
        {
            foreach (string fallbackPath in fallbackPaths)
            {
                try
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri(fallbackPath, UriKind.Absolute);
                    image.EndInit();
                    DataCenter.Log_Writer.Print("Using fallback image: " + fallbackPath);
                    return image;
                }
                catch (Exception fallbackEx)
                {
                    DataCenter.Log_Writer.Print("Load fallback image failed. Path = " + fallbackPath + " Error : " + fallbackEx.ToString());
                }
            }

            DataCenter.Log_Writer.Print("No usable image found for: " + imagePath);
            return null;
        }

        /// <summary>
        /// Shows one of two cards from the ChargerSupport registry value. Values other than 0 and 1
        /// leave both cards as the XAML defines them, and any registry exception is swallowed
        /// without a log.
        /// </summary>
        private void LoadChargerSupport()
        {
            try
            {
                int iChargerSupport = C_Registry.GetKeyIntValue(@"Component\Super Charger", "ChargerSupport");
                switch (iChargerSupport)
                {
                    case 0:
                        SC_ChangeCard.Visibility = Visibility.Collapsed;
                        SC_ChangeCard_Running.Visibility = Visibility.Visible;
                        break;
                    case 1:
                        SC_ChangeCard.Visibility = Visibility.Visible;
                        SC_ChangeCard_Running.Visibility = Visibility.Collapsed;
                        // On card 1 the toggle shows the SwitchMode value. Only 1 counts as on.
                        ToggleButton_SuperCharger.IsChecked = C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode") == 1 ? true : false;
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The toggle is forced back to unchecked at once, so its state never comes from the click
        /// itself. The registry value SwitchMode decides whether to ask for confirmation or to send
        /// the off path.
        /// </summary>
        private void ToggleButton_SuperCharger_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton_SuperCharger.IsChecked = false;
            bool bPowerOn = C_Registry.GetKeyIntValue(@"Component\Super Charger", "SwitchMode") == 1 ? true : false;
            if (bPowerOn == false)
            {
                // Turning on goes only through the popup. The toggle stays unchecked until
                // Button_Yes_Click sets it.
                grid_pop_window.Visibility = Visibility.Visible;
            }
            else if (bPowerOn == true)
            {
                // The byte command goes to the component first, then the action name. The toggle
                // stays unchecked from the reset above.
                C_Client.SendData(DataCenter.ComponentID, new byte[] { 0x02 });
                C_Client.SendActionData(@"Super Charger_Off");
            }
        }

        /// <summary>
        /// This handler does not write SwitchMode, so the next toggle click decides from the
        /// registry value alone, not from this checked state.
        /// </summary>
        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton_SuperCharger.IsChecked = true;
            C_Client.SendData(DataCenter.ComponentID, new byte[] { 0x01 });
            C_Client.SendActionData(@"Super Charger_On");
            grid_pop_window.Visibility = Visibility.Collapsed;
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling leaves the toggle unchecked, as the click handler left it, and sends
            // nothing.
            grid_pop_window.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// This control has no window of its own, so the drag moves whichever application window
        /// reports IsActive.
        /// </summary>
        private void ThumbTop_Move(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }
    }
}

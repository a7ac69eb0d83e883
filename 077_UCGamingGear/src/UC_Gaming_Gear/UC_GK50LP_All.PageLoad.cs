/*
 * Initializes the keyboard settings control when it loads, running one long sequence against the
 * shared main window (DataCenter._MainWindow) and its device object, Device_Keyboard_GK50LP_All.
 * The sequence sends an LED sync command chosen by KeyboardType and initializes the device. It
 * then loads a scan-code table and shows the one layout panel that matches both the device
 * language and the keyboard type. Next it reads the profile and firmware version and fills the
 * profile and macro display names, either from per-type legacy files, which are deleted after
 * reading, or from NameDataManagement. It saves those names and binds them to the profile and
 * macro combo boxes. The steps pass state through fields of the device object and the control, and
 * an exception not caught inside a step stops every step after it.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;
using System.Security.Principal;
using System.Threading;
#endregion

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        #region User Control Load

        /// <summary>
        /// Handler for the control's Loaded event, so it runs on the UI thread, and each device
        /// call, sleep and file read below holds up the window until it returns. Each major step
        /// writes its name to the program log before it runs, so the last step name in the log
        /// shows how far a failed load got.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Outer guard: an exception from any step without its own try ends the load at that
            // point and is logged by the catch at the bottom. Steps that already ran keep their
            // effect, so an exception after the hide block, for example, can leave every layout
            // panel hidden.
            try
            {
                // The log text starts with KeyboardType.ToString(), for example GK50_LP
                // UserControl_Loaded, and every later step log in this method uses the same
                // prefix.
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " UserControl_Loaded");
                // Runs before anything else in the handler, ahead of the code near the end of this
                // method that clears and rebinds the ProfileModule and MacroModule combo boxes.
                UC_ProfileandMacroModule_Load();

                // Sends the same DataCenter.CMD_SetLED_DPISync command for every listed type, with
                // only the identifier string differing per type. GK41_Lite and GK41_STALKER2 have
                // no case here, so no sync call is made for them.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5A");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5C");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B7A");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5B");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK41:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B41");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                        {
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0B5D");
                            break;
                        }
                    case MainWindow.EnumKeyboardType.STRIKE600:
                        {
                            // The STRIKE600 identifier string here is the same one later passed to
                            // ReadREV when its version is read.
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "CBB6");
                            break;
                        }
                }

                // Chooses between two line graphics. Any exception here is swallowed, so a failure
                // in this step cannot stop the load.
                try
                {
                    // A UI_Platform value of 11 shows STALKER_Line and hides Normal_Line. Any
                    // other value does the reverse, so one of the two lines is visible after this
                    // block.
                    if (DataCenter.PlatformInfo.UI_Platform == 11)
                    {
                        Normal_Line.Visibility = Visibility.Hidden;
                        STALKER_Line.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Normal_Line.Visibility = Visibility.Visible;
                        STALKER_Line.Visibility = Visibility.Hidden;
                    }
                }
                catch { }

                // Blocks the UI thread for 200 ms between the LED sync call and Init. The window
                // does not repaint during this wait.
                Thread.Sleep(200);
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Init");
                // Language is first read on the lines after this call, so the language checks
                // below use whatever value the device object holds once Init has returned.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Init();

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " LoadXML");
                // Picks the scan-code table from the device language. US, KR and JP use LoadXML.
                // EU uses the German table when Inputcheck reports a German input language and the
                // UK table otherwise. Any other language value loads no table here, and also
                // matches none of the panel blocks further down.
                if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.US ||
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.KR)
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.EU)
                {
                    if (Inputcheck.IsGermanInputLanguage() == true)
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.JP)
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
                 
                // Every layout panel listed here is hidden first, so that after the language and
                // type switch below the panel picked for this device is the only one of them left
                // visible.
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " UI Init");
                GK50LP_US.Visibility = Visibility.Hidden;
                GK50LPTKL_US.Visibility = Visibility.Hidden;
                GK71Sonic_US.Visibility = Visibility.Hidden;
                GK50Elite_US.Visibility = Visibility.Hidden;
                GK41_US.Visibility = Visibility.Hidden;
                GK41_Lite_US.Visibility = Visibility.Hidden;
                GK50EliteTKL_US.Visibility = Visibility.Hidden;

                // EU panels. In the switch below, GK41_Lite and GK41_STALKER2 both show the
                // GK41_Lite_EU panel.
                GK50LP_EU.Visibility = Visibility.Hidden;
                GK50LPTKL_EU.Visibility = Visibility.Hidden;
                GK71Sonic_EU.Visibility = Visibility.Hidden;
                GK50Elite_EU.Visibility = Visibility.Hidden;
                GK41_EU.Visibility = Visibility.Hidden;
                GK41_Lite_EU.Visibility = Visibility.Hidden;
                GK50EliteTKL_EU.Visibility = Visibility.Hidden;

                // JP panels. No separate JP Lite panel is listed, because the JP GK41_Lite and
                // GK41_STALKER2 cases below show GK41_JP.
                GK50LP_JP.Visibility = Visibility.Hidden;
                GK50LPTKL_JP.Visibility = Visibility.Hidden;
                GK71Sonic_JP.Visibility = Visibility.Hidden;
                GK50Elite_JP.Visibility = Visibility.Hidden;
                GK41_JP.Visibility = Visibility.Hidden;
                GK50EliteTKL_JP.Visibility = Visibility.Hidden;

                // The Strike600 US overlay image and its language combo box are hidden as well.
                // Only the US STRIKE600 case below makes them visible again.
                Strike600_US.Visibility = Visibility.Hidden;
                Strike600_EU.Visibility = Visibility.Hidden;
                Strike600_JP.Visibility = Visibility.Hidden;
                Strike600_US_png.Visibility = Visibility.Hidden;
                Strike600_ComboBox_LanguageUS.Visibility = Visibility.Hidden;

                // US and KR devices share the US panels. After the panel switch, the scan-code
                // table is loaded once more through LoadXML, the same table chosen for these
                // languages above.
                if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.US ||
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.KR)
                {
                    // For each type, the matching US panel is shown. Where the type has a language
                    // combo box, its selection is reset to the first entry.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            {
                                GK50LP_US.Visibility = Visibility.Visible;
                                // The language combo box is reset to its first entry on every
                                // load, so an earlier selection is not carried over on screen.
                                GK50LP_ComboBox_LanguageUS.SelectedIndex = 0;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            {
                                GK50LPTKL_US.Visibility = Visibility.Visible;
                                GK50LPTKL_ComboBox_LanguageUS.SelectedIndex = 0;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                            {
                                // GK71_Sonic shows its US panel without changing any language
                                // combo box.
                                GK71Sonic_US.Visibility = Visibility.Visible;
                                break;
                            }
                        // For STRIKE600 the panel is made visible before the picture load is
                        // tried, and it is set visible again once the picture succeeds.
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            {
                                Strike600_US.Visibility = Visibility.Visible;

                                // The picture load is wrapped, so a missing or unreadable file is
                                // logged and the load goes on with the next steps. The panel was
                                // already made visible on the line above, so it stays visible even
                                // when the picture fails.
                                try
                                {
                                    // The BitmapImage is configured between BeginInit and EndInit.
                                    // The OnLoad cache option makes EndInit read the whole picture
                                    // into memory, so the file is not held open afterwards, and a
                                    // missing file fails at EndInit, inside this try.
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\PELRAVELStrike600_104.png", UriKind.Relative);
                                    image.EndInit();
                                    // Stretch.Fill scales the picture to the full size of the
                                    // Image element and does not keep its aspect ratio.
                                    Strike600_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    Strike600_US_Base_png.Source = image;
                                    Strike600_US.Visibility = Visibility.Visible;

                                    // The overlay image and language combo box become visible
                                    // again only here, after the selection reset. If the picture
                                    // load throws, these lines are skipped and both stay hidden
                                    // from the hide block.
                                    Strike600_ComboBox_LanguageUS.SelectedIndex = 0;
                                    Strike600_US_png.Visibility = Visibility.Visible;
                                    Strike600_ComboBox_LanguageUS.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    // The log entry names the failing step and records the
                                    // exception's inner exception, source and message. The
                                    // exception is not rethrown, so the switch ends and the load
                                    // continues.
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : Strike600 US Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            {
                                GK50Elite_US.Visibility = Visibility.Visible;
                                GK50Elite_ComboBox_LanguageUS.SelectedIndex = 0;
                                break;
                            }
                        // For GK41, the style value is read from the device before the picture is
                        // chosen. The inner check repeats the case condition, so its body runs on
                        // every pass through this case.
                        case MainWindow.EnumKeyboardType.GK41:
                            {
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                                {
                                    // check counts repeated calls to GetGK41style while it returns
                                    // 0, and the first call is not counted. After the fifth repeat
                                    // the type is set to 1 whatever that call returned, so at most
                                    // six calls are made. Example: reads of 0, 0 and 3 stop after
                                    // two repeats with type 3. Six reads of 0 end with type 1.
                                    int check = 0;
                                    GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                    while (GK41_Type == 0)
                                    {
                                        check++;
                                        GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                        if (check == 5)
                                        {
                                            GK41_Type = 1;
                                            break;
                                        }
                                    }
                                }
                                // This GK41 case has no try of its own. If its picture cannot be
                                // loaded, the exception goes to the outer catch and every later
                                // step of the load is skipped.
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                // GK41_Type picks the 104-key picture: 1 gives NIGHTFALL, 2 gives
                                // TWILIGHT, 3 gives DAYBREAK, and any other value, such as 4 or a
                                // negative number, gives SUNLIGHT.
                                if (GK41_Type == 1)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_104key_NIGHTFALL.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 2)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_104key_TWILIGHT.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 3)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_104key_DAYBREAK.png", UriKind.Relative);
                                }
                                else
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_104key_SUNLIGHT.png", UriKind.Relative);
                                }
                                image.EndInit();
                                GK41_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_US_Base_png.Source = image;
                                GK41_US.Visibility = Visibility.Visible;
                                GK41_ComboBox_LanguageUS.SelectedIndex = 0;
                                break;
                            }
                        // GK41_Lite shows the Lite US panel with its 104-key picture. It also
                        // shows the overlay image and language combo box, neither of which is in
                        // the hide list above.
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\GK41_LITE_104key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_Lite_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_Lite_US_Base_png.Source = image;
                                    GK41_Lite_US.Visibility = Visibility.Visible;

                                    GK41_Lite_ComboBox_LanguageUS.SelectedIndex = 0;
                                    GK41_Lite_US_png.Visibility = Visibility.Visible;
                                    GK41_Lite_ComboBox_LanguageUS.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite US Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        // GK41_STALKER2 reuses the Lite US panel and base image element with its
                        // own picture. It hides the overlay image and language combo box that the
                        // GK41_Lite case shows, and these are set here because the hide block does
                        // not cover them.
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\img_GK41_Stalker2.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_Lite_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_Lite_US_Base_png.Source = image;
                                    GK41_Lite_US.Visibility = Visibility.Visible;

                                    GK41_Lite_ComboBox_LanguageUS.SelectedIndex = 0;
                                    GK41_Lite_US_png.Visibility = Visibility.Hidden;
                                    GK41_Lite_ComboBox_LanguageUS.Visibility = Visibility.Hidden;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite US Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        // GK50_EliteTKL loads its picture into the base element and resets the
                        // language combo box. No overlay image or combo box visibility is changed.
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    // This is the 87-key picture for the US panel. The EU and JP
                                    // paths for the same type use the 88-key and 91-key pictures.
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\GK50_ELITE_TKL_87key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK50EliteTKL_US_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK50EliteTKL_US_Base_png.Source = image;
                                    GK50EliteTKL_US.Visibility = Visibility.Visible;

                                    GK50EliteTKL_ComboBox_LanguageUS.SelectedIndex = 0;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK50 ELITE TKL US Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                    }

                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.EU)
                {
                    // EU devices show the EU panel for their type and reset its language combo box
                    // to the first entry. The pictures loaded are the 105-key files, except
                    // GK50_EliteTKL, which uses its 88-key file.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            {
                                GK50LP_EU.Visibility = Visibility.Visible;
                                GK50LP_ComboBox_LanguageEU.SelectedIndex = 0;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            {
                                GK50LPTKL_EU.Visibility = Visibility.Visible;
                                GK50LPTKL_ComboBox_LanguageEU.SelectedIndex = 0;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                            {
                                GK71Sonic_EU.Visibility = Visibility.Visible;
                                GK71Sonic_ComboBox_LanguageEU.SelectedIndex = 0;
                                break;
                            }
                        // Unlike the US path, the STRIKE600 EU panel is made visible only after
                        // its picture loads, so a failed load leaves it hidden.
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    // The EU Strike600 base picture is the 105-key file. The US
                                    // path uses the 104-key file and the JP path the 108-key file.
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\PELRAVELStrike600_105.png", UriKind.Relative);
                                    image.EndInit();
                                    Strike600_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    Strike600_EU_Base_png.Source = image;
                                    Strike600_EU.Visibility = Visibility.Visible;

                                    Strike600_ComboBox_LanguageEU.SelectedIndex = 0;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : Strike600 EU Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            {
                                GK50Elite_EU.Visibility = Visibility.Visible;
                                GK50Elite_ComboBox_LanguageEU.SelectedIndex = 0;
                                break;
                            }
                        // Same retry read and style choice as the US GK41 case, picking among the
                        // 105-key pictures. GK41_Type is a field, so the value read here is still
                        // held by the control after this method returns.
                        case MainWindow.EnumKeyboardType.GK41:
                            {
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                                {
                                    int check = 0;
                                    GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                    while (GK41_Type == 0)
                                    {
                                        check++;
                                        GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                        if (check == 5)
                                        {
                                            GK41_Type = 1;
                                            break;
                                        }
                                    }
                                }
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                if (GK41_Type == 1)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_105key_NIGHTFALL.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 2)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_105key_TWILIGHT.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 3)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_105key_DAYBREAK.png", UriKind.Relative);
                                }
                                else
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_105key_SUNLIGHT.png", UriKind.Relative);
                                }
                                image.EndInit();
                                GK41_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_EU_Base_png.Source = image;
                                GK41_EU.Visibility = Visibility.Visible;
                                GK41_ComboBox_LanguageEU.SelectedIndex = 0;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\GK41_LITE_105key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_Lite_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_Lite_EU_Base_png.Source = image;
                                    GK41_Lite_EU.Visibility = Visibility.Visible;

                                    GK41_Lite_ComboBox_LanguageEU.SelectedIndex = 0;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite EU Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        // GK41_STALKER2 on EU devices uses the same Lite EU panel and the same
                        // GK41_LITE_105key picture as the GK41_Lite case. A failure is logged
                        // under the same function name.
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\GK41_LITE_105key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_Lite_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_Lite_EU_Base_png.Source = image;
                                    GK41_Lite_EU.Visibility = Visibility.Visible;

                                    GK41_Lite_ComboBox_LanguageEU.SelectedIndex = 0;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite EU Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\GK50_ELITE_TKL_88key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK50EliteTKL_EU_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK50EliteTKL_EU_Base_png.Source = image;
                                    GK50EliteTKL_EU.Visibility = Visibility.Visible;

                                    GK50EliteTKL_ComboBox_LanguageEU.SelectedIndex = 0;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK50 ELITE TKL EU Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                    }

                    // After the EU panel switch, the scan table is chosen again by the same rule
                    // used above: German when Inputcheck reports a German input language, UK
                    // otherwise.
                    if (Inputcheck.IsGermanInputLanguage() == true)
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                }
                else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.JP)
                {
                    // JP devices show the JP panel for their type. No JP case changes a language
                    // combo box.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            {
                                GK50LP_JP.Visibility = Visibility.Visible;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            {
                                GK50LPTKL_JP.Visibility = Visibility.Visible;
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                            {
                                GK71Sonic_JP.Visibility = Visibility.Visible;
                                break;
                            }
                        // The STRIKE600 JP panel gets two pictures: the base picture goes into
                        // Strike600_JP_Base_png and a second picture into Strike600_JP_png. The
                        // panel is shown only when both load, so if the second fails the base is
                        // set but the panel stays hidden.
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\PELRAVELStrike600_108.png", UriKind.Relative);
                                    image.EndInit();
                                    Strike600_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    Strike600_JP_Base_png.Source = image;

                                    // The second BitmapImage is built only after the base picture
                                    // has been assigned, so its failure does not undo the base
                                    // picture.
                                    BitmapImage image_2 = new BitmapImage();
                                    image_2.BeginInit();
                                    image_2.CacheOption = BitmapCacheOption.OnLoad;
                                    image_2.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_108_JP.png", UriKind.Relative);
                                    image_2.EndInit();
                                    Strike600_JP_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    Strike600_JP_png.Source = image_2;
                                    Strike600_JP.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : Strike600 JP Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            {
                                GK50Elite_JP.Visibility = Visibility.Visible;
                                break;
                            }
                        // Same retry read as the other GK41 cases, picking among the 108-key
                        // pictures and showing GK41_JP. Like those cases, a picture failure here
                        // goes straight to the outer catch.
                        case MainWindow.EnumKeyboardType.GK41:
                            {
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                                {
                                    int check = 0;
                                    GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                    while (GK41_Type == 0)
                                    {
                                        check++;
                                        GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                        if (check == 5)
                                        {
                                            GK41_Type = 1;
                                            break;
                                        }
                                    }
                                }
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                if (GK41_Type == 1)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_108key_NIGHTFALL.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 2)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DUSK_108key_TWILIGHT.png", UriKind.Relative);
                                }
                                else if (GK41_Type == 3)
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_108key_DAYBREAK.png", UriKind.Relative);
                                }
                                else
                                {
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\DAWN_108key_SUNLIGHT.png", UriKind.Relative);
                                }
                                image.EndInit();
                                GK41_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_JP_Base_png.Source = image;
                                GK41_JP.Visibility = Visibility.Visible;
                                break;
                            }
                        // GK41_Lite on JP devices has no JP Lite panel. It loads the
                        // GK41_LITE_104key picture into the GK41_JP base element and shows
                        // GK41_JP.
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\GK41_LITE_104key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_JP_Base_png.Source = image;

                                    GK41_JP.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite JP Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }

                                break;
                            }
                        // GK41_STALKER2 takes the same path here as GK41_Lite, with the same
                        // picture file and the same GK41_JP panel.
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\GK41_LITE_104key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK41_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK41_JP_Base_png.Source = image;

                                    GK41_JP.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK41 Lite JP Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }

                                break;
                            }
                        // GK50_EliteTKL on JP devices uses the 91-key base picture plus the 91K_JP
                        // picture in a second Image element. The panel is shown only when both
                        // pictures load.
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            {
                                try
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\GK50_ELITE_TKL_91key.png", UriKind.Relative);
                                    image.EndInit();
                                    GK50EliteTKL_JP_Base_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK50EliteTKL_JP_Base_png.Source = image;

                                    BitmapImage image_2 = new BitmapImage();
                                    image_2.BeginInit();
                                    image_2.CacheOption = BitmapCacheOption.OnLoad;
                                    image_2.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\91K_JP.png", UriKind.Relative);
                                    image_2.EndInit();
                                    GK50EliteTKL_JP_png.Stretch = System.Windows.Media.Stretch.Fill;
                                    GK50EliteTKL_JP_png.Source = image_2;
                                    GK50EliteTKL_JP.Visibility = Visibility.Visible;
                                }
                                catch (Exception ex)
                                {
                                    DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : GK50 ELITE TKL JP Init Image Fail" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
                                }
                                break;
                            }
                        // Any other type shows no JP panel.
                        default:
                            {
                                break;
                            }
                    }

                    // JP uses the same LoadXML table as US and KR.
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }

                // Profile and MacroNumber are read near the end of this method to set the combo
                // box selections, after GetProfile has run here.
                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Get Profile ");
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetProfile();

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Get FW Version");
                // STRIKE600 gets its version from ReadREV with its identifier string and stores
                // the result in Version directly. Every other type calls ReadFWVersion instead. In
                // both cases Version is read for the label on the next step.
                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.STRIKE600)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Version = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ReadREV("CBB6");
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.ReadFWVersion();
                }
                // If the T_String_FWVersion resource is not found, TryFindResource returns null
                // and the label shows only the version, because concatenating a null string adds
                // nothing.
                Label_Version.Text = (this.TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Version;

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Set UI Device Name");
                // Sets the displayed device name from the keyboard type. A type with no case
                // leaves DeviceType.Text as it was.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        {
                            DeviceType.Text = "VIGOR GK50 LP";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        {
                            DeviceType.Text = "VIGOR GK50 LOW PROFILE TKL";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        {
                            DeviceType.Text = "VIGOR GK71 SONIC";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.STRIKE600:
                        {
                            DeviceType.Text = "STRIKE 600";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        {
                            DeviceType.Text = "VIGOR GK50 ELITE";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK41:
                        {
                            DeviceType.Text = "VIGOR GK41 DUSK";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK41_Lite:
                        {
                            DeviceType.Text = "VIGOR GK41";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK41_STALKER2:
                        {
                            DeviceType.Text = "VIGOR GK41 STALKER 2 EDITION";
                            break;
                        }
                    case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                        {
                            DeviceType.Text = "VIGOR GK50 ELITE TKL";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                // ReadDeviceName is reused for every legacy file read below and is reset before
                // each one.
                string ReadDeviceName = "";
                // This is the current Windows user's SID as text. GearPath, the SID, an underscore
                // and the type name form a per-user folder path, and whether that folder exists
                // decides where profile and macro names come from.
                string myStid = WindowsIdentity.GetCurrent().User.Value;

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Init Profile Name");
                // When the per-user folder does not exist, profile names come from up to three
                // legacy files, GearPath, then the type folder, then the type name with _Profile1
                // to _Profile3. When it exists, they come from NameDataManagement.
                if (!Directory.Exists(DataCenter._MainWindow.GearPath + myStid + "_" + DataCenter._MainWindow.KeyboardType.ToString()))
                {
                    // i runs from 1 to 3 to match the file suffix, while the name arrays are
                    // indexed with i - 1, that is 0 to 2.
                    for (int i = 1; i < 4; i++)
                    {
                        ReadDeviceName = "";
                        // A missing legacy file leaves ReadDeviceName empty, so that slot falls
                        // through to the localized default below.
                        if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                        {
                            // Only the first line of the file is taken as the name. The reader
                            // must be closed before File.Delete below, because an open file cannot
                            // be deleted.
                            using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                            {
                                ReadDeviceName = sr.ReadLine();
                                sr.Close();
                            }
                            // The legacy file is removed after it has been read. A failed delete
                            // is ignored and the name just read is still used.
                            try
                            {
                                File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString());
                            }
                            catch
                            {

                            }
                        }
                        // A non-empty name is stored in both the stored data and the display copy,
                        // while an empty one only gives the display copy a localized default.
                        // Example: a Profile2 file whose first line is FPS gives index 1 the name
                        // FPS, and a missing Profile1 shows T_String_Profile_ followed by a space
                        // and 1.
                        if (ReadDeviceName != "")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.ProfileName[i - 1] = ReadDeviceName;
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName[i - 1] = ReadDeviceName;
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName[i - 1] = (this.TryFindResource("T_String_Profile_") as string) + " " + i.ToString();
                        }
                    }
                }
                else
                {
                    // With the per-user folder present, DeviceNameData is replaced by the data
                    // NameDataManagement returns for the type name. Each empty profile name is
                    // then shown as the localized default with its 1-based number.
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.KeyboardType.ToString());
                    // Here i covers the three profile slots 0 to 2 directly, unlike the 1-based
                    // loop over legacy files above.
                    for (int i = 0; i < 3; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.ProfileName[i] != "")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.ProfileName[i];
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                        }
                    }
                }

                // Runs after the profile display names are filled and before the macro names are
                // set.
                RadioButtonList();

                DataCenter._MainWindow.ProgramLogMessagePrint(DataCenter._MainWindow.KeyboardType.ToString() + " Set UI Macro Name");
                ReadDeviceName = "";
                // Macro names follow the same split. Without the per-user folder, the legacy files
                // _Macro1 to _Macro3 fill MacroName, MacroName_2 and MacroName_3. With the folder,
                // all three arrays come from NameDataManagement.
                if (!Directory.Exists(DataCenter._MainWindow.GearPath + myStid + "_" + DataCenter._MainWindow.KeyboardType.ToString()))
                {
                    // The legacy macro files are in the same type folder as the profile files,
                    // with one file for each profile's macro list.
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1"))
                        {
                            // The null-coalescing operator turns an empty file, where ReadLine
                            // returns null, into an empty string, so the Split below always gets a
                            // string.
                            ReadDeviceName = sr.ReadLine() ?? "";
                            sr.Close();
                        }

                        // The first line of the file holds the 30 macro names separated by commas.
                        // Indexes 0 to 29 are read; an empty file or a missing field counts as an
                        // empty name.
                        List_MacroName_1 = ReadDeviceName.Split(',');
                        for (int i = 0; i < 30; i++)
                        {
                            if (i < List_MacroName_1.Length && List_MacroName_1[i] != "")
                            {
                                // The chained assignment stores a non-empty name in both the
                                // stored data and the display copy. Example: the line Jump,,Reload
                                // gives Jump at index 0, the default Macro 2 at index 1, Reload at
                                // index 2, and defaults for indexes 3 to 29.
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = List_MacroName_1[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                            }
                        }
                        // The legacy file is deleted after its names are taken, and a failure to
                        // delete is ignored.
                        try
                        {
                            File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro1");
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        // Without a _Macro1 file, every display name gets the localized default,
                        // for example T_String_Macro_ followed by a space and 7 for index 6. The
                        // stored names are not set on this path.
                        for (int i = 0; i < 30; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }

                    ReadDeviceName = "";
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2"))
                        {
                            ReadDeviceName = sr.ReadLine() ?? "";
                            sr.Close();
                        }

                        // Same parsing as the first file, filling the second profile's macro
                        // arrays. Fields after the thirtieth are not read, because the loop stops
                        // at index 29.
                        List_MacroName_2 = ReadDeviceName.Split(',');
                        for (int i = 0; i < 30; i++)
                        {
                            if (i < List_MacroName_2.Length && List_MacroName_2[i] != "")
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_2[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = List_MacroName_2[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                            }
                        }
                        try
                        {
                            File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro2");
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        for (int i = 0; i < 30; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }

                    ReadDeviceName = "";
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
                    {
                        using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3"))
                        {
                            ReadDeviceName = sr.ReadLine() ?? "";
                            sr.Close();
                        }

                        // Same parsing again for the third profile's macro arrays, with the same
                        // default names for missing or empty fields.
                        List_MacroName_3 = ReadDeviceName.Split(',');
                        for (int i = 0; i < 30; i++)
                        {
                            if (i < List_MacroName_3.Length && List_MacroName_3[i] != "")
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_3[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = List_MacroName_3[i];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                            }
                        }
                        try
                        {
                            File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro3");
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        for (int i = 0; i < 30; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }
                }
                else
                {
                    // GetNameData runs again here and replaces DeviceNameData once more. A single
                    // loop then fills all three display arrays, and each empty name gets the
                    // localized default with its 1-based number.
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData = NameDataManagement.GetNameData(DataCenter._MainWindow.KeyboardType.ToString());
                    for (int i = 0; i < 30; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName[i] != "")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName[i];
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }

                        if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_2[i] != "")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_2[i];
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }

                        if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_3[i] != "")
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_3[i];
                        }
                        else
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                        }
                    }
                }

                // Runs on both paths, so names taken from the legacy files are stored through
                // NameDataManagement after those files were deleted above.
                NameDataManagement.SaveNameData(DataCenter._MainWindow.KeyboardType.ToString(), DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData);

                
                // In WPF, Items cannot be changed while ItemsSource is set, so Clear throws when a
                // source is still bound. The catch lets the load continue, and the lines below
                // detach the sources.
                try
                {
                    ProfileModule.ComboBox_Profile.Items.Clear();
                }
                catch { }
                // Same guard for the macro combo box, whose source may also still be bound.
                try
                {
                    MacroModule.ComboBox_MacroSwitch.Items.Clear();
                }
                catch { }

                // Setting ItemsSource to null detaches any earlier source before the new arrays
                // are bound.
                ProfileModule.ComboBox_Profile.ItemsSource = null;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = null;

                // The combo boxes are bound to the display arrays, not to DeviceNameData, so empty
                // names appear as their localized defaults.
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName;
                // The selection comes from Profile cast to int, so 0, 1 and 2 select the first,
                // second and third profile names.
                ProfileModule.ComboBox_Profile.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile;

                // The macro combo box lists the selected profile's macro names: index 0 uses
                // MacroName, 1 uses MacroName_2 and 2 uses MacroName_3. Any other index leaves its
                // ItemsSource null.
                if (ProfileModule.ComboBox_Profile.SelectedIndex == 0)
                {
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName;
                }
                else if (ProfileModule.ComboBox_Profile.SelectedIndex == 1)
                {
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2;
                }
                else if (ProfileModule.ComboBox_Profile.SelectedIndex == 2)
                {
                    MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3;
                }

                // MacroNumber is used directly as the index into the bound list of 30 names, so 0
                // to 29 each select one name.
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber;

                // Last step of the load, run only after both combo boxes have been bound and given
                // their selections.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetButtonDataAll();
            }
            catch (Exception ex)
            {
                // Logs any exception that escaped the steps above under the name
                // UserControl_Loaded. Nothing is rethrown, so the control stays loaded with
                // whatever steps finished.
                DataCenter._MainWindow.WriteLog("\n" + "" + "\n" + "\t[ ERROR ]" + "\n" + "\t" + "Function : UserControl_Loaded" + "\n" + "\t" + "InnerException : " + ex.InnerException + "\n" + "\t" + "Source : " + ex.Source + "\n" + "\t" + "Message : " + ex.Message + "\n");
            }
        }
        #endregion
    }
}

/*
 * Keeps the keyboard picture in this control in step with the chosen key-cap language, and lets
 * the control lock and unlock its editing controls. When a language combo box changes, the handler
 * reads the device region (US and KR together, or EU) and the current keyboard model from
 * DataCenter._MainWindow. It maps that model's combo box SelectedIndex to a layout image path and
 * shows the image in that model's region-specific Image control. For the GK41 it first asks the
 * device for its style, with a bounded retry, and stores the result in the GK41_Type field. The
 * radio-button handlers restyle the Text_ms text block. SetOthers enables or disables a group of
 * controls and then calls SetBorder, which shows or hides _Border and toggles the macro save and
 * clear buttons.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CommonAPI;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;


namespace UC_Dynamic
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// The sender is not inspected: the device region and DataCenter._MainWindow.KeyboardType
        /// alone decide which combo box's SelectedIndex is read and which Image control receives
        /// the new picture, so any combo box wired here repaints only the current model's image.
        /// </summary>
        void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Macro recording is switched off before the picture changes; setting IsChecked to
            // false raises the CheckBox's Unchecked event when it was checked, so handlers
            // attached to it run before the rest of this method.
            CheckBox_MacroRecord.IsChecked = false;
            // A new BitmapImage is built on every call. Its UriSource may only be set between
            // BeginInit and EndInit, and each branch below sets it at most once inside that
            // window.
            BitmapImage bit3 = new BitmapImage();
            bit3.BeginInit();
            // KR devices take the same branch as US, so they share the *_ComboBox_LanguageUS combo
            // boxes, the 104-key image sets and the *_US_png Image controls; only the selected
            // combo index picks the Korean picture.
            if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.US
                ||
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.KR)
            {
                // Models not listed in this switch reach the default case, which leaves UriSource
                // null and changes no Image control.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        // Index 0 and every index outside 1 to 9, including -1 when nothing is
                        // selected, fall to the final else and show the US picture; for example
                        // index 3 loads Images/GK50LP/104K_KR.png and index 10 loads 104K_US.png.
                        if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_AR.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_TC.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_KR.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_PS.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_RU.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_SC.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_TH.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_HB.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50LP/104K_UA.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50LP/104K_US.png", UriKind.Relative);

                        // Stretch.Fill scales the bitmap to the Image control's bounds without
                        // keeping its aspect ratio, so the picture fills the whole area laid out
                        // for it.
                        GK50LP_US_png.Stretch = Stretch.Fill;
                        // Source is assigned before EndInit runs; the bitmap is finished by the
                        // EndInit call at the end of the method, and the null check there lets
                        // that call run because UriSource was set just above.
                        GK50LP_US_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        // The TKL combo box uses a different item order from the GK50_LP one
                        // (index 2 is HB here and TC there), so each chain must match the item
                        // order of its own combo box, not the other models' chains.
                        if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_AR.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_HB.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_KR.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PS.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_RU.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_SC.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TC.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TH.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_UA.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_US.png", UriKind.Relative);

                        // The TKL picture goes into its own Image control; the other models'
                        // controls keep whatever picture they showed before.
                        GK50LPTKL_US_png.Stretch = Stretch.Fill;
                        GK50LPTKL_US_png.Source = bit3;
                        break;
                    // In the US/KR region this model has one picture, so no combo box is read and
                    // every selection shows GK71.png.
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        bit3.UriSource = new Uri("Images/GK71Sonic/" + "GK71.png", UriKind.Relative);

                        GK71Sonic_US_png.Stretch = Stretch.Fill;
                        GK71Sonic_US_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        // The GK50_Elite mapping uses the same index order as GK50_LP (1 AR, 2 TC,
                        // 3 KR and so on up to 9 UA), with 104_US.png as the fallback.
                        if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_AR.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_TC.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_KR.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_PS.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_RU.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_SC.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_TH.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_HB.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50Elite/104_UA.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50Elite/104_US.png", UriKind.Relative);

                        GK50Elite_US_png.Stretch = Stretch.Fill;
                        GK50Elite_US_png.Source = bit3;
                        break;
                    // The GK41 case refreshes GK41_Type from the device before it picks the
                    // picture; the picture itself depends only on GK41_ComboBox_LanguageUS.
                    case MainWindow.EnumKeyboardType.GK41:
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                        {
                            
                            // count limits the retries, so the loop ends even if the device keeps
                            // answering 0.
                            int count = 0;
                     
                            // GK41_Type is a field of this partial class, so the value read here
                            // outlives the handler and is shared with the class's other members.
                            GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                            // A result of 0 triggers another query. If calls one to five all
                            // return 0, a sixth call is made on the pass where count reaches 5,
                            // and GK41_Type is then set to 1. So at most six calls are made, and
                            // the field is never left at 0 when the loop ends.
                            while (GK41_Type == 0)
                            {
                                count++;
                                GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                if (count == 5)
                                {
                                    GK41_Type = 1;
                                    break;
                                }
                            }
                        }
                        // The same index rule applies here: 1 to 9 pick the matching 104-key
                        // picture under Images/GK41/New, and any other index, including -1, shows
                        // 104_US.png.
                        if (GK41_ComboBox_LanguageUS.SelectedIndex == 1)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_AR.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 2)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_TC.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 3)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_KR.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 4)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_PS.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 5)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_RU.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 6)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_SC.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 7)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_TH.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 8)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_HB.png", UriKind.Relative);
                        }
                        else if (GK41_ComboBox_LanguageUS.SelectedIndex == 9)
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_UA.png", UriKind.Relative);
                        }
                        else
                        {
                            bit3.UriSource = new Uri("Images/GK41/New/" + "104_US.png", UriKind.Relative);
                        }

                        // The GK41 picture goes into GK41_US_png; the EU branch writes to
                        // GK41_EU_png instead.
                        GK41_US_png.Stretch = Stretch.Fill;
                        GK41_US_png.Source = bit3;

                        break;
                    default:
                        break;
                }
            }
            else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.EU)
            {
                // The EU branch uses the *_ComboBox_LanguageEU combo boxes, the 105-key image sets
                // and the *_EU_png Image controls. A region other than US, KR or EU matches
                // neither branch, so UriSource stays null and no picture changes.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        // EU combo boxes have twelve language entries above index 0. Index 0, -1
                        // and anything above 12 show the UK picture; for example index 4 loads
                        // Images/GK50LP/105K_DE.png and index 13 loads 105K_UK.png.
                        if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_HU.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_NL.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_FR.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_DE.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_ES.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_TR.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_IT.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_CZ.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_PO.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 10)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_PT.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 11)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_ND.png", UriKind.Relative);
                        else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 12)
                            bit3.UriSource = new Uri("Images/GK50LP/105K_BE.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50LP/105K_UK.png", UriKind.Relative);

                        // The US/KR branch writes to GK50LP_US_png instead, so each region's Image
                        // control keeps its last picture while the other region's branch runs.
                        GK50LP_EU_png.Stretch = Stretch.Fill;
                        GK50LP_EU_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        // This chain follows the alphabetical order of the file suffixes (1 BE, 2
                        // CZ up to 12 TR). The GK50_LP, GK71_Sonic and GK50_Elite EU chains start
                        // with HU instead, so index 1 shows BE on this model but HU on a GK50_LP.
                        if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_BE.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_CZ.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_DE.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_ES.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_FR.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_HU.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_IT.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_ND.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_NL.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 10)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PO.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 11)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PT.png", UriKind.Relative);
                        else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 12)
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TR.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_UK.png", UriKind.Relative);

                        GK50LPTKL_EU_png.Stretch = Stretch.Fill;
                        GK50LPTKL_EU_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        // Unlike the US/KR region, the GK71_Sonic has one picture per language
                        // here. The pictures are read from GK71Sonic_ComboBox_LanguageEU in the
                        // same order as the GK50_LP EU list, with GK71_UK.png as the fallback.
                        if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_HU.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_NL.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_FR.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_DE.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_ES.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_TR.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_IT.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_CZ.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_PO.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 10)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_PT.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 11)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_ND.png", UriKind.Relative);
                        else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 12)
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_BE.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK71Sonic/GK71_UK.png", UriKind.Relative);

                        GK71Sonic_EU_png.Stretch = Stretch.Fill;
                        GK71Sonic_EU_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        // The Elite EU mapping matches the GK50_LP EU order (1 HU up to 12 BE),
                        // with 105_UK.png for index 0, -1 and anything above 12.
                        if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 1)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_HU.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 2)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_NL.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 3)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_FR.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 4)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_DE.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 5)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_ES.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 6)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_TR.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 7)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_IT.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 8)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_CZ.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 9)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_PO.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 10)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_PT.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 11)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_ND.png", UriKind.Relative);
                        else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 12)
                            bit3.UriSource = new Uri("Images/GK50Elite/105_BE.png", UriKind.Relative);
                        else
                            bit3.UriSource = new Uri("Images/GK50Elite/105_UK.png", UriKind.Relative);

                        GK50Elite_EU_png.Stretch = Stretch.Fill;
                        GK50Elite_EU_png.Source = bit3;
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41)
                        {
                            // This is the same bounded style query as in the US/KR branch: at most
                            // six calls, after which GK41_Type is set to 1 if the device kept
                            // returning 0.
                            int count = 0;
                           
                            GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                            while (GK41_Type == 0)
                            {
                                count++;
                                GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                if (count == 5)
                                {
                                    GK41_Type = 1;
                                    break;
                                }
                            }

                        }


                        // This switch form of the mapping follows the GK50_LP EU order (1 HU, 2 NL
                        // up to 12 BE); for example index 8 loads Images/GK41/New/105_CZ.png.
                        switch (GK41_ComboBox_LanguageEU.SelectedIndex)
                        {
                            case 1:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_HU.png", UriKind.Relative);
                                break;
                            case 2:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_NL.png", UriKind.Relative);
                                break;
                            case 3:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_FR.png", UriKind.Relative);
                                break;
                            case 4:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_DE.png", UriKind.Relative);
                                break;
                            case 5:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_ES.png", UriKind.Relative);
                                break;
                            case 6:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_TR.png", UriKind.Relative);
                                break;
                            case 7:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_IT.png", UriKind.Relative);
                                break;
                            case 8:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_CZ.png", UriKind.Relative);
                                break;
                            case 9:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_PO.png", UriKind.Relative);
                                break;
                            case 10:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_PT.png", UriKind.Relative);
                                break;
                            case 11:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_ND.png", UriKind.Relative);
                                break;
                            case 12:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_BE.png", UriKind.Relative);
                                break;
                            // Index 0, -1 when nothing is selected, and any index above 12 all
                            // land here and show the UK picture.
                            default:
                                bit3.UriSource = new Uri("Images/GK41/New/" + "105_UK.png", UriKind.Relative);
                                break;
                        }

                        GK41_EU_png.Stretch = Stretch.Fill;
                        GK41_EU_png.Source = bit3;
                        break;
                    default:
                        break;
                }

            }
            // BitmapImage.EndInit throws InvalidOperationException when neither UriSource nor
            // StreamSource is set, which happens when the region or model matched no case. The
            // check skips EndInit then, and no Image control received that bitmap.
            if (bit3.UriSource != null)
                bit3.EndInit();
        }

        /// <summary>
        /// Checking the delay-time radio button switches Text_ms to the selected style, and the
        /// UnChecked handler below switches it back, so the text block follows the button's state.
        /// </summary>
        void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // TryFindResource returns null instead of throwing when the key is not found along the
            // resource lookup path. The cast then yields null, which clears the text block's Style
            // instead of failing.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            // This uses the same lookup as the Checked handler, with the normal-state key, so a
            // missing resource also leaves Style null here.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }


        /// <summary>
        /// true shows _Border and disables the macro save and clear buttons; false hides the border
        /// and enables both buttons. Each call sets both states outright, so the buttons are left
        /// as the most recent call set them.
        /// </summary>
        void SetBorder(bool result)
        {
            if (result)
            {               
                _Border.Visibility = System.Windows.Visibility.Visible;
                Button_MacroSettingSave.IsEnabled = false;
                Button_MacroSettingClear.IsEnabled = false;
            }
            else
            {
                // Hidden, not Collapsed, keeps the border's layout space, so the surrounding
                // controls do not shift when it is toggled.
                _Border.Visibility = System.Windows.Visibility.Hidden;        
                Button_MacroSettingSave.IsEnabled = true;
                Button_MacroSettingClear.IsEnabled = true;
            }
        }

        /// <summary>
        /// true disables the rename panels, the GK50LP language combo boxes and region controls,
        /// and the default and rename buttons; false enables the same set. IsEnabled is set
        /// outright rather than restored, so a control that was disabled before a true call is
        /// enabled after the matching false call.
        /// </summary>
        void SetOthers(bool result)
        {
            if (result)
            {
                // In WPF, setting IsEnabled to false on a panel also disables every element inside
                // it, so the children of these StackPanels are locked too.
                StackPanel_Disable_Rename.IsEnabled = false;
                StackPanel_Disable_MacroRename.IsEnabled = false;
                GK50LP_ComboBox_LanguageUS.IsEnabled = false;
                GK50LP_ComboBox_LanguageEU.IsEnabled = false;
                GK50LP_US.IsEnabled = false;
                GK50LP_EU.IsEnabled = false;
                GK50LP_JP.IsEnabled = false;
                Button_Default.IsEnabled = false;
                Button_Rename.IsEnabled = false;
                Button_RenameMacro.IsEnabled = false;
            }
            else
            {
                StackPanel_Disable_Rename.IsEnabled = true;
                StackPanel_Disable_MacroRename.IsEnabled = true;
                GK50LP_ComboBox_LanguageUS.IsEnabled = true;
                GK50LP_ComboBox_LanguageEU.IsEnabled = true;
                GK50LP_US.IsEnabled = true;
                GK50LP_EU.IsEnabled = true;
                GK50LP_JP.IsEnabled = true;
                Button_Default.IsEnabled = true;
                Button_Rename.IsEnabled = true;
                Button_RenameMacro.IsEnabled = true;
            }

            // SetBorder runs last with the same flag, so one SetOthers call switches this group of
            // controls, the border and the save and clear buttons together.
            SetBorder(result);
        }
    }
}

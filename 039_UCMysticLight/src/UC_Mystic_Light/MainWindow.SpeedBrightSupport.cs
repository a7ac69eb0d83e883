/*
 * Chooses which effect controls the lighting panel shows for the selected part and style, and sets
 * the slider maximums for them. The controls are the speed, brightness and fade-out sliders, the
 * direction combo and, for some devices, the two color palettes, the apply, customize and cancel
 * buttons and the dimming of the device canvas. One method first hides the sliders, then applies a
 * chipset-based choice, then maps tempList[0].MainDevice through DataCenter.List_FileUI_Define to
 * a device key and runs a key-based switch whose assignments overwrite the first pass. The method
 * reads CurrentPartIndex and CurrentStyleIndex and only writes control properties, so the panel
 * reflects the selection as it stood at the time of the call.
 */
using System;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;  

using CS_CommonAPI;
using Windows.UI.Notifications;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Works in three ordered stages: reset, chipset switch, device-key switch. A later stage
        /// overwrites whatever an earlier stage set for the same control. A control that a later
        /// branch does not touch keeps the earlier value. Preconditions: tempList must have at
        /// least one entry whose Chipest has an element. CurrentPartIndex must index both tempList
        /// and MainData.List_PartItem. CurrentStyleIndex must index that entry's Style list.
        /// Otherwise the indexers throw before any later stage runs, and controls already changed
        /// stay changed. Nothing is returned; every effect is a Visibility, Maximum, Opacity or
        /// palette call on named controls.
        /// </summary>
        public void CheckSupportSpeedBright()
        {
            #region ---Default 設定---
            //Hide all
            Slider_FadeOut.Visibility = Visibility.Collapsed;
            // These collapses form the baseline for every path through the method. A branch that
            // makes nothing visible leaves the panel with no effect sliders. Collapsed removes the
            // control from layout, so the remaining controls close up rather than leaving gaps.
            Slider_Speed.Visibility = Visibility.Collapsed;
            Slider_Brightness.Visibility = Visibility.Collapsed;
            canComboDirection.Visibility = Visibility.Collapsed;
            // Only the per-key device branch lowers this opacity, to 0.3 for the Customize style.
            // Resetting it here on each call keeps a dimmed canvas from persisting after the user
            // switches to another device or style.
            Canvas_DevicePanel.Opacity = 1;

            //LEDConfig
            if (MainData.bSupportJargbV2.Equals(true))
            {
                // The JargbV2 sliders are only touched while MainData.bSupportJargbV2 is true.
                // When it is false, their visibility is left exactly as the previous call or the
                // markup left it.
                JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
            }
            #endregion

            // The branch is picked from the first chipset of the first entry in tempList, not the
            // entry at CurrentPartIndex. The board-level chipset therefore decides this pass for
            // every part. The style switches inside still read the current part and style.
            switch (tempList[0].Chipest[0])
            {
                // All of these chipset values share one rule set. One check looks at the current
                // part's own chipset. The style then decides between three outcomes: no sliders,
                // brightness only, or speed plus brightness.
                case EnumChipest.NUC126:
                case EnumChipest.NUC126_1:
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B915:
                case EnumChipest.NUC126_B931: //B931二分區
                case EnumChipest.NUC126_7D26:
                case EnumChipest.NUC126_MB800:
                    // When the current part in MainData.List_PartItem reports SIO6795 as its first
                    // chipset, the style is ignored. The assignments below repeat the reset, so
                    // the net effect is that this part keeps both sliders, and any JargbV2
                    // sliders, hidden.
                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.SIO6795)
                    {
                        Slider_Speed.Visibility = Visibility.Collapsed;
                        Slider_Brightness.Visibility = Visibility.Collapsed;

                        //LED Speed control
                        if (MainData.bSupportJargbV2.Equals(true))
                        {
                            JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                            JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // The style is read from tempList at the current part and style indexes,
                        // while the SIO6795 check above read MainData.List_PartItem. Changes to
                        // how those two lists are filled affect this branch in two places.
                        switch (tempList[CurrentPartIndex].Style[CurrentStyleIndex])
                        {
                            // These three styles expose neither speed nor brightness. The hides
                            // below restate the reset values, so this case only guarantees both
                            // stay collapsed.
                            case EnumStyle.Default:
                            case EnumStyle.Off:
                            case EnumStyle.CPUTemp:
                                Slider_Speed.Visibility = Visibility.Collapsed;
                                Slider_Brightness.Visibility = Visibility.Collapsed;

                                //LEDConfig
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                                    JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
                                }
                                break;

                            // These styles allow brightness but not speed. The brightness maximum
                            // is set to 5 before showing it, so a smaller maximum from an earlier
                            // call is not carried over.
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Weather:
                            case EnumStyle.MusicPOP:
                            case EnumStyle.MusicRAP:
                            case EnumStyle.MusicJAZZ:
                            case EnumStyle.MusicPlay:
                            case EnumStyle.MusicMovie:
                            case EnumStyle.MusicConcert:
                            case EnumStyle.MusicMusic:
                            case EnumStyle.MusicRecreation:
                            case EnumStyle.Steady:
                            case EnumStyle.MonsterHunter:
                                // Maximum is set on the inner _slider of the custom slider
                                // control. For example, after this line a brightness thumb can
                                // range up to 5 regardless of what the previous device used.
                                Slider_Brightness._slider.Maximum = 5;
                                Slider_Speed.Visibility = Visibility.Collapsed;
                                Slider_Brightness.Visibility = Visibility.Visible;

                                //LEDConfig
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    // With JargbV2 support on and the current part's first chipset
                                    // being NUC126_MB800, the regular sliders shown just above are
                                    // collapsed again. Only the JargbV2 brightness slider below
                                    // stays visible for that part. For any other chipset, both the
                                    // regular and the JargbV2 brightness sliders end up visible.
                                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                    {
                                        Slider_Speed.Visibility = Visibility.Collapsed;
                                        Slider_Brightness.Visibility = Visibility.Collapsed;
                                    }

                                    // The JargbV2 brightness slider gets the same maximum of 5 as
                                    // the regular one, so both present the same range for these
                                    // styles.
                                    JargbV2_Slider_Brightness._slider.Maximum = 5;
                                    JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                                    JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                                }
                                break;

                            // Every style not listed above gets both sliders: speed up to 3 and
                            // brightness up to 5. For example, a style such as Breathing on a
                            // NUC126 board lands here and shows both.
                            default:
                                Slider_Speed._slider.Maximum = 3;
                                Slider_Brightness._slider.Maximum = 5;
                                Slider_Speed.Visibility = Visibility.Visible;
                                Slider_Brightness.Visibility = Visibility.Visible;

                                //LEDConfig
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    // Same MB800 rule as in the brightness-only case: for that
                                    // chipset, the regular sliders are hidden again and only the
                                    // JargbV2 pair set below remains visible.
                                    if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                    {
                                        Slider_Speed.Visibility = Visibility.Collapsed;
                                        Slider_Brightness.Visibility = Visibility.Collapsed;
                                    }

                                    // JargbV2 maximums mirror the regular sliders, speed 3 and
                                    // brightness 5, so both slider sets share one range for these
                                    // styles.
                                    JargbV2_Slider_Speed._slider.Maximum = 3;
                                    JargbV2_Slider_Brightness._slider.Maximum = 5;
                                    JargbV2_Slider_Speed.Visibility = Visibility.Visible;
                                    JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                                }
                                break;
                        }
                    }
                    break;

                // Unlike the NUC126 group, there is no SIO6795 check and no JargbV2 handling here.
                // Only the Off and NoAnimation styles are special-cased.
                case EnumChipest.NB_1562: //NB 1562
                    switch (tempList[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        // Off hides both sliders. This only restates the reset, but it keeps the
                        // choice explicit if the reset changes.
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;

                        // NoAnimation shows brightness, up to 5, and no speed.
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;

                        // All other styles show speed up to 3 and brightness up to 5.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // These two chipsets take no action here, so they keep the reset state: every
                // effect slider hidden. Unlisted chipsets fall through the switch the same way.
                // The device-key switch below can still show controls for them.
                case EnumChipest.NUC126_B926:
                    break;

                case EnumChipest.NUC126_B929:
                    break;
            }

            // The key for the second switch starts as the main device string of the first tempList
            // entry. If no table row maps it, the raw string itself is matched against the case
            // labels below.
            var MBpanel = tempList[0].MainDevice;

            // Each entry in DataCenter.List_FileUI_Define is treated as comma-separated text.
            // Field 1 is compared with the device string, and field 0 is the key used below. The
            // loop stops at the first match, so if several rows share field 1, only the earliest
            // row counts.
            foreach (var value in DataCenter.List_FileUI_Define)
            {
                // Every entry must contain at least one comma. An entry without one yields a
                // single-element array, and split[1] then throws IndexOutOfRangeException, which
                // ends the method before the second switch.
                string[] split = value.Split(',');
                // The comparison is an ordinal, case-sensitive string equality, and there is no
                // trimming. A row such as "KEY, DEV" with a space would not match a device string
                // "DEV".
                if (split[1] == MBpanel)
                {
                    // Worked example: with MainDevice "DEV" and a row "KEY,DEV", MBpanel becomes
                    // "KEY". The switch below then selects the case labelled "KEY" rather than
                    // "DEV".
                    MBpanel = split[0];
                    break;
                }
            }

            // The second pass runs after the chipset pass. For a matching key, its assignments
            // replace the earlier ones, but only for the controls each branch names. An unmatched
            // key leaves the chipset result untouched. For example, a NUC126 board in a default
            // style reaches here with both sliders visible. It keeps them unless its key has a
            // branch that collapses them.
            switch (MBpanel)
            {
                // All keys in this large group share one rule: Default and Off hide both sliders,
                // NoAnimation and Lasting show brightness only, and every other style shows both.
                // The style comes from MainData.List_PartItem at the current indexes.
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                case "10DE1E07371E1462":
                case "10DE1E0737151462":
                case "10DE1E0737161462":
                case "10DE1E8737261462":
                case "10DE1E8737271462":
                case "10DE1E82372E1462":
                case "10DE1E81C7241462":
                case "10DE1E81C7251462":
                case "10DE1E84C7261462":
                case "10DE1E84C7271462":
                case "10DE1E8437B61462":
                case "10DE1E8137B91462":
                case "10DE1E8137BA1462":
                case "10DE1E0437101462":
                case "10DE1E0737101462":
                case "10DE1E07371B1462":
                case "10DE1E8737211462":
                case "10DE1E8237211462":
                case "10DE1E84C7281462":
                case "10DE1E0737171462":
                case "10DE1E0737191462":
                case "10DE1E8737281462":
                case "10DE1E07C72E1462":
                case "10DE1E87372A1462":
                case "10DE1E81C72E1462":
                case "10DE1E81C72F1462":
                case "10DE1F0737321462":
                case "10DE1F0737331462":
                case "10DE1F0237331462":
                case "10DE1F02C7501462":
                case "10DE1F0837381462":
                case "10DE1F0837391462":
                case "10DE1E84373E1462":
                case "10DE1E84373F1462":
                case "10DE1E89373E1462":
                case "10DE1E89373F1462":
                case "10DE1F08373E1462":
                case "10DE1F08373F1462":
                case "10DE1F0737341462":
                case "10DE1F02C7511462":
                case "10DE1F0237341462":
                case "10DE1F06C7541462":
                case "10DE1E84C7301462":
                case "10DE1E0737701462":
                case "10DE1E0737711462":
                case "10DE1E0737721462":
                case "10DE1F0837521462":
                case "10DE1F0837531462":
                case "10DE1F0837541462":
                case "10DE1E8937521462":
                case "10DE1E8937541462":
                case "10DE2182375A1462":
                case "10DE2182375B1462":
                case "10DE2182375C1462":
                case "10DE218437901462":
                case "10DE218437911462":
                case "10DE1F06C7521462":
                case "10DE1F06C7531462":
                case "10DE21C4C7581462":
                case "10DE21C4C7591462":
                case "10DE220438821462":
                case "10DE220438831462":
                case "10DE220638821462":
                case "10DE220638831462":
                case "10DE220638941462":
                case "10DE220638951462":
                case "10DE221638971462":
                case "10DE221638941462":
                case "10DE221638951462":
                case "10DE220438861462":
                case "10DE220638971462":
                case "10DE248439011462":
                case "10DE248439021462":
                case "10DE2484390C1462":
                case "10DE249439011462":
                case "10DE249439021462":
                case "10DE248250511462":
                case "10DE220538881462":
                case "10DE220538891462":
                case "10DE220838971462":
                case "10DE220350901462":
                case "10DE220438841462":
                case "10DE220438851462":
                case "10DE220638841462":
                case "10DE220638851462":
                case "10DE220638921462":
                case "10DE220638931462":
                case "10DE2216389B1462":
                case "10DE221638921462":
                case "10DE221638931462":
                case "10DE248250521462":
                case "10DE248439031462":
                case "10DE248439041462":
                case "10DE249439031462":
                case "10DE249439041462":
                case "10DE248639031462":
                case "10DE248639041462":
                case "10DE249639031462":
                case "10DE249639041462":
                case "10DE220538841462":
                case "10DE220538851462":
                case "10DE250339031462":
                case "10DE250339041462":
                case "10DE250439031462":
                case "10DE250439041462":
                case "10DE2206389B1462":
                case "10DE2208389B1462":
                case "10DE220350911462":
                case "10DE248639731462":
                case "10DE248639741462":
                case "10DE249639731462":
                case "10DE249639741462":
                case "10DE250339761462":
                case "10DE250339771462":
                case "10DE250439761462":
                case "10DE250439771462":
                case "10DE250339781462":
                case "10DE250339791462":
                case "10DE258350011462":
                case "100273DF39811462":
                case "10DE2507C9791462":
                case "1002731F38161462":
                case "1002731F38171462":
                case "1002731F38181462":
                case "1002731F38191462":
                case "1002734038201462":
                case "1002734038211462":
                case "1002731FC8101462":
                case "1002731FC8111462":
                case "100273BF39511462":
                case "100273BF39521462":
                case "100273AF39551462":
                case "100273BF39531462":
                case "100273BF39611462":
                case "100273BF39621462":
                case "100273FF50201462":
                    // From here on, the style is read from MainData.List_PartItem instead of
                    // tempList. Both lists must hold the current part at CurrentPartIndex.
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        // Both hidden. Neither FadeOut nor the direction combo is touched, so they
                        // keep the reset state, collapsed.
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // Brightness only, with a maximum of 5. Speed is collapsed explicitly,
                        // because the chipset pass may have shown it.
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Lasting:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Remaining styles show speed up to 3 and brightness up to 5, the same
                        // ranges the NUC126 default case uses.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // This group differs from the previous one in three ways. Default is not grouped
                // with Off. Wave also shows the direction combo. ColorCycle can hide speed
                // depending on the palette's rainbow checkbox.
                case "10DE268451041462":
                case "10DE268451021462":
                case "10DE268451031462":
                case "10DE270451151462":
                case "10DE2782E1301462":
                case "10DE288251601462":
                case "10DE2786E1311462":
                case "10DE268451061462":
                case "10DE268451051462":
                case "10DE280351521462":
                case "10DE2684510B1462":
                case "10DE2704511A1462":
                case "10DE2705E1331462":
                case "10DE280351581462":
                case "10DE2783E13F1462":
                case "10DE278351C01462":
                case "10DE288251641462":
                case "10DE288251651462":
                case "10DE2783E1341462":
                case "1002744C52001462":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        // Only Off hides both sliders here. Default is handled separately further
                        // down, per key.
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Lasting:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Wave is the only style in this group that shows the direction combo. The
                        // combo stays collapsed from the reset for every other style here.
                        case EnumStyle.Wave:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // ColorCycle first shows both sliders. The condition below can then
                        // collapse speed again, so speed is set visible before the check, not
                        // after.
                        case EnumStyle.ColorCycle:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;                           
                            Slider_Brightness.Visibility = Visibility.Visible;
                            // The list holds sixteen of the group's twenty keys;
                            // "10DE268451041462", "10DE268451021462", "10DE268451061462" and
                            // "10DE268451051462" are left out, so those four always keep speed
                            // visible for ColorCycle. For a listed key, speed is collapsed only
                            // when ColorPalette.RainbowColor.IsChecked equals false. When the
                            // checkbox is checked, speed stays visible. The method does not react
                            // to the checkbox changing, so it must be called again for the change
                            // to show.
                            if ((MBpanel.Equals("10DE268451031462") || MBpanel.Equals("10DE270451151462") || MBpanel.Equals("10DE2782E1301462") ||
                                MBpanel.Equals("10DE280351521462") || MBpanel.Equals("1002744C52001462") || MBpanel.Equals("10DE288251601462") ||
                                MBpanel.Equals("10DE2786E1311462") || MBpanel.Equals("10DE2684510B1462") || MBpanel.Equals("10DE2704511A1462") ||
                                MBpanel.Equals("10DE2705E1331462") || MBpanel.Equals("10DE280351581462") || MBpanel.Equals("10DE2783E13F1462") ||
                                MBpanel.Equals("10DE278351C01462") || MBpanel.Equals("10DE288251641462") || MBpanel.Equals("10DE288251651462") ||
                                MBpanel.Equals("10DE2783E1341462")) && ColorPalette.RainbowColor.IsChecked.Equals(false))
                                Slider_Speed.Visibility = Visibility.Collapsed;
                            break;
                        // Default depends on the key. Three keys, "10DE288251641462",
                        // "10DE288251651462" and "10DE2783E1341462", hide both sliders. Every
                        // other key in the group shows speed up to 3 and brightness up to 5.
                        case EnumStyle.Default:
                            if (MBpanel.Equals("10DE288251641462") || MBpanel.Equals("10DE288251651462") || MBpanel.Equals("10DE2783E1341462"))
                            {
                                Slider_Speed.Visibility = Visibility.Collapsed;
                                Slider_Brightness.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                Slider_Speed._slider.Maximum = 3;
                                Slider_Brightness._slider.Maximum = 5;
                                Slider_Speed.Visibility = Visibility.Visible;
                                Slider_Brightness.Visibility = Visibility.Visible;
                            }
                            break;
                        // All remaining styles show both sliders with the usual 3 and 5 maximums,
                        // without the direction combo.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }                    
                    break;
                // These two name keys offer only a speed slider. Its maximum is 5 rather than the
                // 3 used by most devices, and brightness is never shown for them here.
                case "KLEVV CRAS C700 RGB M.2 NVMe SSD":
                case "PLEXTOR M9P PLUS PCI NVMe SSD":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // For example, any animated style on these keys shows speed from the low
                        // end up to 5, with brightness collapsed even if the chipset pass had
                        // shown it.
                        default:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // A plain style test replaces a switch here: Off hides both sliders, and anything
                // else shows brightness only.
                case "Phison M.2 SSD GEN3 RGB":
                    if (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off)
                    {
                        Slider_Speed.Visibility = Visibility.Collapsed;
                        Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The speed maximum is raised to 10, but speed is then collapsed, so the
                        // value only matters if a later call shows speed without resetting the
                        // maximum. Brightness is shown without setting its maximum, so it keeps
                        // whatever maximum an earlier assignment left, for example 5 from the
                        // chipset pass.
                        Slider_Speed._slider.Maximum = 10;
                        Slider_Speed.Visibility = Visibility.Collapsed;
                        Slider_Brightness.Visibility = Visibility.Visible;
                    }
                    break;
                // Same rule as the two name keys above: Off and NoAnimation hide both sliders, and
                // other styles show speed up to 5 and hide brightness.
                case "PATRIOT VIPER VPR100":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // These keys never touch brightness or FadeOut here, so brightness keeps whatever
                // the chipset pass decided. Only speed and the direction combo are managed.
                case "CORSAIR VENGEANCE RGB PRO":
                case "CORSAIR DOMINATOR PLATIUM RGB":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        // Off, NoAnimation and Breathing hide speed and the direction combo.
                        // Breathing here has no speed control, unlike most other devices.
                        case EnumStyle.Breathing:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Rainbow is the one style for these keys that shows the direction combo,
                        // together with speed up to 3.
                        case EnumStyle.Rainbow:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // Other animated styles show speed up to 3 and collapse the direction
                        // combo explicitly.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // This group manages only the speed slider. Brightness, FadeOut and the direction
                // combo keep the values set by the earlier passes.
                case "VID_1B1C&PID_1BKB":
                case "VID_1B1C&PID_1BMS":
                case "VID_1B1C&PID_1BHS":
                case "VID_1B1C&PID_1BST":
                case "VID_1B1C&PID_1BMM":
                case "VID_1B1C&PID_1B20":
                case "VID_1B1C&PID_1B2D":
                case "VID_1B1C&PID_1B1E":
                case "VID_1B1C&PID_1B3E":
                case "VID_1B1C&PID_1B34":
                case "VID_1B1C&PID_1B3B":
                case "VID_1B1C&PID_0A17":
                case "VID_1B1C&PID_0A34":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        // Off, NoAnimation and Breathing hide speed, and all other styles show it
                        // with a maximum of 3.
                        case EnumStyle.Breathing:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // For these keys, both sliders are hidden whatever the style, and the style is not
                // even read. Any visibility the chipset pass gave them is cancelled.
                case "VID_1462&PID_1565":
                case "VID_1462&PID_1601":
                case "VID_0DB0&PID_1602":
                case "VID_0DB0&PID_1604":
                case "VID_0DB0&PID_1606":
                case "VID_0DB0&PID_1608":
                case "VID_0DB0&PID_2633":
                case "VID_1462&PID_1603":
                case "VID_0DB0&PID_1607":
                case "VID_0DB0&PID_1801":
                case "VID_0DB0&PID_2654":
                case "VID_0DB0&PID_1605":
                    Slider_Speed.Visibility = Visibility.Collapsed;
                    Slider_Brightness.Visibility = Visibility.Collapsed;
                    break;
                // Empty branch: these keys keep exactly what the chipset pass set. Adding a case
                // label here does not reset anything.
                case "VID_04D9&PID_A31C":
                case "VID_0DB0&PID_40C1":
                case "VID_0DB0&PID_4C42":
                case "VID_1462&PID_3FA4":
                case "VID_0DB0&PID_DDD1":
                    break;
                // Default and Off hide both. NoAnimation shows brightness up to 5. Other styles
                // show speed up to 3 and collapse brightness, so animated effects here have no
                // brightness control.
                case "VID_0D22&PID_0B70":
                case "VID_0D22&PID_0B80":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // This key uses 3 as the brightness maximum and 5 as the speed maximum, the
                // reverse of most devices.
                case "VID_0DB0&PID_0B40":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            // NoAnimation shows brightness only, capped at 3.
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // These three styles show speed, up to 5, without brightness.
                        case EnumStyle.Breathing:
                        case EnumStyle.Wave:
                        case EnumStyle.ColorCycle:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // The remaining styles show both: speed up to 5 and brightness up to 3.
                        default:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Both maximums are 3 for this key. Several animated styles get speed only.
                case "VID_0DB0&PID_0B50":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // These five styles show speed, up to 3, and collapse brightness.
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                        case EnumStyle.ColorCycle:
                        case EnumStyle.Floating:
                        case EnumStyle.Crossrange:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // All other styles show speed and brightness, each capped at 3.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Same pattern as the large key group, except that the Touch style joins
                // NoAnimation as brightness-only, up to 5.
                case "VID_0DB0&PID_0B60":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Touch:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Off hides both sliders. NoAnimation and Customize show brightness up to 3. Other
                // styles show speed and brightness, each up to 3.
                case "VID_0DB0&PID_0B30":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // These keys manage all four effect controls in every branch, so the result never
                // depends on what the chipset pass left for FadeOut or the direction combo.
                case "VID_0DB0&PID_0B5A":
                case "VID_0DB0&PID_0B5B":
                case "VID_0DB0&PID_0B5C":
                case "VID_0DB0&PID_0B5D":
                case "VID_0DB0&PID_0B7A":
                case "VID_0DB0&PID_CBB6":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        // Off collapses all four controls explicitly.
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Static and custom styles show brightness up to 5 and nothing else.
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                        case EnumStyle.Overlap:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Breath and ColorCycle show speed up to 3 and brightness up to 5, without
                        // fade-out or direction.
                        case EnumStyle.Breath:
                        case EnumStyle.ColorCycle:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // These three styles also show the direction combo, on top of speed and
                        // brightness.
                        case EnumStyle.Reactive:
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // These five styles hide every effect control for these keys. The related
                        // group below treats the same styles differently.
                        case EnumStyle.Steady:
                        case EnumStyle.BreathI:
                        case EnumStyle.BreathII:
                        case EnumStyle.WaveI:
                        case EnumStyle.WaveII:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Any other style shows all four controls, including FadeOut with a
                        // maximum of 3. This is one of the few places that show fade-out.
                        default:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_FadeOut._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Same rules as the previous group, except for Steady and the BreathI, BreathII,
                // WaveI and WaveII styles.
                case "VID_0DB0&PID_0B41":
                case "VID_0DB0&PID_0B4A":
                case "VID_0DB0&PID_3C16":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                        case EnumStyle.Overlap:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Breath:
                        case EnumStyle.ColorCycle:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Reactive:
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // Steady shows brightness without setting its maximum. The cap is
                        // therefore whatever an earlier assignment left, for example 5 from a
                        // previous branch.
                        case EnumStyle.Steady:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // These styles show speed and brightness without setting either maximum.
                        // They inherit the last assigned ranges, for example 3 and 5 if another
                        // style ran earlier in this session.
                        case EnumStyle.BreathI:
                        case EnumStyle.BreathII:
                        case EnumStyle.WaveI:
                        case EnumStyle.WaveII:
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed._slider.Maximum = 3;
                            Slider_FadeOut._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Speed goes up to 5 and brightness up to 3. Meteor and Touch are treated like
                // NoAnimation, showing brightness only.
                case "VID_0DB0&PID_0D20":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Meteor:
                        case EnumStyle.Touch:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Same rule as the large key group for Default, Off and NoAnimation. Every other
                // style shows speed up to 3 and brightness up to 5.
                case "VID_0D22&PID_0D60":
                case "VID_0D22&PID_0D7A":
                case "VID_0D22&PID_0D7B":
                case "VID_0D22&PID_0D7C":
                case "VID_0D22&PID_0D70":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // All maximums here are 3. FadeOut is shown only by the default branch, and the
                // direction combo only by Wave and the default branch.
                case "VID_0DB0&PID_0D50":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Touch:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Wave:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_FadeOut._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Besides sliders, this key also enables or disables the rainbow block of
                // ColorPalette2 depending on the style.
                case "VID_0DB0&PID_0D11":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Off does not call SetRainbowBlockEnabled, so after Off the block keeps
                        // the state set by the last style that did.
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            // NoAnimation disables the rainbow block. Breath and Reactive below
                            // enable it, and every other style disables it again.
                            ColorPalette2.SetRainbowBlockEnabled(false);
                            break;
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            ColorPalette2.SetRainbowBlockEnabled(true);
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            ColorPalette2.SetRainbowBlockEnabled(false);
                            break;
                    }
                    break;
                // Maximums are all 3. Whirlpool, Wave and Ripple add the direction combo. Unlisted
                // styles also show FadeOut with a maximum of 3.
                case "VID_0DB0&PID_0D30":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                        case EnumStyle.Ripple:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_FadeOut._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // This key switches between the two palettes: ColorPalette2 for every style except
                // Customize, which shows ColorPalette instead. Each branch sets both palettes, so
                // exactly one is visible after the call.
                case "VID_0DB0&PID_0D2E":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            // Even with lighting off, ColorPalette2 stays visible and ColorPalette
                            // is collapsed.
                            ColorPalette.Visibility = Visibility.Collapsed;
                            ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Reactive:
                        case EnumStyle.Spectrum:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            ColorPalette.Visibility = Visibility.Collapsed;
                            ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            ColorPalette.Visibility = Visibility.Collapsed;
                            ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        // Customize is the only style here that shows ColorPalette. Brightness is
                        // available up to 3, and speed is hidden.
                        case EnumStyle.Customize:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            ColorPalette.Visibility = Visibility.Visible;
                            ColorPalette2.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            ColorPalette.Visibility = Visibility.Collapsed;
                            ColorPalette2.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Off hides both sliders. NoAnimation and Customize show brightness up to 3. Other
                // styles show both sliders at 3.
                case "VID_0DB0&PID_0D31":
                case "VID_0DB0&PID_0D3B":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Same rules as the pair of keys just above, repeated as a separate case.
                case "VID_0DB0&PID_0D41":
                case "VID_0DB0&PID_0D4B":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // These keys also drive the apply, customize and cancel buttons, the customize tip
                // and the device canvas opacity. Those controls are not reset at the top of the
                // method, so each branch sets them itself.
                case "VID_0DB0&PID_0D51":
                case "VID_0DB0&PID_0D5B":
                case "VID_0DB0&PID_87CF":
                case "VID_0DB0&PID_BB4B":
                    // The opacity is set back to full before the style switch, so only the
                    // Customize branch ends with a dimmed canvas.
                    Canvas_DevicePanel.Opacity = 1;
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        // Off sets only the buttons and the tip. The sliders keep the state from
                        // the reset and the chipset pass, so a slider the chipset pass showed
                        // stays visible with lighting off.
                        case EnumStyle.Off:
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            break;
                        // Customize hides every slider, the cancel button and the apply button,
                        // and shows the customize button and its tip. The device canvas is dimmed
                        // to 0.3, and the next call restores it to 1 at the reset.
                        case EnumStyle.Customize:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            Button_Apply.Visibility = Visibility.Collapsed;
                            Button_Customize.Visibility = Visibility.Visible;
                            Customize_Tip.Visibility = Visibility.Visible;
                            Canvas_DevicePanel.Opacity = 0.3;
                            break;
                        // NoAnimation shows brightness up to 5 and the apply and cancel buttons,
                        // and hides the customize controls.
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // These four styles show speed up to 3 and brightness up to 5, without
                        // fade-out or direction.
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                        case EnumStyle.Dance:
                        case EnumStyle.ColorCycle:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Collapsed;
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Wave adds the direction combo to the speed and brightness sliders.
                        case EnumStyle.Wave:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Collapsed;
                            canComboDirection.Visibility = Visibility.Visible;
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Radar shows every effect control, with fade-out capped at 3, like the
                        // default branch. Unlike the default branch, it shows the cancel button.
                        case EnumStyle.Radar:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_FadeOut._slider.Maximum = 3;
                            PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // For unlisted styles, this branch sets all sliders and buttons but not
                        // PerKey_Button_Cancel. The cancel button keeps its previous visibility.
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_FadeOut._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            Slider_FadeOut.Visibility = Visibility.Visible;
                            canComboDirection.Visibility = Visibility.Visible;
                            Button_Apply.Visibility = Visibility.Visible;
                            Button_Customize.Visibility = Visibility.Collapsed;
                            Customize_Tip.Visibility = Visibility.Collapsed;
                            Canvas_DevicePanel.Opacity = 1;
                            break;
                    }
                    break;
                // Default, Off and MusicJAZZ hide both sliders. NoAnimation shows brightness up to
                // 5. Other styles show speed up to 3 and brightness up to 5.
                case "VID_0D22&PID_2871":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.MusicJAZZ:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // This key never shows brightness. Animated styles show speed up to 10, while
                // Default, Off, NoAnimation and Beat show nothing.
                case "VID_0DB0&PID_0750":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Beat:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 10;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // Both maximums are 3 here. Random is treated like NoAnimation and shows
                // brightness only.
                case "VID_1FC9&PID_000B":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.MusicJAZZ:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Random:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Same rule set as the large key group for Default, Off and NoAnimation: speed up
                // to 3 and brightness up to 5 for the rest.
                case "VID_0DB0&PID_48D1":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // These keys never show brightness. Animated styles show speed up to 3, and
                // Default, Off and NoAnimation hide both.
                case "VID_1038&PID_1126":
                case "VID_1038&PID_1128":
                case "VID_1038&PID_1136":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                // ThermalTemp hides both sliders like Off. The listed music styles show brightness
                // only, up to 5.
                case "VID_1462&PID_905D":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.ThermalTemp:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicPlay:
                        case EnumStyle.MusicMovie:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Speed is capped at 5 and brightness at 3 for this key. Only Off hides both
                // sliders.
                case "VID_2516&PID_0051":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 5;
                            Slider_Brightness._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // These two keys share the rules of the key above the previous one: music styles
                // and NoAnimation show brightness only, and Off hides both.
                case "VID_0DB0&PID_B130":
                case "VID_0DB0&PID_EAC8":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicPlay:
                        case EnumStyle.MusicMovie:
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                // Only a speed slider, up to 3, for animated styles. Brightness is always
                // collapsed for this key.
                case "GRAXE66":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                case "VID_0BDA&PID_9201":
                    switch (MainData.List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // NoAnimation sets the speed maximum but keeps speed hidden, and shows
                        // brightness without setting its maximum. Brightness therefore keeps the
                        // last range assigned to it, for example 5 from the chipset pass.
                        case EnumStyle.NoAnimation:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
            }
        }
    }
}

/*
 * Decides which lighting-effect controls the panel shows for the selected device part and effect
 * style, and how far the speed, brightness and fade-out sliders can go. CheckSupportSpeedBright
 * first collapses every slider and the direction combo. It then applies a chipset rule keyed on
 * the first chipset of the first MainData.tempList entry. Finally it applies a device-key rule
 * keyed on that entry's MainDevice, after translating it through MainData.List_FileUI_Define. The
 * device rule runs last and overwrites only the controls its case assigns, so a key with no case
 * keeps the chipset result. Every decision reads shared MainData state (the part lists,
 * CurrentPartIndex, CurrentStyleIndex and bSupportJargbV2), so that state must be current before
 * the call.
 */
using CommonAPI;
using DataCenter;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using PArgument;
using Patchouli;
using System;
using System.Diagnostics;
using System.Printing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static DataCenter.EnumCollect;
using static DataCenter.MainData;
using static DataCenter.StructCollect;
using static PArgument.Arguments;
using static Patchouli.AlogorthimClass;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using RadioButton = System.Windows.Controls.RadioButton;
using ScrollChangedEventArgs = System.Windows.Controls.ScrollChangedEventArgs;
using Slider = System.Windows.Controls.Slider;
using Window = System.Windows.Window;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region public 函式
        #region 驅動程式
        /// <summary>檢查功能區塊的速度亮度</summary>
        public void CheckSupportSpeedBright()
        {
            // Start from a known state: the four effect controls are collapsed, so any control
            // that no later branch turns on stays hidden. The Apply, Customize and per-key Cancel
            // buttons, the customize tip, both colour palettes and the rainbow block are not reset
            // here. They keep whatever an earlier call last gave them, so a branch that relies on
            // them must set them itself.
            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
            this.Slider_Speed.Visibility = Visibility.Collapsed;
            this.Slider_Brightness.Visibility = Visibility.Collapsed;
            this.canComboDirection.Visibility = Visibility.Collapsed;
            // Opacity goes back to 1 on every call because the dual-zone Customize branch below
            // dims the panel to 0.3. Without this line the panel would stay dimmed after the user
            // moves to another style or device.
            this.Canvas_DevicePanel.Opacity = 1;

            // The JargbV2 sliders are handled only when bSupportJargbV2 is true. The NUC126 branch
            // mirrors its choices onto them, but the device-key switch never touches them. Their
            // final state therefore comes from this reset and the NUC126 branch alone.
            if (MainData.bSupportJargbV2.Equals(true))
            {
                this.JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                this.JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
            }

            // tempValue gets its real content, the main device of the first tempList entry, only
            // after the chipset switch; the second switch reads it.
            var tempValue = "";
            // The chipset rule always reads the first chipset of the first tempList entry, not the
            // selected part, so tempList[0] and its Chipest[0] must exist or the indexer throws. A
            // chipset with no case leaves every control collapsed, and only the device switch
            // below can then show anything.
            switch (MainData.tempList[0].Chipest[0])
            {
                #region nuvoton
                // All NUC126 variants share one rule. For example, with style Wave on a part whose
                // first chipset is not SIO6795, the default branch shows speed with Maximum 3 and
                // brightness with Maximum 5. It repeats the same layout on the JargbV2 sliders
                // when that flag is set.
                case EnumChipest.NUC126:
                case EnumChipest.NUC126_1:
                case EnumChipest.NUC126_7B10:
                case EnumChipest.NUC126_Z490:
                case EnumChipest.NUC126_B915:
                case EnumChipest.NUC126_B931:
                case EnumChipest.NUC126_7D26:

                    // This test reads List_PartItem at CurrentPartIndex, while the style switch
                    // below reads tempList at the same index. A part whose first chipset is
                    // SIO6795 gets no speed or brightness slider, whatever its style.
                    if (MainData.List_PartItem[MainData.CurrentPartIndex].Chipest[0] == EnumChipest.SIO6795)
                    {
                        // These assignments match what the reset already did, so the SIO6795 path
                        // ends with both sliders and their JargbV2 copies collapsed.
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;

                        if (MainData.bSupportJargbV2.Equals(true))
                        {
                            this.JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                            this.JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {

                        // The style comes from tempList at CurrentPartIndex and CurrentStyleIndex.
                        // Both indexes must be in range for that list and its Style array, or the
                        // lookup throws before any slider changes.
                        switch (MainData.tempList[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                        {
                            // Default, Off and CPUTemp have no adjustable animation for these
                            // chipsets, so both sliders and their JargbV2 copies stay hidden.
                            case EnumStyle.Default:
                            case EnumStyle.Off:
                            case EnumStyle.CPUTemp:
                                this.Slider_Speed.Visibility = Visibility.Collapsed;
                                this.Slider_Brightness.Visibility = Visibility.Collapsed;

                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    this.JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                                    this.JargbV2_Slider_Brightness.Visibility = Visibility.Collapsed;
                                }
                                break;
                            // Weather and the eight music styles share the NoAnimation rule:
                            // brightness is adjustable, speed is not. Each of these ten styles
                            // therefore shows a single brightness slider with Maximum 5.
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
                                // Only the brightness Maximum is assigned here. The speed slider
                                // keeps whatever Maximum it last had, which does not matter while
                                // it is collapsed.
                                this.Slider_Brightness._slider.Maximum = 5;
                                this.Slider_Speed.Visibility = Visibility.Collapsed;
                                this.Slider_Brightness.Visibility = Visibility.Visible;

                                // The same brightness-only layout is copied onto the JargbV2 pair
                                // so both slider sets agree for this chipset and style.
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    this.JargbV2_Slider_Brightness._slider.Maximum = 5;
                                    this.JargbV2_Slider_Speed.Visibility = Visibility.Collapsed;
                                    this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                                }
                                break;
                            // Any style not listed above counts as animated and shows speed up to
                            // 3 and brightness up to 5. A new style enum value lands here unless
                            // it is added to one of the lists above.
                            default:
                                this.Slider_Speed._slider.Maximum = 3;
                                this.Slider_Brightness._slider.Maximum = 5;
                                this.Slider_Speed.Visibility = Visibility.Visible;
                                this.Slider_Brightness.Visibility = Visibility.Visible;

                                // The default layout is mirrored onto the JargbV2 pair under the
                                // same flag that guarded its reset.
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    this.JargbV2_Slider_Speed._slider.Maximum = 3;
                                    this.JargbV2_Slider_Brightness._slider.Maximum = 5;
                                    this.JargbV2_Slider_Speed.Visibility = Visibility.Visible;
                                    this.JargbV2_Slider_Brightness.Visibility = Visibility.Visible;
                                }
                                break;
                        }
                    }
                    // After this break, control passes to the device-key switch, which may
                    // overwrite these slider settings when the device key has a matching case.
                    break;
                #endregion
                #region nuvoton 1562
                // The NB_1562 rule also reads the style from tempList, but it has no SIO6795 test
                // and never touches the JargbV2 sliders. Only Off hides everything. Default and
                // CPUTemp, which are hidden under NUC126, reach the default branch here and show
                // both sliders.
                case EnumChipest.NB_1562:
                    switch (MainData.tempList[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        // NoAnimation keeps brightness only, with Maximum 5; speed stays
                        // collapsed.
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Every other style shows speed up to 3 and brightness up to 5, matching
                        // the NUC126 default.
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                #endregion
                #region nuvoton 1562_Prime
                // NUC126_B926 has a case but changes nothing, so the reset state stands until the
                // device switch decides.
                case EnumChipest.NUC126_B926:
                    break;
                #endregion
                #region nuvoton B929
                // As with B926, nothing changes for B929, and the sliders stay collapsed unless
                // the device switch turns them on.
                case EnumChipest.NUC126_B929:
                    break;
                    #endregion
            }

            // The device key is the MainDevice of the first tempList entry, again independent of
            // CurrentPartIndex, just like the chipset rule.
            tempValue = MainData.tempList[0].MainDevice;

            // Each List_FileUI_Define entry is split on commas. Field 1 is compared with the main
            // device, and on a match field 0 replaces tempValue. For an entry "A,B" and main
            // device "B", tempValue becomes "A". With no match, tempValue stays the raw main
            // device. Every entry needs at least one comma, because field 1 is read without a
            // length check and a shorter entry throws.
            foreach (string subFunction in MainData.List_FileUI_Define)
            {
                string[] subStringArray = subFunction.Split(',');
                if (subStringArray[1] == tempValue)
                {
                    tempValue = subStringArray[0];
                    // The loop stops at the first match, so a later entry with the same field 1 is
                    // never used, and tempValue is not looked up a second time.
                    break;
                }
            }

            // The device-key rule overrides the chipset rule only for the controls each case
            // assigns. Most cases choose a layout from the selected part's style in List_PartItem,
            // indexed by CurrentPartIndex and CurrentStyleIndex. Those indexes must be valid for
            // that list, or the lookup throws.
            switch (tempValue)
            {
                // This long group of sixteen-character keys shares one rule. Adding a key to the
                // list is enough to give that device the same slider layout, with no other change
                // needed.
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
                    // Default and Off hide both sliders; NoAnimation and Lasting keep brightness
                    // only. For example, Lasting on a matching key ends with speed collapsed and
                    // brightness visible with Maximum 5, while Rainbow or Wave shows both sliders.
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Lasting:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This group differs from the large one above in two ways. Default is not hidden
                // but reaches the default branch and shows both sliders, and Wave also shows the
                // direction combo.
                case "10DE268451041462":
                case "10DE268451021462":
                case "10DE268451031462":
                case "10DE270451151462":
                case "10DE268451061462":
                case "10DE268451051462":
                case "1002744C52001462":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Lasting:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Wave is the only style in this group that shows canComboDirection; every
                        // other branch leaves it collapsed from the reset.
                        case EnumStyle.Wave:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                #region SSD
                // The first SSD pair offers speed only. Off and NoAnimation hide both sliders, and
                // any other style shows speed with Maximum 5 while brightness stays collapsed.
                case "KLEVV CRAS C700 RGB M.2 NVMe SSD": // KLEVV
                case "PLEXTOR M9P PLUS PCI NVMe SSD": //Plex
                    if (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.Off
                        || MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.NoAnimation)
                    {
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // The speed range here is 5, unlike the 3 used by most lighting devices in
                        // this switch, so saved speed values for these keys can go higher.
                        this.Slider_Speed._slider.Maximum = 5;
                        this.Slider_Speed.Visibility = Visibility.Visible;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    break;
                // For this SSD key, Off hides both sliders; every other style ends with brightness
                // visible and speed collapsed.
                case "Phison M.2 SSD GEN3 RGB": //Phison
                    if (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.Off)
                    {
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.Slider_Speed._slider.Maximum = 10;
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Visible;
                    }
                    break;
                #endregion

                #region RAM
                // This RAM key uses the same speed-only layout as the first SSD pair: hidden for
                // Off and NoAnimation, otherwise speed visible with Maximum 5.
                case "PATRIOT VIPER VPR100": // PATRIOT
                    if (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.Off
                        || MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.NoAnimation)
                    {
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.Slider_Speed._slider.Maximum = 5;
                        this.Slider_Speed.Visibility = Visibility.Visible;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    break;

                // Here Static, not NoAnimation, is the style hidden alongside Off. NoAnimation
                // reaches the else branch and shows speed up to 5.
                case "ZADAK511 SHIELD RGB DDR4": // ZADAK
                    if (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.Off
                        || MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex] == EnumStyle.Static)
                    {
                        this.Slider_Speed.Visibility = Visibility.Collapsed;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.Slider_Speed._slider.Maximum = 5;
                        this.Slider_Speed.Visibility = Visibility.Visible;
                        this.Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    break;

                // These two RAM-module keys manage only the speed slider and the direction combo.
                // Brightness is never assigned, so it keeps whatever the chipset rule or the reset
                // left.
                case "CORSAIR VENGEANCE RGB PRO":
                case "CORSAIR DOMINATOR PLATIUM RGB":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Breathing:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Rainbow is the only style for these keys that shows the direction combo,
                        // together with speed up to 3.
                        case EnumStyle.Rainbow:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // Other animated styles show speed up to 3 and explicitly collapse the
                        // direction combo.
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                #endregion

                // This group manages only the speed slider. Off, NoAnimation and Breathing hide
                // it; any other style shows it with Maximum 3. Brightness and the direction combo
                // stay as the reset and chipset rule left them.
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
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Breathing:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key has a case but no action, so the chipset rule's result, or the reset
                // when the chipset rule changed nothing, stands.
                case "VID_1462&PID_1565":
                    break;

                // Like the key above, this case changes nothing, and the earlier steps decide the
                // controls.
                case "VID_1462&PID_1601":
                    break;

                // This pair never shows both sliders together. NoAnimation shows brightness alone
                // with Maximum 5, and animated styles show speed alone with Maximum 3.
                case "VID_0D22&PID_0B70":
                case "VID_0D22&PID_0B80":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;

                // This key uses speed up to 5 and brightness up to 3, the reverse of the common
                // layout.
                case "VID_0DB0&PID_0B40":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        // Breathing, Wave and ColorCycle give speed only. Any other animated style
                        // reaches the default branch and shows both sliders, speed to 5 and
                        // brightness to 3.
                        case EnumStyle.Breathing:
                        case EnumStyle.Wave:
                        case EnumStyle.ColorCycle:
                            this.Slider_Speed._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 5;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key has the same shape as the one above but caps speed at 3. Its speed-only
                // styles are Breathing, Rainbow, ColorCycle, Floating and Crossrange.
                case "VID_0DB0&PID_0B50":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                        case EnumStyle.ColorCycle:
                        case EnumStyle.Floating:
                        case EnumStyle.Crossrange:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            // Unlisted styles show both sliders, each with Maximum 3.
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // Touch is grouped with NoAnimation for this key, so both show brightness up to 5
                // and no speed.
                case "VID_0DB0&PID_0B60":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Touch:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // Customize is treated like NoAnimation for this key, showing brightness only up
                // to 3. Default is not listed, so it reaches the default branch and shows both
                // sliders capped at 3.
                case "VID_0DB0&PID_0B30":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // These four keys also drive the fade-out slider and the direction combo. Each
                // branch sets all four controls, so the final layout does not depend on what the
                // chipset rule did.
                case "VID_0DB0&PID_0B5A":
                case "VID_0DB0&PID_0B5B":
                case "VID_0DB0&PID_0B5C":
                case "VID_0DB0&PID_0B7A":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        // Off hides every control for these keys.
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // NoAnimation, Customize and Overlap show brightness alone, capped at 5.
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                        case EnumStyle.Overlap:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Breath and ColorCycle show speed up to 3 and brightness up to 5, with no
                        // fade-out and no direction.
                        case EnumStyle.Breath:
                        case EnumStyle.ColorCycle:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Reactive, Whirlpool and Wave add the direction combo to the speed and
                        // brightness sliders.
                        case EnumStyle.Reactive:
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // Steady and the numbered Breath and Wave variants hide every control for
                        // these keys.
                        case EnumStyle.Steady:
                        case EnumStyle.BreathI:
                        case EnumStyle.BreathII:
                        case EnumStyle.WaveI:
                        case EnumStyle.WaveII:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Any remaining style shows all four controls, with fade-out and speed
                        // each capped at 3 and brightness at 5.
                        default:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key repeats the four-key layout above except for Steady and the numbered
                // Breath and Wave styles, which show sliders here instead of hiding them.
                case "VID_0DB0&PID_0B41": //發現PID DB0&B41的底層代碼，與b40不一樣，特別加入
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                        case EnumStyle.Overlap:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Breath:
                        case EnumStyle.ColorCycle:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Reactive:
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        // Steady shows brightness only. No Maximum is assigned in this branch, so
                        // the brightness slider keeps the range it was last given.
                        case EnumStyle.Steady:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // These styles show speed and brightness without assigning Maximum, so
                        // both sliders keep their previous ranges.
                        case EnumStyle.BreathI:
                        case EnumStyle.BreathII:
                        case EnumStyle.WaveI:
                        case EnumStyle.WaveII:
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // Meteor and Touch join NoAnimation in the brightness-only branch, capped at 3.
                // Other animated styles show speed up to 5 and brightness up to 3.
                case "VID_0DB0&PID_0D20":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Meteor:
                        case EnumStyle.Touch:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 5;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // These five keys follow the common layout: hidden for Default and Off, brightness
                // up to 5 for NoAnimation, and both sliders otherwise with speed up to 3.
                case "VID_0D22&PID_0D60":
                case "VID_0D22&PID_0D7A":
                case "VID_0D22&PID_0D7C":
                case "VID_0D22&PID_0D7B":
                case "VID_0D22&PID_0D70":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // Every branch for this key also sets fade-out and direction, and all ranges are
                // 3. Wave adds the direction combo to the two sliders, and only the default branch
                // shows fade-out as well.
                case "VID_0DB0&PID_0D50":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Touch:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        // Breathing and Rainbow show both sliders but neither fade-out nor
                        // direction.
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Wave:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // Besides the sliders, this key switches ColorPalette2's rainbow block. It is
                // disabled for NoAnimation and the default branch and enabled for Breath and
                // Reactive. Off does not call SetRainbowBlockEnabled, so the block stays as the
                // previous style left it.
                case "VID_0DB0&PID_0D11":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.SetRainbowBlockEnabled(false);
                            break;
                        // Breath and Reactive are the only styles for this key that enable the
                        // rainbow block, and they hide the direction combo.
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.SetRainbowBlockEnabled(true);
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            this.ColorPalette2.SetRainbowBlockEnabled(false);
                            break;
                    }
                    break;

                // This key sets fade-out in every branch. Whirlpool, Wave and Ripple show
                // direction without fade-out, and only unlisted styles show fade-out, capped at 3.
                case "VID_0DB0&PID_0D30":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.Whirlpool:
                        case EnumStyle.Wave:
                        case EnumStyle.Ripple:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key also chooses between the two colour palettes. ColorPalette2 is shown
                // for every style except Customize, which switches to ColorPalette. The palettes
                // are outside the reset, so each branch sets both.
                case "VID_0DB0&PID_0D2E":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        // NoAnimation, Reactive and Spectrum give brightness only, capped at 3,
                        // with ColorPalette2 in view.
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Reactive:
                        case EnumStyle.Spectrum:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        case EnumStyle.Breathing:
                        case EnumStyle.Rainbow:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.Visibility = Visibility.Visible;
                            break;
                        // Customize is the only style for this key that shows ColorPalette and
                        // hides ColorPalette2; it shows brightness up to 3 and no speed.
                        case EnumStyle.Customize:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.ColorPalette.Visibility = Visibility.Visible;
                            this.ColorPalette2.Visibility = Visibility.Collapsed;
                            break;
                        // Unlisted styles show both sliders and direction, all capped at 3, with
                        // ColorPalette2 in view.
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            this.ColorPalette.Visibility = Visibility.Collapsed;
                            this.ColorPalette2.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // For this pair Off hides both sliders, NoAnimation and Customize show brightness
                // only, and other styles, Default included, show both sliders. Every range is 3.
                case "VID_0DB0&PID_0D31":
                case "VID_0DB0&PID_0D3B":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                #region 三合一單區型產品
                // These keys use the same layout as the pair above: Off hides both sliders,
                // NoAnimation and Customize show brightness up to 3, and other styles show both
                // sliders at 3.
                case "VID_0DB0&PID_0D41":
                case "VID_0DB0&PID_0D4B":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Customize:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                #endregion

                #region 雙區型產品
                // The dual-zone keys also control the Apply and Customize buttons, the customize
                // tip and the per-key Cancel button, none of which the reset covers. Apply,
                // Customize and the tip are set in every branch. The per-key Cancel button is set
                // in every branch but the default, which leaves it as last set.
                case "VID_0DB0&PID_0D51":
                case "VID_0DB0&PID_0D5B":
                    this.Canvas_DevicePanel.Opacity = 1;
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        // Off changes only the buttons: Apply and per-key Cancel appear, and
                        // Customize and its tip are collapsed. The sliders keep what the reset and
                        // chipset rule gave them.
                        case EnumStyle.Off:
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            break;
                        // Customize hides all sliders, the direction combo, Apply and Cancel,
                        // shows the Customize button with its tip, and dims the device panel to
                        // 0.3. The next call restores full opacity through the reset at the top.
                        case EnumStyle.Customize:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.Button_Apply.Visibility = Visibility.Collapsed;
                            this.Button_Customize.Visibility = Visibility.Visible;
                            this.Customize_Tip.Visibility = Visibility.Visible;
                            this.Canvas_DevicePanel.Opacity = 0.3;
                            break;
                        // NoAnimation shows brightness only, up to 5, and brings back Apply and
                        // per-key Cancel in place of the Customize button.
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Breath, Reactive, Dance and ColorCycle show speed up to 3 and brightness
                        // up to 5, without fade-out or direction.
                        case EnumStyle.Breath:
                        case EnumStyle.Reactive:
                        case EnumStyle.Dance:
                        case EnumStyle.ColorCycle:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Collapsed;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Wave adds the direction combo to the same slider pair and ranges.
                        case EnumStyle.Wave:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Collapsed;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Radar is the only listed style that also shows fade-out, capped at 3, on
                        // top of speed, brightness and direction.
                        case EnumStyle.Radar:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.PerKey_Button_Cancel.Visibility = Visibility.Visible;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            break;
                        // Unlisted styles show every control like Radar, but this branch does not
                        // set the per-key Cancel button.
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_FadeOut._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            this.Slider_FadeOut.Visibility = Visibility.Visible;
                            this.canComboDirection.Visibility = Visibility.Visible;
                            this.Button_Apply.Visibility = Visibility.Visible;
                            this.Button_Customize.Visibility = Visibility.Collapsed;
                            this.Customize_Tip.Visibility = Visibility.Collapsed;
                            this.Canvas_DevicePanel.Opacity = 1;
                            break;
                    }
                    break;
                #endregion

                // MusicJAZZ is the only music style that hides both sliders for this key. The
                // other music styles reach the default branch and show speed up to 3 and
                // brightness up to 5.
                case "VID_0D22&PID_2871":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.MusicJAZZ:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key offers speed only, with Maximum 10; Default, Off, NoAnimation and Beat
                // hide it.
                case "VID_0DB0&PID_0750":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Beat:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 10;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;

                // Random joins NoAnimation in showing brightness only for this key, and every
                // range is 3. MusicJAZZ is hidden alongside Default and Off.
                case "VID_1FC9&PID_000B":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                        case EnumStyle.MusicJAZZ:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.Random:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key uses the common layout: hidden for Default and Off, brightness up to 5
                // for NoAnimation, and both sliders otherwise with speed up to 3.
                case "VID_0DB0&PID_48D1":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                case "VID_1038&PID_1126"://發現舊系列固定檔就是audio的，
                case "VID_1038&PID_1136"://發現舊系列固定檔就是audio的，
                // These three keys reach List_PartItem, CurrentPartIndex and CurrentStyleIndex
                // through the static using of DataCenter.MainData, so they read the same members
                // the other cases name as MainData.List_PartItem. Only speed is offered, up to 3,
                // and it is hidden for Default, Off and NoAnimation.
                case "VID_1038&PID_1128":
                    if (List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Default
                        || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off
                        || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.NoAnimation)
                    {
                        Slider_Speed.Visibility = Visibility.Collapsed;
                        Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        Slider_Speed._slider.Maximum = 3;
                        Slider_Speed.Visibility = Visibility.Visible;
                        Slider_Brightness.Visibility = Visibility.Collapsed;
                    }
                    break;

                // Five music styles share the brightness-only branch with NoAnimation here.
                // MusicConcert, MusicMusic and MusicRecreation are not listed, so they reach the
                // default branch and show both sliders.
                case "VID_1462&PID_3FA4":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Default:
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicPlay:
                        case EnumStyle.MusicMovie:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key is the same as the one above except that ThermalTemp, not Default, is
                // hidden alongside Off. Default reaches the default branch and shows both sliders.
                case "VID_1462&PID_905D":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                        case EnumStyle.ThermalTemp:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicPlay:
                        case EnumStyle.MusicMovie:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // When animated, this key caps speed at 5 and brightness at 3; NoAnimation shows
                // brightness alone, up to 3.
                case "VID_2516&PID_0051":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 5;
                            this.Slider_Brightness._slider.Maximum = 3;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This key uses the same music-style grouping as the two keys above, with only Off
                // hidden and Default shown with both sliders.
                case "VID_0DB0&PID_B130":
                    switch (MainData.List_PartItem[MainData.CurrentPartIndex].Style[MainData.CurrentStyleIndex])
                    {
                        case EnumStyle.Off:
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Collapsed;
                            break;
                        case EnumStyle.NoAnimation:
                        case EnumStyle.MusicPOP:
                        case EnumStyle.MusicRAP:
                        case EnumStyle.MusicJAZZ:
                        case EnumStyle.MusicPlay:
                        case EnumStyle.MusicMovie:
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Collapsed;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                        default:
                            this.Slider_Speed._slider.Maximum = 3;
                            this.Slider_Brightness._slider.Maximum = 5;
                            this.Slider_Speed.Visibility = Visibility.Visible;
                            this.Slider_Brightness.Visibility = Visibility.Visible;
                            break;
                    }
                    break;

                // This case uses an if/else chain that gives the same result as the switches
                // above. Off hides both sliders, NoAnimation and five music styles show brightness
                // up to 5, and anything else shows both sliders with speed up to 3. The braces
                // give the case its own block scope.
                case "VID_0DB0&PID_EAC8":
                    {
                        if (List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.Off)
                        {
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Collapsed;
                        }
                        else if (List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.NoAnimation
                            || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicPOP
                            || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicRAP
                            || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicJAZZ
                            || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicPlay
                            || List_PartItem[CurrentPartIndex].Style[CurrentStyleIndex] == EnumStyle.MusicMovie)
                        {
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Collapsed;
                            Slider_Brightness.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Slider_Speed._slider.Maximum = 3;
                            Slider_Brightness._slider.Maximum = 5;
                            Slider_Speed.Visibility = Visibility.Visible;
                            Slider_Brightness.Visibility = Visibility.Visible;
                        }
                    }
                    // A device key with no case anywhere in this switch exits without changes,
                    // keeping the layout from the reset and the chipset rule.
                    break;
            }
        }
        #endregion
        #endregion
    }
}

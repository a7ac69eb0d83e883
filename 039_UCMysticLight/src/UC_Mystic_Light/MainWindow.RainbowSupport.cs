/*
 * Sets whether selection 4 of the main color palette, and of the JargbV2 palette when
 * MainData.bSupportJargbV2 is set, can be picked for the current part and style. When
 * bRainbowSelect is true, two switches run in order: one on the part's first chipset, then one on
 * a device key looked up from DataCenter.List_FileUI_Define. The device switch runs second, so
 * when it matches it overwrites whatever the chipset switch chose for ColorPalette. When
 * bRainbowSelect is false, selection 4 is disabled on both palettes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Reads the part at CurrentPartIndex in MainData.List_PartItem and its style at
        /// CurrentStyleIndex, so both indexes must be in range before calling. Only Chipest[0] is
        /// examined, even if a part lists several chipsets.
        /// </summary>
        public void CheckSupportRainbowSelect()
        {
            // Every branch under this check sets selection 4 case by case; the else branch below
            // forces it off on both palettes.
            if (bRainbowSelect == true)
            {
                // Chipsets with no case here, and the empty cases at the end, leave ColorPalette
                // unchanged at this stage; the device switch below may still set it.
                switch (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0])
                {
                    // The NUC126 family shares one rule set and is the only branch that also
                    // updates the JargbV2 palette.
                    case EnumChipest.NUC126_1:
                    case EnumChipest.NUC126_7B10:
                    case EnumChipest.NUC126_Z490:
                    case EnumChipest.NUC126_B915:
                    case EnumChipest.NUC126_B931:
                    case EnumChipest.NUC126_7D26:
                    case EnumChipest.NUC126_MB800:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            // The music styles enable selection 4 on every listed NUC126 chipset,
                            // with no platform check.
                            case EnumStyle.MusicJAZZ:
                            case EnumStyle.MusicMovie:
                            case EnumStyle.MusicMusic:
                            case EnumStyle.MusicRecreation:
                                // Selection index 4 is passed as a literal in every call in this
                                // method.
                                this.ColorPalette.SetSelectionEnable(4, true);
                                // JargbV2_ColorPalette is updated only when bSupportJargbV2 is
                                // set, so it keeps its previous state on other systems.
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    this.JargbV2_ColorPalette.SetSelectionEnable(4, true);
                                }
                                break;
                            case EnumStyle.Flashing:
                            case EnumStyle.Meteor:
                                // Flashing and Meteor depend on the platform: CheckIsI600,
                                // CheckIsI700, or a DataCenter.PlatformInfo.MKT string containing
                                // "X670" or "B650". Example: a NUC126_7B10 part with Meteor on a
                                // platform whose MKT contains "B650" gets selection 4 enabled; on
                                // a platform matching none of the four checks it is disabled.
                                if (CheckIsI600() || CheckIsI700() || DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
                                {
                                    // Even on a matching platform, a NUC126_B931 part whose
                                    // MainDevice contains one of the listed board names has
                                    // selection 4 disabled on ColorPalette. The match uses
                                    // Contains, so a longer MainDevice that includes one of these
                                    // names also counts.
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_B931
                                        && (
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z490 Aegis Ti5") ||
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z590 Aegis Ti5") ||
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z690 Aegis Ti5") ||
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z790 Aegis Ti5") ||
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z790 Trident X2") ||
                                            MainData.List_PartItem[this.CurrentPartIndex].MainDevice.Contains("MEG Z790 Trident X2 14")
                                            )
                                    )
                                    {
                                        // This exclusion covers only ColorPalette; the JargbV2
                                        // block below checks the platform without any board-name
                                        // test.
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                    }
                                    else
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                    }
                                }
                                else
                                {
                                    // Off the listed platforms, Flashing and Meteor never enable
                                    // selection 4 on ColorPalette, whatever the chipset.
                                    this.ColorPalette.SetSelectionEnable(4, false);
                                }

                                // The JargbV2 palette uses the same platform test as above but is
                                // decided separately from ColorPalette.
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    if (CheckIsI600() || CheckIsI700() || DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
                                    {
                                        this.JargbV2_ColorPalette.SetSelectionEnable(4, true);
                                    }
                                    else
                                    {
                                        this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                                    }

                                    // This runs after the platform test, so a NUC126_MB800 part
                                    // always gets JargbV2 selection 4 enabled for Flashing and
                                    // Meteor, even on a platform that failed the check.
                                    if (MainData.List_PartItem[this.CurrentPartIndex].Chipest[0] == EnumChipest.NUC126_MB800)
                                    {
                                        this.JargbV2_ColorPalette.SetSelectionEnable(4, true);
                                    }         
                                }

                                break;
                            // Any other style on a NUC126 chipset disables selection 4 on
                            // ColorPalette and, when supported, on JargbV2.
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                if (MainData.bSupportJargbV2.Equals(true))
                                {
                                    this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                                }
                                break;
                        }
                        break;
                    case EnumChipest.ENE2:
                        // A part whose ShowName contains "Front" has selection 4 disabled,
                        // whatever its style.
                        if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.IndexOf("Front") > -1)
                        {                            

                            this.ColorPalette.SetSelectionEnable(4, false);
                            // This break ends the chipset switch, so the style switch below is
                            // skipped; control still goes on to the device lookup.
                            break;
                        }

                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {                           
                            // For other ENE2 parts, only these three styles enable selection 4.
                            case EnumStyle.IMR_DIMMER_LED_1:
                            case EnumStyle.IMR_DIMMER_LED_2:
                            case EnumStyle.MusicJAZZ:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // ITE1 and ITE2 share one list of styles that enable selection 4; every other
                    // style disables it.
                    case EnumChipest.ITE1:
                    case EnumChipest.ITE2:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Hedge:
                            case EnumStyle.Pulse:
                            case EnumStyle.Wave:
                            case EnumStyle.Overlap:
                            case EnumStyle.Lightspeed:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // ITE3 enables selection 4 for its own five styles. Meteor, Marquee and Stack
                    // also appear in the ITE4/ITE6 and ITE5/ITE7/ITE8 lists.
                    case EnumChipest.ITE3:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Marquee:
                            case EnumStyle.Stack:
                            case EnumStyle.Meteor:
                            case EnumStyle.Jumping:
                            case EnumStyle.Pendulum:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // ITE4 and ITE6 share a list; Dance, Crossing and the others enable selection
                    // 4, and every other style disables it.
                    case EnumChipest.ITE4:
                    case EnumChipest.ITE6:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Marquee:
                            case EnumStyle.Stack:
                            case EnumStyle.Meteor:
                            case EnumStyle.Dance:
                            case EnumStyle.Rhythm:
                            case EnumStyle.Whirling:
                            case EnumStyle.Twisting:
                            case EnumStyle.Crossing:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // ITE5, ITE7 and ITE8 share the longest style list in this switch, including
                    // JCORSAIR_ColorWave.
                    case EnumChipest.ITE5:
                    case EnumChipest.ITE7:
                    case EnumChipest.ITE8:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Marquee:
                            case EnumStyle.Stack:
                            case EnumStyle.Meteor:
                            case EnumStyle.Laminating:
                            case EnumStyle.Rhythm:
                            case EnumStyle.Flowing:
                            case EnumStyle.Whirling:
                            case EnumStyle.Twisting:
                            case EnumStyle.RainDrop:
                            case EnumStyle.JCORSAIR_ColorWave:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // ITE9 reverses the usual pattern. It lists the styles that disable selection
                    // 4, and its default case enables it.
                    case EnumChipest.ITE9:
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Off:
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Breathing:
                            case EnumStyle.Flashing:
                            case EnumStyle.Doubleflashing:
                            case EnumStyle.Lightning:
                            case EnumStyle.Patrolling:
                            case EnumStyle.Streaming:
                            case EnumStyle.FadeIn:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                            // The Default style depends on the device: MainDevice is swapped for
                            // the first field of the first matching List_FileUI_Define entry, and
                            // then compared against four fixed identifiers.
                            case EnumStyle.Default:
                                string device = MainData.List_PartItem[this.CurrentPartIndex].MainDevice;
                                foreach (string info in DataCenter.List_FileUI_Define)
                                {
                                    // Each entry is split on commas; field 1 is compared with the
                                    // device and field 0 replaces it. An entry without a comma
                                    // would make the [1] index throw.
                                    string[] devices2 = info.Split(',');
                                    if (devices2[1] == device)
                                    {
                                        device = devices2[0];
                                        break;
                                    }
                                }

                                // If no entry matched, the raw MainDevice string is compared here.
                                // Only an exact match with one of the four strings disables
                                // selection 4.
                                if (device == "10DE268451041462" || device == "10DE288251641462" || device == "10DE288251651462" || device == "10DE2783E1341462")
                                {
                                    this.ColorPalette.SetSelectionEnable(4, false);
                                    // These breaks leave only the inner style switch; the outer
                                    // case still reaches its own break below.
                                    break;
                                }
                                else
                                {
                                    this.ColorPalette.SetSelectionEnable(4, true);
                                    break;
                                }
                            // Any ITE9 style not named above, including ones added to EnumStyle
                            // later, enables selection 4.
                            default:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                        }
                        break;
                    // These chipsets set nothing here, so ColorPalette keeps its earlier state
                    // unless a device case below matches.
                    case EnumChipest.F7550:
                        break;
                    case EnumChipest.SIO6685:
                    case EnumChipest.SIO6685_10:
                        break;
                    case EnumChipest.SIO6687:
                        break;
                    case EnumChipest.SIO5567D:
                        break;
                    case EnumChipest.NUC126_B926:
                        break;
                    case EnumChipest.NUC126_B929:
                        break;
                }

                // Finds the key for the device switch the same way as the ITE9 Default case: the
                // first entry whose field 1 equals MainDevice gives its field 0. If no entry
                // matches, MainDevice is used unchanged, and each entry still needs at least two
                // comma-separated fields.
                string CheckDLLMainDevice = MainData.List_PartItem[this.CurrentPartIndex].MainDevice;
                foreach (string info in DataCenter.List_FileUI_Define)
                {
                    string[] devices = info.Split(',');

                    if (devices[1] == CheckDLLMainDevice)
                    {
                        CheckDLLMainDevice = devices[0];
                        break;
                    }
                }

                // This switch runs for every part, whatever the chipset branch did, and when a
                // case matches it overwrites ColorPalette's selection 4. It has no default case,
                // so an unmatched key keeps the chipset result. JargbV2_ColorPalette is never
                // changed here.
                switch (CheckDLLMainDevice)
                {
                    // For these six keys, the styles listed disable selection 4 and every other
                    // style enables it.
                    case "VID_0DB0&PID_0B5A":
                    case "VID_0DB0&PID_0B5B":
                    case "VID_0DB0&PID_0B5C":
                    case "VID_0DB0&PID_0B5D":
                    case "VID_0DB0&PID_0B7A":
                    case "VID_0DB0&PID_CBB6":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Off:
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Whirlpool:
                            case EnumStyle.Customize:
                            case EnumStyle.Overlap:
                            case EnumStyle.ColorCycle:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                        }
                        break;
                    // Same rule as the previous group, with Reactive also in the disabled list.
                    case "VID_0DB0&PID_0B41":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Off:
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Reactive:
                            case EnumStyle.Whirlpool:
                            case EnumStyle.Customize:
                            case EnumStyle.Overlap:
                            case EnumStyle.ColorCycle:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                        }
                        break;
                    case "VID_0DB0&PID_0B4A":
                    case "VID_0DB0&PID_3C16":
                        // For these two keys both branches pass false, so selection 4 ends up
                        // disabled whatever the style.
                        if (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex] == EnumStyle.RainbowWave)
                            this.ColorPalette.SetSelectionEnable(4, false);
                        else
                            this.ColorPalette.SetSelectionEnable(4, false);
                        break;
                    // Only Legend, Hedge, Jump and Ripple enable selection 4 for this key.
                    case "VID_0DB0&PID_0D30":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Legend:
                            case EnumStyle.Hedge:
                            case EnumStyle.Jump:
                            case EnumStyle.Ripple:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // For these keys, Radar and Reactive enable selection 4; every other style
                    // disables it.
                    case "VID_0DB0&PID_BB4B":
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_0D5C":
                    case "VID_0DB0&PID_87CF":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Radar:
                            case EnumStyle.Reactive:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                // Both branches also hide RainbowColor on Customize_ColorPalette,
                                // so it stays hidden for these devices whatever the style.
                                this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                break;
                        }
                        break;
                    // For this group, including the one key with a different VID prefix, only
                    // MusicJAZZ and MusicMovie enable selection 4.
                    case "VID_0DB0&PID_CA00":
                    case "VID_0DB0&PID_B130":
                    case "VID_0DB0&PID_B13X":
                    case "VID_0DB0&PID_EAC8":
                    case "VID_1462&PID_905D":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.MusicJAZZ:
                            case EnumStyle.MusicMovie:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // These two keys are plain device names rather than VID/PID strings, because
                    // the key is whatever the List_FileUI_Define lookup returned. ColorSwitch and
                    // MusicMovie enable selection 4.
                    case "DRAM PELRAVEL":
                    case "SONIX DRAM RGB":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.ColorSwitch:
                            case EnumStyle.MusicMovie:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // Matching is exact and case-sensitive, so a key must equal one of these names
                    // character for character. The seven styles listed enable selection 4.
                    case "Kingston Fury Beast SE DDR4 RGB":
                    case "Kingston Fury Beast DDR5 RGB":
                    case "Kingston Fury Renegade DDR5 RGB TBD":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.Breathing:
                            case EnumStyle.RainDrop:
                            case EnumStyle.Wind:
                            case EnumStyle.Voltage:
                            case EnumStyle.Slide:
                            case EnumStyle.Firework:
                            case EnumStyle.Lightspeed:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // GUID-form keys follow the same rule: the six listed styles enable selection
                    // 4 and all others disable it.
                    case "2FDB11F0-F1B9-47FE-A96F-1620D200F834":
                    case "08AB2783-9741-4F2E-88A0-7250094B84F0":
                        switch (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex])
                        {
                            case EnumStyle.NoAnimation:
                            case EnumStyle.Breathing:
                            case EnumStyle.Flashing:
                            case EnumStyle.Marquee:
                            case EnumStyle.Meteor:
                            case EnumStyle.Twinkling:
                                this.ColorPalette.SetSelectionEnable(4, true);
                                break;
                            default:
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                        }
                        break;
                    // For this key only Marquee enables selection 4.
                    case "VID_0BDA&PID_9201":
                        if (MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex] == EnumStyle.Marquee)
                            this.ColorPalette.SetSelectionEnable(4, true);
                        else
                            this.ColorPalette.SetSelectionEnable(4, false);
                        break;
                }
            }
            else
            {
                // With bRainbowSelect false, selection 4 is turned off on ColorPalette and, when
                // JargbV2 is supported, on its palette too, without looking at chipset, device or
                // style.
                this.ColorPalette.SetSelectionEnable(4, false);
                if (MainData.bSupportJargbV2.Equals(true))
                {
                    this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                }
            }
        }
    }
}

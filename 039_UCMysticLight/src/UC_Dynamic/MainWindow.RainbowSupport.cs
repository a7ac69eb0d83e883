/*
 * Decides whether selection 4 of the color palette is enabled for the currently selected lighting
 * part and effect style. When bRainbowSelect is false, it disables that selection and stops.
 * Otherwise it reads the part's first chipset entry and its chosen style from
 * MainData.List_PartItem and sets the selection per chipset. It then maps the part's MainDevice
 * string through DataCenter.List_FileUI_Define and checks the result against a list of device
 * strings; a match sets the selection again and replaces the chipset decision.
 * JargbV2_ColorPalette is updated alongside ColorPalette only on some paths, and only when
 * MainData.bSupportJargbV2 is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using CommonAPI;
using CommonAPI.Service;
using CommonAPI.UIUtils;
using CommonAPI.UIUtils.MysticLight.EraserManager;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its effect is the enabled state of selection 4
        /// on ColorPalette, on JargbV2_ColorPalette on some paths, and the visibility of
        /// Customize_ColorPalette.RainbowColor for three device strings. CurrentPartIndex and
        /// CurrentStyleIndex must be valid indexes into MainData.List_PartItem and that part's
        /// Style list before it is called, because every path past the gate indexes them directly.
        /// </summary>
        public void CheckSupportRainbowSelect()
        {
            // When the flag is false, the else branch at the end disables selection 4 and skips
            // both lookups. Neither the chipset nor the device mapping is consulted in that case.
            if (this.bRainbowSelect)
            {
                // Only the first entry of the part's Chipest list is examined. Any later entries
                // have no effect here. An empty list throws rather than falling through to the
                // default case.
                EnumChipest enumChipest = MainData.List_PartItem[this.CurrentPartIndex].Chipest[0];
                // Chipsets that no case names fall to the empty default and leave selection 4 as
                // it was. The device-string switch further down can still set it.
                switch (enumChipest)
                {
                    case EnumChipest.NUC126_1:
                    case EnumChipest.NUC126_7B10:
                    case EnumChipest.NUC126_Z490:
                    case EnumChipest.NUC126_B915:
                    case EnumChipest.NUC126_B931:
                    case EnumChipest.NUC126_7D26:
                        {
                            // The style is read per case rather than once above the switch. As a
                            // result, the ENE2 "Front" check and the empty cases never index
                            // Style.
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                // For these four styles, both palettes are enabled.
                                // JargbV2_ColorPalette is touched only when
                                // MainData.bSupportJargbV2 is true, so without that flag its state
                                // stays as it was.
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                case EnumStyle.MusicMusic:
                                case EnumStyle.MusicRecreation:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        if (MainData.bSupportJargbV2.Equals(true))
                                            this.JargbV2_ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                // For Flashing and Meteor, the platform decides. The selection is
                                // enabled if CheckIsI600 or CheckIsI700 returns true, or if
                                // PlatformInfo.MKT contains "X670" or "B650" anywhere in it. For
                                // example, an MKT string with "B650" in the middle gives IndexOf
                                // of at least 0, which is greater than -1, so the selection is
                                // enabled.
                                case EnumStyle.Flashing:
                                case EnumStyle.Meteor:
                                    {
                                        if (this.CheckIsI600() || this.CheckIsI700() || CommonAPI.DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || CommonAPI.DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
                                        {
                                            this.ColorPalette.SetSelectionEnable(4, true);
                                        }
                                        else
                                        {
                                            this.ColorPalette.SetSelectionEnable(4, false);
                                        }
                                        // This repeats the same four-part test for the JargbV2
                                        // palette, so both palettes agree for Flashing and Meteor.
                                        // Any change to the platform list has to be made in both
                                        // conditions to keep them matching.
                                        if (MainData.bSupportJargbV2.Equals(true))
                                        {
                                            if (this.CheckIsI600() || this.CheckIsI700() || CommonAPI.DataCenter.PlatformInfo.MKT.IndexOf("X670") > -1 || CommonAPI.DataCenter.PlatformInfo.MKT.IndexOf("B650") > -1)
                                            {
                                                this.JargbV2_ColorPalette.SetSelectionEnable(4, true);
                                            }
                                            else
                                            {
                                                this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                                            }
                                        }
                                        break;
                                    }

                                // Any other style on these chipsets disables selection 4 on
                                // ColorPalette. It also disables it on JargbV2_ColorPalette when
                                // that flag is set.
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        if (MainData.bSupportJargbV2.Equals(true))
                                            this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                            // This break ends only the chipset case. Control then goes on to the
                            // MainDevice mapping below, which may override the result.
                            break;
                        }

                    // ENE2 parts set only ColorPalette. The JargbV2 palette keeps whatever state
                    // an earlier call left on it.
                    case EnumChipest.ENE2:
                        {
                            // A ShowName that contains "Front" anywhere disables the selection
                            // whatever the style. The break leaves the chipset switch, not the
                            // method, so the device-string check still runs afterwards.
                            if (MainData.List_PartItem[this.CurrentPartIndex].ShowName.IndexOf("Front") > -1)
                            {
                                this.ColorPalette.SetSelectionEnable(4, false);
                                break;
                            }
                            // For ENE2 parts without "Front" in their name, only four styles
                            // enable the selection and every other style disables it.
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Reactive:
                                case EnumStyle.Microchip:
                                case EnumStyle.MusicJAZZ:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                            break;
                        }

                    // ITE1 and ITE2 use the same list as ENE2 with Breathing added. Here too only
                    // ColorPalette is changed.
                    case EnumChipest.ITE1:
                    case EnumChipest.ITE2:
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Reactive:
                                case EnumStyle.Microchip:
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.Breathing:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                            break;
                        }
                    // For ITE3, the enabled set is the five listed movement styles, and every
                    // other style disables the selection.
                    case EnumChipest.ITE3:
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Meteor:
                                case EnumStyle.Marquee:
                                case EnumStyle.Stack:
                                case EnumStyle.Jumping:
                                case EnumStyle.Pendulum:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        // The break sits after the case block instead of inside it. It still ends
                        // the ITE3 case before the ITE4 label.
                        break;
                    // ITE4 and ITE6 share one list of eight styles that enable the selection. Any
                    // style outside that list disables it.
                    case EnumChipest.ITE4:
                    case EnumChipest.ITE6:
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Dance:
                                case EnumStyle.Rhythm:
                                case EnumStyle.Whirling:
                                case EnumStyle.Twisting:
                                case EnumStyle.Crossing:
                                case EnumStyle.Marquee:
                                case EnumStyle.Stack:
                                case EnumStyle.Meteor:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                            break;
                        }
                    // ITE5, ITE7 and ITE8 share a ten-style enable list that includes
                    // JCORSAIR_ColorWave. Every style outside it disables the selection.
                    case EnumChipest.ITE5:
                    case EnumChipest.ITE7:
                    case EnumChipest.ITE8:
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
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
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // ITE9 reverses the pattern. The listed styles disable the selection, and any
                    // style not listed, apart from Default, enables it.
                    case EnumChipest.ITE9:
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                // These nine styles, including Off, fall through to the same
                                // disable statement.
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
                                // For the Default style, the mapped device identifier decides.
                                // This case runs the same List_FileUI_Define lookup as the method
                                // does later, on a local copy.
                                case EnumStyle.Default:
                                    String deviceSwid = MainData.List_PartItem[this.CurrentPartIndex].MainDevice;
                                    // The first entry whose second comma-separated field equals
                                    // MainDevice replaces the value with its first field. If no
                                    // entry matches, the original MainDevice string is used.
                                    foreach (var data in DataCenter.List_FileUI_Define)
                                    {
                                        var t = data.Split(',');
                                        if (t[1] == deviceSwid)
                                        {
                                            deviceSwid = t[0];
                                            break;
                                        }
                                    }
                                    // Only an exact, case-sensitive match with this one identifier
                                    // disables the selection. Every other mapped or unmapped
                                    // identifier enables it.
                                    if (deviceSwid == "10DE268451041462")
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                    }
                                    else
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                    }
                                    break;
                                // Styles that ITE9 does not list all enable the selection.
                                default:
                                    this.ColorPalette.SetSelectionEnable(4, true);
                                    break;
                            }

                            break;
                        }
                    // These chipsets make no change here. Selection 4 keeps its previous state
                    // unless the device-string switch below sets it.
                    case EnumChipest.F7550:
                    case EnumChipest.SIO6685:
                    case EnumChipest.SIO6685_10:
                    case EnumChipest.SIO6687:
                    case EnumChipest.SIO5567D:
                    case EnumChipest.NUC126_B926:
                    case EnumChipest.NUC126_B929:
                        break;
                    default:
                        break;
                }

                // The part's MainDevice string is translated before the second switch, so the case
                // labels below are compared against the mapped name rather than the raw value.
                string swid = MainData.List_PartItem[this.CurrentPartIndex].MainDevice;
                // Each entry is split on commas. When field 1 equals swid, field 0 becomes the new
                // swid and the loop stops, so the first matching entry wins. For example, with
                // entries "A,B" then "C,B" and MainDevice "B", swid becomes "A". Every entry must
                // contain at least one comma, otherwise t[1] throws.
                foreach (var data in DataCenter.List_FileUI_Define)
                {
                    var t = data.Split(',');
                    if (t[1] == swid)
                    {
                        swid = t[0];
                        break;
                    }
                }

                // This switch runs after the chipset switch, so a matching string overrides
                // whatever the chipset case set. A string that matches no case leaves the chipset
                // decision in place.
                switch (swid)
                {
                    // Only the two music styles enable the selection for this identifier. Every
                    // other style disables it.
                    case "VID_1462&PID_905D":
                        {

                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This case is keyed by a module name string rather than an identifier of the
                    // VID/PID form. The mapped name has to equal this text exactly, including
                    // spaces and case. Eight styles enable the selection.
                    case "Kingston Fury Renegade DDR5 RGB":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Breathing:
                                case EnumStyle.RainDrop:
                                case EnumStyle.Wind:
                                case EnumStyle.Voltage:
                                case EnumStyle.Slide:
                                case EnumStyle.Firework:
                                case EnumStyle.Prism:
                                case EnumStyle.Lightspeed:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // Four color-effect styles and Ripple enable the selection for this
                    // identifier. All other styles disable it.
                    case "VID_0DB0&PID_0D30":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.ColorWave:
                                case EnumStyle.ColorBreath:
                                case EnumStyle.ColorRhythm:
                                case EnumStyle.Ripple:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // Here the listed styles disable the selection and every other style enables
                    // it. This is the reverse of the neighbouring music-style cases.
                    case "VID_0DB0&PID_0B5B":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Off:
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Whirlpool:
                                case EnumStyle.Customize:
                                case EnumStyle.Overlap:
                                case EnumStyle.ColorCycle:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This uses the same disable list and inverted default as the previous
                    // identifier.
                    case "VID_0DB0&PID_0B5C":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Off:
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Whirlpool:
                                case EnumStyle.Customize:
                                case EnumStyle.Overlap:
                                case EnumStyle.ColorCycle:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This uses the same disable list and inverted default as the two cases above.
                    case "VID_0DB0&PID_0B5A":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Off:
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Whirlpool:
                                case EnumStyle.Customize:
                                case EnumStyle.Overlap:
                                case EnumStyle.ColorCycle:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                            }
                        }
                        break;
                    // Only the two music styles enable the selection for this identifier.
                    case "VID_0DB0&PID_B130":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This is the same music-style rule as the case above. All other styles
                    // disable the selection.
                    case "VID_0DB0&PID_CA00":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // For this name string, ColorSwitch and MusicMovie are the only styles that
                    // enable the selection.
                    case "DRAM PELRAVEL":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.ColorSwitch:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }

                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This uses the same eight-style enable list as the other module name strings.
                    // Matching is an exact comparison against the mapped name.
                    case "Kingston Fury Beast SE DDR4 RGB":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Breathing:
                                case EnumStyle.RainDrop:
                                case EnumStyle.Wind:
                                case EnumStyle.Voltage:
                                case EnumStyle.Slide:
                                case EnumStyle.Firework:
                                case EnumStyle.Prism:
                                case EnumStyle.Lightspeed:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This uses the same disable list as the other inverted cases. Styles outside
                    // it enable the selection.
                    case "VID_0DB0&PID_0B7A":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Off:
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Whirlpool:
                                case EnumStyle.Customize:
                                case EnumStyle.Overlap:
                                case EnumStyle.ColorCycle:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                            }
                        }
                        break;
                    // The trailing "X" is compared literally, since a C# string switch has no
                    // wildcards. Only a mapped name spelled exactly this way reaches this case.
                    case "VID_0DB0&PID_B13X":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This uses the same eight-style enable list as the other module name strings
                    // above.
                    case "Kingston Fury Beast DDR5 RGB":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Breathing:
                                case EnumStyle.RainDrop:
                                case EnumStyle.Wind:
                                case EnumStyle.Voltage:
                                case EnumStyle.Slide:
                                case EnumStyle.Firework:
                                case EnumStyle.Prism:
                                case EnumStyle.Lightspeed:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This is the inverted rule, with Reactive added to the disable list. Every
                    // other style enables the selection.
                    case "VID_0DB0&PID_0B41":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Off:
                                case EnumStyle.NoAnimation:
                                case EnumStyle.Reactive:
                                case EnumStyle.Whirlpool:
                                case EnumStyle.Customize:
                                case EnumStyle.Overlap:
                                case EnumStyle.ColorCycle:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                            }
                        }
                        break;
                    // Radar and Reactive enable the selection. Both branches hide
                    // Customize_ColorPalette.RainbowColor, so for this identifier it ends up
                    // hidden whatever the style.
                    case "VID_0DB0&PID_0D51":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Radar:
                                case EnumStyle.Reactive:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                            }
                        }
                        break;
                    // Only the two music styles enable the selection for this identifier.
                    case "VID_0DB0&PID_EAC8":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.MusicJAZZ:
                                case EnumStyle.MusicMovie:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        break;
                                    }
                            }
                        }
                        break;
                    // This is the same rule as the identifier above ending in 0D51. Radar and
                    // Reactive enable the selection, and RainbowColor is hidden in every case.
                    case "VID_0DB0&PID_0D5B":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Radar:
                                case EnumStyle.Reactive:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                            }
                        }
                        break;
                    // This is the same rule again. RainbowColor is hidden on both paths, and only
                    // Radar and Reactive enable selection 4.
                    case "VID_0DB0&PID_0D5C":
                        {
                            EnumStyle enumStyle = MainData.List_PartItem[this.CurrentPartIndex].Style[this.CurrentStyleIndex];
                            switch (enumStyle)
                            {
                                case EnumStyle.Radar:
                                case EnumStyle.Reactive:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, true);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                                default:
                                    {
                                        this.ColorPalette.SetSelectionEnable(4, false);
                                        this.Customize_ColorPalette.RainbowColor.Visibility = Visibility.Hidden;
                                        break;
                                    }
                            }
                        }
                        break;
                }
            }
            else
            {
                // With bRainbowSelect false, selection 4 is disabled on ColorPalette regardless of
                // part or style. It is disabled on JargbV2_ColorPalette as well when
                // MainData.bSupportJargbV2 is true.
                this.ColorPalette.SetSelectionEnable(4, false);
                if (MainData.bSupportJargbV2.Equals(true))
                    this.JargbV2_ColorPalette.SetSelectionEnable(4, false);
            }
        }
    }
}

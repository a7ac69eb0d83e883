/*
 * Applies the lighting settings chosen in this control. It updates the shared part list in
 * MainData, writes many values under the "LED" group through MainData.SetRegKey, sends usage
 * strings through MainData.Send_CollectInfo, and saves device and profile data. When the all-sync
 * switch is on, it only gathers the checked groups and runs the chosen style on them. Otherwise it
 * reports the applied style, writes per-chip color strings, builds the JARGB V2 settings strings
 * when supported, and pushes style, color, brightness and speed into the affected parts; it then
 * writes device-specific values and signals through ML_UI_Apply and SetSubSyncStatus. Checkbox,
 * combo box and slider reads are queued to the control's Dispatcher, and in most places the method
 * polls a shared flag with Thread.Sleep until that work clears it, so running it on the
 * dispatcher's own thread would never let the queued work run.
 */
#define RES

using AMD_App_Center;
using AMD_App_Center.Class;
using AW_Energy_Star.ErP_Function;
using CCL.NET;
using CCL.NET.DTO;
using CCL.NET.DTO.Sensors;
using CCL.NET.DTO.Status;
using CCL.NET.Exceptions;
using CS_CommonAPI.UTIL.COMMON;
using DotNetSpeech;
using Intel.Dal;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Runtime.Serialization.Json;
using System.Speech.Recognition;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Web.Script.Serialization;
using System.Xaml;
using UC_CommonClass;
using UC_Dynamic.Animation_3rd.UC_Panel_4Zone;
using UC_Dynamic.Animation_3rd.UI_Controller;
using UC_Dynamic.Animation_4th.UI_Controller;
using UC_Dynamic.KeyBoards;
using NumberPanel;
using System.Windows.Media.Effects;
using static CCL.NET.CCLNETAPI;
using static UC_Dynamic.KeyBoards.MainData;
using System.Windows.Controls.Primitives;
using GaugeControl;
using Emoji.Wpf;
using MultiColorLighting.Class;
using MultiColorLighting;

#pragma warning disable
namespace UC_Dynamic
{
    //-------------------------------------
    //MainWindow : UserControl
    //-------------------------------------
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Takes no arguments and returns nothing. All input comes from fields of this control and
        /// from MainData, and all output goes to MainData, the key store and the profile saves. The
        /// all-sync branch finishes with its own saves and skips to the common tail. The
        /// single-part branch ends at the MixEffectEnd label, which the mix-effect path also jumps
        /// to. Both branches then lower the two custom-apply flags and queue the sync-channel
        /// update.
        /// </summary>
        private void SynchronizeApplyData()
        {
            // Both custom-apply flags are raised for the whole apply and lowered again near the
            // end. Whichever branch runs, including the all-sync branch and the mix-effect jump,
            // still reaches that reset.
            bGK50_CustApply = true;
            bGK30_CustApply = true;
            // Handshake flag shared with the dispatcher lambdas. The worker sets it to true,
            // queues a lambda that sets it back to false as its last step, then sleeps in a loop
            // until it sees false. It is reused for several handshakes, so each one must set it to
            // true before queuing, otherwise the lambda could clear it first and the wait would
            // never end.
            bool reading = false;

            // Queued without waiting, so the saved color blocks may be written after later writes
            // in this method. The string is eight r,g,b triples with every value followed by a
            // comma, trailing comma included. Blocks (255,0,0) and (0,0,255) start it as
            // "255,0,0,0,0,255,". Array_ColorBlock needs at least eight rows of three values each.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string ColorBlockS = "";
                for (int i = 0; i < 8; i++)
                {
                    ColorBlockS += Array_ColorBlock[i][0].ToString() + "," + Array_ColorBlock[i][1].ToString() + "," + Array_ColorBlock[i][2].ToString() + ",";
                }
                MainData.SetRegKey("LED", "Save_ColorBlock", ColorBlockS, RegistryValueKind.String);
            }));

            // All-sync path: the selected style is applied to every checked group at once, and
            // none of the per-part steps of the other branch run.
            if (bAllSyncSwitchChecked)
            {
                // The report is "AllSyncApply_" plus the style name at CurrentStyleIndex. If that
                // index is outside listAllSyncStyles, the exception is swallowed and plain
                // "AllSyncApply" is sent instead.
                string sendstring = "AllSyncApply";

                try
                {
                    sendstring += "_" + listAllSyncStyles[CurrentStyleIndex];
                }
                catch { }

                MainData.Send_CollectInfo(sendstring);

                // List_SwitchIndex collects every part index covered by a checked group, while
                // strTemp collects only each group's first index. Both keep a trailing comma until
                // they are trimmed below.
                List_SwitchIndex = "";
                string strTemp = "";
                reading = true;

                // Runs on the dispatcher because it reads the SyncCheck boxes. A checked group
                // with iStartIndex 3 and iCount 2 adds "3,4," to List_SwitchIndex, turns LEDEffect
                // off for parts 3 and 4, and adds "3," to strTemp. Null slots and unchecked groups
                // add nothing.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if (StackButtonArray[i] != null)
                        {
                            if (StackButtonArray[i].SyncCheck.IsChecked == true)
                            {
                                int st = StackButtonArray[i].iStartIndex;
                                for (int j = 0; j < StackButtonArray[i].iCount; j++)
                                {
                                    List_SwitchIndex += st.ToString() + ",";
                                    // Effects are switched off for every part of a checked group
                                    // before RunStyles drives the group as a whole.
                                    MainData.List_PartItem[st].LEDEffect = false;
                                    st++;
                                }
                                strTemp += StackButtonArray[i].iStartIndex.ToString() + ",";
                            }
                        }
                    }
                    // The extra device button has no part range. When it is visible and checked,
                    // it is marked by List_PartItem.Count, one past the last real part index, and
                    // RunStyles receives that value among the start indexes.
                    if (Style_Button_ABLdevice.Visibility == Visibility.Visible)
                    {
                        if (Style_Button_ABLdevice.SyncCheck.IsChecked == true)
                            strTemp += MainData.List_PartItem.Count.ToString() + ",";
                    }
                    reading = false;
                }));
                // Blocks this thread until the lambda above has run, so both strings are complete
                // before they are read.
                while (reading == true)
                {
                    System.Threading.Thread.Sleep(5);
                }

                // Any non-empty list is at least one digit plus a comma, so a length above 1 means
                // at least one part was collected. The trailing comma is cut ("3,4," becomes
                // "3,4") before the list is stored and SaveData(true) is called.
                if (List_SwitchIndex.Length > 1)
                {
                    List_SwitchIndex = List_SwitchIndex.Substring(0, List_SwitchIndex.Length - 1);
                    MainData.SetRegKey("LED", "ML_UI_Switch", List_SwitchIndex, RegistryValueKind.String);
                    MainData.SaveData(true);
                }
                // The style runs only when some group was checked. After sleeping AllDelayTime,
                // the palette color is copied into the CurrentAllSync fields, which are stored
                // below. RunStyles then gets the trimmed start indexes, so "3,7," becomes "3,7".
                if (strTemp.Length > 1)
                {
                    System.Threading.Thread.Sleep(AllDelayTime);
                    CurrentAllSyncR = ColorPalette.GetCurrentRGB[0];
                    CurrentAllSyncG = ColorPalette.GetCurrentRGB[1];
                    CurrentAllSyncB = ColorPalette.GetCurrentRGB[2];
                    strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    RunStyles(strTemp, CurrentStyleIndex, ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]);
                }

                // ML_UI_Switch is emptied once the styles have been started, and the all-sync
                // style index and color are stored. CurrentPartPage becomes "ALL", while the
                // single-part branch stores the part tag instead. The stored style index is
                // CurrentAllSyncStyleIndex, which this method does not assign.
                MainData.SetRegKey("LED", "ML_UI_Switch", "", RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncR", CurrentAllSyncR.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncG", CurrentAllSyncG.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncB", CurrentAllSyncB.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentPartPage", "ALL", RegistryValueKind.String);
                // Device and profile data are saved here. Control then skips the whole single-part
                // branch, including StartAllSyncThread, and goes straight to the shared tail.
                SaveProfile_Device();
                profileFunction.SaveProfile(CurrentProfileIndex);
            }
            else
            {
                // Single-part path, which also covers several parts applied together through the
                // select-all switch.
                string sendstring = "Unknow";
                string MultiColorsString;
                EnumStyle tmpStyle;

                // The tag is split on '|', and its first segment loses its first 13 characters,
                // the length of the "Style_Button_" prefix tested below, so "Style_Button_MB"
                // yields "MB". The first segment must be at least 13 characters long, since this
                // substring is not inside the try.
                if (!string.IsNullOrEmpty(CurrentPartTag))
                {
                    String[] s = CurrentPartTag.Split('|');
                    sendstring = s[0].Substring(13);
                    // Everything in this try only builds usage reports. Any exception, such as a
                    // part, profile or style index out of range, is swallowed so the apply itself
                    // continues.
                    try
                    {
                        string ShowName_Temp = MainData.List_PartItem[CurrentPartIndex].ShowName;
                        string VID_PID_Temp = MainData.List_PartItem[CurrentPartIndex].MainDevice;

                        // Two per-key device IDs get their own reports; every other device reports
                        // the text of its selected style.
                        switch (VID_PID_Temp)
                        {
                            case "VID_1462&PID_1565":
                                // dev_idx is the first part whose MainDevice equals the current
                                // part's, and it is used as the position in the per-key profile's
                                // DeviceData. Profiles are read as CurrentProfileIndex - 1, so
                                // CurrentProfileIndex counts from 1; a value of 0 lands in the
                                // catch and nothing is sent.
                                int dev_idx = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[CurrentPartIndex].MainDevice);
                                int select_idx = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[dev_idx].StyleSelectIndex;
                                tmpStyle = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[dev_idx].StyleData[select_idx].Style;

                                // Report shape: "Apply_" plus the tag suffix, "_", ShowName, "_"
                                // and the style name.
                                sendstring += "_" + ShowName_Temp + "_" + tmpStyle.ToString();
                                MainData.Send_CollectInfo("Apply_" + sendstring);

                                // For a customized layout, one extra report is sent per distinct
                                // key style in use, at most seven. They always go in the fixed
                                // order Off, Steady, Breath, ColorCycle, Wave, Disco, Reactive,
                                // whatever the key order. Keys Steady, Wave, Steady give two
                                // reports, Steady then Wave. Styles outside these seven are
                                // ignored.
                                if (tmpStyle == EnumStyle.Customize)
                                {
                                    bool tmpOFF = false;
                                    bool tmpSteady = false;
                                    bool tmpBreath = false;
                                    bool tmpCC = false;
                                    bool tmpWave = false;
                                    bool tmpDisco = false;
                                    bool tmpReact = false;
                                    List<Class_PerKey.PerKey_KeySetting> List_PerKey_KeySetting_Temp = Class_PerKey.List_Profile_PerKey.ProfileData[CurrentProfileIndex - 1].DeviceData[dev_idx].StyleData[select_idx].PerKey_Cust_Item.List_PerKey_KeySetting;
                                    for (int ii = 0; ii < List_PerKey_KeySetting_Temp.Count; ii++)
                                    {
                                        Class_PerKey.Enum_ComboBox_LED_Style_V6 tmpFunc_temp = List_PerKey_KeySetting_Temp[ii].LEDStyle;
                                        switch (tmpFunc_temp)
                                        {
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Off:
                                                tmpOFF = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady:
                                                tmpSteady = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath:
                                                tmpBreath = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle:
                                                tmpCC = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave:
                                                tmpWave = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco:
                                                tmpDisco = true;
                                                break;
                                            case Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive:
                                                tmpReact = true;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    if (tmpOFF)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Off.ToString());
                                    if (tmpSteady)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady.ToString());
                                    if (tmpBreath)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath.ToString());
                                    if (tmpCC)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle.ToString());
                                    if (tmpWave)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave.ToString());
                                    if (tmpDisco)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco.ToString());
                                    if (tmpReact)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive.ToString());
                                }
                                break;

                            case "VID_1462&PID_1601":
                                // Finds the enum member whose byte value equals the selected radio
                                // index and sends one report with its name. If no member matches,
                                // nothing is sent for this device.
                                foreach (Enum_RadioButton_LED_Style item in Enum.GetValues(typeof(Enum_RadioButton_LED_Style)))
                                {
                                    if ((byte)item == Panel_4Zone.PerKey_RadioButton_LED_Style_SelectedIndex)
                                    {
                                        sendstring += "_" + ShowName_Temp + "_" + item.ToString();
                                        MainData.Send_CollectInfo("Apply_" + sendstring);
                                        break;
                                    }
                                }
                                // Index 4 adds per-zone reports. Each zone's StyleSelectedIndex of
                                // 0 to 3 marks Off, Steady, Breath or ColorCycle, other values are
                                // ignored, and each marked style is reported once in that order.
                                // Zones set to 1, 1, 3 give Steady, then ColorCycle.
                                if (Panel_4Zone.PerKey_RadioButton_LED_Style_SelectedIndex == 4)
                                {
                                    bool bOff = false;
                                    bool bSteady = false;
                                    bool bBreath = false;
                                    bool bCC = false;
                                    for (int ii = 0; ii < Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1].Count; ii++)
                                    {
                                        int zoneStyleIndex = Class_4Zone.List_Profile_4Zone[CurrentProfileIndex - 1][ii].StyleSelectedIndex;
                                        switch (zoneStyleIndex)
                                        {
                                            case 0:
                                                bOff = true;
                                                break;
                                            case 1:
                                                bSteady = true;
                                                break;
                                            case 2:
                                                bBreath = true;
                                                break;
                                            case 3:
                                                bCC = true;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    if (bOff)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Off.ToString());
                                    if (bSteady)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Steady.ToString());
                                    if (bBreath)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_4Zone.Enum_ComboBox_LED_Style.Breath.ToString());
                                    if (bCC)
                                        MainData.Send_CollectInfo("Apply_" + sendstring + "_" + Class_4Zone.Enum_ComboBox_LED_Style.ColorCycle.ToString());
                                }
                                break;

                            default:
                                // Other devices report the StyleText entry at their
                                // StyleSelectIndex. An index past the end of StyleText throws into
                                // the catch, and nothing is sent.
                                int iTemp = MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex;
                                string StyleString = MainData.List_PartItem[CurrentPartIndex].StyleText[iTemp];
                                sendstring += "_" + ShowName_Temp + "_" + StyleString;
                                MainData.Send_CollectInfo("Apply_" + sendstring);
                                break;
                        }
                    }
                    catch { }

                    try
                    {
                        // Only when bSupportJargbV2 is set and the first tag segment is exactly
                        // "Style_Button_MB". MB_DeviceSelectAll then records the select-all switch
                        // as "TRUE" or "FALSE".
                        if ((MainData.bSupportJargbV2) && (s[0].Equals("Style_Button_MB")))
                        {
                            if (bSelectAllSwitchChecked.Equals(true))
                            {
                                MainData.SetRegKey("LED", "MB_DeviceSelectAll", "TRUE", RegistryValueKind.String);
                            }
                            else
                            {
                                MainData.SetRegKey("LED", "MB_DeviceSelectAll", "FALSE", RegistryValueKind.String);
                            }
                        }
                    }
                    catch { }
                }

                // Stores the full tag, not the trimmed suffix used in the reports.
                MainData.SetRegKey("LED", "CurrentPartPage", CurrentPartTag, RegistryValueKind.String);

                // bApplyClick is raised only for the listed device IDs and is never lowered in
                // this switch, so other devices keep its previous value. The background task at
                // the end lowers it once ML_UI_Apply reads back "False".
                string VID_PID = MainData.List_PartItem[CurrentPartIndex].MainDevice;
                EnumChipest eChipest;
                List<int> ExtList;
                switch (VID_PID)
                {
                    case "VID_0DB0&PID_0D11":
                    case "VID_0DB0&PID_0D30":
                    case "VID_0DB0&PID_0D31":
                    case "VID_0DB0&PID_0D3B":
                    case "VID_0DB0&PID_0D41":
                    case "VID_0DB0&PID_0D51":
                    case "VID_0DB0&PID_0D5B":
                    case "VID_0DB0&PID_0D50":
                    case "VID_0D22&PID_0D60":
                    case "VID_0D22&PID_0D70":
                    case "VID_0D22&PID_0D7A":
                    case "VID_0D22&PID_0D7B":
                    case "VID_0D22&PID_0D7C":
                    case "VID_0DB0&PID_0D20":
                    case "VID_1462&PID_1565":
                    case "VID_1462&PID_1601":
                        bApplyClick = true;
                        break;
                }

                // Same comma-terminated r,g,b layout as the color blocks, but over every row of
                // Array_MultiColorValue. This one string is reused by all the chip-specific keys
                // below.
                MultiColorsString = "";
                for (int i = 0; i < Array_MultiColorValue.Length; i++)
                {
                    MultiColorsString += Array_MultiColorValue[i][0].ToString() + ",";
                    MultiColorsString += Array_MultiColorValue[i][1].ToString() + ",";
                    MultiColorsString += Array_MultiColorValue[i][2].ToString() + ",";
                }

                // The first chip of the first tempList entry chooses the keys, so tempList must
                // hold at least one entry. Chips not listed here write none of these keys.
                eChipest = tempList[0].Chipest[0];
                switch (eChipest)
                {
                    // The plain MultiColorsM key is always written for these chips. A second copy
                    // named after the style, such as "MultiColorsM_FullLedStrength", is written
                    // only for the two full-strength styles, and only if CurrentStyleIndex is
                    // inside part 0's style list; part 0 is read here, not tempList.
                    case EnumChipest.NUC126_7D26:
                    case EnumChipest.NUC126_Z490:
                        MainData.SetRegKey("LED", "MultiColorsM", MultiColorsString, RegistryValueKind.String);

                        if (CurrentStyleIndex < MainData.List_PartItem[0].Style.Count)
                        {
                            tmpStyle = MainData.List_PartItem[0].Style[CurrentStyleIndex];
                            if ((tmpStyle == EnumStyle.FullLedStrength) || (tmpStyle == EnumStyle.FullLedStrengthSingle))
                            {
                                MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex].ToString(), MultiColorsString, RegistryValueKind.String);
                            }
                        }
                        break;
                    // Here the style copy is kept for NoAnimation, Breathing, Flashing and
                    // Doubleflashing. CurrentStyleIndex must be a valid index into part 0's
                    // styles, since it is read with no range check.
                    case EnumChipest.NUC126_B931:
                        MainData.SetRegKey("LED", "MultiColorsM", MultiColorsString, RegistryValueKind.String);

                        tmpStyle = MainData.List_PartItem[0].Style[CurrentStyleIndex];
                        if ((tmpStyle == EnumStyle.NoAnimation) || (tmpStyle == EnumStyle.Breathing) || (tmpStyle == EnumStyle.Flashing) || (tmpStyle == EnumStyle.Doubleflashing))
                        {
                            MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex].ToString(), MultiColorsString, RegistryValueKind.String);
                        }
                        break;
                    // Only BreathingCycle gets the style copy for this chip, with the same index
                    // precondition as the case above.
                    case EnumChipest.NB_1562:
                        MainData.SetRegKey("LED", "MultiColorsM", MultiColorsString, RegistryValueKind.String);

                        tmpStyle = MainData.List_PartItem[0].Style[CurrentStyleIndex];
                        if (tmpStyle == EnumStyle.BreathingCycle)
                        {
                            MainData.SetRegKey("LED", "MultiColorsM_" + MainData.List_PartItem[0].Style[CurrentStyleIndex].ToString(), MultiColorsString, RegistryValueKind.String);
                        }
                        break;
#region "VGA"
                    // The key suffix is the second element of the first entry's ExtendParameter1,
                    // which must be a List<int> of at least two values. An element of 2 gives the
                    // key "MultiColors2".
                    case EnumChipest.ITE3:
                    case EnumChipest.ITE4:
                    case EnumChipest.ITE5:
                    case EnumChipest.ITE6:
                        ExtList = (List<int>)tempList[0].ExtendParameter1;
                        MainData.SetRegKey("LED", "MultiColors" + ExtList[1].ToString(), MultiColorsString, RegistryValueKind.String);
                        break;
                    // These chips also store three flags in side, front, back order, "1" meaning
                    // selected. Side and back selected give "1,0,1", stored under a key prefixed
                    // with the same element, such as "2VGA_DISABLE_COMMAND".
                    case EnumChipest.ITE7:
                    case EnumChipest.ITE8:
                    case EnumChipest.ITE9:
                        ExtList = (List<int>)tempList[0].ExtendParameter1;
                        MainData.SetRegKey("LED", "MultiColors" + ExtList[1].ToString(), MultiColorsString, RegistryValueKind.String);

                        string VGADisableCommand = "";
                        VGADisableCommand += bMultiSelectSide ? "1," : "0,";
                        VGADisableCommand += bMultiSelectFront ? "1," : "0,";
                        VGADisableCommand += bMultiSelectBack ? "1" : "0";
                        MainData.SetRegKey("LED", ExtList[1].ToString() + "VGA_DISABLE_COMMAND", VGADisableCommand, RegistryValueKind.String);
                        break;
#endregion
                    default:
                        break;
                }

#region "DRAM"
                // Written only on an exact MainDevice match, using the same color string.
                if (tempList[0].MainDevice == "DRAM PELRAVEL")
                {
                    MainData.SetRegKey("LED", "MultiColorsMSIDRAM", MultiColorsString, RegistryValueKind.String);
                }
#endregion

#region "CPU Header"
                // The CPU temperature colors and both thresholds are written on every single-part
                // apply, whatever the device.
                string CPUMultiColorsRString = "";
                for (int i = 0; i < Array_CPUTempMultiColorValue.Length; i++)
                {
                    CPUMultiColorsRString += Array_CPUTempMultiColorValue[i][0].ToString() + ",";
                    CPUMultiColorsRString += Array_CPUTempMultiColorValue[i][1].ToString() + ",";
                    CPUMultiColorsRString += Array_CPUTempMultiColorValue[i][2].ToString() + ",";
                }
                MainData.SetRegKey("LED", "MultiColorsMB_CPUTemp", CPUMultiColorsRString, RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_CPUTemp1", iMB_CPUTemp1.ToString(), RegistryValueKind.String);
                MainData.SetRegKey("LED", "MB_CPUTemp2", iMB_CPUTemp2.ToString(), RegistryValueKind.String);
#endregion

#region "RGB PC"
                // With select-all on, all four zones of this chip take the palette color.
                // Otherwise only the zone whose number plus one equals CurrentPartIndex changes,
                // so parts 1 to 4 map to zones 0 to 3 (part 2 updates zone 1), and any other part
                // leaves all four unchanged. The string still lists all four zones.
                string SaveB926MultiColorsString = "";
                if (tempList[0].Chipest[0] == EnumChipest.NUC126_B926)
                {
                    if (bSelectAllSwitchChecked)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            Array_B926MultiColorValue[k][0] = ColorPalette.GetCurrentRGB[0];
                            Array_B926MultiColorValue[k][1] = ColorPalette.GetCurrentRGB[1];
                            Array_B926MultiColorValue[k][2] = ColorPalette.GetCurrentRGB[2];
                            SaveB926MultiColorsString += Array_B926MultiColorValue[k][0] + "," + Array_B926MultiColorValue[k][1] + "," + Array_B926MultiColorValue[k][2] + ",";
                        }
                    }
                    else
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            if (CurrentPartIndex == k + 1)
                            {
                                Array_B926MultiColorValue[k][0] = ColorPalette.GetCurrentRGB[0];
                                Array_B926MultiColorValue[k][1] = ColorPalette.GetCurrentRGB[1];
                                Array_B926MultiColorValue[k][2] = ColorPalette.GetCurrentRGB[2];
                            }
                            SaveB926MultiColorsString += Array_B926MultiColorValue[k][0] + "," + Array_B926MultiColorValue[k][1] + "," + Array_B926MultiColorValue[k][2] + ",";
                        }
                    }
                }
                // This write is outside the chip test, so for other chips the key is set to an
                // empty string.
                MainData.SetRegKey("LED", "B926MultiColors", SaveB926MultiColorsString, RegistryValueKind.String);
#endregion

#region "JARGB V2"
                // The JARGB V2 strings are only built while one of the two V2 settings pages is
                // showing.
                if (MainData.bSupportJargbV2)
                {
                    if ((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible)) || (JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible)))
                    {
                        // The lambda always leaves jargb_page as "Advanced" or "Basic", even in
                        // its catch, so the wait below ends once it has run. If ShowName starts
                        // with the nine-character "JARGB_V2_", the digit after it is the index, so
                        // "JARGB_V2_2" gives 2. A non-digit there falls back to index 1 and the
                        // Basic page.
                        int jargb_v2_index_reg = 1;
                        string jargb_page = string.Empty;
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                int currentDevIdx = ComboBox_Device.SelectedIndex;
                                jargb_v2_index_reg = Convert.ToInt32(MainData.List_PartItem[currentDevIdx].ShowName.Substring(9, 1));
                                if (JargbV2_Advanced_RadioButton.IsChecked.Equals(true))
                                {
                                    jargb_page = "Advanced";
                                }
                                else
                                {
                                    jargb_page = "Basic";
                                }
                            }
                            catch
                            {
                                jargb_v2_index_reg = 1;
                                jargb_page = "Basic";
                            }
                        }));
                        // Polls every 10 ms until the lambda has filled jargb_page; the index is
                        // final by then.
                        while (jargb_page.Equals(string.Empty))
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        // array_index turns the 1-based index into the row used in
                        // Custom_Led_Setting and Led_Settings, so index 1 reads row 0.
                        int array_index = jargb_v2_index_reg - 1;
                        string jargb_info = string.Empty;
                        string jargb_setting = string.Empty;
                        // Nothing is written unless the support key for this index is non-empty
                        // and does not contain "FALSE".
                        string MB_JARGB_V2_Support_Info = MainData.GetRegKey("LED", "MB_JARGB_V2_Support" + jargb_v2_index_reg.ToString());
                        if (!(String.IsNullOrEmpty(MB_JARGB_V2_Support_Info) || MB_JARGB_V2_Support_Info.Contains("FALSE")))
                        {
                            // Advanced page: the page key is written first, then the per-LED
                            // custom settings are grouped and encoded into one string.
                            if (jargb_page.Equals("Advanced"))
                            {
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString(), "Advanced", RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);

                                // Breathing, Flashing, NoAnimation and Marquee LEDs are grouped by
                                // identical color. The three fill lists hold one color per group,
                                // and the matching group_index list holds that group's LED tags at
                                // the same position, so all four lists of a style stay the same
                                // length. Lapped, Sequence, Off and ColorShift ignore color and
                                // keep one flat tag list each.
                                List<byte> fill_r_breathing = new List<byte>();
                                List<byte> fill_g_breathing = new List<byte>();
                                List<byte> fill_b_breathing = new List<byte>();
                                List<byte> fill_r_flashing = new List<byte>();
                                List<byte> fill_g_flashing = new List<byte>();
                                List<byte> fill_b_flashing = new List<byte>();
                                List<byte> fill_r_noanimation = new List<byte>();
                                List<byte> fill_g_noanimation = new List<byte>();
                                List<byte> fill_b_noanimation = new List<byte>();
                                List<byte> fill_r_marquee = new List<byte>();
                                List<byte> fill_g_marquee = new List<byte>();
                                List<byte> fill_b_marquee = new List<byte>();
                                List<List<int>> group_index_breathing = new List<List<int>>();
                                List<List<int>> group_index_flashing = new List<List<int>>();
                                List<int> group_index_lapped = new List<int>();
                                List<int> group_index_sequence = new List<int>();
                                List<int> group_index_off = new List<int>();
                                List<List<int>> group_index_noanimation = new List<List<int>>();
                                List<int> group_index_colorshift = new List<int>();
                                List<List<int>> group_index_marquee = new List<List<int>>();
                                // Scans 240 fixed slots of the selected row. A slot with an empty
                                // tag or style is skipped, and a style name matching no branch is
                                // dropped. Tags must parse as integers, because Convert.ToInt32 is
                                // not guarded here.
                                for (int i = 0; i < 240; i++)
                                {
                                    if ((!String.IsNullOrEmpty(MainData.Custom_Led_Setting[array_index, i].tag)) && (!String.IsNullOrEmpty(MainData.Custom_Led_Setting[array_index, i].style)))
                                    {
                                        if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Breathing"))
                                        {
                                            bool found_group = false;
                                            int found_group_index = 0;
                                            // Linear search for a group with the same red, green
                                            // and blue; the first match wins. Breathing LEDs
                                            // tagged 5 and 9 in (255,0,0) and LED 7 in (0,255,0)
                                            // give groups [5,9] and [7], with colors kept in
                                            // first-seen order.
                                            for (int index = 0; index < fill_r_breathing.Count; index++)
                                            {
                                                if (fill_r_breathing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_r))
                                                {
                                                    if (fill_g_breathing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_g))
                                                    {
                                                        if (fill_b_breathing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_b))
                                                        {
                                                            found_group = true;
                                                            found_group_index = index;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (found_group.Equals(true))
                                            {
                                                group_index_breathing[found_group_index].Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                            }
                                            else
                                            {
                                                fill_r_breathing.Add(MainData.Custom_Led_Setting[array_index, i].fill_r);
                                                fill_g_breathing.Add(MainData.Custom_Led_Setting[array_index, i].fill_g);
                                                fill_b_breathing.Add(MainData.Custom_Led_Setting[array_index, i].fill_b);
                                                List<int> new_group = new List<int>();
                                                new_group.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                                group_index_breathing.Add(new_group);
                                            }
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Flashing"))
                                        {
                                            // Same grouping as Breathing but in separate lists, so
                                            // a color shared by both styles forms one group in
                                            // each.
                                            bool found_group = false;
                                            int found_group_index = 0;
                                            for (int index = 0; index < fill_r_flashing.Count; index++)
                                            {
                                                if (fill_r_flashing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_r))
                                                {
                                                    if (fill_g_flashing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_g))
                                                    {
                                                        if (fill_b_flashing[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_b))
                                                        {
                                                            found_group = true;
                                                            found_group_index = index;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (found_group.Equals(true))
                                            {
                                                group_index_flashing[found_group_index].Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                            }
                                            else
                                            {
                                                fill_r_flashing.Add(MainData.Custom_Led_Setting[array_index, i].fill_r);
                                                fill_g_flashing.Add(MainData.Custom_Led_Setting[array_index, i].fill_g);
                                                fill_b_flashing.Add(MainData.Custom_Led_Setting[array_index, i].fill_b);
                                                List<int> new_group = new List<int>();
                                                new_group.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                                group_index_flashing.Add(new_group);
                                            }
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Lapped"))
                                        {
                                            // Flat styles store the tag only; the LED's fill color
                                            // is not kept.
                                            group_index_lapped.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Sequence"))
                                        {
                                            group_index_sequence.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Off"))
                                        {
                                            group_index_off.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("NoAnimation"))
                                        {
                                            // NoAnimation uses the same color grouping as
                                            // Breathing.
                                            bool found_group = false;
                                            int found_group_index = 0;
                                            for (int index = 0; index < fill_r_noanimation.Count; index++)
                                            {
                                                if (fill_r_noanimation[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_r))
                                                {
                                                    if (fill_g_noanimation[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_g))
                                                    {
                                                        if (fill_b_noanimation[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_b))
                                                        {
                                                            found_group = true;
                                                            found_group_index = index;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (found_group.Equals(true))
                                            {
                                                group_index_noanimation[found_group_index].Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                            }
                                            else
                                            {
                                                fill_r_noanimation.Add(MainData.Custom_Led_Setting[array_index, i].fill_r);
                                                fill_g_noanimation.Add(MainData.Custom_Led_Setting[array_index, i].fill_g);
                                                fill_b_noanimation.Add(MainData.Custom_Led_Setting[array_index, i].fill_b);
                                                List<int> new_group = new List<int>();
                                                new_group.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                                group_index_noanimation.Add(new_group);
                                            }
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("ColorShift"))
                                        {
                                            group_index_colorshift.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                        }
                                        else if (MainData.Custom_Led_Setting[array_index, i].style.Equals("Marquee"))
                                        {
                                            // Marquee uses the same color grouping as Breathing.
                                            bool found_group = false;
                                            int found_group_index = 0;
                                            for (int index = 0; index < fill_r_marquee.Count; index++)
                                            {
                                                if (fill_r_marquee[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_r))
                                                {
                                                    if (fill_g_marquee[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_g))
                                                    {
                                                        if (fill_b_marquee[index].Equals(MainData.Custom_Led_Setting[array_index, i].fill_b))
                                                        {
                                                            found_group = true;
                                                            found_group_index = index;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (found_group.Equals(true))
                                            {
                                                group_index_marquee[found_group_index].Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                            }
                                            else
                                            {
                                                fill_r_marquee.Add(MainData.Custom_Led_Setting[array_index, i].fill_r);
                                                fill_g_marquee.Add(MainData.Custom_Led_Setting[array_index, i].fill_g);
                                                fill_b_marquee.Add(MainData.Custom_Led_Setting[array_index, i].fill_b);
                                                List<int> new_group = new List<int>();
                                                new_group.Add(Convert.ToInt32(MainData.Custom_Led_Setting[array_index, i].tag));
                                                group_index_marquee.Add(new_group);
                                            }
                                        }
                                    }
                                }
                                // The string opens with the brightness, kept only in the range 1
                                // to 5. Anything else, including 0, is sent as 5.
                                if ((MainData.iJargbV2_Brightness >= 1) && (MainData.iJargbV2_Brightness <= 5))
                                {
                                    jargb_setting = jargb_setting + MainData.iJargbV2_Brightness.ToString() + ",";
                                }
                                else
                                {
                                    jargb_setting += "5,";
                                }
                                // Each color group becomes "Breathing,r,g,b," followed by its
                                // tags, each with a comma. The example groups give
                                // "Breathing,255,0,0,5,9,Breathing,0,255,0,7,".
                                for (int i = 0; ((i < fill_r_breathing.Count()) && (i < fill_g_breathing.Count()) && (i < fill_b_breathing.Count()) && (i < group_index_breathing.Count())); i++)
                                {
                                    jargb_setting = jargb_setting + "Breathing," + fill_r_breathing[i].ToString() + "," + fill_g_breathing[i].ToString() + "," + fill_b_breathing[i].ToString() + ",";
                                    for (int k = 0; k < group_index_breathing[i].Count; k++)
                                    {
                                        jargb_setting += (group_index_breathing[i])[k].ToString() + ",";
                                    }
                                }
                                // Flashing groups follow in the same form. The full order is
                                // brightness, Breathing, Flashing, Lapped, Sequence, Off,
                                // NoAnimation, ColorShift, Marquee.
                                for (int i = 0; ((i < fill_r_flashing.Count()) && (i < fill_g_flashing.Count()) && (i < fill_b_flashing.Count()) && (i < group_index_flashing.Count())); i++)
                                {
                                    jargb_setting = jargb_setting + "Flashing," + fill_r_flashing[i].ToString() + "," + fill_g_flashing[i].ToString() + "," + fill_b_flashing[i].ToString() + ",";
                                    for (int k = 0; k < group_index_flashing[i].Count; k++)
                                    {
                                        jargb_setting += (group_index_flashing[i])[k].ToString() + ",";
                                    }
                                }
                                // Flat styles are always emitted with the fixed color 255,0,0,
                                // even with no tags, so an empty Off list still adds
                                // "Off,255,0,0,".
                                jargb_setting += "Lapped,255,0,0,";
                                for (int k = 0; k < group_index_lapped.Count; k++)
                                {
                                    jargb_setting += (group_index_lapped)[k].ToString() + ",";
                                }
                                jargb_setting += "Sequence,255,0,0,";
                                for (int k = 0; k < group_index_sequence.Count; k++)
                                {
                                    jargb_setting += (group_index_sequence)[k].ToString() + ",";
                                }
                                jargb_setting += "Off,255,0,0,";
                                for (int k = 0; k < group_index_off.Count; k++)
                                {
                                    jargb_setting += (group_index_off)[k].ToString() + ",";
                                }
                                // NoAnimation groups carry their own colors, unlike the flat
                                // styles around them.
                                for (int i = 0; ((i < fill_r_noanimation.Count()) && (i < fill_g_noanimation.Count()) && (i < fill_b_noanimation.Count()) && (i < group_index_noanimation.Count())); i++)
                                {
                                    jargb_setting = jargb_setting + "NoAnimation," + fill_r_noanimation[i].ToString() + "," + fill_g_noanimation[i].ToString() + "," + fill_b_noanimation[i].ToString() + ",";
                                    for (int k = 0; k < group_index_noanimation[i].Count; k++)
                                    {
                                        jargb_setting += (group_index_noanimation[i])[k].ToString() + ",";
                                    }
                                }
                                jargb_setting += "ColorShift,255,0,0,";
                                for (int k = 0; k < group_index_colorshift.Count; k++)
                                {
                                    jargb_setting += (group_index_colorshift)[k].ToString() + ",";
                                }
                                for (int i = 0; ((i < fill_r_marquee.Count()) && (i < fill_g_marquee.Count()) && (i < fill_b_marquee.Count()) && (i < group_index_marquee.Count())); i++)
                                {
                                    jargb_setting = jargb_setting + "Marquee," + fill_r_marquee[i].ToString() + "," + fill_g_marquee[i].ToString() + "," + fill_b_marquee[i].ToString() + ",";
                                    for (int k = 0; k < group_index_marquee[i].Count; k++)
                                    {
                                        jargb_setting += (group_index_marquee[i])[k].ToString() + ",";
                                    }
                                }
                                // The string is never empty here, because the brightness and the
                                // four fixed segments are always added; this only trims the final
                                // comma.
                                if (jargb_setting.Length > 0)
                                {
                                    jargb_setting = jargb_setting.Substring(0, jargb_setting.Length - 1);
                                }
                                // The data value is written before the command value that names
                                // this index, 50 ms apart. The command is "SetJARGB_V2_" plus the
                                // index, such as "SetJARGB_V2_2". The Basic path below keeps the
                                // same data-then-command order.
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Advanced" + jargb_v2_index_reg.ToString(), jargb_setting, RegistryValueKind.String);
                                System.Threading.Thread.Sleep(50);
                                MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + jargb_v2_index_reg.ToString(), RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);
                            }
                            else
                            {
                                // Basic page: each Led_Settings entry for this index becomes 13
                                // comma-separated fields: Fixed_ID as eight uppercase hex digits,
                                // Style, first r,g,b, Speed, Brightness, second r,g,b, Option_1,
                                // Option_2 and LED_Num. A Fixed_ID of 255 is written as
                                // "000000FF".
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Page" + jargb_v2_index_reg.ToString(), "Basic", RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);
                                for (int i = 0; i < MainData.Led_Settings[array_index].Count; i++)
                                {
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Fixed_ID.ToString("X8") + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Style.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_R1.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_G1.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_B1.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Speed.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Brightness.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_R2.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_G2.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Color_B2.ToString() + ",";
                                    // For styles 0x14 to 0x17, the Option_1 field is written as 0
                                    // whatever its stored value.
                                    if ((MainData.Led_Settings[array_index][i].Style.Equals(0x14)) || (MainData.Led_Settings[array_index][i].Style.Equals(0x15)) || (MainData.Led_Settings[array_index][i].Style.Equals(0x16)) || (MainData.Led_Settings[array_index][i].Style.Equals(0x17)))
                                    {
                                        jargb_info += "0,";
                                    }
                                    else
                                    {
                                        jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Option_1.ToString() + ",";
                                    }
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].Option_2.ToString() + ",";
                                    jargb_info = jargb_info + MainData.Led_Settings[array_index][i].LED_Num.ToString() + ",";

                                    // The same loop fills the Gen2 style, speed and brightness
                                    // arrays at position i, converting the style through
                                    // JargbStyleToPELRAVELStyle. Those arrays need at least as
                                    // many slots as there are entries.
                                    MainData.JargbV2_Gen2_Basic_Style[i] = JargbStyleToPELRAVELStyle(MainData.Led_Settings[array_index][i].Style);
                                    MainData.JargbV2_Gen2_Basic_Speed[i] = (int)MainData.Led_Settings[array_index][i].Speed;
                                    MainData.JargbV2_Gen2_Basic_Brightness[i] = (int)MainData.Led_Settings[array_index][i].Brightness;
                                }
                                // With no entries, neither the info key nor the command key is
                                // written, but the saved Basic string below still is.
                                if (jargb_info.Length > 0)
                                {
                                    jargb_info = jargb_info.Remove(jargb_info.Length - 1, 1);
                                    MainData.SetRegKey("LED", "MB_JARGB_V2_Info" + jargb_v2_index_reg.ToString(), jargb_info, RegistryValueKind.String);
                                    System.Threading.Thread.Sleep(50);
                                    MainData.SetRegKey("LED", "MB_JARGB_V2", "SetJARGB_V2_" + jargb_v2_index_reg.ToString(), RegistryValueKind.String);
                                    System.Threading.Thread.Sleep(10);
                                }

                                // Always saves eight style,speed,brightness triples, 24 numbers
                                // with no trailing comma. Slots beyond the number of entries keep
                                // whatever the arrays already held, and the arrays need at least
                                // eight slots.
                                string SaveMB_JARGB_V2_Basic = string.Empty;
                                for (int ii = 0; ii < 8; ii++)
                                {
                                    SaveMB_JARGB_V2_Basic = SaveMB_JARGB_V2_Basic + MainData.JargbV2_Gen2_Basic_Style[ii] + ",";
                                    SaveMB_JARGB_V2_Basic = SaveMB_JARGB_V2_Basic + MainData.JargbV2_Gen2_Basic_Speed[ii] + ",";
                                    SaveMB_JARGB_V2_Basic = SaveMB_JARGB_V2_Basic + MainData.JargbV2_Gen2_Basic_Brightness[ii] + ",";
                                }
                                SaveMB_JARGB_V2_Basic = SaveMB_JARGB_V2_Basic.Remove(SaveMB_JARGB_V2_Basic.Length - 1, 1);
                                MainData.SetRegKey("LED", "MB_JARGB_V2_Basic" + jargb_v2_index_reg.ToString(), SaveMB_JARGB_V2_Basic, RegistryValueKind.String);
                                System.Threading.Thread.Sleep(10);
                            }
                        }
                    }
                }
#endregion

                // Back on the dispatcher, SetAnimation runs. Then the first stack button whose Tag
                // equals CurrentPartTag has its sync box cleared, the all-sync thread is stopped,
                // and ChangeAllLists gets that button's start index with -1. If no button matches,
                // the thread is not stopped here; StartAllSyncThread runs at the tail on every
                // single-part path.
                reading = true;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetAnimation();
                    List<int> st = new List<int>();
                    for (int i = 0; i < StackButtonArray.Length; i++)
                    {
                        if ((StackButtonArray[i] != null) && (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag))
                        {
                            StackButtonArray[i].SyncCheck.IsChecked = false;
                            StopAllSyncThread();
                            st.Add(StackButtonArray[i].iStartIndex);
                            ChangeAllLists(st, -1);
                            break;
                        }
                    }
                    reading = false;
                }));
                // Waits for the step above, so the sync box and lists are updated before the
                // profile is saved.
                while (reading == true)
                {
                    System.Threading.Thread.Sleep(5);
                }

                // The profile is written to ML3.cfg before the chip and device keys below are set.
                SaveProfile("ML3.cfg", false);

                // After saving, SettingData is emptied for the seven listed chips in the first
                // group. For the next chip it is emptied only when the selected style of
                // tempList[0]'s part is NoAnimation or Breathing.
                switch (tempList[0].Chipest[0])
                {
#region "VGA"
                    case EnumChipest.ITE3:
                    case EnumChipest.ITE4:
                    case EnumChipest.ITE5:
                    case EnumChipest.ITE6:
                    case EnumChipest.ITE7:
                    case EnumChipest.ITE8:
                    case EnumChipest.ITE9:
                        if (CurrentStyleIndex <= MainData.List_PartItem[tempList[0].Index].Style.Count)
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        break;
#endregion

#region "MB 3.0"
                    case EnumChipest.NUC126_B926:
                        if (CurrentStyleIndex <= MainData.List_PartItem[tempList[0].Index].Style.Count)
                        {
                            if ((MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex] == EnumStyle.NoAnimation) ||
                                (MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex] == EnumStyle.Breathing))
                            {
                                MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                            }
                        }
                        break;
#endregion
                    default:
                        break;
                }

                // Cleared on every single-part apply; only the mix-effect path below sets it back
                // to "True".
                MainData.SetRegKey("LED", "MB_MixEffectSelected", "", RegistryValueKind.String);
                // Select-all applies to every entry of tempList; otherwise only the part at
                // CurrentPartIndex is applied.
                if (bSelectAllSwitchChecked)
                {
                    MainData.SetRegKey("LED", "CycleNumberIndex", "ALL", RegistryValueKind.String);

                    // An item type containing "SV" sends everything to the part just before
                    // tempList[0].Index, not to tempList[0] itself. For the one listed chip, the
                    // style indexes of tempList[1] and tempList[2] are stored joined by a comma,
                    // so tempList needs at least three entries there.
                    if (tempList[0].ItemType.IndexOf("SV") > -1)
                    {
                        eChipest = tempList[0].Chipest[0];
                        List<int> ext;
                        switch (eChipest)
                        {
                            case EnumChipest.ITE2:
                                MainData.SetRegKey("LED", "TRIO FRONT", tempList[1].StyleSelectIndex + "," + tempList[2].StyleSelectIndex, RegistryValueKind.String);
                                break;
                        }
                        MainData.List_PartItem[tempList[0].Index - 1].LEDEffect = true;
                        MainData.List_PartItem[tempList[0].Index - 1].StyleSelectIndex = CurrentStyleIndex;
                        #region "Color"
                        // Rainbow needs both the local flag and the palette's check. The part then
                        // stores red (255,0,0) with RGBMode true; otherwise it stores the palette
                        // color with RGBMode false.
                        if (bRainbowSelect && ColorPalette.bRainbowChecked)
                        {
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[0] = 255;
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[1] = 0;
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[2] = 0;
                            MainData.List_PartItem[tempList[0].Index - 1].RGBMode = true;
                        }
                        else
                        {
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
                            MainData.List_PartItem[tempList[0].Index - 1].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
                            MainData.List_PartItem[tempList[0].Index - 1].RGBMode = false;
                        }
#endregion
                        // The part's direction key is reset to "0". Its suffix is the first
                        // element of the part's ExtendParameter1, which must be a List<int>.
                        ext = (List<int>)MainData.List_PartItem[tempList[0].Index - 1].ExtendParameter1;
                        MainData.SetRegKey("LED", "LED DIRECTION" + ext[0].ToString(), "0", RegistryValueKind.String);

                        // Brightness[0] caps Brightness[1], and Speed[0] caps Speed[1]. With a cap
                        // of 5, a current value of 8 is stored as 5, while 3 stays 3.
                        MainData.List_PartItem[tempList[0].Index - 1].Brightness[1] = CurrentBright > MainData.List_PartItem[tempList[0].Index - 1].Brightness[0] ? MainData.List_PartItem[tempList[0].Index - 1].Brightness[0] : CurrentBright;
                        MainData.List_PartItem[tempList[0].Index - 1].Speed[1] = CurrentSpeed > MainData.List_PartItem[tempList[0].Index - 1].Speed[0] ? MainData.List_PartItem[tempList[0].Index - 1].Speed[0] : CurrentSpeed;



                        // ML_UI_Apply is set to "True" before the sub-sync call with code 3. When
                        // bApplyClick is set, the background task at the end polls this key until
                        // it reads "False".
                        MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                        MainData.SetSubSyncStatus(MainData.List_PartItem[tempList[0].Index - 1].MainDevice, 3, MainData.List_PartItem[tempList[0].Index - 1].Index);
                    }
                    else
                    {
#region "RGB PC"
                        #region "MixEffect z490/7D26"
                        // For the two listed chips, a style index at or past the end of
                        // tempList[0]'s style list selects the mix effect instead of a plain
                        // style. This happens only when CheckIsI600() returns true or
                        // MainData.SupportMixEffect is set.
                        switch (tempList[0].Chipest[0])
                        {
                            case EnumChipest.NUC126_Z490:
                            case EnumChipest.NUC126_7D26:
                                if (CheckIsI600() || MainData.SupportMixEffect)
                                {
                                    if (CurrentStyleIndex >= tempList[0].Style.Count)
                                    {
                                        reading = true;
                                        string mixEffectData = "";
                                        // The mix-effect panel is read on the dispatcher. A
                                        // non-empty result sets the selected flag, empties
                                        // MB_MixEffect, waits 10 ms, and then writes the data to
                                        // both MB_MixEffect and MB_MixEffect_Data.
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            mixEffectData = MainData.Panel_MixEffect.GetMixEffectData();
                                            reading = false;
                                        }));
                                        while (reading == true)
                                        {
                                            System.Threading.Thread.Sleep(5);
                                        }

                                        if (mixEffectData != "")
                                        {
                                            MainData.SetRegKey("LED", "MB_MixEffectSelected", "True", RegistryValueKind.String);
                                            MainData.SetRegKey("LED", "MB_MixEffect", "", RegistryValueKind.String);
                                            System.Threading.Thread.Sleep(10);
                                            MainData.SetRegKey("LED", "MB_MixEffect", mixEffectData, RegistryValueKind.String);
                                            MainData.SetRegKey("LED", "MB_MixEffect_Data", mixEffectData, RegistryValueKind.String);
                                        }
                                        // Taken even when the data was empty. The jump skips the
                                        // effect list, SetCycleNum, the ML_UI_Apply write and
                                        // SetSubSyncStatus, and lands on the profile saves and
                                        // StartAllSyncThread.
                                        goto MixEffectEnd;
                                    }
                                }
                                break;
                        }
                        #endregion
#endregion

                        //Effect List
                        for (int i = 0; i < tempList.Count; i++)
                        {
                            // Each tempList entry is updated by its own first chip and device
                            // name. The style is always looked up through tempList[0]'s style list
                            // at CurrentStyleIndex.
                            switch (MainData.List_PartItem[tempList[i].Index].Chipest[0])
                            {
                                // On the three listed chips, the five listed device names only get
                                // LEDEffect turned on. The continue skips their style, color,
                                // brightness and speed updates, and also skips the dispatcher step
                                // for that entry.
                                case EnumChipest.Renesas4:
                                case EnumChipest.Renesas5:
                                case EnumChipest.Renesas6:
                                    switch (MainData.List_PartItem[tempList[i].Index].DeviceName[0])
                                    {
                                        case EnumDeviceName.MB_JRAINBOW:
                                        case EnumDeviceName.MB_JCORSAIR_STRIP:
                                        case EnumDeviceName.MB_JCORSAIR_FAN:
                                        case EnumDeviceName.MB_JCORSAIR_FAN_LL:
                                        case EnumDeviceName.MB_JCORSAIR_FAN_SP120:
                                            MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
                                            continue;
                                        default:
                                            {
                                                MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
                                                if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_Function_LED)
                                                {
                                                    // Function LEDs take the position of the same style
                                                    // in their own list, falling back to 1 when it is
                                                    // absent. If the chosen style is Breathing and this
                                                    // part's list is [Off, Steady, Breathing], the part
                                                    // gets 2.
                                                    int fIndex = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);
                                                    MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = fIndex > -1 ? fIndex : 1;
                                                }
                                                else if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN_SP120)
                                                {
                                                    int fIndex = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);

                                                    if (fIndex > -1)
                                                        MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = fIndex;
                                                }
                                                else
                                                {
                                                    // Other parts take CurrentStyleIndex as is, so the
                                                    // same position is used in their own style lists.
                                                    MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = CurrentStyleIndex;
                                                }
                                                #region "Color"
                                                if (bRainbowSelect && ColorPalette.bRainbowChecked)
                                                {
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[0] = 255;
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[1] = 0;
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[2] = 0;
                                                    MainData.List_PartItem[tempList[i].Index].RGBMode = true;
                                                }
                                                else
                                                {
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
                                                    MainData.List_PartItem[tempList[i].Index].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
                                                    MainData.List_PartItem[tempList[i].Index].RGBMode = false;
                                                }
                                                #endregion
                                                MainData.List_PartItem[tempList[i].Index].Brightness[1] = CurrentBright > MainData.List_PartItem[tempList[i].Index].Brightness[0] ? MainData.List_PartItem[tempList[i].Index].Brightness[0] : CurrentBright;
                                                MainData.List_PartItem[tempList[i].Index].Speed[1] = CurrentSpeed > MainData.List_PartItem[tempList[i].Index].Speed[0] ? MainData.List_PartItem[tempList[i].Index].Speed[0] : CurrentSpeed;
                                            }
                                            break;
                                    }
                                    break;
                                // Every other chip gets the same full update as the default case
                                // above: effect on, style index, color, and capped brightness and
                                // speed.
                                default:
                                    MainData.List_PartItem[tempList[i].Index].LEDEffect = true;
                                    if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_Function_LED)
                                    {
                                        int fIndex = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);
                                        MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = fIndex > -1 ? fIndex : 1;
                                    }
                                    else if (MainData.List_PartItem[tempList[i].Index].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_FAN_SP120)
                                    {
                                        // These parts keep their previous StyleSelectIndex when
                                        // the style is absent from their list, instead of falling
                                        // back to 1.
                                        int fIndex = MainData.List_PartItem[tempList[i].Index].Style.FindIndex(x => x == MainData.List_PartItem[tempList[0].Index].Style[CurrentStyleIndex]);

                                        if (fIndex > -1)
                                            MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = fIndex;
                                    }
                                    else
                                    {
                                        MainData.List_PartItem[tempList[i].Index].StyleSelectIndex = CurrentStyleIndex;
                                    }
                                    #region "Color"
                                    if (bRainbowSelect && ColorPalette.bRainbowChecked)
                                    {
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[0] = 255;
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[1] = 0;
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[2] = 0;
                                        MainData.List_PartItem[tempList[i].Index].RGBMode = true;
                                    }
                                    else
                                    {
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
                                        MainData.List_PartItem[tempList[i].Index].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
                                        MainData.List_PartItem[tempList[i].Index].RGBMode = false;
                                    }
                                    #endregion
                                    MainData.List_PartItem[tempList[i].Index].Brightness[1] = CurrentBright > MainData.List_PartItem[tempList[i].Index].Brightness[0] ? MainData.List_PartItem[tempList[i].Index].Brightness[0] : CurrentBright;
                                    MainData.List_PartItem[tempList[i].Index].Speed[1] = CurrentSpeed > MainData.List_PartItem[tempList[i].Index].Speed[0] ? MainData.List_PartItem[tempList[i].Index].Speed[0] : CurrentSpeed;
                                    break;
                            }

                            // Each entry that reaches here queues one dispatcher action. Every
                            // action tests tempList[0] and CurrentPartIndex, not entry i, so the
                            // same keys are written once per such entry.
                            reading = true;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
                                {
                                    case EnumChipest.ITE9:
                                        // For this chip, the direction combo index is stored
                                        // as-is, so no selection writes "-1".
                                        MainData.SetRegKey("LED", "VGA DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                        break;
                                }

                                // These devices, matched by substring or exact ID, only need
                                // SettingData emptied.
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice.IndexOf("Aegis Ti5") > -1)
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice.IndexOf("Trident X2") > -1)
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice.IndexOf("Trident S") > -1)
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1462&PID_1562")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1462&PID_1565")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1462&PID_1601")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D50")
                                {
                                    // Fade-out is the slider value rounded to an integer, minus
                                    // one: a slider at 3 stores "2", and at 1 it stores "0".
                                    // Direction is the combo index, or "-1" with no selection.
                                    MainData.SetRegKey("LED", "GM50 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM50 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D11")
                                {
                                    // For this device, RGBMode is true only when ColorPalette2's
                                    // grid selection is 7. This overrides the rainbow choice made
                                    // above for tempList[0]'s part.
                                    MainData.List_PartItem[tempList[0].Index].RGBMode = ((ColorPalette2.GridViewSelectIndex == 7) ? true : false);
                                    MainData.SetRegKey("LED", "GM11 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D30")
                                {
                                    // The panel's picked colors are stored as CustomColors before
                                    // direction and fade-out.
                                    MainData.SetRegKey("LED", "CustomColors", Panel_GM30.GetPickColor(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM30 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM30 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D31")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D41")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D51")
                                {
                                    MainData.SetRegKey("LED", "GM51 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM51 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D5B")
                                {
                                    // The device object's InitStyleData runs before this device's
                                    // direction and fade-out are stored.
                                    Multimedia.Device_GM51W.InitStyleData();
                                    MainData.SetRegKey("LED", "GM51W DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM51W FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0D2E")
                                {
                                    MainData.SetRegKey("LED", "GM20ELITE_CustomColors", Panel_GM20ELITE.GetPickColor(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GM20ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B5A")
                                {
                                    MainData.SetRegKey("LED", "GK50LP DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK50LP FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    // The custom color string comes from the Multimedia method
                                    // matching this device.
                                    MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", Multimedia.GK50LP_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B41")
                                {
                                    MainData.SetRegKey("LED", "GK41 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK41 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK41 CUSTCOLOR", Multimedia.GK41_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B5B")
                                {
                                    MainData.SetRegKey("LED", "GK50ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK50ELITE FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", Multimedia.GK50ELITE_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B5C")
                                {
                                    MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", Multimedia.GK50LP_TKL_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B7A")
                                {
                                    MainData.SetRegKey("LED", "GK71 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK71 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "GK71 CUSTCOLOR", Multimedia.GK71_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_0DB0&PID_0B30")
                                {
                                    MainData.SetRegKey("LED", "GK30 CUSTCOLOR", Multimedia.GK30_SetCust(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1462&PID_3FA4")
                                {
                                    // The model-index key suffix is tempList[0].Index minus the
                                    // first position holding this ID, so a first position of 5 and
                                    // an Index of 7 read suffix 2. A value that fails to parse
                                    // leaves 53, which matches no case; a null read converts to 0.
                                    // Only 0, 87 and 88 empty SettingData.
                                    int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                                    if (iIndex > -1)
                                    {
                                        int iModelIndex = 53;
                                        try
                                        {
                                            iModelIndex = Convert.ToInt32(MainData.GetRegKey("LED", "MAG_ModelIndex" + (tempList[0].Index - iIndex).ToString()));
                                        }
                                        catch { }
                                        switch (iModelIndex)
                                        {
                                            case 0:
                                            case 87:
                                            case 88:
                                                MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                                break;
                                        }
                                    }
                                }
                                if ((MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1038&PID_1128") || (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1038&PID_1136"))
                                {
                                    // For these two IDs, SettingData is emptied only when
                                    // SmartRGB_Mode contains "Enabled".
                                    if (MainData.GetRegKey("LED", "SmartRGB_Mode").IndexOf("Enabled") > -1)
                                    {
                                        MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                    }
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "VID_1462&PID_905D")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                // Any MainDevice containing this prefix matches, not just one
                                // exact ID.
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice.IndexOf("VID_1B1C") > -1)
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if ((MainData.List_PartItem[tempList[0].Index].MainDevice == "CORSAIR VENGEANCE RGB PRO") ||
                                    (MainData.List_PartItem[tempList[0].Index].MainDevice == "CORSAIR DOMINATOR PLATIUM RGB"))
                                {
                                    // The stored direction is the combo index plus 2, or "2" when
                                    // nothing is selected, so index 1 stores "3".
                                    if (cmbDirection.SelectedIndex < 0)
                                        MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", "2", RegistryValueKind.String);
                                    else
                                        MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", (cmbDirection.SelectedIndex + 2).ToString(), RegistryValueKind.String);
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                if (MainData.List_PartItem[tempList[0].Index].MainDevice == "GRAXE66")
                                {
                                    MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                }
                                reading = false;
                            }));
                        }
                        // Waits until reading is false. If every entry took the continue, nothing
                        // was queued, and the flag is still false from the earlier handshake.
                        while (reading == true)
                        {
                            System.Threading.Thread.Sleep(5);
                        }

                        // SetCycleNum runs before ML_UI_Apply is raised and before the code-3
                        // sub-sync call for tempList[0]'s device.
                        SetCycleNum();

                        MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);
                        MainData.SetSubSyncStatus(MainData.List_PartItem[tempList[0].Index].MainDevice, 3, MainData.List_PartItem[tempList[0].Index].Index);
                    }
                }
                else
                {
                    // Single-part apply: the cycle index records the part number instead of "ALL".
                    MainData.SetRegKey("LED", "CycleNumberIndex", CurrentPartIndex.ToString(), RegistryValueKind.String);

                    // Only this chip stores a type string, one of five chosen by device name.
                    // Other names and chips leave the key untouched.
                    switch (MainData.List_PartItem[CurrentPartIndex].Chipest[0])
                    {
                        case EnumChipest.Renesas6:
                            switch (MainData.List_PartItem[CurrentPartIndex].DeviceName[0])
                            {
                                case EnumDeviceName.MB_JRAINBOW: MainData.SetRegKey("LED", "MB RENESAS JTYPE", "JRAINBOW", RegistryValueKind.String); break;
                                case EnumDeviceName.MB_JCORSAIR_STRIP: MainData.SetRegKey("LED", "MB RENESAS JTYPE", "STRIP", RegistryValueKind.String); break;
                                case EnumDeviceName.MB_JCORSAIR_FAN: MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_HD", RegistryValueKind.String); break;
                                case EnumDeviceName.MB_JCORSAIR_FAN_LL: MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_LL", RegistryValueKind.String); break;
                                case EnumDeviceName.MB_JCORSAIR_FAN_SP120: MainData.SetRegKey("LED", "MB RENESAS JTYPE", "FAN_SP", RegistryValueKind.String); break;
                                default:
                                    break;
                            }
                            break;
                    }

                    string IndexS;
                    // If the current part's effect was off, every other tempList item gets its
                    // effect turned on and its index collected as "i,", trailing comma kept. An
                    // SV1 part also turns on the part before tempList[0]. With more than one item,
                    // the list is stored as ML_UI_Switch and saved, followed by a 500 ms pause.
                    if (!MainData.List_PartItem[CurrentPartIndex].LEDEffect)
                    {
                        IndexS = "";
                        foreach (PartItem item in tempList)
                        {
                            if (item.Index != CurrentPartIndex)
                            {
                                item.LEDEffect = true;
                                IndexS += item.Index.ToString() + ",";
                            }
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].ItemType == "SV1")
                        {
                            MainData.List_PartItem[tempList[0].Index - 1].LEDEffect = true;
                        }

                        if (tempList.Count > 1)
                        {
                            MainData.SetRegKey("LED", "ML_UI_Switch", IndexS, RegistryValueKind.String);
                            MainData.SaveData(true);
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                    // The current part's effect, style index and color are set next. RGBMode
                    // starts false, and only the rainbow case turns it back on.
                    MainData.List_PartItem[CurrentPartIndex].LEDEffect = true;
                    MainData.List_PartItem[CurrentPartIndex].StyleSelectIndex = CurrentStyleIndex;
                    MainData.List_PartItem[CurrentPartIndex].RGBMode = false;
                    #region "Color"
                    // For SV item types, the direction key named by the first ExtendParameter1
                    // element is reset to "0", as in the select-all path.
                    if (MainData.List_PartItem[CurrentPartIndex].ItemType.IndexOf("SV") > -1)
                    {
                        MainData.SetRegKey("LED", "LED DIRECTION" + ((List<int>)MainData.List_PartItem[CurrentPartIndex].ExtendParameter1)[0].ToString(), "0", RegistryValueKind.String);
                    }
                    if (bRainbowSelect && ColorPalette.bRainbowChecked)
                    {
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = 255;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = 0;
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = 0;
                        MainData.List_PartItem[CurrentPartIndex].RGBMode = true;
                    }
                    else
                    {
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[0] = ColorPalette.GetCurrentRGB[0];
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[1] = ColorPalette.GetCurrentRGB[1];
                        MainData.List_PartItem[CurrentPartIndex].RGBValue[2] = ColorPalette.GetCurrentRGB[2];
                        MainData.List_PartItem[CurrentPartIndex].RGBMode = false;
                    }
                    #endregion
                    // Same caps as in the select-all path: Brightness[0] and Speed[0] bound the
                    // values stored in slot 1.
                    MainData.List_PartItem[CurrentPartIndex].Brightness[1] = CurrentBright > MainData.List_PartItem[CurrentPartIndex].Brightness[0] ? MainData.List_PartItem[CurrentPartIndex].Brightness[0] : CurrentBright;
                    MainData.List_PartItem[CurrentPartIndex].Speed[1] = CurrentSpeed > MainData.List_PartItem[CurrentPartIndex].Speed[0] ? MainData.List_PartItem[CurrentPartIndex].Speed[0] : CurrentSpeed;

                    // bJargbV2BasicApply and currentDevIdx decide later which part receives the
                    // sub-sync call.
                    bool bJargbV2BasicApply = false;
                    int currentDevIdx = 0;
                    if (MainData.bSupportJargbV2.Equals(true))
                    {
                        string jargbChecking = string.Empty;
                        bool reading2 = true;
                        bool JargbV2BasicPage = false;
                        // Reads the selected device index and whether the Basic page with its Gen1
                        // grid is showing. The worker polls reading2 every 10 ms until this has
                        // run.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            currentDevIdx = ComboBox_Device.SelectedIndex;

                            if (JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible))
                            {
                                if (JargbV2_Basic_Gen1_Grid.Visibility.Equals(Visibility.Visible))
                                {
                                    JargbV2BasicPage = true;
                                }
                            }
                            reading2 = false;
                        }));
                        while (reading2 == true)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        // Guards the combo box index, which can be past the end or -1. Without a
                        // valid index jargbChecking stays empty and the block below is skipped.
                        if ((currentDevIdx >= 0) && (MainData.List_PartItem.Count > currentDevIdx))
                        {
                            jargbChecking = MainData.List_PartItem[currentDevIdx].ShowName;
                        }

                        // If the selected device's ShowName contains "JRAINBOW" or "JARGB_V2_",
                        // that part takes CurrentStyleIndex, the JARGB palette color with RGBMode
                        // false, and its own position as Index. Its brightness and speed come from
                        // the iJargbV2 values, capped by slot 0. An empty name matches neither
                        // marker. The Basic apply flag is raised only if the Basic page with its
                        // Gen1 grid was showing.
                        if ((jargbChecking.Contains("JRAINBOW")) || (jargbChecking.Contains("JARGB_V2_")))
                        {
                            MainData.List_PartItem[currentDevIdx].StyleSelectIndex = CurrentStyleIndex;
                            MainData.List_PartItem[currentDevIdx].RGBValue[0] = JargbV2_ColorPalette.GetCurrentRGB[0];
                            MainData.List_PartItem[currentDevIdx].RGBValue[1] = JargbV2_ColorPalette.GetCurrentRGB[1];
                            MainData.List_PartItem[currentDevIdx].RGBValue[2] = JargbV2_ColorPalette.GetCurrentRGB[2];
                            MainData.List_PartItem[currentDevIdx].RGBMode = false;
                            MainData.List_PartItem[currentDevIdx].Index = currentDevIdx;
                            MainData.List_PartItem[currentDevIdx].Brightness[1] = MainData.iJargbV2_Brightness > MainData.List_PartItem[currentDevIdx].Brightness[0] ? MainData.List_PartItem[currentDevIdx].Brightness[0] : MainData.iJargbV2_Brightness;
                            MainData.List_PartItem[currentDevIdx].Speed[1] = MainData.iJargbV2_Speed > MainData.List_PartItem[currentDevIdx].Speed[0] ? MainData.List_PartItem[currentDevIdx].Speed[0] : MainData.iJargbV2_Speed;
                            if (JargbV2BasicPage.Equals(true))
                            {
                                bJargbV2BasicApply = true;
                            }
                        }
                    }

                    // Same device-specific writes as the select-all path, but keyed on
                    // CurrentPartIndex instead of tempList[0] and with a few fewer cases. Only one
                    // action is queued and awaited here.
                    reading = true;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("Aegis Ti5") > -1)
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("Trident S") > -1)
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1562")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1565")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_1601")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D50")
                        {
                            MainData.SetRegKey("LED", "GM50 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM50 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D11")
                        {
                            MainData.List_PartItem[CurrentPartIndex].RGBMode = ((ColorPalette2.GridViewSelectIndex == 7) ? true : false);
                            MainData.SetRegKey("LED", "GM11 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D30")
                        {
                            MainData.SetRegKey("LED", "CustomColors", Panel_GM30.GetPickColor(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM30 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM30 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D31")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D41")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D51")
                        {
                            MainData.SetRegKey("LED", "GM51 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM51 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D5B")
                        {
                            MainData.SetRegKey("LED", "GM51W DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM51W FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0D2E")
                        {
                            MainData.SetRegKey("LED", "GM20ELITE_CustomColors", Panel_GM20ELITE.GetPickColor(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GM20ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5A")
                        {
                            MainData.SetRegKey("LED", "GK50LP DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50LP FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50LP CUSTCOLOR", Multimedia.GK50LP_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B41")
                        {
                            MainData.SetRegKey("LED", "GK41 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK41 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK41 CUSTCOLOR", Multimedia.GK41_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5B")
                        {
                            MainData.SetRegKey("LED", "GK50ELITE DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50ELITE FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50ELITE CUSTCOLOR", Multimedia.GK50ELITE_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B5C")
                        {
                            MainData.SetRegKey("LED", "GK50LP_TKL DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50LP_TKL FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK50LP_TKL CUSTCOLOR", Multimedia.GK50LP_TKL_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B7A")
                        {
                            MainData.SetRegKey("LED", "GK71 DIRECTION", cmbDirection.SelectedIndex.ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK71 FADEOUT", (Convert.ToInt32(Slider_FadeOut._slider.Value) - 1).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "GK71 CUSTCOLOR", Multimedia.GK71_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_0DB0&PID_0B30")
                        {
                            MainData.SetRegKey("LED", "GK30 CUSTCOLOR", Multimedia.GK30_SetCust(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_3FA4")
                        {
                            int iIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                            if (iIndex > -1)
                            {
                                int iModelIndex = 53;
                                try
                                {
                                    // The model-index suffix here uses the current part's Index
                                    // minus the first position holding this ID, with the same 53
                                    // default and the same 0, 87 and 88 cases.
                                    iModelIndex = Convert.ToInt32(MainData.GetRegKey("LED", "MAG_ModelIndex" + (MainData.List_PartItem[CurrentPartIndex].Index - iIndex).ToString()));
                                }
                                catch { }
                                switch (iModelIndex)
                                {
                                    case 0:
                                    case 87:
                                    case 88:
                                        MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                                        break;
                                }
                            }
                        }
                        if ((MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1038&PID_1128") || (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1038&PID_1136"))
                        {
                            if (MainData.GetRegKey("LED", "SmartRGB_Mode").IndexOf("Enabled") > -1)
                            {
                                MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                            }
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice == "VID_1462&PID_905D")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[CurrentPartIndex].MainDevice.IndexOf("VID_1B1C") > -1)
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if ((MainData.List_PartItem[CurrentPartIndex].MainDevice == "CORSAIR VENGEANCE RGB PRO") ||
                            (MainData.List_PartItem[CurrentPartIndex].MainDevice == "CORSAIR DOMINATOR PLATIUM RGB"))
                        {
                            if (cmbDirection.SelectedIndex < 0)
                                MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", "2", RegistryValueKind.String);
                            else
                                MainData.SetRegKey("LED", "CORSAIR DRAM DIRECTION", (cmbDirection.SelectedIndex + 2).ToString(), RegistryValueKind.String);
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }
                        if (MainData.List_PartItem[tempList[0].Index].MainDevice == "GRAXE66")
                        {
                            MainData.SetRegKey("LED", "SettingData", "", RegistryValueKind.String);
                        }

                        reading = false;
                    }));
                    // Waits for the action above, so all device keys are written before the cycle
                    // number and the apply flag.
                    while (reading == true)
                    {
                        System.Threading.Thread.Sleep(5);
                    }

                    // SetCycleNum runs before ML_UI_Apply is raised, as in the select-all path.
                    SetCycleNum();
                    MainData.SetRegKey("LED", "ML_UI_Apply", "True", RegistryValueKind.String);

                    // Sub-sync code 3 is used for a Gaming LED part, or right after a profile
                    // change, which also clears bRdbProfileChanged; otherwise the code is 2. The
                    // call targets the JARGB part chosen above when bJargbV2BasicApply is set,
                    // except that a Gaming LED part always uses the current part.
                    if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_Gaming_LED)
                    {
                        MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 3, MainData.List_PartItem[CurrentPartIndex].Index);
                    }
                    else if (bRdbProfileChanged)
                    {
                        bRdbProfileChanged = false;
                        if (bJargbV2BasicApply.Equals(true))
                        {
                            MainData.SetSubSyncStatus(MainData.List_PartItem[currentDevIdx].MainDevice, 3, MainData.List_PartItem[currentDevIdx].Index);
                        }
                        else
                        {
                            MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 3, MainData.List_PartItem[CurrentPartIndex].Index);
                        }
                    }
                    else if (bJargbV2BasicApply.Equals(true))
                    {
                        MainData.SetSubSyncStatus(MainData.List_PartItem[currentDevIdx].MainDevice, 2, MainData.List_PartItem[currentDevIdx].Index);
                    }
                    else
                    {
                        MainData.SetSubSyncStatus(MainData.List_PartItem[CurrentPartIndex].MainDevice, 2, MainData.List_PartItem[CurrentPartIndex].Index);
                    }
                }

            // Reached after both single-part paths and by the mix-effect jump. Device and profile
            // data are saved, the all-sync thread is started, and the method pauses 30 ms.
            MixEffectEnd:
                SaveProfile_Device();

                profileFunction.SaveProfile(CurrentProfileIndex);

                StartAllSyncThread();
                System.Threading.Thread.Sleep(30);

                // For the listed device IDs, a background task polls ML_UI_Apply every 30 ms until
                // it reads "False", then lowers bApplyClick unless bMouseHotkey_Device is set. The
                // method does not wait for this task.
                if (bApplyClick)
                {
                    Task.Factory.StartNew(new Action(() =>
                    {
                        while (MainData.GetRegKey("LED", "ML_UI_Apply") != "False")
                        {
                            System.Threading.Thread.Sleep(30);
                        }

                        if (!bMouseHotkey_Device)
                        {
                            bApplyClick = false;
                        }
                    }));
                }
            }

            // The custom-apply flags are lowered after either branch.
            bGK50_CustApply = false;
            bGK30_CustApply = false;
            // Queued without waiting, so the method may return before this runs. It collects the
            // Tag of every checked stack button and of the extra device button, each followed by a
            // comma, and stores them as AllSyncChan.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string strtemp = "";
                for (int i = 0; i < StackButtonArray.Length; i++)
                {
                    if (StackButtonArray[i] != null)
                    {
                        if (StackButtonArray[i].SyncCheck.IsChecked == true)
                        {
                            strtemp += StackButtonArray[i].stack_button.Tag.ToString() + ",";
                        }
                    }
                }
                if (Style_Button_ABLdevice.SyncCheck.IsChecked == true)
                {
                    strtemp += Style_Button_ABLdevice.stack_button.Tag.ToString() + ",";
                }

                // PerKey_AllSync is set to "1" when either per-key device ID appears among the
                // checked tags; nothing here sets it to any other value.
                if ((strtemp.Contains("VID_1462&PID_1565")) || (strtemp.Contains("VID_1462&PID_1601")))
                {
                    MainData.SetRegKey("LED", "PerKey_AllSync", "1", RegistryValueKind.String);
                }
                MainData.SetRegKey("LED", "AllSyncChan", strtemp, RegistryValueKind.String);
                // The loading overlay is hidden and its storyboard stopped only if the overlay is
                // still visible.
                if (Canvas_Loading.Visibility == Visibility.Visible)
                {
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    story.Stop();
                }
            }));
        }
    }
}
#pragma warning restore

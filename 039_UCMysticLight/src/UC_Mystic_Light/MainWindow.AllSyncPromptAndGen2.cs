/*
 * Handles the popup for leaving all-sync mode, the per-key UI lock, checks on other lighting
 * controllers, window dragging, and the Gen2 JARGB basic-effect editor for the MB800 chipset. The
 * per-device cancel flags choose which all-sync registry value the Yes button clears, and the No
 * button resets all of them. UpdateGen2Basic copies the current UI selections into one slot of a
 * port's list in MainData.Led_Settings_MB800. UpdateGen2Info turns that same list into a
 * comma-separated string and writes it to the registry. UpdateGen2Info writes the edited values
 * only if UpdateGen2Basic has run first.
 */
using CS_CommonAPI;
using System;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using System.Windows.Media.Animation;
using Control = System.Windows.Controls.Control;
using ThreadState = System.Threading.ThreadState;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using System.Text;
using System.Windows.Input;
using CommonAPI;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Clears all twelve per-device cancel flags, so a later Yes falls through to the per-key
        /// default branch, then hides the popup.
        /// </summary>
        private void Button_PerKey_PopMessage_IfLeaveAllSync_No_Click(object sender, RoutedEventArgs e)
        {
            #region Version :  v3.0.36.4 add 2025/01/2        
            bSTRIKE_PRO_WIRELESS_AllsyncCancel = false;
            bGM51_AllsyncCancel = false;
            bVERSA300Elite_AllsyncCancel = false;
            bVERSA_WIRELESS_MLG_EDITION_AllsyncCancel = false;
            bMOUSE_VERSA_PRO_WIRELESS_AllsyncCancel = false;
            bVERSA_300_WIRELESS_8K_AllsyncCancel = false;
            bMOUSEDOCKPRO_AllsyncCancel = false;
            bLiberator_AllsyncCancel = false;
            bMonitor_AllsyncCancel = false;
            bVGA_AllSyncCancel = false;
            bPSU_AllSyncCancel = false;
            bCubeFan_AllSyncCancel = false;

            ShowPopWindow_LeaveAllSync(false);
            #endregion
        }




        /// <summary>
        /// Masks the main UI and starts the loading animation. It then writes "0" to exactly one
        /// all-sync registry value, chosen by the first cancel flag set in the fixed order below.
        /// Next it hides the popup and re-runs stack_button_Click for ChosenTbtn.
        /// </summary>
        private void Button_PerKey_PopMessage_IfLeaveAllSync_Yes_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            #region Version :  v3.0.36.19 add 2025/01/2       
            // Only the first set flag in this chain is handled and cleared. For example, if both
            // the GM51 and Monitor flags are true, only GM51_AllSync is written and the Monitor
            // flag stays true.
            if (bSTRIKE_PRO_WIRELESS_AllsyncCancel)
            {
                // Some value names are built from a device class's MKTName with a "bAllSync_"
                // prefix, and others are fixed strings. Each must match the name read when
                // all-sync is enabled.
                MainData.SetRegKey("LED", $"bAllSync_{Class_STRIKE_PRO_WIRELESS.MKTName}", "0", RegistryValueKind.String);
                bSTRIKE_PRO_WIRELESS_AllsyncCancel = false;
            }
            else if (bGM51_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"GM51_AllSync", "0", RegistryValueKind.String);
                bGM51_AllsyncCancel = false;
            }
            else if (bVERSA300Elite_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"VERSA300Elite_AllSync", "0", RegistryValueKind.String);
                bVERSA300Elite_AllsyncCancel = false;
            }
            else if (bVERSA_WIRELESS_MLG_EDITION_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"VERSA_WIRELESS_MLG_EDITION_AllSync", "0", RegistryValueKind.String);
                bVERSA_WIRELESS_MLG_EDITION_AllsyncCancel = false;
            }
            else if (bMOUSE_VERSA_PRO_WIRELESS_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_{Class_VERSA_PRO_WIRELESS.MKTName}", "0", RegistryValueKind.String);
                bMOUSE_VERSA_PRO_WIRELESS_AllsyncCancel = false;
            }
            else if (bVERSA_300_WIRELESS_8K_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_{Class_VERSA_300_WIRELESS_8K.MKTName}", "0", RegistryValueKind.String);
                bVERSA_300_WIRELESS_8K_AllsyncCancel = false;
            }
            else if (bMOUSEDOCKPRO_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_Dock", "0", RegistryValueKind.String);
                bMOUSEDOCKPRO_AllsyncCancel = false;
            }
            else if (bLiberator_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"Liberator_AllSync", "0", RegistryValueKind.String);
                bLiberator_AllsyncCancel = false;
            }
            else if (bMonitor_AllsyncCancel)
            {
                MainData.SetRegKey("LED", $"Monitor_AllSync", "0", RegistryValueKind.String);
                bMonitor_AllsyncCancel = false;
            }
            else if (bVGA_AllSyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_VGA", "0", RegistryValueKind.String);
                bVGA_AllSyncCancel = false;
            }
            else if (bPSU_AllSyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_PSU", "0", RegistryValueKind.String);
                bPSU_AllSyncCancel = false;
            }
            else if (bCubeFan_AllSyncCancel)
            {
                MainData.SetRegKey("LED", $"bAllSync_CubeFan", "0", RegistryValueKind.String);
                bCubeFan_AllSyncCancel = false;
            }
            else
            {
                // No device flag is set, so the per-key all-sync value is the one cleared.
                MainData.SetRegKey("LED", "PerKey_AllSync", "0", RegistryValueKind.String);
            }
            #endregion

            // Blocks the calling thread, here the UI thread of the click handler, for 100 ms
            // between the registry write and the re-navigation.
            Thread.Sleep(100);

            #region Version :  v3.0.36.19 add 2025/01/2       
            // Set before the re-click below, so it is already true when stack_button_Click runs.
            bleaveallsync = true;
            #endregion
            ShowPopWindow_LeaveAllSync(false);
            // Re-invokes the click handler directly with a null event argument and the currently
            // chosen toggle button as sender.
            stack_button_Click(ChosenTbtn, null);
        }

        /// <summary>
        /// Marks per-key lighting as modified and asks the main UI to lock. It enables Apply and
        /// Cancel so the user can commit or undo the change.
        /// </summary>
        public void PerKey_UI_Lock()
        {
            DataCenter.bModified_PerKey = true;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_LockUI);
            Button_Apply.IsEnabled = true;
            PerKey_Button_Cancel.IsEnabled = true;
        }

        /// <summary>
        /// Returns true only when AmbientLightingEnabled reads 1 under both the desktop and the
        /// notebook registry paths. Any exception is logged and yields false.
        /// </summary>
        internal bool Check_DynamicLighting_Status()
        {
            bool enabled = false;
            try
            {
                bool desktopEnabled = Class_Registry.GetCurrentUserKeyIntValue(Path_Reg_DynamicLight, "AmbientLightingEnabled") == 1;
                bool notebookEnabled = Class_Registry.GetCurrentUserKeyIntValue(Path_Reg_DynamicLight_NB, "AmbientLightingEnabled") == 1;
                // Both paths must be enabled; one value of 1 with the other 0 gives false.
                enabled = desktopEnabled && notebookEnabled;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Check_AIEngine_Status Error : " + ex.ToString());
            }
            return enabled;
        }

        /// <summary>
        /// Returns true only when the AI engine registry values Engine and Lighting are both 1. On
        /// non-notebook platforms the motherboard must also report support. Exceptions are logged
        /// and return false.
        /// </summary>
        internal bool Check_AIEngine_Status()
        {
            bool enabled = false;
            try
            {
                bool engineEnabled = C_Registry.GetExternKeyIntValue(DataCenter.Path_Reg_AIEngine, "Engine") == 1;
                bool lightingEnabled = C_Registry.GetExternKeyIntValue(DataCenter.Path_Reg_AIEngine, "Lighting") == 1;
                enabled = engineEnabled && lightingEnabled;

                // Notebook platforms skip the motherboard support query, so only the two registry
                // values decide.
                if (DataCenter.PlatformInfo.PlatformType != Enum_Platform.NB)
                {
                    bool supported = false;
                    MainData.GetMB_AIEngine_Support(ref supported);
                    // A false support result turns an otherwise enabled state into false.
                    enabled &= supported;
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Check_AIEngine_Status Error : " + ex.ToString());
            }
            return enabled;
        }

        /// <summary>
        /// Reports whether SignalRGB sync covers the current part. It needs the sync checkbox and a
        /// registry device list that contains the part's main device name.
        /// </summary>
        internal bool Check_SignalRGB_Status()
        {
            bool synced = false;
            // Only an explicit false returns early. A null (indeterminate) IsChecked falls through
            // to the registry check.
            if (SignalRGBSyncCheck.IsChecked == false)
            {
                return false;
            }

            try
            {
                string devices = MainData.GetRegKey("LED", "List_SignalRGB_Devices");
                // An empty device list means nothing is synced.
                if (devices == string.Empty)
                {
                    synced = false;
                }
                else if (devices.Contains(MainData.List_PartItem[CurrentPartStartIndex].MainDevice))
                {
                    synced = true;
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("Check_SignalRGB_Status Error : " + ex.ToString());
            }
            return synced;
        }

        /// <summary>
        /// Turns SignalRGB sync off from its Off button. It unchecks the sync checkbox and
        /// re-enables the game-sync and enable-switch controls that are otherwise left disabled.
        /// </summary>
        private void Button_SignalRGB_Off_Click(object sender, RoutedEventArgs e)
        {
            MainData.LogMessage.WriteErrLog("Button_SignalRGB_Off_Click");
            Button_Signal_Off.IsEnabled = false;
            SignalRGBSyncCheck.Focus();
            SignalRGBSyncCheck.IsChecked = false;
            SignalRGBSyncCheck.IsEnabled = true;
            GameSyncCheck.IsEnabled = true;
            CheckBox_EnableSwitch.IsEnabled = true;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags the application window that currently has focus. SingleOrDefault expects at
            // most one active window among Application.Current.Windows.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        /// <summary>
        /// Writes the Basic-mode UI state into one palette slot of the selected port's MB800
        /// settings. It does nothing unless Basic mode is selected, the Gen2 grid is visible and
        /// the part's first chipset is NUC126_MB800.
        /// </summary>
        public void UpdateGen2Basic()
        {
            if (JargbV2_Basic_RadioButton.IsChecked != true || JargbV2_Basic_Gen2_Grid.Visibility != Visibility.Visible)
            {
                return;
            }

            CheckBox[] palettes =
            {
                Jargb_V2_ColorPalette1, Jargb_V2_ColorPalette2, Jargb_V2_ColorPalette3, Jargb_V2_ColorPalette4,
                Jargb_V2_ColorPalette5, Jargb_V2_ColorPalette6, Jargb_V2_ColorPalette7, Jargb_V2_ColorPalette8
            };
            // The palette number is 1-based, and the last checked checkbox wins. With palettes 2
            // and 5 checked it becomes 5; with none checked it stays 1.
            int palette = 1;
            for (int k = 0; k < palettes.Length; k++)
            {
                if (palettes[k].IsChecked == true)
                {
                    palette = k + 1;
                }
            }

            try
            {
                // Other chipsets leave the settings untouched.
                if (MainData.List_PartItem[CurrentPartIndex].Chipest[0] != EnumChipest.NUC126_MB800)
                {
                    return;
                }

                string showName = tempList[ComboBox_Device.SelectedIndex].ShowName;
                int port = 1;
                // The port digit is read at index 9, which is just past the 9-character
                // "JARGB_V2_" prefix when the name starts with it. For example, "JARGB_V2_3" gives
                // port 3.
                if (showName.Contains("JARGB_V2_"))
                {
                    port = Convert.ToInt32(showName.Substring(9, 1));
                }
                else if (showName.Contains("EZ Conn"))
                {
                    // EZ Conn maps to port 4, and any other name defaults to port 1.
                    port = 4;
                }

                // Ports are 1-based in names, so the list index is port - 1.
                var portSettings = MainData.Led_Settings_MB800[port - 1];
                // A working copy with room for 8 entries. A port list longer than 8 throws on
                // indexing, and the empty catch below swallows it, leaving the list unchanged.
                LED_Setting_MB800[] settings = new LED_Setting_MB800[8];
                int count = portSettings.Count;
                for (int k = 0; k < count; k++)
                {
                    LED_Setting_MB800 source = portSettings[k];
                    settings[k].Fixed_ID = source.Fixed_ID;
                    settings[k].Style = source.Style;
                    settings[k].Color_R1 = source.Color_R1;
                    settings[k].Color_G1 = source.Color_G1;
                    settings[k].Color_B1 = source.Color_B1;
                    settings[k].Color_R2 = source.Color_R2;
                    settings[k].Color_G2 = source.Color_G2;
                    settings[k].Color_B2 = source.Color_B2;
                    settings[k].Color_R3 = source.Color_R3;
                    settings[k].Color_G3 = source.Color_G3;
                    settings[k].Color_B3 = source.Color_B3;
                    settings[k].Color_R4 = source.Color_R4;
                    settings[k].Color_G4 = source.Color_G4;
                    settings[k].Color_B4 = source.Color_B4;
                    settings[k].ColorCount = source.ColorCount;
                    settings[k].SelectAll = source.SelectAll;
                    settings[k].Direction = source.Direction;
                    settings[k].ColorSelection = source.ColorSelection;
                    settings[k].Speed = source.Speed;
                    settings[k].Brightness = source.Brightness;
                    settings[k].LED_Num = source.LED_Num;
                }

                string style = listJargbV2BasicStyleString[JargbV2_ComboBox_Style.SelectedIndex];
                // The slot is edited in the copy even when it lies beyond the list's count. For
                // example, with 3 entries and palette 5, the edits go to index 4, and the rebuild
                // loop keeps only indices 0–2.
                int slot = palette - 1;
                // Maps the style name at the combo box index to the MB800 style code.
                settings[slot].Style = MSIStyletoJargbStyleMB800(style);

                // Direction is 1 for counterclockwise and 0 otherwise.
                if (RadioButton_MB800_Basic_counterclockwise.IsChecked == true)
                {
                    settings[slot].Direction = 1;
                }
                else
                {
                    settings[slot].Direction = 0;
                }

                // ColorSelection is 0 when radioButton1 is checked and 1 otherwise.
                if (radioButton1.IsChecked == true)
                {
                    settings[slot].ColorSelection = 0;
                }
                else
                {
                    settings[slot].ColorSelection = 1;
                }

                var color1 = (chbColor1.Background as SolidColorBrush).Color;
                var color2 = (chbColor2.Background as SolidColorBrush).Color;
                var color3 = (chbColor3.Background as SolidColorBrush).Color;
                var color4 = (chbColor4.Background as SolidColorBrush).Color;

                // All four swatch colors are copied together, but only if at least one color
                // checkbox is checked. Otherwise the slot keeps its previous colors.
                if (chbColor1.IsChecked == true || chbColor2.IsChecked == true || chbColor3.IsChecked == true || chbColor4.IsChecked == true)
                {
                    settings[slot].Color_R1 = color1.R;
                    settings[slot].Color_G1 = color1.G;
                    settings[slot].Color_B1 = color1.B;
                    settings[slot].Color_R2 = color2.R;
                    settings[slot].Color_G2 = color2.G;
                    settings[slot].Color_B2 = color2.B;
                    settings[slot].Color_R3 = color3.R;
                    settings[slot].Color_G3 = color3.G;
                    settings[slot].Color_B3 = color3.B;
                    settings[slot].Color_R4 = color4.R;
                    settings[slot].Color_G4 = color4.G;
                    settings[slot].Color_B4 = color4.B;
                }

                // ColorCount is the number of visible swatches minus one, tested from the highest
                // down. Four visible gives 3, and only chbColor1 visible gives 0.
                if (chbColor4.Visibility == Visibility.Visible)
                {
                    settings[slot].ColorCount = 3;
                }
                else if (chbColor3.Visibility == Visibility.Visible)
                {
                    settings[slot].ColorCount = 2;
                }
                else if (chbColor2.Visibility == Visibility.Visible)
                {
                    settings[slot].ColorCount = 1;
                }
                else
                {
                    settings[slot].ColorCount = 0;
                }

                // The Default style overrides every edit above with fixed red, green, blue and
                // white colors, speed 0 and a ColorCount of 3.
                if (style == "Default")
                {
                    settings[slot].Speed = 0;
                    // Brightness here comes from the first part item's first brightness value, not
                    // from CurrentPartIndex.
                    settings[slot].Brightness = (byte)MainData.List_PartItem[0].Brightness[0];
                    settings[slot].Color_R1 = 255;
                    settings[slot].Color_G1 = 0;
                    settings[slot].Color_B1 = 0;
                    settings[slot].Color_R2 = 0;
                    settings[slot].Color_G2 = 255;
                    settings[slot].Color_B2 = 0;
                    settings[slot].Color_R3 = 0;
                    settings[slot].Color_G3 = 0;
                    settings[slot].Color_B3 = 255;
                    settings[slot].Color_R4 = 255;
                    settings[slot].Color_G4 = 255;
                    settings[slot].Color_B4 = 255;
                    settings[slot].ColorCount = 3;
                    settings[slot].SelectAll = false;
                    settings[slot].Direction = 0;
                    settings[slot].ColorSelection = 0;
                }
                else
                {
                    // Speed is the Uid of the first checked speed radio button. If none is
                    // checked, the slot keeps the speed copied from the list.
                    foreach (RadioButton speedButton in MainData.main_window.WrapPanel_MB_Basic_LightSpeed.Children.OfType<RadioButton>())
                    {
                        if (speedButton.IsChecked == true)
                        {
                            settings[slot].Speed = Convert.ToByte(speedButton.Uid);
                            break;
                        }
                    }
                    // The cast truncates the slider value, so 87.9 becomes 87.
                    settings[slot].Brightness = (byte)Slider_MB800_Brightness_Basic._slider.Value;
                }

                // The list is refilled with the same number of entries it had, now including the
                // edited slot.
                portSettings.Clear();
                for (int k = 0; k < count; k++)
                {
                    portSettings.Add(settings[k]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serializes every LED setting of the selected port as 21 comma-separated fields. It
        /// stores the result in the registry value MB_JARGB_V2_Info followed by the port number.
        /// The port is chosen by the same name rules as in UpdateGen2Basic.
        /// </summary>
        public void UpdateGen2Info()
        {
            string showName = tempList[ComboBox_Device.SelectedIndex].ShowName;
            int port = 1;
            if (showName.Contains("JARGB_V2_"))
            {
                port = Convert.ToInt32(showName.Substring(9, 1));
            }
            else if (showName.Contains("EZ Conn"))
            {
                port = 4;
            }

            StringBuilder info = new StringBuilder();
            foreach (LED_Setting_MB800 setting in MainData.Led_Settings_MB800[port - 1])
            {
                // Fixed_ID is written as 8-digit uppercase hex, so 255 becomes "000000FF".
                info.Append(setting.Fixed_ID.ToString("X8")).Append(',');
                info.Append(setting.Style.ToString()).Append(',');
                info.Append(setting.Color_R1.ToString()).Append(',');
                info.Append(setting.Color_G1.ToString()).Append(',');
                info.Append(setting.Color_B1.ToString()).Append(',');
                info.Append(setting.Color_R2.ToString()).Append(',');
                info.Append(setting.Color_G2.ToString()).Append(',');
                info.Append(setting.Color_B2.ToString()).Append(',');
                info.Append(setting.Color_R3.ToString()).Append(',');
                info.Append(setting.Color_G3.ToString()).Append(',');
                info.Append(setting.Color_B3.ToString()).Append(',');
                info.Append(setting.Color_R4.ToString()).Append(',');
                info.Append(setting.Color_G4.ToString()).Append(',');
                info.Append(setting.Color_B4.ToString()).Append(',');
                info.Append(setting.ColorCount.ToString()).Append(',');
                // Booleans are written as "True" or "False".
                info.Append(setting.SelectAll.ToString()).Append(',');
                info.Append(setting.Direction.ToString()).Append(',');
                info.Append(setting.ColorSelection.ToString()).Append(',');
                info.Append(setting.Speed.ToString()).Append(',');
                info.Append(setting.Brightness.ToString()).Append(',');
                info.Append(setting.LED_Num.ToString()).Append(',');
            }

            // An empty port list writes nothing, so the registry keeps its previous value.
            if (info.Length > 0)
            {
                // Drops the comma appended after the last field.
                info.Length -= 1;
                MainData.SetRegKey("LED", "MB_JARGB_V2_Info" + port.ToString(), info.ToString(), RegistryValueKind.String);
                // Blocks the calling thread for 50 ms after each registry write.
                Thread.Sleep(50);
            }
        }
    }
}

/*
 * Handles three buttons on the lighting control, all keyed off the part at CurrentPartIndex in
 * MainData.List_PartItem. Customize places a per-device customize panel on the per-key canvas. The
 * AI Engine off button writes a registry flag, sends a disable command to the "AI Engine" module
 * and reloads the 4-zone panel for certain devices. The dynamic-lighting off button records the
 * device and toggles a registry flag. Each panel is created on first use, kept in a field and
 * reused on later clicks.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;
using System.Security.Permissions;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// The case is chosen by the MainDevice ID of the part selected in the main window. Each
        /// branch creates its panel if needed, sets a flag and initializes the device, then shows
        /// the panel on the canvas and calls UI_Loaded. An ID matching no case leaves the canvas as
        /// it was.
        /// </summary>
        private void Button_Customize_Click(object sender, RoutedEventArgs e)
        {
            
            switch (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice)
            {
                case "VID_0DB0&PID_0D51":
                    if (Panel_GM51_Customize == null) Panel_GM51_Customize = new Animation_3rd.UC_Panel_GM51_Customize();
                    bGM51W_Customize = true;
                    Multimedia.Device_GM51.Init();
                    // Clearing before Add matters on repeat clicks, because the reused panel may
                    // already be a child of this canvas. WPF refuses to add an element that
                    // already has a visual parent.
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51_Customize);
                    Panel_GM51_Customize.UI_Loaded();
                    break;
                case "VID_0DB0&PID_0D5B":
                    if (Panel_GM51W_Customize == null) Panel_GM51W_Customize = new Animation_3rd.UC_Panel_GM51W_Customize();
                    bGM51W_Customize = true;
                    Multimedia.Device_GM51W.Init();
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_GM51W_Customize);
                    Panel_GM51W_Customize.UI_Loaded();
                    break;
                case "VID_0DB0&PID_87CF":
                    if (Panel_VERSA300Elite_Customize == null) Panel_VERSA300Elite_Customize = new Animation_3rd.UC_Panel_VERSA300Elite_Customize();
                    bVERSA300Elite_Customize = true;
                    Multimedia.Device_VERSA300Elite.Init();
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_VERSA300Elite_Customize);
                    Panel_VERSA300Elite_Customize.UI_Loaded();
                    break;
                case "VID_0DB0&PID_BB4B":
                    if (Panel_VERSA_WIRELESS_MLG_EDITION_Customize == null) Panel_VERSA_WIRELESS_MLG_EDITION_Customize = new Animation_3rd.UC_Panel_VERSA_WIRELESS_MLG_EDITION_Customize();
                    bVERSA_WIRELESS_MLG_EDITION_Customize = true;
                    Multimedia.Device_VERSA_WIRELESS_MLG_EDITION.Init();
                    Canvas_DevicePanel_PerKey.Children.Clear();
                    Canvas_DevicePanel_PerKey.Children.Add(Panel_VERSA_WIRELESS_MLG_EDITION_Customize);
                    Panel_VERSA_WIRELESS_MLG_EDITION_Customize.UI_Loaded();
                    break;
            }
        }
        /// <summary>
        /// Writes 0 to the "Lighting" DWORD under the AI Engine registry path. If platform module
        /// info is loaded, it then sends the light-disabled command to the ID of the module whose
        /// Component is "AI Engine".
        /// </summary>
        private void Button_AIEngine_Off_Click(object sender, RoutedEventArgs e)
        {
            // Stays -1 when no module matches, because FindIndex returns -1 on no match, so
            // nothing is sent.
            int nModuleIndex = -1;

            MainData.SetExternalKeyIntValue(DataCenter.Path_Reg_AIEngine, "Lighting", 0, RegistryValueKind.DWord);
            // Errors in the lookup or send are only logged, so the 4-zone reload and hiding the
            // mask still run.
            try
            {
                if (DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.ModuleInfo != null)
                {
                    nModuleIndex = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("AI Engine"));
                    if (nModuleIndex > -1)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.PlatformInfo.ModuleInfo[nModuleIndex].ID, DataCenter.CMD_Light_Disabled);
                    }
                }
            }
            catch (Exception E)
            {
                MainData.LogMessage.WriteErrLog("Button_AIEngine_Off_Click Exception: " + E.ToString());

            }

            //判斷是否為4Zone 機種
            if (MainData.List_PartItem != null && CurrentPartIndex >= 0 && CurrentPartIndex < MainData.List_PartItem.Count)
            {
                // The bounds check skips this when no part is selected (index -1) or the list is
                // empty. Only the four listed IDs reload the 4-zone panel, creating it first if
                // needed.
                switch (MainData.List_PartItem[CurrentPartIndex].MainDevice)
                {
                    case "VID_0DB0&PID_1604":
                    case "VID_0DB0&PID_1606":
                    case "VID_0DB0&PID_1608":
                    case "VID_0DB0&PID_2633":
                        //4ZONE
                        if (Panel_4Zone_V2 == null) Panel_4Zone_V2 = new Animation_3rd.UC_Panel_4Zone_V2();
                        Panel_4Zone_V2.UI_Loaded();
                        break;
                }
            }            
            // The mask is hidden whether or not the command reached the module.
            Grid_AIengine_Mask.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Stores the current device ID under "LED" and writes TurnOff_DynamicLighting as 0, then 1
        /// after 10 ms. The value therefore passes through 0 before ending at 1, even if it already
        /// held 1.
        /// </summary>
        private void Button_DynamicLight_Off_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // CurrentPartIndex is not range-checked here; an out-of-range index throws before
                // any write and goes to the catch.
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting_Device", MainData.List_PartItem[CurrentPartIndex].MainDevice, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 0, Microsoft.Win32.RegistryValueKind.DWord);
                System.Threading.Thread.Sleep(10);
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 1, Microsoft.Win32.RegistryValueKind.DWord);
                Grid_DynamicLight_Mask.Visibility = Visibility.Collapsed;
            }
            catch (Exception E)
            {
                MainData.LogMessage.WriteErrLog("Button_DynamicLight_Off_Click Exception: " + E.ToString());
                // The catch repeats the 0-then-1 toggle and hides the mask, so a failure still
                // ends with the flag at 1, though the device ID may not have been stored.
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 0, Microsoft.Win32.RegistryValueKind.DWord);
                System.Threading.Thread.Sleep(10);
                MainData.SetRegKey("LED", "TurnOff_DynamicLighting", 1, Microsoft.Win32.RegistryValueKind.DWord);
                Grid_DynamicLight_Mask.Visibility = Visibility.Collapsed;
            }

        }
    }
}

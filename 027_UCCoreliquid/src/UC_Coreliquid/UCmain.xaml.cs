/*
 * Detects the attached liquid-cooler device, hosts the matching main window and keeps the cooling
 * wizard in step with it. MainEntry runs CheckDevice and then tells the host UI whether to show
 * the module. UserControl_Loaded reads the firmware version once and calls ProcessLoading, which
 * re-detects the device through DataCenter._MainUI and swaps the hosted window only when iDevice
 * has changed. GetPSUInfo shows or hides the PSU part of the S window and resets its
 * hardware-monitor list when no PSU is connected. PlayVideoAfterS3S4 re-shows the current image or
 * video on the S window. State is shared through the static DataCenter and MainData members.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Timers;
using System.Threading;
using System.Windows.Threading;
using System.Text;
using Microsoft.Win32;
using System.Management;
using Newtonsoft.Json;

namespace UC_Coreliquid
{
    /// <summary>
    /// Interaction logic for UCmain.xaml
    /// </summary>
    public partial class UC_Coreliquid_Main : UserControl
    {
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();
        public static string CenterType = "PELRAVEL Center";//default
        /// <summary>
        /// Starts at 9999, and MainEntry sets it to 1 before returning it.
        /// </summary>
        public int InitFeatures = 9999;
        /// <summary>
        /// Not reset between GetPSUInfo calls, so it keeps the last ID found; it stays 0 only if no
        /// PSU module was ever found.
        /// </summary>
        int psuID;
        /// <summary>
        /// Limits the firmware read and the first ProcessLoading to the first Loaded event.
        /// </summary>
        bool bFirstLoad = true;
        /// <summary>
        /// Stays -1 until a nonzero series byte is received.
        /// </summary>
        public int ModelSeries = -1;
        /// <summary>
        /// Set from DeviceDisplay only when a supported device was recognised (iDevice &gt; 0).
        /// </summary>
        public string sTitleSeries = "";

        public System.Timers.Timer _PSUtimerMonitor;

        public UC_Coreliquid_Main()
        {
            InitializeComponent();
        }

        public int MainEntry()
        {
            InitFeatures = 1;

            CheckDevice();

            if (MainData.bByModule)
            {
                // Payload byte 1 means a device was recognised (iDevice > 0), and 2 covers 0 and
                // -1. For example, HWType 4 with EZ Display installed gives -1, so the byte is 2.
                byte[] cmd_data = new byte[] { (MainData.iDevice > 0 ? (byte)1 : (byte)2) };
                // Array.Resize keeps the first 8 header bytes and sets the length to 9, and the
                // copy then puts the payload at index 8.
                Array.Resize<byte>(ref MainData.CMD_Show_Coreliquid, 8 + cmd_data.Length);
                Array.Copy(cmd_data, 0, MainData.CMD_Show_Coreliquid, 0 + 8, cmd_data.Length);
                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
            }

            return InitFeatures;
        }

        /// <summary>
        /// Resets iDevice to 0 and sets it from the first device status entry. The result is 1 for
        /// U, 2 for S, 4 for D and 5 for HWType 4 without EZ Display. HWType 4 with EZ Display
        /// gives -1, and an unknown type leaves it at 0. It also sets the D-series flag, the SP
        /// path suffix and the model index, and asks for the model series.
        /// </summary>
        public void CheckDevice()
        {
            // Reset first so that a failed or empty query leaves the device as unknown (0).
            MainData.iDevice = 0;

            byte[] recvdata = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_DeviceStatus);

            if (recvdata != null && recvdata.Length > 0)
            {
                // The reply is a UTF-8 JSON list of device status entries, and only entry 0 is
                // read below.
                DataCenter.ArrDeviceStatus = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<StructData_DeviceStatus>>(Encoding.UTF8.GetString(recvdata));

                if (DataCenter.ArrDeviceStatus != null && DataCenter.ArrDeviceStatus.Count > 0)
                {
                    MainData.ModelIndex = DataCenter.ArrDeviceStatus[0].ModelIndex;
                    // A null DeviceDisplay skips the HWType switch, so iDevice stays 0 even though
                    // ModelIndex was already set.
                    if (DataCenter.ArrDeviceStatus[0].DeviceDisplay != null)
                    {
                        switch (DataCenter.ArrDeviceStatus[0].HWType)
                        {
                            case 1://U
                                MainData.iDevice = 1;
                                break;
                            case 2://S
                                MainData.iDevice = 2;
                                break;
                            case 3://D
                                MainData.iDevice = 4;
                                break;
                            case 4:
                                if (string.IsNullOrEmpty(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\EZ Display", "Version")))
                                {
                                    MainData.iDevice = 5;
                                }
                                else
                                {
                                    MainData.iDevice = -1;
                                }
                                break;
                            default:
                                break;
                        }

                        if (MainData.iDevice > 0)
                        {
                            sTitleSeries = DataCenter.ArrDeviceStatus[0].DeviceDisplay;
                        }
                    }
                }
            }

            // Cases 2 and 4 index entry 0, but iDevice can only be 2 or 4 when that entry exists,
            // so the list is non-empty there. All other values (0, 1, 5, -1) take the default
            // branch.
            switch (MainData.iDevice)
            {
                case 2:
                    DataCenter.bDseries = false;
                    {
                        // "/SP" needs both the LED hardware ID containing "VID_1462" and a display
                        // name containing "SP"; otherwise S gives "" and D gives "/Dseries".
                        if (DataCenter.ArrDeviceStatus[0].HWID_LED.Contains("VID_1462") && DataCenter.ArrDeviceStatus[0].DeviceDisplay.Contains("SP"))
                        {
                            MainData.sS_SP = "/SP";
                        }
                        else
                        {
                            MainData.sS_SP = "";
                        }
                    }
                    break;
                case 4:
                    DataCenter.bDseries = true;
                    {
                        if (DataCenter.ArrDeviceStatus[0].HWID_LED.Contains("VID_1462") && DataCenter.ArrDeviceStatus[0].DeviceDisplay.Contains("SP"))
                        {
                            MainData.sS_SP = "/SP";
                        }
                        else
                        {
                            MainData.sS_SP = "/Dseries";
                        }
                    }
                    break;
                default://U
                    DataCenter.bDseries = false;
                    MainData.sS_SP = "";
                    break;
            }

            // The model series (072 answers nothing while it is unknown), as the older page asks it.
            byte[] series = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetModelSeries);
            // A zero first byte counts as no answer, so ModelSeries keeps its previous value.
            if (series != null && series.Length > 0 && series[0] != 0)
            {
                ModelSeries = series[0];
                DataCenter.Print("Recive model serives is: " + ModelSeries.ToString());
            }
        }

        /// <summary>
        /// Opens the hive in the given view (32-bit by default) and the subkey read-only. It
        /// returns the value, or null when the subkey or value is missing or any exception occurs.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(hKey, hKeyView);

                baseKey = baseKey.OpenSubKey(sRegPath, false);
                if (baseKey != null)
                {
                    return baseKey.GetValue(sValueName, null);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLoad)
            {
                // The firmware version is the first reply byte; a null or empty reply leaves FWVer
                // unchanged.
                byte[] recvdatafw = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetFWVer);
                if (recvdatafw != null && recvdatafw.Length > 0)
                {
                    MainData.FWVer = Convert.ToInt32(recvdatafw[0]);
                }

                //initial
                ProcessLoading("UserControl_Loaded");

                // Cleared after loading, so later Loaded events (for example, when the control is
                // re-added to the visual tree) do nothing.
                bFirstLoad = false;
            }
        }

        /// <summary>
        /// StrPoint is used only in the log line.
        /// </summary>
        public void ProcessLoading(string StrPoint)
        {
            DataCenter.Print("ProcessLoading: " + StrPoint);

            // Kept to detect whether the device changed during the re-detection below.
            int tempPreDevice = MainData.iDevice;

            // Detection runs on the DataCenter._MainUI instance, so that instance's ModelSeries
            // and sTitleSeries are the ones updated.
            DataCenter._MainUI.CheckDevice();

            // When iDevice matches its value from any earlier CheckDevice call, nothing below
            // runs: no window swap, no wizard reload and no show command.
            if (tempPreDevice == MainData.iDevice)
            {
                //if current display = new display no need reload
                return;
            }

            // The wizard page is unloaded before the device switch when it is currently shown.
            if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null && MainData.bOnCoolingWizardPage)
            {
                DataCenter._CoolingWizard_Corequid.UserControl_Unloaded(null, null);
            }

            // Supported devices are 1, 2 and 4. The wizard is reloaded only when its page is not
            // showing, so a page unloaded above stays unloaded.
            if (MainData.iDevice > 0 && MainData.iDevice != 5)
            {
                DataCenter.Print("Support device");

                if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null)
                {
                    if (!MainData.bOnCoolingWizardPage)
                    {
                        DataCenter._CoolingWizard_Corequid.UserControl_Loaded(null, null);
                    }
                }
            }

            switch (MainData.iDevice)
            {
                // Existing windows are reused, and the page is cleared first so that it holds
                // exactly one main window.
                case 1://U series
                    if (MainData.bByModule)
                    {
                        if (DataCenter.main_window == null)
                        {
                            DataCenter.main_window = new MainWindow();
                        }

                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(DataCenter.main_window);
                    }

                    /*Cooling Wizard*/
                    if (MainData.bCoolingWizard)
                    {
                        if (DataCenter.cw_main_window == null)
                        {
                            DataCenter.cw_main_window = new CW_MainWindow();
                        }

                        // Only the wizard window matching the current series stays cached, so
                        // UC_CW_Advanced adds the right one.
                        DataCenter.cw_main_window_s = null; //set to null
                    }

                    break;
                case 2:// S (SP/SPS)
                case 4:// S (DSP/DSPS)
                    if (MainData.bByModule)
                    {
                        if (DataCenter.main_window_s == null)
                        {
                            DataCenter.main_window_s = new MainWindow_S();
                        }

                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(DataCenter.main_window_s);

                        // PSU visibility is checked only for the S and D families, whose window
                        // hosts the PSU block.
                        GetPSUInfo();
                    }

                    /*Cooling Wizard*/
                    if (MainData.bCoolingWizard)
                    {
                        DataCenter.cw_main_window = null;// set to null

                        if (DataCenter.cw_main_window_s == null)
                        {
                            DataCenter.cw_main_window_s = new CW_MainWindow_S();
                        }
                    }

                    break;

                // The P series gets no cooling wizard window in this switch.
                case 5://P series
                    if (MainData.bByModule)
                    {
                        if (DataCenter.main_window_p == null)
                        {
                            DataCenter.main_window_p = new MainWindow_P();
                        }

                        Cv_MainPage.Children.Clear();
                        Cv_MainPage.Children.Add(DataCenter.main_window_p);
                    }

                    break;

                // For 0 and -1 the page is left as it was, including any window added earlier.
                default:
                    break;
            }

            // ChangeSupportUI is called only on a transition: from supported to device 0 or 5
            // gives false, and from unsupported to 1, 2 or 4 gives true. With IsSupport true and
            // iDevice -1, nothing changes.
            if (MainData.bCoolingWizard && DataCenter._CoolingWizard_Corequid != null)
            {
                if (DataCenter._CoolingWizard_Corequid._PanelInfo.IsSupport)
                {
                    if (MainData.iDevice == 0 || MainData.iDevice == 5)
                    {
                        DataCenter._CoolingWizard_Corequid.ChangeSupportUI(false);
                    }
                }
                else if (MainData.iDevice > 0 && MainData.iDevice != 5)
                {
                    DataCenter._CoolingWizard_Corequid.ChangeSupportUI(true);
                }
            }

            // initial
            if (MainData.bByModule)
            {
                // The same show command as MainEntry, sent with the newly detected device.
                byte[] cmd_data = new byte[] { (MainData.iDevice > 0 ? (byte)1 : (byte)2) };
                Array.Resize<byte>(ref MainData.CMD_Show_Coreliquid, 8 + cmd_data.Length);
                Array.Copy(cmd_data, 0, MainData.CMD_Show_Coreliquid, 0 + 8, cmd_data.Length);
                DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Coreliquid);
            }
        }

        /// <summary>
        /// The last module whose Component contains "Power Supply Unit" sets psuID.
        /// </summary>
        public void GetPSUInfo()
        {
            // ======= Feature - Mark PSU Status =======
            for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
            {
                if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Power Supply Unit"))
                {
                    psuID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                }
            }

            if (psuID != 0)
            {
                // Check MB SPO Support PSU information
                byte[] SendCmd = Encoding.ASCII.GetBytes("GetPSUSetting");
                byte[] recvdatapsu = CS_CommonAPI.C_Client.SendData(psuID, SendCmd);
                // A null reply becomes an empty string, which differs from "Not connected device",
                // so the PSU block is shown in that case.
                string recvdatapsustring = recvdatapsu != null ? Encoding.UTF8.GetString(recvdatapsu) : "";

                if (recvdatapsustring != "Not connected device")
                {
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.gr_PSU_Block.Visibility = Visibility.Visible;
                        DataCenter.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.gr_PSU_Block.Visibility = Visibility.Hidden;
                        DataCenter.main_window_s.ckbFanSpeed_GISmart.Visibility = Visibility.Hidden;

                        // The monitor settings are reset only if at least one PSU-related item is
                        // selected; otherwise the user's list is kept.
                        if (DataCenter.main_window_s.ckbFanSpeed_GISmart.IsChecked == true ||
                            DataCenter.main_window_s.ckbPSU_PSUTemperature.IsChecked == true ||
                            DataCenter.main_window_s.ckbPSU_PSUOutputWattage.IsChecked == true ||
                            DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked == true)
                        {
                            DataCenter.main_window_s.ckbCPU_Temperature.IsChecked = true;
                            DataCenter.main_window_s.ckbFanSpeed_GISmart.IsChecked = false;
                            DataCenter.main_window_s.ckbPSU_PSUTemperature.IsChecked = false;
                            DataCenter.main_window_s.ckbPSU_PSUOutputWattage.IsChecked = false;
                            DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;

                            DataCenter.Print("Set HW Monitor setting as default");

                            // Back to Default
                            MainData.SetRegKey_LCD("HM_list_S", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0");

                            DataCenter.main_window_s.check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
                            DataCenter.main_window_s.temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";

                            DataCenter.main_window_s.ckbCPU_Temperature.IsChecked = true;
                            DataCenter.main_window_s.ckbFanSpeed_Pump.IsChecked = true;
                            DataCenter.main_window_s.ckbFanSpeed_Radiator.IsChecked = true;

                            DataCenter.main_window_s.ckbCPU_Frequency.IsChecked = false;
                            DataCenter.main_window_s.ckbCPU_Usage.IsChecked = false;

                            DataCenter.main_window_s.ckbGPU_Frequency.IsChecked = false;
                            DataCenter.main_window_s.ckbGPU_Temperature.IsChecked = false;
                            DataCenter.main_window_s.ckbGPU_Usage.IsChecked = false;

                            DataCenter.main_window_s.ckbMore_LiquidTemperature.IsChecked = false;
                            DataCenter.main_window_s.ckbMore_FPS.IsChecked = false;
                            DataCenter.main_window_s.ckbFanSpeed_WaterBlock.IsChecked = false;
                            DataCenter.main_window_s.ckbPSU_PSUEffeciency.IsChecked = false;

                            // Pushes the reset list together with the current design index, as
                            // text.
                            MainData.SetShowSHWMonitor(DataCenter.main_window_s.check_list, DataCenter.main_window_s.CurrentHWDesignIndex.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-shows the current image or video only when the S window's LCD_Video is visible and
        /// has a source. Directions 1 and 3 take the file from the horizontal image panel ("H"),
        /// and any other value takes it from the vertical one ("V").
        /// </summary>
        public void PlayVideoAfterS3S4()
        {
            if (DataCenter.main_window_s != null && DataCenter.main_window_s.LCD_Video != null && DataCenter.main_window_s.LCD_Video.Visibility == Visibility.Visible && DataCenter.main_window_s.LCD_Video.Source != null)
            {
                try
                {
                    switch (DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection)
                    {
                        case 1:
                            {
                                DataCenter.main_window_s.ShowUserImage("H", DataCenter.main_window_s.CurrentGifIndex, (DataCenter.main_window_s.WrapPanelImgH.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoH).FileFormat, (DataCenter.main_window_s.WrapPanelImgH.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoH).FilePath);
                            }
                            break;
                        case 3:
                            {
                                DataCenter.main_window_s.ShowUserImage("H", DataCenter.main_window_s.CurrentGifIndex, (DataCenter.main_window_s.WrapPanelImgH.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoH).FileFormat, (DataCenter.main_window_s.WrapPanelImgH.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoH).FilePath);
                            }
                            break;
                        default:
                            {
                                DataCenter.main_window_s.ShowUserImage("V", DataCenter.main_window_s.CurrentGifIndex, (DataCenter.main_window_s.WrapPanelImgV.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoV).FileFormat, (DataCenter.main_window_s.WrapPanelImgV.Children[DataCenter.main_window_s.CurrentGifIndex] as UserControl_ImageVideoV).FilePath);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print(ex.ToString());
                }
            }
            else
            {
                DataCenter.Print("Play Video after S3S4 fail.");
            }
        }
    }
}

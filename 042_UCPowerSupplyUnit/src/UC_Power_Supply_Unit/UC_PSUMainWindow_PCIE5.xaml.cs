using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Main page of the 12V-2x6 models (deviceModel 3 and 4): live readings from
    /// "GetPSUPCIE5Data", alerts from "GetPSUPCIE5Alert", the two connector states, the buzzer
    /// switch, the seven-day usage chart and the dashboard pop-up. Written from its callers
    /// (PluginClass, UC_Dashboard_Page_PCIE5) after the pattern of UC_PSUMainWindow.
    /// </summary>
    public partial class UC_PSUMainWindow_PCIE5 : UserControl
    {
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        public bool bConnected;
        private bool bFirstLoad = true;
        private int Interval = 3000;
        private int alertCount;

        /// <summary>
        /// Alert numbers in the order C_Toast knows them: the standard models' alerts, then the six
        /// pins of each 12V-2x6 connector.
        /// </summary>
        private enum AlertStatus : byte
        {
            OVP_12V,
            OVP_5V,
            OVP_3_3V,
            UVP_12V,
            UVP_5V,
            UVP_3_3V,
            OCP_12V,
            OCP_5V,
            OCP_3_3V,
            OCP_12V1,
            OCP_12V2,
            OCP_12V3,
            OCP_12V4,
            OCP_12V5,
            OPP,
            OTP,
            Fan,
            AC,
            OCP_12V2x6_1_1,
            OCP_12V2x6_1_2,
            OCP_12V2x6_1_3,
            OCP_12V2x6_1_4,
            OCP_12V2x6_1_5,
            OCP_12V2x6_1_6,
            OCP_12V2x6_2_1,
            OCP_12V2x6_2_2,
            OCP_12V2x6_2_3,
            OCP_12V2x6_2_4,
            OCP_12V2x6_2_5,
            OCP_12V2x6_2_6,
        }

        #region Data
        public double dTempValue_tfr = 0;
        public double dPowerOut_tfr = 0;
        public double dEff_tfr = 0;
        public double dFanSpeed_tfr = 0;
        public double dDCout12V = 0.0;
        public double dDCout12I = 0.0;
        public double dDCout5V = 0.0;
        public double dDCout5I = 0.0;
        public double dDCout3V = 0.0;
        public double dDCout3I = 0.0;
        public double dDCout12V1V = 0.0;
        public double dDCout12V1I = 0.0;
        public double dDCout12V2V = 0.0;
        public double dDCout12V2I = 0.0;
        public double dDCout12V3V = 0.0;
        public double dDCout12V3I = 0.0;
        public double dDCout12V4V = 0.0;
        public double dDCout12V4I = 0.0;
        public double dDCout12V5V = 0.0;
        public double dDCout12V5I = 0.0;

        private DataCenter.OCP_12V2x6_Status[] Connector_Status = new DataCenter.OCP_12V2x6_Status[2];
        private Dictionary<string, float> Profile_Data;
        private View_SamrtFAN_PCIE5 _View_SamrtFAN_PCIE5 = new View_SamrtFAN_PCIE5();
        public DispatcherTimer _timerProfile = new DispatcherTimer();
        #endregion

        public System.Threading.Thread Thread_Monitor;
        public UC_Dashboard_Page_PCIE5 _UC_Dashboard_Page_PCIE5;

        public UC_PSUMainWindow_PCIE5()
        {
            InitializeComponent();

            try
            {
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception)
                {
                    Log.RecordLogWriter("Lang error", true);
                }
            }
            if (resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 6:
                case 14:
                case 16:
                case 21:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 3:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 4:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 7:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 10:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 11:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/Stalker2.xaml", UriKind.RelativeOrAbsolute);
                    break;
                case 12:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                    break;
                default:
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                    break;
            }
            this.Resources.MergedDictionaries.Add(resImageDictionary);

            DataCenter.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;

            _UC_Dashboard_Page_PCIE5 = new UC_Dashboard_Page_PCIE5(this);
            cv_Dashboard_Page.Children.Add(_UC_Dashboard_Page_PCIE5);

            CheckDisplayDeviceType();

            _timerProfile.Interval = new TimeSpan(0, 0, 1, 0);
            _timerProfile.Tick += _timerProfile_Tick;

            Log.RecordLogWriter("PCIE5 init finish.");
        }

        private void CheckDisplayDeviceType()
        {
            if (!string.IsNullOrEmpty(DataCenter.sMKT_Name))
            {
                tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - " + DataCenter.sMKT_Name;
            }
            else
            {
                switch (DataCenter.deviceModel)
                {
                    case 3:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - MEG Ai1300TS PCIE5";
                        break;
                    case 4:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - MEG Ai1600TS PCIE5";
                        break;
                    default:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string;
                        break;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            CheckDisplayDeviceType();

            // Loaded fires each time the page re-enters the visual tree; the scan runs once.
            if (bFirstLoad == true)
            {
                ScanDev();
                bFirstLoad = false;
            }

            _View_SamrtFAN_PCIE5.UpdateBallColor();
            UpdateGraphic();
            _timerProfile.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _timerProfile.Stop();
        }

        #region SendCMD
        public string SendCMD(string sCMD)
        {
            byte[] CMD1 = System.Text.Encoding.ASCII.GetBytes(sCMD);
            byte[] bytRet = C_Client.SendData(DataCenter.ComponentID, CMD1);
            return System.Text.Encoding.UTF8.GetString(bytRet);
        }
        #endregion

        /// <summary>
        /// Asks the SDK plug-in whether the supply answers and, when it does, starts the monitor
        /// thread unless one is still running.
        /// </summary>
        public void ScanDev()
        {
            try
            {
                string Back_Msg_Scan = SendCMD("GetPSUSetting");
                if (Back_Msg_Scan == "Not connected device" || Back_Msg_Scan == "0" || Back_Msg_Scan == "1" || Back_Msg_Scan == string.Empty)
                {
                    bConnected = false;
                    Log.RecordLogWriter("PCIE5 scan device >> Device not connected.", true);
                    return;
                }

                bConnected = true;
                if (Thread_Monitor == null || Thread_Monitor.IsAlive == false)
                {
                    Thread_Monitor = new System.Threading.Thread(Monitor);
                    Thread_Monitor.IsBackground = true;
                    Thread_Monitor.Start();
                }
            }
            catch (Exception ex)
            {
                bConnected = false;
                Log.RecordLogWriter("PCIE5 get PSU setting fail. " + ex.Message, true);
            }
        }

        /// <summary>
        /// Background loop, one sample every Interval ms, until the SDK plug-in reports the device
        /// gone.
        /// </summary>
        private void Monitor()
        {
            while (bConnected)
            {
                try
                {
                    string sPSUData = SendCMD("GetPSUPCIE5Data");
                    if (sPSUData == "Not connected device")
                    {
                        bConnected = false;
                        break;
                    }

                    if (!string.IsNullOrEmpty(sPSUData) && sPSUData != "1" && sPSUData.IndexOf("null") < 0)
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        DataCenter.PSU_All psuInfo = serializer.Deserialize<DataCenter.PSU_All>(sPSUData);
                        GetPSUAlert_PCIE5 PSUalert = serializer.Deserialize<GetPSUAlert_PCIE5>(SendCMD("GetPSUPCIE5Alert"));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            GetPSUData(psuInfo, PSUalert);
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Log.RecordLogWriter("PCIE5 Monitor Exception: " + ex.ToString(), true);
                }

                System.Threading.Thread.Sleep(Interval);
            }

            Log.RecordLogWriter("PCIE5 Monitor end.");
        }

        /// <summary>
        /// Shows one sample. Runs on the UI thread. A zero in wattage, efficiency or temperature
        /// keeps the last nonzero value, as on the standard page.
        /// </summary>
        private void GetPSUData(DataCenter.PSU_All psuInfo, GetPSUAlert_PCIE5 PSUalert)
        {
            if (psuInfo.P_Out != 0)
            {
                dPowerOut_tfr = psuInfo.P_Out;
            }
            if (psuInfo.Eff != 0)
            {
                dEff_tfr = psuInfo.Eff;
            }
            if (psuInfo.Temp != 0)
            {
                dTempValue_tfr = psuInfo.Temp;
            }
            dFanSpeed_tfr = psuInfo.Fan_Speed;

            dDCout12V = Math.Round(psuInfo.V_Out_12, 1);
            dDCout12I = Math.Round(psuInfo.I_Out_12, 2);
            dDCout5V = Math.Round(psuInfo.V_Out_5, 2);
            dDCout5I = Math.Round(psuInfo.I_Out_5, 2);
            dDCout3V = Math.Round(psuInfo.V_Out_3_3, 2);
            dDCout3I = Math.Round(psuInfo.I_Out_3_3, 2);
            dDCout12V1V = psuInfo.V_Out_12V1;
            dDCout12V1I = psuInfo.I_Out_12V1;
            dDCout12V2V = psuInfo.V_Out_12V2;
            dDCout12V2I = psuInfo.I_Out_12V2;
            dDCout12V3V = psuInfo.V_Out_12V3;
            dDCout12V3I = psuInfo.I_Out_12V3;
            dDCout12V4V = psuInfo.V_Out_12V4;
            dDCout12V4I = psuInfo.I_Out_12V4;
            dDCout12V5V = psuInfo.V_Out_12V5;
            dDCout12V5I = psuInfo.I_Out_12V5;

            tb_content_Value_OutputWattage.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dPowerOut_tfr);
            tb_content_Value_PSUEfficiency.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(dEff_tfr, 1));
            tb_content_Value_FanSpeed.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", Math.Round(dFanSpeed_tfr, 0));
            tb_content_DC_Output_12V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12V);
            tb_content_DC_Output_12A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12I);
            tb_content_DC_Output_5V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout5V);
            tb_content_DC_Output_5A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout5I);
            tb_content_DC_Output_3V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout3V);
            tb_content_DC_Output_3A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout3I);
            Calculator_Temperature();

            if (PSUalert == null)
            {
                return;
            }

            ShowConnectorStatus(0, PSUalert._PCIE5_Status.Status_1, si_12V2x6_1);
            ShowConnectorStatus(1, PSUalert._PCIE5_Status.Status_2, si_12V2x6_2);

            if (PSUalert._NoAlert == true || PSUalert._Status == null)
            {
                alertCount = 0;
            }
            else
            {
                // Same pace as the standard page: an alert must stay about three minutes before
                // its toasts are shown, and then again every three minutes.
                alertCount += 3;
                if (alertCount >= 180)
                {
                    alertCount = 0;
                    for (int i = 0; i < PSUalert._Status.Length; i++)
                    {
                        C_Toast.ShowToast(((AlertStatus)PSUalert._Status[i]).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Marks a 12V-2x6 connector in alert and pops a notification when it leaves Normal.
        /// </summary>
        private void ShowConnectorStatus(int iConnector, DataCenter.OCP_12V2x6_Status status, UC_PCIE5_StatusIndictor indicator)
        {
            indicator.IsAlert = status != DataCenter.OCP_12V2x6_Status.Normal;
            if (status != DataCenter.OCP_12V2x6_Status.Normal && Connector_Status[iConnector] == DataCenter.OCP_12V2x6_Status.Normal)
            {
                NotificationWindow _notification = new NotificationWindow()
                {
                    TitleText = tb_Title_Name.Text,
                    MessageText = "12V-2x6 #" + (iConnector + 1).ToString() + ": " + status.ToString(),
                };
                _notification.Show();
            }
            Connector_Status[iConnector] = status;
        }

        private void Calculator_Temperature()
        {
            if (DataCenter.PELRAVELTempUnit == 1)
            {
                double dFahrenheit = Math.Round(((dTempValue_tfr * 9 / 5) + 32), 0, MidpointRounding.AwayFromZero);
                tb_content_Value_Temperature.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", dFahrenheit);
                tb_Temperature_Unit.Text = this.TryFindResource("Str_tb_Unit_Fahrenheit") as string;
            }
            else
            {
                tb_content_Value_Temperature.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", dTempValue_tfr);
                tb_Temperature_Unit.Text = this.TryFindResource("Str_tb_Unit_Celsius") as string;
            }
        }

        private void Bt_Dashboard_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            cv_Dashboard_Page.Visibility = Visibility.Visible;
        }

        private void Bt_PortInfo_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            gr_PopPSUPortInfo.Visibility = Visibility.Visible;
        }

        private void Bt_Warnning_Close_Click(object sender, RoutedEventArgs e)
        {
            WarnningDTMaskCanvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sends {"bBUZZER_Mute":true}: the SDK plug-in silences the supply's buzzer.
        /// </summary>
        private void Bt_BUZZER_Mute_Click(object sender, RoutedEventArgs e)
        {
            SetBUZZER_Mute_PCIE5 _SetBUZZER = new SetBUZZER_Mute_PCIE5()
            {
                bBUZZER_Mute = true,
            };
            SendCMD(new JavaScriptSerializer().Serialize(_SetBUZZER));
        }

        #region Usage chart
        private void _timerProfile_Tick(object sender, EventArgs e)
        {
            UpdateGraphic();
        }

        private void ProfileRead()
        {
            try
            {
                string Back_Msg = SendCMD("GetProfileData");
                if (Back_Msg != "1" && Back_Msg != "Not connected device" && Back_Msg.IndexOf("null") < 0)
                {
                    GetProfileData Profile = new JavaScriptSerializer().Deserialize<GetProfileData>(Back_Msg);
                    if (Profile != null)
                    {
                        Profile_Data = Profile._Profile_Data;
                    }
                }
                else
                {
                    Profile_Data = new Dictionary<string, float>();
                    for (int i = 0; i < 7 * 2; i++)
                    {
                        Profile_Data.Add(i.ToString(), (float)0);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("PCIE5 ProfileRead() exception: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Plots the last seven daily kWh entries as balls 1 to 7 and the entry before them as
        /// ball 0, as the standard page does.
        /// </summary>
        private void UpdateGraphic()
        {
            ProfileRead();
            if (Profile_Data == null || Profile_Data.Count < 8)
            {
                return;
            }

            try
            {
                Canvas_SmartMode.Children.Clear();
                int kWh_Count = Profile_Data.Count - 1;
                for (int kWh_Date_Count = 0; kWh_Date_Count < 7; kWh_Date_Count++)
                {
                    _View_SamrtFAN_PCIE5.SetSmartBall(kWh_Date_Count + 1, (kWh_Date_Count * 10 + 9.75), Profile_Data.ElementAt(kWh_Count - (6 - kWh_Date_Count)).Value);
                }
                _View_SamrtFAN_PCIE5.SetSmartBall(0, 0, Profile_Data.ElementAt(kWh_Count - 7).Value);
                Canvas_SmartMode.Children.Add(_View_SamrtFAN_PCIE5);
            }
            catch (Exception ex)
            {
                Log.RecordLogWriter("PCIE5 UpdateGraphic() exception: " + ex.ToString(), true);
            }
        }
        #endregion
    }
}

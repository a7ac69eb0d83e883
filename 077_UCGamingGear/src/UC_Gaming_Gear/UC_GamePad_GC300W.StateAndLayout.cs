using CommonAPI;
using RawInput_dll;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using HidSharp;
using HidSharp.Reports.Input;
using System.Windows.Automation.Peers;
using Debug = System.Diagnostics.Debug;
using System.Runtime.CompilerServices;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_GC300W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_GC300W : UserControl
    {
        //Controller
        bool hcConnect = false;

        //Stick Common
        public enum StickMode
        { StandardRadial, LinearRadial, EnhancedRadial, AxialRadial };

        //Trigger common
        private enum Trigger_Effect
        {
            Effect_Invalid = 0,
            Effect_Trigger,
            Effect_Vibration,
        };

       

        /// <summary>
        /// Holds hex command strings, one per event kind, plus the text shown with the reply.
        /// </summary>
        public class struct_CVCmd_JSON
        {
            public string StandbyMode_CmdStr { get; set; }
            public string StartUpMode_CmdStr { get; set; }
            public string LowBattery_CmdStr { get; set; }
            //顯示於回應描述訊息的文字
            public string ExplainCmd_CmdStr { get; set; }
        }

        /// <summary>
        /// Only 0 and 1 fill the command strings; any other value returns an object whose strings
        /// are all null, so callers must check before sending. The two cases differ only in the
        /// last byte of each command.
        /// </summary>
        public struct_CVCmd_JSON Feature_Setting_Action(byte Xinput)
        {
            struct_CVCmd_JSON Temp = new struct_CVCmd_JSON();

            switch (Xinput)
            {
                case 0:
                    //進入休眠指定的事件處理
                    Temp.StandbyMode_CmdStr = "49504801010000000080028a055000000002";
                    //開機自動模式指定的事件處理
                    Temp.StartUpMode_CmdStr = "49504801020000000080028a055000000002";
                    //低電量指定的事件處理
                    Temp.LowBattery_CmdStr = "49504801030000000080028a055000000002";
                    //顯示於回應描述訊息的文字
                    Temp.ExplainCmd_CmdStr = "";
                    break;
                case 1:
                    //進入休眠指定的事件處理
                    Temp.StandbyMode_CmdStr = "49504801010000000080028a055000000000";
                    //開機自動模式指定的事件處理
                    Temp.StartUpMode_CmdStr = "49504801020000000080028a055000000000";
                    //低電量指定的事件處理
                    Temp.LowBattery_CmdStr = "49504801030000000080028a055000000000";
                    //顯示於回應描述訊息的文字
                    Temp.ExplainCmd_CmdStr = "";
                    break;
            }

            //回應指令回傳
            return Temp;
        }

        /// <summary>
        /// Returns true only when the reply matches one of the six known strings exactly; the
        /// outcome text is always set to empty on a match and left untouched otherwise.
        /// </summary>
        public bool Xinput_Setting_Report_Action(byte[] aryBuffers, int BytesRead, ref string sReportExplainCmd)
        {
            //判斷命令是否有結果回傳

            //進入休眠指定的事件處理
            if ("49504801010000000029028A055000000000" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            else if ("49504801010000000029028A055000000002" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            //開機自動模式指定的事件處理
            else if ("49504801020000000029028A055000000000" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            else if ("49504801020000000029028A055000000002" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            //低電量指定的事件處理
            else if ("49504801030000000029028A055000000000" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            else if ("49504801030000000029028A055000000002" == $"{this.ByteToHex(aryBuffers, 0, 19)}")
            {
                //顯示於回應描述訊息的文字
                sReportExplainCmd = "";

                return true;
            }
            //Common        
            else { return false; }
        }

        //Common
        private static MainWindow _MainWindow;
        private static UC_INFO _UC_INFO;
        private static Dictionary<string, int> _VidPid = new Dictionary<string, int>();

#if OTHER_VERSION
        //STICK
        #region --- API static Parameter ---
        static AxisMapper_StickAxisModifier StickAxisModifierID;
        static AxisMapper_StickAxisModifier CustomStickAxisModifierID;
        private static AxisMapper_ControllerSetting ControllerSettingData;
        private static AxisMapper_ControllerSetting CustomSettingData;
        #endregion

#endif

        //Version
        private Version Current_Version;
        private static string Proc_Release_API_FilePath;

#if OTHER_VERSION
        //以模擬輸入API操作 Snack 的基本資訊(模擬器設定變數)
        private static _IDSnack _frmSnack_JoyStick_Output_ID, _frmSnack_Stick_Extend_ID, _frmSnack_Disconnect_Device_ID, _frmSnack_Flash_Notification_ID;
#endif

        //Common value
        public enum EffectType
        {
            Effect_Invalid = 0,
            Effect_Stick,
            Effect_Trigger,
            Effect_Vibration
        };

        public enum Read_Arrary { JSON, VGP_Start, VGP_End, PSV, Mapping, USERVGP };
        public enum Output_Arrary { SHADOW, VGP_Start, VGP_End, PSV, Mapping, USERVGP_Start, USERVGP_End, SHADOW_STALKER2 };

        //Trigger common
        //0.0 ~ 1.0 ms to 0 ~ 255
        double CVT_UINT8_TO_DOUBLE = 255.0f / 1.0f;

        //Trigger Value
        private static byte LeftTrigger_Start_Value = 0;
        private static byte LeftTrigger_End_Value = 255;
        private static byte RightTrigger_Start_Value = 0;
        private static byte RightTrigger_End_Value = 255;
        //Trigger Mode
        private static bool Trigger_Lock_Left, Trigger_Lock_Right;
        //Vibration Value
        private static byte Left_Impulse_Trigger_Value, Right_Impulse_Trigger_Value, Left_Impulse_Motor_Value, Right_Impulse_Motor_Value, Mapping_Motor_Value = 255;


        public string VIGEM_Device_INF = null;
        public string VIGEM_USB_VID = null;
        public string VIGEM_USB_PID = null;
        public string VIGEM_USB_InstanceID = null;

        private void Set_Uninitialized()
        {
            #region --- Setting UI Area ---
            // Clearing ItemsSource empties the profile list until profiles are loaded again.
            ComboBox_Profile.ItemsSource = null;

            Device_Image.Visibility = Visibility.Visible;
            Device_Image_STALKER2.Visibility = Visibility.Hidden;
            // Pack URIs use Global.Ver as the assembly name, so images load only when Global.Ver
            // matches the assembly that holds the Images folder.
            Device_Accurate.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_Accurate.png"));

            INFO_LefttStick_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_LeftStick.png"));
            INFO_LefttStick_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_LeftStick_VPID.png"));
            INFO_RightStick_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_RightStick.png"));
            INFO_RightStick_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_RightStick_VPID.png"));

            INFO_LefttTrigger_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/L2_Icon.png"));
            INFO_LefttTrigger_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/L2_Icon_VPID.png"));
            INFO_RightTrigger_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/R2_Icon.png"));
            INFO_RightTrigger_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/R2_Icon_VPID.png"));

            INFO_LeftImpulseTrigger_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_AL.png"));
            INFO_LeftImpulseTrigger_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_AL_VPID.png"));
            INFO_RightImpulseTrigger_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_AR.png"));
            INFO_RightImpulseTrigger_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_AR_VPID.png"));
            INFO_LeftImpulseMotor_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_ML.png"));
            INFO_LeftImpulseMotor_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_ML_VPID.png"));
            INFO_RightImpulseMotor_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_MR.png"));
            INFO_RightImpulseMotor_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_MR_VPID.png"));

            INFO_Mapping_Image.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_Bottom.png"));
            INFO_Mapping_Image_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_Bottom_VPID.png"));

            // The mapping buttons stay disabled until the control is initialized again with a
            // device.
            INFO_RightMapping_Button.IsEnabled = false;
            INFO_LeftMapping_Button.IsEnabled = false;
            INFO_RightMapping_Button_STALKER2.IsEnabled = false;
            INFO_LeftMapping_Button_STALKER2.IsEnabled = false;
            #endregion
            #region --- Configuration UI Area ---
            Image_Vibration.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_base.png"));
            Image_Vibration_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_base_VPID.png"));

            STICK_DeviceImgae.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_Right.png"));
            STICK_DeviceImgae_STALKER2.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/RC300_VPID_Right.png"));

            STICK_LeftSTICK.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/L_Stick.gif"));
            STICK_RightSTICK.Source = new BitmapImage(new Uri(@"pack://application:,,,/" + Global.Ver + ";component/Images/R_Stick.gif"));

            ImageBrush imageBrushb = new ImageBrush();
            imageBrushb.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(@"pack://application:,,,/" + Global.Ver + ";component/Images/LBL_RBL.png");
            INFO_LeftTriggerINFO.Background = imageBrushb;
            ImageBrush imageBrushc = new ImageBrush();
            imageBrushc.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(@"pack://application:,,,/" + Global.Ver + ";component/Images/RBL_RBL.png");
            INFO_RightTriggerINFO.Background = imageBrushc;

            Trtgger_DeviceImage_Left.Source = new BitmapImage(new Uri(string.Format(@"pack://application:,,,/" + Global.Ver + ";component/Images/MODE_BL.png")));
            Trtgger_DeviceImage_Right.Source = new BitmapImage(new Uri(string.Format(@"pack://application:,,,/" + Global.Ver + ";component/Images/MODE_BR.png")));

            Timebox_30.IsEnabled = false;
            Caret_30.Visibility = Visibility.Hidden;
            Slider_OSD_Opacity.IsEnabled = false;
            Button_OSDOpacitySetting.IsEnabled = false;
            CheckBox_LowbatteryOSD.IsEnabled = false;
            Timebox_20.IsEnabled = false;
            Caret_20.Visibility = Visibility.Hidden;
            Timebox_10.IsEnabled = false;
            Caret_10.Visibility = Visibility.Hidden;

            Border_Disable_Rename.IsEnabled = false;
            #endregion
        }

        public void Set_Default()
        {
            #region --- Function State ---
            DragonEmu_API.OpenXInput();

            // The flags and buffers are reset before the layout values, so no stale state from the
            // last device carries over.
            this.flush_Recheck = false;
            this.Power_Flash_Event = false;

            // The 64-byte buffers match the size of the HID reports used by the rest of the code
            // here.
            this.UnRead_Trigger = new byte[64];

            this.UnRead_Input = new byte[64];

            this.SDL_bIS_Emulation_Module_Trigger = false;

            this.SDL_bIS_Extend_Trigger = false;

            this.IS_Direct_Input = false;

            this.SDL_First_Trigger = false;

            this.Trigger_Report_Rate = 0;

            this.Output_Report_Rate = 0;

            this.mode_MappingKey = GC300W_MAPPING.Stick_Left.ToString();
            #endregion
            #region --- Initial Value ---
            //DS4 REPORT OUTPUT

            CommonAPI_Controller.hidReport_Input_Gamepad_Windows = new byte[64];

            CommonAPI_Controller.hidReport_Input_Gamepad_Backup_Left = new byte[64];


            CommonAPI_Controller.hidReport_Input_Gamepad_Backup_Right = new byte[64];

            UnPlug_Job = null;

            UnPlug_Flash_Job = null;

            First_Button_X = true;

            First_Button_Y = true;

            LED_Windows_Update_Job = null;

            hcConnect = false;

            TouchPredicted_LeftClicked_Job = null;

            TouchPredicted_RightClicked_Job = null;

            Thumb_LX_Value_FULL_CV_Y_Job = null;

            Thumb_LX_Value_FULL_UnCV_Y_Job = null;

            Thumb_LX_Value_FULL_CV_X_Job = null;

            Thumb_LX_Value_FULL_UnCV_X_Job = null;

            Thumb_RX_Value_FULL_CV_Y_Job = null;

            Thumb_RX_Value_FULL_UnCV_Y_Job = null;

            Thumb_RX_Value_FULL_CV_X_Job = null;

            Thumb_RX_Value_FULL_UnCV_X_Job = null;


            RenameApply_Job = null;
            #endregion
            #region --- COMMON SETTING ---
           this.LITTLE_BREADTH_PX = 20;

            this.BREADTH_PX = 305;

            this.Mapping_ui_checked_Flag = 1;

            this.pictureBox_392 = null;

            this.pictureBox_771 = null;

            this.fakexbox131 = null;

            this.fakexbox130 = null;

            this.ControllerPhyCnt = 0;

            this.CurrMTPerTouch = new List<DragonEmu.MultiTouchData>();

            limiting.Start();

            // The plug-in's main view is a UserControl in the centre's window, so it is taken as it
            // is rather than through Window.GetWindow.
            _MainWindow = Global.mainwindow;

            Output_DeviceType = "";

            GamePad_PidVid_Change = false;

            ds4_Input_Output_Report_Change = false;
            #endregion
            #region --- RadioButton ---
            DragonEmu_API.light_finish = false;
            #endregion
            #region --- Trigger ---
            this.enable_TriggerMode = false;
            this.enable_UIControl = false;
            this.flush_Trigger_Func = false;
            this.TimeQueue_Trigger = new List<byte>();

            this.Trigger_Left_Sync_Statue = false;
            this.Trigger_Right_Sync_Statue = false;

            CopyTrigger_Data_Value = new byte[7];
            Trigger_Protector_Statue_Left = false;
            Trigger_Protector_Statue_Right = false;

            // Each trigger keeps seven range entries, and all of them start at 12.
            this.Left_Trigger_Range[0] = Left_Trigger_Range[1] = Left_Trigger_Range[2] = Left_Trigger_Range[3] = Left_Trigger_Range[4] = Left_Trigger_Range[5] = Left_Trigger_Range[6] = 12;
            this.Right_Trigger_Range[0] = Right_Trigger_Range[1] = Right_Trigger_Range[2] = Right_Trigger_Range[3] = Right_Trigger_Range[4] = Right_Trigger_Range[5] = Right_Trigger_Range[6] = 12;

            Trigger_ImageBrush_Enlarge_X.Story_ImageBrush_ScaleXU.Value = 0.07f;
            Trigger_ImageBrush_Enlarge_X.Action_ImageBrush_ScaleXU.Value = 0.07f;
            Trigger_ImageBrush_Enlarge_X.Trigger_ImageBrush_ScaleXU.Value = 0f;

            LeftTrigger_Start_Value = 0;
            LeftTrigger_End_Value = 255;
            RightTrigger_Start_Value = 0;
            RightTrigger_End_Value = 255;

            // The sliders work in percent (0..100) while the stored start and end values are bytes
            // (0..255). Both pairs are reset together so that 0 and 100 percent match 0 and 255.
            LeftTriggerRangeSlider.LowerValue = 0;
            LeftTriggerRangeSlider.UpperValue = 100;
            RightTriggerRangeSlider.LowerValue = 0;
            RightTriggerRangeSlider.UpperValue = 100;

            // Runs after the slider bounds are reset, so the UI is refreshed with the default
            // range.
            Slider_UI_Control_Trigger_Left(false);
            Slider_UI_Control_Trigger_Right(false);
            Trigger_Lock_Left = false;
            Trigger_Lock_Right = false;
            #endregion
            #region --- Vibration ---
            this.enable_VebrationMode = false;

            CopyImpulseTrigger_Data_Value = new byte[2];
            Impulse_Protector_Statue = false;
            Left_Impulse_Trigger_Value = 255;
            Right_Impulse_Trigger_Value = 255;

            // The assignment chains from right to left, so all three motors end at 255.
            Mapping_Motor_Value = Right_Impulse_Motor_Value = Left_Impulse_Motor_Value = 255;
            // RumbleMotor has to have at least four entries or these writes throw.
            RumbleMotor[0] = 0;
            RumbleMotor[1] = 0;
            RumbleMotor[2] = 0;
            RumbleMotor[3] = 0;
            #endregion
            #region --- Feature Preview ---
            // Built from the control's Name, so the name must be set before Set_Default runs.
            Dragon_Preview = new DragonPreview(this.Name.ToString());

            this.MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_X_ENABLE = 0;
            this.MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_Y_ENABLE = 0;
            this.DEVICE_LOCK = false;
            this.MACRO_ASTERISK_ENABLE = false;
            #endregion
            #region --- Profile ---
            ds4_Input_Output_Report_Change = false;
            this.DS4_Remap_Mode = false;
            // Emulation is switched on by default, and the DS4 type is read from user settings
            // each time defaults are applied.
            Emulation_statue = true;
            Emulation_DS4_Type = Properties.Settings.Default.Emulation_DS4_Type;
            USERPIC_NAME = Path.Combine(Global.APP_LocalAppData_Picture_PATH, "User_Icon.png");
            #endregion
      }

        #region Function 

        public string StandardJSON_TAG = "";
        public string CustomJSON_TAG = "";

        public void Flush_TextRename(string _Profilepath)
        {
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Each byte becomes two uppercase hex
        /// digits, so { 0x0A, 0xFF } gives "0AFF". Strings are joined one by one, so the cost grows
        /// with the square of the length.
        /// </summary>
        public string SDL_ByteToHex(byte[] bytes)

        {

            string returnStr = "";

            if (bytes != null)

            {

                for (int i = 0; i < bytes.Length; i++)

                {
                    returnStr += bytes[i].ToString("X2");

                }

            }

            return returnStr;

        }

        #endregion

        #region --- Layout ---
        internal Canvas Canvas_PopContent;
        internal Canvas Canvas_Commands_MainItem;
        internal RadioButton RadioButton_INFO;
        internal RadioButton RadioButton_MAPPING;
        internal RadioButton RadioButton_VIBRATION;
        internal RadioButton RadioButton_TRIGGER;
        internal Button Button_Close;
        internal ComboBox ComboBox_Profile;

        //INFO
        internal Canvas Canvas_INFO;
        internal Image Device_Image;
        internal Image Device_Image_STALKER2;
        internal Image Device_Accurate;
        internal Image INFO_LefttStick_Image;
        internal Image INFO_LefttStick_Image_STALKER2;
        internal Image INFO_RightStick_Image;
        internal Image INFO_RightStick_Image_STALKER2;
        internal Border INFO_LeftStickINFO;
        internal TextBlock INFO_LeftStickINFO_Title;
        internal TextBlock INFO_LeftStickINFO_DeadZoneTitle;
        internal TextBlock INFO_LeftStickINFO_OuterThresholdTitle;
        internal TextBlock INFO_LeftStickINFO_ResponseCurveTitle;
        internal TextBlock INFO_LeftStickINFO_DeadZoneValue;
        internal TextBlock INFO_LeftStickINFO_DeadZonePercent;
        internal TextBlock INFO_LeftStickINFO_OuterThresholdValue;
        internal TextBlock INFO_LeftStickINFO_OuterThresholdPercent;
        internal TextBlock INFO_LeftStickINFO_ResponseCurveValue;
        internal Border INFO_RightStickINFO;
        internal TextBlock INFO_RightStickINFO_Title;
        internal TextBlock INFO_RightStickINFO_DeadZoneTitle;
        internal TextBlock INFO_RightStickINFO_OuterThresholdTitle;
        internal TextBlock INFO_RightStickINFO_ResponseCurveTitle;
        internal TextBlock INFO_RightStickINFO_DeadZoneValue;
        internal TextBlock INFO_RightStickINFO_DeadZonePercent;
        internal TextBlock INFO_RightStickINFO_OuterThresholdValue;
        internal TextBlock INFO_RightStickINFO_OuterThresholdPercent;
        internal TextBlock INFO_RightStickINFO_ResponseCurveValue;
        internal Button INFO_LeftStick_Button;
        internal Button INFO_RightStick_Button;
        internal Button INFO_LeftStick_Button_STALKER2;
        internal Button INFO_RightStick_Button_STALKER2;
        internal Image INFO_LefttTrigger_Image;
        internal Image INFO_RightTrigger_Image;
        internal Image INFO_LefttTrigger_Image_STALKER2;
        internal Image INFO_RightTrigger_Image_STALKER2;
        internal Border INFO_LeftTriggerINFO;
        internal TextBlock INFO_LeftTriggerINFO_Title;
        internal TextBlock INFO_LeftTriggerINFO_Start;
        internal TextBlock INFO_LeftTriggerINFO_End;
        internal TextBlock INFO_LeftTriggerINFO_StartValue;
        internal TextBlock INFO_LeftTriggerINFO_StartPercent;
        internal TextBlock INFO_LeftTriggerINFO_EndValue;
        internal TextBlock INFO_LeftTriggerINFO_EndPercent;
        internal Border INFO_RightTriggerINFO;
        internal TextBlock INFO_RightTriggerINFO_Title;
        internal TextBlock INFO_RightTriggerINFO_Start;
        internal TextBlock INFO_RightTriggerINFO_End;
        internal TextBlock INFO_RightTriggerINFO_StartValue;
        internal TextBlock INFO_RightTriggerINFO_StartPercent;
        internal TextBlock INFO_RightTriggerINFO_EndValue;
        internal TextBlock INFO_RightTriggerINFO_EndPercent;
        internal Button INFO_LeftTrigger_Button;
        internal Button INFO_RightTrigger_Button;
        internal Image INFO_LeftImpulseTrigger_Image;
        internal Image INFO_RightImpulseTrigger_Image;
        internal Image INFO_LeftImpulseMotor_Image;
        internal Image INFO_RightImpulseMotor_Image;
        internal Image INFO_LeftImpulseTrigger_Image_STALKER2;
        internal Image INFO_RightImpulseTrigger_Image_STALKER2;
        internal Image INFO_LeftImpulseMotor_Image_STALKER2;
        internal Image INFO_RightImpulseMotor_Image_STALKER2;
        internal Border INFO_RightImpulseTriggerINFO;
        internal TextBlock INFO_RightImpulseTriggerINFO_Title;
        internal TextBlock INFO_RightImpulseTriggerINFO_DeadZoneTitle;
        internal TextBlock INFO_RightImpulseTriggerINFO_VibrationStrengthValue;
        internal TextBlock INFO_RightImpulseTriggerINFO_VibrationStrengthPercent;
        internal Border INFO_LeftImpulseTriggerINFO;
        internal TextBlock INFO_LeftImpulseTriggerINFO_Title;
        internal TextBlock INFO_LeftImpulseTriggerINFO_DeadZoneTitle;
        internal TextBlock INFO_LeftImpulseTriggerINFO_VibrationStrengthValue;
        internal TextBlock INFO_LeftImpulseTriggerINFO_VibrationStrengthPercent;
        internal Border INFO_RightImpulseMotorINFO;
        internal TextBlock INFO_RightImpulseMotorINFO_Title;
        internal TextBlock INFO_RightImpulseMotorINFO_DeadZoneTitle;
        internal TextBlock INFO_RightImpulseMotorINFO_VibrationStrengthValue;
        internal TextBlock INFO_RightImpulseMotorINFO_VibrationStrengthPercent;
        internal Border INFO_LeftImpulseMotorINFO;
        internal TextBlock INFO_LeftImpulseMotorINFO_Title;
        internal TextBlock INFO_LeftImpulseMotorINFO_DeadZoneTitle;
        internal TextBlock INFO_LeftImpulseMotorINFO_VibrationStrengthValue;
        internal TextBlock INFO_LeftImpulseMotorINFO_VibrationStrengthPercent;
        internal Button INFO_RightImpulseTrigger_Button;
        internal Button INFO_LeftImpulseTrigger_Button;
        internal Button INFO_RightImpulseMotor_Button;
        internal Button INFO_LeftImpulseMotor_Button;
        internal Button INFO_RightImpulseTrigger_Button_STALKER2;
        internal Button INFO_LeftImpulseTrigger_Button_STALKER2;
        internal Button INFO_RightImpulseMotor_Button_STALKER2;
        internal Button INFO_LeftImpulseMotor_Button_STALKER2;
        internal Image INFO_Mapping_Image;
        internal Image INFO_Mapping_Image_STALKER2;
        internal Border INFO_MappingINFO;
        internal TextBlock INFO_MappingINFO_Title;
        internal TextBlock INFO_MappingINFO_M1Title;
        internal TextBlock INFO_MappingINFO_M2Title;
        internal TextBlock INFO_MappingINFO_M3Title;
        internal TextBlock INFO_MappingINFO_M4Title;
        internal TextBlock INFO_Mapping_M1Value;
        internal TextBlock INFO_Mapping_M2Value;
        internal TextBlock INFO_Mapping_M3Value;
        internal TextBlock INFO_Mapping_M4Value;
        internal Button INFO_RightMapping_Button;
        internal Button INFO_LeftMapping_Button;
        internal Button INFO_RightMapping_Button_STALKER2;
        internal Button INFO_LeftMapping_Button_STALKER2;
        internal TextBlock Label_Version;

        //MAPPING
        internal Canvas Canvas_MAPPING;
        internal ComboBox ComboBox_M1;
        internal Border ComboBox_M1_ButtonMap_Title;
        internal ComboBox ComboBox_M1_ButtonMap;
        internal ComboBox ComboBox_M1_StickMap;
        internal ComboBox ComboBox_M2;
        internal Border ComboBox_M2_ButtonMap_Title;
        internal ComboBox ComboBox_M2_ButtonMap;
        internal ComboBox ComboBox_M2_StickMap;
        internal Image GamePad_mapping_png;
        internal ComboBox ComboBox_M3;
        internal Border ComboBox_M3_ButtonMap_Title;
        internal ComboBox ComboBox_M3_ButtonMap;
        internal ComboBox ComboBox_M3_StickMap;
        internal ComboBox ComboBox_M4;
        internal Border ComboBox_M4_ButtonMap_Title;
        internal ComboBox ComboBox_M4_ButtonMap;
        internal ComboBox ComboBox_M4_StickMap;
        internal Border Mapping_Hint;

        //VIBRATION
        internal Canvas Canvas_VIBRATION;
        internal Image Image_Vibration;
        internal Image Image_Vibration_STALKER2;
        internal Slider Slider_LeftImpluseTrigger;
        internal TextBox Slider_LeftImpluseTrigger_Valuebox;
        internal Border Caret_TL;
        internal Border Vibration_Hint;
        internal Slider Slider_LeftRumbleMotor;
        internal TextBox Slider_LeftRumbleMotor_Valuebox;
        internal Border Caret_BL;
        internal Slider Slider_RightImpluseTrigger;
        internal TextBox Slider_RightImpluseTrigger_Valuebox;
        internal Border Caret_TR;
        internal Slider Slider_RightRumbleMotor;
        internal TextBox Slider_RightRumbleMotor_Valuebox;
        internal Border Caret_BR;
        internal Button Button_Trigger_Basic;
        internal Button Button_Trigger_Default;

        //STICK
        internal Canvas Canvas_STICK;
        internal Image STICK_DeviceImgae;
        internal Image STICK_DeviceImgae_STALKER2;
        internal Image STICK_LeftSTICK;
        internal Image STICK_RightSTICK;
        internal RadioButton STICK_Button_Left;
        internal RadioButton STICK_Button_Right;
        internal TextBlock STICK_Title;
        internal ComboBox STICK_ComboBox_Mode;
        internal TextBlock STICK_INFO_LeftStickINFO_ResponseCurveTitle;
        internal TextBlock STICK_INFO_LeftStickINFO_OuterThresholdChartTitle;
        internal StickControl STICK_ValueChart;
        internal TextBlock STICK_DeadZoneChartTitle;
        internal TextBlock STICK_DeadZoneTitle;
        internal TextBlock STICK_DeadZoneSliderMinText;
        internal Slider STICK_Slider_DeadZone;
        internal TextBlock STICK_DeadZoneSliderMaxText;
        internal TextBlock STICK_OurterThresholdTitle;
        internal TextBlock STICK_OuterThresholdSliderMinText;
        internal Slider STICK_Slider_OuterThreshold;
        internal TextBlock STICK_OuterThresholdSliderMaxText;

        //TRIGGER
        internal Canvas Canvas_TRIGGER;
        internal Image TriggerLock_Left_Image;
        internal Image TriggerLock_Right_Image;
        internal Image Trtgger_DeviceImage_Left;
        internal Image Trtgger_DeviceImage_Right;
        internal DoubleSlider LeftTriggerRangeSlider;
        internal DoubleSlider RightTriggerRangeSlider;
        internal CheckBox Trigger_Sync_Left_checkbox;
        internal CheckBox Trigger_Sync_Right_checkbox;
        internal Border Trigger_Hint_Left_Cover;
        internal Border Trigger_Hint_Left;
        internal Border Trigger_Hint_Right_Cover;
        internal Border Trigger_Hint_Right;
        internal Border Trigger_Hint;

        //POWER
        internal Canvas Canvas_POWER;
        internal TextBlock UI_LBOSD_Textblock;
        internal CheckBox CheckBox_LowbatteryOSD;
        internal TextBlock Textblock_OSDOpacitySetting;
        internal Button Button_OSDOpacitySetting;
        internal TextBlock Textblock_OSDAlertSetting;
        internal Button Button_OSDAlertSetting;
        internal Border OSD_Alert_Message;
        internal TextBox Timebox_30;
        internal Border Caret_30;
        internal Storyboard CaretStoryBoard_30;
        internal TextBox Timebox_20;
        internal Border Caret_20;
        internal Storyboard CaretStoryBoard_20;
        internal TextBox Timebox_10;
        internal Border Caret_10;
        internal Storyboard CaretStoryBoard_10;
        internal Border OSDOpacity_Popup;
        internal Slider Slider_OSD_Opacity;
        internal Border Power_Hint_WD;
        internal Border Power_Hint_W;
        internal CheckBox Button_Rename;
        internal TextBox TextBox_Rename;
        internal Border Border_Disable_Rename;
        internal Border Border_Caret;
        internal BeginStoryboard CaretStoryBoard;
        internal System.Windows.Shapes.Rectangle Bottom_Line;
        internal Border Unplug_Warning;

        //Calibration
        internal Canvas Manual_Calibration_Canvas;
        internal Image Manual_Calibration_Gamepad_Image;
        internal Image Manual_Calibration_Gamepad_Left;
        internal Image Manual_Calibration_Gamepad_Right;
        internal TextBlock Manual_Calibration_Gampad_Test_WarnMessage;
        internal TextBlock Manual_Calibration_Gampad_Test_HintMessage_1;
        internal Button Manual_Calibration_Button_Cancel;
        internal Canvas Manual_Calibration_Fail_Canvas;
        internal Image Manual_Calibration_Gamepad_Fail_Image;
        internal Image Manual_Calibration_Gampad_Fail_Warn;
        internal TextBlock Manual_Calibration_Gampad_Fail_WarnMessage;
        internal TextBlock Manual_Calibration_Gampad_Fail_HintMessage_1;
        internal TextBlock Manual_Calibration_Gampad_Fail_HintMessage_2;
        internal Button Manual_Calibration_Button_Fail_Cancel;
        internal Button Manual_Calibration_Button_Fail_Retry;
        internal Canvas Manual_Calibration_Success_Canvas;
        internal Image Manual_Calibration_Gampad_Success_Image;
        internal TextBlock Manual_Calibration_Gampad_Success_WarnMessage;
        internal Canvas Auto_Calibration_Canvas;
        internal Image Auto_Calibration_Image;
        internal TextBlock Auto_Calibration_WarnMessage;
        internal TextBlock Auto_Calibration_HintMessage_1;
        internal TextBlock Auto_Calibration_HintMessage_2;
        internal Button Auto_Calibration_Cancel;
        internal Button Auto_Calibration_OK;

        //TEST
        internal Canvas Test_Canvas;
        internal Image Gamepad_Image;
        internal GamePad_Circle TestCircle_Left;
        internal GamePad_Circle TestCircle_Right;
        internal Image Gamepad_Warn;
        internal TextBlock Gampad_Test_WarnMessage;
        internal StackPanel TEST_Hint;
        internal TextBlock Gampad_Test_HintMessage;
        internal StackPanel TEST_Hint_Failed;
        internal TextBlock Gampad_Test_HintMessage_1;
        internal TextBlock Gampad_Test_HintMessage_2;
        internal Button Button_Cancel;
        internal Button Button_Retry;

        /// <summary>
        /// Adds the element to the parent and returns it so the caller can keep a reference.
        /// Elements added later are drawn on top of earlier ones in the same panel.
        /// </summary>
        private static T Place<T>(Panel parent, T element) where T : UIElement
        {
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Each Place_*_Button helper wires the same hover and click handlers, so every button of a
        /// kind behaves the same.
        /// </summary>
        private Button Place_Stick_Button(Panel parent)
        {
            Button button = Place(parent, new Button());
            button.MouseEnter += INFO_Stick_Button_MouseEnter;
            button.MouseLeave += INFO_Stick_Image_MouseLeave;
            button.Click += RadioButton_STICK_Click;
            return button;
        }

        private Button Place_Trigger_Button(Panel parent)
        {
            Button button = Place(parent, new Button());
            button.MouseEnter += INFO_Trigger_Button_MouseEnter;
            button.MouseLeave += INFO_Trigger_Button_MouseLeave;
            button.Click += RadioButton_TRIGGER_Click;
            return button;
        }

        private Button Place_Impulse_Button(Panel parent)
        {
            Button button = Place(parent, new Button());
            button.MouseEnter += INFO_Impulse_Button_MouseEnter;
            button.MouseLeave += INFO_Impulse_Button_MouseLeave;
            button.Click += RadioButton_VIBRATION_Click;
            return button;
        }

        private Button Place_Mapping_Button(Panel parent)
        {
            Button button = Place(parent, new Button());
            button.MouseEnter += INFO_Mapping_Button_MouseEnter;
            button.MouseLeave += INFO_Mapping_Button_MouseLeave;
            button.Click += RadioButton_MAPPING_Click;
            return button;
        }

        /// <summary>
        /// Hint buttons are not kept in fields; their handlers are their only link.
        /// </summary>
        private Button Place_Hint_Button(Panel parent)
        {
            Button button = Place(parent, new Button());
            button.MouseEnter += Button_MouseEnter;
            button.MouseLeave += Button_MouseLeave;
            return button;
        }

        /// <summary>
        /// Every vibration slider also sends the release of the mouse to the trigger handler, in
        /// addition to its own value handler.
        /// </summary>
        private Slider Place_Vibration_Slider(Panel parent, RoutedPropertyChangedEventHandler<double> valueChanged)
        {
            Slider slider = Place(parent, new Slider());
            slider.ValueChanged += valueChanged;
            slider.PreviewMouseLeftButtonUp += Slider_Trigger_PreviewMouseLeftButtonUp;
            return slider;
        }

        /// <summary>
        /// Value boxes accept digits only, through MyTextBox_PreviewTextInput.
        /// </summary>
        private TextBox Place_Slider_Valuebox(Panel parent)
        {
            TextBox box = Place(parent, new TextBox());
            box.PreviewTextInput += MyTextBox_PreviewTextInput;
            box.PreviewKeyDown += MyTextBox_PreviewKeyDown;
            box.GotFocus += Slider_Valuebox_GotFocus;
            box.SelectionChanged += Slider_Valuebox_SelectionChanged;
            box.LostFocus += Slider_Valuebox_LostFocus;
            return box;
        }

        private TextBox Place_Timebox(Panel parent, RoutedEventHandler gotFocus, RoutedEventHandler lostFocus, RoutedEventHandler selectionChanged)
        {
            TextBox box = Place(parent, new TextBox());
            box.PreviewKeyDown += Timebox_PreviewKeyDown;
            box.GotFocus += gotFocus;
            box.LostFocus += lostFocus;
            box.SelectionChanged += selectionChanged;
            return box;
        }

        /// <summary>
        /// Every calibration canvas shares one visibility handler, so that handler must work out
        /// which canvas fired.
        /// </summary>
        private Canvas Place_Calibration_Canvas(Panel parent)
        {
            Canvas canvas = Place(parent, new Canvas());
            canvas.IsVisibleChanged += Manual_Calibration_Gamepad_IsVisibleChanged;
            return canvas;
        }

        /// <summary>
        /// The order in which elements are added decides the drawing order. The calibration and
        /// test canvases are added last, so they draw over all other panels when they are visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.Loaded += UserControl_Loaded;
            this.Unloaded += UserControl_Unloaded;

            Grid root = new Grid();
            this.Content = root;

            #region --- Commands ---
            Canvas_PopContent = Place(root, new Canvas());
            Canvas_Commands_MainItem = Place(root, new Canvas());

            RadioButton_INFO = Place(Canvas_Commands_MainItem, new RadioButton());
            RadioButton_INFO.Checked += RadioButton_INFO_Click;
            RadioButton_MAPPING = Place(Canvas_Commands_MainItem, new RadioButton());
            RadioButton_MAPPING.Checked += RadioButton_MAPPING_Click;
            RadioButton_VIBRATION = Place(Canvas_Commands_MainItem, new RadioButton());
            RadioButton_VIBRATION.Checked += RadioButton_VIBRATION_Click;
            RadioButton_TRIGGER = Place(Canvas_Commands_MainItem, new RadioButton());
            RadioButton_TRIGGER.Checked += RadioButton_TRIGGER_Click;

            Button_Close = Place(Canvas_Commands_MainItem, new Button());
            Button_Close.Click += Button_Close_Click;

            ComboBox_Profile = Place(Canvas_Commands_MainItem, new ComboBox());
            ComboBox_Profile.SelectionChanged += ComboBox_Profile_SelectionChanged;
            #endregion

            #region --- INFO ---
            Canvas_INFO = Place(root, new Canvas());
            Device_Image = Place(Canvas_INFO, new Image());
            Device_Image_STALKER2 = Place(Canvas_INFO, new Image());
            Device_Accurate = Place(Canvas_INFO, new Image());
            INFO_LefttStick_Image = Place(Canvas_INFO, new Image());
            INFO_LefttStick_Image_STALKER2 = Place(Canvas_INFO, new Image());
            INFO_RightStick_Image = Place(Canvas_INFO, new Image());
            INFO_RightStick_Image_STALKER2 = Place(Canvas_INFO, new Image());

            INFO_LeftStickINFO = Place(Canvas_INFO, new Border());
            INFO_LeftStickINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_OuterThresholdTitle = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_ResponseCurveTitle = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_DeadZoneValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_DeadZonePercent = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_OuterThresholdValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_OuterThresholdPercent = Place(Canvas_INFO, new TextBlock());
            INFO_LeftStickINFO_ResponseCurveValue = Place(Canvas_INFO, new TextBlock());

            INFO_RightStickINFO = Place(Canvas_INFO, new Border());
            INFO_RightStickINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_OuterThresholdTitle = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_ResponseCurveTitle = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_DeadZoneValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_DeadZonePercent = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_OuterThresholdValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_OuterThresholdPercent = Place(Canvas_INFO, new TextBlock());
            INFO_RightStickINFO_ResponseCurveValue = Place(Canvas_INFO, new TextBlock());

            INFO_LeftStick_Button = Place_Stick_Button(Canvas_INFO);
            INFO_RightStick_Button = Place_Stick_Button(Canvas_INFO);
            INFO_LeftStick_Button_STALKER2 = Place_Stick_Button(Canvas_INFO);
            INFO_RightStick_Button_STALKER2 = Place_Stick_Button(Canvas_INFO);

            INFO_LefttTrigger_Image = Place(Canvas_INFO, new Image());
            INFO_RightTrigger_Image = Place(Canvas_INFO, new Image());
            INFO_LefttTrigger_Image_STALKER2 = Place(Canvas_INFO, new Image());
            INFO_RightTrigger_Image_STALKER2 = Place(Canvas_INFO, new Image());

            INFO_LeftTriggerINFO = Place(Canvas_INFO, new Border());
            INFO_LeftTriggerINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_Start = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_End = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_StartValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_StartPercent = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_EndValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftTriggerINFO_EndPercent = Place(Canvas_INFO, new TextBlock());

            INFO_RightTriggerINFO = Place(Canvas_INFO, new Border());
            INFO_RightTriggerINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_Start = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_End = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_StartValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_StartPercent = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_EndValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightTriggerINFO_EndPercent = Place(Canvas_INFO, new TextBlock());

            INFO_LeftTrigger_Button = Place_Trigger_Button(Canvas_INFO);
            INFO_RightTrigger_Button = Place_Trigger_Button(Canvas_INFO);

            INFO_LeftImpulseTrigger_Image = Place(Canvas_INFO, new Image());
            INFO_RightImpulseTrigger_Image = Place(Canvas_INFO, new Image());
            INFO_LeftImpulseMotor_Image = Place(Canvas_INFO, new Image());
            INFO_RightImpulseMotor_Image = Place(Canvas_INFO, new Image());
            INFO_LeftImpulseTrigger_Image_STALKER2 = Place(Canvas_INFO, new Image());
            INFO_RightImpulseTrigger_Image_STALKER2 = Place(Canvas_INFO, new Image());
            INFO_LeftImpulseMotor_Image_STALKER2 = Place(Canvas_INFO, new Image());
            INFO_RightImpulseMotor_Image_STALKER2 = Place(Canvas_INFO, new Image());

            INFO_RightImpulseTriggerINFO = Place(Canvas_INFO, new Border());
            INFO_RightImpulseTriggerINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseTriggerINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseTriggerINFO_VibrationStrengthValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseTriggerINFO_VibrationStrengthPercent = Place(Canvas_INFO, new TextBlock());

            INFO_LeftImpulseTriggerINFO = Place(Canvas_INFO, new Border());
            INFO_LeftImpulseTriggerINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseTriggerINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseTriggerINFO_VibrationStrengthPercent = Place(Canvas_INFO, new TextBlock());

            INFO_RightImpulseMotorINFO = Place(Canvas_INFO, new Border());
            INFO_RightImpulseMotorINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseMotorINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseMotorINFO_VibrationStrengthValue = Place(Canvas_INFO, new TextBlock());
            INFO_RightImpulseMotorINFO_VibrationStrengthPercent = Place(Canvas_INFO, new TextBlock());

            INFO_LeftImpulseMotorINFO = Place(Canvas_INFO, new Border());
            INFO_LeftImpulseMotorINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseMotorINFO_DeadZoneTitle = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseMotorINFO_VibrationStrengthValue = Place(Canvas_INFO, new TextBlock());
            INFO_LeftImpulseMotorINFO_VibrationStrengthPercent = Place(Canvas_INFO, new TextBlock());

            INFO_RightImpulseTrigger_Button = Place_Impulse_Button(Canvas_INFO);
            INFO_LeftImpulseTrigger_Button = Place_Impulse_Button(Canvas_INFO);
            INFO_RightImpulseMotor_Button = Place_Impulse_Button(Canvas_INFO);
            INFO_LeftImpulseMotor_Button = Place_Impulse_Button(Canvas_INFO);
            INFO_RightImpulseTrigger_Button_STALKER2 = Place_Impulse_Button(Canvas_INFO);
            INFO_LeftImpulseTrigger_Button_STALKER2 = Place_Impulse_Button(Canvas_INFO);
            INFO_RightImpulseMotor_Button_STALKER2 = Place_Impulse_Button(Canvas_INFO);
            INFO_LeftImpulseMotor_Button_STALKER2 = Place_Impulse_Button(Canvas_INFO);

            INFO_Mapping_Image = Place(Canvas_INFO, new Image());
            INFO_Mapping_Image_STALKER2 = Place(Canvas_INFO, new Image());

            INFO_MappingINFO = Place(Canvas_INFO, new Border());
            INFO_MappingINFO_Title = Place(Canvas_INFO, new TextBlock());
            INFO_MappingINFO_M1Title = Place(Canvas_INFO, new TextBlock());
            INFO_MappingINFO_M2Title = Place(Canvas_INFO, new TextBlock());
            INFO_MappingINFO_M3Title = Place(Canvas_INFO, new TextBlock());
            INFO_MappingINFO_M4Title = Place(Canvas_INFO, new TextBlock());
            INFO_Mapping_M1Value = Place(Canvas_INFO, new TextBlock());
            INFO_Mapping_M2Value = Place(Canvas_INFO, new TextBlock());
            INFO_Mapping_M3Value = Place(Canvas_INFO, new TextBlock());
            INFO_Mapping_M4Value = Place(Canvas_INFO, new TextBlock());

            INFO_RightMapping_Button = Place_Mapping_Button(Canvas_INFO);
            INFO_LeftMapping_Button = Place_Mapping_Button(Canvas_INFO);
            INFO_RightMapping_Button_STALKER2 = Place_Mapping_Button(Canvas_INFO);
            INFO_LeftMapping_Button_STALKER2 = Place_Mapping_Button(Canvas_INFO);

            Label_Version = Place(Canvas_INFO, new TextBlock());
            #endregion

            #region --- MAPPING ---
            Canvas_MAPPING = Place(root, new Canvas());

            ComboBox_M1 = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M1.SelectionChanged += ComboBox_M1_SelectionChanged;
            ComboBox_M1_ButtonMap_Title = Place(Canvas_MAPPING, new Border());
            ComboBox_M1_ButtonMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M1_ButtonMap.SelectionChanged += ComboBox_M1_ButtonMap_SelectionChanged;
            ComboBox_M1_StickMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M1_StickMap.SelectionChanged += ComboBox_M1_StickMap_SelectionChanged;

            ComboBox_M2 = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M2.SelectionChanged += ComboBox_M2_SelectionChanged;
            ComboBox_M2_ButtonMap_Title = Place(Canvas_MAPPING, new Border());
            ComboBox_M2_ButtonMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M2_ButtonMap.SelectionChanged += ComboBox_M2_ButtonMap_SelectionChanged;
            ComboBox_M2_StickMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M2_StickMap.SelectionChanged += ComboBox_M2_StickMap_SelectionChanged;

            GamePad_mapping_png = Place(Canvas_MAPPING, new Image());

            ComboBox_M3 = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M3.SelectionChanged += ComboBox_M3_SelectionChanged;
            ComboBox_M3_ButtonMap_Title = Place(Canvas_MAPPING, new Border());
            ComboBox_M3_ButtonMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M3_ButtonMap.SelectionChanged += ComboBox_M3_ButtonMap_SelectionChanged;
            ComboBox_M3_StickMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M3_StickMap.SelectionChanged += ComboBox_M3_StickMap_SelectionChanged;

            ComboBox_M4 = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M4.SelectionChanged += ComboBox_M4_SelectionChanged;
            ComboBox_M4_ButtonMap_Title = Place(Canvas_MAPPING, new Border());
            ComboBox_M4_ButtonMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M4_ButtonMap.SelectionChanged += ComboBox_M4_ButtonMap_SelectionChanged;
            ComboBox_M4_StickMap = Place(Canvas_MAPPING, new ComboBox());
            ComboBox_M4_StickMap.SelectionChanged += ComboBox_M4_StickMap_SelectionChanged;

            Place_Hint_Button(Canvas_MAPPING);
            Mapping_Hint = Place(Canvas_MAPPING, new Border());
            #endregion

            #region --- VIBRATION ---
            Canvas_VIBRATION = Place(root, new Canvas());
            Image_Vibration = Place(Canvas_VIBRATION, new Image());
            Image_Vibration_STALKER2 = Place(Canvas_VIBRATION, new Image());

            Slider_LeftImpluseTrigger = Place_Vibration_Slider(Canvas_VIBRATION, Slider_LeftImpluseTrigger_ValueChanged);
            Slider_LeftImpluseTrigger_Valuebox = Place_Slider_Valuebox(Canvas_VIBRATION);
            Caret_TL = Place(Canvas_VIBRATION, new Border());

            Place_Hint_Button(Canvas_VIBRATION);
            Vibration_Hint = Place(Canvas_VIBRATION, new Border());

            Slider_LeftRumbleMotor = Place_Vibration_Slider(Canvas_VIBRATION, Slider_LeftRumbleMotor_ValueChanged);
            Slider_LeftRumbleMotor_Valuebox = Place_Slider_Valuebox(Canvas_VIBRATION);
            Caret_BL = Place(Canvas_VIBRATION, new Border());

            Slider_RightImpluseTrigger = Place_Vibration_Slider(Canvas_VIBRATION, Slider_RightImpluseTrigger_ValueChanged);
            Slider_RightImpluseTrigger_Valuebox = Place_Slider_Valuebox(Canvas_VIBRATION);
            Caret_TR = Place(Canvas_VIBRATION, new Border());

            Slider_RightRumbleMotor = Place_Vibration_Slider(Canvas_VIBRATION, Slider_RightRumbleMotor_ValueChanged);
            Slider_RightRumbleMotor_Valuebox = Place_Slider_Valuebox(Canvas_VIBRATION);
            Caret_BR = Place(Canvas_VIBRATION, new Border());

            Button_Trigger_Basic = Place(Canvas_VIBRATION, new Button());
            Button_Trigger_Basic.Click += Button_Trigger_Basic_Click;
            Button_Trigger_Default = Place(Canvas_VIBRATION, new Button());
            Button_Trigger_Default.Click += Button_Trigger_Default_Click;
            #endregion

            #region --- STICK ---
            Canvas_STICK = Place(root, new Canvas());
            STICK_DeviceImgae = Place(Canvas_STICK, new Image());
            STICK_DeviceImgae_STALKER2 = Place(Canvas_STICK, new Image());
            STICK_LeftSTICK = Place(Canvas_STICK, new Image());
            STICK_RightSTICK = Place(Canvas_STICK, new Image());

            STICK_Button_Left = Place(Canvas_STICK, new RadioButton());
            STICK_Button_Left.Checked += STICK_Button_Left_Checked;
            STICK_Button_Right = Place(Canvas_STICK, new RadioButton());
            STICK_Button_Right.Checked += STICK_Button_Right_Checked;

            STICK_Title = Place(Canvas_STICK, new TextBlock());
            STICK_ComboBox_Mode = Place(Canvas_STICK, new ComboBox());
            STICK_ComboBox_Mode.SelectionChanged += STICK_ComboBox_Mode_SelectionChanged;

            STICK_INFO_LeftStickINFO_ResponseCurveTitle = Place(Canvas_STICK, new TextBlock());
            STICK_INFO_LeftStickINFO_OuterThresholdChartTitle = Place(Canvas_STICK, new TextBlock());
            STICK_ValueChart = Place(Canvas_STICK, new StickControl());
            STICK_DeadZoneChartTitle = Place(Canvas_STICK, new TextBlock());

            STICK_DeadZoneTitle = Place(Canvas_STICK, new TextBlock());
            STICK_DeadZoneSliderMinText = Place(Canvas_STICK, new TextBlock());
            STICK_Slider_DeadZone = Place(Canvas_STICK, new Slider());
            STICK_Slider_DeadZone.PreviewMouseLeftButtonUp += STICK_Slider_DeadZone_PreviewMouseLeftButtonUp;
            STICK_Slider_DeadZone.ValueChanged += STICK_Slider_DeadZone_PreviewDragOver;
            STICK_DeadZoneSliderMaxText = Place(Canvas_STICK, new TextBlock());

            STICK_OurterThresholdTitle = Place(Canvas_STICK, new TextBlock());
            STICK_OuterThresholdSliderMinText = Place(Canvas_STICK, new TextBlock());
            STICK_Slider_OuterThreshold = Place(Canvas_STICK, new Slider());
            STICK_Slider_OuterThreshold.PreviewMouseLeftButtonUp += STICK_Slider_OuterThreshold_PreviewMouseLeftButtonUp;
            STICK_Slider_OuterThreshold.ValueChanged += STICK_Slider_OuterThreshold_PreviewDragOver;
            STICK_OuterThresholdSliderMaxText = Place(Canvas_STICK, new TextBlock());
            #endregion

            #region --- TRIGGER ---
            Canvas_TRIGGER = Place(root, new Canvas());
            TriggerLock_Left_Image = Place(Canvas_TRIGGER, new Image());
            TriggerLock_Right_Image = Place(Canvas_TRIGGER, new Image());
            Trtgger_DeviceImage_Left = Place(Canvas_TRIGGER, new Image());
            Trtgger_DeviceImage_Right = Place(Canvas_TRIGGER, new Image());

            LeftTriggerRangeSlider = Place(Canvas_TRIGGER, new DoubleSlider());
            RightTriggerRangeSlider = Place(Canvas_TRIGGER, new DoubleSlider());

            Trigger_Sync_Left_checkbox = Place(Canvas_TRIGGER, new CheckBox());
            Trigger_Sync_Left_checkbox.Checked += Trigger_Sync_Left_checkbox_Checked;
            Trigger_Sync_Left_checkbox.Unchecked += Trigger_Sync_Left_checkbox_Unchecked;
            Trigger_Sync_Right_checkbox = Place(Canvas_TRIGGER, new CheckBox());
            Trigger_Sync_Right_checkbox.Checked += Trigger_Sync_Right_checkbox_Checked;
            Trigger_Sync_Right_checkbox.Unchecked += Trigger_Sync_Right_checkbox_Unchecked;

            Trigger_Hint_Left_Cover = Place(Canvas_TRIGGER, new Border());
            Trigger_Hint_Left = Place(Canvas_TRIGGER, new Border());
            Trigger_Hint_Right_Cover = Place(Canvas_TRIGGER, new Border());
            Trigger_Hint_Right = Place(Canvas_TRIGGER, new Border());

            Place_Hint_Button(Canvas_TRIGGER);
            Trigger_Hint = Place(Canvas_TRIGGER, new Border());
            #endregion

            #region --- POWER ---
            Canvas_POWER = Place(root, new Canvas());
            UI_LBOSD_Textblock = Place(Canvas_POWER, new TextBlock());

            CheckBox_LowbatteryOSD = Place(Canvas_POWER, new CheckBox());
            CheckBox_LowbatteryOSD.Checked += CheckBox_LowbatteryOSD_Checked;
            CheckBox_LowbatteryOSD.Unchecked += CheckBox_LowbatteryOSD_Unchecked;

            Textblock_OSDOpacitySetting = Place(Canvas_POWER, new TextBlock());
            Button_OSDOpacitySetting = Place(Canvas_POWER, new Button());
            Button_OSDOpacitySetting.Click += Button_OSDOpacitySetting_Click;

            Textblock_OSDAlertSetting = Place(Canvas_POWER, new TextBlock());
            Button_OSDAlertSetting = Place(Canvas_POWER, new Button());
            Button_OSDAlertSetting.Click += Button_OSDAlertSetting_Click;

            OSD_Alert_Message = Place(Canvas_POWER, new Border());

            Timebox_30 = Place_Timebox(Canvas_POWER, Timebox_30_GotFocus, Timebox_30_LostFocus, Timebox_30_SelectionChanged);
            Caret_30 = Place(Canvas_POWER, new Border());
            CaretStoryBoard_30 = new Storyboard();

            Timebox_20 = Place_Timebox(Canvas_POWER, Timebox_20_GotFocus, Timebox_20_LostFocus, Timebox_20_SelectionChanged);
            Caret_20 = Place(Canvas_POWER, new Border());
            CaretStoryBoard_20 = new Storyboard();

            Timebox_10 = Place_Timebox(Canvas_POWER, Timebox_10_GotFocus, Timebox_10_LostFocus, Timebox_10_SelectionChanged);
            Caret_10 = Place(Canvas_POWER, new Border());
            CaretStoryBoard_10 = new Storyboard();

            Button Button_PowerApply = Place(Canvas_POWER, new Button());
            Button_PowerApply.Click += Button_PowerApply_Click;

            OSDOpacity_Popup = Place(Canvas_POWER, new Border());
            Slider_OSD_Opacity = Place(Canvas_POWER, new Slider());
            Slider_OSD_Opacity.ValueChanged += Slider_OSD_Opacity_ValueChanged;

            Place_Hint_Button(Canvas_POWER);
            Power_Hint_WD = Place(Canvas_POWER, new Border());
            Power_Hint_W = Place(Canvas_POWER, new Border());

            Button_Rename = Place(Canvas_POWER, new CheckBox());
            Button_Rename.Checked += Button_Rename_Checked;
            Button_Rename.Unchecked += Button_Rename_Unchecked;

            TextBox_Rename = Place(Canvas_POWER, new TextBox());
            TextBox_Rename.SelectionChanged += TextBox_Rename_SelectionChanged;
            TextBox_Rename.GotFocus += TextBox_Rename_GotFocus;
            TextBox_Rename.PreviewKeyDown += TextBox_Rename_PreviewKeyDown;
            CommandManager.AddPreviewExecutedHandler(TextBox_Rename, TextBox_Rename_PreviewExecuted);
            TextBox_Rename.PreviewMouseRightButtonUp += TextBox_Rename_PreviewMouseRightButtonUp;
            TextBox_Rename.LostFocus += TextBox_Rename_LostFocus;

            Border_Disable_Rename = Place(Canvas_POWER, new Border());
            Border_Caret = Place(Canvas_POWER, new Border());
            CaretStoryBoard = new BeginStoryboard();
            #endregion

            Bottom_Line = Place(root, new System.Windows.Shapes.Rectangle());
            Unplug_Warning = Place(root, new Border());

            #region --- Calibration ---
            Manual_Calibration_Canvas = Place_Calibration_Canvas(root);
            Manual_Calibration_Gamepad_Image = Place(Manual_Calibration_Canvas, new Image());
            Manual_Calibration_Gamepad_Left = Place(Manual_Calibration_Canvas, new Image());
            Manual_Calibration_Gamepad_Right = Place(Manual_Calibration_Canvas, new Image());
            Manual_Calibration_Gampad_Test_WarnMessage = Place(Manual_Calibration_Canvas, new TextBlock());
            Manual_Calibration_Gampad_Test_HintMessage_1 = Place(Manual_Calibration_Canvas, new TextBlock());
            Manual_Calibration_Button_Cancel = Place(Manual_Calibration_Canvas, new Button());
            Manual_Calibration_Button_Cancel.Click += Manual_Calibration_Button_Cancel_Click;

            Manual_Calibration_Fail_Canvas = Place_Calibration_Canvas(root);
            Manual_Calibration_Gamepad_Fail_Image = Place(Manual_Calibration_Fail_Canvas, new Image());
            Manual_Calibration_Gampad_Fail_Warn = Place(Manual_Calibration_Fail_Canvas, new Image());
            Manual_Calibration_Gampad_Fail_WarnMessage = Place(Manual_Calibration_Fail_Canvas, new TextBlock());
            Manual_Calibration_Gampad_Fail_HintMessage_1 = Place(Manual_Calibration_Fail_Canvas, new TextBlock());
            Manual_Calibration_Gampad_Fail_HintMessage_2 = Place(Manual_Calibration_Fail_Canvas, new TextBlock());
            Manual_Calibration_Button_Fail_Cancel = Place(Manual_Calibration_Fail_Canvas, new Button());
            Manual_Calibration_Button_Fail_Cancel.Click += Manual_Calibration_Button_Fail_Cancel_Click;
            Manual_Calibration_Button_Fail_Retry = Place(Manual_Calibration_Fail_Canvas, new Button());
            Manual_Calibration_Button_Fail_Retry.Click += Manual_Calibration_Button_Fail_Retry_Click;

            Manual_Calibration_Success_Canvas = Place_Calibration_Canvas(root);
            Manual_Calibration_Gampad_Success_Image = Place(Manual_Calibration_Success_Canvas, new Image());
            Manual_Calibration_Gampad_Success_WarnMessage = Place(Manual_Calibration_Success_Canvas, new TextBlock());

            Auto_Calibration_Canvas = Place_Calibration_Canvas(root);
            Auto_Calibration_Image = Place(Auto_Calibration_Canvas, new Image());
            Auto_Calibration_WarnMessage = Place(Auto_Calibration_Canvas, new TextBlock());
            Auto_Calibration_HintMessage_1 = Place(Auto_Calibration_Canvas, new TextBlock());
            Auto_Calibration_HintMessage_2 = Place(Auto_Calibration_Canvas, new TextBlock());
            Auto_Calibration_Cancel = Place(Auto_Calibration_Canvas, new Button());
            Auto_Calibration_Cancel.Click += Auto_Calibration_Cancel_Click;
            Auto_Calibration_OK = Place(Auto_Calibration_Canvas, new Button());
            Auto_Calibration_OK.Click += Auto_Calibration_OK_Click;
            #endregion

            #region --- TEST ---
            Test_Canvas = Place(root, new Canvas());
            Gamepad_Image = Place(Test_Canvas, new Image());
            TestCircle_Left = Place(Test_Canvas, new GamePad_Circle());
            TestCircle_Right = Place(Test_Canvas, new GamePad_Circle());
            Gamepad_Warn = Place(Test_Canvas, new Image());
            Gampad_Test_WarnMessage = Place(Test_Canvas, new TextBlock());

            TEST_Hint = Place(Test_Canvas, new StackPanel());
            Gampad_Test_HintMessage = Place(TEST_Hint, new TextBlock());

            TEST_Hint_Failed = Place(Test_Canvas, new StackPanel());
            Gampad_Test_HintMessage_1 = Place(TEST_Hint_Failed, new TextBlock());
            Gampad_Test_HintMessage_2 = Place(TEST_Hint_Failed, new TextBlock());

            Button_Cancel = Place(Test_Canvas, new Button());
            Button_Cancel.Click += Button_Cancel_Click;
            Button_Retry = Place(Test_Canvas, new Button());
            Button_Retry.Click += Button_Retry_Click;
            #endregion
        }
        #endregion

        #region ----- [IComponentConnector] for ? -----
#if OTHER_VERSION
        /// <summary>
        /// Only the first character of the composed text is checked, so input starting with a digit
        /// is accepted whole even if later characters are not digits. Empty text is never blocked.
        /// </summary>
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            bool flag;
            if (e.Text.Length > 0)
            {
                char c = e.Text.ToCharArray()[0];
                // Any character outside '0'..'9', including '-', '.' and spaces, is rejected.
                flag = !(c >= '0' && c <= '9');
            }
            else
            {
                flag = false;
            }
            if (flag)
            {
                e.Handled = true;
            }
        }
#endif
        #endregion
    }
}

// The page's state fields that its code uses and no file of this version declares (they were
// initialised in its code-built view, UC_GamePad_GC300W.StateAndLayout).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_GC300W
    {
        public int BREADTH_PX;
        /// <summary>The bytes Count bytes from Start as uppercase hexadecimal digits, two a byte.</summary>
        public string ByteToHex(byte[] Buffer, int Start, int Count)
        {
            var sb = new System.Text.StringBuilder(Count * 2);
            for (int i = Start; i < Start + Count && i < Buffer.Length; i++)
                sb.Append(Buffer[i].ToString("X2"));
            return sb.ToString();
        }
        public Thread Calibration_Status_Thread;
        public int ControllerPhyCnt;
        public byte[] CopyImpulseTrigger_Data_Value = new byte[2];
        public byte[] CopyTrigger_Data_Value = new byte[7];
        public List<DragonEmu.MultiTouchData> CurrMTPerTouch = new List<DragonEmu.MultiTouchData>();
        public bool DEVICE_LOCK;
        public bool DS4_Remap_Mode;
        public DragonPreview Dragon_Preview;
        public int Emulation_DS4_Type;
        public bool Emulation_statue;
        public bool First_Button_X;
        public bool First_Button_Y;
        public bool GamePad_PidVid_Change;
        public bool GetTextBoxFocus;
        public bool IS_Direct_Input;
        public bool Impulse_Protector_Statue;
        public bool IsEdit;
        public System.Threading.Tasks.Task LED_Windows_Update_Job;
        public int LITTLE_BREADTH_PX;
        public int[] Left_Trigger_Range = new int[7];
        public bool MACRO_ASTERISK_ENABLE;
        public int MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_X_ENABLE;
        public int MOUSE_SYNC_GAMEPAD_BY_RIGHT_STICK_Y_ENABLE;
        public Storyboard Manual_Calibration_storyboard_Left;
        public Storyboard Manual_Calibration_storyboard_Right;
        public int Mapping_ui_checked_Flag;
        public string Output_DeviceType = "";
        public int Output_Report_Rate;
        public Point Point_Caret;
        public bool Power_Flash_Event;
        public bool ReadFeedbackData;
        public Rect Rect_Caret;
        public System.Threading.Tasks.Task RenameApply_Job;
        public int[] Right_Trigger_Range = new int[7];
        public int[] RumbleMotor = new int[2];
        public bool SDL_First_Trigger;
        public bool SDL_bIS_Emulation_Module_Trigger;
        public bool SDL_bIS_Extend_Trigger;
        /// <summary>Lets the left trigger's range slider be changed, or locks it.</summary>
        public void Slider_UI_Control_Trigger_Left(bool Enable)
        {
            LeftTriggerRangeSlider.IsEnabled = Enable;
        }
        public void Slider_UI_Control_Trigger_Right(bool Enable)
        {
            RightTriggerRangeSlider.IsEnabled = Enable;
        }
        public Thread Thread_Power;
        public Thread Thread_Profile;
        public System.Threading.Thread Thread_Read_TriggerState;
        public System.Threading.Tasks.Task Thumb_LX_Value_FULL_CV_X_Job;
        public System.Threading.Tasks.Task Thumb_LX_Value_FULL_CV_Y_Job;
        public System.Threading.Tasks.Task Thumb_LX_Value_FULL_UnCV_X_Job;
        public System.Threading.Tasks.Task Thumb_LX_Value_FULL_UnCV_Y_Job;
        public System.Threading.Tasks.Task Thumb_RX_Value_FULL_CV_X_Job;
        public System.Threading.Tasks.Task Thumb_RX_Value_FULL_CV_Y_Job;
        public System.Threading.Tasks.Task Thumb_RX_Value_FULL_UnCV_X_Job;
        public System.Threading.Tasks.Task Thumb_RX_Value_FULL_UnCV_Y_Job;
        public List<byte> TimeQueue_Trigger = new List<byte>();
        public System.Threading.Tasks.Task TouchPredicted_LeftClicked_Job;
        public System.Threading.Tasks.Task TouchPredicted_RightClicked_Job;
        public TriggerImageBrushScale Trigger_ImageBrush_Enlarge_X;
        public bool Trigger_LeftSynctoRight;
        public bool Trigger_Left_Sync_Statue;
        public bool Trigger_Protector_Statue_Left;
        public bool Trigger_Protector_Statue_Right;
        public int Trigger_Report_Rate;
        public bool Trigger_RightSynctoLeft;
        public bool Trigger_Right_Sync_Statue;
        public string USERPIC_NAME = "";
        public System.Threading.Tasks.Task UnPlug_Flash_Job;
        public System.Threading.Tasks.Task UnPlug_Job;
        public byte[] UnRead_Input = new byte[64];
        public byte[] UnRead_Trigger = new byte[64];
        public bool bReset;
        public bool bSelf;
        public bool ds4_Input_Output_Report_Change;
        public bool enable_TriggerMode;
        public bool enable_UIControl;
        public bool enable_VebrationMode;
        public object fakexbox130;
        public object fakexbox131;
        public bool flush_Recheck;
        public bool flush_Trigger_Func;
        public System.Windows.Threading.DispatcherTimer limiting;
        public string mode_MappingKey = "";
        public object pictureBox_392;
        public object pictureBox_771;

        /// <summary>The values the mapping combo boxes stand for, in their order.</summary>
        public enum GamePad_MappingValue
        {
            Button,
            Stick,
            Mouse_Button,
            Vibration_normal,
            Vibration_Long
        }

        /// <summary>The device's version byte: the PC edition or the S.T.A.L.K.E.R. 2 edition.</summary>
        public enum E_DeviceVersion : byte
        {
            PC = 0,
            STALKER2 = 1
        }

        /// <summary>What the mapping page maps.</summary>
        public enum GC300W_MAPPING
        {
            Stick_Left,
            Stick_Right
        }

        /// <summary>The three key frames of the trigger image's enlarge animation.</summary>
        public class TriggerImageBrushScale
        {
            public EasingDoubleKeyFrame Story_ImageBrush_ScaleXU = new EasingDoubleKeyFrame();
            public EasingDoubleKeyFrame Action_ImageBrush_ScaleXU = new EasingDoubleKeyFrame();
            public EasingDoubleKeyFrame Trigger_ImageBrush_ScaleXU = new EasingDoubleKeyFrame();
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// The Cooling Wizard's customize panel of AI Cooling: which system fans follow the sync,
    /// the three curve points (UC_CW_Interval) and the curve with the live point. It edits the
    /// wizard page's SysFanGroup and curve arrays; the wizard's Apply stores them.
    /// </summary>
    public partial class UC_CW_Customize : UserControl
    {
        private CheckBox[] CheckBox_Fan = new CheckBox[10];
        private bool bFirstPoint = true;

        public UC_CW_Customize()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            WrapPanel_Fan.Children.Clear();
            for (int i = 0; i < 10; i++)
            {
                CheckBox_Fan[i] = new CheckBox();
                CheckBox_Fan[i].Tag = i;
                CheckBox_Fan[i].Content = string.Format("{0} {1}", TryFindResource("T_AC_Fan") as string, i + 1);
                CheckBox_Fan[i].IsChecked = DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i];
                CheckBox_Fan[i].Visibility = DataCenter._CoolingWizard_AI_Cooling.SysFanCheck[i] == 1 ? Visibility.Visible : Visibility.Collapsed;
                CheckBox_Fan[i].Click += CheckBox_Fan_Click;
                WrapPanel_Fan.Children.Add(CheckBox_Fan[i]);
            }
            SetFanMode();
        }

        /// <summary>
        /// Fans and curve points can be changed only in Manual mode; the curve is redrawn.
        /// </summary>
        public void SetFanMode()
        {
            bool bManual = DataCenter.CurrentMode == (int)CS_CommonAPI.Enum_SmartFAN_Mode.Manual;
            WrapPanel_Fan.IsEnabled = bManual;
            uc_CW_Interval.IsEnabled = bManual;
            UpdateCurve();
        }

        /// <summary>
        /// Adds the live point: CPU temperature and the duty of the first selected system fan.
        /// </summary>
        public void Monitor()
        {
            int iDuty = 0;
            for (int i = 0; i < 10 && iDuty == 0; i++)
            {
                if (!DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i])
                    continue;
                for (int j = 0; j < DataCenter.SM_CC_Engine.FanCounts; j++)
                {
                    if (DataCenter.SM_CC_Engine.CurFanID[j] == DataCenter._CoolingWizard_AI_Cooling.Array_FanID_Group[i])
                    {
                        iDuty = DataCenter.SM_CC_Engine.CurFanDuty[j];
                        break;
                    }
                }
            }

            if (bFirstPoint)
            {
                _View_GPU_SamrtFAN.SetRealBallStartPoint(DataCenter.CPU_TempC, iDuty);
                bFirstPoint = false;
            }
            else
            {
                _View_GPU_SamrtFAN.SetRealBallPoint(DataCenter.CPU_TempC, iDuty);
            }
        }

        private void UpdateCurve()
        {
            for (int i = 0; i < 3; i++)
            {
                _View_GPU_SamrtFAN.SetSmartBall(i + 1, DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[i], DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[i]);
                _View_GPU_SamrtFAN.SetSmartBall2(i + 1, DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[i], DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[i]);
            }
        }

        private void AlertNotSaveStatus()
        {
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, (C_Json.CheckProfile(true) || C_Json.CheckProfile(false)) ? 1 : 0));
        }

        private void CheckBox_Fan_Click(object sender, RoutedEventArgs e)
        {
            int i = (int)((CheckBox)sender).Tag;
            DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] = ((CheckBox)sender).IsChecked == true;
            AlertNotSaveStatus();
        }

        /// <summary>
        /// Runs after UC_CW_Interval has taken a point's new value.
        /// </summary>
        private void Interval_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateCurve();
            AlertNotSaveStatus();
        }

        /// <summary>
        /// Back to the wizard page, the reverse of its Customize button.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._CoolingWizard_AI_Cooling.Canvas_ChildContent.Content = null;
            DataCenter._CoolingWizard_AI_Cooling.Grid_UC_FanControl_Setting.Visibility = Visibility.Collapsed;
            DataCenter._CoolingWizard_AI_Cooling.Canvas_Main.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
            AlertNotSaveStatus();
        }
    }
}

using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CS_CommonAPI;

namespace UC_Coreliquid
{
    /// <summary>
    /// The Cooling Wizard's fan page for the U (K) series, opened from UC_CoolingWizard_Corequid and
    /// UC_CW_Advanced as CW_MainWindow_S is for the S series: the five fan modes (Balance, Silent,
    /// Game, GI smart, Customize), the curves of the radiator, pump and water-block fans (views 0 to
    /// 2 show fans 0, 3 and 4), the live fan point, and Save, Default and Close for the Customize
    /// curve, whose points drag as on the S page. The page keeps the curve tables that are loaded
    /// (EX_ProfileData puts the saved Customize curve in them); with none loaded yet it takes the
    /// S page's S360 tables, whose mode 3 holds the seven-point GI smart curves that only this
    /// page shows (its Silent view draws the first four of the five Silent points).
    /// </summary>
    public partial class CW_MainWindow : UserControl
    {
        public struct FanMonitor
        {
            public int Speed;
            public byte Duty;
        }

        internal View_SamrtFAN[] _View_SamrtFAN = new View_SamrtFAN[3];
        internal View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[3];
        internal View_SamrtFAN_Smart[] _View_SamrtFAN_Smart = new View_SamrtFAN_Smart[3];

        private readonly int[] ViewFan = { 0, 3, 4 };
        private FanMonitor[] CurFanMonitor = new FanMonitor[5];
        private int FanModeIndex = -1;
        /// <summary>
        /// The Customize point being dragged, or -1.
        /// </summary>
        private int FocusIndex = -1;
        private int iNotSaveStatus = 0;
        private bool bInitial = false;
        private bool bUnLoad = false;

        public CW_MainWindow()
        {
            InitializeComponent();
            DataCenter.cw_main_window = this;
            // The S page's tables: [mode, fan, point, temperature/duty], the Customize curve
            // (mode 4) at byte 280, 70 bytes. This page's views draw four points, GI smart seven.
            if (DataCenter.FanDatas_Common == null)
                CW_MainWindow_S.SetFanDatas(CW_MainWindow_S.FanDatas_S360);
            DataCenter.FanCount_Common = new int[5] { 4, 4, 4, 7, 4 };

            Canvas[] canvases = { Canvas_Smart_Radiator, Canvas_Smart_Pump, Canvas_Smart_CPU };
            for (int i = 0; i < 3; i++)
            {
                _View_SamrtFAN[i] = new View_SamrtFAN();
                _View_SamrtFAN_Customize[i] = new View_SamrtFAN_Customize();
                _View_SamrtFAN_Smart[i] = new View_SamrtFAN_Smart();
                // Only the Customize views drag; Tag is the view index, as on the S page.
                _View_SamrtFAN_Customize[i].Tag = i;
                _View_SamrtFAN_Customize[i].PreviewMouseLeftButtonDown += _View_SamrtFAN_PreviewMouseLeftButtonDown;
                _View_SamrtFAN_Customize[i].PreviewMouseMove += _View_SamrtFAN_PreviewMouseMove;
                _View_SamrtFAN_Customize[i].PreviewMouseLeftButtonUp += _View_SamrtFAN_MouseLeave;
                _View_SamrtFAN_Customize[i].MouseLeave += _View_SamrtFAN_MouseLeave;
                canvases[i].Children.Add(_View_SamrtFAN[i]);
                canvases[i].Children.Add(_View_SamrtFAN_Customize[i]);
                canvases[i].Children.Add(_View_SamrtFAN_Smart[i]);
            }
            bInitial = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.Print("Coreliquid Loaded");
                bUnLoad = false;
                Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
                ApplyFanMode(MainData.CurrentMode < 0 ? 0 : MainData.CurrentMode, false);
                SetMode();
            }
            catch (Exception ex)
            {
                DataCenter.Print("UI Loaded : " + ex.Message);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Coreliquid UnLoaded");
            bUnLoad = true;
        }

        /// <summary>
        /// Closing with unsaved Customize changes shows the prompt with status 0, so a discard then
        /// closes the panel.
        /// </summary>
        internal void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            iNotSaveStatus = 0;
            if (MainData.CurrentMode == 4 && EX_ProfileData.CheckProfile(false))
            {
                Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
                return;
            }
            ClosePage();
        }

        private void ClosePage()
        {
            DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Children.Clear();
            DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Visibility = Visibility.Collapsed;
            DataCenter._CoolingWizard_Corequid.Canvas_Main.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(EX_ProfileData.CheckProfile(true) ? 1 : 0)}");
        }

        private void rdbMode_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
                return;
            }
            switch (((RadioButton)sender).Name)
            {
                case "rdbBalance":
                    iNotSaveStatus = 1;
                    MainData.sFanMode = "Balance";
                    break;
                case "rdbSilent":
                    iNotSaveStatus = 2;
                    MainData.sFanMode = "Silent";
                    break;
                case "rdbGameMode":
                    iNotSaveStatus = 3;
                    MainData.sFanMode = "GameMode";
                    break;
                case "rdbSmart":
                    iNotSaveStatus = 4;
                    MainData.sFanMode = "SmartMode";
                    break;
                case "rdbCustomize":
                    MainData.sFanMode = "Customize";
                    break;
            }
            // Leaving an unsaved Customize curve asks first, as on the S page.
            if (MainData.sFanMode != "Customize" && MainData.CurrentMode == 4 && EX_ProfileData.CheckProfile(false))
            {
                Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
            }
            else
            {
                SetMode();
            }
        }

        /// <summary>
        /// Takes the mode named by MainData.sFanMode: shows its curves, mirrors it on the wizard's
        /// K-series radio buttons, and sends it to the cooler.
        /// </summary>
        private void SetMode()
        {
            switch (MainData.sFanMode)
            {
                case "Balance": FanModeIndex = 0; break;
                case "Silent": FanModeIndex = 1; break;
                case "GameMode": FanModeIndex = 2; break;
                case "SmartMode": FanModeIndex = 3; break;
                case "Customize": FanModeIndex = 4; break;
                default: return;
            }
            MainData.CurrentMode = FanModeIndex;

            MainData.bLockFanModeButton = true;
            UC_CoolingWizard_Corequid wizard = DataCenter._CoolingWizard_Corequid;
            if (wizard != null)
            {
                RadioButton[] modes = { wizard.RadioButton_Balance, wizard.RadioButton_Silent, wizard.RadioButton_GameMode, wizard.RadioButton_GIMode, wizard.RadioButton_Customize };
                modes[FanModeIndex].IsChecked = true;
            }
            MainData.bLockFanModeButton = false;

            Button_FanDefault.Visibility = FanModeIndex == 4 ? Visibility.Visible : Visibility.Collapsed;
            Button_FanSave.Visibility = FanModeIndex == 4 ? Visibility.Visible : Visibility.Collapsed;
            ShowCurves();
            FanApply();
            ThreadUpdateUI(true);
        }

        private void ShowCurves()
        {
            for (int i = 0; i < 3; i++)
            {
                int fan = ViewFan[i];
                _View_SamrtFAN[i].Visibility = FanModeIndex <= 2 ? Visibility.Visible : Visibility.Collapsed;
                _View_SamrtFAN_Smart[i].Visibility = FanModeIndex == 3 ? Visibility.Visible : Visibility.Collapsed;
                _View_SamrtFAN_Customize[i].Visibility = FanModeIndex == 4 ? Visibility.Visible : Visibility.Collapsed;
                for (int j = 0; j < DataCenter.FanCount_Common[FanModeIndex]; j++)
                {
                    double t = DataCenter.FanDatas_Common[FanModeIndex, fan, j, 0];
                    double d = DataCenter.FanDatas_Common[FanModeIndex, fan, j, 1];
                    if (FanModeIndex == 4)
                        _View_SamrtFAN_Customize[i].SetSmartBall(j + 1, t, d);
                    else if (FanModeIndex == 3)
                        _View_SamrtFAN_Smart[i].SetSmartBall(j + 1, t, d);
                    else
                        _View_SamrtFAN[i].SetSmartBall(j + 1, t, d);
                }
            }
        }

        /// <summary>
        /// Checks the page's radio button of the mode (0 Balance, 1 Silent, 2 Game, 3 GI smart,
        /// 4 Customize); with bset, takes the mode as SetMode does (curves, store, send).
        /// </summary>
        public void ApplyFanMode(int imode, bool bset = true)
        {
            bool initial = bInitial;
            bInitial = false;
            switch (imode)
            {
                case 0: rdbBalance.IsChecked = true; MainData.sFanMode = "Balance"; break;
                case 1: rdbSilent.IsChecked = true; MainData.sFanMode = "Silent"; break;
                case 2: rdbGameMode.IsChecked = true; MainData.sFanMode = "GameMode"; break;
                case 3: rdbSmart.IsChecked = true; MainData.sFanMode = "SmartMode"; break;
                case 4: rdbCustomize.IsChecked = true; MainData.sFanMode = "Customize"; break;
            }
            bInitial = initial;
            if (!bset)
            {
                return;
            }
            SetMode();
        }

        /// <summary>
        /// Sends the command of the current mode, stores the mode name and reports the action.
        /// </summary>
        public void FanApply()
        {
            switch (FanModeIndex)
            {
                case 0:
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
                    break;
                case 1:
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                    break;
                case 2:
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                    break;
                case 3:
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartMode);
                    break;
                case 4:
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                    break;
            }
            MainData.SetRegKey_Fan("Mode", MainData.sFanMode);
            C_Client.SendActionData("Coreliquid_" + MainData.sFanMode);
        }

        /// <summary>
        /// Puts the Customize curve back to the default and redraws it.
        /// </summary>
        public void Button_FanDefault_Click(object sender, RoutedEventArgs e)
        {
            Buffer.BlockCopy(DataCenter.FanDatas_CustomDefault, 0, DataCenter.FanDatas_Common, 280, 70);
            rdbCustomize.IsChecked = true;
            if (FanModeIndex == 4)
                ShowCurves();
        }

        private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FocusIndex = -1;
                int view = (int)((View_SamrtFAN_Customize)sender).Tag;
                FocusIndex = CW_MainWindow_S.FindFanPoint(FanModeIndex, ViewFan[view], 4, e.GetPosition(_View_SamrtFAN_Customize[view]));
            }
            catch
            {
            }
        }

        private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                int view = (int)((View_SamrtFAN_Customize)sender).Tag;
                byte t, d;
                if (FocusIndex > -1 && CW_MainWindow_S.MoveFanPoint(FanModeIndex, ViewFan[view], FocusIndex, e.GetPosition(_View_SamrtFAN_Customize[view]), out t, out d))
                    _View_SamrtFAN_Customize[view].SetSmartBall(FocusIndex + 1, t, d);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releasing the button or leaving the view ends a drag.
        /// </summary>
        private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
        {
            FocusIndex = -1;
        }

        private void Button_FanSave_Click(object sender, RoutedEventArgs e)
        {
            EX_ProfileData.Save(3);
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(EX_ProfileData.CheckProfile(true) ? 1 : 0)}");
        }

        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
            MainData.sFanMode = "Customize";
            rdbCustomize.Checked -= rdbMode_Checked;
            rdbCustomize.IsChecked = true;
            rdbCustomize.Checked += rdbMode_Checked;
        }

        private void btn_Discard(object sender, RoutedEventArgs e)
        {
            Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
            EX_ProfileData.RestoreProfile();
            if (iNotSaveStatus == 0)
                ClosePage();
            else
                SetMode();
        }

        /// <summary>
        /// Polls the cooler's monitor data (4 temperatures, then speed and duty of 5 fans, then the
        /// current temperature: 15 fields) and moves the live point on the visible curves, as the
        /// S page does (first argument 100); a stopped fan is drawn at duty 0. bRestart places the
        /// point afresh, as after a mode change.
        /// </summary>
        public void ThreadUpdateUI(bool bRestart = false)
        {
            try
            {
                if (MainData.bUploading || bUnLoad)
                {
                    return;
                }
                byte[] ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
                if (ByteBuffer == null || ByteBuffer.Length <= 10)
                {
                    return;
                }
                string[] strData = Encoding.UTF8.GetString(ByteBuffer).Split(';');
                if (strData.Length < 15)
                {
                    return;
                }
                for (int i = 0; i < 5; i++)
                {
                    CurFanMonitor[i].Speed = Convert.ToInt16(strData[4 + (i * 2)]);
                    CurFanMonitor[i].Duty = Convert.ToByte(strData[4 + ((i * 2) + 1)]);
                }
                for (int i = 0; i < 3; i++)
                {
                    FanMonitor fan = CurFanMonitor[ViewFan[i]];
                    int duty = fan.Speed == 0 ? 0 : fan.Duty;
                    if (FanModeIndex == 4)
                    {
                        if (bRestart) _View_SamrtFAN_Customize[i].SetRealBallStartPoint(100, duty, fan.Speed);
                        else _View_SamrtFAN_Customize[i].SetRealBallPoint(100, duty, fan.Speed);
                    }
                    else if (FanModeIndex == 3)
                    {
                        if (bRestart) _View_SamrtFAN_Smart[i].SetRealBallStartPoint(100, duty, fan.Speed);
                        else _View_SamrtFAN_Smart[i].SetRealBallPoint(100, duty, fan.Speed);
                    }
                    else
                    {
                        if (bRestart) _View_SamrtFAN[i].SetRealBallStartPoint(100, duty, fan.Speed);
                        else _View_SamrtFAN[i].SetRealBallPoint(100, duty, fan.Speed);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("ThreadUpdateUI : " + ex.Message);
            }
        }
    }
}

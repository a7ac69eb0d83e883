using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// The "AI Cooling" page shown on its own, outside the Cooling Wizard: the GPU sync switch,
    /// the fan mode, the three curve points of the manual curve (SyncFanControl), the four fan
    /// groups (UC_FanGroup) and one curve view per group. Its settings live under
    /// Setting\GPU Sync Fan, written through the engine's AI Cooling commands.
    /// </summary>
    public partial class RENNEZO_Cooling_Main : UserControl
    {
        /// <summary>
        /// Curve points per curve; each point is a temperature and a duty for the CPU and the GPU.
        /// </summary>
        public int FanControlCount = 3;

        /// <summary>
        /// Default curves by fan mode (0 Performance, 1 Silent, 2 Manual), one value per point.
        /// Row 1 is what the fan groups get back on Default.
        /// </summary>
        public int[][] Array_CPUTemp = new int[3][];
        public int[][] Array_CPUDuty = new int[3][];
        public int[][] Array_GPUTemp = new int[3][];
        public int[][] Array_GPUDuty = new int[3][];

        /// <summary>
        /// The manual curve edited in the three SyncFanControl panels (point 1 to 3).
        /// </summary>
        public int[] Array_CurrentCPUTemp = new int[3];
        public int[] Array_CurrentCPUDuty = new int[3];
        public int[] Array_CurrentGPUTemp = new int[3];
        public int[] Array_CurrentGPUDuty = new int[3];

        /// <summary>
        /// Per fan group, four values for each point: CPU temperature, CPU duty, GPU temperature
        /// and GPU duty (point 2 is at 4..7).
        /// </summary>
        public int[][] Array_Group_FanCurve = new int[4][];

        /// <summary>
        /// 1 for each system fan the board reports (up to 10, in the engine's order).
        /// </summary>
        public int[] SysFanCheck = new int[10];
        /// <summary>
        /// Fan membership per group; a fan belongs to one group.
        /// </summary>
        public bool[][] SysFanGroup = new bool[4][];
        /// <summary>
        /// True for a group that holds at least one fan (the block is on).
        /// </summary>
        public bool[] FanGroup = new bool[4];
        public string[] FanGroupTitle = new string[4] { "Group 1", "Group 2", "Group 3", "Group 4" };
        public bool[] bEditFanGroupTitle = new bool[4];

        /// <summary>
        /// The selected fan mode: 0 Performance, 1 Silent, 2 Manual.
        /// </summary>
        public int FanMode = (int)Enum_SmartFAN_Mode.Silent;

        /// <summary>
        /// One curve view per fan group.
        /// </summary>
        public View_GPU_SamrtFAN[] _View_GPU_SamrtFAN = new View_GPU_SamrtFAN[4];

        private static readonly string[] ModeName = { "Performance", "Silent", "Manual" };
        private bool bLoading = false;

        public RENNEZO_Cooling_Main()
        {
            InitializeComponent();

            // The default curve points of the plug-in, the same for every mode until the settings
            // are read.
            for (int i = 0; i < 3; i++)
            {
                Array_CPUTemp[i] = new int[3] { 85, 95, 100 };
                Array_CPUDuty[i] = new int[3] { 25, 35, 50 };
                Array_GPUTemp[i] = new int[3] { 60, 70, 75 };
                Array_GPUDuty[i] = new int[3] { 30, 50, 65 };
            }
            Array.Copy(Array_CPUTemp[1], Array_CurrentCPUTemp, 3);
            Array.Copy(Array_CPUDuty[1], Array_CurrentCPUDuty, 3);
            Array.Copy(Array_GPUTemp[1], Array_CurrentGPUTemp, 3);
            Array.Copy(Array_GPUDuty[1], Array_CurrentGPUDuty, 3);

            for (int g = 0; g < 4; g++)
            {
                SysFanGroup[g] = new bool[10];
                Array_Group_FanCurve[g] = DefaultGroupCurve();

                _View_GPU_SamrtFAN[g] = new View_GPU_SamrtFAN();
                _View_GPU_SamrtFAN[g].Width = 1325;
                _View_GPU_SamrtFAN[g].Height = 680;
                WrapPanel_FanCurve.Children.Add(_View_GPU_SamrtFAN[g]);
            }

            // The fan group panels reach each other through DataCenter.uC_FanGroup.
            DataCenter.uC_FanGroup = uc_FanGroup;
        }

        private int[] DefaultGroupCurve()
        {
            int[] curve = new int[FanControlCount * 4];
            for (int i = 0; i < FanControlCount; i++)
            {
                curve[i * 4] = Array_CPUTemp[1][i];
                curve[i * 4 + 1] = Array_CPUDuty[1][i];
                curve[i * 4 + 2] = Array_GPUTemp[1][i];
                curve[i * 4 + 3] = Array_GPUDuty[1][i];
            }
            return curve;
        }

        /// <summary>
        /// Reads the board and graphics engine data, the system fans and the stored settings, and
        /// fills the page. Returns 0 when the page is not supported (board or graphics engine, or
        /// GPU sync fan, missing), otherwise 1.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.IsRunning = true;
            DataCenter._CC_Data = new CC_Data();
            DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;

            LoadEngineData();

            if (!DataCenter.SupportMB || !DataCenter.SupportVGA)
            {
                DataCenter.Print("AI_Cooling MainEntry : MB or VGA engine not supported.");
                return 0;
            }

            // System fans: SYS or EXT fans whose name holds "SYS", in the engine's order.
            int iSYSFanCounts = 0;
            for (int i = 0; i < DataCenter.SM_CC_Engine.FanCounts && i < DataCenter.SM_CC_Engine.FanType.Length; i++)
            {
                if (DataCenter.SM_CC_Engine.FanType[i] == 0x02 || DataCenter.SM_CC_Engine.FanType[i] == 0x03)
                {
                    string sFanName = Encoding.Default.GetString(DataCenter.SM_CC_Engine.FanName[i].byFan_Name, 0, DataCenter.SM_CC_Engine.FanName[i].FanNameLenth);
                    if (sFanName.Contains("SYS") && iSYSFanCounts < 10)
                    {
                        SysFanCheck[iSYSFanCounts] = 1;
                        iSYSFanCounts++;
                    }
                }
            }

            try
            {
                DataCenter.SupportGPUSyncFan = new EX_Support(DataCenter.PlatformInfo).ParseIsSupport(DataCenter.ComponentName);
            }
            catch (Exception ex)
            {
                DataCenter.Print("AI_Cooling MainEntry : " + ex.Message);
                DataCenter.SupportGPUSyncFan = false;
            }
            DataCenter.Print("SupportGPUSyncFan : " + DataCenter.SupportGPUSyncFan.ToString());
            if (!DataCenter.SupportGPUSyncFan)
                return 0;

            LoadSetting();

            bLoading = true;
            ComboBox_FanMode.Items.Clear();
            ComboBox_FanMode.Items.Add(TryFindResource("T_AC_PerformanceMode") as string);
            ComboBox_FanMode.Items.Add(TryFindResource("T_AC_SilenceMode") as string);
            ComboBox_FanMode.Items.Add(TryFindResource("T_AC_ManualMode") as string);
            ComboBox_FanMode.SelectedIndex = FanMode;
            bLoading = false;

            uc_GifImage.StartStoryboard();
            ShowCurrentCurve();
            SyncFanChart();
            return 1;
        }

        /// <summary>
        /// With the Cooling Wizard installed the page shows inside the wizard; once the wizard's
        /// notify flag exists for this user, the page is no longer offered on its own (0).
        /// Otherwise 1.
        /// </summary>
        public int CheckCoolingWizard()
        {
            if (DataCenter.bCoolingWizard && File.Exists(DataCenter._CoolingWizard_Notify_Flag))
                return 0;
            return 1;
        }

        /// <summary>
        /// Redraws each group's curve (CPU and GPU) from Array_Group_FanCurve; a group without fans
        /// is hidden.
        /// </summary>
        public void SyncFanChart()
        {
            for (int g = 0; g < 4; g++)
            {
                for (int i = 0; i < FanControlCount; i++)
                {
                    _View_GPU_SamrtFAN[g].SetSmartBall(i + 1, Array_Group_FanCurve[g][i * 4], Array_Group_FanCurve[g][i * 4 + 1]);
                    _View_GPU_SamrtFAN[g].SetSmartBall2(i + 1, Array_Group_FanCurve[g][i * 4 + 2], Array_Group_FanCurve[g][i * 4 + 3]);
                }
                _View_GPU_SamrtFAN[g].Visibility = FanGroup[g] ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void LoadEngineData()
        {
            // Up to 11 tries, 200 ms apart, until the board engine reports its data.
            for (int iTimes = 0; iTimes <= 10 && !DataCenter.SM_CC_Engine_Ready; iTimes++)
            {
                byte[] ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                if (ByteBuffer != null && ByteBuffer.Length > 1)
                {
                    Struct_CC_Engine Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                    if (Engine != null)
                    {
                        DataCenter.SM_CC_Engine = Engine;
                        if (Engine.MBSupport > 0)
                        {
                            if (Engine.MBSupport != 2)
                                DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                        }
                    }
                }
                if (!DataCenter.SM_CC_Engine_Ready)
                    System.Threading.Thread.Sleep(200);
            }

            byte[] Buffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
            if (Buffer != null && Buffer.Length > 1)
            {
                DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(Buffer));
                if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0)
                {
                    DataCenter.SupportVGA = false;
                    for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.NONE)
                        {
                            DataCenter.SupportVGA = true;
                            break;
                        }
                    }
                }
                DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
            }
            else
            {
                DataCenter.Print("VGA Engine Get Data Fail.");
                DataCenter.SupportVGA = false;
            }
        }

        /// <summary>
        /// Reads Setting\GPU Sync Fan: Mode, and per block (group) its on flag, title, fans and the
        /// CPU and GPU curve levels. Values not stored keep their defaults.
        /// </summary>
        private void LoadSetting()
        {
            string sMode = C_Registry.GetKeyValue("Setting\\GPU Sync Fan", "Mode");
            int iMode = Array.IndexOf(ModeName, sMode);
            if (iMode > -1)
                FanMode = iMode;

            for (int g = 0; g < 4; g++)
            {
                string sBlock = "Setting\\GPU Sync Fan\\Block" + (g + 1);
                FanGroup[g] = C_Registry.GetKeyIntValue("Setting\\GPU Sync Fan", "Block" + (g + 1)) == 1;

                string sTitle = C_Registry.GetKeyValue(sBlock, "FanGroupTitle");
                if (!string.IsNullOrWhiteSpace(sTitle))
                    FanGroupTitle[g] = sTitle;

                string sFans = C_Registry.GetKeyValue(sBlock, "FanGroup");
                if (C_Registry.IsKeyNameExist(sBlock, "FanGroup"))
                {
                    foreach (string sFan in sFans.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int iFan;
                        if (int.TryParse(sFan, out iFan) && iFan >= 0 && iFan < 10)
                            SysFanGroup[g][iFan] = true;
                    }
                }
                else if (g == 0)
                {
                    // Nothing stored yet: every system fan starts in group 1, as Default sets it.
                    for (int i = 0; i < 10; i++)
                        SysFanGroup[0][i] = SysFanCheck[i] == 1;
                    FanGroup[0] = Array.IndexOf(SysFanCheck, 1) > -1;
                }

                for (int i = 0; i < FanControlCount; i++)
                {
                    ReadLevel(sBlock + "\\CPU", "Level_" + (i + 1) + "_T", g, i * 4);
                    ReadLevel(sBlock + "\\CPU", "Level_" + (i + 1) + "_D", g, i * 4 + 1);
                    ReadLevel(sBlock + "\\GPU", "Level_" + (i + 1) + "_T", g, i * 4 + 2);
                    ReadLevel(sBlock + "\\GPU", "Level_" + (i + 1) + "_D", g, i * 4 + 3);
                }
            }
        }

        private void ReadLevel(string KeyPath, string KeyName, int Group, int Index)
        {
            if (C_Registry.IsKeyNameExist(KeyPath, KeyName))
                Array_Group_FanCurve[Group][Index] = C_Registry.GetKeyIntValue(KeyPath, KeyName);
        }

        /// <summary>
        /// Puts the manual curve into the three SyncFanControl panels (temperatures in °F when the
        /// platform shows Fahrenheit).
        /// </summary>
        private void ShowCurrentCurve()
        {
            SyncFanControl[] Panels = { uc_syncfancontrol_1, uc_syncfancontrol_2, uc_syncfancontrol_3 };
            for (int i = 0; i < 3; i++)
            {
                Panels[i].TextBox_CPUTemp.Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(Array_CurrentCPUTemp[i]) : Array_CurrentCPUTemp[i]).ToString();
                Panels[i].TextBox_GPUTemp.Text = (DataCenter.CurrentDegree_Temp == 1 ? DataCenter.CToF(Array_CurrentGPUTemp[i]) : Array_CurrentGPUTemp[i]).ToString();
                Panels[i].TextBox_CPUDuty.Text = Array_CurrentCPUDuty[i].ToString();
                Panels[i].TextBox_GPUDuty.Text = Array_CurrentGPUDuty[i].ToString();
                Panels[i].Interval.Text = string.Format("{0} {1}", TryFindResource("T_AC_Interval") as string, i + 1);
            }
        }

        /// <summary>
        /// Stores the chosen mode under Setting\GPU Sync Fan (Mode) and starts its animation.
        /// </summary>
        private void ComboBox_FanMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bLoading || ComboBox_FanMode.SelectedIndex < 0)
                return;

            try
            {
                FanMode = ComboBox_FanMode.SelectedIndex;
                byte[] JSON_Bytes;
                if (DataCenter.sSDK_Version.Minor > 2023 || (DataCenter.sSDK_Version.Minor == 2023 && DataCenter.sSDK_Version.Build >= 414))
                {
                    JSON_Bytes = Encoding.UTF8.GetBytes("Mode," + ModeName[FanMode]);
                    // The AI Cooling commands have a 6-byte header.
                    Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Reg, 6 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Reg, 6, JSON_Bytes.Length);
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Reg);
                }
                else
                {
                    JSON_Bytes = Encoding.UTF8.GetBytes("Setting\\GPU Sync Fan,Mode," + ModeName[FanMode]);
                    Array.Resize(ref DataCenter.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                    C_Client.SendData(9999, DataCenter.CMD_REG_SetKeyValue);
                }
                uc_GifImage.StartStoryboard();
            }
            catch (Exception ex)
            {
                DataCenter.Print("ComboBox_FanMode_SelectionChanged : " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the manual curve to the fans of the page's fan groups that are on (as
        /// UC_FanGroup sets them), in the same form the wizard page sends:
        /// "FanGroup;&lt;fan&gt;;...CPU;t,d,...GPU;t,d,...".
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            string sFanGroup = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                if (Enumerable.Range(0, 4).Any(g => FanGroup[g] && SysFanGroup[g][i]))
                    sFanGroup += string.Format("{0};", i);
            }
            string sCPU = "CPU;";
            string sGPU = "GPU;";
            for (int i = 0; i < 3; i++)
            {
                sCPU += string.Format("{0},{1},", Array_CurrentCPUTemp[i], Array_CurrentCPUDuty[i]);
                sGPU += string.Format("{0},{1},", Array_CurrentGPUTemp[i], Array_CurrentGPUDuty[i]);
            }
            byte[] bytemessage = Encoding.UTF8.GetBytes("FanGroup;" + sFanGroup + sCPU + sGPU);
            Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Apply, 6 + bytemessage.Length);
            Array.Copy(bytemessage, 0, DataCenter.CMD_Setkey_AI_Cooling_Apply, 6, bytemessage.Length);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Apply);
        }

        /// <summary>
        /// Opens the fan group settings (UC_FanGroup closes them).
        /// </summary>
        private void Button_FanGroup_Click(object sender, RoutedEventArgs e)
        {
            Grid_UC_Group_Setting.Visibility = Visibility.Visible;
        }
    }
}

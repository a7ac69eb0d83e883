using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace UC_User_Scenario
{
    /// <summary>
    /// The shared polling loop (DataCenter.Thread_Timer): about once a second it reloads the
    /// board and graphics engine data, finishes the apply that WaitUIApply names, and refreshes
    /// the open pages (ThreadUpdateUI).
    /// </summary>
    internal static class CTimerUpdate
    {
        internal static void FunTimer()
        {
            while (DataCenter.IsRunning)
            {
                try
                {
                    if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
                    {
                        byte[] Buffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (Buffer.Length > 1)
                        {
                            Struct_CC_Engine Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(Buffer));
                            if (Engine != null)
                                DataCenter.SM_CC_Engine = Engine;
                        }
                    }

                    if (DataCenter.SupportVGA)
                    {
                        byte[] Buffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                        if (Buffer.Length > 1)
                        {
                            List<Struct_VGA_EngineV2> VGA = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(Buffer));
                            if (VGA != null)
                                DataCenter.VGA_EngineV2 = VGA;
                        }
                    }

                    if (Application.Current != null)
                        Application.Current.Dispatcher.Invoke(new Action(UpdateUI));
                }
                catch (Exception e)
                {
                    DataCenter.Print("CTimerUpdate : " + e.Message);
                }

                if (!DataCenter.IsRunning) break;
                System.Threading.Thread.Sleep(1000);
            }
        }

        private static void UpdateUI()
        {
            switch (DataCenter.WaitUIApply)
            {
                // The voltage pages set these with the wait screen up; their Apply sends the
                // values and restores the cursor.
                case EnumWaitUIApply.MBVoltage:
                    DataCenter.WaitUIApply = EnumWaitUIApply.None;
                    DataCenter._CC_MB_Voltage?.Apply();
                    HideWait();
                    break;
                case EnumWaitUIApply.DRAMVoltage:
                    DataCenter.WaitUIApply = EnumWaitUIApply.None;
                    DataCenter._CC_DRAM_Voltage?.Apply();
                    HideWait();
                    break;
                // The reboot prompts for turning Game Boost off.
                case EnumWaitUIApply.DisableGAMEBOOST:
                    DataCenter.WaitUIApply = EnumWaitUIApply.None;
                    DataCenter.User_Scenario?.DisableGameBoost_Reboot();
                    break;
                case EnumWaitUIApply.DisableGAMEBOOST_CW:
                    DataCenter.WaitUIApply = EnumWaitUIApply.None;
                    DataCenter._CC_FanControl?.DisableGameBoost_Reboot();
                    break;
                // Sent already; the engine reports ApplyStatus > 0 when it is done.
                case EnumWaitUIApply.FANTune:
                    if (DataCenter.SM_CC_Engine.ApplyStatus > 0)
                    {
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        DataCenter._CC_FanControl?.ReLoadFanData();
                        HideWait();
                    }
                    break;
                case EnumWaitUIApply.CPU_Ratio:
                    if (DataCenter.SM_CC_Engine.ApplyStatus > 0)
                    {
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        HideWait();
                    }
                    break;
                default:
                    break;
            }

            if (DataCenter._CC_CurFeatures == EnumFeatures.CPU_Frequency)
                DataCenter._CC_CPU_Frequency?.ThreadUpdateUI();
            else if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control)
                DataCenter._CC_FanControl?.ThreadUpdateUI();

            DataCenter._Profile_Setting?.ThreadUpdateUI();
        }

        private static void HideWait()
        {
            if (DataCenter.User_Scenario != null)
            {
                DataCenter.User_Scenario.Grid_Wait.Visibility = Visibility.Hidden;
                if (DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility != Visibility.Visible)
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }
    }
}

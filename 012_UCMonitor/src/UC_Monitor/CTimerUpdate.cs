/*
 * Polls hardware data in an endless background loop and pushes it to whichever monitor view is
 * active. Each pass of FunTimer fetches CPU engine data when SupportMB and SM_CC_Engine_Ready are
 * set. The temperature update and the VGA fetch run only on alternate passes, gated by
 * bRefresh_Timer. Results go into DataCenter's shared static fields, and then the view chosen by
 * controlMode.currType is told to redraw. A pass that throws is logged, and the loop sleeps 500 ms
 * and carries on until IsRunning is false.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UC_Monitor;
using static UC_Monitor.DataCenter;

namespace UC_Monitor
{
    static class CTimerUpdate
    {
        /// <summary>
        /// Toggled at the end of every pass, so the work it gates runs on alternate passes, about
        /// once a second.
        /// </summary>
        private static bool bRefresh_Timer = false;

        internal static void FunTimer()
        {
            while (IsRunning)
            {
                try
                {                    
                    if (SupportMB && DataCenter.SM_CC_Engine_Ready)
                    {
                        try
                        {
                            byte[] buffer = C_Client.SendData(9999, CMD_CC_Engine_Data_Cur);
                            // A reply of zero or one byte counts as no data and keeps the previous
                            // SM_CC_Engine.
                            if (buffer.Length > 1)
                            {
                                Struct_CC_Engine SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(buffer));
                                if (SM_CC_Engine != null)
                                {
                                    DataCenter.SM_CC_Engine = SM_CC_Engine;
                                }
                            }
                        }
                        catch { }
                        if (bRefresh_Timer)
                        {
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                // The first TemperatureValue entry is taken as the CPU temperature
                                // in Celsius.
                                CPU_TempC = DataCenter.SM_CC_Engine.TemperatureValue[0];
                                // The Fahrenheit value is rounded to the nearest integer before 32
                                // is added: 47 C gives 84.6, which rounds to 85, so 117 F.
                                CPU_TempF = Convert.ToInt32(CPU_TempC * (9.0 / 5.0)) + 32;
                            }
                        }
                    }

                    if (bRefresh_Timer)
                    {
                        if (SupportVGA)
                        {                            
                            byte[] buffer3 = C_Client.SendData(9999, CMD_VGA_Engine_GetCurDataV2);
                            if (buffer3.Length > 1)
                            {
                                VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(buffer3));
                                // With 1 to 99 card settings, VGA polling stays on only if some
                                // card has a known manufacturer, and once it is cleared here it
                                // stops for later passes. Zero settings, or 100 or more, leave
                                // SupportVGA as it is.
                                if (PlatformInfo.Graphics_CardSettings.Count < 100 && PlatformInfo.Graphics_CardSettings.Count != 0)
                                {
                                    SupportVGA = false;
                                    for (int i = 0; i < PlatformInfo.Graphics_CardSettings.Count; i++)
                                    {
                                        if (PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknown)
                                        {
                                            SupportVGA = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }                                               
                    }
                    
                    if (SupportMB || SupportVGA)
                    {
                        switch (DataCenter.controlMode.currType)
                        {
                            case DataCenter.eSkinType.General:
                                if (DataCenter.Monitor != null)
                                {
                                    // The view's UI work is queued on its own dispatcher thread.
                                    // BeginInvoke returns at once, so the loop never waits for the
                                    // redraw.
                                    DataCenter.Monitor.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        DataCenter.Monitor.ThreadUpdateUI();
                                    }));
                                }
                                break;
                            case DataCenter.eSkinType.NPU:
                                if (DataCenter.Monitor_NPU != null)
                                {
                                    DataCenter.Monitor_NPU.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        DataCenter.Monitor_NPU.ThreadUpdateUI();
                                    }));
                                }
                                break;
                        }
                    }
                    bRefresh_Timer = !bRefresh_Timer;
                    if (!IsRunning)
                    {
                        // Exits before the sleep if IsRunning was cleared during this pass.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Timer Error : " + ex.Message);
                }
                Thread.Sleep(500);
            }
        }
    }
}

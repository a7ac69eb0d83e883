/*
 * Polls for fresh sensor data about once per second until DataCenter.IsRunning turns false. Each
 * pass requests the current motherboard snapshot and GPU data through C_Client.SendData as UTF-8
 * JSON, stores the deserialized results in DataCenter and derives the CPU temperatures. It then
 * queues the AI cooling window's Monitor call onto that window's dispatcher. Exceptions are
 * printed, and the loop carries on.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Text;

namespace RENNEZO_Cooling
{
    static class CTimerUpdate
    {
        internal static void FunTimer()
        {
            while (DataCenter.IsRunning)
            {
                try
                {
                    if (DataCenter.SupportMB)
                    {
                        if (DataCenter.SM_CC_Engine_Ready)
                        {
                            try
                            {
                                byte[] Buffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                                // A reply of one byte or less is treated as no data. A null
                                // deserialization result also leaves the previous snapshot in
                                // place.
                                if (Buffer.Length > 1)
                                {
                                    Struct_CC_Engine Struct_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(Buffer));
                                    if (Struct_CC_Engine != null)
                                    {
                                        DataCenter.SM_CC_Engine = Struct_CC_Engine;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                DataCenter.Print(e.Message);
                            }

                            // The snapshot can still be null if none has ever arrived; the
                            // temperatures then keep their old values.
                            if (DataCenter.SM_CC_Engine != null)
                            {
                                DataCenter.CPU_TempC = DataCenter.SM_CC_Engine.TemperatureValue[0];
                                // Fahrenheit is Convert.ToInt32(C × 9 / 5) + 32. For example, 45
                                // °C gives 405 / 5 = 81, plus 32 = 113.
                                DataCenter.CPU_TempF = Convert.ToInt32(DataCenter.CPU_TempC * 9 / 5d) + 32;
                            }
                        }
                    }

                    //GPU
                    if (DataCenter.SupportVGA)
                    {
                        byte[] Buffer1 = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                        if (Buffer1.Length > 1)
                        {
                            DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(Buffer1));
                            // With 1 to 99 cards listed, SupportVGA is recomputed and is true only
                            // if some card has a manufacturer other than NONE. Once it is false,
                            // this VGA block is skipped on every later pass.
                            if ((DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100)
                                && (DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0))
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
                        }
                    }

                    if ((DataCenter.SupportMB) || (DataCenter.SupportVGA))
                    {
                        if (DataCenter._CoolingWizard_AI_Cooling != null)
                        {
                            if (DataCenter.ControlGPUSyncFan)
                            {
                                // Monitor is queued on the window's dispatcher with BeginInvoke,
                                // so this loop does not wait for it to finish.
                                DataCenter._CoolingWizard_AI_Cooling.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    DataCenter._CoolingWizard_AI_Cooling.Monitor();
                                }));
                            }
                        }
                    }

                    // Checked before sleeping so that shutdown is not held up by one more second.
                    if (!DataCenter.IsRunning) break;
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    DataCenter.Print(e.Message);
                }
            }
        }
    }
}

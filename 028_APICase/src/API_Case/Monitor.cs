/*
 * Polls an engine component for current readings and sends "DC_Launch" through Define_Dll when the
 * readings call for it. Each GetMonitorInCelsius call sends a fixed command through
 * DataCenter.Transfer_ToAPI, parses the UTF-8 JSON reply into DataCenter.SM_Cur and copies CPU
 * temperature and frequency into DataCenter. It sends "DC_Launch" based on the reply's support
 * code, its status array, and a tick counter that stops changing. It then refreshes GPU readings
 * through DataCenter.VGA_Engine. The tick state persists across calls, so the same instance must
 * be polled repeatedly; Dispose tears down the VGA engine.
 */
using CS_CommonAPI;
using System;
using System.Text;
using System.Threading;

namespace API_Case
{
    public class Monitor : IDisposable
    {
        /// <summary>
        /// Last CurrentTick seen; 0 means no reply has been handled yet.
        /// </summary>
        ulong oldtick = 0;

        /// <summary>
        /// Counts consecutive replies whose tick did not change.
        /// </summary>
        int icount = 0;

        private byte[] ByteBuffer = null;
        //Data/////////////////////
        private byte[] CMD_CC_Engine_GetCurData = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };
        public Monitor()
        {
        }

        public void GetMonitorInCelsius()
        {
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                // The old contents are zeroed before the reference is replaced by the new reply.
                Array.Clear(ByteBuffer, 0, ByteBuffer.Length);
            }

            ByteBuffer = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_GetCurData);
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                // The reply is read as UTF-8 JSON text.
                string str_CMD = Encoding.UTF8.GetString(ByteBuffer);
                try
                {
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(str_CMD);

                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {

                        // Support code 1 always triggers DC_Launch. Any positive code also
                        // triggers it when the status array is present and its third element is
                        // not 1, which needs at least three elements.
                        if (DataCenter.SM_Cur.MBSupport == 1 || (DataCenter.SM_Cur.OtherStatus!=null && DataCenter.SM_Cur.OtherStatus[2]!=1))
                        {
                            if(C_Registry.GetKeyIntValue("MB", "IsDebug") == 1) 
                                DataCenter.Print("MBSupport : " + DataCenter.SM_Cur.MBSupport);

                            Define_Dll.SendCommand("DC_Launch");
                        }
                        else if (DataCenter.SM_Cur.MBSupport == 2)
                        {
                            // For support code 2, a CPU clock of 0 or the same status condition
                            // triggers DC_Launch.
                            if (DataCenter.SM_Cur.HWCPUClock == 0 || (DataCenter.SM_Cur.OtherStatus != null && DataCenter.SM_Cur.OtherStatus[2] != 1))
                            {
                                Define_Dll.SendCommand("DC_Launch");
                            }

                            
                        }

                        // Only the first temperature value is used.
                        if (DataCenter.SM_Cur.TemperatureValue != null)
                            DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];

                        // Rounded to a whole number, for example 4321.6 becomes 4322.
                        DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency,0);

                        if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            DataCenter.Print("CurFreqency : " + DataCenter.SM_Cur.CurFreqency);

                            if (DataCenter.SM_Cur.TemperatureValue != null)
                                DataCenter.Print("TemperatureValue : " + DataCenter.SM_Cur.TemperatureValue[0]);
                        }                    
                        
                        // 看數字重不重複
                        if (oldtick == 0)
                        {

                            // On the first positive reply, DC_Launch is sent once and the tick
                            // becomes the baseline.
                            Define_Dll.SendCommand("DC_Launch");   //防止Case只有bin加上去抓不到Temperature
                            oldtick = DataCenter.SM_Cur.CurrentTick;
                        }
                        else
                        {
                            // Each unchanged tick raises icount by one. On the eighth unchanged
                            // reply in a row, icount is already 7, which is above 6, so DC_Launch
                            // is sent and the count resets. Any change in the tick resets the
                            // count to 0.
                            if (oldtick == DataCenter.SM_Cur.CurrentTick)
                            {
                                if (icount > 6)
                                {
                                    Define_Dll.SendCommand("DC_Launch");   //防止Case只有bin加上去抓不到Temperature
                                    icount = 0;
                                }else
                                {
                                    icount++;
                                }
                                
                            }
                            else
                            {
                                icount = 0;
                            }
                                
                            // The baseline moves to the latest tick on every call.
                            oldtick=DataCenter.SM_Cur.CurrentTick;
                        }
                       

                    }
                    else
                    {
                        // A null parse or support code 0 ends up here. Only code 0 triggers
                        // DC_Launch, and negative codes do nothing.
                        if (DataCenter.SM_Cur == null)
                        {
                            DataCenter.Print("SM_Cur : null");
                        }
                        else if (DataCenter.SM_Cur.MBSupport == 0)
                        {
                            if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                DataCenter.Print("MBSupport : " + DataCenter.SM_Cur.MBSupport);

                            Define_Dll.SendCommand("DC_Launch"); 
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parse errors are only logged, and the GPU refresh below still runs.
                    DataCenter.Print(ex.Message);
                }
            }
            else
            {
                if (ByteBuffer == null)
                {
                    DataCenter.Print("ByteBuffer : null");
                }
                else
                {
                    DataCenter.Print("ByteBuffer Length : " + ByteBuffer.Length);
                }
                


            }

            //VGA Info
            if (DataCenter.VGA_Engine != null)
            {
                // The GPU refresh runs whatever the engine reply was, and reads adapter slot 0.
                if (DataCenter.VGA_Engine.Init_VGA_AMD_Status || DataCenter.VGA_Engine.Init_VGA_NVIDIA_Status)
                {
                    DataCenter.VGA_Engine.Monitor();

                    DataCenter.iGPUMemFreq = DataCenter.VGA_Engine.GetCurrentVRAMClock(0);
                    DataCenter.iGPUUsage = DataCenter.VGA_Engine.Get_GPU_Usage(0);
                }
            }
        }

        public void Dispose()
        {
            // Only the VGA engine is torn down; the tick state is not touched.
            if (DataCenter.VGA_Engine != null)
                DataCenter.VGA_Engine.Destroy();
        }
    }
}

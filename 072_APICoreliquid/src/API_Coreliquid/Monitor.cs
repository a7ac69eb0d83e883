/*
 * Polls a CPU engine through Transfer_ToAPI, parses its JSON reply into SM_Cur and copies CPU
 * temperature, frequency and usage into DataCenter's static fields, then reads GPU values from
 * VGA_Engine when either vendor initialized. Certain MBSupport states, or a CurrentTick that stops
 * advancing between polls, make it send "DC_Launch" through Define_Dll, with iMonitorFailCount <
 * 10 gating those launches. GetMonitorInCelsius is meant to be called repeatedly, because the
 * stall check compares each reply with the previous one. Dispose destroys the shared VGA_Engine.
 */
using CS_CommonAPI;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using static API_Coreliquid.DataCenter;
namespace API_Coreliquid
{
    public class Monitor : IDisposable
    {
        /// <summary>
        /// CurrentTick from the previous valid reply; 0 means none has been seen, so the first
        /// valid reply records its tick and sends a launch.
        /// </summary>
        private ulong oldtick;

        /// <summary>
        /// Counts consecutive polls whose tick did not change; the launch fires on the eighth
        /// unchanged poll, when this has reached 7.
        /// </summary>
        private int icount = 0;
        private byte[] ByteBuffer;
        /// <summary>
        /// Request bytes sent unchanged to the "Engine" target on every poll.
        /// </summary>
        private byte[] CMD_CC_Engine_GetCurData = new byte[]
        {
            5,
            3,
            1,
            8,
            1,
            0,
            0,
            1
        };

        public void GetMonitorInCelsius()
        {
            // The old reply is zeroed before the reference is replaced by the new reply.
            if (this.ByteBuffer != null && ByteBuffer.Length > 1)
            {
                Array.Clear(this.ByteBuffer, 0, this.ByteBuffer.Length);
            }

            ByteBuffer = Transfer_ToAPI("Engine", this.CMD_CC_Engine_GetCurData);
            // A null reply or one of zero or one byte counts as no data and is only logged when
            // the MB IsDebug registry value is 1.
            if (this.ByteBuffer != null && this.ByteBuffer.Length > 1)
            {
                string @string = Encoding.UTF8.GetString(this.ByteBuffer);
                try {
                    // Any exception from parsing or from indexing the arrays below is caught at
                    // the end of this block and only its message is printed.
                    SM_Cur = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_CC_Engine>(@string);
                    bool flag = SM_Cur != null && SM_Cur.MBSupport > 0;
                    if (flag)
                    {
                        Boolean CSPush = false;
                        // With MBSupport 2, a push is needed when HWCPUClock is 0 or the third
                        // OtherStatus entry is not 1; any other positive MBSupport pushes when it
                        // is 1 or on that same OtherStatus check.
                        if (SM_Cur.MBSupport == 2)
                        {
                            if (SM_Cur.HWCPUClock == 0 || SM_Cur.OtherStatus != null && SM_Cur.OtherStatus[2] != 1)
                            {
                                CSPush = true;
                            }
                        }
                        else
                        {
                            if (SM_Cur.MBSupport == 1 || SM_Cur.OtherStatus != null && SM_Cur.OtherStatus[2] != 1)
                            {
                                CSPush = true;
                            }
                        }

                        if (CSPush)
                        {
                            if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                            {
                                Print("MBSupport : " + SM_Cur.MBSupport);
                            }
                            // Launches from this path stop once iMonitorFailCount reaches 10, and
                            // each one counts toward that limit.
                            if (iMonitorFailCount < 10)
                            {
                                Define_Dll.SendCommand("DC_Launch");
                                iMonitorFailCount++;
                            }
                        }

                        if (SM_Cur.TemperatureValue != null)
                        {
                            // Only the first element of TemperatureValue and CPUusage is used; a
                            // null array leaves the previous value in place.
                            iCPUTemp = SM_Cur.TemperatureValue[0];
                        }
                        // Frequency is rounded to the nearest integer, for example 3599.6 becomes
                        // 3600.
                        iCPUFreq = (int)Math.Round(SM_Cur.CurFreqency);
                        if (SM_Cur.CPUusage != null)
                        {
                            iCPUUsage = (int)Math.Round(SM_Cur.CPUusage[0]);
                        }

                        if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            Print("CurFreqency : " + SM_Cur.CurFreqency);
                            if (SM_Cur.TemperatureValue != null)
                            {
                                Print("TemperatureValue : " + SM_Cur.TemperatureValue[0]);
                            }
                        }

                        // Stall detection runs only while the launch limit has not been reached.
                        if (iMonitorFailCount < 10)
                        {
                            
                            if (this.oldtick == 0UL)
                            {
                                this.oldtick = SM_Cur.CurrentTick;
                                Define_Dll.SendCommand("DC_Launch");
                                iMonitorFailCount++;
                            }
                            else
                            {
                                if (this.oldtick == SM_Cur.CurrentTick)
                                {
                                    // Stall relaunches reset icount but do not increase
                                    // iMonitorFailCount.
                                    if (this.icount > 6)
                                    {
                                        Define_Dll.SendCommand("DC_Launch");
                                        this.icount = 0;
                                    }
                                    else
                                    {
                                        this.icount += 1;
                                    }
                                }
                                else
                                {
                                    // Any change in the tick clears the stall count.
                                    this.icount = 0;
                                }

                                // The tick is stored after the comparison, so the next poll
                                // compares against this reply.
                                this.oldtick = SM_Cur.CurrentTick;
                            }
                        }
                    }
                    else
                    {
                        // Reached when SM_Cur is null or MBSupport is not positive; only a value
                        // of exactly 0 triggers a launch here.
                        if (SM_Cur == null)
                        {
                            Print("SM_Cur : null");
                        }
                        else
                        {
                            if (SM_Cur.MBSupport == 0)
                            {                                
                                if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                {
                                    Print("MBSupport : " + SM_Cur.MBSupport);
                                }
                                if (iMonitorFailCount < 10)
                                {
                                    Define_Dll.SendCommand("DC_Launch");
                                    iMonitorFailCount++;
                                }
                            }                            
                        }
                    }
                }
                catch (Exception innerexception) {
                    Print(innerexception.Message);
                }
            }
            else
            {
                if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                {
                    if (ByteBuffer == null)
                    {
                        Print("ByteBuffer : null");
                    }
                    else
                    {
                        Print("ByteBuffer Length : " + ByteBuffer.Length);
                    }
                }
            }

            
            // GPU values are read on every call, whether or not the CPU reply was usable, always
            // for device index 0.
            if(VGA_Engine != null)
            {
                if(VGA_Engine.Init_VGA_AMD_Status || VGA_Engine.Init_VGA_NVIDIA_Status)
                {
                    VGA_Engine.Monitor();
                    iGPUMemFreq = VGA_Engine.GetCurrentVRAMClock(0);
                    iGPUUsage = VGA_Engine.Get_GPU_Usage(0);
                    // iGPUTemp is taken from the VRAM temperature reading.
                    iGPUTemp = VGA_Engine.GetCurrentVRAMTemperature(0);
                }
            }

        }

        /// <summary>
        /// Only the shared VGA_Engine is released; the byte buffer and tick state are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            if (DataCenter.VGA_Engine != null)
            {
                DataCenter.VGA_Engine.Destroy();
            }
        }
    }
}

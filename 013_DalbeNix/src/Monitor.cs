/*
 * Polls hardware state once per call to GetMonitorInCelsius. It reads engine and case IDs from the
 * registry and sends a fixed command through C_Client. The UTF-8 JSON reply is decoded into
 * DataCenter.SM_Cur, and CPU temperature and frequency are copied into DataCenter. Depending on
 * the reply's support and status fields, and on whether its tick has stopped advancing, it sends
 * "DC_Launch" through Define_Dll. It then refreshes the GPU back-ends of DataCenter.VGA_Engine and
 * copies adapter 0's VRAM clock and usage; Dispose tears those back-ends down.
 */
using CS_CommonAPI;
using System;
using System.Text;

namespace DalbeNix
{
    public class Monitor : IDisposable
    {
        /// <summary>
        /// Tick from the previous reply; 0 means no reply has been processed yet.
        /// </summary>
        private ulong oldtick = 0;
        /// <summary>
        /// Number of consecutive replies whose tick did not change.
        /// </summary>
        private int icount = 0;

        private Byte[] ByteBuffer;
        private int EngineID = 0;
        private int CaseID = 0;
        private Byte[] CMD_CC_Engine_GetCurData = new Byte[8] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

        public Monitor()
        { }

        public void GetMonitorInCelsius()
        {
            if (EngineID == 0)
            {
                // Read again on every call while it is 0 and kept once nonzero. A value of 0 or
                // less skips the engine query but not the GPU step at the end.
                EngineID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Engine", "ID");
            }
            if (EngineID > 0)
            {
                if (ByteBuffer != null && ByteBuffer.Length > 1)
                {
                    // Cleared so that no stale reply remains in the buffer before the new request.
                    Array.Clear(ByteBuffer, 0, ByteBuffer.Length);
                }

                if (CaseID == 0)
                {
                    CaseID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Case", "ID");
                }

                if (CaseID > 0)
                {
                    // The first argument is 820000 plus the case ID, so case ID 3 sends to 820003,
                    // along with EngineID and the fixed command bytes.
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(820000 + CaseID, EngineID, CMD_CC_Engine_GetCurData);
                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        try
                        {
                            DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                            // A reply with MBSupport above 0 takes the main path. A null reply is
                            // only logged, MBSupport 0 sends "DC_Launch", and a negative value
                            // does nothing.
                            if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                            {
                                // MBSupport 1 always sends "DC_Launch", and so does OtherStatus[2]
                                // not equal to 1, whatever the MBSupport value.
                                if (DataCenter.SM_Cur.MBSupport == 1 || (DataCenter.SM_Cur.OtherStatus != null && DataCenter.SM_Cur.OtherStatus[2] != 1))
                                {
                                    if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                    {
                                        Log.LibLogWriter("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString(), false);
                                    }
                                    Define_Dll.SendCommand("DC_Launch");
                                }
                                else if (DataCenter.SM_Cur.MBSupport == 2)
                                {
                                    // For MBSupport 2, a zero HWCPUClock also sends "DC_Launch".
                                    if (DataCenter.SM_Cur.HWCPUClock == 0 || (DataCenter.SM_Cur.OtherStatus != null && DataCenter.SM_Cur.OtherStatus[2] != 1))
                                    {
                                        Define_Dll.SendCommand("DC_Launch");
                                    }
                                }
                                if (DataCenter.SM_Cur.TemperatureValue != null)
                                {
                                    // Only the first element is used as the CPU temperature.
                                    DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                                }
                                // Rounded with Math.Round's default midpoint rule, which rounds
                                // halves to even: 3791.6 gives 3792, and 3792.5 also gives 3792.
                                DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                                if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                {
                                    Log.LibLogWriter("CurFreqency : " + DataCenter.SM_Cur.CurFreqency.ToString(), false);
                                    if (DataCenter.SM_Cur.TemperatureValue != null)
                                    {
                                        Log.LibLogWriter("TemperatureValue : " + DataCenter.SM_Cur.TemperatureValue[0].ToString(), false);
                                    }
                                }

                                // The first processed reply always sends "DC_Launch" and records
                                // its tick as the baseline.
                                if (oldtick == 0)
                                {
                                    Define_Dll.SendCommand("DC_Launch");
                                    oldtick = DataCenter.SM_Cur.CurrentTick;
                                }
                                else
                                {
                                    if (oldtick == DataCenter.SM_Cur.CurrentTick)
                                    {
                                        // Counter trace: each unchanged tick adds 1 until icount
                                        // reaches 7. The next unchanged tick, the eighth in a row,
                                        // sends "DC_Launch" and resets icount to 0. Any change in
                                        // the tick also resets it.
                                        if (icount > 6)
                                        {
                                            Define_Dll.SendCommand("DC_Launch");
                                            icount = 0;
                                        }
                                        else
                                        {
                                            icount = icount + 1;
                                        }
                                    }
                                    else
                                    {
                                        icount = 0;
                                    }
                                    // Updated on every reply so the next call compares against the
                                    // latest tick.
                                    oldtick = DataCenter.SM_Cur.CurrentTick;
                                }
                            }
                            else if (DataCenter.SM_Cur == null)
                            {
                                Log.LibLogWriter("SM_Cur : null", false);
                            }
                            else if (DataCenter.SM_Cur.MBSupport == 0)
                            {
                                if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                {
                                    Log.LibLogWriter("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString(), false);
                                }
                                Define_Dll.SendCommand("DC_Launch");
                            }

                        }
                        catch (Exception ex)
                        {
                            // Exceptions from decoding, or from indexing OtherStatus or
                            // TemperatureValue, are logged and end the engine step; the GPU step
                            // below still runs.
                            Log.LibLogWriter("GetMonitorInCelsius Exception: " + ex.Message, false);
                        }
                    }
                    else if (CS_CommonAPI.C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                    {
                        // Empty or one-byte replies are logged only when the registry value MB
                        // IsDebug is 1.
                        if (ByteBuffer == null)
                        {
                            Log.LibLogWriter("ByteBuffer : null", false);
                        }
                        else
                        {
                            Log.LibLogWriter("ByteBuffer Length : " + ByteBuffer.Length.ToString(), false);
                        }
                    }
                }

            }
            // for NV/AMD  
            if (DataCenter.VGA_Engine != null)
            {
                // Runs whenever the VGA engine has a started back-end, regardless of the engine
                // and case IDs; only adapter index 0 is read.
                if (DataCenter.VGA_Engine.Init_VGA_AMD_Status || DataCenter.VGA_Engine.Init_VGA_NVIDIA_Status)
                {
                    DataCenter.VGA_Engine.Monitor();
                    DataCenter.iGPUMemFreq = DataCenter.VGA_Engine.GetCurrentVRAMClock(0);
                    DataCenter.iGPUUsage = DataCenter.VGA_Engine.Get_GPU_Usage(0);

                }
            }
        }

        /// <summary>
        /// Calls Destroy on the shared VGA engine but leaves DataCenter.VGA_Engine itself assigned.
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

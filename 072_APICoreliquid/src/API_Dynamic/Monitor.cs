/*
 * Runs one polling step per GetMonitorInCelsius call: it sends a fixed command to the Engine
 * endpoint through DataCenter, parses the UTF-8 JSON reply into DataCenter.SM_Cur and publishes
 * CPU temperature, frequency and usage to DataCenter fields. It sends DC_Launch when the reply's
 * status fields call for it or when CurrentTick stops advancing across calls, which oldtick and
 * icount track. It then refreshes adapter 0's GPU readings through DataCenter.VGA_Engine, and
 * Dispose tears that engine down.
 */
using System;
using System.Text;

using CS_CommonAPI;

namespace API_Dynamic
{
    public class Monitor : IDisposable
    {
        /// <summary>
        /// 0 means no tick seen yet; together with icount it counts consecutive polls in which
        /// CurrentTick did not change.
        /// </summary>
        private ulong oldtick = 0;
        private int icount = 0;

        private byte[] ByteBuffer = null;

        private byte[] CMD_CC_Engine_GetCurData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

        public Monitor()
        {

        }

        public void GetMonitorInCelsius()
        {
            // Zeroes the previous reply before the reference is replaced.
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                Array.Clear(ByteBuffer, 0, ByteBuffer.Length);
            }

            ByteBuffer = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_GetCurData);
            // A null reply or one of a single byte counts as a failure and is only logged below.
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                string sData = Encoding.UTF8.GetString(ByteBuffer);

                try
                {
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(sData);
                    if (DataCenter.SM_Cur != null)
                    {
                        if (DataCenter.SM_Cur.MBSupport > 0)
                        {
                            // DC_Launch goes out with MBSupport 1 or whenever OtherStatus[2] is
                            // not 1; reaching the MBSupport 2 branch already means OtherStatus[2]
                            // is 1, so there only an HWCPUClock of 0 triggers it.
                            if (DataCenter.SM_Cur.MBSupport == 1 || DataCenter.SM_Cur.OtherStatus[2] != 1)
                            {
                                Define_Dll.SendCommand("DC_Launch");
                            }
                            else if (DataCenter.SM_Cur.MBSupport == 2)
                            {
                                if (DataCenter.SM_Cur.HWCPUClock == 0 || DataCenter.SM_Cur.OtherStatus[2] != 1)
                                {
                                    Define_Dll.SendCommand("DC_Launch");
                                }
                            }


                            DataCenter.iCPUTemp = DataCenter.SM_Cur.TemperatureValue[0];
                            // Math.Round rounds halves to even, so 4.5 becomes 4 and 5.5 becomes
                            // 6.
                            DataCenter.iCPUFreq = (int)Math.Round(DataCenter.SM_Cur.CurFreqency);
                            DataCenter.iCPUUsage = (int)Math.Round(DataCenter.SM_Cur.CPUusage[0]);

                            if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                            {
                                DataCenter.Print("CurFreqency : " + DataCenter.SM_Cur.CurFreqency.ToString());
                                DataCenter.Print("TemperatureValue : " + DataCenter.SM_Cur.TemperatureValue[0].ToString());
                            }

                            // The first reading always sends DC_Launch; a CurrentTick of 0 leaves
                            // oldtick at 0, so every such poll comes back here.
                            if (oldtick == 0)
                            {
                                Define_Dll.SendCommand("DC_Launch");

                                oldtick = DataCenter.SM_Cur.CurrentTick;
                            }
                            else
                            {
                                if (oldtick == DataCenter.SM_Cur.CurrentTick)
                                {
                                    // icount rises by one per unchanged poll and exceeds 6 only
                                    // after seven of them, so DC_Launch goes out on the eighth
                                    // consecutive poll with the same tick, and the count then
                                    // restarts.
                                    if (icount > 6)
                                    {
                                        Define_Dll.SendCommand("DC_Launch");
                                        icount = 0;
                                    }
                                    else
                                    {
                                        icount++;
                                    }
                                }
                                else
                                {
                                    icount = 0;
                                }
                                oldtick = DataCenter.SM_Cur.CurrentTick;
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("SM_Cur : null");
                    }
                }
                catch (Exception ex1)
                {
                    // JSON errors and out-of-range reads of the status arrays land here; the GPU
                    // step below still runs.
                    DataCenter.Print(ex1.Message);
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
                    DataCenter.Print("ByteBuffer Length : " + ByteBuffer.Length.ToString());
                }
            }

            if (DataCenter.VGA_Engine != null)
            {
                // The vendor helpers fill only slot 0, so any other index would throw.
                if (DataCenter.VGA_Engine.Init_VGA_AMD_Status || DataCenter.VGA_Engine.Init_VGA_NVIDIA_Status)
                {
                    DataCenter.VGA_Engine.Monitor();
                    DataCenter.iGPUMemFreq = DataCenter.VGA_Engine.GetCurrentVRAMClock(0); //AdapterIndex hard coded

                    DataCenter.iGPUUsage = DataCenter.VGA_Engine.Get_GPU_Usage(0); //AdapterIndex hard coded 
                    DataCenter.iGPUTemp = DataCenter.VGA_Engine.GetCurrentVRAMTemperature(0); //AdapterIndex hard coded
                }
            }
        }

        public void Dispose()
        {
            if (DataCenter.VGA_Engine != null)
            {
                DataCenter.VGA_Engine.Destroy();
            }
        }
    }
}

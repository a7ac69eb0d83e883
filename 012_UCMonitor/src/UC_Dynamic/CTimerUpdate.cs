/*
 * Runs a polling loop, meant for a background thread, that on each pass asks a local service for
 * CPU engine data as JSON and for GPU engine data as a binary struct. It stores the results in the
 * shared DataCenter fields and then queues a UI refresh on the monitor control's dispatcher.
 * DataCenter flags decide what is polled: SupportMB together with SM_CC_Engine_Ready for the CPU
 * side, SupportVGA for the GPU side, while IsRunning keeps the loop alive. Each pass ends with a
 * one-second sleep, so readings refresh about every second plus however long the requests take.
 */
using System;
using System.Text;
using System.Threading;
using static CS_CommonAPI.EX_JSON;

namespace UC_Dynamic
{
    internal static class CTimerUpdate
    {

        #region FunTimer
        /// <summary>
        /// Blocks until DataCenter.IsRunning turns false, so it must run on its own thread.
        /// IsRunning starts false, so it has to be set before this is called, or the loop exits at
        /// once.
        /// </summary>
        internal static void FunTimer()
        {

            while (DataCenter.IsRunning)
            {
                // Any failure in a pass is logged through DataCenter._CC_Data, and the loop
                // carries on with the next pass after the sleep.
                try
                {
                    if (DataCenter.SupportMB)
                    {
                        if (DataCenter.SM_CC_Engine_Ready)
                        {
                            // This inner catch drops request and parse failures silently, so
                            // SM_CC_Engine keeps the last good snapshot and the temperatures below
                            // are still worked out from it.
                            try
                            {
                                byte[] get_data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                                // A reply of one byte or less is treated as no data and skipped.
                                if (get_data.Length > 1)
                                {
                                    CS_CommonAPI.Struct_CC_Engine sData = JSONDeSerializer<CS_CommonAPI.Struct_CC_Engine>(Encoding.UTF8.GetString(get_data));


                                    // Only a non-null parse result replaces the shared snapshot.
                                    if (sData != null)
                                    {
                                        DataCenter.SM_CC_Engine = sData;
                                    }


                                }
                            }
                            catch { }



                            if (DataCenter.SM_CC_Engine != null)
                            {
                                DataCenter.CPU_TempC = DataCenter.SM_CC_Engine.TemperatureValue[0];
                                // CPU_TempC * 9 is integer multiplication, then dividing by 5D
                                // moves to double and Convert.ToInt32 rounds to nearest, with ties
                                // going to even. For example, 37 gives 333 / 5 = 66.6, which
                                // rounds to 67, and adding 32 gives 99.
                                DataCenter.CPU_TempF = Convert.ToInt32(DataCenter.CPU_TempC * 9 / 5D) + 32;
                            }
                        }

                    }


                    if (DataCenter.SupportVGA)
                    {
                        byte[] get_vga_data = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_Data);
                        if (get_vga_data.Length > 1)
                        {
                            // The raw reply bytes are converted to the VGA engine structure,
                            // replacing the previous value.
                            DataCenter.VGA_Engine = CS_CommonAPI.C_TransferStructData.BytesToStructData<CS_CommonAPI.Struct_VGA_Engine>(get_vga_data);

                            if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
                            {
                                DataCenter.SupportVGA = true;
                            }
                        }
                    }


                    // A refresh is requested whenever either side is supported, even when this
                    // pass fetched nothing new.
                    if (DataCenter.SupportMB || DataCenter.SupportVGA)
                    {
                        if (DataCenter.Monitor != null)
                        {
                            // BeginInvoke queues ThreadUpdateUI on the control's UI thread and
                            // returns without waiting, so the control reads the DataCenter fields
                            // on that thread, not on this one.
                            DataCenter.Monitor.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Monitor.ThreadUpdateUI();
                            }));
                        }

                    }

                    // Checked after the work so that a stop during the pass exits without the
                    // final sleep.
                    if (!DataCenter.IsRunning)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._CC_Data.Print("Timer Error : " + ex.Message);
                }


                Thread.Sleep(1000);

            }





        }
        #endregion


    }
}

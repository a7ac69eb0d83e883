/*
 * Polls CPU, memory and graphics card readings from a background service once a second and keeps
 * the latest values in static fields for the rest of the program. Init first asks the service to
 * start collecting, retrying in a background task. It then starts one thread that polls and parses
 * JSON replies and, 200 ms later, a second thread that calls the _updateTask delegate each second.
 * Close asks the service to stop in the same way and aborts both threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;

namespace KnobController
{
    public static class HWMonitor
    {
        /// <summary>
        /// The GPU readings start at 255 and keep that value until the first usable graphics poll;
        /// the CPU and memory fields start at 0 instead.
        /// </summary>
        internal static int GPU_Clock = 255;

        internal static int GPU_Usage = 255;

        internal static int GPU_Temp = 255;

        internal static int GPU_Fan = 0;

        internal static int GPU_Fan_Usage = 0;

        internal static double CPU_Usage = 0;

        internal static float CPU_Fan = 0;

        internal static float PUMP_Fan = 0;

        internal static double CPU_Freq = 0;

        internal static int CPU_Temp = 0;

        internal static float Memory_Freq = 0;
        // Frames per second for the touch panel host (092): no engine in the suite reports it, so it stays 0.
        internal static float FPS = 0;

        /// <summary>
        /// Callback run once a second by the update thread; while it is null the thread only waits,
        /// and because the thread reads it on each pass it can be set or replaced at any time.
        /// </summary>
        internal static UpdateTask _updateTask = null;

        /// <summary>
        /// Each thread object is created once with the class, so it can be started only once; a
        /// second Init makes Start throw, and the outer catch in Init logs that.
        /// </summary>
        private static Thread Thread_GetHWMonitor = new Thread(GetHWMonitor);
        private static Thread Thread_UpdateValuetoDeivce = new Thread(UpdateValuetoDevice);

        internal delegate void UpdateTask();

        internal static void Init()
        {
            try
            {
                Class_API.Class_Log.Print("HWMonitor Init Begin");
                //初始化MB行數據
                Task.Factory.StartNew(() => {
                    try
                    {
                        // The start request runs in a task so Init does not block; tryCount starts
                        // at 1 and the loop stops before 60, giving at most 59 attempts about a
                        // second apart, and on success the log reports tryCount as the seconds
                        // spent.
                        int tryCount = 1;
                        while (tryCount < 60)
                        {
                            byte[] ret_Array = C_Client.SendData(9999, DataCenter.CMD_Device_Start);
                            // The service confirms with a reply of exactly one byte equal to 1;
                            // any other reply counts as not ready yet.
                            if (ret_Array.Length == 1 && ret_Array[0] == 1)
                            {
                                Class_API.Class_Log.Print(string.Format("Open function for getting VGA value in background spend {0} s", tryCount));
                                break;
                            }
                            tryCount++;
                            // SpinUntil on a condition that is never true simply waits out the
                            // full timeout, here 1000 ms.
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }
                             , 1000);
                        }

                        if (tryCount >= 60)
                        {
                            Class_API.Class_Log.Print(string.Format("Open function for getting VGA value in background Timeout"));
                        }
                    }
                    catch (Exception e)
                    {
                        Class_API.Class_Log.Print("Open function for getting VGA value in background Error : " + e.ToString());
                    }
                });
                // The threads start at once; the start request above may still be retrying while
                // the first polls run.
                Thread_GetHWMonitor.Start();
                SpinWait.SpinUntil(() => { return false; }, 200);
                Thread_UpdateValuetoDeivce.Start();
                Class_API.Class_Log.Print("HWMonitor Init Finish");
            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }
        }

        /// <summary>
        /// Sends the stop request in a background task with the same 59-attempt limit, then aborts
        /// both threads straight away without waiting for that request; the threads swallow the
        /// resulting ThreadAbortException.
        /// </summary>
        internal static void Close()
        {
            try
            {
                Class_API.Class_Log.Print("HWMonitor Close Begin");
                //關閉服務
                Task.Factory.StartNew(() => {
                    try
                    {
                        int tryCount = 1;
                        while (tryCount < 60)
                        {
                            byte[] ret_Array = C_Client.SendData(9999, DataCenter.CMD_Device_Stop);
                            if (ret_Array.Length == 1 && ret_Array[0] == 1)
                            {
                                break;
                            }
                            tryCount++;
                            SpinWait.SpinUntil(() => { return false; }, 1000);
                        }

                        if (tryCount >= 60)
                        {
                            Class_API.Class_Log.Print(string.Format("Close function for getting VGA value in background Timeout"));
                        }
                        else
                        {
                            Class_API.Class_Log.Print(string.Format("Close function for getting VGA value in background spend {0} s", tryCount));
                        }

                    }
                    catch (Exception e)
                    {
                        Class_API.Class_Log.Print("Close function for getting VGA value in background Error : " + e.ToString());
                    }
                });
                
                if (Thread_GetHWMonitor != null)
                {
                    Thread_GetHWMonitor.Abort();
                }

                if (Thread_UpdateValuetoDeivce != null)
                {
                    Thread_UpdateValuetoDeivce.Abort();
                }
                Class_API.Class_Log.Print("HWMonitor Close Finish");
            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }
        }

        /// <summary>
        /// Polls the CPU and then the graphics card once a second; each of those catches its own
        /// errors, so a bad reply skips one reading without ending the loop.
        /// </summary>
        private static void GetHWMonitor()
        {
            try
            {
                while (true)
                {
                    GetHWMonitor_CPU();
                    GetHWMonitor_VGA();
                    SpinWait.SpinUntil(
                        () => { return false; }, 1000);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }
        }

        private static void GetHWMonitor_CPU()
        {
            try
            {
                byte[] ret_Array = C_Client.SendData(9999, DataCenter.CMD_CC_Engine);
                // A reply of one byte or less is not JSON data and is ignored, leaving the
                // previous readings in place.
                if (ret_Array.Length > 1)
                {
                    DataCenter.CC_Engine = Class_API.Class_Json.Deserialize<CS_CommonAPI.Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ret_Array));
                    // The parsed record is stored in DataCenter even when MBSupport is 2 or lower,
                    // but the fields here are copied only above 2; fan index 0 feeds CPU_Fan and
                    // index 1 feeds PUMP_Fan.
                    if (DataCenter.CC_Engine != null && DataCenter.CC_Engine.MBSupport > 2)
                    {
                        CPU_Usage = DataCenter.CC_Engine.CPUusage[0];
                        CPU_Freq = DataCenter.CC_Engine.CurFreqency;
                        CPU_Fan = DataCenter.CC_Engine.CurFanSpeed[0];
                        CPU_Temp = DataCenter.CC_Engine.TemperatureValue[0];
                        PUMP_Fan = DataCenter.CC_Engine.CurFanSpeed[1];
                        Memory_Freq = DataCenter.CC_Engine.DRAMFrequency;
                    }
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }
        }

        private static void GetHWMonitor_VGA()
        {
            try
            {
                byte[] ret_Array = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
                if (ret_Array.Length > 1)
                {
                    DataCenter.List_VGA_Engine = Class_API.Class_Json.Deserialize<List<CS_CommonAPI.Struct_VGA_EngineV2>>(System.Text.Encoding.UTF8.GetString(ret_Array));
                    // Only the first graphics entry is read, even if the list holds several.
                    if (DataCenter.List_VGA_Engine != null && DataCenter.List_VGA_Engine.Count >= 1)
                    {
                        GPU_Usage = DataCenter.List_VGA_Engine[0].Usage;
                        GPU_Temp = DataCenter.List_VGA_Engine[0].Temp_C;
                        GPU_Clock = DataCenter.List_VGA_Engine[0].Clock_Cur;
                        // Each pass overwrites both fan fields, so after the loop they hold the
                        // values at index FanCounts - 1; with FanCounts 0 they keep their previous
                        // values.
                        for (int i = 0; i < DataCenter.List_VGA_Engine[0].FanCounts; i++)
                        {
                            GPU_Fan = DataCenter.List_VGA_Engine[0].FanRPMs[i];
                            GPU_Fan_Usage = DataCenter.List_VGA_Engine[0].FanDutys[i];
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }
        }

        /// <summary>
        /// Calls _updateTask once a second; the try wraps the whole loop, so any exception the
        /// delegate throws other than an abort is logged and ends this thread for good.
        /// </summary>
        private static void UpdateValuetoDevice()
        {
            try
            {
                while (true)
                {
                    if (_updateTask != null)
                    {
                        _updateTask();
                    }
                    SpinWait.SpinUntil(() => { return false; }, 1000);
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception e)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
            }

        }
    }
}

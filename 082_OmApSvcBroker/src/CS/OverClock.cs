/*
 * Applies overclock settings by working the status down one step at a time. setOC handles the
 * current level, then calls itself with the status reduced by one until it reaches zero. The GPU
 * step takes core and memory values from the registry or fixed zeros, depending on the mode. It
 * passes them to controlGPU, which runs an external executable through the named pipe client.
 */
using Microsoft.Win32;
using NamedPipeClientLib;
using System.Diagnostics;

namespace OmApSvcBroker.CS
{
    public static class OverClock
    {
        private static string _oldGPU_OC_Value;//先保留一个成员变量
        private static string _oldGPU_Memory_Value;//先保留一个成员变量
        private static string oldGPU_OC_Value { get => _oldGPU_OC_Value; set => _oldGPU_OC_Value = value; }
        private static string oldGPU_Memory_Value { get => _oldGPU_Memory_Value; set => _oldGPU_Memory_Value = value; }
        /// <summary>
        /// 超頻設定
        /// </summary>
        /// <param name="setStatus">OC模式 0:關閉 1:CPU超頻 2:GPU超頻 3:CPU&GPU都超頻</param>
        /// <param name="Mode">要用哪一個模式調整</param>
        public static void setOC(int setStatus, string Mode)
        {
            // Trace setOC(3, "1"): case 3 drops to 2, the GPU step sends the High_GPU_Core and
            // High_GPU_VRAM values, then status 1 runs controlCPU and status 0 returns. Values
            // outside 0 to 3 match no case and do nothing.
            switch (setStatus)
            {
                case 0:
                    return;
                case 1://CPU超頻
                    controlCPU();
                    setStatus = setStatus - 1;
                    setOC(setStatus, Mode);
                    break;
                case 2://GPU超頻
                    // Modes "2" to "4" send "0 0". An unlisted mode sends nothing, but the walk
                    // still goes on to the CPU step.
                    switch (Mode)
                    {
                        case "1":
                            // Registry.GetValue returns null when the key is missing, which is
                            // read as an empty value.
                            string str_high_gpu_core = Registry.GetValue(MainWindow.str__Scenario_registry, "High_GPU_Core", "")?.ToString() ?? "";
                            string str_high_gpu_vram = Registry.GetValue(MainWindow.str__Scenario_registry, "High_GPU_VRAM", "")?.ToString() ?? "";
                            controlGPU(str_high_gpu_core, str_high_gpu_vram);
                            break;

                        case "2":
                            controlGPU("0", "0");
                            break;
                        case "3"://通常
                            controlGPU("0", "0");
                            break;
                        case "4":
                            controlGPU("0", "0");
                            break;
                        case "5":
                            string str_user_gpu_core = Registry.GetValue(MainWindow.str__Scenario_registry, "User_GPU_Core", "")?.ToString() ?? "";
                            string str_user_gpu_vram = Registry.GetValue(MainWindow.str__Scenario_registry, "User_GPU_VRAM", "")?.ToString() ?? "";
                            controlGPU(str_user_gpu_core, str_user_gpu_vram);
                            break;
                    }
                    setStatus = setStatus - 1;
                    setOC(setStatus, Mode);
                    break;
                case 3://CPU&GPU超頻
                    setStatus--;
                    setOC(setStatus, Mode);
                    break;
            }
        }


        private static void controlCPU()
        {

        }

        private static void controlGPU(string GPUOC, string MemoryOC)
        {
            if (GPUOC == oldGPU_OC_Value && MemoryOC == oldGPU_Memory_Value)
            {
                return;
            }
            try
            {
                int TransmitResult = -1;
                bool triggerParameterError = false;
                // gpuControl.exe in the application startup folder receives the core and memory
                // values as two space-separated arguments, for example "0 0". The out results are
                // not examined, and any exception is ignored.
                NativeNamedPipeClient.RunExecutableByService(new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = System.Windows.Forms.Application.StartupPath + "\\gpuControl.exe",
                    Arguments = (GPUOC + " " + MemoryOC)
                }, out TransmitResult, out triggerParameterError);
            }
            catch { }
        }
    }
}

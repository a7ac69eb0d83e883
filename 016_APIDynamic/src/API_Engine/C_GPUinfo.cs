using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace API_Engine
{
    /// <summary>
    /// The NPU of a non-Intel processor, seen through the "GPU Engine" performance counters, whose
    /// instances are named "pid_*_luid_*_phys_*_eng_*_engtype_*": an adapter with compute engines
    /// and no 3D engine is the NPU, and its compute load is the NPU load.
    /// </summary>
    class C_GPUinfo
    {
        internal bool isSupportNPU = false;

        /// <summary>
        /// The NPU load in percent from the last Refresh_NPU.
        /// </summary>
        internal int iNPU_Usage = 0;

        private readonly Dictionary<string, PerformanceCounter> Dict_Counter = new Dictionary<string, PerformanceCounter>();

        internal void CheckNPU()
        {
            isSupportNPU = Read_NPU_Usage(out iNPU_Usage);
            CS_CommonAPI.C_Log.Print("  NPU support : " + isSupportNPU.ToString());
        }

        internal void Refresh_NPU()
        {
            int usage;
            if (Read_NPU_Usage(out usage)) iNPU_Usage = usage;
        }

        /// <summary>
        /// False when the counters are missing or no compute-only adapter is listed.
        /// </summary>
        private bool Read_NPU_Usage(out int Usage)
        {
            Usage = 0;
            try
            {
                if (!PerformanceCounterCategory.Exists("GPU Engine")) return false;

                string[] instances = new PerformanceCounterCategory("GPU Engine").GetInstanceNames();
                var list_3D = new HashSet<string>();
                var dict_Compute = new Dictionary<string, float>();
                foreach (string instance in instances)
                {
                    int luidAt = instance.IndexOf("luid_", StringComparison.Ordinal);
                    int physAt = instance.IndexOf("_phys_", StringComparison.Ordinal);
                    if (luidAt < 0 || physAt < luidAt) continue;
                    string luid = instance.Substring(luidAt, physAt - luidAt);

                    if (instance.EndsWith("engtype_3D", StringComparison.OrdinalIgnoreCase))
                    {
                        list_3D.Add(luid);
                    }
                    else if (instance.IndexOf("engtype_Compute", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        PerformanceCounter counter;
                        if (!Dict_Counter.TryGetValue(instance, out counter))
                        {
                            counter = new PerformanceCounter("GPU Engine", "Utilization Percentage", instance, true);
                            Dict_Counter[instance] = counter;
                        }
                        dict_Compute[luid] = (dict_Compute.ContainsKey(luid) ? dict_Compute[luid] : 0) + counter.NextValue();
                    }
                }

                var npu = dict_Compute.Where(x => !list_3D.Contains(x.Key)).Select(x => x.Value).ToList();
                if (npu.Count == 0) return false;
                Usage = (int)Math.Round(Math.Min(100, npu.Max()));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

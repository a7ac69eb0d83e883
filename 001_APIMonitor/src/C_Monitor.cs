/*
 * Owns the PerformanceMonitor used by the component and forwards public calls to it, storing the
 * string results in public fields for callers to read. Process_Main starts a worker thread that
 * builds and initialises the monitor, then syncs the NPU setting from the registry. The forwarding
 * methods dereference _perfMon directly, so they must run only after the worker has published it.
 */
using CS_CommonAPI;
using Microsoft.CodeAnalysis;
using System.ComponentModel;
using System.Management;
using System.Printing;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using static API_Monitor.PerformanceMonitor;
using System.Linq;
using API_Monitor;

namespace API_Monitor
{
    public class C_Monitor
    {
        #region <<< 屬性設定區 >>>

        internal int CurCounts;
        internal Thread Thread_GetPerfMon;
        public PerformanceMonitor _perfMon = null;
        internal bool _isInitPerfMon = false;
        internal string _perfData = "";
        public string _perfMonData = "";
        internal bool _isUpdatingPerfMon = false;
        public string _perfExMonData = "";
        public string _perfSpMonData = "";

        #endregion


        internal void Process_Main()
        {
            // Monitor Init
            _isInitPerfMon = true;
            // The thread runs ProcessPerfMonUpdating once. Because _isInitPerfMon is set before
            // Start, that single run takes the init branch, while the registry work below proceeds
            // concurrently.
            Thread_GetPerfMon = new Thread(ProcessPerfMonUpdating);
            Thread_GetPerfMon.Start();

            // A missing key or value becomes an empty string through ?. and ??.
            string npuRegistryValue = Registry.GetValue(
                "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting",
                "NPU",
                null)?.ToString() ?? string.Empty;

            // 根據登錄表的值設置 NPU_on
            if (npuRegistryValue == "0")
            {
                DataCenter.NPU_on = false; // 設置為 false
            }
            else if (string.IsNullOrEmpty(npuRegistryValue))
            {
                // When the value is absent, it is written as DWORD 1 through C_Registry's relative
                // path and NPU is turned on. Any other value except "0" also means on.
                CS_CommonAPI.C_Registry.SetKeyValue(
                    "Component\\Base Module\\GeneralSetting",
                    "NPU",
                    "1", // 使用字符串表示 DWORD
                    RegistryValueKind.DWord);
                DataCenter.NPU_on = true; // 設置為 true
            }
            else
            {
                DataCenter.NPU_on = true; // 默認值為 true
            }
        }

        void ProcessPerfMonUpdating()
        {
            if (_isInitPerfMon)
            {
                _isInitPerfMon = false;
                PerformanceMonitor perfMon = new PerformanceMonitor();
                perfMon.DoInit();
                perfMon.isInit = true;
                // Volatile.Write publishes the reference only after DoInit has finished, so other
                // threads do not see a half-initialised monitor.
                Volatile.Write(ref _perfMon, perfMon);
            }
            else if (_isUpdatingPerfMon)
            {
                // Reached only when the method is called again with init already done and
                // _isUpdatingPerfMon set; the flag is cleared after the result is stored.
                _perfMonData = _perfMon.GetAllPerfMon(true);
                _isUpdatingPerfMon = false;
            }
        }

        internal void GetMonitoringData()
        {
            _perfData = _perfMon.GetPerfMon();
        }

        #region <<< Public API >>>

        public void GetAllMonitoringData()
        {
            _perfMonData = _perfMon.GetAllPerfMon(true);
        }

        public void GetAllMonitoringData_F()
        {
            _perfMonData = _perfMon.GetAllPerfMon(false);
        }


        public void Get_ExAllMonitoringData()
        {
            _perfExMonData = _perfMon.Get_Ex_AllPerfMon();
        }

        /// <summary>
        /// Get Performance from the cached performance data.
        /// </summary>
        public void GetExAllMonitoringData()
        {
            _perfSpMonData = _perfMon.GetExAllPerfMon();
        }

        public void Set_KB_LedValue( int LedValue)
        {
            _perfMon.Set_KB_Led(LedValue); 
        }

        public void Set_DCAdapter(bool OnOff )
        {
            _perfMon.Set_DCAdapter(OnOff);
        }


        #endregion
    }
}

/*
 * Reports whether the running Windows system is ARM64, whatever the bitness of the current
 * process. IsWindowsArm64System first rules out 32-bit operating systems. It then asks
 * IsWow64Process2 for the native machine type and compares it with the ARM64 image constant. Only
 * when that export is missing from kernel32 does it fall back to IsNativeArm64System, which reads
 * the processor architecture through GetNativeSystemInfo. Neither path keeps state between calls.
 */
using System;
using System.Runtime.InteropServices;

namespace UC_Monitor
{
    internal static class Arm64Checker
    {
        // 常數定義
        private const UInt16 IMAGE_FILE_MACHINE_ARM64 = 0xAA64; // 43620
        private const UInt16 PROCESSOR_ARCHITECTURE_ARM64 = 12;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool IsWow64Process2(
            IntPtr hProcess,
            out UInt16 pProcessMachine,
            out UInt16 pNativeMachine
        );

        // 方法2：使用 GetNativeSystemInfo 的備用方案
        [DllImport("kernel32.dll")]
        static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// Declared without a layout attribute, so it gets sequential layout. The field order and
        /// sizes must match the native SYSTEM_INFO, with the IntPtr fields growing with process
        /// bitness, or the architecture would be read from the wrong bytes.
        /// </summary>
        private struct SYSTEM_INFO
        {
            public UInt16 processorArchitecture;
            public UInt16 reserved;
            public UInt32 pageSize;
            public IntPtr minimumApplicationAddress;
            public IntPtr maximumApplicationAddress;
            public IntPtr activeProcessorMask;
            public UInt32 numberOfProcessors;
            public UInt32 processorType;
            public UInt32 allocationGranularity;
            public UInt16 processorLevel;
            public UInt16 processorRevision;
        }

        /// <summary>
        /// 判斷當前作業系統是否為 Windows ARM64。
        /// </summary>
        internal static bool IsWindowsArm64System()
        {
            // 檢查是否為 64 位元作業系統
            if (!Environment.Is64BitOperatingSystem)
            {
                return false;
            }

            // A false return from IsWow64Process2 does not trigger the fallback. Only a missing
            // entry point does, so a failed call ends in the final false.
            try
            {
                UInt16 processMachine;
                UInt16 nativeMachine;

                // 獲取當前進程句柄
                IntPtr currentProcess = GetCurrentProcess();

                // 調用 IsWow64Process2 API
                if (IsWow64Process2(currentProcess, out processMachine, out nativeMachine))
                {
                    // 檢查 native machine 是否為 ARM64
                    bool 返回結果 = (nativeMachine == IMAGE_FILE_MACHINE_ARM64);
                    return 返回結果;
                }
            }
            catch (EntryPointNotFoundException)
            {
                // IsWow64Process2 不可用
                // 使用備用方案
                return IsNativeArm64System();
            }

            // 默認返回 false
            return false;
        }

        /// <summary>
        /// 使用 GetNativeSystemInfo 檢查系統架構
        /// </summary>
        public static bool IsNativeArm64System()
        {
            // Any exception from the native call, including a missing export, is caught and
            // reported as not ARM64.
            try
            {
                SYSTEM_INFO sysInfo = new SYSTEM_INFO();

                // 獲取系統信息
                GetNativeSystemInfo(ref sysInfo);

                bool isArm64 = (sysInfo.processorArchitecture == PROCESSOR_ARCHITECTURE_ARM64);

                return isArm64;
            }
            catch
            {
                return false;
            }
        }
    }
}

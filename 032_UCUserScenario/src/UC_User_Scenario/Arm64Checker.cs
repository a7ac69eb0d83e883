/*
 * Decides once per process whether Windows is running natively on ARM64 and caches the answer in
 * two static fields. IsNativeArm64System combines two native checks: the processor architecture
 * from GetNativeSystemInfo and, on builds from 21032 on, the native machine reported by
 * IsWow64Process2, which is looked up at run time through GetModuleHandle and GetProcAddress.
 * Every native call sits inside a try block, so a failure reads as not ARM64 instead of raising an
 * exception.
 */
using System;
using System.Runtime.InteropServices;

namespace UC_User_Scenario
{
    public static class Arm64Checker
    {
        /// <summary>
        /// Cached result; it is meaningful only once _isChecked is true.
        /// </summary>
        private static bool _isArm64;
        /// <summary>
        /// Set after the first evaluation, including one that failed, so later calls skip the
        /// native checks.
        /// </summary>
        private static bool _isChecked;

        /// <summary>
        /// After the first call this returns the cached answer. On the first call HasArm64Cpu runs
        /// first, and the || skips the IsWow64Process2 path when that already reports ARM64.
        /// </summary>
        public static bool IsNativeArm64System()
        {
            if (_isChecked)
                return _isArm64;

            try
            {
                // Counts as Arm64 when the CPU reports ARM64 or the native-machine check
                // does. IsX64RunsFromUWP returns true exactly when IsWow64Process2 reports an
                // ARM64 native machine.
                _isArm64 = HasArm64Cpu() || IsX64RunsFromUWP();
            }
            catch (Exception)
            {
                // A failure is cached as false, so the check is not retried later.
                _isArm64 = false;
            }

            _isChecked = true;
            return _isArm64;
        }

        private static bool IsX64RunsFromUWP()
        {
            try
            {
                // Below build 21032 the export is not looked up at all and the method returns
                // false.
                if (Environment.OSVersion.Version.Build >= 21032)
                {
                    IntPtr kernel32Handle = GetModuleHandle("kernel32.dll");
                    if (kernel32Handle != IntPtr.Zero)
                    {
                        // Looking the function up by name, instead of declaring it with DllImport,
                        // means a kernel32 without this export gives a zero address and a false
                        // result rather than an entry-point exception at call time.
                        IntPtr wowProcessAddr = GetProcAddress(kernel32Handle, "IsWow64Process2");
                        if (wowProcessAddr != IntPtr.Zero)
                        {
                            IsWow64Process2 isWow64Process2 = (IsWow64Process2)Marshal.GetDelegateForFunctionPointer(wowProcessAddr, typeof(IsWow64Process2));
                            // The function's own return value and the process machine output are
                            // discarded; only the native machine value is compared.
                            isWow64Process2(GetCurrentProcess(), out var _, out var nativeMachine);
                            // The ushort is cast to IMAGE_FILE_MACHINE, so a reported 0xAA64
                            // matches ARM64 and any other value, such as 0x8664, returns false.
                            return (IMAGE_FILE_MACHINE)nativeMachine == IMAGE_FILE_MACHINE.ARM64;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        private static bool HasArm64Cpu()
        {
            try
            {
                GetNativeSystemInfo(out var systemInfo);
                // An architecture value of 12 counts as ARM64; any other value, UNKNOWN included,
                // gives false.
                return systemInfo.wProcessorArchitecture == PROCESSOR_ARCHITECTURE.ARM64;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves information about the current system.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern void GetNativeSystemInfo([MarshalAs(UnmanagedType.Struct)] out SYSTEM_INFO lpSystemInfo);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// Matches the native signature: the int carries the Win32 BOOL result, and the two ushort
        /// outputs are the process machine code and the native machine code.
        /// </summary>
        private delegate int IsWow64Process2(IntPtr hProcess, out ushort pMachine, out ushort pNativeMachine);

        private enum IMAGE_FILE_MACHINE : ushort
        {
            I386 = 0x014C,
            IA64 = 0x0200,
            ARM64 = 0xAA64,
            AMD64 = 0x8664,
        }

        /// <summary>
        /// conatains information about the current computer system. This includes the architecture and type of the processor, the number of processors in the system, the page size, and other such information.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEM_INFO
        {
            /// <summary>
            /// Fields must stay in this order and at these widths, because sequential layout maps
            /// them onto the native structure; the IntPtr members take the pointer size of the
            /// running process.
            /// </summary>
            public PROCESSOR_ARCHITECTURE wProcessorArchitecture; // WORD
            public ushort wReserved; // WORD
            public uint dwPageSize; // DWORD
            public IntPtr lpMinimumApplicationAddress; // LPVOID
            public IntPtr lpMaximumApplicationAddress; // LPVOID
            public IntPtr dwActiveProcessorMask; // DWORD_PTR
            public uint dwNumberOfProcessors; // DWORD
            public uint dwProcessorType; // DWORD
            public uint dwAllocationGranularity; // DWORD
            public ushort wProcessorLevel; // WORD
            public ushort wProcessorRevision; // WORD
        }

        /// <summary>
        /// Backed by ushort so that it fills the same two bytes as the WORD field it is read from.
        /// </summary>
        private enum PROCESSOR_ARCHITECTURE : ushort
        {
            I386 = 0,
            ARM = 5,
            IA64 = 6,
            AMD64 = 9,
            ARM64 = 12,
            UNKNOWN = 0xFFFF
        };
    }
}

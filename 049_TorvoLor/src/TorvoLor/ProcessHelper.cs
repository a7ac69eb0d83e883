using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading.Tasks;
using System.Management;
/// <summary>
/// This class contains methods for working with processes from native extensions and C/C++. The across-the-board program may use these methods.
/// </summary>
namespace TorvoLor
{
    /// <summary>
    /// This class contains methods for working with processes from native extensions and C/C++. The across-the-board program may use these methods.
    /// </summary>
    public static class ProcessHelper
    {
        /// <summary>
        /// This enum contains constants defining the process information class used in the native application.
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/en-us/windows/desktop/api/processthreadsapi/ne-processthreadsapi-_process_information_class
        /// </summary>
        public enum PROCESS_INFORMATION_CLASS
        {
            /// <summary>
            /// Members take implicit numbers from zero, so ProcessPowerThrottling is 4, the value
            /// SetProcessInformation expects. Reordering or inserting a member changes what is sent
            /// to Windows.
            /// </summary>
            ProcessMemoryPriority,
            ProcessMemoryExhaustionInfo,
            ProcessAppMemoryInfo,
            ProcessInPrivateInfo,
            ProcessPowerThrottling,
            ProcessReservedValue1,
            ProcessTelemetryCoverageInfo,
            ProcessProtectionLevelInfo,
            ProcessLeapSecondInfo,
            ProcessInformationClassMax
        }
        /// <summary>
        /// This enum contains constants defining the priority class when using SetPriorityClass.
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/ko-kr/windows/desktop/ProcThread/process-creation-flags#REALTIME_PRIORITY_CLASS
        /// </summary>
        public enum PriorityClass : uint
        {
            /// <summary>
            /// These are the Win32 priority-class constants passed straight to SetPriorityClass.
            /// They are bit values, not an ordered scale: HIGH (0x80) is numerically below
            /// BELOW_NORMAL (0x4000).
            /// </summary>
            ABOVE_NORMAL_PRIORITY_CLASS = 0x00008000,
            BELOW_NORMAL_PRIORITY_CLASS = 0x00004000,
            HIGH_PRIORITY_CLASS = 0x00000080,
            IDLE_PRIORITY_CLASS = 0x00000040,
            NORMAL_PRIORITY_CLASS = 0x00000020,
            REALTIME_PRIORITY_CLASS = 0x00000100,
        }
        /// <summary>
        /// This enum contains constants that indicate the processor power throttling constants.
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/en-us/windows/desktop/api/processthreadsapi/ns-processthreadsapi-_process_power_throttling_state
        /// </summary>
        [Flags]
        public enum ProcessorPowerThrottlingFlags : uint
        {
            /// <summary>
            /// None in StateMask, with the same bit set in ControlMask, turns throttling off
            /// instead of leaving the choice to the system.
            /// </summary>
            None = 0x0,

            /// <summary>
            /// Allow the system to throttle the process execution speed if needed.
            /// The system is free to apply other power-throttling mechanisms, such as ignoring timer resolution requests.
            /// </summary>
            PROCESS_POWER_THROTTLING_EXECUTION_SPEED = 0x1
        }

        /// <summary>
        /// This structure contains information about the current state of the throttling process.
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/en-us/windows/desktop/api/processthreadsapi/ns-processthreadsapi-_process_power_throttling_state
        /// </summary>
        public struct PROCESS_POWER_THROTTLING_STATE
        {
            /// <summary>
            /// Version must hold this value for the call to accept the structure.
            /// </summary>
            public const uint PROCESS_POWER_THROTTLING_CURRENT_VERSION = 1;
            /// <summary>
            /// Field order and width match the native struct: three 32-bit fields, so
            /// Marshal.SizeOf gives 12 bytes. This is why the flag enums are declared as uint.
            /// </summary>
            public uint Version;
            public ProcessorPowerThrottlingFlags ControlMask;
            public ProcessorPowerThrottlingFlags StateMask;
        }
        /// <summary>
        /// This interoperability method sets information about a process's priority, throughput, Or security
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/en-us/windows/desktop/api/processthreadsapi/nf-processthreadsapi-setprocessinformation
        /// </summary>
        /// <param name="hProcess">A handle to the logged-in application, This handle must have the PROCESS_SET_INFORMATION access rights. Please check the documentation on native applications.</param>
        /// <param name="ProcessInformationClass">Process information class. This class can only have one value of 4 </param>
        /// <param name="ProcessInformation">Pointer to the buffer containing the information. The size of the buffer and its format depend on the value of ProcessInformationClass.</param>
        /// <param name="ProcessInformationSize">This parameter specifies the size of the buffer pointed to by the ProcessInformation parameter in bytes.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetProcessInformation([In] IntPtr hProcess,
                                                                [In] PROCESS_INFORMATION_CLASS ProcessInformationClass,
                                                                       IntPtr ProcessInformation,
                                                                            uint ProcessInformationSize);
        /// <summary>
        /// This interoperability method sets priority class for a process.
        /// The full definition for the native application can be found at
        /// https://docs.microsoft.com/ko-kr/windows/desktop/api/processthreadsapi/nf-processthreadsapi-setpriorityclass
        /// </summary>
        /// <param name="handle">A handle to the process. This handle must have been created by CreateProcess, OpenProcess, or DuplicateHandle, This handle must have the PROCESS_SET_INFORMATION access right. Please check the documentation on native applications.</param>
        /// <param name="priorityClass">The priority class to be set for the process. This value must be PriorityClass.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetPriorityClass(IntPtr handle,
                                                                PriorityClass priorityClass);
        /// <summary>
        /// This method contains the logic to enable or disable the EcoQoS power mode of a process.
        /// </summary>
        /// <param name="isEnabled">Enable EcoQoS Mode</param>
        /// <param name="processID">
        /// The identifier for the process.
        /// This identifier is used to uniquely identify the process and can be read using <see cref="Process.Id"/>, from the Task Manager or the Win32_Process class.
        /// </param>
        /// <returns></returns>
        public static bool ControlEcoQoS(bool isEnabled, int processID)
        {
            // Both pointers start at Zero, so finally frees only what was actually allocated, even
            // if the second AllocHGlobal throws.
            IntPtr ptrEnable = IntPtr.Zero; // Pointer for ENABLE
            IntPtr ptrDisable = IntPtr.Zero; // Pointer for DISABLE
            try
            {
                int dataSize = 0; 

                //Allocate memory, set TASK.
                dataSize = Marshal.SizeOf(typeof(PROCESS_POWER_THROTTLING_STATE));
                // Both states are marshalled up front. isEnabled only picks which pointer is
                // passed, and the unused buffer is freed along with the other.
                ptrEnable = Marshal.AllocHGlobal(dataSize);
                ptrDisable = Marshal.AllocHGlobal(dataSize);
                var powerThrottling_State_Enable = new PROCESS_POWER_THROTTLING_STATE
                {
                    Version = PROCESS_POWER_THROTTLING_STATE.PROCESS_POWER_THROTTLING_CURRENT_VERSION,
                    ControlMask = ProcessorPowerThrottlingFlags.PROCESS_POWER_THROTTLING_EXECUTION_SPEED,
                    StateMask = ProcessorPowerThrottlingFlags.PROCESS_POWER_THROTTLING_EXECUTION_SPEED
                };
                var powerThrottling_State_Disable = new PROCESS_POWER_THROTTLING_STATE
                {
                    Version = PROCESS_POWER_THROTTLING_STATE.PROCESS_POWER_THROTTLING_CURRENT_VERSION,
                    ControlMask = ProcessorPowerThrottlingFlags.PROCESS_POWER_THROTTLING_EXECUTION_SPEED,
                    StateMask = ProcessorPowerThrottlingFlags.None
                };
                // fDeleteOld is false because the buffers are fresh. The struct holds only value
                // fields, so nothing inside needs freeing later.
                Marshal.StructureToPtr(powerThrottling_State_Enable, ptrEnable, false);
                Marshal.StructureToPtr(powerThrottling_State_Disable, ptrDisable, false);


                // GetProcessById throws when no process has this id, which lands in catch. The
                // handle must carry PROCESS_SET_INFORMATION for both calls below.
                var handle = Process.GetProcessById(processID).Handle;
                // Efficiency mode here is throttling plus IDLE priority. Disabling always restores
                // NORMAL, not whatever class the process had before.
                SetProcessInformation(handle,
                                           PROCESS_INFORMATION_CLASS.ProcessPowerThrottling,
                                           isEnabled ? ptrEnable : ptrDisable, // Switch between Enable and Disable
                                           (uint)dataSize);
                //Um...if I don't add this line, the mode won't be taken
                bool status = SetPriorityClass(handle,
                                                            isEnabled ? PriorityClass.IDLE_PRIORITY_CLASS : PriorityClass.NORMAL_PRIORITY_CLASS); // IDLE_PRIORITY_CLASS for Enable and NORMAL_PRIORITY_CLASS for Disable

                return true;
            }
            catch//If the application fails
            {
                // Any exception, from a missing process to a refused handle, turns into false
                // instead of reaching the caller.
                return false;
            }
            finally
            {
                if (ptrEnable != IntPtr.Zero) Marshal.FreeHGlobal(ptrEnable);
                if (ptrDisable != IntPtr.Zero) Marshal.FreeHGlobal(ptrDisable);
            }
        }


    }
}

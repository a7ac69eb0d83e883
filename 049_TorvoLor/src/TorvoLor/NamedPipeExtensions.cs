/*
 * Finds the process at the other end of a server named pipe. The raw handle is taken from either a
 * NativeNamedPipeServer.SafePipeHandle or a framework SafePipeHandle and passed to the Win32
 * GetNamedPipeClientProcessId call, and the resulting PID is looked up through Process to get its
 * name. The PID getters throw on failure, while the name getters catch every exception and return
 * "Unknown".
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace TorvoLor
{
    public static class NamedPipeExtensions
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the code left by this call rather than
        /// by a later runtime call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetNamedPipeClientProcessId(IntPtr Pipe, out uint ClientProcessId);

        /// <summary>
        /// Retrieves client PID
        /// </summary>
        /// <param name="inputHandle"></param>
        /// <returns></returns>
        internal static uint GetClientPid(NativeNamedPipeServer.SafePipeHandle inputHandle)
        {
            // DangerousGetHandle adds no reference, so the caller must keep inputHandle open until
            // the native call returns.
            IntPtr pipeHandle = inputHandle.DangerousGetHandle();
            if (!GetNamedPipeClientProcessId(pipeHandle, out uint pid))
            {
                int errorCode = Marshal.GetLastWin32Error();
                // A false return leaves no usable PID, so this throws with the Win32 code; the
                // GetClientProcessName overloads catch it.
                throw new Exception($"Could not get client PID. Win32 Error: {errorCode}");
            }

            return pid;
        }

        /// <summary>
        /// Retrieves process name from client PID
        /// </summary>
        /// <param name="inputHandle"></param>
        /// <returns></returns>
        internal static string GetClientProcessName(NativeNamedPipeServer.SafePipeHandle inputHandle)
        {
            try
            {
                uint pid = NamedPipeExtensions.GetClientPid(inputHandle);
                // The uint PID is cast to int for GetProcessById, and the Process object is
                // disposed once its name is read; a client that has already exited makes this
                // throw, giving "Unknown".
                using (Process proc = Process.GetProcessById((int)pid))
                {
                    return proc.ProcessName;
                }
            }
            catch
            {
                return "Unknown";
            }
        }
        /// <summary>
        /// Same steps as the NativeNamedPipeServer overload, for the framework SafePipeHandle type.
        /// </summary>
        internal static uint GetClientPid(Microsoft.Win32.SafeHandles.SafePipeHandle inputHandle)
        {
            IntPtr pipeHandle = inputHandle.DangerousGetHandle();
            if (!GetNamedPipeClientProcessId(pipeHandle, out uint pid))
            {
                int errorCode = Marshal.GetLastWin32Error();
                throw new Exception($"Could not get client PID. Win32 Error: {errorCode}");
            }

            return pid;
        }
        internal static string GetClientProcessName(Microsoft.Win32.SafeHandles.SafePipeHandle inputHandle)
        {
            try
            {
                uint pid = NamedPipeExtensions.GetClientPid(inputHandle);
                using (Process proc = Process.GetProcessById((int)pid))
                {
                    return proc.ProcessName;
                }
            }
            catch
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// Takes a PID that is already known and skips the pipe query; any failed lookup gives
        /// "Unknown".
        /// </summary>
        internal static string GetClientProcessName(int pid)
        {
            try
            {
                using (Process proc = Process.GetProcessById(pid))
                {
                    return proc.ProcessName;
                }
            }
            catch
            {
                return "Unknown";
            }
        }
    }
}

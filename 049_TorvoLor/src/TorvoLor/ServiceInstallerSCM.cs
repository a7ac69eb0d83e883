using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace TorvoLor
{
    /// <summary>
    /// The service states the service control manager reports (SERVICE_STOPPED ... SERVICE_PAUSED),
    /// and NotFound when no such service is installed.
    /// </summary>
    public enum ServiceState
    {
        Unknown = -1,
        NotFound = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    /// <summary>
    /// Asks the service control manager about a service, stops it and removes it.
    /// </summary>
    public static class ServiceInstallerSCM
    {
        private const uint SC_MANAGER_CONNECT = 0x0001;
        private const uint SERVICE_QUERY_STATUS = 0x0004;
        private const uint SERVICE_STOP = 0x0020;
        private const uint DELETE = 0x00010000;
        private const uint SERVICE_CONTROL_STOP = 0x00000001;

        [StructLayout(LayoutKind.Sequential)]
        private struct SERVICE_STATUS
        {
            public int dwServiceType;
            public ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenService(IntPtr scManager, string serviceName, uint desiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceStatus(IntPtr service, out SERVICE_STATUS status);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ControlService(IntPtr service, uint control, out SERVICE_STATUS status);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeleteService(IntPtr service);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CloseServiceHandle(IntPtr handle);

        public static bool ServiceIsInstalled(string serviceName)
        {
            return WithService(serviceName, SERVICE_QUERY_STATUS, service => true, false);
        }

        public static ServiceState GetServiceStatus(string serviceName)
        {
            return WithService(serviceName, SERVICE_QUERY_STATUS, QueryState, ServiceState.NotFound);
        }

        /// <summary>
        /// Sends stop and waits, up to about 30 seconds, until the service reports Stopped.
        /// </summary>
        public static void StopService(string serviceName)
        {
            WithService(serviceName, SERVICE_STOP | SERVICE_QUERY_STATUS, service =>
            {
                ControlService(service, SERVICE_CONTROL_STOP, out SERVICE_STATUS status);
                for (int i = 0; i < 60 && QueryState(service) != ServiceState.Stopped; i++)
                {
                    Thread.Sleep(500);
                }
                return true;
            }, false);
        }

        /// <summary>
        /// Marks the service for deletion; the manager removes it once it has stopped.
        /// </summary>
        public static void Uninstall(string serviceName)
        {
            WithService(serviceName, DELETE | SERVICE_STOP | SERVICE_QUERY_STATUS, service =>
            {
                if (!DeleteService(service))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                return true;
            }, false);
        }

        private static ServiceState QueryState(IntPtr service)
        {
            return QueryServiceStatus(service, out SERVICE_STATUS status) ? status.dwCurrentState : ServiceState.Unknown;
        }

        /// <summary>
        /// Opens the manager and the service, runs the action and closes both; notInstalled is
        /// the result when the service does not exist.
        /// </summary>
        private static T WithService<T>(string serviceName, uint access, Func<IntPtr, T> action, T notInstalled)
        {
            IntPtr scManager = OpenSCManager(null, null, SC_MANAGER_CONNECT);
            if (scManager == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            try
            {
                IntPtr service = OpenService(scManager, serviceName, access);
                if (service == IntPtr.Zero)
                {
                    return notInstalled;
                }

                try
                {
                    return action(service);
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(scManager);
            }
        }
    }
}

// Stand-in for the host SDK's named-mutex helper: a Win32 mutex shared across processes and
// sessions, opened to everyone, whose raw handle callers wait on through Define_Dll.
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace CS_CommonAPI
{
    public class EX_Mutex
    {
        private Mutex _Mutex;

        /// <summary>The mutex's handle; IntPtr.Zero when it can't be created or opened.</summary>
        public IntPtr CreateMutex(string Name, bool InitialOwner)
        {
            try
            {
                var security = new MutexSecurity();
                security.AddAccessRule(new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow));
                bool createdNew;
                _Mutex = new Mutex(InitialOwner, Name, out createdNew, security);
                return _Mutex.SafeWaitHandle.DangerousGetHandle();
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }
    }
}

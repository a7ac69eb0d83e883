/*
 * Detects a second running instance through a named mutex scoped per Windows user, and keeps the
 * first instance's mutex in a static field for the life of the process.
 */
using System;
using System.Threading;
using System.Security.Principal;
using System.Reflection;

namespace Class_API
{
    public static class Class_Mutex
    {
        static Mutex _Mutex;
        public static bool Check_Mutex(string sAppName)
        {
            try
            {
                // The user SID suffix lets different users each run one instance.
                string AppName = "Global\\" + sAppName + "_" + WindowsIdentity.GetCurrent().User.Value;
                _Mutex = new Mutex(true, AppName);
                // Returns true, meaning another instance holds the mutex, when it cannot be
                // acquired at once; otherwise this process keeps ownership and the method returns
                // false.
                if (!_Mutex.WaitOne(0, false))
                {
                    _Mutex.Close();
                    _Mutex.Dispose();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            return false;
        }
    }
}

/*
 * Reads the motherboard's maker, product and version, plus the computer model, from WMI into
 * public static fields, which stay empty strings until Get_WMI_Information runs. Each query walks
 * every returned row, so with several rows the last one wins. Property reads go through
 * GetValueFromWMIManagementObject, which logs failures and returns null; the callers turn that
 * null into "".
 */
using System;
using System.Reflection;
using System.Management; 

namespace Class_API
{
    public class Class_WMI_Information
    {
        public static string Manufacturer = string.Empty;
        public static string Product = string.Empty;
        public static string Version = string.Empty;
        public static string System_Product_T1 = string.Empty;
        public static void Get_WMI_Information()
        {
            ManagementObjectSearcher Searcher = null;
            int Retry_Count = 0;
            // The loop repeats only while Searcher is still null, so once the first searcher is
            // created a single pass is made even if its queries failed. A failed query is logged
            // and followed by a pause, not a retry.
            while (Searcher == null && Retry_Count <= 10)
            {
                try
                {
                    Searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT Manufacturer, Product, Version FROM Win32_BaseBoard");
                    if (Searcher != null)
                    {
                        try
                        {
                            foreach (ManagementObject Obj in Searcher.Get())
                            {
                                Manufacturer = GetValueFromWMIManagementObject<string>("Manufacturer", Obj) ?? "";
                                Product = GetValueFromWMIManagementObject<string>("Product", Obj) ?? "";
                                Version = GetValueFromWMIManagementObject<string>("Version", Obj) ?? "";
                            }
                        }
                        catch (Exception ex)
                        {
                            Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Win32_BaseBoard Error : " + ex.ToString());
                            // SpinUntil with a predicate that never turns true simply blocks for
                            // the full 500 ms timeout, serving as a delay.
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 500);
                        }
                    }

                    Searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT Model FROM Win32_ComputerSystem");
                    if (Searcher != null)
                    {
                        try
                        {
                            foreach (ManagementObject Obj in Searcher.Get())
                            {
                                System_Product_T1 = GetValueFromWMIManagementObject<string>("Model", Obj) ?? "";
                            }
                        }
                        catch (Exception ex)
                        {
                            Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Win32_ComputerSystem Error : " + ex.ToString());
                            System.Threading.SpinWait.SpinUntil(() => { return false; }, 500);
                        }
                    }

                    // Retry_Count only grows when the pass reaches this line, so an exception
                    // thrown before it does not count against the limit.
                    Retry_Count++;
                }
                catch(Exception ex)
                {
                    Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Read WMI Error : " + ex.ToString());
                    // Waits one second before the next pass after an unexpected error.
                    System.Threading.SpinWait.SpinUntil(() => { return false; }, 1000);
                }
            }
            if(Searcher == null)
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : searcher == null");
            }
        }

        /// <summary>
        /// Converts the named property with Convert.ChangeType, and a null property value comes
        /// back as null for string. A missing property or a failed conversion is logged and gives
        /// default(T).
        /// </summary>
        private static T GetValueFromWMIManagementObject<T>(string sName, ManagementObject _o)
        {
            try
            {
                return (T)Convert.ChangeType(_o.Properties[sName].Value, typeof(T));
            }
            catch (Exception ex)
            {
                Class_Log.Print(string.Format("WMI object convert error [{0}] : {1}", sName, ex.ToString()));
                return default(T);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;

namespace API_System_Restore
{
    /// <summary>
    /// The page's restore-point jobs, on Windows System Restore: the WMI class SystemRestore of
    /// root\default (list, create, restore, enable, disable) and SRRemoveRestorePoint of srclient.dll
    /// (delete).
    /// </summary>
    internal static class C_SystemRestore
    {
        /// <summary>One restore point, under the names the page's CRestorePoint reads.</summary>
        internal class RestorePoint
        {
            public string Date { get; set; }
            public string Time { get; set; }
            public string Description { get; set; }
            public int EventType { get; set; }
            public int RestorePointType { get; set; }
            public int SequenceNumber { get; set; }
        }

        // The page replaces ';' in a description by this marker, since ';' splits its fields.
        private const string SemicolonMarker = "JR661212";
        // CreateRestorePoint's event type: a system change begins.
        private const int BEGIN_SYSTEM_CHANGE = 100;

        [DllImport("srclient.dll")]
        private static extern int SRRemoveRestorePoint(int dwRPNum);

        internal static string Execute(string Action, string Argument, string Text)
        {
            int Number;
            int.TryParse(Argument, out Number);
            switch (Action)
            {
                case "scan":
                    return EX_JSON.JSONSerializer(Scan());
                case "create":
                    string Description = Text.Replace(SemicolonMarker, ";");
                    Start(() => Invoke("CreateRestorePoint", new Dictionary<string, object> { { "Description", Description }, { "RestorePointType", Number }, { "EventType", BEGIN_SYSTEM_CHANGE } }));
                    return "true";
                case "restore":
                    // Windows rolls back to the point at the next restart.
                    Start(() => Invoke("Restore", new Dictionary<string, object> { { "SequenceNumber", Number } }));
                    return "true";
                case "delete":
                    return Result(Delete(Number));
                case "restoreDriveoOpen":
                    // 1 turns protection of the system drive on, 0 off.
                    string Drive = Environment.GetEnvironmentVariable("SystemDrive") + "\\";
                    return Result(Number == 1
                        ? Invoke("Enable", new Dictionary<string, object> { { "Drive", Drive }, { "WaitTillEnabled", true } })
                        : Invoke("Disable", new Dictionary<string, object> { { "Drive", Drive } }));
                case "openWindowsDefaultRestore":
                    return Result(OpenSettings());
                default:
                    return "";
            }
        }

        /// <summary>The value as text, "" when the key or value is missing.</summary>
        internal static string ReadRegistry(string KeyName, string ValueName)
        {
            try
            {
                object Value = Registry.GetValue(KeyName, ValueName, null);
                return Value == null ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>The restore points oldest first; none when WMI cannot list them.</summary>
        internal static List<RestorePoint> Scan()
        {
            List<RestorePoint> List = new List<RestorePoint>();
            try
            {
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("root\\default", "SELECT * FROM SystemRestore"))
                {
                    foreach (ManagementBaseObject Item in Searcher.Get())
                    {
                        DateTime Created = ManagementDateTimeConverter.ToDateTime((string)Item["CreationTime"]);
                        List.Add(new RestorePoint
                        {
                            Date = Created.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),
                            Time = Created.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                            Description = (string)Item["Description"],
                            EventType = Convert.ToInt32(Item["EventType"]),
                            RestorePointType = Convert.ToInt32(Item["RestorePointType"]),
                            SequenceNumber = Convert.ToInt32(Item["SequenceNumber"])
                        });
                    }
                }
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Restore scan : " + Exp.Message);
            }
            List.Sort((x, y) => x.SequenceNumber.CompareTo(y.SequenceNumber));
            return List;
        }

        /// <summary>Runs a create or restore off the caller's thread; the page polls its result.</summary>
        private static void Start(Func<bool> Job)
        {
            DataCenter.Result = "wait";
            Thread Worker = new Thread(() => DataCenter.Result = Result(Job()));
            Worker.IsBackground = true;
            Worker.Start();
        }

        /// <summary>Calls a static method of SystemRestore; true when it returns 0.</summary>
        private static bool Invoke(string Method, Dictionary<string, object> Parameters)
        {
            try
            {
                using (ManagementClass SystemRestore = new ManagementClass(new ManagementScope("root\\default"), new ManagementPath("SystemRestore"), null))
                {
                    ManagementBaseObject In = SystemRestore.GetMethodParameters(Method);
                    foreach (KeyValuePair<string, object> Item in Parameters)
                    {
                        In[Item.Key] = Item.Value;
                    }
                    ManagementBaseObject Out = SystemRestore.InvokeMethod(Method, In, null);
                    return Convert.ToInt32(Out["ReturnValue"]) == 0;
                }
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Restore " + Method + " : " + Exp.Message);
                return false;
            }
        }

        private static bool Delete(int SequenceNumber)
        {
            try
            {
                return SRRemoveRestorePoint(SequenceNumber) == 0;
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Restore delete : " + Exp.Message);
                return false;
            }
        }

        /// <summary>Opens the system protection tab of the system properties.</summary>
        private static bool OpenSettings()
        {
            try
            {
                Process.Start(new ProcessStartInfo(Environment.SystemDirectory + "\\SystemPropertiesProtection.exe") { UseShellExecute = true });
                return true;
            }
            catch (Exception Exp)
            {
                C_Log.Print("System Restore settings : " + Exp.Message);
                return false;
            }
        }

        private static string Result(bool Success)
        {
            return Success ? "true" : "false";
        }
    }
}

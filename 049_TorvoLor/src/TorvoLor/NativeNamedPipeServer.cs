using IXTERIO;
using Microsoft.Win32;
using NamedPipeRpc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

namespace TorvoLor
{
    /// <summary>
    /// The service's pipe server on the message pipe \\.\pipe\simple: every client gets its own
    /// pipe instance and thread, sends one message and gets one reply. Two kinds of message come:
    /// - ANSI text from the CallNamedPipe callers (001, 008): "root\WMI:Q:class:property:index"
    ///   reads and "root\WMI:S:class:property:index:value" writes one firmware WMI property; the
    ///   reply is the value (or "1"/"0" for a write) as ANSI text, "" when refused or failed.
    /// - NamedPipeClientLib requests: JSON encrypted with EncrptyDecrypt under the client's own
    ///   process name (found from the pipe, not told by the client) and the date; the JSON reply
    ///   {Result, Value, ProcessId, Message} is protected with NamedPipeRpc.Protect, the client's
    ///   name as entropy.
    /// It lives in namespace TorvoLor, where Service1 and NamedPipeExtensions find it by its name
    /// before the namespace NativeNamedPipeServer that holds EncrptyDecrypt.
    /// </summary>
    public static partial class NativeNamedPipeServer
    {
        public static WmiAcpiLib2 _wmiAcpiLib;
        public static ThreadStart WMIThread;
        public static ManagementEventWatcher WMIEventWatcher;

        private const string PipeName = @"\\.\pipe\simple";
        private const int BufferSize = 65536;
        // SYSTEM and administrators: full access; signed-in users: read and write, as CallNamedPipe opens it.
        private const string PipeSddl = "D:(A;;GA;;;SY)(A;;GA;;;BA)(A;;GRGW;;;AU)";
        private const string KeyDateFormat = "yyyyMMdd";

        // The keys that clients write, taken from the callers; reads may also reach the firmware description.
        private static readonly string[] WritableKeys = { @"SOFTWARE\WOW6432Node\PELRAVEL", @"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters" };
        private static readonly string[] ReadOnlyKeys = { @"HARDWARE\DESCRIPTION\System\BIOS" };
        // The text messages reach only the firmware's own classes in root\WMI.
        private static readonly string[] FirmwareClassPrefixes = { "MSI_", "PELRAVEL_" };

        /// <summary>
        /// Arms the firmware event watcher, then serves clients until the thread is aborted
        /// (Service1.OnStop) or the pipe cannot be created.
        /// </summary>
        public static void Run()
        {
            StartWMIWatcher();

            try
            {
                bool first = true;
                while (true)
                {
                    // The first instance must be new, so no other process holds the name before the service.
                    SafePipeHandle pipe = CreatePipeInstance(first);
                    first = false;
                    if (pipe.IsInvalid)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    if (ConnectNamedPipe(pipe, IntPtr.Zero) || Marshal.GetLastWin32Error() == ERROR_PIPE_CONNECTED)
                    {
                        Thread instance = new Thread(ServeClient);
                        instance.IsBackground = true;
                        instance.Start(pipe);
                    }
                    else
                    {
                        pipe.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Service1.WriteLog("TorvoLor", "Exception", "NativeNamedPipeServer.Run", ex.ToString());
            }
        }

        /// <summary>
        /// Logs each firmware event with its properties; the apps in the user's session act on the
        /// same events through their own watchers.
        /// </summary>
        public static void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            StringBuilder text = new StringBuilder();
            foreach (PropertyData property in e.NewEvent.Properties)
            {
                text.Append(property.Name).Append('=').Append(property.Value).Append(';');
            }
            Service1.WriteLog("TorvoLor", "Log", "WMIEventWatcher_EventArrived", text.ToString());
        }

        /// <summary>
        /// One message in, one reply out. clientPid is the process on the other end of the pipe.
        /// </summary>
        internal static byte[] HandleMessage(byte[] message, int clientPid)
        {
            string text = Encoding.Default.GetString(message);
            if (text.StartsWith(@"root\", StringComparison.OrdinalIgnoreCase))
            {
                return Encoding.Default.GetBytes(HandleWmiText(text.TrimEnd('\0')) + "\0");
            }

            string clientName = NamedPipeExtensions.GetClientProcessName(clientPid);
            JObject reply;
            try
            {
                JObject request = OpenRequest(message, clientName);
                reply = request == null ? Reply(false, "The request cannot be read with this client's key.") : Dispatch(request, clientPid);
            }
            catch (Exception ex)
            {
                reply = Reply(false, ex.Message);
            }

            return Protect.Encrypt(Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)), Protect.GenerateEntropy(clientName));
        }

        private static void StartWMIWatcher()
        {
            WMIThread = delegate ()
            {
                try
                {
                    ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                    scope.Connect();
                    WMIEventWatcher = new ManagementEventWatcher(scope, new WqlEventQuery("SELECT * FROM MSI_Event"));
                    WMIEventWatcher.EventArrived += new EventArrivedEventHandler(WMIEventWatcher_EventArrived);
                    WMIEventWatcher.Start();
                }
                catch (Exception)
                {
                    Service1.WriteLog("TorvoLor", "Exception", "NativeNamedPipeServer.Run", "ERR;Setup WMIEvent failed!");
                }
            };

            Thread thread = new Thread(WMIThread);
            thread.IsBackground = true;
            thread.Start();
        }

        private static SafePipeHandle CreatePipeInstance(bool first)
        {
            RawSecurityDescriptor descriptor = new RawSecurityDescriptor(PipeSddl);
            byte[] binaryDescriptor = new byte[descriptor.BinaryLength];
            descriptor.GetBinaryForm(binaryDescriptor, 0);
            GCHandle pinned = GCHandle.Alloc(binaryDescriptor, GCHandleType.Pinned);
            try
            {
                SECURITY_ATTRIBUTES attributes = new SECURITY_ATTRIBUTES();
                attributes.nLength = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
                attributes.lpSecurityDescriptor = pinned.AddrOfPinnedObject();
                return CreateNamedPipe(PipeName, PIPE_ACCESS_DUPLEX | (first ? FILE_FLAG_FIRST_PIPE_INSTANCE : 0), PIPE_TYPE_MESSAGE | PIPE_READMODE_MESSAGE | PIPE_WAIT | PIPE_REJECT_REMOTE_CLIENTS,
                    PIPE_UNLIMITED_INSTANCES, BufferSize, BufferSize, 0, ref attributes);
            }
            finally
            {
                pinned.Free();
            }
        }

        private static void ServeClient(object state)
        {
            using (SafePipeHandle pipe = (SafePipeHandle)state)
            {
                try
                {
                    byte[] request = ReadMessage(pipe);
                    byte[] reply = HandleMessage(request, (int)NamedPipeExtensions.GetClientPid(pipe));
                    if (!WriteFile(pipe, reply, (uint)reply.Length, out uint written, IntPtr.Zero))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    FlushFileBuffers(pipe);
                }
                catch (Exception ex)
                {
                    Service1.WriteLog("TorvoLor", "Exception", "NativeNamedPipeServer.ServeClient", ex.ToString());
                }
                finally
                {
                    DisconnectNamedPipe(pipe);
                }
            }
        }

        private static byte[] ReadMessage(SafePipeHandle pipe)
        {
            MemoryStream message = new MemoryStream();
            byte[] buffer = new byte[4096];
            while (true)
            {
                bool complete = ReadFile(pipe, buffer, (uint)buffer.Length, out uint read, IntPtr.Zero);
                int error = Marshal.GetLastWin32Error();
                message.Write(buffer, 0, (int)read);
                if (complete)
                {
                    return message.ToArray();
                }
                if (error != ERROR_MORE_DATA)
                {
                    throw new Win32Exception(error);
                }
            }
        }

        private static string HandleWmiText(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length < 5 || !parts[0].Equals(@"root\WMI", StringComparison.OrdinalIgnoreCase) || !IsFirmwareClass(parts[2]) || !int.TryParse(parts[4], out int index))
            {
                return "";
            }

            if (parts[1] == "Q" && parts.Length == 5)
            {
                return WMI.loadWMI(parts[0], parts[2], parts[3], index) ?? "";
            }
            if (parts[1] == "S" && parts.Length == 6)
            {
                return WMI.writeWMI(parts[0], parts[2], parts[3], index, parts[5]) ? "1" : "0";
            }
            return "";
        }

        private static bool IsFirmwareClass(string className)
        {
            foreach (string prefix in FirmwareClassPrefixes)
            {
                if (className.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The request decrypted with the client's key of today, or of yesterday for a request sent
        /// just before midnight. Null when neither gives a request.
        /// </summary>
        private static JObject OpenRequest(byte[] message, string clientName)
        {
            foreach (DateTime day in new[] { DateTime.Now, DateTime.Now.AddDays(-1) })
            {
                byte[] plain = global::NativeNamedPipeServer.EncrptyDecrypt.DecryptData(message, clientName, day.ToString(KeyDateFormat, CultureInfo.InvariantCulture));
                if (plain == null)
                {
                    continue;
                }

                try
                {
                    JObject request = JObject.Parse(Encoding.UTF8.GetString(plain).TrimEnd('\0'));
                    if (request["Command"] != null)
                    {
                        return request;
                    }
                }
                catch (JsonException)
                {
                }
            }
            return null;
        }

        private static JObject Dispatch(JObject request, int clientPid)
        {
            string command = (string)request["Command"];
            switch (command)
            {
                case "Connect":
                    return Reply(true, "");
                case "ReadRegistry":
                    return ReadRegistry(request["Registry"].ToObject<JSONRegistry>());
                case "WriteRegistry":
                    return WriteRegistry(request["Registry"].ToObject<JSONRegistry>());
                case "DeleteRegistries":
                    return DeleteRegistries(request["Registry"].ToObject<JSONRegistry>());
                case "WmiMajorVersion":
                    return Reply(true, "", WmiLib.WmiMajorVersion.ToString(CultureInfo.InvariantCulture));
                case "Get_Data":
                case "Set_Data":
                    return InvokeData(command, request["WMI"].ToObject<JSONWMI>());
                case "RunExecutable":
                    return RunExecutable(request, clientPid);
                case "ReadMemory":
                case "WriteMemory":
                    // Nothing in the suite reaches EC memory directly (that took the vendor's KernCoreLib64 driver); callers fall back on a failed read.
                    return Reply(false, "EC memory access is not available in this service.");
                default:
                    return Reply(false, "Unknown command.");
            }
        }

        private static WmiAcpiLib2 WmiLib
        {
            get
            {
                if (_wmiAcpiLib == null)
                {
                    _wmiAcpiLib = new WmiAcpiLib2();
                }
                return _wmiAcpiLib;
            }
        }

        private static JObject ReadRegistry(JSONRegistry registry)
        {
            if (!IsOpenKey(registry.keyName, true))
            {
                return Reply(false, "The key is not open to clients.");
            }

            using (RegistryKey key = OpenRoot(registry.root).OpenSubKey(registry.keyName))
            {
                object value = key?.GetValue(registry.valueName);
                return value == null ? Reply(false, "The value does not exist.") : Reply(true, "", Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static JObject WriteRegistry(JSONRegistry registry)
        {
            if (!IsOpenKey(registry.keyName, false))
            {
                return Reply(false, "The key is not open to clients.");
            }

            using (RegistryKey key = OpenRoot(registry.root).CreateSubKey(registry.keyName))
            {
                // An existing DWORD or QWORD value keeps its kind; anything else is written as a string.
                RegistryValueKind kind = key.GetValue(registry.valueName) == null ? RegistryValueKind.String : key.GetValueKind(registry.valueName);
                object value = registry.value;
                switch (kind)
                {
                    case RegistryValueKind.DWord:
                        value = int.Parse(registry.value, CultureInfo.InvariantCulture);
                        break;
                    case RegistryValueKind.QWord:
                        value = long.Parse(registry.value, CultureInfo.InvariantCulture);
                        break;
                    case RegistryValueKind.ExpandString:
                        break;
                    default:
                        kind = RegistryValueKind.String;
                        break;
                }
                key.SetValue(registry.valueName, value, kind);
            }
            return Reply(true, "");
        }

        /// <summary>
        /// Deletes the key; value "1" deletes its subkeys too.
        /// </summary>
        private static JObject DeleteRegistries(JSONRegistry registry)
        {
            if (!IsOpenKey(registry.keyName, false))
            {
                return Reply(false, "The key is not open to clients.");
            }

            if (registry.value == "1")
            {
                OpenRoot(registry.root).DeleteSubKeyTree(registry.keyName, false);
            }
            else
            {
                OpenRoot(registry.root).DeleteSubKey(registry.keyName, false);
            }
            return Reply(true, "");
        }

        private static bool IsOpenKey(string keyName, bool forReading)
        {
            string key = (keyName ?? "").Trim('\\');
            foreach (string prefix in WritableKeys)
            {
                if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            if (forReading)
            {
                foreach (string prefix in ReadOnlyKeys)
                {
                    if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// "LM" is HKLM as this process sees it, "LM64" its 64-bit view.
        /// </summary>
        private static RegistryKey OpenRoot(string root)
        {
            switch (root)
            {
                case "LM":
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                case "LM64":
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                default:
                    throw new ArgumentException("Unknown registry root " + root + ".");
            }
        }

        /// <summary>
        /// Get_Data reads one byte at the index, Set_Data writes the bytes sent; the value is hex.
        /// </summary>
        private static JObject InvokeData(string command, JSONWMI wmi)
        {
            byte index = byte.Parse(wmi.property, CultureInfo.InvariantCulture);
            bool read = command == "Get_Data";
            byte[] data = read ? new byte[1] : FromHex(wmi.value);

            WmiAcpiLib2.InvokeResults results = WmiLib.InvokeWmiMethod(read ? WmiAcpiLib2.Methods.Get_Data : WmiAcpiLib2.Methods.Set_Data, index, data);
            bool success = results.InvokeMethodResult && results.Flag > 0;
            return Reply(success, results.Message, success && read ? results.Data[0].ToString("X2") : "");
        }

        /// <summary>
        /// Starts only a program whose signature Windows trusts, in the client's session. The file
        /// stays open against writes from the check until the start.
        /// </summary>
        private static JObject RunExecutable(JObject request, int clientPid)
        {
            string fileName = ((string)request["FileName"] ?? "").Trim();
            if (!File.Exists(fileName))
            {
                return Reply(false, "The file " + fileName + " does not exist.");
            }

            using (File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (!IsSignatureTrusted(fileName))
                {
                    return Reply(false, "The signature of " + fileName + " is not trusted.");
                }

                int processId = StartInClientSession(fileName, (string)request["Arguments"], (string)request["WorkingDirectory"], (bool?)request["CreateNoWindow"] == true, clientPid);
                return Reply(true, "Started " + fileName + ".", "", processId);
            }
        }

        private static JObject Reply(bool result, string message, string value = "", int processId = -1)
        {
            return new JObject
            {
                ["Result"] = result,
                ["Value"] = value,
                ["ProcessId"] = processId,
                ["Message"] = message
            };
        }

        private static byte[] FromHex(string hex)
        {
            byte[] data = new byte[(hex ?? "").Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            }
            return data;
        }
    }
}

using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace NamedPipeClientLib
{
    /// <summary>
    /// Client of the foundation service (049_TorvoLor, NativeNamedPipeServer) on the message pipe
    /// \\.\pipe\simple. Each call is one CallNamedPipe exchange: a JSON request encrypted with
    /// Triple DES under a key made from this process's name and the date, answered by a JSON reply
    /// protected with DPAPI (machine scope, this process's name as entropy). Every member returns
    /// a failure value instead of throwing when the service cannot be reached.
    /// </summary>
    public static class NativeNamedPipeClient
    {
        private const string PipeName = @"\\.\pipe\simple";

        // One request and its reply. Tests put the server's handler here, since Mono has no
        // message-type pipes.
        internal static Func<byte[], byte[]> Transact = CallPipe;

        public enum RegistryRoot
        {
            // Callers pass 0 for HKLM paths; the current user and the 64-bit view are numbered in order.
            HKEY_LOCAL_MACHINE = 0,
            LocalMachine = 0,
            LOCAL_MACHINE = 0,
            LOCALMACHINE = 0,
            LocalMaching = 0,
            HKLM = 0,
            HKEY_CURRENT_USER = 1,
            CURRENT_USER = 1,
            HKLM64 = 2,
            LocalMachine64 = 2
        }

        /// <summary>
        /// Data indexes of WMI2.Get_Data/Set_Data that callers name.
        /// </summary>
        public static class Command_Category
        {
            // The Win/Fn-swap block that 008 reads with the same bit 4.
            public const byte EcRWControl = 0xE8;
            // Nothing in the suite gives the USB power block: -1 is no block, so its calls fail and write nothing.
            public const int USBPower = -1;
        }

        /// <summary>
        /// The firmware's Get_Data/Set_Data methods, called by the service.
        /// </summary>
        public static class WMI2
        {
            /// <summary>
            /// The service's WmiAcpiLib2.WmiMajorVersion; 0 when the service cannot tell.
            /// </summary>
            public static int WmiMajorVersion
            {
                get
                {
                    JObject reply = Send(new JObject { ["Command"] = "WmiMajorVersion" });
                    int.TryParse((string)reply["Value"], out int version);
                    return version;
                }
            }

            /// <summary>
            /// The data at the index; one zero byte when the read fails, so data[0] is always there.
            /// </summary>
            public static byte[] Get_Data(byte index, out bool success)
            {
                JObject reply = Send(WmiRequest("Get_Data", index, new byte[0]));
                success = IsSuccess(reply);
                byte[] data = FromHex((string)reply["Value"]);
                return data.Length > 0 ? data : new byte[1];
            }

            // Older callers pass the flag by ref; C# forbids overloads that differ only in ref and out, so this form is generic (T is bool).
            public static byte[] Get_Data<T>(byte index, ref T success) where T : struct
            {
                byte[] data = Get_Data(index, out bool result);
                success = (T)(object)result;
                return data;
            }

            public static bool Set_Data(byte index, byte[] data)
            {
                return IsSuccess(Send(WmiRequest("Set_Data", index, data)));
            }

            // An index outside 0-255 (Command_Category.USBPower) names no block: the read fails with one zero byte,
            // the write fails, and nothing is sent.
            public static byte[] Get_Data(int index, out bool success)
            {
                success = false;
                return index >= 0 && index <= 255 ? Get_Data((byte)index, out success) : new byte[1];
            }

            public static bool Set_Data(int index, byte[] data)
            {
                return index >= 0 && index <= 255 && Set_Data((byte)index, data);
            }

            private static JObject WmiRequest(string command, byte index, byte[] data)
            {
                return new JObject
                {
                    ["Command"] = command,
                    ["WMI"] = new JObject { ["property"] = index.ToString(CultureInfo.InvariantCulture), ["value"] = ToHex(data) }
                };
            }
        }

        /// <summary>
        /// True when the service answers this process. hWnd keeps the callers' form: every caller
        /// passes none, and the service posts nothing to windows.
        /// </summary>
        public static bool ConnectNamedPipeServer(IntPtr hWnd = default(IntPtr))
        {
            return IsSuccess(Send(new JObject { ["Command"] = "Connect" }));
        }

        /// <summary>
        /// HKLM goes through the service; the current user's own hive is written here, since the
        /// service's HKCU would be SYSTEM's.
        /// </summary>
        public static bool WriteRegistry(RegistryRoot root, string keyName, string valueName, string value)
        {
            if (root == RegistryRoot.HKEY_CURRENT_USER)
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
                    {
                        key.SetValue(valueName, value);
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return IsSuccess(Send(RegistryRequest("WriteRegistry", root, keyName, valueName, value)));
        }

        /// <summary>
        /// Deletes the key, with its subkeys when recursive; HKLM through the service, the current
        /// user's hive here.
        /// </summary>
        public static bool DeleteRegistries(RegistryRoot root, string keyName, bool recursive)
        {
            if (root == RegistryRoot.HKEY_CURRENT_USER)
            {
                try
                {
                    if (recursive)
                        Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
                    else
                        Registry.CurrentUser.DeleteSubKey(keyName, false);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return IsSuccess(Send(RegistryRequest("DeleteRegistries", root, keyName, "", recursive ? "1" : "0")));
        }

        /// <summary>
        /// The value as text, "" when it is missing; isExisted tells which.
        /// </summary>
        public static string ReadRegistry(RegistryRoot root, string keyName, string valueName, out bool isExisted)
        {
            if (root == RegistryRoot.HKEY_CURRENT_USER)
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
                    {
                        object value = key?.GetValue(valueName);
                        isExisted = value != null;
                        return value?.ToString() ?? "";
                    }
                }
                catch (Exception)
                {
                    isExisted = false;
                    return "";
                }
            }

            JObject reply = Send(RegistryRequest("ReadRegistry", root, keyName, valueName, null));
            isExisted = IsSuccess(reply);
            return (string)reply["Value"] ?? "";
        }

        // Older callers pass the flag by ref; C# forbids overloads that differ only in ref and out, so this form is generic (T is bool).
        public static string ReadRegistry<T>(RegistryRoot root, string keyName, string valueName, ref T isExisted) where T : struct
        {
            string value = ReadRegistry(root, keyName, valueName, out bool existed);
            isExisted = (T)(object)existed;
            return value;
        }

        /// <summary>
        /// Reads the 32-bit word at an embedded-controller memory address through the service.
        /// </summary>
        public static uint ReadMemory(ulong address, out bool success)
        {
            JObject reply = Send(new JObject { ["Command"] = "ReadMemory", ["Address"] = address });
            success = IsSuccess(reply);
            uint.TryParse((string)reply["Value"], out uint value);
            return value;
        }

        public static bool WriteMemory(ulong address, uint value)
        {
            return IsSuccess(Send(new JObject { ["Command"] = "WriteMemory", ["Address"] = address, ["Value"] = value }));
        }

        /// <summary>
        /// Has the service start the program in this user's session with the service's rights.
        /// The service starts only programs whose signature Windows trusts. Returns the service's
        /// message; processId is the new process's id, or -1.
        /// </summary>
        public static string RunExecutableByService(ProcessStartInfo startInfo, out int processId, out bool isSuccess)
        {
            JObject reply = Send(new JObject
            {
                ["Command"] = "RunExecutable",
                ["FileName"] = startInfo.FileName,
                ["Arguments"] = startInfo.Arguments,
                ["WorkingDirectory"] = startInfo.WorkingDirectory,
                ["CreateNoWindow"] = startInfo.CreateNoWindow
            });
            processId = (int?)reply["ProcessId"] ?? -1;
            isSuccess = IsSuccess(reply);
            return (string)reply["Message"] ?? "";
        }

        // Older callers pass both results by ref; C# forbids overloads that differ only in ref and out, so this form is generic (T is bool).
        public static string RunExecutableByService<T>(ProcessStartInfo startInfo, ref int processId, ref T isSuccess) where T : struct
        {
            string message = RunExecutableByService(startInfo, out processId, out bool result);
            isSuccess = (T)(object)result;
            return message;
        }

        /// <summary>
        /// Starts the program from this process with the caller's own rights: Windows is told not
        /// to elevate it (RunAsInvoker), so no consent prompt appears.
        /// </summary>
        public static bool RunExecutableByInvoker(ProcessStartInfo startInfo, out int processId)
        {
            processId = -1;
            try
            {
                startInfo.FileName = startInfo.FileName.Trim();
                startInfo.UseShellExecute = false;
                startInfo.EnvironmentVariables["__COMPAT_LAYER"] = "RunAsInvoker";
                using (Process process = Process.Start(startInfo))
                {
                    processId = process.Id;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static JObject RegistryRequest(string command, RegistryRoot root, string keyName, string valueName, string value)
        {
            return new JObject
            {
                ["Command"] = command,
                ["Registry"] = new JObject
                {
                    ["root"] = root == RegistryRoot.HKLM64 ? "LM64" : "LM",
                    ["keyName"] = keyName,
                    ["valueName"] = valueName,
                    ["value"] = value
                }
            };
        }

        /// <summary>
        /// Encrypts the request, hands it to the service and opens the reply. A failure on the way
        /// comes back as a reply with Result false and the reason in Message.
        /// </summary>
        internal static JObject Send(JObject request)
        {
            try
            {
                string applicationName = Process.GetCurrentProcess().ProcessName;
                byte[] message = EncryptData(Encoding.UTF8.GetBytes(request.ToString(Formatting.None)), applicationName, DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                byte[] reply = Transact(message);
                byte[] text = ProtectedData.Unprotect(reply, Encoding.UTF8.GetBytes(applicationName), DataProtectionScope.LocalMachine);
                return JObject.Parse(Encoding.UTF8.GetString(text));
            }
            catch (Exception ex)
            {
                return new JObject { ["Result"] = false, ["Message"] = ex.Message };
            }
        }

        private static bool IsSuccess(JObject reply)
        {
            return (bool?)reply["Result"] == true;
        }

        /// <summary>
        /// The service's EncrptyDecrypt.EncryptData: Triple DES (ECB, zero padding) keyed with the
        /// MD5 of "alrovio" + application name + date.
        /// </summary>
        private static byte[] EncryptData(byte[] message, string clientApplicationName, string currentDate)
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            using (TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider())
            {
                tripleDes.Key = md5.ComputeHash(Encoding.ASCII.GetBytes("alrovio" + clientApplicationName + currentDate));
                tripleDes.Mode = CipherMode.ECB;
                tripleDes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform encryptor = tripleDes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(message, 0, message.Length);
                }
            }
        }

        private static string ToHex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        private static byte[] FromHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return new byte[0];
            }

            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            }
            return data;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CallNamedPipe(string lpNamedPipeName, byte[] lpInBuffer, uint nInBufferSize, byte[] lpOutBuffer, uint nOutBufferSize, out uint lpBytesRead, uint nTimeOut);

        /// <summary>
        /// Connects, writes the request, reads the reply and closes, waiting the pipe's default
        /// time for a free instance, as the other callers of this pipe do.
        /// </summary>
        private static byte[] CallPipe(byte[] message)
        {
            byte[] buffer = new byte[65536];
            if (!CallNamedPipe(PipeName, message, (uint)message.Length, buffer, (uint)buffer.Length, out uint read, 0))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            Array.Resize(ref buffer, (int)read);
            return buffer;
        }
    }
}

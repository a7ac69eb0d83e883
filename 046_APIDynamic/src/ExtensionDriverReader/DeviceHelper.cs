/*
編譯環境需求：
1. .NET Framework 4.0 或更高版本
2. Windows (Win32 API)

程式邏輯：
1. 呼叫 SetupDiGetClassDevs 獲取所有裝置資訊。
2. 使用 SetupDiGetDevicePropertyW 搭配特定 GUID (540b947e-8b40-45bc-a8a2-6a0b894cbda2) 與 ID (15)。
3. 將回傳的 Byte Array 轉為 Unicode 字串。
4. 解析格式像這裡: "RTKVHD64.inf: Realtek Extension SFX Property...,RBPTKCC_Y,03/29/2021,1.0.0.0:0900"
5. 過濾出逗號分隔後包含副檔 Inf 的區段與版本號碼。
*/

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace ExtensionDriverReader
{
    /// <summary>
    /// Enumerates every present device, reads one custom device property holding comma-separated
    /// driver records, and turns each record into a DriverInfo. It then resolves the oem INF name
    /// to the original INF name, first through SetupAPI and then by reading the INF file.
    /// </summary>
    public class DeviceHelper
    {
        // Realtek SST DSP Property SPDRP_VERDATE 之Property Key - {540B947E-8B40-45BC-A8A2-6A0B894CBDA2} 15
        private static readonly Guid RealtekPropertyGuid = new Guid("540b947e-8b40-45bc-a8a2-6a0b894cbda2");
        /// <summary>
        /// This id is combined with the GUID above into the DEVPROPKEY that
        /// GetExtensionDriverVersions queries on every device.
        /// </summary>
        private const int RealtekPropertyPid = 15;

        // ---------------------------------------------------------------
        // Windows API Struct & Imports
        // ---------------------------------------------------------------

        [StructLayout(LayoutKind.Sequential)]
        private struct DEVPROPKEY
        {
            /// <summary>
            /// The layout must match the native key, a GUID followed by a 32-bit id, because the
            /// struct is passed by ref to SetupDiGetDeviceProperty.
            /// </summary>
            public Guid fmtid;
            public uint pid;
        }

        /// <summary>
        /// cbSize must hold the marshaled size before the first enumeration call (see
        /// GetExtensionDriverVersions). The same instance is then reused for every device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            /// <summary>
            /// This pointer field makes the struct size differ between 32-bit and 64-bit processes,
            /// which is why cbSize is taken from Marshal.SizeOf rather than a constant.
            /// </summary>
            public IntPtr Reserved;
        }

        // DIGCF_PRESENT (2) | DIGCF_ALLCLASSES (4)
        private const int DIGCF_PRESENT = 2;
        /// <summary>
        /// Combined as 2 | 4 = 6, the flags ask for devices currently present in every setup class.
        /// </summary>
        private const int DIGCF_ALLCLASSES = 4;

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, IntPtr Enumerator, IntPtr hwndParent, uint Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// Called twice per device: first with a null buffer to learn the size, then with a buffer
        /// of that size.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool SetupDiGetDeviceProperty(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            ref DEVPROPKEY PropertyKey,
            out uint PropertyType,
            byte[] PropertyBuffer,
            uint PropertyBufferSize,
            out uint RequiredSize,
            uint Flags);

        // 另外獲取一個輔助的裝置名稱 (例如：Realtek Audio Extension Driver)
        private const uint SPDRP_FRIENDLYNAME = 0x0000000C;
        /// <summary>
        /// GetDeviceName tries the friendly name first and uses this description only when that
        /// call fails.
        /// </summary>
        private const uint SPDRP_DEVICEDESC = 0x00000000;

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            uint Property,
            out uint PropertyRegDataType,
            byte[] PropertyBuffer,
            uint PropertyBufferSize,
            out uint RequiredSize);

        // ---------------------------------------------------------------
        // 透過 API 解析原始 INF (Path A: SetupGetInfInformation)
        // ---------------------------------------------------------------
        private const uint INFINFO_DEFAULT_SEARCH = 2;

        /// <summary>
        /// Both names are fixed 260-character UTF-16 fields. TryGetOriginalNameViaApi sets cbSize
        /// from the marshaled size before passing the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SP_ORIGINAL_FILE_INFO
        {
            public uint cbSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string OriginalInfName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string OriginalCatalogName;
        }

        /// <summary>
        /// Called once with a zero-length buffer to get the required size, and again with a buffer
        /// of that size.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool SetupGetInfInformation(
            string InfName,
            uint SearchControl,
            IntPtr ReturnBuffer,
            uint ReturnBufferSize,
            out uint RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool SetupQueryInfOriginalFileInformation(
            IntPtr InfInformation,
            uint Index,
            IntPtr AltPlatformInfo,
            ref SP_ORIGINAL_FILE_INFO OriginalFileInfo);

        // ---------------------------------------------------------------
        // Main Logic
        // ---------------------------------------------------------------

        public class DriverInfo
        {
            public string DeviceName { get; set; }
            public string Version { get; set; }
            public string Date { get; set; }
            /// <summary>
            /// Taken from the text before the first ':' in the record's first field, or from the
            /// whole field when it ends in ".inf"; otherwise it is empty.
            /// </summary>
            public string OemInfName { get; set; }      // e.g. oem123.inf
            /// <summary>
            /// Holds "N/A" when no INF name was found. It can also hold a status text from the file
            /// fallback instead of a file name.
            /// </summary>
            public string OriginalInfName { get; set; } // e.g. RTKVAD64.inf
            public string FullString { get; set; }      // 完整原始陣列段
        }

        /// <summary>
        /// A device whose property holds several records contributes one entry per record that has
        /// at least four fields. The list is empty if the device set cannot be opened.
        /// </summary>
        public static List<DriverInfo> GetExtensionDriverVersions()
        {
            var results = new List<DriverInfo>();

            DEVPROPKEY RealtekProp = new DEVPROPKEY { fmtid = RealtekPropertyGuid, pid = RealtekPropertyPid };

            // 取得所有在線裝置
            IntPtr hDevInfo = SetupDiGetClassDevs(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            if (hDevInfo == IntPtr.Zero)
                return results;

            SP_DEVINFO_DATA devData = new SP_DEVINFO_DATA();
            devData.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
            // The member index counts up from 0 until SetupDiEnumDeviceInfo fails because no
            // devices remain.
            uint i = 0;

            // 建立快取避免重複讀取 INF 硬碟檔案
            var infNameCache = new Dictionary<string, string>();

            while (SetupDiEnumDeviceInfo(hDevInfo, i, ref devData))
            {
                i++;
                // 取得相關屬性
                // 一次獲取大小
                uint propSize = 0;
                uint propType = 0;
                // The first call only fills propSize. Devices without the property leave it at 0
                // and are skipped.
                SetupDiGetDeviceProperty(hDevInfo, ref devData, ref RealtekProp, out propType, null, 0, out propSize, 0);

                if (propSize > 0)
                {
                    byte[] buffer = new byte[propSize];
                    uint requiredSize = 0;
                    if (SetupDiGetDeviceProperty(hDevInfo, ref devData, ref RealtekProp, out propType, buffer, propSize, out requiredSize, 0))
                    {
                        // 轉換為 Unicode 字串 (通常是 UTF-16LE 格式)
                        string roughString = Encoding.Unicode.GetString(buffer);

                        // DevName
                        string devName = GetDeviceName(hDevInfo, ref devData);

                        // 建議格式：RTKxxx.inf : Realtek ....,VendorName,02/10/2026,3.10.61.3689,RTKxxx.inf;RTKxxx.inf:02/10/2026,3.10.61.3689
                        string[] segments = roughString.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (var seg in segments)
                        {
                            string[] parts = seg.Split(',');
                            if (parts.Length >= 4)
                            {
                                string firstPart = parts[0];
                                string oemInfName = "";

                                // 第一部分標準格式為 "RTKVAD64.inf : Realtek Audio..."
                                if (firstPart.Contains(":"))
                                {
                                    // Only the text before the first colon is kept and trimmed,
                                    // even if it does not end in ".inf".
                                    oemInfName = firstPart.Split(':')[0].Trim();
                                }
                                else if (firstPart.EndsWith(".inf", StringComparison.OrdinalIgnoreCase))
                                {
                                    oemInfName = firstPart;
                                }

                                // 取得原始名稱
                                string originalName = "N/A";
                                if (!string.IsNullOrEmpty(oemInfName))
                                {
                                    if (infNameCache.ContainsKey(oemInfName))
                                    {
                                        originalName = infNameCache[oemInfName];
                                    }
                                    else
                                    {
                                        originalName = GetOriginalInfName(oemInfName);
                                        // Every result is cached, including "N/A"-style status
                                        // texts, so a failed lookup is not retried for later
                                        // devices.
                                        infNameCache[oemInfName] = originalName;
                                    }
                                }

                                results.Add(new DriverInfo
                                {
                                    DeviceName = devName,
                                    FullString = seg,
                                    OemInfName = oemInfName,
                                    OriginalInfName = originalName,
                                    Date = parts[2].Trim(),
                                    Version = parts[3].Trim()
                                });
                            }
                        }
                    }
                }
            }

            // The device set is released only on this path; it is the single exit after the handle
            // was obtained.
            SetupDiDestroyDeviceInfoList(hDevInfo);
            return results;
        }

        /// <summary>
        /// 取得原始 INF 檔名稜，包裹了不同方法的 fallback
        /// </summary>
        private static string GetOriginalInfName(string oemInfName)
        {
            // Any directory part is dropped, so both lookups receive a bare file name such as
            // "oem12.inf".
            oemInfName = Path.GetFileName(oemInfName);

            // Path A (Winapi)
            string resultA = TryGetOriginalNameViaApi(oemInfName);
            // A null or empty API result, or the literal "Not Found", moves on to the file
            // fallback. The file fallback always returns some text, so the method never returns
            // null.
            if (!string.IsNullOrEmpty(resultA) && resultA != "Not Found")
                return resultA;

            // Path B (Fallback: Parse INF file directly from %SystemRoot%\INF)
            string resultB = TryGetOriginalNameFromFile(oemInfName);
            return resultB;
        }

        private static string TryGetOriginalNameViaApi(string oemInfName)
        {
            uint requiredSize = 0;
            SetupGetInfInformation(oemInfName, INFINFO_DEFAULT_SEARCH, IntPtr.Zero, 0, out requiredSize);
            // A zero size means SetupAPI could not locate the INF, so the method gives up and the
            // caller tries the file fallback.
            if (requiredSize == 0)
                return null;

            // The unmanaged buffer is freed in the finally block on every path, including early
            // returns and swallowed exceptions.
            IntPtr pBuffer = Marshal.AllocHGlobal((int)requiredSize);
            try
            {
                uint actualRequired = 0;
                if (SetupGetInfInformation(oemInfName, INFINFO_DEFAULT_SEARCH, pBuffer, requiredSize, out actualRequired))
                {
                    SP_ORIGINAL_FILE_INFO origInfo = new SP_ORIGINAL_FILE_INFO();
                    origInfo.cbSize = (uint)Marshal.SizeOf(typeof(SP_ORIGINAL_FILE_INFO));

                    // Index 0 asks for the first INF described in the returned information block.
                    if (SetupQueryInfOriginalFileInformation(pBuffer, 0, IntPtr.Zero, ref origInfo))
                    {
                        return origInfo.OriginalInfName;
                    }
                }
            }
            catch { }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }

            return null;
        }

        private static string TryGetOriginalNameFromFile(string oemInfName)
        {
            try
            {
                // The file is looked up only in the INF folder under the Windows directory.
                string infPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "INF", oemInfName);
                if (File.Exists(infPath))
                {
                    // 讀取檔案尋找 CatalogFile，這通常出現在檔案前段幾行中
                    int lineCount = 0;
                    foreach (string line in File.ReadLines(infPath))
                    {
                        lineCount++;
                        // Only the first 100 lines are scanned. A CatalogFile entry after that
                        // point yields the "cannot parse" text below.
                        if (lineCount > 100) break;

                        // Matches lines such as "CatalogFile = foo.cat", giving "foo.inf", or
                        // "CatalogFile=foo", giving "foo.inf". A key with a suffix before '=' does
                        // not match this pattern.
                        Match match = Regex.Match(line, @"^\s*CatalogFile\s*=\s*(.+?)\s*$", RegexOptions.IgnoreCase);
                        if (match.Success)
                        {
                            string catalog = match.Groups[1].Value.Trim();
                            // 有些代碼可能後綴 .NTamd64 ，這裡因為需要剝除且最確切是 .cat，所以替換成 .inf
                            if (catalog.EndsWith(".cat", StringComparison.OrdinalIgnoreCase))
                            {
                                return Path.ChangeExtension(catalog, ".inf");
                            }
                            return catalog + ".inf";
                        }
                    }
                }
                else
                {
                    // These status strings are returned in place of a name and end up in
                    // DriverInfo.OriginalInfName.
                    return "檔案不存在";
                }
            }
            catch (Exception ex)
            {
                return "讀取錯誤 (" + ex.Message + ")";
            }
            return "無法解析";
        }

        private static string GetDeviceName(IntPtr hDevInfo, ref SP_DEVINFO_DATA devData)
        {
            // The fixed 1024-byte buffer holds 512 UTF-16 characters. A longer value makes the
            // call fail, so the next property, or "Unknown Device", is used instead.
            byte[] buffer = new byte[1024];
            uint reqSize = 0;
            uint propType;

            // 先試著獲取友善名稱 (Friendly Name)
            if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref devData, SPDRP_FRIENDLYNAME, out propType, buffer, (uint)buffer.Length, out reqSize))
            {
                // reqSize includes the 2-byte null terminator, which is cut off here. For "Audio",
                // reqSize is 12 and 10 bytes are decoded.
                return Encoding.Unicode.GetString(buffer, 0, (int)reqSize - 2).TrimEnd('\0');
            }

            // 如果沒有友善名稱，退而求其次看描述
            if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref devData, SPDRP_DEVICEDESC, out propType, buffer, (uint)buffer.Length, out reqSize))
            {
                return Encoding.Unicode.GetString(buffer, 0, (int)reqSize - 2).TrimEnd('\0');
            }

            return "Unknown Device";
        }
    }
}

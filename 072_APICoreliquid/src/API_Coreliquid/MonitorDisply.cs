/*
 * Checks whether a USB display device is ready, in two ways. CheckDisplayReady looks in
 * DataCenter's platform data for a monitor entry whose DeviceID is AIC010E. CheckDriver walks all
 * present devices through SetupAPI and picks those whose instance ID contains VID_33C3&PID_0E02
 * and whose description names one of three models. For each pick, it reads the device-node problem
 * code through CfgMgr32 and records it in the registry value DriverError. GetDevicePropertyString
 * supplies the description text used for that match.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Coreliquid
{
    static class MonitorDisply
    {
        // Device setup flags
        private const int DIGCF_PRESENT = 0x00000002;
        /// <summary>
        /// Together with DIGCF_PRESENT, this lists currently attached devices of every setup class
        /// instead of a single class.
        /// </summary>
        private const int DIGCF_ALLCLASSES = 0x00000004;

        // Property keys
        private const int SPDRP_DEVICEDESC = 0x00000000;

        // Structures
        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            /// <summary>
            /// Must be set to the marshalled size of the struct before enumeration, as CheckDriver
            /// does.
            /// </summary>
            public int cbSize;
            public Guid ClassGuid;
            /// <summary>
            /// The device-node handle passed to CM_Get_DevNode_Status.
            /// </summary>
            public uint DevInst;
            public IntPtr Reserved;
        }

        // SetupAPI functions
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(
            IntPtr ClassGuid,
            string Enumerator,
            IntPtr hwndParent,
            int Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(
            IntPtr DeviceInfoSet,
            uint MemberIndex,
            ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceInstanceId(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            StringBuilder DeviceInstanceId,
            int DeviceInstanceIdSize,
            out int RequiredSize);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            int Property,
            out uint PropertyRegDataType,
            byte[] PropertyBuffer,
            int PropertyBufferSize,
            out uint RequiredSize);

        // CfgMgr32 functions
        [DllImport("cfgmgr32.dll", SetLastError = true)]
        private static extern int CM_Get_DevNode_Status(
            out int pulStatus,
            out int pulProblemNumber,
            uint dnDevInst,
            int ulFlags);

        /// <summary>
        /// Reads a registry property as UTF-16 text into a 512-byte buffer and trims trailing NUL
        /// characters. Returns an empty string when the call fails, including when the property is
        /// larger than the buffer.
        /// </summary>
        private static string GetDevicePropertyString(IntPtr hDevInfo, SP_DEVINFO_DATA devInfoData, int prop)
        {
            const int bufSize = 512;
            byte[] buffer = new byte[bufSize];
            uint dataType, requiredSize;

            if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref devInfoData, prop,
                out dataType, buffer, buffer.Length, out requiredSize))
            {
                return Encoding.Unicode.GetString(buffer).TrimEnd('\0');
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when more than one monitor is listed and at least one has DeviceID exactly
        /// AIC010E. A single monitor returns false even if it matches.
        /// </summary>
        internal static bool CheckDisplayReady()
        {
            bool bRe = false;
            if (DataCenter.PlatformInfo.MonitorInfo.Count > 1)
            {
                for (int i = 0; i < DataCenter.PlatformInfo.MonitorInfo.Count; i++)
                {
                    if (DataCenter.PlatformInfo.MonitorInfo[i].DeviceID.Equals("AIC010E"))
                        bRe = true;
                }
            }
            return bRe;
        }

        /// <summary>
        /// Returns true only when at least one matching device is found and every matching device
        /// checked reports problem code 0. It stops at the first device with a non-zero code, and
        /// returns false when no device matches.
        /// </summary>
        internal static bool CheckDriver()
        {
            int CountIndex = 0;
            bool bRe = false;
            // Clears the previous DriverError value first, so the value exists only after this run
            // has inspected a matching device.
            CS_CommonAPI.C_Registry.DeleteKey(@"Component\Coreliquid\P_System", "DriverError");
            // 目標裝置 ID 片段（例：AiCast USB 裝置）
            string targetHardwareId = "VID_33C3&PID_0E02";

            // 取得所有裝置資訊集
            IntPtr hDevInfo = SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            // Returns before any registry write when the device set cannot be obtained.
            if (hDevInfo == IntPtr.Zero) return false;

            SP_DEVINFO_DATA devInfoData = new SP_DEVINFO_DATA();
            devInfoData.cbSize = Marshal.SizeOf(devInfoData);

            uint i = 0;
            string FriendlyName = string.Empty;
            // MemberIndex starts at 0 and rises by one per call until SetupDiEnumDeviceInfo
            // reports no more devices.
            while (SetupDiEnumDeviceInfo(hDevInfo, i++, ref devInfoData))
            {
                StringBuilder sb = new StringBuilder(256);
                SetupDiGetDeviceInstanceId(hDevInfo, ref devInfoData, sb, sb.Capacity, out _);
                string instanceId = sb.ToString();
                // Property 0 is SPDRP_DEVICEDESC, the device description.
                string Name = GetDevicePropertyString(hDevInfo, devInfoData, 0);
                // Both tests are case-insensitive substring searches, so a description containing
                // p13 also matches.
                if (instanceId.IndexOf(targetHardwareId, StringComparison.OrdinalIgnoreCase) >= 0 &&
                    ((Name.IndexOf("AicUsbDisplay", StringComparison.OrdinalIgnoreCase) >= 0) || (Name.IndexOf("P13", StringComparison.OrdinalIgnoreCase) >= 0) || (Name.IndexOf("P11", StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    DataCenter.Print($"找到裝置-{CountIndex}: {Name}");
                    DataCenter.Print($"裝置 ID: {targetHardwareId}");

                    int status, problemCode;
                    // Flags 0 requests the status of this device node only.
                    CM_Get_DevNode_Status(out status, out problemCode, devInfoData.DevInst, 0);

                    DataCenter.Print($"狀態: 0x{status:X}, 問題碼: 0x{problemCode:X}");
                    // Overwritten for each matching device, so the stored value is the code of the
                    // last device inspected.
                    CS_CommonAPI.C_Registry.SetKeyValue(@"Component\Coreliquid\P_System", "DriverError", problemCode, Microsoft.Win32.RegistryValueKind.DWord);
                    // Code 28 is reported as a driver that is not installed. Any other non-zero
                    // code is reported with its hex value.
                    if (problemCode == 28)
                    {
                        DataCenter.Print("❌ 裝置驅動程式尚未安裝");
                        bRe = false;
                    }
                    else if (problemCode != 0)
                    {
                        DataCenter.Print($"⚠\uFE0F 裝置有其他問題（代碼: 0x{problemCode:X}）");
                        bRe = false;
                    }
                    else
                    {
                        DataCenter.Print("✅ 裝置驅動程式正常");
                        bRe = true;
                    }
                    CountIndex++;
                    // With several matching devices, the loop goes on only while each one reports
                    // 0.
                    if (!bRe)
                    {
                        break;
                    }
                }
            }

            // Frees the device information set on every path that reached enumeration.
            SetupDiDestroyDeviceInfoList(hDevInfo);
            return bRe;
        }
    }
}

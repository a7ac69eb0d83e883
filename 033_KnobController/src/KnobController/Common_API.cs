using System;
using System.Text;
using CS_CommonAPI;
using Microsoft.Win32;

namespace KnobController
{
    /// <summary>
    /// Registry values by full path under HKLM (through CRegistry), and the platform info asked
    /// from the central server.
    /// </summary>
    internal static class Common_API
    {
        internal static string GetRegKey_String(string registryPath, string registryKeyName)
        {
            return CRegistry.GetKeyValue(registryPath, registryKeyName);
        }

        /// <summary>-1 when the value is missing or not a DWORD.</summary>
        internal static int GetRegKey_Int(string registryPath, string registryKeyName)
        {
            return CRegistry.GetKeyIntValue(registryPath, registryKeyName);
        }

        internal static bool SetRegKey(string registryPath, string registryKeyName, object value, RegistryValueKind registryValueKind)
        {
            return CRegistry.SetKeyValue(registryPath, registryKeyName, value, registryValueKind);
        }

        /// <summary>
        /// Asks the central server (9999) for the platform info; true once it has answered with it.
        /// </summary>
        internal static bool PlatformInfo_Init()
        {
            byte[] reply = C_Client.SendData(9999, DataCenter.CMD_PlatformInfo);
            if (reply == null || reply.Length <= 1)
            {
                return false;
            }
            DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(Encoding.UTF8.GetString(reply));
            return DataCenter.PlatformInfo != null;
        }
    }
}

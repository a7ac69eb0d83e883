/*
 * Small helpers that look up this component's ID in DataCenter.PlatformInfo, read registry values
 * through C_Registry, and request registry writes by sending a command through C_Client.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;

namespace UC_Gaming_Gear
{
    internal static class Common_API
    {
        #region Common_API
        /// <summary>
        /// Scans every module without stopping early, so the last module whose Component contains
        /// sComponentName, ignoring case, wins. For example, modules "GamingGear" (ID 5) and
        /// "UC_GamingGear" (ID 7) with the name "GamingGear" return 7. No match, a matched ID of 0,
        /// or an exception during the scan returns iComponentID_Default.
        /// </summary>
        public static int Get_ComponentID(string sComponentName, int iComponentID_Default)
        {
            int Value = 0;
            try
            {
                if (DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.ModuleInfo != null)
                {
                    for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.ModuleInfo[i].Component.IndexOf(sComponentName, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            Value = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                        }
                    }
                }
            }
            catch (Exception) { }
            Value = Value == 0 ? iComponentID_Default : Value;
            return Value;
        }

        public static string GetRegKey_String(string sPath_Key, string sKeyName)
        {
            return C_Registry.GetExternKeyValue(sPath_Key, sKeyName);
        }

        public static int GetRegKey_Int(string sPath_Key, string sKeyName)
        {
            return C_Registry.GetExternKeyIntValue(sPath_Key, sKeyName);
        }

        /// <summary>
        /// Appends "path;name;value;kind" after the CMD_SetRegKey prefix, writing kind as its
        /// integer value (RegistryValueKind.DWord gives 4) and a null KeyValue as empty text.
        /// Returns true as soon as SendData returns, whatever the reply. Returns false only if
        /// building or sending the command throws.
        /// </summary>
        public static bool SetRegKey(string sPath_Key, string sKeyName, object KeyValue, RegistryValueKind Kind)
        {
            try
            {
                byte[] subMsg = System.Text.Encoding.UTF8.GetBytes(sPath_Key + ";" + sKeyName + ";" + KeyValue + ";" + (int)Kind);
                byte[] Mycmd = new byte[DataCenter.CMD_SetRegKey.Length + subMsg.Length];
                Buffer.BlockCopy(DataCenter.CMD_SetRegKey, 0, Mycmd, 0, DataCenter.CMD_SetRegKey.Length);
                Buffer.BlockCopy(subMsg, 0, Mycmd, DataCenter.CMD_SetRegKey.Length, subMsg.Length);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Mycmd);
                return true;
            }
            catch (Exception) { }
            return false;
        }
        #endregion  
    }
}

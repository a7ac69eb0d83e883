/*
 * Loads and saves hardware-monitor display settings under Setting\HW_Monitor, storing each flag as
 * DWORD 1 for true and 2 for false. InitData keeps the caller's object and fills it in place, and
 * GetData returns that same object. SetData rewrites the key from the object passed in.
 */
using CS_CommonAPI;
using Microsoft.Win32;


namespace API_Dynamic
{
    internal class C_HW_Monitor
    {
        private Define_HW_Monitor _Define_HW_Monitor = null;

        internal void InitData(Define_HW_Monitor In_Data)
        {
            _Define_HW_Monitor = In_Data;

            // IsEnabled is true only for a stored 1, while SelectAll and each item's Status are
            // false only for a stored 2, so any other value turns them on.
            _Define_HW_Monitor.IsEnabled = C_Registry.GetKeyIntValue(@"Setting\HW_Monitor", "IsEnabled") == 1 ? true : false;
            _Define_HW_Monitor.SelectAll = (C_Registry.GetKeyIntValue(@"Setting\HW_Monitor", "SelectAll") == 2 ? false : true);

            for (int Ptr = 0; Ptr < _Define_HW_Monitor.List_HW_MonitorItem.Count; Ptr++)
            {
                _Define_HW_Monitor.List_HW_MonitorItem[Ptr].Status = (C_Registry.GetKeyIntValue(@"Setting\HW_Monitor", _Define_HW_Monitor.List_HW_MonitorItem[Ptr].ItemName) == 2 ? false : true);
            }
        }

        internal Define_HW_Monitor GetData()
        {
            return _Define_HW_Monitor;
        }

        internal void SetData(Define_HW_Monitor In_Data)
        {
            // Deleting and recreating the subkey drops values for items that are no longer in the
            // list.
            C_Registry.DeleteSubKeyTree(@"Setting", "HW_Monitor");
            C_Registry.CreateSubKey(@"Setting", "HW_Monitor");

            C_Registry.SetKeyValue(@"Setting\HW_Monitor", "IsEnabled", (In_Data.IsEnabled == true ? 1 : 2), RegistryValueKind.DWord);
            C_Registry.SetKeyValue(@"Setting\HW_Monitor", "SelectAll", (In_Data.SelectAll == true ? 1 : 2), RegistryValueKind.DWord);

            for (int Ptr = 0; Ptr < In_Data.List_HW_MonitorItem.Count; Ptr++)
            {
                C_Registry.SetKeyValue(@"Setting\HW_Monitor", In_Data.List_HW_MonitorItem[Ptr].ItemName, (In_Data.List_HW_MonitorItem[Ptr].Status == true ? 1 : 2), RegistryValueKind.DWord);
            }
        }
    }
}

/*
 * Picks the entries in DataCenter._BaseData.List_Store that match hardware on this machine and
 * collects them in List_StoreData. Parse rebuilds the list on each call and walks the entries in
 * order. It matches each entry's DeviceID strings, without regard to case, as substrings of
 * hardware IDs in PlatformInfo. Type 1 entries are checked against LAN adapters and type 2 against
 * audio devices. Type 3 entries are also checked against audio devices, but only once a type 2
 * entry has already been added, so the order of entries in List_Store changes the result.
 */
using System;
using System.Collections.Generic;

using CS_CommonAPI;

namespace API_Support
{
    internal class C_Microsoft_APP
    {
        /// <summary>
        /// Cleared and refilled by Parse. The same store entry can appear more than once, as in the
        /// audio case below.
        /// </summary>
        internal List<Define_Store> List_StoreData = new List<Define_Store>();

        internal void Parse()
        {
            List_StoreData.Clear();
            C_Log.Print("Store data : Parse start");

            // With no store list the result stays empty, since it was cleared above.
            if (DataCenter._BaseData.List_Store == null) 
            { 
                C_Log.Print(" Store data is null");
                return; 
            }

            C_Log.Print("  Found " + DataCenter._BaseData.List_Store.Count.ToString() + " store data.");

            for (int i = 0; i < DataCenter._BaseData.List_Store.Count; i++)
            {
                switch (DataCenter._BaseData.List_Store[i].iType)
                {
                    case 1: /* LAN */
                        foreach (Struct_DriverInfo lanInfo in DataCenter.PlatformInfo.LANInfo)
                        {
                            Boolean bGetLANInfo = false;

                            String lan_Provider = lanInfo.Provider;
                            if (string.IsNullOrWhiteSpace(lan_Provider)) { continue; }
                            // Adapters with no provider, or whose provider contains "Microsoft" in
                            // any letter case, are skipped, so only adapters from another provider
                            // can match.
                            if (lan_Provider.IndexOf("Microsoft", StringComparison.OrdinalIgnoreCase) > -1) { continue; }

                            for (int iDevCnt = 0; iDevCnt < DataCenter._BaseData.List_Store[i].DeviceID.Count; iDevCnt++)
                            {
                                // This is a substring test, so a DeviceID "DEV_ABC" matches the
                                // hardware ID "PCI\VEN_1&DEV_ABC&SUBSYS_2".
                                if ((lanInfo.HardwareID).IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt], StringComparison.OrdinalIgnoreCase) > -1)
                                {
                                    C_Log.Print("LAN found '" + DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt] + "'.");
                                    List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                    bGetLANInfo = true;
                                    break;
                                }
                            }
                            // One matching adapter is enough: leaving the adapter loop here adds
                            // the LAN entry at most once.
                            if (bGetLANInfo) { break; }
                        }
                        break;
                    case 2: /* Audio */
                        foreach (Struct_DriverInfo audioInfo in DataCenter.PlatformInfo.AudioInfo)
                        {
                            // Here a match only leaves the DeviceID loop and not the device loop.
                            // With two matching audio devices, the same entry is therefore added
                            // twice.
                            for (int iDevCnt = 0; iDevCnt < DataCenter._BaseData.List_Store[i].DeviceID.Count; iDevCnt++)
                            {
                                if ((audioInfo.HardwareID).IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt], StringComparison.OrdinalIgnoreCase) > -1)
                                {
                                    C_Log.Print("Audio found '" + DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt] + "'.");
                                    List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                    break;
                                }
                            }
                        }
                        break;
                    case 3: /* Obnenex */
                        // For example, a List_Store ordered [type 3, type 2] never adds the type 3
                        // entry, because the type 2 match is not yet in List_StoreData when the
                        // type 3 entry is checked.
                        if (List_StoreData.FindIndex(x => x.iType == 2) > -1)
                        {
                            foreach (Struct_DriverInfo audioInfo in DataCenter.PlatformInfo.AudioInfo)
                            {
                                for (int iDevCnt = 0; iDevCnt < DataCenter._BaseData.List_Store[i].DeviceID.Count; iDevCnt++)
                                {
                                    if ((audioInfo.HardwareID).IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt], StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        C_Log.Print("Obnenex found '" + DataCenter._BaseData.List_Store[i].DeviceID[iDevCnt] + "'.");
                                        List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}

/*
 * Filters DataCenter._BaseData.List_Store down to the entries whose device IDs match hardware
 * reported in DataCenter.PlatformInfo, collecting them in List_StoreData. Each entry's iType picks
 * which hardware list is searched: 1 searches LAN adapters whose provider is not Microsoft, 2
 * searches audio devices, and 3 searches audio devices only when a type-2 entry has already been
 * kept. Because type 3 depends on earlier results, the order of List_Store matters. Matching is a
 * case-insensitive substring test against each device's HardwareID.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using CS_CommonAPI;

namespace API_Support
{
    class C_Microsoft_APP
    {
        //Store data 
        internal List<Define_Store> List_StoreData = new List<Define_Store>();

        internal void Parse()
        {
            List_StoreData.Clear();

            C_Log.Print("Store data : Parse start");

            // Only List_Store is checked here; _BaseData itself is assumed non-null, which
            // Process_Main ensures before calling.
            if (DataCenter._BaseData.List_Store == null)
            {
                C_Log.Print(" Store data is null");
                return;
            }

            C_Log.Print("  Found " + DataCenter._BaseData.List_Store.Count.ToString() + " store data.");

            for (int i = 0; i < DataCenter._BaseData.List_Store.Count; i++)
            {
                // iType values other than 1, 2 and 3 match no case, and the entry is skipped.
                switch (DataCenter._BaseData.List_Store[i].iType)
                {
                    case 1: //LAN
                        {
                            foreach (var item in DataCenter.PlatformInfo.LANInfo)
                            {
                                // Set when a device ID matches, so the outer adapter loop also
                                // stops and a LAN entry is added at most once.
                                bool _bBreak = false; ;
                                var provider = item.Provider;

                                if (!string.IsNullOrWhiteSpace(provider))
                                {
                                    // Adapters whose provider contains "Microsoft" in any case are
                                    // not matched; blank providers were already skipped by the
                                    // check above.
                                    if (provider.IndexOf("Microsoft", StringComparison.OrdinalIgnoreCase) == -1)
                                    {
                                        for (int j = 0; j < DataCenter._BaseData.List_Store[i].DeviceID.Count; j++)
                                        {
                                            // Case-insensitive substring test: a DeviceID of
                                            // "VEN_1234" matches a HardwareID such as
                                            // "PCI\VEN_1234&DEV_5678".
                                            if (item.HardwareID.IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[j], StringComparison.OrdinalIgnoreCase) > -1)
                                            {
                                                C_Log.Print("LAN found '" + DataCenter._BaseData.List_Store[i].DeviceID[j] + "'.");
                                                List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                                _bBreak = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (_bBreak == true)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        break;

                    case 2: //Audio
                        {
                            foreach (var item in DataCenter.PlatformInfo.AudioInfo)
                            {
                                // Unlike the LAN case, the break only leaves the ID loop, so the
                                // entry is added once for every audio device that matches.
                                for (int j = 0; j < DataCenter._BaseData.List_Store[i].DeviceID.Count; j++)
                                {
                                    if (item.HardwareID.IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[j], StringComparison.OrdinalIgnoreCase) > -1)
                                    {
                                        C_Log.Print("Audio found '" + DataCenter._BaseData.List_Store[i].DeviceID[j] + "'.");
                                        List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                        break;
                                    }                                   
                                }
                            }
                        }
                        break;

                    case 3: //Obnenex
                        {
                            // Only type-2 entries kept earlier in this same pass count, so a
                            // type-3 entry placed before its type-2 entry in List_Store is never
                            // kept.
                            if (List_StoreData.FindIndex( x => x.iType == 2) > -1)
                            {
                                foreach (var item in DataCenter.PlatformInfo.AudioInfo)
                                {
                                    for (int j = 0; j < DataCenter._BaseData.List_Store[i].DeviceID.Count; j++)
                                    {
                                        if (item.HardwareID.IndexOf(DataCenter._BaseData.List_Store[i].DeviceID[j], StringComparison.OrdinalIgnoreCase) > -1)
                                        {
                                            C_Log.Print("Obnenex found '" + DataCenter._BaseData.List_Store[i].DeviceID[j] + "'.");
                                            List_StoreData.Add(DataCenter._BaseData.List_Store[i]);
                                            break;
                                        }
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

/*
 * Detects graphics adapters through WMI, picks a vendor library and exposes a few sensor readings
 * from it. Process_Main builds List_VGAData from Win32_VideoController rows whose PNP device ID
 * yields vendor, device and subsystem codes. It then calls Init_VGA and stores the result in
 * DataCenter.SupportVGA. Init_VGA tries NVIDIA first and tries AMD only when NVIDIA is not active.
 * The vendor wrappers write the two status flags held here. Monitor refreshes the active wrappers
 * under a lock, the getters read slot 0 of their sensor arrays, and Destroy unloads active
 * wrappers and clears their flags.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;

namespace API_Case
{
    internal class C_VGA_Engine
    {
        /// <summary>
        /// Null until Init_VGA finds an AMD entry; Init_VGA may replace it with a new instance.
        /// </summary>
        public C_ADLX_FN ADLX_FN;

        public C_NDA_FN NDA_FN;

        public List<string> List_Graphics = new List<string>();
        public List<int> List_Support_Index = new List<int>();

        /// <summary>
        /// Only rows that yielded every field are added. Process_Main appends to this list on each
        /// call and never clears it.
        /// </summary>
        internal List<VGAData> List_VGAData = new List<VGAData>();

        /// <summary>
        /// The wrappers write these two flags directly during their init, and every getter checks
        /// them before touching a wrapper.
        /// </summary>
        public bool Init_VGA_AMD_Status = false;

        public bool Init_VGA_NVIDIA_Status = false;

        /// <summary>
        /// Only Monitor takes this lock.
        /// </summary>
        private object locker = new object();
        internal bool bZeroFrozr_Switch = false;

        internal void Process_Main()
        {
            List<Struct_WMIData> WMIData_List = EX_WMI.QueryCIMV2("Select Name, AdapterRAM, PNPDeviceID FROM Win32_VideoController");

            if (WMIData_List.Count > 0)
            {
                object ObjectData;
                int index = -1;

                for (int i = 0; i < WMIData_List.Count; i++)
                {
                    VGAData Data = new VGAData();

                    if (WMIData_List[i].DictData.TryGetValue("PNPDeviceID", out ObjectData))
                    {
                        // Upper-casing makes the later Equals checks on "10DE" and "1002" match
                        // whatever case WMI returns.
                        Data.PNPDeviceID = Convert.ToString(ObjectData).ToUpperInvariant();

                        DataCenter.Print("VGA Device ID: " + Data.PNPDeviceID);

                        if (!String.IsNullOrWhiteSpace(Data.PNPDeviceID))
                        {
                            index = Data.PNPDeviceID.IndexOf("VEN_", StringComparison.OrdinalIgnoreCase);

                            if (index > -1)
                            {
                                // Takes the four characters after "VEN_". For
                                // "PCI\VEN_ABCD&DEV_1234&SUBSYS_5678EF90&REV_00", VID is "ABCD"
                                // and DID is "1234".
                                Data.VID = Data.PNPDeviceID.Substring(index + 4, 4);

                                index = Data.PNPDeviceID.IndexOf("DEV_", StringComparison.OrdinalIgnoreCase);
                                if (index > -1)
                                {
                                    Data.DID = Data.PNPDeviceID.Substring(index + 4, 4);

                                    index = Data.PNPDeviceID.IndexOf("SUBSYS_", StringComparison.OrdinalIgnoreCase);
                                    if (index > -1)
                                    {
                                        // The eight characters after "SUBSYS_" are split in two.
                                        // In the example above, SSID gets "5678" and SVID gets
                                        // "EF90".
                                        Data.SSID = Data.PNPDeviceID.Substring(index + 7, 8).Substring(0, 4);
                                        Data.SVID = Data.PNPDeviceID.Substring(index + 7, 8).Substring(4, 4);

                                        if (WMIData_List[i].DictData.TryGetValue("Name", out ObjectData))
                                        {
                                            Data.Name = Convert.ToString(ObjectData);

                                            if (WMIData_List[i].DictData.TryGetValue("AdapterRAM", out ObjectData))
                                            {
                                                Data.AdapterRAM = Convert.ToInt64(ObjectData);

                                                // A row missing any of the ID markers, Name or
                                                // AdapterRAM is dropped without a log line.
                                                List_VGAData.Add(Data);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
            }

            // With no usable adapter, Init_VGA is not called and DataCenter.SupportVGA is left
            // unchanged.
            if (List_VGAData.Count > 0)
            {
                DataCenter.SupportVGA = Init_VGA();
            }

        }


        public bool Init_VGA()
        {
            for(int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("10DE"))
                {
                    // A fresh wrapper is made when none exists or the existing one is not active.
                    // The loop stops after the first such attempt, so a second NVIDIA entry gets
                    // no attempt of its own.
                    if (NDA_FN == null || NDA_FN != null && !Init_VGA_NVIDIA_Status)
                    {
                        NDA_FN = new C_NDA_FN(this);

                        Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();

                        DataCenter.Print("VGA NV Status: " + Init_VGA_NVIDIA_Status.ToString());

                        break;
                    }    
                }
            }

            // An active NVIDIA path returns at once, and AMD is not tried.
            if (Init_VGA_NVIDIA_Status) return true;



            for (int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("1002"))
                {
                    if (ADLX_FN == null || ADLX_FN != null && !Init_VGA_AMD_Status)
                    {
                        ADLX_FN = new C_ADLX_FN(this);

                        Init_VGA_AMD_Status = ADLX_FN.Init_ADLX_Fn();

                        DataCenter.Print("VGA AMD Status: " + Init_VGA_AMD_Status.ToString());

                        break;
                    }
                }
            }

            // False when no AMD entry was found or its init failed.
            return Init_VGA_AMD_Status;
        }

        public void Monitor()
        {
            lock (locker)
            {
                // Each vendor is refreshed only when its wrapper exists and its flag is set.
                if (ADLX_FN != null && Init_VGA_AMD_Status)
                {
                    ADLX_FN.Monitor();
                }

                if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                {
                    NDA_FN.Monitor();
                }
            }
        }


        public int Get_GPU_Usage(int AdapterIndex)
        {
            // AMD is checked first. Each Array_Sensors has one element, so 0 is the only index
            // that reads a value.
            if (ADLX_FN != null && Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Usage;


            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Usage;

            // 0 is returned when no vendor is active, which looks the same as a real zero reading.
            return 0;
        }

        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            if (ADLX_FN != null && Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].Memory_Clock;


            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].VRAM_Clock_Current;

            return 0;
        }

        public int GetCurrentVRAMTemperature(int AdapterIndex)
        {
            // Reads each vendor's GPU temperature field.
            if (ADLX_FN != null && Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Temperature;


            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Temperature_Current;

            return 0;
        }

        public void Destroy()
        {

            // A wrapper whose flag is false is left in place, and its unload is not called.
            if (ADLX_FN != null && Init_VGA_AMD_Status)
            {
                ADLX_FN.Destroy_ADL_Fn();
                ADLX_FN = null;
                Init_VGA_AMD_Status = false;
            }

            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                NDA_FN.Destroy_NDA_Fn();
                NDA_FN = null;
                Init_VGA_NVIDIA_Status = false;
            }
        }
    }
}

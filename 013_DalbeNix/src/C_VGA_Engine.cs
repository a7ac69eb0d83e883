/*
 * Finds display adapters through a WMI query of Win32_VideoController and parses each PNP device
 * ID into vendor, device and subsystem parts. Complete entries are stored in List_VGAData.
 * Process_Main must run first: it hands the list to Init_VGA, which starts one vendor back-end per
 * call. It tries vendor ID 10DE (the NVIDIA flag) before 1002 (the AMD flag) and writes the result
 * to DataCenter.SupportVGA. After that, Monitor refreshes started back-ends under a lock, the
 * getters read sensor values for an adapter index from whichever flag is set, and Destroy tears
 * started back-ends down and clears their flags.
 */
using System;
using System.Collections.Generic;

namespace DalbeNix
{
    /// <summary>
    /// One adapter as parsed from WMI. Process_Main only stores an instance when its ID, name and
    /// AdapterRAM were all found, so VID, DID, SSID and SVID are set on every stored entry.
    /// </summary>
    public class VGAData
    {
        public string Name { get; set; }
        public string PNPDeviceID { get; set; }
        public string VID { get; set; }
        public string DID { get; set; }
        public string SSID { get; set; }
        public string SVID { get; set; }
        public long AdapterRAM { get; set; }
    }

    class C_VGA_Engine
    {
        public List<string> List_Graphics = new List<String>();
        public List<int> List_Support_Index = new List<int>();
        /// <summary>
        /// Filled by Process_Main and read by Init_VGA; each call appends entries, and nothing in
        /// this class removes them.
        /// </summary>
        internal List<VGAData> List_VGAData = new List<VGAData>();

        /// <summary>
        /// Created lazily by Init_VGA with a reference back to this engine; stays null until an
        /// adapter with vendor ID 1002 is seen.
        /// </summary>
        public C_ADLX_FN ADLX_FN;
        /// <summary>
        /// Created lazily by Init_VGA with a reference back to this engine; stays null until an
        /// adapter with vendor ID 10DE is seen.
        /// </summary>
        public C_NDA_FN NDA_FN;

        internal bool bZeroFrozr_Switch = false;
        /// <summary>
        /// Set from the back-end init result; Monitor, the getters and Destroy act on a back-end
        /// only while its flag is true.
        /// </summary>
        public bool Init_VGA_AMD_Status = false;
        public bool Init_VGA_NVIDIA_Status = false;

        /// <summary>
        /// A WMI row is kept only if it has a PNPDeviceID containing VEN_, DEV_ and SUBSYS_, plus a
        /// Name and an AdapterRAM value; a row missing any of these is dropped without a log entry.
        /// </summary>
        internal void Process_Main()
        {
            List<CS_CommonAPI.Struct_WMIData> list = CS_CommonAPI.EX_WMI.QueryCIMV2("Select Name, AdapterRAM, PNPDeviceID FROM Win32_VideoController");
            if (list.Count > 0)
            {
                object obj;
                int num = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    VGAData tmpdata = new VGAData();
                    if (list[i].DictData.TryGetValue("PNPDeviceID", out obj))
                    {
                        // Upper-cased so the later comparisons against "10DE" and "1002" also
                        // match IDs reported in lower case.
                        tmpdata.PNPDeviceID = Convert.ToString(obj).ToUpperInvariant();
                        Log.LibLogWriter("VGA Device ID: " + tmpdata.PNPDeviceID, false);
                        if (!string.IsNullOrWhiteSpace(tmpdata.PNPDeviceID))
                        {
                            num = tmpdata.PNPDeviceID.IndexOf("VEN_", StringComparison.OrdinalIgnoreCase);
                            if (num > -1)
                            {
                                // The four characters after each marker are taken. Example:
                                // "PCI\VEN_10DE&DEV_2484&SUBSYS_146710DE&REV_A1" gives VID "10DE"
                                // and DID "2484".
                                tmpdata.VID = tmpdata.PNPDeviceID.Substring(num + 4, 4);
                                num = tmpdata.PNPDeviceID.IndexOf("DEV_", StringComparison.OrdinalIgnoreCase);
                                if (num > -1)
                                {
                                    tmpdata.DID = tmpdata.PNPDeviceID.Substring(num + 4, 4);
                                    num = tmpdata.PNPDeviceID.IndexOf("SUBSYS_", StringComparison.OrdinalIgnoreCase);
                                    if (num > -1)
                                    {
                                        // The eight characters after SUBSYS_ are split in half:
                                        // for "SUBSYS_146710DE" the first four, "1467", go to SSID
                                        // and the last four, "10DE", go to SVID.
                                        tmpdata.SSID = tmpdata.PNPDeviceID.Substring(num + 7, 8).Substring(0, 4);
                                        tmpdata.SVID = tmpdata.PNPDeviceID.Substring(num + 7, 8).Substring(4, 4);
                                        if (list[i].DictData.TryGetValue("Name", out obj))
                                        {
                                            tmpdata.Name = Convert.ToString(obj);
                                            if (list[i].DictData.TryGetValue("AdapterRAM", out obj))
                                            {
                                                tmpdata.AdapterRAM = Convert.ToInt64(obj);
                                                List_VGAData.Add(tmpdata);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // With no complete entry, Init_VGA is not called and DataCenter.SupportVGA keeps
            // whatever value it already had.
            if (List_VGAData.Count > 0)
            {
                DataCenter.SupportVGA = Init_VGA();
            }
        }

        /// <summary>
        /// Returns true if a back-end is started. The NVIDIA pass runs first and returns on success
        /// before the AMD pass, so on a system with both vendors only the NVIDIA back-end is
        /// started by that call.
        /// </summary>
        public bool Init_VGA()
        {
            for (int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("10DE"))
                {
                    if (NDA_FN == null)
                    {
                        NDA_FN = new C_NDA_FN(this);
                    }
                    // Init is tried on the first matching adapter, and the loop breaks whether it
                    // succeeds or not; if the flag is already true, the loop runs on without
                    // effect.
                    if (NDA_FN != null && !Init_VGA_NVIDIA_Status)
                    {
                        Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                        Log.LibLogWriter("VGA NV Status: " + Init_VGA_NVIDIA_Status.ToString(), false);
                        break;
                    }
                }
            }
            if (Init_VGA_NVIDIA_Status) return Init_VGA_NVIDIA_Status;
            for (int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("1002"))
                {
                    if (ADLX_FN == null)
                    {
                        ADLX_FN = new C_ADLX_FN(this);
                    }
                    if (ADLX_FN != null && !Init_VGA_AMD_Status)
                    {
                        Init_VGA_AMD_Status = ADLX_FN.Init_ADLX_Fn();
                        Log.LibLogWriter("VGA AMD Status: " + Init_VGA_AMD_Status.ToString(), false);
                        break;
                    }
                }
            }
            // Reached only when the NVIDIA pass failed or found no adapter; returns false if no
            // 1002 adapter exists.
            return Init_VGA_AMD_Status;
        }

        private object locker = new object();
        /// <summary>
        /// Serializes refresh calls through locker, and both back-ends are refreshed when both
        /// flags are true. The getters below do not take this lock.
        /// </summary>
        public void Monitor()
        {
            lock (locker)
            {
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

        /// <summary>
        /// AdapterIndex indexes the back-end's Array_Sensors directly. The AMD back-end is read
        /// first if both flags are set, and 0 is returned when no back-end is started.
        /// </summary>
        public int Get_GPU_Usage(int AdapterIndex)
        {
            if (ADLX_FN != null && Init_VGA_AMD_Status)
            {
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            }
            return 0;
        }

        /// <summary>
        /// Uses the same selection as Get_GPU_Usage. The AMD side reads Memory_Clock and the NVIDIA
        /// side reads VRAM_Clock_Current.
        /// </summary>
        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            if (ADLX_FN != null && Init_VGA_AMD_Status)
            {
                return ADLX_FN.Array_Sensors[AdapterIndex].Memory_Clock;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                return NDA_FN.Array_Sensors[AdapterIndex].VRAM_Clock_Current;
            }
            return 0;
        }

        /// <summary>
        /// Returns the GPU temperature field of the chosen back-end: GPU_Temperature for AMD and
        /// GPU_Temperature_Current for NVIDIA.
        /// </summary>
        public int GetCurrentVRAMTemperature(int AdapterIndex)
        {
            if (ADLX_FN != null && Init_VGA_AMD_Status)
            {
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Temperature;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Temperature_Current;
            }
            return 0;
        }

        /// <summary>
        /// Only back-ends whose flag is true are destroyed. Nulling the field and clearing the flag
        /// lets a later Init_VGA create and start a fresh instance.
        /// </summary>
        public void Destroy()
        {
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

/*
 * Finds video adapters through a WMI query on Win32_VideoController and parses vendor, device and
 * subsystem IDs out of each PNP device ID. Only complete records are kept in List_VGAData.
 * Init_VGA then picks one vendor backend from those records: the 10DE path through NDA_FN is tried
 * first, and the 1002 path through ADLX_FN only if that did not initialize. The status flags set
 * there gate every later call: Monitor refreshes the active backend, the Get methods read its
 * sensor array by adapter index, and Destroy releases it. Without Process_Main the list stays
 * empty and Init_VGA returns false.
 */
using System;
using System.Collections.Generic;

using static CS_CommonAPI.EX_WMI;


namespace API_Coreliquid
{
    /// <summary>
    /// One adapter's record; Process_Main adds it to List_VGAData only when every ID, the name and
    /// AdapterRAM were all found.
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

    internal class C_VGA_Engine
    {
        internal void Process_Main()
        {
            var arrayWMI = CS_CommonAPI.EX_WMI.QueryCIMV2("Select Name, AdapterRAM, PNPDeviceID FROM Win32_VideoController");
            if (arrayWMI.Count > 0)
            {
                object oResult;
                // Reused in turn for the position of each ID marker inside the device ID.
                int iIndex = -1;
                for (int i = 0; i < arrayWMI.Count; i++)
                {
                    VGAData VGAData = new VGAData();

                    if (arrayWMI[i].DictData.TryGetValue("PNPDeviceID", out oResult))
                    {
                        // Upper-cased here because Init_VGA later matches VID with case-sensitive
                        // Equals against upper-case strings.
                        VGAData.PNPDeviceID = Convert.ToString(oResult).ToUpperInvariant();
                        DataCenter.Print("VGA Device ID: " + VGAData.PNPDeviceID);
                        if (string.IsNullOrWhiteSpace(VGAData.PNPDeviceID)) continue;

                        iIndex = VGAData.PNPDeviceID.IndexOf("VEN_", StringComparison.OrdinalIgnoreCase);
                        if (iIndex > -1)
                        {
                            // Takes the four characters after the marker: for
                            // PCI\VEN_10DE&DEV_2484&SUBSYS_146B1462, VID becomes 10DE and the DEV_
                            // step below gives DID 2484.
                            VGAData.VID = VGAData.PNPDeviceID.Substring(iIndex + 4, 4);
                        }
                        else continue;

                        iIndex = VGAData.PNPDeviceID.IndexOf("DEV_", StringComparison.OrdinalIgnoreCase);
                        if (iIndex > -1)
                        {
                            VGAData.DID = VGAData.PNPDeviceID.Substring(iIndex + 4, 4);
                        }
                        else continue;

                        iIndex = VGAData.PNPDeviceID.IndexOf("SUBSYS_", StringComparison.OrdinalIgnoreCase);
                        if (iIndex > -1)
                        {
                            // The eight characters after SUBSYS_ are split in half: with
                            // SUBSYS_146B1462, SSID is 146B and SVID is 1462.
                            VGAData.SSID = VGAData.PNPDeviceID.Substring(iIndex + 7, 8).Substring(0, 4);
                            VGAData.SVID = VGAData.PNPDeviceID.Substring(iIndex + 7, 8).Substring(4, 4);
                        }
                        else continue;
                    }
                    else continue;

                    // An adapter missing its name or AdapterRAM is skipped, just like one whose ID
                    // lacks a marker.
                    if (arrayWMI[i].DictData.TryGetValue("Name", out oResult))
                    {
                        VGAData.Name = Convert.ToString(oResult);
                    }
                    else continue;

                    if (arrayWMI[i].DictData.TryGetValue("AdapterRAM", out oResult))
                    {
                        VGAData.AdapterRAM = Convert.ToInt64(oResult);
                    }
                    else continue;

                    List_VGAData.Add(VGAData);
                }
            }

            // SupportVGA is left untouched when no adapter yielded a full record; otherwise it
            // holds whether a backend initialized.
            if (List_VGAData.Count > 0) DataCenter.SupportVGA = this.Init_VGA();
        }
        public System.Collections.Generic.List<string> List_Graphics = new System.Collections.Generic.List<string>(); //VGA名稱
        public System.Collections.Generic.List<int> List_Support_Index = new System.Collections.Generic.List<int>(); //支援 芯片 而且索引在 List_Graphics 的位置
        public C_ADLX_FN ADLX_FN = null;
        public C_NDA_FN NDA_FN = null;
        public bool Init_VGA_AMD_Status = false;
        public bool Init_VGA_NVIDIA_Status = false;
        internal bool bZeroFrozr_Switch = false;
        internal System.Collections.Generic.List<VGAData> List_VGAData = new System.Collections.Generic.List<VGAData>();
        /// <summary>
        /// The first adapter with a matching VID triggers a single init attempt, and then the loop
        /// stops. A backend is rebuilt only if it is missing or its last attempt failed, so calling
        /// again after a success keeps the existing instance. The method returns true as soon as
        /// the 10DE backend is up. The 1002 backend is tried only otherwise, and its status becomes
        /// the result.
        /// </summary>
        public bool Init_VGA()
        {
            for (int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("10DE"))
                {
                    if (NDA_FN == null || (NDA_FN != null && !this.Init_VGA_NVIDIA_Status))
                    {
                        NDA_FN = new C_NDA_FN(this);
                        Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                        DataCenter.Print("VGA NV Status: " + Init_VGA_NVIDIA_Status.ToString());
                        break;
                    }
                }
            }
            if (Init_VGA_NVIDIA_Status) return true;

            for (int i = 0; i < List_VGAData.Count; i++)
            {
                if (List_VGAData[i].VID.Equals("1002"))
                {
                    if (ADLX_FN == null || (ADLX_FN != null && !this.Init_VGA_AMD_Status))
                    {
                        ADLX_FN = new C_ADLX_FN(this);
                        Init_VGA_AMD_Status = ADLX_FN.Init_ADLX_Fn();
                        DataCenter.Print("VGA AMD Status: " + Init_VGA_AMD_Status.ToString());
                        break;
                    }
                }
            }
            return Init_VGA_AMD_Status;
        }
        /// <summary>
        /// Held only by Monitor, so concurrent Monitor calls never refresh the backends at the same
        /// time.
        /// </summary>
        private object locker = new object();
        public void Monitor()
        {
            lock (locker)
            {
                if (ADLX_FN != null && this.Init_VGA_AMD_Status)
                {
                    ADLX_FN.Monitor();
                }
                if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
                {
                    NDA_FN.Monitor();
                }
            }

        }
        /// <summary>
        /// Each getter checks the 1002 backend first, then the 10DE one, and returns 0 when neither
        /// initialized. AdapterIndex indexes that backend's Array_Sensors directly, so it must lie
        /// within the array.
        /// </summary>
        public int Get_GPU_Usage(int AdapterIndex)
        {
            if (ADLX_FN != null && this.Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            else if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            else return 0;
        }
        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            if (ADLX_FN != null && this.Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].Memory_Clock;
            else if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].VRAM_Clock_Current;
            else return 0;
        }
        public int GetCurrentClock(int AdapterIndex)
        {

            if (ADLX_FN != null && this.Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Clock;
            else if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Clock_Current;
            else return 0;
        }
        /// <summary>
        /// Reads the backends' GPU temperature fields, GPU_Temperature and GPU_Temperature_Current.
        /// </summary>
        public int GetCurrentVRAMTemperature(int AdapterIndex)
        {
            if (ADLX_FN != null && this.Init_VGA_AMD_Status)
                return ADLX_FN.Array_Sensors[AdapterIndex].GPU_Temperature;
            else if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
                return NDA_FN.Array_Sensors[AdapterIndex].GPU_Temperature_Current;
            else return 0;
        }
        /// <summary>
        /// Only a backend whose init succeeded is destroyed; a failed one stays referenced until
        /// Init_VGA replaces it. Clearing the flag makes the getters return 0 and lets Init_VGA
        /// build a new instance.
        /// </summary>
        public void Destroy()
        {
            if (ADLX_FN != null && this.Init_VGA_AMD_Status)
            {
                ADLX_FN.Destroy_ADL_Fn();
                ADLX_FN = null;
                this.Init_VGA_AMD_Status = false;
            }

            if (NDA_FN != null && this.Init_VGA_NVIDIA_Status)
            {
                NDA_FN.Destroy_NDA_Fn();
                NDA_FN = null;
                this.Init_VGA_NVIDIA_Status = false;
            }

        }
    }
}

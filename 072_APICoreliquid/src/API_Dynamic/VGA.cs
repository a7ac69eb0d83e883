/*
 * Finds display adapters through a WMI query of Win32_VideoController and parses vendor, device
 * and subsystem IDs out of each PNP device ID. It keeps only adapters for which every queried
 * field is present. Init_VGA starts the ADL helper for vendor ID 1002 or the NDA helper for 10DE,
 * and those helpers write this engine's two status flags directly. Monitor, the three getters and
 * Destroy all check those same flags, and when both helpers are active the getters read ADL
 * values.
 */
using System;
using System.Collections.Generic;

using CS_CommonAPI;

namespace API_Dynamic
{
    class GetPSUData
    {
        public double[] _PSU_Data { get; set; }

        public GetPSUData()
        { }
    }


    /// <summary>
    /// Plain property bag for one adapter; Process_Main sets every field before adding an instance
    /// to List_VGAData.
    /// </summary>
    public class VGAData
    {
        string _Name;
        public string Name
        {
            get { return _Name; } 
            set { _Name = value; }
        }

        string _PNPDeviceID;
        public string PNPDeviceID
        {
            get { return _PNPDeviceID; }
            set { _PNPDeviceID = value; }
        }

        string _VID;
        public string VID
        {
            get { return _VID; }
            set { _VID = value; }
        }

        string _DID;
        public string DID
        {
            get { return _DID; }
            set { _DID = value; }
        }

        string _SSID;
        public string SSID
        {
            get { return _SSID; }
            set { _SSID = value; }
        }

        string _SVID;
        public string SVID
        {
            get { return _SVID; }
            set { _SVID = value; }
        }

        long _AdapterRAM = 0;
        public long AdapterRAM
        {
            get { return _AdapterRAM; }
            set { _AdapterRAM = value; }
        }

        long _MaxRefreshRate = 0;
        public long MaxRefreshRate
        {
            get { return _MaxRefreshRate; }
            set { _MaxRefreshRate = value; }
        }

        long _MinRefreshRate = 0;
        public long MinRefreshRate
        {
            get { return _MinRefreshRate; }
            set { _MinRefreshRate = value; }
        }
    }

    class C_VGA_Engine
    {
        public C_ADL_FN ADL_FN;
        public C_NDA_FN NDA_FN;

        public List<string> List_Graphics = new List<string>();

        public List<int> List_Support_Index = new List<int>();

        /// <summary>
        /// Process_Main appends to this list and nothing here clears it, so a second Process_Main
        /// call adds the same adapters again.
        /// </summary>
        internal List<VGAData> List_VGAData = new List<VGAData>();

        /// <summary>
        /// C_ADL_FN and C_NDA_FN set these flags themselves during init, and Init_VGA then stores
        /// their return value into the same flag.
        /// </summary>
        public bool Init_VGA_AMD_Status = false;
        public bool Init_VGA_NVIDIA_Status = false;

        internal bool bZeroFrozr_Switch = false;


        internal void Process_Main()
        {
            List<Struct_WMIData> mStruct_WMIDatas = EX_WMI.QueryCIMV2("Select Name, AdapterRAM, PNPDeviceID, MaxRefreshRate, MinRefreshRate FROM Win32_VideoController");
            // An empty query result adds nothing, and Init_VGA is skipped below if the list is
            // still empty.
            if (mStruct_WMIDatas.Count > 0)
            {
                object obj;
                int idx = -1;
                for (int i = 0; i < mStruct_WMIDatas.Count; i++)
                {
                    VGAData _VGAData = new VGAData();
                    if (mStruct_WMIDatas[i].DictData.TryGetValue("PNPDeviceID", out obj))
                    {
                        // Upper-cased so the exact Equals checks against 1002 and 10DE in Init_VGA
                        // match whatever case WMI returned.
                        _VGAData.PNPDeviceID = Convert.ToString(obj).ToUpperInvariant();

                        DataCenter.Print("VGA Device ID: " + _VGAData.PNPDeviceID);


                        if (string.IsNullOrWhiteSpace(_VGAData.PNPDeviceID) == false)
                        {
                            //VEN_1002&DEV_740F&SUBSYS_05671AF3
                            idx = _VGAData.PNPDeviceID.IndexOf("VEN_", StringComparison.OrdinalIgnoreCase);
                            if (idx > -1)
                            {
                                // Each prefix is followed by a fixed-width field; if too few
                                // characters follow a prefix, Substring throws
                                // ArgumentOutOfRangeException, and nothing in this method catches
                                // it.
                                _VGAData.VID = _VGAData.PNPDeviceID.Substring(idx + 4, 4);
                                idx = _VGAData.PNPDeviceID.IndexOf("DEV_", StringComparison.OrdinalIgnoreCase);
                                if (idx > -1)
                                {
                                    _VGAData.DID = _VGAData.PNPDeviceID.Substring(idx + 4, 4);
                                    idx = _VGAData.PNPDeviceID.IndexOf("SUBSYS_", StringComparison.OrdinalIgnoreCase);
                                    if (idx > -1)
                                    {
                                        // The eight characters after SUBSYS_ are split in half, so
                                        // SUBSYS_05671AF3 gives SSID 0567 and SVID 1AF3.
                                        _VGAData.SSID = _VGAData.PNPDeviceID.Substring(idx + 7, 8).Substring(0, 4);
                                        _VGAData.SVID = _VGAData.PNPDeviceID.Substring(idx + 7, 8).Substring(4, 4);

                                        // Each later key must also be present, or the adapter is
                                        // dropped without a log line; Convert.ToInt64 turns a null
                                        // value into 0.
                                        if (mStruct_WMIDatas[i].DictData.TryGetValue("Name", out obj))
                                        {
                                            _VGAData.Name = Convert.ToString(obj);

                                            if (mStruct_WMIDatas[i].DictData.TryGetValue("AdapterRAM", out obj))
                                            {
                                                _VGAData.AdapterRAM = Convert.ToInt64(obj);

                                                if (mStruct_WMIDatas[i].DictData.TryGetValue("MaxRefreshRate", out obj))
                                                {
                                                    _VGAData.MaxRefreshRate = Convert.ToInt64(obj);

                                                    if (mStruct_WMIDatas[i].DictData.TryGetValue("MinRefreshRate", out obj))
                                                    {
                                                        _VGAData.MinRefreshRate = Convert.ToInt64(obj);

                                                        List_VGAData.Add(_VGAData);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
            }

            if (List_VGAData.Count > 0)
            {
                // When no adapter qualified, DataCenter.SupportVGA keeps whatever value it had
                // before.
                DataCenter.SupportVGA = this.Init_VGA();
            }

        }

        public bool Init_VGA()
        {
            for (int i = 0; i < List_VGAData.Count; i++)
            {
                // Vendors are matched on the exact upper-case VID; adapters of any other vendor
                // are ignored.
                if (List_VGAData[i].VID.Equals("1002"))
                {
                    // A helper is built only when none exists or its flag is false, so once one
                    // adapter of a vendor succeeds, the rest of that vendor are skipped; adapters
                    // whose refresh rates are 0 are never used. A rebuild discards the old helper
                    // and its Array_Sensors.
                    if ((ADL_FN == null || (ADL_FN != null && Init_VGA_AMD_Status == false)) && List_VGAData[i].MaxRefreshRate > 0 && List_VGAData[i].MinRefreshRate > 0)
                    {
                        ADL_FN = new C_ADL_FN(this);
                        Init_VGA_AMD_Status = ADL_FN.Init_ADL_Fn();
                        DataCenter.Print("VGA AMD Status: " + Init_VGA_AMD_Status.ToString());
                    }
                }
                else if (List_VGAData[i].VID.Equals("10DE"))
                {
                    // Same rule as the ADL branch, applied to the NDA helper.
                    if ((NDA_FN == null || (NDA_FN != null && Init_VGA_NVIDIA_Status == false)))
                    {
                        if (List_VGAData[i].MaxRefreshRate > 0 && List_VGAData[i].MinRefreshRate > 0)
                        {
                            NDA_FN = new C_NDA_FN(this);
                            Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                            DataCenter.Print("VGA NV Status: " + Init_VGA_NVIDIA_Status.ToString());
                        }
                    }
                }
            }

            return (Init_VGA_AMD_Status || Init_VGA_NVIDIA_Status);
        }

        private object locker = new object();

        public void Monitor()
        {
            // Serializes sensor refreshes; the getters below read Array_Sensors without this lock.
            lock (locker)
            {
                if (ADL_FN != null && Init_VGA_AMD_Status)
                {
                    ADL_FN.Monitor();
                }

                if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                {
                    NDA_FN.Monitor();
                }
            }
        }

        public int Get_GPU_Usage(int AdapterIndex)
        {
            int result = 0; // unit : %
            // The ADL helper is checked first, so with both active its value wins; with neither
            // active, 0 is returned. AdapterIndex must be 0, the only slot the helpers fill.
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                result = ADL_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                result = NDA_FN.Array_Sensors[AdapterIndex].GPU_Usage;
            }

            return result;
        }

        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            int result = 0; // unit : MHz
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                result = ADL_FN.Array_Sensors[AdapterIndex].Memory_Clock_Current;
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                result = NDA_FN.Array_Sensors[AdapterIndex].VRAM_Clock_Current;
            }


            return result;
        }

        /// <summary>
        /// Returns each helper's GPU_Temperature_Current field, with the same precedence and zero
        /// default as Get_GPU_Usage.
        /// </summary>
        public int GetCurrentVRAMTemperature(int AdapterIndex)
        {
            int result = 0;
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                result = ADL_FN.Array_Sensors[AdapterIndex].GPU_Temperature_Current;
            }
            else if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                result = NDA_FN.Array_Sensors[AdapterIndex].GPU_Temperature_Current;
            }

            return result;
        }

        public void Destroy()
        {
            // Only helpers whose flag is true are unloaded and dropped; a helper that exists with
            // a false flag is left in place and its library is not unloaded here.
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                ADL_FN.Destroy_ADL_Fn();
                ADL_FN = null;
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

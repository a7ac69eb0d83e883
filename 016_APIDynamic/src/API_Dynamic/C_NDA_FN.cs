/*
 * Finds NVIDIA adapters through the DLL_NDA native wrapper and matches each one against the
 * engine's configured adapter settings. For the matched cards it then drives clocks, power caps
 * and fans, and caches their information and sensor readings. Init_NDA_Fn must run first: it fills
 * List_Support_Index and the fan, clock, voltage and memory-clock lists together, then replaces
 * the engine's settings list with the matched entries, so position n in each list describes the
 * same card. Monitor is meant to be called repeatedly: it refreshes the cached arrays that the
 * Get_ methods read, and it applies fan curves, full-speed or default fan modes through shared
 * change flags. The Set_..._Mode methods write per-mode clocks and power caps, and Destroy_NDA_Fn
 * restores clocks and fans before unloading the native library.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;


using CS_CommonAPI;

using API_Dynamic;

namespace API_Dynamic
{
    /// <summary>
    /// Instances come only from the internal constructor and are tied to one C_VGA_Engine, whose
    /// status flags, settings list and mode switches this class both reads and updates.
    /// </summary>
    public class C_NDA_FN
    {
        /// <summary>
        /// Shared engine: Init_VGA_NVIDIA_Status, List_VGA_AdapterSettings, VR_VGA_Support,
        /// Color_VGA_Mode and Fan_VeryCool_Status are read or written through it.
        /// </summary>
        private C_VGA_Engine Fun_VGA = null;

        /// <summary>
        /// Cached snapshots, one slot per supported adapter in List_Support_Index order. Both stay
        /// null until the first Monitor call that finds supported adapters, and the Get_ methods
        /// index them directly, so Monitor must have run before those getters are used.
        /// </summary>
        public NDA_Information[] Array_GraphicsInfo = null;
        public NDA_Sensors[] Array_SensorsInfo = null;

        //存放支援此功能之 VGA index
        public List<int> List_Support_Index = new List<int>();

        //存放Fan Settings
        public List<List<int[]>> DList_FanSetting = new List<List<int[]>>();

        //存放Clock值
        public List<ClockSetting> List_ClockSetting = new List<ClockSetting>();

        //存放Voltage值
        public List<VoltageSetting> List_VoltageSetting = new List<VoltageSetting>();
        //存放Memory Clock值
        public List<MemoryClockSetting> List_MemoryClockSetting = new List<MemoryClockSetting>();

        //存放搜尋到官方要寫入的RegPath
        private List<string> List_SupportRegPath = new List<string>();

        /// <summary>
        /// Adapter count reported by NDA_GetGPUCounts; native indices 0 to GpuCounts - 1 are probed
        /// during matching, and the value is overwritten on every Init_NDA_Fn call.
        /// </summary>
        private Int64 GpuCounts = 0;
        /// <summary>
        /// Position in List_Support_Index, not a native GPU index, of the adapter reporting itself
        /// as primary display; Monitor resets it to 0 on each pass.
        /// </summary>
        public int MainAdapterIndex = 0;

        /// <summary>
        /// Set when any matched setting has bControlFan false; nothing in this class resets it.
        /// </summary>
        private bool bNotFanDuty = false;
        public bool bDebugMode = false;
    
        //判斷極凍風扇切換與否
        private bool bSNOW_Change = false;
        //判斷零風扇切換與否
        private bool bZeroFrozr_Change = true;
        //判斷智慧風扇改變與否
        private bool bSmartFAN_Change = true;

        /// <summary>
        /// Only stores the engine; no native call is made until Init_NDA_Fn runs.
        /// </summary>
        internal C_NDA_FN( C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }


        // Initialize graphics and collect supported adapters
        // 有支援顯卡時回傳true，沒有為false
        public bool Init_NDA_Fn()
        {
            // The native layer is initialized only while the engine status is false, and a failed
            // NDA_Initialize returns false before any counting. The method returns the engine
            // status, which is true whenever at least one GPU is counted, even if no configured
            // setting matches any card.
            bool bState = false;
            int AdapterCount = 0;

            if (Fun_VGA.Init_VGA_NVIDIA_Status == false)
            //  初始化VGA介面
            {
                bState = DLL_NDA.NDA_Initialize();
                if (bState)
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                else
                    return false;
            }

            // A zero count clears the engine status and skips all matching, so the support and
            // settings lists are left as they were.
            DLL_NDA.NDA_GetGPUCounts(out GpuCounts);

            NDA_Information _NDA_Information = new NDA_Information();


            if (GpuCounts > 0)
                Fun_VGA.Init_VGA_NVIDIA_Status = true;
            else
                Fun_VGA.Init_VGA_NVIDIA_Status = false;


            //當有顯卡數量時
            if (GpuCounts > 0)
            {
                //所有相容顯卡列表
                string SearchKey = "";
                string by, dV, dV2, rV;
                string PNPString_ID = "";

                string BIOSNumber = "";

                List<int> iControlColorLED = new List<int>();
                List<VGA_AdapterSettings> List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();
                List_VGA_AdapterSettings.Clear();

                List<VGA_FanSetting[]> temp_Array_VGA_FanSetting = null;

                int[] DFanGradientSetting = null;
                List<int[]> temp_DList_FanSetting = new List<int[]>();
                List<int> key_temp = new List<int>();
                float gradient = 0;
                int j = 0;
                float up = 0;
                // Marks where this call's entries begin, so the duplicate check below looks only
                // at indices added by this call; entries from earlier calls stay in place ahead of
                // it.
                int SupportStart = List_Support_Index.Count;

                // The configured settings form the outer loop, so one GPU index can match several
                // settings. Only the first matching setting is kept for each GPU index, and the
                // index list is also de-duplicated later, keeping the first occurrence and its order.
                for (int j2 = 0; j2 < Fun_VGA.List_VGA_AdapterSettings.Count; j2++)
                {
                    for (int i = 0; i < GpuCounts; i++)
                    {
                        // Only cards whose information was read successfully are compared.
                        if (DLL_NDA.NDA_GetInformation(i, out _NDA_Information))
                        {

                            by = _NDA_Information.Card_pDeviceId.Substring(4, 4).ToUpper();
                            // The key takes the last four characters of Card_pDeviceId as VEN and
                            // the first four as DEV: for ABCD1234 with subsystem S and revision R
                            // it is PCI\VEN_1234&DEV_ABCD&SUBSYS_S&REV_R. Equals below is
                            // case-sensitive and only the card side is upper-cased, so the
                            // configured PNPString must be upper-case too.
                            dV = _NDA_Information.Card_pDeviceId.Substring(0, 4).ToUpper();
                            dV2 = _NDA_Information.Card_pSubSystemId.ToUpper();
                            rV = _NDA_Information.Card_pRevisionId.ToUpper();
                            SearchKey = string.Format("PCI\\VEN_{0}&DEV_{1}&SUBSYS_{2}&REV_{3}", by, dV, dV2, rV);

                            PNPString_ID = Fun_VGA.List_VGA_AdapterSettings[j2].PNPString;
                            // Drops the last backslash and everything after it, so only the
                            // VEN/DEV/SUBSYS/REV part is compared; a PNPString with no backslash
                            // makes LastIndexOf return -1 and Substring throw.
                            PNPString_ID = PNPString_ID.Substring(0, PNPString_ID.LastIndexOf('\\'));

                            string BIOSNumberInput = "";
                            if (_NDA_Information.Card_BIOS_PartNumber != null)
                            {
                                BIOSNumber = _NDA_Information.Card_BIOS_PartNumber.ToUpper();
                                // The configured BIOS number is written with dots and the card's
                                // part number without, so the dots are stripped: 95.04.23.00.12
                                // becomes 9504230012.
                                BIOSNumberInput = Fun_VGA.List_VGA_AdapterSettings[j2].BIOSNumber.Replace(".", "");
                            }

                            // A card matches a setting when the PNP string has the required vendor
                            // prefix and equals the key, the index was not already matched in this
                            // call, and either the setting names no BIOS number or the two numbers
                            // agree. This lets several settings share one PNP string and be told
                            // apart by BIOS.
                            if ((PNPString_ID.IndexOf("PCI\\VEN_10DE") == 0) &&    //只處理NVIDIA部份  
                                   (PNPString_ID.Equals(SearchKey)) &&     //PNPString要過濾兩次
                                   (List_Support_Index.IndexOf(i, SupportStart) < 0) &&
                                //解決同PID但不同BIOS問題
                                   (string.IsNullOrEmpty(Fun_VGA.List_VGA_AdapterSettings[j2].BIOSNumber) || (BIOSNumberInput.Equals(BIOSNumber))))
                            {

                                // From here on the same matched card is appended to
                                // List_Support_Index, the local settings list, DList_FanSetting,
                                // List_ClockSetting, List_VoltageSetting and
                                // List_MemoryClockSetting, which keeps them aligned by position.
                                List_Support_Index.Add(i);

                                List_VGA_AdapterSettings.Add(Fun_VGA.List_VGA_AdapterSettings[j2]);

                                //GTX 970/980/1060/1070/1080型號支援VR設定
                                if (((Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("GTX") >= 0) &&
                                   (Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("980") >= 0)) ||
                                ((Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("GTX") >= 0) &&
                                   (Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("970") >= 0)) ||
                                ((Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("GTX") >= 0) &&
                                   (Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("1080") >= 0)) ||
                                ((Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("GTX") >= 0) &&
                                   (Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("1070") >= 0)) ||
                                ((Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("GTX") >= 0) &&
                                   (Fun_VGA.List_VGA_AdapterSettings[j2].AdapterName.IndexOf("1060") >= 0)))
                                    Fun_VGA.VR_VGA_Support = true;

                                // One entry per match, read after the loops to decide
                                // Color_VGA_Mode.
                                iControlColorLED.Add(Fun_VGA.List_VGA_AdapterSettings[j2].iControlColorLED);

                                //判斷只控制LED而不控制Fan Duty
                                if (!Fun_VGA.List_VGA_AdapterSettings[j2].bControlFan)
                                    bNotFanDuty = true;


                                //逐一取出風扇設定轉為詳細設定FAN轉速
                                temp_Array_VGA_FanSetting = Fun_VGA.List_VGA_AdapterSettings[j2].List_Array_VGA_FanSetting;
                                // Each VGA_FanSetting[] is one fan's curve. Empty arrays are
                                // skipped, so a table's position in temp_DList_FanSetting can be
                                // lower than its position in the settings, and Monitor uses that
                                // position as the fan number.
                                temp_DList_FanSetting = new List<int[]>();
                                //將風扇設定取出放置Global
                                for (int k = 0; k < temp_Array_VGA_FanSetting.Count; k++)
                                {
                                    if (temp_Array_VGA_FanSetting[k].Length != 0)
                                    {
                                        // The table has 100 entries indexed by temperature minus
                                        // one, so point temperatures must lie between 1 and 100;
                                        // entries that are never written stay 0.
                                        DFanGradientSetting = new int[100];
                                        if (temp_Array_VGA_FanSetting[k].Length == 1)
                                        {
                                            // With a single point, every temperature from that
                                            // point up to 100 gets its percent and lower
                                            // temperatures stay 0: a point at 50°C with 40% sets
                                            // indices 49 to 99 to 40.
                                            for (int key = temp_Array_VGA_FanSetting[k][0].Temperature - 1; key < 100; key++)
                                            {
                                                DFanGradientSetting[key] = temp_Array_VGA_FanSetting[k][0].RPM_Percent;
                                            }
                                        }
                                        else
                                        {
                                            //轉速細部設定表
                                            key_temp.Clear();

                                            // Points are written at their own index first and
                                            // remembered in key_temp; the fill loops below run
                                            // only from one remembered index up to the next, so
                                            // points are expected in ascending temperature order.
                                            for (int e = 0; e < temp_Array_VGA_FanSetting[k].Length; e++)
                                            {
                                                //轉速設定表以溫度為index
                                                DFanGradientSetting[temp_Array_VGA_FanSetting[k][e].Temperature - 1] = temp_Array_VGA_FanSetting[k][e].RPM_Percent;
                                                key_temp.Add(temp_Array_VGA_FanSetting[k][e].Temperature - 1);
                                            }


                                            //1~key_temp[0]
                                            for (int key = 0; key < key_temp[0]; key++)
                                            {
                                                // Temperatures below the first point take the first
                                                // point's percent.
                                                DFanGradientSetting[key] = temp_Array_VGA_FanSetting[k][0].RPM_Percent; ;
                                            }

                                            for (int key = 0; key < key_temp.Count - 1; key++)
                                            {
                                                j = 0;
                                                //轉速漸層計算
                                                gradient = DFanGradientSetting[key_temp[key]];
                                                // Linear interpolation between neighbouring points,
                                                // truncated toward zero by the int cast. For (40°C,
                                                // 30%) and (60°C, 50%) the indices are 39 and 59 and
                                                // up is 20 / 20 = 1, so index 40 gets 31 and index
                                                // 58 gets 49.
                                                up = (float)(DFanGradientSetting[key_temp[key + 1]] - DFanGradientSetting[key_temp[key]]) / (float)(key_temp[key + 1] - key_temp[key]);

                                                for (int key2 = key_temp[key] + 1; key2 < key_temp[key + 1]; key2++)
                                                {
                                                    j++;
                                                    DFanGradientSetting[key2] = (int)(gradient + j * up);
                                                }
                                            }
                                            //key_temp末端到100
                                            for (int key = (key_temp[key_temp.Count - 1] + 1); key < 100; key++)
                                            {
                                                // Temperatures above the last point keep the last
                                                // point's percent, so indices 60 to 99 stay at 50 in
                                                // the example above.
                                                DFanGradientSetting[key] = DFanGradientSetting[key_temp[key_temp.Count - 1]];
                                            }
                                        }

                                        // A new array is created for each curve, so tables are
                                        // never shared between fans or cards.
                                        temp_DList_FanSetting.Add(DFanGradientSetting);
                                    }

                                }

                                //存放風扇詳細設定
                                DList_FanSetting.Add(temp_DList_FanSetting);


                                //**********************
                                //取出時脈設定
                                ClockSetting temp_ClockSetting = new ClockSetting();
                                // Index records the position in the original settings list; that
                                // list is replaced after matching, so this number need not equal a
                                // position in the new list.
                                temp_ClockSetting.Index = j2;
                                temp_ClockSetting.Clock_OC = Fun_VGA.List_VGA_AdapterSettings[j2].Clock_OC;
                                temp_ClockSetting.Clock_Gaming = Fun_VGA.List_VGA_AdapterSettings[j2].Clock_Gaming;
                                temp_ClockSetting.Clock_Silent = Fun_VGA.List_VGA_AdapterSettings[j2].Clock_Silent;

                                //儲存時脈設定
                                List_ClockSetting.Add(temp_ClockSetting);


                                //取出電壓設定
                                VoltageSetting DVoltageSetting = new VoltageSetting();

                                DVoltageSetting.Voltage_OC = Fun_VGA.List_VGA_AdapterSettings[j2].Voltage_OC;
                                DVoltageSetting.Voltage_Gaming = Fun_VGA.List_VGA_AdapterSettings[j2].Voltage_Gaming;
                                DVoltageSetting.Voltage_Silent = Fun_VGA.List_VGA_AdapterSettings[j2].Voltage_Silent;

                                //儲存電壓設定
                                List_VoltageSetting.Add(DVoltageSetting);


                                //取出時脈設定
                                MemoryClockSetting temp_MemoryClockSetting = new MemoryClockSetting();
                                temp_MemoryClockSetting.Index = j2;
                                temp_MemoryClockSetting.MemoryClock_OC = Fun_VGA.List_VGA_AdapterSettings[j2].Memory_OC;
                                temp_MemoryClockSetting.MemoryClock_Gaming = Fun_VGA.List_VGA_AdapterSettings[j2].Memory_Gaming;
                                temp_MemoryClockSetting.MemoryClock_Silent = Fun_VGA.List_VGA_AdapterSettings[j2].Memory_Silent;

                                //儲存時脈設定
                                List_MemoryClockSetting.Add(temp_MemoryClockSetting);

                                AdapterCount++;
                            }//END IF PNPString==判斷

                        }
                    }
                }

                //濾掉無支援的索引
                Fun_VGA.List_VGA_AdapterSettings.Clear();
                // The engine's list is cleared in place before it is replaced, so any other holder
                // of that list object sees it empty. When nothing matched, the engine keeps the
                // cleared, empty list; otherwise position n of the new list pairs with this call's
                // nth match.
                if (List_VGA_AdapterSettings.Count > 0)
                {
                    Fun_VGA.List_VGA_AdapterSettings = List_VGA_AdapterSettings;
                }

    //替換VGA相容的Index

                if (List_Support_Index.Count > 0)
                {
                    // Removes repeated indices while keeping the first occurrence and the original
                    // order, so [0, 1, 0] becomes [0, 1].
                    List<int> new_List_Support_Index = new List<int>();

                    bool bExist;
                    //濾掉重複
                    for (int i = 0; i < List_Support_Index.Count; i++)
                    {
                        bExist = false;
                        foreach (int since in new_List_Support_Index)
                        {
                            if (since == List_Support_Index[i])
                            {
                                bExist = true;
                                break;
                            }
                        }

                        if (!bExist)
                            new_List_Support_Index.Add(List_Support_Index[i]);
                    }

                    List_Support_Index = new_List_Support_Index;
                }

                //**********
                //判斷如果有任何VGA設定LED Control Mode為 Directly->表示需要啟動Direct Control Mode
                for (int i = 0; i < iControlColorLED.Count; i++)
                {
                    //0,1 舊顯卡模式不需開啟;2,Directly;3,Special On/Off
                    if (iControlColorLED[i] > 1)
                    {
                        // One qualifying card is enough; Color_VGA_Mode is only ever set to true
                        // here, never cleared.
                        Fun_VGA.Color_VGA_Mode = true;
                        break;
                    }

                }

                // Runs only when at least one GPU was counted, and its result is not used.
                SearchRegPath();
            }
            else
                Fun_VGA.Init_VGA_NVIDIA_Status = false;
            return Fun_VGA.Init_VGA_NVIDIA_Status;
        }


        public void Destroy_NDA_Fn()
        {

            // Clocks are written back to 0 only when clock settings exist; 0 is the same value
            // Set_Balanced_Mode and Set_None_Mode write.
            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i], 0);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], 0);

                }
            }

            for (int i = 0; i < List_Support_Index.Count; i++)
            {
                // Reads the engine's settings at the same position as the support index, relying
                // on the alignment built by Init_NDA_Fn; these resets must finish before the
                // native library is unloaded.
                Set_FanSpeedToDefault(List_Support_Index[i], Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting);
            }

            // Init_VGA_NVIDIA_Status is left as it was here, and Init_NDA_Fn calls NDA_Initialize
            // only while that status is false.
            DLL_NDA.NDA_Unload();

        }

        //Set default mode
        private bool Set_FanSpeedToDefault(int iAdapterIndex, int CardType)
        {
            //0->50x //因兩卡FAN狀況不同 此處須區分開來
            //1->6xx, 7xx
            //2->8xx, 9xx, 10xx
            //3->10xx, 16xx
            switch (CardType)
            {
                // Card types 0 and 1, and any unknown value, use NDA_SetDefaultFanSpeed_2, while
                // types 2 and 3 use NDA_SetDefaultFanSpeed_3. Callers pass bNewClockSetting, the
                // same value Monitor uses to choose between whole-card and per-fan speed calls.
                case 0:
                case 1:
                    return DLL_NDA.NDA_SetDefaultFanSpeed_2(iAdapterIndex);

                case 2:
                case 3:
                    return DLL_NDA.NDA_SetDefaultFanSpeed_3(iAdapterIndex);

                default:
                    return DLL_NDA.NDA_SetDefaultFanSpeed_2(iAdapterIndex);
            }

        }

        public void Monitor()
        {

            int iAdapterIndex = 0;


            //有導入FAN DLL IO
            if ((Fun_VGA.Init_VGA_NVIDIA_Status))
            {
                //有支援VGA的Index
                if (List_Support_Index.Count > 0)
                {
                    // The arrays are sized once, on the first call, from the support count at that
                    // time; later calls reuse them without resizing.
                    if (Array_GraphicsInfo == null)
                    {
                        Array_GraphicsInfo = new NDA_Information[List_Support_Index.Count];
                        Array_SensorsInfo = new NDA_Sensors[List_Support_Index.Count];

                        for (int i2=0;i2< List_Support_Index.Count; i2++)
                        {
                            Array_GraphicsInfo[i2] = new NDA_Information();
                            Array_SensorsInfo[i2] = new NDA_Sensors();
                        }

                    }


                    MainAdapterIndex = 0;
                    for(int i2=0;i2< List_Support_Index.Count; i2++)
                    {
                        // i2 is a position in the support list and iAdapterIndex is the native
                        // index it maps to; caches and settings are indexed by i2, native calls
                        // use iAdapterIndex.
                        iAdapterIndex = List_Support_Index[i2];

                        NDA_Information temp_info = new NDA_Information();
                        if (DLL_NDA.NDA_GetInformation(iAdapterIndex, out temp_info))
                        {
                            // A failed read leaves the previous snapshot, or the initial empty
                            // struct, in this slot.
                            CS_CommonAPI.C_Marshal.StructClone(temp_info, ref Array_GraphicsInfo[i2]);

                        }

                        NDA_Sensors temp_Sensors = new NDA_Sensors();
                        if (DLL_NDA.NDA_GetSensors(iAdapterIndex, out temp_Sensors))
                        {
                            CS_CommonAPI.C_Marshal.StructClone(temp_Sensors, ref Array_SensorsInfo[i2]);
                            //當Auto Speed 開啟時才回寫Registry。
                            if (Fun_VGA.List_VGA_AdapterSettings[i2].IsSupportSyncFAN == 1)
                            {
                                // The temperature is written as a DWORD named TempC_ followed by
                                // the position i2, and only for cards whose IsSupportSyncFAN
                                // equals 1.
                                C_Registry.SetKeyValue("HWInfo\\VGA\\", "TempC_" + i2.ToString(), temp_Sensors.GPU_Temperature_Current, RegistryValueKind.DWord);
                            }
                        }

                        // When several cards report primary, the last one wins.
                        if (Array_GraphicsInfo[i2].IsPrimaryDisplay)
                            MainAdapterIndex = i2;


                    }

                    //判斷是否有保留區設定之風扇模組
                    if (DataCenter.IsExistFANModule)
                    {
                        if ((Array_GraphicsInfo != null) && (Array_GraphicsInfo.Length > 0))
                        {
                            // Captured once before the loop, so on the first pass in very-cool
                            // mode every card is forced to full speed, even though bSNOW_Change
                            // turns true at the first card. Later passes skip the forcing until
                            // bSNOW_Change is cleared.
                            bool bSNOW_Start = !bSNOW_Change;
                            for (int i = 0; i < List_Support_Index.Count; i++)
                            {
                                NDA_Sensors Sensors_temp;
                                int Temperature = 0;
                                // Sensors are read again for a current temperature; a failed read
                                // leaves Temperature at 0, which skips the curve below.
                                if (DLL_NDA.NDA_GetSensors(List_Support_Index[i], out Sensors_temp))
                                {
                                    Temperature = Sensors_temp.GPU_Temperature_Current;
                                }

                                //若處於極凍狀態
                                if (Fun_VGA.Fan_VeryCool_Status)
                                {
                                    if (bSNOW_Start)
                                    {
                                        // Setting the other two flags here means that on the first
                                        // pass after very-cool mode ends, zero-fan cards get their
                                        // default reset again.
                                        bSNOW_Change = true;
                                        bSmartFAN_Change = true;
                                        bZeroFrozr_Change = true;
                                        //新式FAN控制法
                                        if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == 2 ||
                                            Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == 3)
                                        {
                                            // iFanCooler picks which of fans 0 and 1 go to 100%: 1
                                            // is fan 0, 2 is fan 1 and 3 is both; any other value
                                            // changes nothing.
                                            switch (Fun_VGA.List_VGA_AdapterSettings[i].iFanCooler)
                                            {
                                                case 1:
                                                    DLL_NDA.NDA_SetFanSpeedPercent_2(List_Support_Index[i], 0, 100);
                                                    break;
                                                case 2:
                                                    DLL_NDA.NDA_SetFanSpeedPercent_2(List_Support_Index[i], 1, 100);
                                                    break;
                                                case 3:
                                                    DLL_NDA.NDA_SetFanSpeedPercent_2(List_Support_Index[i], 0, 100);
                                                    DLL_NDA.NDA_SetFanSpeedPercent_2(List_Support_Index[i], 1, 100);
                                                    break;
                                            }
                                        }
                                        //舊式控制FAN法
                                        else
                                        {
                                           DLL_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], 100);
                                        }
                                    }

                                }
                                else
                                {

                                    //判斷是否進入Zero Frozr Mode
                                    if (Fun_VGA.List_VGA_AdapterSettings[i].bZero_Fan && DataCenter.VGA_Engine.bZeroFrozr_Switch)
                                    {
                                        //判斷第一次進入恢復設定，才需要恢復常態控制
                                        if (bZeroFrozr_Change)
                                        {
                                            // Resets to default fan control only on a pass where
                                            // bZeroFrozr_Change is set, which is true at start and
                                            // after Set_ZeroFrozr or very-cool mode. The flag is
                                            // cleared at the end of that pass, so later passes
                                            // leave these fans alone.
                                            Set_FanSpeedToDefault(List_Support_Index[i], Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting);
                                        }
                                    }
                                    else
                                    {
                                        // Cards whose settings produced no curve tables get no fan
                                        // writes here.
                                        if (DList_FanSetting[i].Count > 0)
                                        {
                                            //溫度必須大於零
                                            if (Temperature > 0)
                                            {
                                                //新式FAN控制法
                                                if (Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == 2 ||
                                                    Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting == 3)
                                                {

                                                    for (int j = 0; j < DList_FanSetting[i].Count; j++)
                                                    {
                                                        // The table is read at Temperature - 1, so 65°C
                                                        // reads index 64, and Temperature must be 1 to 100
                                                        // to stay inside the 100-entry table. Table j drives
                                                        // fan j.
                                                        DLL_NDA.NDA_SetFanSpeedPercent_2(List_Support_Index[i], j, DList_FanSetting[i][j][Temperature - 1]);
                                                    }

                                                }
                                                //舊式FAN控制法
                                                else
                                                {

                                                    // Older cards take one speed for the whole card,
                                                    // from the first table only.
                                                    DLL_NDA.NDA_SetFanSpeedPercent(List_Support_Index[i], DList_FanSetting[i][0][Temperature - 1]);

                                                }
                                            }


                                        }

                                    }
                                }

                            }//End  for Fan


                            //若處於非極凍狀態
                            if (!Fun_VGA.Fan_VeryCool_Status)	//判斷關閉極凍縮回原設定
                            {
                                //退出極凍模式 同步設定
                                if (bSNOW_Change)
                                {
                                    //確認退出超凍模式
                                    bSNOW_Change = false;
                                    // On leaving very-cool mode, cards without curve tables go
                                    // back to default fan control; cards with tables are driven by
                                    // their curve instead.
                                    for (int i = 0; i < List_Support_Index.Count; i++)
                                    {
                                        if (DList_FanSetting[i].Count == 0)
                                        {
                                            Set_FanSpeedToDefault(List_Support_Index[i],Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting);
                                        }
                                    }

                                }

                                //換回原先設定
                                if (bZeroFrozr_Change)
                                {
                                    // The flags are cleared only outside very-cool mode, so a
                                    // change made while very-cool mode is on is kept for the first
                                    // pass after it ends.
                                    bZeroFrozr_Change = false;
                                }


                                if (bSmartFAN_Change)
                                {
                                    bSmartFAN_Change = false;
                                }

                            }

                        }//End of If GraphicsInfo !=null

                    }
                }


            }//End of If FAN Status

        }


        //判斷是否變革Zero Frozr狀況
        public void Set_ZeroFrozr()
        {
            // Records the direction of the switch for Monitor. Unless very-cool mode is on, every
            // supported card is reset to default right away, and the next Monitor pass either
            // resets zero-fan cards again or reapplies their curve.
            if (DataCenter.VGA_Engine.bZeroFrozr_Switch)
            {
                bZeroFrozr_Change = true;
            }
            else
            {
                bSmartFAN_Change = true;
            }

            //極凍狀態下不執行
            if (!Fun_VGA.Fan_VeryCool_Status)
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    Set_FanSpeedToDefault(List_Support_Index[i], Fun_VGA.List_VGA_AdapterSettings[i].bNewClockSetting);
                }
            }
        }


        public void Set_OC_Mode()
        {

            // The guard checks only List_ClockSetting; List_MemoryClockSetting and
            // List_Support_Index are expected to have the same length, since Init_NDA_Fn appends
            // to them together.
            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_OC);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_OC);
                    // For_SPB_85_Power is compared with the position i, not the native index; that
                    // card gets a power cap of 85 and the others 100.
                    if (DataCenter.For_SPB_85_Power == i)
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 85);
                    }
                    else
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                }

            }


        }

        public void Set_Gaming_Mode()
        {

            // Same sequence as Set_OC_Mode, using the Gaming clock values.
            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_Gaming);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_Gaming);
                    if (DataCenter.For_SPB_85_Power == i)
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 85);
                    }
                    else
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                }

            }
        }

        public void Set_Balanced_Mode()
        {

            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    // Writes 0 for both clocks, as Destroy_NDA_Fn does, and keeps the same
                    // power-cap rule as the other modes.
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i],0);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], 0);
                    if (DataCenter.For_SPB_85_Power == i)
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 85);
                    }
                    else
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                    }
                }

            }
        }

        public void Set_Silent_Mode()
        {

            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    // Unlike the other modes, cards other than the For_SPB_85_Power position get
                    // iPower_Limit from DataCenter.VGA_Engine's settings at the same position,
                    // instead of 100.
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i], List_ClockSetting[i].Clock_Silent);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], List_MemoryClockSetting[i].MemoryClock_Silent);
                    if (DataCenter.For_SPB_85_Power == i)
                    {
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 85);
                    }
                    else
                    {
                        //on Limit
                        DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], DataCenter.VGA_Engine.List_VGA_AdapterSettings[i].iPower_Limit);
                    }
                }

            }
        }

        public void Set_None_Mode()
        {

            if ((List_ClockSetting != null) && (List_ClockSetting.Count > 0))
            {
                for (int i = 0; i < List_Support_Index.Count; i++)
                {
                    DLL_NDA.NDA_SetGPUClock(List_Support_Index[i], 0);
                    DLL_NDA.NDA_SetMemoryClock(List_Support_Index[i], 0);
                    // No 85 exception here: every card gets a power cap of 100.
                    DLL_NDA.NDA_SetPowerCap(List_Support_Index[i], 100);
                }

            }
        }

        public bool Get_G_Sync_State()
        {
            bool result = false;

            // Returns the out value; the native call's own return value is not checked.
            DLL_NDA.NDA_Get_G_Sync(out result);

            return result;
        }

        public void Set_G_Sync_State(bool state)
        {
            DLL_NDA.NDA_Set_G_Sync(state);
        }

        public int Get_GPUClock(int iAdapterIndex)
        {
            int GPUClock = 0;

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // iAdapterIndex is not used: the clock always comes from the first supported
                // adapter and is read from the card rather than from the cache.
                DLL_NDA.NDA_GetGPUClock(List_Support_Index[0], out GPUClock);
            }

            return GPUClock;
        }

        public int Get_Performance(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Gives the current clock as a percent of the maximum from the cached snapshots.
                // For 1500 and 1800 this is 150000 / 1800 = 83.33, rounded to 83.3, and
                // Convert.ToInt16 then rounds to 83, with ties going to the even number. If either
                // clock is 0 or below, the method returns 0.
                float CurrClock = Array_SensorsInfo[iAdapterIndex].GPU_Clock_Current * 100;
                float MaxClock = Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;
                if (CurrClock > 0 && MaxClock > 0)
                    return Convert.ToInt16(Math.Round(CurrClock / MaxClock, 1));

            }

            return 0;
        }

        //取出GPU溫度
        public int Get_Temperature(int iAdapterIndex)
        {

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Values come from the last Monitor pass, not from the card; iAdapterIndex is a
                // position in List_Support_Index, and the cache arrays must already exist.
                return Array_SensorsInfo[iAdapterIndex].GPU_Temperature_Current;
            }
            return 0;

        }


        public int Get_Current_Fan(int iAdapterIndex)
        {


            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Cached fan percent from the last Monitor pass.
                return Array_SensorsInfo[iAdapterIndex].GPU_FanPercent_Current;
            }
            return 0;

        }

        public float Get_Current_Vol(int iAdapterIndex)
        {

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Cached voltage from the last Monitor pass.
                return Array_SensorsInfo[iAdapterIndex].GPU_Voltage_Current;
            }
            return 0;

        }

        public int Get_VRAM_Performance(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Cached VRAM usage from the last Monitor pass.
                return Array_SensorsInfo[iAdapterIndex].VRAM_Usage;
            }
            return 0;
        }

        private bool SearchRegPath()
        {
            bool bState = false;

            return bState;
        }

        //取出BIOS版本
        public string Get_BIOSVersion(int iAdapterIndex)
        {

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Card_BIOS_Version;
            }
            return "";
        }
        public string Get_BIOSPartNumber(int iAdapterIndex)
        {
            string BIOSParrNumber;

            //BIOS Version:95.04.23.00.12
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                if (Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber == null)
                    return "";
                // Reformats the first ten characters into dotted pairs, reversing the dot
                // stripping done during matching: 9504230012 becomes 95.04.23.00.12. A part number
                // shorter than ten characters makes Substring throw.
                BIOSParrNumber = Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber.Substring(0, 2) + ".";
                BIOSParrNumber += Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber.Substring(2, 2) + ".";
                BIOSParrNumber += Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber.Substring(4, 2) + ".";
                BIOSParrNumber += Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber.Substring(6, 2) + ".";
                BIOSParrNumber += Array_GraphicsInfo[iAdapterIndex].Card_BIOS_PartNumber.Substring(8, 2);

                return BIOSParrNumber;
            }
            return "";
        }
        //取出DeviceID and Vendor 
        public string Get_DeviceID(int iAdapterIndex)
        {

            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Puts the two halves in the same swapped order as Init_NDA_Fn's SearchKey:
                // ABCD1234 gives 1234ABCD, followed by a dash and the subsystem ID, without
                // upper-casing.
                return Array_GraphicsInfo[iAdapterIndex].Card_pDeviceId.Substring(4, 4) + Array_GraphicsInfo[iAdapterIndex].Card_pDeviceId.Substring(0, 4) + " - " + Array_GraphicsInfo[iAdapterIndex].Card_pSubSystemId;
            }
            return "";
        }
        //取出MemorySize
        public int Get_VRAMSize(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                return Array_GraphicsInfo[iAdapterIndex].Memory_TotalSize;

            }
            return 0;
        }
        //取出MemoryType
        public string Get_MemoryType(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Looks up the NV_GPU_RAM_TYPE name for the cached type ID and removes its
                // NV_GPU_RAM_TYPE_ prefix.
                return Enum.GetName(typeof(NV_GPU_RAM_TYPE), Array_GraphicsInfo[iAdapterIndex].Memory_TypeID).Replace("NV_GPU_RAM_TYPE_", "");
            }
            return "";
        }
        //取出MemoryWidth
        public string Get_MemoryWidth(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Adds the unit, so a width of 256 becomes 256 bit.
                return Array_GraphicsInfo[iAdapterIndex].Bus_Width.ToString() + " bit";

            }
            return "";
        }

        //取得預設的Graphic Clock For Reset
        public int Get_DefaultGPUClock(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // The cached base GPU clock serves as the reset value.
                return Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Base;
            }
            return 0;
        }

        //取得預設的Memory Clock For Reset 
        public int Get_DefaultMemoryClock(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // The cached minimum VRAM clock serves as the memory reset value.
                return Array_GraphicsInfo[iAdapterIndex].VRAM_Clock_Min;
            }
            return 0;
        }
        public int Get_MaxGPUClock(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Upper bound taken from the cached information snapshot, not read from the card.
                return Array_GraphicsInfo[iAdapterIndex].GPU_Clock_Max;
            }
            return 0;
        }
        public int Get_MaxMemoryClock(int iAdapterIndex)
        {
            if (List_Support_Index != null && List_Support_Index.Count > 0)
            {
                // Cached maximum VRAM clock from the last Monitor pass.
                return Array_GraphicsInfo[iAdapterIndex].VRAM_Clock_Max;
            }
            return 0;
        }

    }
}

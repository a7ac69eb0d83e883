/*
 * Loads the ADLX wrapper, picks the first discrete AMD adapter and keeps one sensor snapshot for
 * it. Success is published through the shared C_VGA_Engine's Init_VGA_AMD_Status flag.
 * Init_ADLX_Fn must run first, because it sets iAdapterIndex and allocates Array_Sensors. Monitor
 * then refreshes slot 0 only while that flag is true and an index was found, and Destroy_ADL_Fn
 * unloads the wrapper.
 */
using CS_CommonAPI;

namespace API_Coreliquid
{
    public class C_ADLX_FN
    {
        C_VGA_Engine Fun_VGA = null;
        /// <summary>
        /// Holds a single element, slot 0, for the chosen adapter; it stays null until Init_ADLX_Fn
        /// finds a discrete adapter.
        /// </summary>
        public ADLX_Sensors[] Array_Sensors = null;

        int GpuCounts = 0;
        /// <summary>
        /// -1 means no discrete adapter was chosen, which Monitor checks before querying.
        /// </summary>
        int iAdapterIndex = -1;

        internal C_ADLX_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        public bool Init_ADLX_Fn()
        {
            bool bInit = false;
            bInit = DLL_ADLX.ADLX_Initialize(@"Coreliquid\amdadlx32.dll");
            DataCenter.Print(string.Format("ADLX_Initialize : {0}", bInit));
            if (bInit)
                Fun_VGA.Init_VGA_AMD_Status = true;
            else
                Fun_VGA.Init_VGA_AMD_Status = false;

            // bInit and the status flag are reassigned from the count call, so the ADLX_Initialize
            // result alone no longer decides them.
            bInit = DLL_ADLX.ADLX_GetGPUCounts(out GpuCounts);
            DataCenter.Print(string.Format("ADLX_GetGPUCounts : {0}", GpuCounts));
            if (bInit)
                Fun_VGA.Init_VGA_AMD_Status = true;
            else
                Fun_VGA.Init_VGA_AMD_Status = false;

            if (GpuCounts > 0)
            {
                for (int i = 0; i < GpuCounts; i++)
                {
                    ADLX_Information Info;
                    // The query result is compared with bInit, the count call's result, rather
                    // than with true.
                    if (bInit == DLL_ADLX.ADLX_GetInformation(i, out Info))
                    {
                        DataCenter.Print(string.Format("AMD VGA_{0} IsDiscrete : {1}", i, Info.IsDiscrete));
                        // The first adapter reporting IsDiscrete above 0 wins: with two adapters
                        // where adapter 0 reports 0 and adapter 1 reports 1, iAdapterIndex becomes
                        // 1.
                        if (Info.IsDiscrete > 0)
                        {
                            iAdapterIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        DataCenter.Print("ADLX_Information : FALSE");
                    }
                }
                if (iAdapterIndex > -1)
                {
                    if (Array_Sensors == null)
                    {
                        Array_Sensors = new ADLX_Sensors[1];
                        Array_Sensors[0] = new ADLX_Sensors();
                    }

                    ADLX_Sensors Sensors;
                    if (bInit == DLL_ADLX.ADLX_GetSensors(iAdapterIndex, out Sensors))
                    {
                        Array_Sensors[0] = Sensors;
                    }
                    else
                    {
                        DataCenter.Print("ADLX_GetSensors : FALSE");   
                    }
                }
                else
                {
                    // GPUs exist but none is discrete, so AMD monitoring is reported off.
                    Fun_VGA.Init_VGA_AMD_Status = false;
                }
            }
            else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }
            return Fun_VGA.Init_VGA_AMD_Status;
        }
        public void Destroy_ADL_Fn()
        {
            DLL_ADLX.ADLX_Unload();
        }
        public void Monitor()
        {
            bool bInit;
            if (Fun_VGA.Init_VGA_AMD_Status)
            {
                if (iAdapterIndex > -1)
                {
                    ADLX_Sensors Sensors;
                    bInit = DLL_ADLX.ADLX_GetSensors(iAdapterIndex, out Sensors);
                    if (bInit)
                        C_Marshal.StructClone(Sensors, ref Array_Sensors[0]);
                }
            }
        }
    }
}

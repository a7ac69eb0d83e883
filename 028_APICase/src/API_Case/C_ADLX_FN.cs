/*
 * Finds the first discrete AMD adapter through the ADLX wrapper, reads its sensor block during
 * setup and refreshes it on each Monitor call. It shares state with its owning C_VGA_Engine by
 * writing that engine's Init_VGA_AMD_Status flag, which Init_ADLX_Fn also returns. Init_ADLX_Fn
 * must run first, because Monitor does nothing until an adapter index is set and the flag is true.
 * Destroy_ADL_Fn unloads the library. Readings are kept in a one-element array that callers index
 * with 0.
 */
using CS_CommonAPI;

namespace API_Case
{
    public class C_ADLX_FN
    {
        private C_VGA_Engine Fun_VGA = null;

        /// <summary>
        /// Holds one sensor snapshot for the chosen adapter. It stays null until a discrete adapter
        /// is found, so readers must check the status flag first.
        /// </summary>
        public ADLX_Sensors[] Array_Sensors = null;

        /// <summary>
        /// -1 means no discrete adapter has been chosen, and Monitor treats that as "do not read".
        /// </summary>
        private int GpuCounts = 0, iAdapterIndex = -1;

        internal C_ADLX_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }


        public bool Init_ADLX_Fn()
        {
            bool ADLX_result = false;

            // The result only sets the AMD flag here; the steps below run whether or not it
            // succeeded.
            ADLX_result = DLL_ADLX.ADLX_Initialize("Case\\amdadlx32.dll");
            DataCenter.Print("ADLX_Initialize : " + ADLX_result);

            if (ADLX_result)
            {
                Fun_VGA.Init_VGA_AMD_Status = true;
            }else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }


            ADLX_result = DLL_ADLX.ADLX_GetGPUCounts(out GpuCounts);
            DataCenter.Print("ADLX_GetGPUCounts : " + GpuCounts);

            if (ADLX_result)
            {
                Fun_VGA.Init_VGA_AMD_Status = true;
            }else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }

            if (GpuCounts > 0)
            {
                for (int i = 0; i < GpuCounts; i++)
                {
                    if (ADLX_result == DLL_ADLX.ADLX_GetInformation(i, out ADLX_Information Info))
                    {
                        DataCenter.Print(string.Format("AMD VGA_{0} IsDiscrete : {1}", i,Info.IsDiscrete));

                        // Adapters reporting IsDiscrete of zero or less are skipped. The loop
                        // stops at the first discrete one, so with an integrated adapter at 0 and
                        // a discrete one at 1, iAdapterIndex becomes 1.
                        if (Info.IsDiscrete <= 0)
                            continue;

                        iAdapterIndex = i;
                        break;
                    }
                    else DataCenter.Print("ADLX_Information : FALSE");
                }


                if (iAdapterIndex > -1)
                {

                    // The array is made once and kept, so a repeat call reuses the same instance
                    // that readers already hold.
                    if (Array_Sensors == null)
                    {
                        Array_Sensors = new ADLX_Sensors[1];
                        Array_Sensors[0] = new ADLX_Sensors();
                    }

                    if (ADLX_result == DLL_ADLX.ADLX_GetSensors(iAdapterIndex, out ADLX_Sensors GpuSensors))
                    {
                        Array_Sensors[0] = GpuSensors;
                    }
                    else
                    {
                        DataCenter.Print("ADLX_GetSensors : FALSE");
                    }

                }
                else Fun_VGA.Init_VGA_AMD_Status = false;
            }else
            {
                // A reported count of zero leaves the AMD path off.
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
            bool ADLX_result = false;

            if (Fun_VGA.Init_VGA_AMD_Status && iAdapterIndex > -1)
            {
                ADLX_result = DLL_ADLX.ADLX_GetSensors(iAdapterIndex, out ADLX_Sensors GpuSensors);

                if (ADLX_result)
                {
                    // The fresh struct is handed to StructClone with slot 0 by ref, so readers
                    // keep using the same array.
                    C_Marshal.StructClone<ADLX_Sensors>(GpuSensors, ref Array_Sensors[0]);
                }
            }
        }

    }
}

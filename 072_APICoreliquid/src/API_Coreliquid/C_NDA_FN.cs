/*
 * Brings up the NDA wrapper for NVIDIA GPUs and keeps one sensor snapshot for adapter 0, recording
 * success in the shared Init_VGA_NVIDIA_Status flag. Init_NDA_Fn skips NDA_Initialize when that
 * flag is already true. It then lets the GPU count decide the flag and fills Array_Sensors[0].
 * Monitor refreshes that slot only while the flag is true.
 */
using CS_CommonAPI;
using System;

namespace API_Coreliquid
{
    public class C_NDA_FN
    {
        C_VGA_Engine Fun_VGA = null;
        public NDA_Sensors[] Array_Sensors = null;
        long GpuCounts = 0;

        internal C_NDA_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }
        public bool Init_NDA_Fn()
        {
            bool bInit = false;

            if (!Fun_VGA.Init_VGA_NVIDIA_Status)
            {
                bInit = DLL_NDA.NDA_Initialize();
                DataCenter.Print("NDA_Initialize : " + bInit.ToString());
                if (bInit)
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                else
                    return false;
            }

            // The call's bool result is not read; only the returned count decides the status
            // below.
            DLL_NDA.NDA_GetGPUCounts(out GpuCounts);
            DataCenter.Print("NDA_GetGPUCounts : " + GpuCounts.ToString());

            if (GpuCounts > 0)
                Fun_VGA.Init_VGA_NVIDIA_Status = true;
            else
                Fun_VGA.Init_VGA_NVIDIA_Status = false;

            if (GpuCounts > 0)
            {
                // Sensors are always taken from adapter 0, whatever the count.
                int Index = 0;
                if (Array_Sensors == null)
                {
                    Array_Sensors = new NDA_Sensors[1];
                    Array_Sensors[0] = new NDA_Sensors();
                }

                NDA_Sensors Sensors;
                if (DLL_NDA.NDA_GetSensors(Index, out Sensors))
                {
                    C_Marshal.StructClone(Sensors, ref Array_Sensors[0]);
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                }
                else
                {
                    // A failed sensor read keeps the status set by the count, so Init can still
                    // return true with slot 0 left as it was.
                    DataCenter.Print("NDA_GetSensors : FALSE");
                }
            }
            else
            {
                Fun_VGA.Init_VGA_NVIDIA_Status = false;
            }
            return Fun_VGA.Init_VGA_NVIDIA_Status;
        }
        public void Destroy_NDA_Fn()
        {
            DLL_NDA.NDA_Unload();
        }
        public void Monitor()
        {
            int Index = 0;
            if (Fun_VGA.Init_VGA_NVIDIA_Status)
            {
                NDA_Sensors Sensors;
                if (DLL_NDA.NDA_GetSensors(Index, out Sensors))
                {
                    C_Marshal.StructClone(Sensors, ref Array_Sensors[0]);
                }
            }   
        }
    }
}

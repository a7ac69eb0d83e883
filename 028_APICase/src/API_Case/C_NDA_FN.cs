/*
 * Sets up the NVIDIA wrapper and keeps one sensor snapshot for adapter 0, which Monitor refreshes.
 * The library is initialised only while the owning engine's Init_VGA_NVIDIA_Status flag is false.
 * That flag is then set from the reported GPU count, and Init_NDA_Fn returns it. Monitor reads
 * only while the flag is true, and Destroy_NDA_Fn unloads the library.
 */
using CS_CommonAPI;

namespace API_Case
{
    public class C_NDA_FN
    {
        private C_VGA_Engine Fun_VGA = null;

        public NDA_Sensors[] Array_Sensors = null;

        long GpuCounts = 0;

        internal C_NDA_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }


        public bool Init_NDA_Fn()
        {
            bool NDA_result = false;

            // If the shared flag is already true, the library is not initialised again. A failed
            // initialise returns false at once and leaves the flag false.
            if (!Fun_VGA.Init_VGA_NVIDIA_Status)
            {
                NDA_result = DLL_NDA.NDA_Initialize();
                DataCenter.Print("NDA_Initialize : " + NDA_result);
                if (NDA_result)
                {
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                }
                else
                {
                    return false;
                }
            }

            // The call's return value is ignored; only the reported count decides the status.
            DLL_NDA.NDA_GetGPUCounts(out GpuCounts);
            DataCenter.Print("NDA_GetGPUCounts : " + GpuCounts);

            if (GpuCounts > 0)
            {
                Fun_VGA.Init_VGA_NVIDIA_Status = true;
            }
            else
            {
                Fun_VGA.Init_VGA_NVIDIA_Status = false;
            }

            if (GpuCounts > 0)
            {
                // Only adapter 0 is read, whatever the count.
                int i = 0;
                if (Array_Sensors == null)
                {
                    Array_Sensors = new NDA_Sensors[1];
                    Array_Sensors[0] = new NDA_Sensors();
                }

                NDA_result = DLL_NDA.NDA_GetSensors(i, out NDA_Sensors GpuSensors);

                if (NDA_result == true)
                {
                    C_Marshal.StructClone<NDA_Sensors>(GpuSensors, ref Array_Sensors[0]);
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                }
                else
                {
                    // A failed read is only logged, and the flag stays true from the count check
                    // above.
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
            bool NDA_result = false;
            int i = 0;
            // The flag is true here only after Init_NDA_Fn saw a count above zero, which is also
            // when Array_Sensors was allocated, so slot 0 exists.
            if (Fun_VGA.Init_VGA_NVIDIA_Status)
            {
                NDA_result = DLL_NDA.NDA_GetSensors(i, out NDA_Sensors GpuSensors);

                if (NDA_result == true)
                {
                    C_Marshal.StructClone<NDA_Sensors>(GpuSensors, ref Array_Sensors[0]);
                }
            }
        }

    }
}

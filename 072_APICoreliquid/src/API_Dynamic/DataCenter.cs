/*
 * Wraps two native GPU sensor libraries, reached through DLL_ADL and DLL_NDA, each behind a helper
 * class that C_VGA_Engine creates with itself as the argument. Each helper's init loads its
 * library, checks that at least one GPU is reported and takes a first sensor snapshot of adapter 0
 * into a one-slot array. It writes its success straight into the engine's shared status flag and
 * returns that flag. Monitor refreshes the snapshot on each poll, and the Destroy call unloads the
 * library.
 */
using System;
using System.Runtime.InteropServices;

using CS_CommonAPI;

namespace API_Dynamic
{
    public class C_ADL_FN
    {
        /// <summary>
        /// Engine whose Init_VGA_AMD_Status this class writes; the engine reads the same flag
        /// before letting Monitor or its getters touch Array_Sensors.
        /// </summary>
        private C_VGA_Engine Fun_VGA;
        /// <summary>
        /// At most one entry, for adapter 0, and null until Init_ADL_Fn sees a positive GPU count,
        /// so any other index throws.
        /// </summary>
        public ADL_Sensors[] Array_Sensors;

        private int GpuCounts;

        internal C_ADL_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        public bool Init_ADL_Fn()
        {
            bool bResult = false;

            // A failed initialize returns false without touching the flag; on success the flag is
            // set true, then overwritten below by the count result and the count check.
            bResult = DLL_ADL.ADL_Initialize();

            if (bResult == true)
            {
                Fun_VGA.Init_VGA_AMD_Status = true;
            }
            else
            {
                return false;
            }

            bResult = DLL_ADL.ADL_GetGPUCounts(out GpuCounts);
            if (bResult == true)
            {
                Fun_VGA.Init_VGA_AMD_Status = true;
            }
            else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }

            // A count of zero or less forces the flag false even if the count call itself
            // succeeded.
            if (GpuCounts > 0)
            {
                int AdapterIndex = 0;
                if (Array_Sensors == null)
                {
                    Array_Sensors = new ADL_Sensors[1];
                    Array_Sensors[0] = new ADL_Sensors();
                }

                ADL_Sensors mADL_Sensors;
                // The snapshot is stored when the sensor call's result equals bResult from the
                // count call, and the returned struct is assigned to slot 0 directly rather than
                // through StructClone.
                if (bResult == DLL_ADL.ADL_GetSensors(AdapterIndex, out mADL_Sensors))
                {
                    Array_Sensors[0] = mADL_Sensors;
                }
            }
            else
            {
                Fun_VGA.Init_VGA_AMD_Status = false;
            }

            // Returns the shared flag rather than bResult, so the answer also reflects the GPU
            // count check.
            return Fun_VGA.Init_VGA_AMD_Status;
        }

        public void Destroy_ADL_Fn()
        {
            // Leaves Init_VGA_AMD_Status as it is; C_VGA_Engine.Destroy clears it after this call.
            DLL_ADL.ADL_Unload();
        }

        public void Monitor()
        {
            bool iResult = false;
            int AdapterIndex = 0;

            ADL_Sensors _ADL_Sensors;
            // Adapter 0 is read on every call, but the new values reach Array_Sensors[0] only
            // while the flag is true and the read succeeds; otherwise the previous snapshot stays.
            iResult = DLL_ADL.ADL_GetSensors(AdapterIndex, out _ADL_Sensors);
            if (Fun_VGA.Init_VGA_AMD_Status == true)
            {
                if (iResult == true)
                {
                    //GPU
                    C_Marshal.StructClone<ADL_Sensors>(_ADL_Sensors, ref Array_Sensors[0]);
                }
            }
        }
    }

    public class DLL_ADL
    {
        /// <summary>
        /// Relative path shared by every import below, so the library is located through the
        /// process's DLL search path; if it is missing, the first call throws DllNotFoundException.
        /// </summary>
        public const string ADL_DLL_FileName = @"Coreliquid\ADL.dll";

        /// <summary>
        /// Each bool return is marshalled by default as a 4-byte Win32 BOOL; no strings cross these
        /// calls, so CharSet has no effect.
        /// </summary>
        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_Initialize();

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_Unload();

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGPUCounts(out int GpuCounts);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetGraphicsInfo(int iAdapterIndex, out ADL_GraphicsInfo graphicsInfo);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetInformation(int iAdapterIndex, out ADL_Information Info);

        [DllImport(ADL_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool ADL_GetSensors(int iAdapterIndex, out ADL_Sensors Sensors);

    }


    public class C_NDA_FN
    {
        private C_VGA_Engine Fun_VGA;
        public NDA_Sensors[] Array_Sensors;

        private long GpuCounts;

        internal C_NDA_FN(C_VGA_Engine Fun_VGA)
        {
            this.Fun_VGA = Fun_VGA;
        }

        public bool Init_NDA_Fn()
        {
            bool bResult = false;

            // Initialize is skipped when the flag is already true, so a repeat call goes straight
            // to the count.
            if (Fun_VGA.Init_VGA_NVIDIA_Status == false)
            {
                bResult = DLL_NDA.NDA_Initialize();

                if (bResult == true)
                {
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
                }
                else
                {
                    return false;
                }

            }



            // The call's own result is ignored, and GpuCounts alone decides the flag; here it is a
            // long, while the ADL count is an int.
            DLL_NDA.NDA_GetGPUCounts(out GpuCounts);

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
                int AdapterIndex = 0;
                if (Array_Sensors == null)
                {
                    Array_Sensors = new NDA_Sensors[1];
                    Array_Sensors[0] = new NDA_Sensors();
                }
                NDA_Sensors mNDA_Sensors;
                bResult = DLL_NDA.NDA_GetSensors(AdapterIndex, out mNDA_Sensors);
                // If this read fails, the flag stays true from the count check, and on a first
                // init slot 0 keeps a default NDA_Sensors.
                if (bResult == true)
                {
                    C_Marshal.StructClone<NDA_Sensors>(mNDA_Sensors, ref Array_Sensors[0]);
                    Fun_VGA.Init_VGA_NVIDIA_Status = true;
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
            bool iResult = false;
            int AdapterIndex = 0;


            // Unlike the ADL Monitor, the sensor call is made only while the flag is true; a
            // failed read leaves the last snapshot in place.
            if (Fun_VGA.Init_VGA_NVIDIA_Status == true)
            {
                NDA_Sensors _NDA_Sensors;
                iResult = DLL_NDA.NDA_GetSensors(AdapterIndex, out _NDA_Sensors);
                if (Fun_VGA.Init_VGA_NVIDIA_Status == true)
                {
                    if (iResult == true)
                    {
                        C_Marshal.StructClone<NDA_Sensors>(_NDA_Sensors, ref Array_Sensors[0]);
                    }
                }

            }

        }
    }

    public class DLL_NDA
    {
        public const string NDA_DLL_FileName = @"Coreliquid\NDA.dll";

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Initialize();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_Unload();

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGPUCounts(out long GpuCounts);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetGraphicsInfo(int iAdapterIndex, out NDA_GraphicsInfo graphicsInfo);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetInformation(int iAdapterIndex, out NDA_Information info);

        [DllImport(NDA_DLL_FileName, CharSet = CharSet.Unicode)]
        public static extern bool NDA_GetSensors(int iAdapterIndex, out NDA_Sensors Sensors);
    }

    /// <summary>
    /// Three per-mode core clock values plus an index, all starting at zero; MemoryClockSetting
    /// mirrors this for memory clocks.
    /// </summary>
    public class ClockSetting
    {
        public int Clock_OC = 0;
        public int Clock_Gaming = 0;
        public int Clock_Silent = 0;

        public int Index = 0;
    }

    public class MemoryClockSetting
    {
        public int MemoryClock_OC = 0;
        public int MemoryClock_Gaming = 0;
        public int MemoryClock_Silent = 0;

        public int Index = 0;
    }
}

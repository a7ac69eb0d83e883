using System;

// Also built in the Case plug-in (028, which defines API_CASE), in its namespace.
#if API_CASE
namespace API_Case
#else
namespace API_Coreliquid
#endif
{
    #region Structs 

    /// <summary>
    /// The index ties each sensor reading to one adapter. A default instance points at adapter 0.
    /// </summary>
    public struct NDA_Sensors
    {
        internal int iAdapterIndex;

        internal int GPU_Usage;

        internal int GPU_Clock_Current;

        internal int VRAM_Usage;

        internal int VRAM_Clock_Current;

        #region Bo sung Version 1.0.13.1
        internal int GPU_Temperature_Current;
        internal int GPU_FanPercent_Current;
        internal int GPU_PowerLimit_Current;
        /// <summary>
        /// Voltage is the only reading held as a float. The others are whole numbers.
        /// </summary>
        internal float GPU_Voltage_Current;
        #endregion     
    };

    #endregion

    #region Enums

    // Định nghĩa các loại RAM hỗ trợ
    public enum NV_GPU_RAM_TYPE
    {
        /// <summary>
        /// Zero is also the value of an unset field of this type, so an unfilled memory type reads
        /// as unknown.
        /// </summary>
        NV_GPU_RAM_TYPE_UNKNOWN = 0,
        NV_GPU_RAM_TYPE_SDRAM = 1,
        NV_GPU_RAM_TYPE_DDR1 = 2,
        NV_GPU_RAM_TYPE_DDR2 = 3,
        NV_GPU_RAM_TYPE_GDDR2 = 4,
        NV_GPU_RAM_TYPE_GDDR3 = 5,
        NV_GPU_RAM_TYPE_GDDR4 = 6,
        NV_GPU_RAM_TYPE_DDR3 = 7,
        NV_GPU_RAM_TYPE_GDDR5 = 8,
        NV_GPU_RAM_TYPE_LPDDR2 = 9,
        NV_GPU_RAM_TYPE_GDDR5X = 10,
        NV_GPU_RAM_TYPE_HBM1 = 11,
        NV_GPU_RAM_TYPE_HBM2 = 12,
        NV_GPU_RAM_TYPE_SDDR4 = 13,
        /// <summary>
        /// The values are explicit numeric codes. Append new types rather than renumber existing
        /// ones.
        /// </summary>
        NV_GPU_RAM_TYPE_GDDR6 = 14,
    }

    #endregion
}

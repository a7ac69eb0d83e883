using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

// Also built in the Case plug-in (028, which defines API_CASE), in its namespace.
#if API_CASE
namespace API_Case
#else
namespace API_Coreliquid
#endif
{
    /// <summary>
    /// Structs default to sequential layout, so the field order and types here set the marshaled
    /// layout. Reordering or inserting a field shifts every later field.
    /// </summary>
    public struct NDA_Information
    {
        internal int iAdapterIndex;
		internal bool IsPrimaryDisplay;
        /// <summary>
        /// Strings are marshaled as COM BSTRs rather than plain C strings.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_FullName;

        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_BIOS_PartNumber;

        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_BIOS_Version;

        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_pDeviceId;

        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_pSubSystemId;

        [MarshalAs(UnmanagedType.BStr)]
        internal String Card_pRevisionId;

        internal int GPU_Clock_Base;

        internal int GPU_Clock_Max;

        internal int GPU_Clock_Min;

        internal int VRAM_Clock_Base;

        internal int VRAM_Clock_Max;

        internal int VRAM_Clock_Min;

        internal int Memory_TotalSize;

        internal int Memory_TypeID;

        internal int Bus_Width;
    };
}

// Stand-in for the host SDK's C_Marshal: copies a marshalable struct (or formatted class) field
// by field through its unmanaged layout, so fixed-size arrays are copied rather than shared.
using System;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class C_Marshal
    {
        /// <summary>Sets Target to a copy of Source made through Marshal.</summary>
        public static void StructClone<T>(T Source, ref T Target)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(Source, buffer, false);
                Target = (T)Marshal.PtrToStructure(buffer, typeof(T));
                Marshal.DestroyStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}

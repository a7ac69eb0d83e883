// Stand-in for the host SDK's C_TransferStructData: rebuilds a marshalable struct (or formatted
// class) from the bytes of its unmanaged layout, as a reply on the command channel carries it.
using System;
using System.Runtime.InteropServices;

namespace CS_CommonAPI
{
    public static class C_TransferStructData
    {
        /// <summary>
        /// The T laid out in Data. Data shorter than the layout fills the leading fields and leaves
        /// the rest zero; bytes past the layout are ignored.
        /// </summary>
        public static T BytesToStructData<T>(byte[] Data)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(new byte[size], 0, buffer, size);
                if (Data != null)
                    Marshal.Copy(Data, 0, buffer, Math.Min(size, Data.Length));
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}

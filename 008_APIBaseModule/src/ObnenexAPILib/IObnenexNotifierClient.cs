/*
 * Imported COM callback interface: the implementer receives a BSTR profile name and a bool state.
 */
namespace ObnenexAPILib
{
    [System.Runtime.InteropServices.Guid("411E8B80-F37B-4D72-B316-3782A8B4251E")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.ComImport]
    public interface IObnenexNotifierClient
    {
        void OnProfileChanged([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string sName);
        /// <summary>
        /// By default the bool marshals as a 4-byte Win32 BOOL.
        /// </summary>
        void OnGlobalFxChanged([System.Runtime.InteropServices.In] bool bFxState);
    }
}

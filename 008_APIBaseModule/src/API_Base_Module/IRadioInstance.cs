/*
 * Declares IUnknown-based COM interfaces for reading and setting a radio's state and for listing
 * radio instances by index, plus a two-value enum for the system radio state.
 */
using System;
using System.Runtime.InteropServices;

namespace API_Base_Module
{
    public enum SYSTEM_RADIO_STATE : int
    {
        SRS_RADIO_ENABLED = 0x0,
        SRS_RADIO_DISABLED = 0x1
    };

    /// <summary>
    /// The Guid is the interface identifier. Methods fill vtable slots after IUnknown's three in
    /// declaration order, so reordering or inserting members breaks native callers.
    /// </summary>
    [System.Runtime.InteropServices.Guid("70AA1C9E-F2B4-4C61-86D3-6B9FB75FD1A2")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRadioInstance
    {
        System.Int32 GetRadioManagerSignature([System.Runtime.InteropServices.Out] out System.Guid pguidSignature);
        /// <summary>
        /// Declared with out, so a BSTR written by the callee is returned to the caller.
        /// </summary>
        System.Int32 GetInstanceSignature([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] out System.String pbstrId);
        /// <summary>
        /// The lcid selects the language of the name, which comes back as a BSTR.
        /// </summary>
        System.Int32 GetFriendlyName([System.Runtime.InteropServices.In] System.Int32 lcid, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)] out System.String pbstrName);
        System.Int32 GetRadioState([System.Runtime.InteropServices.Out] out API_Base_Module.DEVICE_RADIO_STATE pRadioState);
        System.Int32 SetRadioState(API_Base_Module.DEVICE_RADIO_STATE radioState, System.UInt32 uTimeoutSec);
        System.Boolean IsMultiComm();
        System.Boolean IsAssociatingDevice();
    }

    [System.Runtime.InteropServices.Guid("E5791FAE-5665-4E0C-95BE-5FDE31644185")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRadioInstanceCollection
    {
        System.Int32 GetCount([System.Runtime.InteropServices.Out] out System.UInt32 pcInstance);
        /// <summary>
        /// The result is marshalled as a COM interface pointer, and the index is a UInt32 like the
        /// count from GetCount.
        /// </summary>
        System.Int32 GetAt(System.UInt32 uIndex, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] out IRadioInstance ppRadioInstance);
    }
}

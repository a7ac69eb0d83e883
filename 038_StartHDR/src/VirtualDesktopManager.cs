/*
 * Wraps the Windows shell's virtual desktop manager COM object so managed code can ask whether a
 * top-level window is on the current virtual desktop, read the GUID of the desktop a window
 * belongs to, and move a window to a desktop. The constructor creates the shell coclass once and
 * casts it to the interface. Each method calls the native method and turns a nonzero HRESULT into
 * a thrown exception instead of returning it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Start_HDR
{
    public class VirtualDesktopManager
    {
        /// <summary>
        /// Set once in the constructor; every method calls through this same COM object.
        /// </summary>
        private readonly IVirtualDesktopManager _manager;

      // creates instance of the CLSID -> interface ObjectIsIUnknow
      public      VirtualDesktopManager() 
          => _manager = (IVirtualDesktopManager)new CVirtualDesktopManager();

        public bool IsWindowOnCurrentVirtualDesktop (nint TopLevelWindow)
        {
            int result;
            int onCurrentDesktop;
            result = _manager.IsWindowOnCurrentVirtualDesktop(TopLevelWindow, out onCurrentDesktop);
            if(result!=0)
            {
                // thowsHResult 
                // https://stackoverflow.com/questions/18717004/how-to-get-text-for-hresult-in-c-sharp
                Marshal.ThrowExceptionForHR(result);
            }
            // The native call reports a BOOL as an int, so any nonzero value means the window is
            // on the current desktop.
            return onCurrentDesktop != 0;
        }

        public Guid GetWindowDesktopId(nint TopLevelWindow)
        {
            int result;
            Guid currentDesktopId;
            result = _manager.GetWindowDesktopId(TopLevelWindow, out currentDesktopId);
            if (result != 0)
            {
                Marshal.ThrowExceptionForHR(result);
            }
            return currentDesktopId;
        }

        public void MoveWindowToDesktop(nint TopLevelWindow, Guid CurrentDesktop)
        {
            int result = _manager.MoveWindowToDesktop(TopLevelWindow, CurrentDesktop);
            if(result!=0)
            {
                Marshal.ThrowExceptionForHR(result); ;
            }
        }

    }
    // https://learn.microsoft.com/en-us/windows/win32/api/shobjidl_core/nn-shobjidl_core-ivirtualdesktopmanager
    [
        ComImport,
        SuppressUnmanagedCodeSecurity,
        Guid("a5cd92ff-29be-454c-8d04-d82879fb3f1b"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    interface IVirtualDesktopManager
    {
        /// <summary>
        /// PreserveSig keeps the raw HRESULT as the return value, which the wrapper methods check
        /// themselves.
        /// </summary>
        [PreserveSig]
        int IsWindowOnCurrentVirtualDesktop(
            [In] nint TopLevelWindow, // [In] void* handle
            [Out] out int OnCurrentDesktop
            );

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetWindowDesktopId(
            [In] nint TopLevelWindow, // [In] void* handle
            [Out] out Guid CurrentDesktop
            );

        /// <summary>
        /// LPStruct passes the Guid by pointer, matching the native REFGUID parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int MoveWindowToDesktop(
           [In] nint TopLevelWindow, // [In] void* handle
           [In][MarshalAs(UnmanagedType.LPStruct)] Guid CurrentDesktop
        );
    }

    // The shell's VirtualDesktopManager coclass (CLSID_VirtualDesktopManager, ShObjIdl.h).
    [ComImport, Guid("aa509086-5ca9-4c25-8f95-589d3c07b48a")]
    class CVirtualDesktopManager
    {
    }
}

/*
 * Declares the COM callback interface that App implements: the notifier reports a new profile name
 * as a BSTR and a global effect on/off state through these two methods.
 */
namespace ObnenexAPILib
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("411E8B80-F37B-4D72-B316-3782A8B4251E"), TypeIdentifier, CompilerGenerated, ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObnenexNotifierClient
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProfileChanged([In, MarshalAs(UnmanagedType.BStr)] string sName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGlobalFxChanged([In] bool bFxState);
    }
}

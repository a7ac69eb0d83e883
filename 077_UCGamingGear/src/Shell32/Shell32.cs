/*
 * Declares COM interop types for the Windows Shell automation objects. A program creates a `Shell`
 * (its `CoClass` points at `ShellClass`), calls `NameSpace` to get a `Folder` and calls
 * `ParseName` to get a `FolderItem`. The object returned by `GetLink` can then be cast to
 * `ShellLinkObject` to read `Path`. Every call goes through `IDispatch` by DispId.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// `[TypeIdentifier]` marks this as an embedded interop type matched by GUID, so no separate
    /// interop assembly is needed.
    /// </summary>
    [ComImport]
    [DefaultMember("Title")]
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [TypeIdentifier]
    public interface Folder
    {
        /// <summary>
        /// DispId 0 is the default dispatch member, which is why `DefaultMember` names `Title`.
        /// </summary>
        [DispId(0)]
        string Title { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The name goes out as a BSTR, and the result comes back as a `FolderItem` of this folder.
        /// </summary>
        [DispId(0x60020005)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        FolderItem ParseName([In, MarshalAs(UnmanagedType.BStr)] string bName);
    }

    [ComImport]
    [DefaultMember("Name")]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [TypeIdentifier]
    public interface FolderItem
    {
        [DispId(0)]
        string Name
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// `GetLink` is typed as `object` because the result is marshaled as a bare `IDispatch`, so
        /// callers cast it to `ShellLinkObject`.
        /// </summary>
        [DispId(0x60020005)]
        object GetLink
        { [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    /// <summary>
    /// The Shell automation object (IShellDispatch), created as Shell32.Shell. Called late-bound
    /// through IDispatch, so only the DispId of NameSpace matters.
    /// </summary>
    [ComImport]
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClass(typeof(ShellClass))]
    public interface Shell
    {
        /// <summary>
        /// `UnmanagedType.Struct` marshals `vDir` as a VARIANT, so a path string or another variant
        /// value can be passed.
        /// </summary>
        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    /// <summary>The Shell object's class (CLSID_Shell).</summary>
    [ComImport]
    [Guid("13709620-C279-11CE-A49E-444553540000")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ShellClass
    {
    }

    /// <summary>A shortcut as FolderItem.GetLink returns it (IShellLinkDual), called late-bound.</summary>
    [ComImport]
    [Guid("88A05C00-F000-11CE-8350-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ShellLinkObject
    {
        /// <summary>
        /// Only a getter is declared, so the target path is read-only through this interface.
        /// </summary>
        [DispId(0x60020000)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}

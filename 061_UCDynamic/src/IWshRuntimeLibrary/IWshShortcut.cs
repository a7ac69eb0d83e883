/*
 * Declares the COM interface of a Windows Script Host shortcut (.lnk) object. Each property
 * carries a DispId for dispatch and marshals its strings as BSTR in both directions.
 * TypeIdentifier marks it as an embedded interop type that matches the library's interface by its
 * Guid, so no separate interop assembly is referenced.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// DefaultMember names FullName as the default property, matching DispId 0, which is the
	/// dispatch default member.
	/// </summary>
	[ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier, DefaultMember("FullName")]
	public interface IWshShortcut
	{
    [DispId(0)]
		string FullName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		// The members between FullName and TargetPath hold their slots, so TargetPath binds to its own.
		[DispId(1000)]
		string Arguments { [MethodImpl(MethodImplOptions.InternalCall), DispId(1000)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1000)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(1001)]
		string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(1002)]
		string Hotkey { [MethodImpl(MethodImplOptions.InternalCall), DispId(1002)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1002)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(1003)]
		string IconLocation { [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		/// <summary>
		/// RelativePath has only a setter, so it can be written but not read through this
		/// interface.
		/// </summary>
		[DispId(1004)]
		string RelativePath { [MethodImpl(MethodImplOptions.InternalCall), DispId(1004)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
		[DispId(1005)]
		string TargetPath
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1005)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1005)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}

using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// Declared as a COM interop type. The GUID and each DispId must match the COM interface
	/// exactly, or calls bind to the wrong member.
	/// </summary>
	[ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier, DefaultMember("FullName")]
	public interface IWshShortcut
	{
    /// <summary>
    /// FullName is the default member and is read-only.
    /// </summary>
    [DispId(0)]
		string FullName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		/// <summary>
		/// TargetPath is exposed in both directions, and strings marshal as BSTR each way.
		/// </summary>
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

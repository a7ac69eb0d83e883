/*
 * Owns a native registry key handle and closes it with RegCloseKey when the SafeHandle is
 * released; 0 and -1 count as invalid handles.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace API_Live_Update
{
	public sealed class SafeRegistryHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		[DllImport("advapi32.dll", EntryPoint = "RegCloseKey")]
		[SuppressUnmanagedCodeSecurity]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		private static extern int RegCloseKey(IntPtr hKey);

		/// <summary>
		/// This parameterless form owns its handle, which lets interop marshaling create the
		/// instance and fill in the handle.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
		internal SafeRegistryHandle() : base(true) {}
		/// <summary>
		/// Wraps an existing handle; when ownsHandle is false, release never closes it.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
		internal SafeRegistryHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
		{
			SetHandle(preexistingHandle);
		}

		protected override bool ReleaseHandle()
		{
			if (!IsInvalid)
			{
				// RegCloseKey returns 0 on success, so any other code reports the release as
				// failed.
				return RegCloseKey(handle) == 0;
			}

			SetHandleAsInvalid();
			return true;
		}
	}
}

/*
 * Enumerates log-off and shutdown-or-reboot events, plus a separate Unknow value.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using CS_CommonAPI;
using AlteNix;

namespace AlteNix
{
	public enum ShutdownEvent
	{
		Unknow = 39321,
		/// <summary>
		/// Zero is LogOff, so a default ShutdownEvent reads as LogOff, not Unknow.
		/// </summary>
		LogOff = 0,
		ShutdownOrReboot = 1
	}
}

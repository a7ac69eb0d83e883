/*
 * Wraps a single DeviceItem in a serializable holder that exposes it read-only.
 */
using System;

namespace API_Live_Update
{
	[Serializable]
	public class DeviceItemProfile
	{
		readonly DeviceItem deviceItem;

		public DeviceItemProfile(DeviceItem deviceItem)
		{
			this.deviceItem = deviceItem;
		}

		public DeviceItem DeviceItem => deviceItem;
	}
}

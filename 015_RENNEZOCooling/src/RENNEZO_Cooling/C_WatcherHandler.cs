/*
 * Starts and stops a single WMI watcher that calls back when the Control value under a fixed
 * HKEY_LOCAL_MACHINE key changes. Only a callback whose method text contains EnableEventWatcher is
 * wired, and starting stops any earlier watcher first.
 */
using System;
using System.Management;

namespace RENNEZO_Cooling
{
	internal static class C_WatcherHandler
	{
		public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

		private static ManagementEventWatcher Reg_Enable_Watcher;

		public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
		{
			try
			{
				string text = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Setting\\GPU Sync Fan";
				if (CS_CommonAPI.C_Registry.IsKeyExist("Setting\\GPU Sync Fan\\"))
				{
					string text2 = Convert.ToString(In_CallbackFun.Method);
					StopWatcher(text2);
					if (text2.IndexOf("EnableEventWatcher") > -1)
					{
						// WQL needs the backslashes in the quoted KeyPath doubled.
						Reg_Enable_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + text.Replace("\\", "\\\\") + "' AND ValueName = 'Control'"));
						Reg_Enable_Watcher.EventArrived += In_CallbackFun.Invoke;
						Reg_Enable_Watcher.Start();
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Stops and releases the watcher only when the key exists and the name matches; otherwise
		/// it stays running.
		/// </summary>
		public static void StopWatcher(string MethodName)
		{
			try
			{
				if (CS_CommonAPI.C_Registry.IsKeyExist("Setting\\GPU Sync Fan\\") && MethodName.IndexOf("EnableEventWatcher") > -1 && Reg_Enable_Watcher != null)
				{
					Reg_Enable_Watcher.Stop();
					Reg_Enable_Watcher.Dispose();
					Reg_Enable_Watcher = null;
				}
			}
			catch
			{
			}
		}
	}
}

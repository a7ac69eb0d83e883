/*
 * Finds the direct children of a process by asking WMI for the Win32_Process rows whose parent id
 * matches. Each row becomes a Process, and those named nvtray or NvBackend are skipped. Errors are
 * logged and shown as debug output instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;

namespace API_Live_Update
{
	public static class ProcessExtensions
	{
		public static List<Process> GetChildProcesses(this Process process)
		{
			List<Process> childs = new List<Process>();
			try {
				ManagementObjectSearcher mos = new ManagementObjectSearcher(String.Format("Select * From Win32_Process Where ParentProcessID={0}", process.Id));
				foreach(ManagementObject mo in mos.Get()) {
					// GetProcessById throws for a child that has already exited, so this per-child
					// try lets that child be logged while the others are still collected.
					try {
						Process temp = Process.GetProcessById(Convert.ToInt32(mo["ProcessID"]));
						if(temp.ProcessName.IgnoreCaseEquals("nvtray") || temp.ProcessName.IgnoreCaseEquals("NvBackend"))
							continue;
						else {
							childs.Add(temp);
							Helpers.Log("Found child process: " + temp.ProcessName + ", keep record for later use.");
						}
					} catch (Exception ex) {
						Helpers.Log("[ERROR]: Add child process failed. " + ex.Message);
						Helpers.ShowDebug(ex.Message, false);
					}
				}
			} catch (Exception ex) {
				Helpers.Log("[ERROR]: Add child process failed. " + ex.Message);
				Helpers.ShowDebug(ex.Message, false);
			}
			return childs;
		}

	}
}

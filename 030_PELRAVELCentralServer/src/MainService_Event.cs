/*
 * Reacts to service-control, power, session, USB and disk notifications that arrive as raw byte
 * arrays. Each handler matches the bytes against fixed patterns, logs the match, refreshes
 * hardware or current-user data in DataCenter, stores the event in the registry and forwards it to
 * each loaded plugin whose _IPlugin is non-null. For power and session events, plugin delivery is
 * skipped when C_Features.IsSupportRelease is true. Before most plugin calls,
 * DataCenter.PlatformInfo is pushed through Transfer_StructData, so any refresh has to finish
 * first. USB changes are merged on one background thread, disk changes run on a pool task, and
 * both end by notifying the UI. EX_Cacls grants full control on two settings files when it is
 * constructed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CS_CommonAPI;

namespace PELRAVEL.CentralServer
{
	internal static class EX_EventHandler
	{
		#region // - - - - - Feature Definition - - - -
		/// <summary>
		/// Matched by exact length and content with SequenceEqual, so a longer or shorter array
		/// that starts with these bytes doesn't match.
		/// </summary>
		internal static byte[] CMD_SERVICE_CONTROL_STOP = new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 };
		internal static byte[] CMD_SERVICE_CONTROL_PAUSE = new byte[] { 0, 0, 0, 0, 0, 0, 0, 2 };
		internal static byte[] CMD_SERVICE_CONTROL_CONTINUE = new byte[] { 0, 0, 0, 0, 0, 0, 0, 3 };

		internal static byte[] CMD_PBT_APMSUSPEND = new byte[] { 4 };
		internal static byte[] CMD_PBT_APMRESUMESUSPEND = new byte[] { 7 };
		internal static byte[] CMD_PBT_APMPOWERSTATUSCHANGE = new byte[] { 16 };
		internal static byte[] CMD_PBT_APMRESUMEAUTOMATIC = new byte[] { 24 };

		/// <summary>
		/// CMD_WTS_SESSION_LOCK has the same content as CMD_PBT_APMRESUMESUSPEND. They don't clash
		/// because each is only compared inside its own handler.
		/// </summary>
		internal static byte[] CMD_WTS_SESSION_LOGON = new byte[] { 5 };
		internal static byte[] CMD_WTS_SESSION_LOGOFF = new byte[] { 6 };
		internal static byte[] CMD_WTS_SESSION_LOCK = new byte[] { 7 };
		internal static byte[] CMD_WTS_SESSION_UNLOCK = new byte[] { 8 };

		internal static byte[] CMD_USB_DBT_DEVICEARRIVAL = new byte[] { 8, 0, 0, 0 };
		internal static byte[] CMD_USB_DBT_DEVICEREMOVECOMPLETE = new byte[] { 8, 0, 0, 4 };
		#endregion

		#region // - - - - - Function Definition - - - -
		/// <summary>
		/// Logging only: an unknown pattern is printed as text through C_API.BytesToStr, and
		/// nothing else is changed.
		/// </summary>
		internal static void ServiceChange(byte[] ArrByteData)
		{
			if (ArrByteData.SequenceEqual(CMD_SERVICE_CONTROL_STOP))
			{
				C_Log.Print("Service Change : SERVICE_CONTROL_STOP.");
			}
			else if (ArrByteData.SequenceEqual(CMD_SERVICE_CONTROL_PAUSE))
				C_Log.Print("Service Change : SERVICE_CONTROL_PAUSE.");
			else if (ArrByteData.SequenceEqual(CMD_SERVICE_CONTROL_CONTINUE))
				C_Log.Print("Service Change : SERVICE_CONTROL_CONTINUE.");
			else
				C_Log.Print("Service Change : " + C_API.BytesToStr(ArrByteData) + ".");
		}

		/// <summary>
		/// Maps the bytes to a PowerEventType. Only a known pattern triggers the refresh, the
		/// registry write and plugin delivery. Any exception is caught and logged between the Start
		/// and End lines, so it never reaches the caller.
		/// </summary>
		internal static void PowerChange(byte[] ArrByteData)
		{
			// Holds the name of the plugin being called, so the catch block can say which plugin
			// threw. It stays empty if the failure happens before the plugin loop.
			string str_POLine = "";
			PowerEventType enumPowerAct = 0;
			
			C_Log.Print("Power Change Event - Start.");
			try
			{
				#region // - - - - - power action - - - -

				if (ArrByteData.SequenceEqual(CMD_PBT_APMSUSPEND) == true)
				{
					C_Log.Print("Power Change : PBT_APMSUSPEND.");
					enumPowerAct = PowerEventType.PBT_APMSUSPEND;
				}
				else if (ArrByteData.SequenceEqual(CMD_PBT_APMRESUMESUSPEND) == true)
				{
					C_Log.Print("Power Change : PBT_APMRESUMESUSPEND.");
					enumPowerAct = PowerEventType.PBT_APMRESUMESUSPEND;
				}
				else if (ArrByteData.SequenceEqual(CMD_PBT_APMPOWERSTATUSCHANGE) == true)
				{
					C_Log.Print("Power Change : PBT_APMPOWERSTATUSCHANGE.");
					enumPowerAct = PowerEventType.PBT_APMPOWERSTATUSCHANGE;
				}
				else if (ArrByteData.SequenceEqual(CMD_PBT_APMRESUMEAUTOMATIC) == true)
				{
					C_Log.Print("Power Change : PBT_APMRESUMEAUTOMATIC.");
					enumPowerAct = PowerEventType.PBT_APMRESUMEAUTOMATIC;
				}
				else
					C_Log.Print("Power Change : " + C_API.BytesToStr(ArrByteData) + ".");


				// An unmatched pattern leaves the value at 0, so the whole block is skipped. For
				// example, {24} sets PBT_APMRESUMEAUTOMATIC, while {99} only logs.
				if (enumPowerAct > 0)
				{
					// After an automatic resume, kernel and hardware data are read again and
					// PlatformInfo is rebuilt before plugins receive it. The order matters:
					// GetKernelInfo fills _KernelInfo, which QueryDevice then reads.
					if (enumPowerAct == PowerEventType.PBT_APMRESUMEAUTOMATIC)
					{
						DLL.GetKernelInfo(ref DataCenter._KernelInfo);
						EX_HWInfo.QueryDevice(DataCenter._KernelInfo, EX_HWInfo.QueryType.ALL);
						C_ExFeatures.UpdatePlatformInfo();
					}

					// Stores the event as a DWORD under "Event", together with a local-time stamp
					// that includes milliseconds.
					C_Registry.SetKeyValue("Event", "PowerChange", enumPowerAct, Microsoft.Win32.RegistryValueKind.DWord);
					C_Registry.SetKeyValue("Event", "PowerChangeTicks", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Microsoft.Win32.RegistryValueKind.String);


					#region // - - - - - plugin transfer - - - -
					// There is no per-plugin try here, so an exception from one plugin ends the
					// loop and later plugins miss this event.
					if (C_Features.IsSupportRelease == false)
					{
						for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
						{
							if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
							{
								str_POLine = DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName;
								DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
								DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Power_Event_Arrived(enumPowerAct);
							}
						}
					}
					#endregion
				}
				#endregion
			}
			catch (Exception ex)
			{
				C_Log.Print("Power Change Event - [" + str_POLine + "] Error : " + ex.Message);
			}
			C_Log.Print("Power Change Event - End.");
		}


		/// <summary>
		/// Maps the bytes to a WTSSESSION_CHANGE, updates the current-user state and notifies
		/// plugins. Only LOGON, UNLOCK and LOCK change state; LOGOFF is logged and then falls
		/// through the switch with no action.
		/// </summary>
		internal static void SessionChange(byte[] ArrByteData)
		{
			string CMD_SCLine = "";

			C_Log.Print("Session Change Event - Start.");

			try
			{
				WTSSESSION_CHANGE enumSessionAct = 0;

				#region // - - - - - ArrByteData - - - -
				if (ArrByteData.SequenceEqual(CMD_WTS_SESSION_LOGON) == true)
				{
					C_Log.Print("Session Change : WTS_SESSION_LOGON.");
					enumSessionAct = WTSSESSION_CHANGE.WTS_SESSION_LOGON;
				}
				else if (ArrByteData.SequenceEqual(CMD_WTS_SESSION_LOGOFF) == true)
				{
					C_Log.Print("Session Change : WTS_SESSION_LOGOFF.");
					enumSessionAct = WTSSESSION_CHANGE.WTS_SESSION_LOGOFF;
				}
				else if (ArrByteData.SequenceEqual(CMD_WTS_SESSION_LOCK) == true)
				{
					C_Log.Print("Session Change : WTS_SESSION_LOCK.");
					enumSessionAct = WTSSESSION_CHANGE.WTS_SESSION_LOCK;
					// A lock also cuts the sync server connection, right away and before any other
					// session handling.
					EX_SyncServer.InterruptConnect();
                }
				else if (ArrByteData.SequenceEqual(CMD_WTS_SESSION_UNLOCK) == true)
				{
					C_Log.Print("Session Change : WTS_SESSION_UNLOCK.");
					enumSessionAct = WTSSESSION_CHANGE.WTS_SESSION_UNLOCK;
				}
				else
					C_Log.Print("Session Change : " + C_API.BytesToStr(ArrByteData) + ".");
				#endregion


				// Stays 0 for unknown patterns, and then nothing past the logging runs.
				if (enumSessionAct > 0)
                {
					if (enumSessionAct == WTSSESSION_CHANGE.WTS_SESSION_LOGON)
					{
						// only HW no need resend
						if (C_ExFeatures.CheckExist_TerminalServer() == false)
						{
							C_Log.Print("ReSend Power Event : PBT_APMRESUMEAUTOMATIC");

							// Unlike the main plugin loops, each resend call has its own try, so a
							// failing plugin doesn't stop the others. PlatformInfo isn't pushed
							// first here.
							if (C_Features.IsSupportRelease == false)
							{
								for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
								{
									try
									{
										if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
											DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Power_Event_Arrived(PowerEventType.PBT_APMRESUMEAUTOMATIC);
									}
									catch (Exception ex)
									{
										C_Log.Print("ReSend Power Event [" + DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName + "] Error : " + ex.Message);
									}
								}
							}
						}
					}

					#region // - - - - - CurUser' info update - - - -
					// LOGON and UNLOCK reload the current user and relaunch helpers. LOCK clears
					// the user fields. Both branches record the event and forward it to plugins,
					// but only after the state change, so plugins see the updated PlatformInfo.
					switch (enumSessionAct)
					{
						case WTSSESSION_CHANGE.WTS_SESSION_LOGON:
						case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
							DataCenter._Common.DetectCurName();

							#region // - - - - - Watch UI type (PELRAVEL.Central.Client.exe) App Uninstall - - - -
							C_ExFeatures.Watch_UI_Uninstall();
							#endregion

							C_ExFeatures.Launch_TerminalServer();
							C_Registry.SetKeyValue("Event", "SessionChange", enumSessionAct, Microsoft.Win32.RegistryValueKind.DWord);
							C_Registry.SetKeyValue("Event", "SessionChangeTicks", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Microsoft.Win32.RegistryValueKind.String);
							if (DataCenter._ProcessWatcher != null)
                            {
								DataCenter._ProcessWatcher.ResumeRegisterComponent();
							}

							#region // - - - - - plugin transfer - - - -
							if (C_Features.IsSupportRelease == false)
							{
								for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
								{
									if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
									{
										CMD_SCLine = DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName;
										DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
										DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.SESSIONCHANGE(enumSessionAct);
									}
								}
							}
							#endregion
							break;

						case WTSSESSION_CHANGE.WTS_SESSION_LOCK:
							// Resets every current-user field and drops the user token handle, so
							// no user stays attached while the session is locked.
							DataCenter.PlatformInfo.CurAccountStatus = 1;
							DataCenter.PlatformInfo.CurUser = "";
							DataCenter.PlatformInfo.CurUserProfilePath = "";
							DataCenter.PlatformInfo.CurUserSID = "";
							DataCenter.PlatformInfo.CurUserIsAdmin = false;
							DataCenter.PlatformInfo.CurAccountType = Enum_AccountType.None;
							DataCenter.hCurUserToken = IntPtr.Zero;

							C_Registry.SetKeyValue("Event", "SessionChange", enumSessionAct, Microsoft.Win32.RegistryValueKind.DWord);
							C_Registry.SetKeyValue("Event", "SessionChangeTicks", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Microsoft.Win32.RegistryValueKind.String);

							#region // - - - - - plugin transfer - - - -
							if (C_Features.IsSupportRelease == false)
							{
								for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
								{
									if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
									{
										CMD_SCLine = DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName;
										DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
										DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.SESSIONCHANGE(enumSessionAct);
									}
								}
							}
							#endregion
							break;
					}
					#endregion
				}
			}
			catch(Exception ex)
            {
				C_Log.Print("Session Change Event - [" + CMD_SCLine + "] Error : " + ex.Message);

			}
			C_Log.Print("Session Change Event - End.");
		}

		/// <summary>
		/// Non-null while a USB detection thread runs. It lets only one such thread exist at a
		/// time.
		/// </summary>
		private static Thread Thread_USB_DelayTrigger = null;
		/// <summary>
		/// Set by each USB event and cleared by the detection loop. If a new event arrives during a
		/// pass, the loop runs one more pass.
		/// </summary>
		private static bool IsNewArrival_USB = false;

		/// <summary>
		/// Returns at once. Events that come while a thread is running only set the flag, so a
		/// burst of arrivals becomes a few detection passes instead of one per event.
		/// </summary>
		internal static void USBDeviceChange(byte[] ArrByteData)
		{
			try
            {
				IsNewArrival_USB = true;
				if (Thread_USB_DelayTrigger == null)
                {
					// The thread keeps the byte array of the event that started it. Later events
					// in the same burst don't replace it, so that first array is what the UI
					// receives at the end.
					Thread_USB_DelayTrigger = new Thread(() => Detect_USB_Device(ArrByteData));
					Thread_USB_DelayTrigger.Start();
				}
			}
			catch(Exception)
            {
            }
        }

		/// <summary>
		/// Runs on the background thread. Each pass waits one second to let a burst settle,
		/// refreshes HID data and the skin settings, then pushes PlatformInfo and the USB command
		/// to every plugin.
		/// </summary>
		internal static void Detect_USB_Device(byte[] ArrByteData)
        {
			try
            {
				while (IsNewArrival_USB == true)
				{
					C_Log.Print("Begin detect USB device data.");
					Thread.Sleep(1000);

					// Cleared before the refresh rather than after, so an event that lands while
					// the refresh runs sets the flag again and forces another pass.
					IsNewArrival_USB = false;
					DLL.GetKernelInfo(ref DataCenter._KernelInfo);
					EX_HWInfo.QueryDevice(DataCenter._KernelInfo, EX_HWInfo.QueryType.HID);
					EX_HWInfo.QueryHIDInfo_Ext();
					EX_SkinEngine.Parse();
					C_Log.Print("End detect USB device data.");

					// - - - - - - - - - - - - - - -

					C_Log.Print("Begin transfer USB device data.");
					C_ExFeatures.UpdatePlatformInfo();

					for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
					{
						if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
						{
							try
							{
								DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
								DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_Command(C_Features.CMD_USB_DeviceChange);
							}
							catch (Exception ex)
							{
								C_Log.Print("Detect USB Device - [" + DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName + "], Error: " + ex.Message);
							}
						}
					}

					C_Log.Print("End transfer USB device data.");
				}

                // Reset on both the normal and the error path, so the next USB event can start a
                // new thread.
                Thread_USB_DelayTrigger = null;
                // The UI is notified once, after the last pass, not once per event.
                EX_SyncClient.SendToUI(9999, 9999, C_Features.Event_USBDeviceChange, ArrByteData);
            }
			catch (Exception ex)
			{
                Thread_USB_DelayTrigger = null;
                C_Log.Print("Detect USB Device, Error: " + ex.Message);
			}
        }

        /// <summary>
        /// Each call starts its own pool task with no merging, so overlapping disk events can run
        /// refreshes at the same time. Errors from the task are swallowed.
        /// </summary>
        internal static void DiskChange(byte[] ArrByteData)
        {
            Task.Run(() =>
            {
                try
                {
                    C_Log.Print("Begin detect disk device data.");

                    DLL.GetKernelInfo(ref DataCenter._KernelInfo);
                    EX_HWInfo.QueryDevice(DataCenter._KernelInfo, EX_HWInfo.QueryType.DISKDRIVE);

                    C_Log.Print("End detect disk device data.");

                    // - - - - - - - - - - - - - - -

                    C_Log.Print("Begin transfer disk device data.");

                    C_ExFeatures.UpdatePlatformInfo();

                    for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_SDK.Count; i++)
                    {
                        if (DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin != null)
                        {
                            try
                            {
                                DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
                                DataCenter.DynamicLoading.List_IPlugin_SDK[i]._IPlugin.Transfer_Command(C_Features.Event_DiskChange);
                            }
                            catch (Exception ex)
                            {
                                C_Log.Print("  Transfer disk device [" + DataCenter.DynamicLoading.List_IPlugin_SDK[i].ComponentName + "], Error: " + ex.Message);
                            }
                        }
                    }

                    C_Log.Print("End transfer disk device data.");
                    EX_SyncClient.SendToUI(9999, 9999, C_Features.Event_DiskChange, ArrByteData); 
                }
                catch (Exception)
                {

                }
            });
        }
        #endregion
    }


	/// <summary>
	/// Grants full-control rights on two settings files under the common application-data folder.
	/// </summary>
	internal class EX_Cacls
	{
		/// <summary>
		/// Each file is handled in its own try, so a missing file or a failed ACL change on one
		/// doesn't stop the other.
		/// </summary>
		internal EX_Cacls()
		{
			try
			{
				string str_FN = string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\DCv2\Disable_CloseMinimize.dat");
				if (System.IO.File.Exists(str_FN) == true)
					SetAccessRights(str_FN);
			}
			catch { }

			try
			{
				string str_FN = string.Format("{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\DCv2\DisableStartup_PELRAVEL_Center.dat");
				if (System.IO.File.Exists(str_FN) == true)
					SetAccessRights(str_FN);
			}
			catch { }
		}

		/// <summary>
		/// For every access rule read through NTAccount names, including inherited rules, that
		/// isn't exactly FullControl, an allow FullControl rule is added for that identity. A deny
		/// rule that isn't FullControl also leads to an allow rule being added.
		/// </summary>
		internal void SetAccessRights(string fileName)
		{
			System.Security.AccessControl.FileSecurity fileSecurity = System.IO.File.GetAccessControl(fileName);
			var rules = fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));

			foreach (System.Security.AccessControl.FileSystemAccessRule rule in rules)
			{
				string identity = rule.IdentityReference.Value;

				//permission
				if (rule.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
				{
					// The ACL is read again and written back once per matching rule, so each grant
					// is saved before the next rule is handled.
					System.Security.AccessControl.FileSecurity fSecurity = System.IO.File.GetAccessControl(fileName);
					System.Security.AccessControl.FileSystemAccessRule _rule = new System.Security.AccessControl.FileSystemAccessRule(identity, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
					fSecurity.AddAccessRule(_rule);
					System.IO.File.SetAccessControl(fileName, fSecurity);
				}
			}
		}
	}
}

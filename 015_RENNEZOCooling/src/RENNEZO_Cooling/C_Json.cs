/*
 * Keeps a list of fan-sync profiles consistent between a JSON string read from the current user's
 * registry, the shared settings in DataCenter and its AI cooling object, and a client connection.
 * Parse_SycFANData loads the JSON and copies the profile at DataCenter.iCurIndex into DataCenter.
 * When nothing usable is stored, it builds five default profiles and sends them instead.
 * Save_SycFANData serializes the list, sends it behind a six-byte command prefix and caches the
 * JSON in DataCenter.ProfileData, which CheckProfile and RestoreProfile compare against or copy
 * from. InPut_Profile and Onput_Profile exchange a single profile as JSON, and InPut_Profile needs
 * the list to be filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RENNEZO_Cooling
{
	internal class C_Json
	{
		/// <summary>
		/// Profiles held in memory, always indexed by DataCenter.iCurIndex. The whole list object
		/// is replaced by the deserialized or default list rather than copied into.
		/// </summary>
		internal static List<StructData_SyncFan.StructData_Content> List_Profile_SycFAN = new List<StructData_SyncFan.StructData_Content>();

		/// <summary>
		/// Loads the profiles and applies the selected one to DataCenter. If the stored data is
		/// blank or has no profiles, it creates defaults and pushes them to the client, so the
		/// client and the cache agree.
		/// </summary>
		internal static void Parse_SycFANData()
		{
			// Cleared first so that a failed parse leaves an empty list rather than stale
			// profiles.
			List_Profile_SycFAN.Clear();
			try
			{
				DataCenter.ProfileData = CS_CommonAPI.C_Registry.GetKeyValue("Component\\AI Cooling\\Data", DataCenter.PlatformInfo.CurUser);
				if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
				{
					StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
					if (structData_SyncFan != null)
					{
						if (structData_SyncFan.Content != null && structData_SyncFan.Content.Count > 0)
						{
							// A negative index means no profile is chosen yet, so the stored
							// _Profile picks one. An index already set, for example 2, is kept
							// even when the stored _Profile differs.
							if (DataCenter.iCurIndex < 0)
							{
								DataCenter.iCurIndex = structData_SyncFan._Profile;
							}
							List_Profile_SycFAN = structData_SyncFan.Content;
							// _Enabled is an int flag, and any value above 0 turns GPU sync on.
							DataCenter.ControlGPUSyncFan = List_Profile_SycFAN[DataCenter.iCurIndex]._Enabled > 0;
							DataCenter.CurrentMode = List_Profile_SycFAN[DataCenter.iCurIndex]._Mode;
							for (int i = 0;i < 10;i++)
							{
								// Only an exact 1 marks a fan as selected; 0 or any other value
								// reads as false.
								DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] = List_Profile_SycFAN[DataCenter.iCurIndex]._SYSFan[i] == 1;
							}
							// Each curve has three temperature/duty pairs, for both CPU and GPU.
							for (int j = 0;j < 3;j++)
							{
								DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_T[j];
								DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_D[j];
								DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_T[j];
								DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_D[j];
							}
						}
						else
						{
							// The JSON parsed but holds no profiles, so this takes the same
							// default path as when nothing was stored.
							if (DataCenter.iCurIndex < 0)
							{
								DataCenter.iCurIndex = 0;
							}
							structData_SyncFan = new StructData_SyncFan
							{
								_Profile = DataCenter.iCurIndex,
								Content = new List<StructData_SyncFan.StructData_Content>()
							};
							// Builds five identical defaults from the current wizard state, each
							// with sync off and _Mode 1.
							for (int k = 0;k < 5;k++)
							{
								DataCenter.ControlGPUSyncFan = false;
								StructData_SyncFan.StructData_Content item = new StructData_SyncFan.StructData_Content
								{
									_Mode = 1,
									_SYSFan = new int[10]
								};
								for (int l = 0;l < 10;l++)
								{
									// Defaults take their fan selection from SysFanCheck, not from
									// SysFanGroup.
									item._SYSFan[l] = DataCenter._CoolingWizard_AI_Cooling.SysFanCheck[l];
								}
								item._CPU_Level_T = new int[3];
								item._CPU_Level_D = new int[3];
								item._GPU_Level_T = new int[3];
								item._GPU_Level_D = new int[3];
								for (int m = 0;m < 3;m++)
								{
									item._CPU_Level_T[m] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[m];
									item._CPU_Level_D[m] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[m];
									item._GPU_Level_T[m] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[m];
									item._GPU_Level_D[m] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[m];
								}
								structData_SyncFan.Content.Add(item);
							}
							List_Profile_SycFAN = structData_SyncFan.Content;
							// The UTF-8 JSON is copied after the first six bytes of the setting
							// command, and Array.Resize keeps those leading bytes. For example,
							// 200 bytes of JSON give a 206-byte command.
							byte[] bytes = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
							Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Setting, 6 + bytes.Length);
							Array.Copy(bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Setting, 6, bytes.Length);
							// The setting data goes out before the update-profile command.
							CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Setting);
							CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_UpdateProfile);
							// Caches the sent JSON so that CheckProfile and RestoreProfile compare
							// against what was pushed, not against the registry.
							DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);
						}
					}
				}
				else
				{
					// The registry value is missing or blank, so defaults are built and sent the
					// same way as above.
					if (DataCenter.iCurIndex < 0)
					{
						DataCenter.iCurIndex = 0;
					}
					StructData_SyncFan structData_SyncFan = new StructData_SyncFan
					{
						_Profile = DataCenter.iCurIndex,
						Content = new List<StructData_SyncFan.StructData_Content>()
					};
					for (int kk = 0;kk < 5;kk++)
					{
						DataCenter.ControlGPUSyncFan = false;
						StructData_SyncFan.StructData_Content item2 = new StructData_SyncFan.StructData_Content
						{
							_Mode = 1,
							_SYSFan = new int[10]
						};
						for (int l = 0;l < 10;l++)
						{
							item2._SYSFan[l] = DataCenter._CoolingWizard_AI_Cooling.SysFanCheck[l];
						}
						item2._CPU_Level_T = new int[3];
						item2._CPU_Level_D = new int[3];
						item2._GPU_Level_T = new int[3];
						item2._GPU_Level_D = new int[3];
						for (int n = 0;n < 3;n++)
						{
							item2._CPU_Level_T[n] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[n];
							item2._CPU_Level_D[n] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[n];
							item2._GPU_Level_T[n] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[n];
							item2._GPU_Level_D[n] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[n];
						}
						structData_SyncFan.Content.Add(item2);
					}
					List_Profile_SycFAN = structData_SyncFan.Content;
					byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
					Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Setting, 6 + bytes2.Length);
					Array.Copy(bytes2, 0, DataCenter.CMD_Setkey_AI_Cooling_Setting, 6, bytes2.Length);
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Setting);
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_UpdateProfile);
					DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);
				}
			}
			catch (Exception ex)
			{
				// Any exception is only logged, for example an iCurIndex past the end of Content.
				// DataCenter and the list keep whatever had been assigned before the failure.
				DataCenter.Print("Parse_SycFANData : " + ex.Message);
			}
		}

		/// <summary>
		/// Sends the in-memory profiles, or five defaults if there are none, to the client and
		/// caches the JSON. It then tells the Cooling Wizard module whether the main settings
		/// differ from that cache. With bprofile false, _Profile is left unset and the
		/// update-profile command is skipped.
		/// </summary>
		internal static void Save_SycFANData(bool bprofile = true)
		{
			try
			{
				StructData_SyncFan structData_SyncFan = new StructData_SyncFan();
				if (List_Profile_SycFAN != null && List_Profile_SycFAN.Count > 0)
				{
					if (bprofile)
					{
						structData_SyncFan._Profile = DataCenter.iCurIndex;
					}
					// Content is the same list object, so later edits to List_Profile_SycFAN also
					// change it.
					structData_SyncFan.Content = List_Profile_SycFAN;
				}
				else
				{
					// Fallback of five profiles. Only the one at iCurIndex carries the current
					// sync flag and mode; the others get sync off and mode 1. If iCurIndex is
					// outside 0 to 4, no profile matches.
					structData_SyncFan._Profile = DataCenter.iCurIndex;
					structData_SyncFan.Content = new List<StructData_SyncFan.StructData_Content>();
					for (int i = 0;i < 5;i++)
					{
						StructData_SyncFan.StructData_Content item = new StructData_SyncFan.StructData_Content
						{
							_SYSFan = new int[10]
						};
						if (i == DataCenter.iCurIndex)
						{
							item._Enabled = (DataCenter.ControlGPUSyncFan ? 1 : 0);
							item._Mode = DataCenter.CurrentMode;
						}
						else
						{
							item._Enabled = 0;
							item._Mode = 1;
						}
						for (int j = 0;j < 10;j++)
						{
							item._SYSFan[j] = DataCenter._CoolingWizard_AI_Cooling.SysFanCheck[j];
						}
						item._CPU_Level_T = new int[3];
						item._CPU_Level_D = new int[3];
						item._GPU_Level_T = new int[3];
						item._GPU_Level_D = new int[3];
						for (int k = 0;k < 3;k++)
						{
							item._CPU_Level_T[k] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[k];
							item._CPU_Level_D[k] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[k];
							item._GPU_Level_T[k] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[k];
							item._GPU_Level_D[k] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[k];
						}
						structData_SyncFan.Content.Add(item);
					}
				}
				// Uses the same framing as Parse_SycFANData: the JSON sits after the six leading
				// command bytes.
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan));
				Array.Resize(ref DataCenter.CMD_Setkey_AI_Cooling_Setting, 6 + bytes.Length);
				Array.Copy(bytes, 0, DataCenter.CMD_Setkey_AI_Cooling_Setting, 6, bytes.Length);
				CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_Setting);
				if (bprofile)
				{
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Setkey_AI_Cooling_UpdateProfile);
				}
				// The cache is updated before CheckProfile runs, so the notice compares the
				// current state against what was just sent.
				DataCenter.ProfileData = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan>(structData_SyncFan);
				// The message is "ComponentName;flag", with flag 1 when CheckProfile finds that
				// the sync flag or mode differs from the cached profile at iCurIndex, and 0
				// otherwise.
				DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, (CheckProfile(bMain: true) ? 1 : 0)));
			}
			catch (Exception ex)
			{
				DataCenter.Print("Save_SycFANData : " + ex.Message);
			}
		}

		/// <summary>
		/// Replaces the selected profile with one parsed from JSON and applies it to DataCenter.
		/// Empty input does nothing. Nothing is sent or cached here; Save_SycFANData does that.
		/// </summary>
		internal static void InPut_Profile(string sInPut = "")
		{
			try
			{
				if (!string.IsNullOrEmpty(sInPut))
				{
					StructData_SyncFan.StructData_Content value = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan.StructData_Content>(sInPut);
					if (value == null)
					{
						DataCenter.Print("InPut_Profile : input could not be parsed");
						return;
					}
					// If iCurIndex is not a valid index, for example -1 or past the end, this
					// throws and the catch logs it.
					List_Profile_SycFAN[DataCenter.iCurIndex] = value;
					DataCenter.ControlGPUSyncFan = List_Profile_SycFAN[DataCenter.iCurIndex]._Enabled > 0;
					DataCenter.CurrentMode = List_Profile_SycFAN[DataCenter.iCurIndex]._Mode;
					for (int i = 0;i < 10;i++)
					{
						DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] = List_Profile_SycFAN[DataCenter.iCurIndex]._SYSFan[i] == 1;
					}
					for (int j = 0;j < 3;j++)
					{
						DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_T[j];
						DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._CPU_Level_D[j];
						DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_T[j];
						DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[j] = List_Profile_SycFAN[DataCenter.iCurIndex]._GPU_Level_D[j];
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.Print("InPut_Profile : " + ex.Message);
			}
		}

		/// <summary>
		/// Builds one profile from DataCenter's current state and returns it as JSON, mirroring
		/// what InPut_Profile reads. It returns an empty string when the AI cooling object is null
		/// or serialization fails.
		/// </summary>
		internal static string Onput_Profile()
		{
			string result = string.Empty;
			try
			{
				if (DataCenter._CoolingWizard_AI_Cooling != null)
				{
					StructData_SyncFan.StructData_Content structData_SyncFan = new StructData_SyncFan.StructData_Content
					{
						_Enabled = (DataCenter.ControlGPUSyncFan ? 1 : 0),
						_Mode = DataCenter.CurrentMode,
						_SYSFan = new int[10]
					};
					for (int i = 0;i < 10;i++)
					{
						// Fan selection is written as 1 or 0, matching the == 1 test used when
						// reading.
						structData_SyncFan._SYSFan[i] = (DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] ? 1 : 0);
					}
					structData_SyncFan._CPU_Level_T = new int[3];
					structData_SyncFan._CPU_Level_D = new int[3];
					structData_SyncFan._GPU_Level_T = new int[3];
					structData_SyncFan._GPU_Level_D = new int[3];
					for (int j = 0;j < 3;j++)
					{
						structData_SyncFan._CPU_Level_T[j] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[j];
						structData_SyncFan._CPU_Level_D[j] = DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[j];
						structData_SyncFan._GPU_Level_T[j] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[j];
						structData_SyncFan._GPU_Level_D[j] = DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[j];
					}
					result = CS_CommonAPI.EX_JSON.JSONSerializer<StructData_SyncFan.StructData_Content>(structData_SyncFan);
				}
			}
			catch (Exception ex)
			{
				DataCenter.Print("Onput_Profile : " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Returns true when the current settings differ from the cached JSON, or when the cache
		/// holds no usable profiles. With bMain it checks only the sync flag and mode; otherwise it
		/// checks the fans and the four curves. A negative iCurIndex or an exception returns false.
		/// </summary>
		internal static bool CheckProfile(bool bMain = false)
		{
			bool result = false;
			try
			{
				List<StructData_SyncFan.StructData_Content> list = new List<StructData_SyncFan.StructData_Content>();
				string keyValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\AI Cooling\\Data", DataCenter.PlatformInfo.CurUser);
				// Compares against DataCenter.ProfileData, not against the registry value read
				// just above.
				if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
				{
					StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
					if (structData_SyncFan != null)
					{
						if (structData_SyncFan.Content != null && structData_SyncFan.Content.Count > 0)
						{
							if (DataCenter.iCurIndex < 0)
							{
								result = false;
							}
							else
							{
								list = structData_SyncFan.Content;
								if (bMain)
								{
									// For example, ControlGPUSyncFan true with a stored _Enabled
									// of 0 gives true. The mode is checked only when the flags
									// match.
									if (DataCenter.ControlGPUSyncFan != list[DataCenter.iCurIndex]._Enabled > 0)
									{
										result = true;
									}
									else if (DataCenter.CurrentMode != list[DataCenter.iCurIndex]._Mode)
									{
										result = true;
									}
								}
								else
								{
									for (int i = 0;i < 10;i++)
									{
										// Stops at the first fan that differs. The curves are
										// checked only if all ten fans match.
										if (DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] != (list[DataCenter.iCurIndex]._SYSFan[i] == 1))
										{
											result = true;
											break;
										}
									}
									if (!result)
									{
										for (int j = 0;j < 3;j++)
										{
											// SequenceEqual compares whole arrays including their
											// length, so a stored array of a different length
											// counts as a change.
											if (!Enumerable.SequenceEqual(DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp, list[DataCenter.iCurIndex]._CPU_Level_T))
											{
												result = true;
												break;
											}
											if (!Enumerable.SequenceEqual(DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty, list[DataCenter.iCurIndex]._CPU_Level_D))
											{
												result = true;
												break;
											}
											if (!Enumerable.SequenceEqual(DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp, list[DataCenter.iCurIndex]._GPU_Level_T))
											{
												result = true;
												break;
											}
											if (!Enumerable.SequenceEqual(DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty, list[DataCenter.iCurIndex]._GPU_Level_D))
											{
												result = true;
												break;
											}
										}
									}
								}
							}
						}
						else
						{
							result = true;
						}
					}
					else
					{
						result = true;
					}
				}
				else
				{
					// A blank cache, like an empty or unparsable one above, counts as unsaved
					// changes.
					result = true;
				}
			}
			catch (Exception ex)
			{
				// Errors are reported as "no change".
				result = false;
				DataCenter.Print("CheckProfile : " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Copies the fan selection and curves of the cached profile at iCurIndex back into the AI
		/// cooling object, undoing unsaved edits. The sync flag and mode are not restored. It does
		/// nothing when the cache is blank, holds no profiles, or the index is negative.
		/// </summary>
		internal static void RestoreProfile()
		{
			try
			{
				List<StructData_SyncFan.StructData_Content> list = new List<StructData_SyncFan.StructData_Content>();
				string keyValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\AI Cooling\\Data", DataCenter.PlatformInfo.CurUser);
				if (!string.IsNullOrWhiteSpace(DataCenter.ProfileData))
				{
					StructData_SyncFan structData_SyncFan = CS_CommonAPI.EX_JSON.JSONDeSerializer<StructData_SyncFan>(DataCenter.ProfileData);
					// An index past the end still passes this guard, throws below, and is logged.
					if (structData_SyncFan != null && structData_SyncFan.Content != null && structData_SyncFan.Content.Count > 0 && DataCenter.iCurIndex > -1)
					{
						list = structData_SyncFan.Content;
						for (int i = 0;i < 10;i++)
						{
							DataCenter._CoolingWizard_AI_Cooling.SysFanGroup[i] = list[DataCenter.iCurIndex]._SYSFan[i] == 1;
						}
						for (int j = 0;j < 3;j++)
						{
							DataCenter._CoolingWizard_AI_Cooling.Array_CPUTemp[j] = list[DataCenter.iCurIndex]._CPU_Level_T[j];
							DataCenter._CoolingWizard_AI_Cooling.Array_CPUDuty[j] = list[DataCenter.iCurIndex]._CPU_Level_D[j];
							DataCenter._CoolingWizard_AI_Cooling.Array_GPUTemp[j] = list[DataCenter.iCurIndex]._GPU_Level_T[j];
							DataCenter._CoolingWizard_AI_Cooling.Array_GPUDuty[j] = list[DataCenter.iCurIndex]._GPU_Level_D[j];
						}
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.Print("RestoreProfile : " + ex.Message);
			}
		}
	}
}

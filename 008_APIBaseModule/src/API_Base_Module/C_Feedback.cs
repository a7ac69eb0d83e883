/*
 * Turns a raw request byte array into a reply byte array. DataResponse tests the request's leading
 * bytes against the command prefixes below, in a fixed order, and the first match wins. Get
 * commands reply with JSON or a number as text. Set commands strip the two-byte prefix and pass
 * the remaining bytes, decoded as a string, to UserScenario, DataCenter, C_GamingMode or
 * P_CreatorMode, then reply "1". The isNewCreator flag chooses between DataCenter's game and
 * creator models, decoded as UTF-8, and the static lists, decoded as ASCII. setRecord keeps a
 * per-key request count in the registry.
 */
using CS_CommonAPI;
using GameCenter;
using Microsoft.Win32;
using NamedPipeClientLib;
using UC_Base_Module;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace API_Base_Module
{
	internal static class C_Feedback
	{
		/// <summary>
		/// Two-byte command prefixes, compared byte for byte with the start of a request; only the
		/// order of the tests in DataResponse decides which handler runs, not the numeric values.
		/// </summary>
		private static byte[] CMD_Release = new byte[] { 255, 255 };

		private static byte[] CMD_GetGameData = new byte[] { 0, 1 };

		private static byte[] CMD_SetGameData = new byte[] { 0, 2 };

		private static byte[] CMD_GetTrueColorData = new byte[] { 0, 3 };

		private static byte[] CMD_SetTrueColorData = new byte[] { 0, 4 };

		private static byte[] CMD_GetScenarioData = new byte[] { 0, 5 };

		private static byte[] CMD_SetScenarioData = new byte[] { 0, 6 };

		private static byte[] CMD_GetOC_Data = new byte[] { 0, 7 };

		private static byte[] CMD_SetOC_Data = new byte[] { 0, 8 };

		private static byte[] CMD_GetCreatorData = new byte[] { 0, 9 };

		private static byte[] CMD_SetCreatorData = new byte[] { 0, 16 };

		private static byte[] CMD_ReportStatusISV = new byte[] { 0, 17 };

		private static byte[] CMD_SetScenarioMode = new byte[] { 0, 18 };

		private static byte[] CMD_GeneralSettings = new byte[] { 0, 19 };

		private static byte[] CMD_SetOSD_Reg = new byte[] { 0, 20 };

		private static byte[] CMD_SetFanAdvanced = new byte[] { 0, 21 };

		private static byte[] CMD_GetKB = new byte[] { 0, 22 };

		private static byte[] CMD_GetPB = new byte[] { 0, 23 };

		private static byte[] CMD_SetFanRegedit = new byte[] { 0, 24 };

		private static byte[] CMD_DelCreatorData = new byte[] { 0, 25 };

		private static byte[] CMD_ReLoadCreatorData = new byte[] { 0, 32 };

		private static byte[] CMD_TouhPadData = new byte[] { 0, 33 };

		private static byte[] CMD_SetTouchPadGameData = new byte[] { 0, 34 };

		private static byte[] SetUserData = new byte[] { 0, 35 };

		private static byte[] CMD_Release_UWP = new byte[] { 0, 36 };

		/// <summary>
		/// These three differ only in their last byte (3, 1, 2), so DataResponse compares all eight
		/// bytes to tell them apart.
		/// </summary>
		private static byte[] CMD_FanData = new byte[] { 2, 0, 0, 9, 1, 7, 0, 3 };

		private static byte[] CMD_FanCoolerBoostON = new byte[] { 2, 0, 0, 9, 1, 7, 0, 1 };

		private static byte[] CMD_FanCoolerBoostOFF = new byte[] { 2, 0, 0, 9, 1, 7, 0, 2 };

		/// <summary>
		/// Returns the reply bytes for one request. An empty request, an unmatched prefix or any
		/// exception thrown by a handler yields an empty array, which callers cannot tell apart
		/// from a failed command. The "1" reply only means no exception was thrown.
		/// </summary>
		internal static byte[] DataResponse(byte[] RequestData, bool isNewCreator = false)
		{
			if (RequestData.Length == 0)
			{
				return new byte[0];
			}
			byte[] array;
			try
			{
				// The fan-speed query is tested first and over eight bytes; the reply is the ASCII
				// text returned by GetFanSpeed.
				if (C_API.CompareBytes(RequestData, C_Feedback.CMD_FanData, 0, 8) == 0)
				{
					string @string = UserScenario.GetFanSpeed();
					array = Encoding.ASCII.GetBytes(@string);
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetGameData, 0, 2) == 0)
				{
					if (isNewCreator)
					{
						// The first request only sets FisrLoad and serves the data as already
						// loaded. Every later request re-parses game data, installed state,
						// registry and status, in that order, before serializing.
						if (DataCenter._Gaming_Mode.FisrLoad)
						{
							DataCenter._Gaming_Mode.Parse_GameDataValue();
							DataCenter._Gaming_Mode.Parse_Installed();
							DataCenter._Gaming_Mode.Parse_Reg();
							DataCenter._Gaming_Mode.Parse_Status();
						}
						else
						{
							DataCenter._Gaming_Mode.FisrLoad = true;
						}
						array = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Online_GameData>(DataCenter._Gaming_Mode.GameData));
					}
					else
					{
						array = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<GameDataList>(C_GamingMode.GameList));
					}
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_TouhPadData, 0, 2) == 0)
				{
					array = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<TouchPad>(DataCenter._Gaming_Mode.touchPad));
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.SetUserData, 0, 2) == 0)
				{
					// The payload is everything after the two-byte prefix: a 10-byte request gives
					// an 8-byte array copied from offset 2, and a request of exactly two bytes
					// gives an empty payload.
					byte[] array2 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array2, 0, array2.Length);
					DataCenter._Gaming_Mode.SetUserData(Encoding.UTF8.GetString(array2));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetTouchPadGameData, 0, 2) == 0)
				{
					byte[] array3 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array3, 0, array3.Length);
					DataCenter._Gaming_Mode.SetTouchData(Encoding.UTF8.GetString(array3));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetGameData, 0, 2) == 0)
				{
					if (isNewCreator)
					{
						byte[] array4 = new byte[RequestData.Length - 2];
						Array.Copy(RequestData, 2, array4, 0, array4.Length);
						DataCenter._Gaming_Mode.SetData(Encoding.UTF8.GetString(array4));
					}
					else
					{
						byte[] array5 = new byte[RequestData.Length - 2];
						Array.Copy(RequestData, 2, array5, 0, array5.Length);
						C_GamingMode.SetData(Encoding.ASCII.GetString(array5));
					}
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetScenarioData, 0, 2) == 0)
				{
					// GetScenarioIndex refreshes UserScenario.Scenario_Info before it is
					// serialized, so the reply reflects current state.
					UserScenario.GetScenarioIndex();
					array = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_Index>(UserScenario.Scenario_Info));
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetScenarioData, 0, 2) == 0)
				{
					byte[] array6 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array6, 0, array6.Length);
					UserScenario.SetScenarioIndex(Encoding.ASCII.GetString(array6));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetOC_Data, 0, 2) == 0)
				{
					UserScenario.GetOC_Data();
					array = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<User_DefalutData>(UserScenario.User_Data));
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetOC_Data, 0, 2) == 0)
				{
					byte[] array7 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array7, 0, array7.Length);
					UserScenario.SetOC_Data(Encoding.ASCII.GetString(array7));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetFanRegedit, 0, 2) == 0)
				{
					byte[] array8 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array8, 0, array8.Length);
					UserScenario.SetOC_FanReg(Encoding.ASCII.GetString(array8));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetFanAdvanced, 0, 2) == 0)
				{
					byte[] array9 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array9, 0, array9.Length);
					UserScenario.SetAdvanced_Data(Encoding.ASCII.GetString(array9));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetKB, 0, 2) == 0)
				{
					// The reply is the constant "1", not a brightness value; compare CMD_GetPB
					// below, which returns the number as text.
					UserScenario.GetCruurnetBrightness();
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetPB, 0, 2) == 0)
				{
					// The display brightness is sent as decimal ASCII text, so a value of 70
					// becomes the two bytes for "70".
					int brightnessValue = CDisplaySettings.GetBrightnessValue();
					array = Encoding.ASCII.GetBytes(brightnessValue.ToString());
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Release, 0, 2) == 0)
				{
					ColorTheme.SetColorThemeValue(2);
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GetCreatorData, 0, 2) == 0)
				{
					if (isNewCreator)
					{
						array = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Online_CreatorDataV2>(DataCenter._New_Creator.CreatorData));
					}
					else
					{
						array = Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<CreatorDataList>(P_CreatorMode.CreatorData));
					}
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetCreatorData, 0, 2) == 0)
				{
					byte[] array10 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array10, 0, array10.Length);
					if (isNewCreator)
					{
						DataCenter._New_Creator.SetData(Encoding.UTF8.GetString(array10));
					}
					else
					{
						P_CreatorMode.SetData(Encoding.ASCII.GetString(array10));
					}
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_ReportStatusISV, 0, 2) == 0)
				{
					byte[] array11 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array11, 0, array11.Length);
					P_CreatorMode.ReportData(Encoding.ASCII.GetString(array11));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetScenarioMode, 0, 2) == 0)
				{
					byte[] array12 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array12, 0, array12.Length);
					// The counter under key "1a" is incremented before any branch, so it also
					// counts requests that return early below.
					setRecord("1a");
					// On ADL systems with the Intelligent value set to 1, ACAChage is written as
					// 2. If gaming mode, or else creator mode, is present and trigger processes
					// are registered, the shift timer is stopped and gaming/creator mode runs. The
					// reply is then "1" without the payload's index ever being read.
					if (DataCenter.IsADL)
					{
						int keyIntValue = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent");
						if (1 == keyIntValue)
						{
							C_Registry.SetKeyValue("Component\\Base Module\\GeneralSetting", "ACAChage", "2", RegistryValueKind.DWord);
							if (DataCenter._Gaming_Mode != null && DataCenter._Gaming_Mode.existsGameingMode && DataCenter.Dictionary_Trigger_Special_Process.Count != 0)
							{
								UserScenario.shiftTimer.Stop();
								UserScenario.SetGamingCreatorMode_Run(true);
								return Encoding.ASCII.GetBytes("1");
							}
							if (DataCenter._New_Creator != null && DataCenter._New_Creator.existsGameingMode && !DataCenter._Gaming_Mode.existsGameingMode && DataCenter.Dictionary_Trigger_Special_Process.Count != 0)
							{
								UserScenario.shiftTimer.Stop();
								UserScenario.SetGamingCreatorMode_Run(true);
								return Encoding.ASCII.GetBytes("1");
							}
						}
					}
					// The payload is deserialized as Scenario_Index and its Index is stored in
					// DataCenter.scenarioIndex. Index -1 applies the full payload at once through
					// SetScenarioMode. Any other index stops and restarts shiftTimer, which resets
					// its countdown to the full interval.
					int index = EX_JSON.JSONDeSerializer<Scenario_Index>(Encoding.ASCII.GetString(array12)).Index;
					DataCenter.scenarioIndex = index;
					if (DataCenter.scenarioIndex == -1)
					{
						UserScenario.SetScenarioMode(Encoding.ASCII.GetString(array12), 0);
					}
					else
					{
						UserScenario.shiftTimer.Stop();
						UserScenario.shiftTimer.Start();
					}
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_FanCoolerBoostON, 0, 8) == 0)
				{
					UserScenario.setFan(2, true);
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_FanCoolerBoostOFF, 0, 8) == 0)
				{
					// Turning cooler boost off restores the scenario's fan mode; a Fan of -1 falls
					// back to mode 0.
					if (UserScenario.Scenario_Info.Fan == -1)
					{
						UserScenario.setFan(0, true);
					}
					else
					{
						UserScenario.setFan(UserScenario.Scenario_Info.Fan, true);
					}
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SetOSD_Reg, 0, 2) == 0)
				{
					byte[] array13 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array13, 0, array13.Length);
					UserScenario.SetOSD_Regedit(Encoding.ASCII.GetString(array13));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_DelCreatorData, 0, 2) == 0)
				{
					byte[] array14 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array14, 0, array14.Length);
					DataCenter._New_Creator.DeleteData(Encoding.UTF8.GetString(array14));
					array = Encoding.ASCII.GetBytes("1");
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_ReLoadCreatorData, 0, 2) == 0)
				{
					byte[] array15 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array15, 0, array15.Length);
					// Re-parses the creator data, installed state, registry and status, in that
					// order, then serializes the result, whereas CMD_GetCreatorData serializes
					// without re-parsing.
					DataCenter._New_Creator.Parse_CreatorData();
					DataCenter._New_Creator.Parse_Installed();
					DataCenter._New_Creator.Parse_Reg();
					DataCenter._New_Creator.Parse_Status();
					array = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Online_CreatorDataV2>(DataCenter._New_Creator.CreatorData));
				}
				else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_GeneralSettings, 0, 2) == 0)
				{
					byte[] array16 = new byte[RequestData.Length - 2];
					Array.Copy(RequestData, 2, array16, 0, array16.Length);
					// The payload is UTF-8 text split on ';' and needs at least two fields: a verb
					// followed by a setting name. An empty payload or a single field replies with
					// an empty array. An unknown verb runs no handler but still gets a reply.
					if (array16 != null && array16.Length != 0)
					{
						string[] array17 = Encoding.UTF8.GetString(array16).Split(';');
						if (array17 != null && array17.Length > 1)
						{
							switch (array17[0])
							{
							case "Get":
								DataCenter._generalSettings.Process_Get(array17);
								break;
							case "Set":
								DataCenter._generalSettings.Process_Set(array17);
								break;
							case "IsSupport":
								// IsSupport marks UWP as present; CMD_Release_UWP at the end
								// clears the flag again.
								DataCenter.exists_UWP = true;
								DataCenter._generalSettings.Process_IsSupport(array17);
								break;
							}
							// Polls every 500 ms until the handler's worker clears IsThreadBusy,
							// so that ResultCode is final. The loop has no upper bound, so the
							// reply waits as long as the flag stays set.
							while (DataCenter.IsThreadBusy)
							{
								Thread.Sleep(500);
							}
							if (!string.IsNullOrEmpty(DataCenter.ResultCode))
							{
								// The reply echoes the verb and setting name with the result
								// appended: "Get;Fan" with ResultCode "3" gives "Get;Fan;3", and
								// an empty ResultCode gives "Get;Fan;0".
								return Encoding.UTF8.GetBytes(string.Join(";", array17[0], array17[1], DataCenter.ResultCode));
							}
							return Encoding.UTF8.GetBytes(string.Join(";", array17[0], array17[1], 0));
						}
					}
					return new byte[0];
				}
				else
				{
					// This is the last prefix tested, so any request matching none of the commands
					// ends here with an empty reply.
					if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Release_UWP, 0, 2) != 0)
					{
						return new byte[0];
					}
					DataCenter.exists_UWP = false;
					array = Encoding.ASCII.GetBytes("1");
				}
			}
			catch
			{
				return new byte[0];
			}
			return array;
		}

		/// <summary>
		/// Increments a DWORD counter under the Record key. A stored -1 restarts the count at 1;
		/// otherwise the value is raised by one, so 4 becomes 5.
		/// </summary>
		private static void setRecord(string key)
		{
			int keyIntValue = C_Registry.GetKeyIntValue("Component\\Base Module\\Record", key);
			if (keyIntValue.ToString() == "-1")
			{
				C_Registry.SetKeyValue("Component\\Base Module\\Record", key, "1", RegistryValueKind.DWord);
			}
			else
			{
				keyIntValue++;
				C_Registry.SetKeyValue("Component\\Base Module\\Record", key, keyIntValue.ToString(), RegistryValueKind.DWord);
			}
		}
	}
}

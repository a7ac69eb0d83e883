/*
 * Acts as the plug-in entry object the host calls to detect hardware support, build the monitoring
 * control, theme and localise it, and route show, hide, language and version commands. MainEntry
 * must run first: it sets the support flags and the skin type, and creates the matching control.
 * MapToContent does one-time graphics detection, guarded by bEnter, and then places that control
 * into the host's Grid. Transfer_StructData and Transfer_Command later swap merged resource
 * dictionaries and start or abort the timer thread. All state is shared through DataCenter's
 * static members, so call order decides what each method sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Monitor
{
	/* Please do not modify this class name */
	public class PluginClass : IPlugin_UI
	{
		#region ===== Transfer -> ComponentID =====
		/// <summary>
		/// Stores the host-assigned ID in DataCenter, where later SendData calls and forwarded
		/// commands use it to address this component.
		/// </summary>
		public void ComponentID(int ID)
		{
			DataCenter.ComponentID = ID;
		}
		#endregion

		#region ===== Transfer -> ComponentName =====
		public string ComponentName()
		{
			return DataCenter.ComponentName;
		}
		#endregion

		#region ===== Transfer -> FeatureName =====
		public string[] FeatureName()
		{
			return DataCenter.FeatureName;
		}
		#endregion

		#region ===== Transfer -> DisplayName =====
		/// <summary>
		/// Refreshes the localised display name before returning it. When the resource is found,
		/// only element 0 of the existing array is overwritten. Otherwise the array is replaced by
		/// a fresh one-element fallback. Transfer_Command calls this again after a language switch,
		/// so the name follows the new dictionary.
		/// </summary>
		public string[] DisplayName()
		{
			if (Application.Current.TryFindResource("T_HM_Monitor") != null)
				DataCenter.DisplayName[0] = Convert.ToString(Application.Current.TryFindResource("T_HM_Monitor"));
			else
				DataCenter.DisplayName = new string[] { "Hardware Monitoring" };

			return DataCenter.DisplayName;
		}
		/// <summary>
		/// Any resource name containing "Title" returns the current display name instead of a
		/// lookup. For example, "Main_Title" yields DisplayName[0]. Other names resolve through
		/// application resources, and an unknown name returns an empty string rather than null.
		/// </summary>
		public string Transfer_MultiLang(string ResourceName)
		{
			string ResName = "";

			if (ResourceName.Contains("Title"))
			{
				ResName = DataCenter.DisplayName[0];
			}
			else if (Application.Current.TryFindResource(ResourceName) != null)
			{
				ResName = Convert.ToString(Application.Current.TryFindResource(ResourceName));
			}

			return ResName;
		}
		#endregion

		#region ===== Entry -> MainEntry =====
		/// <summary>
		/// Decides whether the UI is supported and creates exactly one of the two monitor controls.
		/// Clearing bEnter first re-arms the one-time setup in MapToContent for this session.
		/// </summary>
		public int MainEntry()
		{
			// Stays at its default unless the no-MB-and-no-VGA case sets 0, or the control's own
			// MainEntry supplies a value on the older command path.
			int Return = 901;
			DataCenter.bEnter = false;
			// Returns 0 immediately on a native Arm64 system, leaving bSupportUI and the controls
			// untouched.
			if (Arm64Checker.IsNativeArm64System())
			{
				DataCenter.Print("Arm64 System Detected, Monitor will not run.");
				return 0;
			}

			// A missing or blank registry value keeps the existing sSDK_Version. A present value
			// is parsed with Version's string constructor.
			var SDK_Version = C_Registry.GetKeyValue(@"Component\SDK", "Version");
			if (!string.IsNullOrWhiteSpace(SDK_Version))
			{
				DataCenter.sSDK_Version = new Version(SDK_Version);
			}
			Initialization.CreateMultiLang();
			// The first reply byte encodes the support bits. For example, 3 gives new-command
			// support, MB (bit 0 set) and VGA (value above 1). A value of 2 gives VGA only, 1
			// gives MB only, and 0 clears all three. A null reply leaves all three flags as they
			// were.
			Byte[] Rev_Support = C_Client.SendData(9999, DataCenter.CMD_CheckMB_VGASupport);
			if (Rev_Support != null)
			{
				DataCenter.IsSupportNewCMD = Rev_Support[0] > 0;
				DataCenter.SupportMB = ((Rev_Support[0] & 0x1) == 0x1);
				DataCenter.SupportVGA = (Rev_Support[0] > 0x1);
				if (DataCenter.SupportMB) DataCenter.Print($"Support MB");
				if (DataCenter.SupportVGA) DataCenter.Print($"Support VGA");
			}

			// NPU support comes from the registry flag being exactly 1 on the IsIntel branch. On
			// the other branch it comes from an engine query whose first byte must be at most 100.
			// A null reply counts as unsupported.
			if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
			{
				if (C_Registry.IsKeyNameExist(@"Component\Engine", "NPUInitial"))
				{
					DataCenter.SupportNPU = (C_Registry.GetKeyIntValue(@"Component\Engine", "NPUInitial") == 1);
				}
			}
			else
			{
				//Get AMD NPU Data
				Byte[] rev = C_Client.SendData(DataCenter.ComponentID, 9999, DataCenter.CMD_CommonEngine_GetAMDNPUInfo);
				if (rev != null && rev[0] <= 100)
				{
					DataCenter.SupportNPU = true;
				}
				else
				{
					DataCenter.SupportNPU = false;
				}
			}

			// The skin type picks which control gets built, and only that one is created here.
			// MapToContent later relies on the same type to call MainEntry on it and to attach it.
			DataCenter.controlMode.currType = DataCenter.SupportNPU ? DataCenter.eSkinType.NPU : DataCenter.eSkinType.General;
			switch (DataCenter.controlMode.currType)
			{
				case DataCenter.eSkinType.General:
					DataCenter.Monitor = new UC_Monitor_Main();
					break;
				case DataCenter.eSkinType.NPU:
					DataCenter.Monitor_NPU = new UC_Monitor_NPU();
					break;
			}

			// With the new command set, the control's MainEntry is deferred to the first
			// MapToContent call, and this method only rejects hardware with neither MB nor VGA.
			// Without it, the control's own MainEntry result becomes the return value.
			if (DataCenter.IsSupportNewCMD)
			{
				if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
					Return = 0;
			}
			else
			{
				switch (DataCenter.controlMode.currType)
				{
					case DataCenter.eSkinType.General:
						if (DataCenter.Monitor != null) Return = DataCenter.Monitor.MainEntry();
						break;
					case DataCenter.eSkinType.NPU:
						if (DataCenter.Monitor_NPU != null) Return = DataCenter.Monitor_NPU.MainEntry();
						break;
				}
				
				DataCenter.Print($"Monitor.MainEntry end");
				DataCenter.Print("=================================================================================");
			}
			// Any positive result enables theme handling in Transfer_StructData.
			DataCenter.bSupportUI = (Return > 0);

			return Return;
		}
		#endregion

		#region ===== Transfer -> MapToContent =====
		/// <summary>
		/// The block guarded by bEnter runs once per MainEntry. It runs the deferred control
		/// MainEntry and recomputes VGA support from the engine data and the platform's card list.
		/// Every call, including repeats, then attaches the control when the feature name is
		/// "Monitor".
		/// </summary>
		public void MapToContent(string FeatureName, Grid Grid_Content)
		{
			if (!DataCenter.bEnter)
			{
				DataCenter.bEnter = true;

				if (DataCenter.IsSupportNewCMD)
				{
					switch (DataCenter.controlMode.currType)
					{
						case DataCenter.eSkinType.General:
							// Assumes MainEntry already created the control for the current skin
							// type, because these calls have no null check.
							DataCenter.Monitor.MainEntry();
							break;
						case DataCenter.eSkinType.NPU:
							DataCenter.Monitor_NPU.MainEntry();
							break;
					}
					DataCenter.Print($"Monitor.MainEntry end");
					DataCenter.Print("=================================================================================");
				}
				///////////////////VGA Extreme//////////////////////
				Byte[] ba_VGA_EngineV2  = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);
				// Replies that are null, empty or a single byte count as failure and clear
				// SupportVGA.
				if (ba_VGA_EngineV2 != null && ba_VGA_EngineV2.Length > 1)
				{
					DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(ba_VGA_EngineV2));
					// With 1 to 99 card entries, VGA support is re-derived from the first card
					// whose manufacturer is known, and that card alone decides GPU_AISupport
					// through HM_TYPE 1. For example, if card 0 is Unknown and card 1 is known
					// with HM_TYPE 1, then SupportVGA and GPU_AISupport become true. A count of 0
					// or 100+ keeps the earlier flag.
					if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0)
					{
						DataCenter.SupportVGA = false;
						for (int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; i++)
						{
							if (DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Unknown)
							{
								DataCenter.SupportVGA = true;
								if (DataCenter.PlatformInfo.Graphics_CardSettings[i].HM_TYPE == 1)
								{
									DataCenter.GPU_AISupport = true;
								}
								break;
							}
						}
					}

					// A null or empty engine list overrides the card scan and disables VGA.
					// Otherwise the GPU count is the card-list count, but only while SupportVGA is
					// still true. For example, 2 cards with support gives 2, and without support
					// gives 0.
					if (DataCenter.VGA_EngineV2 == null)
					{
						DataCenter.GPU_TotalCounts = 0;
						DataCenter.SupportVGA = false;
						DataCenter.Print($"VGA_EngineV2 is null.");
					}
					else if (DataCenter.VGA_EngineV2.Count == 0)
					{
						DataCenter.GPU_TotalCounts = 0;
						DataCenter.SupportVGA = false;
						DataCenter.Print($"VGA_EngineV2 count is 0.");
					}
					else
					{
						DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
						DataCenter.Print($"AdapterCounts : {DataCenter.PlatformInfo.Graphics_CardSettings.Count.ToString(DataCenter.TheCulture)}");
					}
				}
				else
				{
					DataCenter.Print($"VGA Engine Get Data Fail.");
					DataCenter.SupportVGA = false;
				}
			}


			if (FeatureName == "Monitor")
			{
				if (DataCenter.SupportMB || DataCenter.SupportVGA)
				{
					// NPU support overrides the current skin type, so the NPU control is shown
					// whenever SupportNPU is set.
					if (DataCenter.SupportNPU)
						DataCenter.controlMode.currType = DataCenter.eSkinType.NPU;

					switch (DataCenter.controlMode.currType)
					{
						case DataCenter.eSkinType.General:
							if (DataCenter.Monitor == null) DataCenter.Monitor = new UC_Monitor_Main();
							// A WPF element may have only one parent, so the shared control is
							// detached from its previous panel. Without this, adding it to the new
							// Grid would throw.
							Panel aOldParent = DataCenter.Monitor.Parent as Panel;
							if (aOldParent != null)
								aOldParent.Children.Remove(DataCenter.Monitor);

							Grid_Content.Children.Add(DataCenter.Monitor);
							break;
						case DataCenter.eSkinType.NPU:
							if (DataCenter.Monitor_NPU == null) DataCenter.Monitor_NPU = new UC_Monitor_NPU();
							Panel aOldParentNPU = DataCenter.Monitor_NPU.Parent as Panel;
							if (aOldParentNPU != null)
								aOldParentNPU.Children.Remove(DataCenter.Monitor_NPU);

							Grid_Content.Children.Add(DataCenter.Monitor_NPU);
							break;
					}
				}
			}
		}
		#endregion

		#region ===== Entry -> Release =====
		/// <summary>
		/// Tears down the session by stopping the running flag, removing this assembly's merged
		/// dictionaries and aborting the timer thread. It then sends the same close command that
		/// Hide sends, and finally drops _CC_Data.
		/// </summary>
		public void Release()
		{
			DataCenter.IsRunning = false;

			DataCenter.Print($"Monitor Release");

			// Matching dictionaries are collected first and removed afterwards, because removing
			// inside the foreach would invalidate the enumerator.
			List<ResourceDictionary> dictsToRemove = new List<ResourceDictionary>();
			foreach (ResourceDictionary dict in Application.Current.Resources.MergedDictionaries)
			{
				if (dict.Source != null && dict.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/"))
				{
					dictsToRemove.Add(dict);
				}
			}
			for (int i = 0; i < dictsToRemove.Count; i++)
			{
				Application.Current.Resources.MergedDictionaries.Remove(dictsToRemove[i]);
			}

			//Exit All
			if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
			{
				DataCenter.Thread_Timer.Abort();
				DataCenter.Thread_Timer = null;
			}
            // The close message is the 8-byte header followed by the UTF-8 text, so the array
            // grows to 8 plus the text length. "DC_Close" is 8 bytes, giving a 16-byte command.
            byte[] cmd = Encoding.UTF8.GetBytes("DC_Close");
            byte[] ms_ms_cmd = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
            Array.Resize(ref ms_ms_cmd, 8 + cmd.Length);
            Array.Copy(cmd, 0, ms_ms_cmd, 8, cmd.Length);
            C_Client.SendData(9999, ms_ms_cmd);

            DataCenter.Print($"Monitor Release end");
			// Clearing this also silences the exception logging in Transfer_Command, which prints
			// only while _CC_Data is set.
			DataCenter._CC_Data = null;
        }
		#endregion

		#region ===== Transfer -> Transfer_StructData =====
		/// <summary>
		/// PlatformInfo is always stored, but theming runs only after MainEntry reported a
		/// supported UI. The current image dictionary is replaced at the same merge index, so its
		/// precedence relative to other dictionaries is kept. Values without a branch leave the
		/// current theme in place.
		/// </summary>
		public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
		{
			DataCenter.PlatformInfo = PlatformInfo;

			if (DataCenter.bSupportUI)
			{
				try
				{
					// The temperature unit is logged only when it changes, which keeps repeated
					// updates from flooding the log.
					if (DataCenter.CurrentDegree_Temp != DataCenter.PlatformInfo.Degree_Temperature)
					{
						DataCenter.Print($"Degree_Temperature : {DataCenter.PlatformInfo.Degree_Temperature.ToString(DataCenter.TheCulture)}");
						DataCenter.CurrentDegree_Temp = DataCenter.PlatformInfo.Degree_Temperature;
					}

					{
						//Theme Dark
						if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 21)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								// First throws when no dictionary from the Img folder is merged.
								// That exception is handled in the catch block, which adds the
								// theme instead of replacing one.
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}

						//Theme Light
						else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 22)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}

						//Theme Eva Dark
						else if (DataCenter.PlatformInfo.UI_Platform == 3)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}
						//Theme Eva Light
						else if (DataCenter.PlatformInfo.UI_Platform == 4)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}
						//Theme HighContrast
						else if (DataCenter.PlatformInfo.UI_Platform == 7)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}

						//Theme MonsterHunter
						else if (DataCenter.PlatformInfo.UI_Platform == 10)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}
						//Theme STALKER2
						else if (DataCenter.PlatformInfo.UI_Platform == 11)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}
						//Theme Disney
						else if (DataCenter.PlatformInfo.UI_Platform == 12)
						{
							DataCenter.Print($"UI_Platform : {DataCenter.PlatformInfo.UI_Platform.ToString(DataCenter.TheCulture)}");
							int Index = -1;
							{
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/Resources/Img/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Fallback path: the theme dictionary is appended rather than swapped, so it
					// sits last in the merge order and its keys take precedence. Unmapped
					// UI_Platform values default to Light.xaml here, unlike the try path, which
					// leaves them unchanged.
					DataCenter.Print($"Transfer_StructData : {ex.Message}");

					ResourceDictionary resourceDictionary = new ResourceDictionary();
					switch (DataCenter.PlatformInfo.UI_Platform)
					{
						case 1:
						case 6:
						case 14:
						case 21:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Dark.xaml"), UriKind.RelativeOrAbsolute);
							break;
						case 2:
						case 5:
						case 9:
						case 13:
						case 22:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
							break;
						case 3:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
							break;
						case 4:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
							break;

						case 7:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
							break;

						case 10:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
							break;
						case 11:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
							break;
						case 12:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Disney.xaml"), UriKind.RelativeOrAbsolute);
							break;
						default:
							resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/Resources/Img/Light.xaml"), UriKind.RelativeOrAbsolute);
							break;
					}

					Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
				}
			}
		}
		#endregion

		#region ===== Transfer -> Transfer_Command =====
		/// <summary>
		/// Dispatches on the first 8 bytes of the command against the known headers, and unmatched
		/// headers are ignored. The return value is always an empty array. Exceptions from any
		/// branch are caught and logged only while _CC_Data is set.
		/// </summary>
		public byte[] Transfer_Command(byte[] SourceData)
		{
			Byte[] Feedback_Data = new byte[0];

			try
			{
				if (SourceData != null)
				{
					if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Show, 0, 8) == 0)
					{
						//Open
						DataCenter.Print("Monitor Get Command : Show");

						// Resize keeps the shared command's 8-byte header and replaces whatever
						// payload followed it. For example, "DC_Launch" makes a 17-byte command.
						Byte[] a_cmd = Encoding.UTF8.GetBytes("DC_Launch");
						Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + a_cmd.Length);
						Array.Copy(a_cmd, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, a_cmd.Length);
						C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
						// The short pause runs after the launch request and before the timer
						// thread starts. The thread starts only after MapToContent has run and
						// only if none exists, so repeated Show commands do not spawn duplicates.
						Thread.Sleep(100);
						if (DataCenter.bEnter && DataCenter.Thread_Timer == null)
						{
							DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
							DataCenter.Thread_Timer.Start();
						}
					}
					else if (C_API.CompareBytes(SourceData, DataCenter.CMD_DCv2_Hide, 0, 8) == 0)
					{
						//Hide
						DataCenter.Print("Monitor Get Command : Hide");
						// Builds the same close command as Release. The timer is aborted only once
						// MapToContent has run, because bEnter is checked.
						Byte[] a_cmd = Encoding.UTF8.GetBytes("DC_Close");
						Byte[] c_cmd = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
						Array.Resize(ref c_cmd, 8 + a_cmd.Length);
						Array.Copy(a_cmd, 0, c_cmd, 8, a_cmd.Length);
						C_Client.SendData(9999, c_cmd);

						//Exit All
						if (DataCenter.bEnter && DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
						{
							DataCenter.Thread_Timer.Abort();
							DataCenter.Thread_Timer = null;
						}
					}
					else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
					{
						//Change UI Language
						DataCenter.Print("Monitor Get Command : Language");
						// The payload after the header holds the new LCID, and BitConverter reads
						// its first 4 bytes in machine byte order. For example, bytes 09 04 00 00
						// on a little-endian machine give 1033, which loads MultiLang/1033.xaml.
						// Payloads shorter than 4 bytes throw and land in the outer catch.
						Byte[] Rev_Language = new Byte[SourceData.Length - 8];
						Array.Copy(SourceData, 8, Rev_Language, 0, Rev_Language.Length);
						DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(Rev_Language, 0);

						try
						{
							int Index = -1;
							{
								// Replacing at the same index keeps the language dictionary's
								// merge position. If none is merged, First throws, and the inner
								// catch logs it while the display name is still refreshed.
								Index = Application.Current.Resources.MergedDictionaries.IndexOf(
											Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Monitor;Component/MultiLang/"))
													);
							}

							if (Index != -1)
							{
								ResourceDictionary resourceDictionary = new ResourceDictionary();
								resourceDictionary.Source = new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_Monitor;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"), UriKind.RelativeOrAbsolute);
								Application.Current.Resources.MergedDictionaries[Index] = resourceDictionary;
							}
							DataCenter.Print("Monitor change language end");

						}
						catch (Exception ex)
						{
							if (DataCenter._CC_Data != null)
							{
								DataCenter.Print(ex.Message.ToString(DataCenter.TheCulture));
							}
						}
						// Update DisplayName
						DisplayName();
						DataCenter.Print("Monitor change displayname");
					}
					else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
					{
						// The full command is forwarded to this component's ID before parsing. The
						// payload is then read as UTF-8 text, so "1.2.3" becomes Version 1.2.3,
						// and malformed text is caught by the outer handler.
						C_Client.SendData(DataCenter.ComponentID, SourceData);
						Byte[] Rev_Data = new Byte[SourceData.Length - 8];
						//Delete Command Header
						Array.Copy(SourceData, 8, Rev_Data, 0, Rev_Data.Length);
						DataCenter.sUWP_Version = Version.Parse(Encoding.UTF8.GetString(Rev_Data));
					}
				}
			}
			catch (Exception ex)
			{
				if (DataCenter._CC_Data != null)
				{
					DataCenter.Print(ex.Message);
				}
			}

			return Feedback_Data;
		}
		#endregion

		#region ===== Transfer -> Transfer_ToUI =====
		/// <summary>
		/// Keeps the host's callback in DataCenter so other parts of the plug-in can push data back
		/// to the UI.
		/// </summary>
		public void Transfer_ToUI(CommandHandler FeedBackHandler)
		{
			DataCenter.Transfer_ToUI = FeedBackHandler;
		}
		#endregion


	}
}

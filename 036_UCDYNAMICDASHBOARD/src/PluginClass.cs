/*
 * Forms the host-facing entry point of the dynamic dashboard component. The host hands in an ID,
 * platform information and a feedback callback, which are stored in the static DataCenter, and
 * gets back names, localized strings and the component's view placed in a grid. Language and theme
 * are applied by swapping WPF resource dictionaries in the application's merged dictionaries,
 * matched by pack URIs under the component's assembly. MainEntry starts three registry watchers
 * whose handlers either switch a waiting state on the UI thread or send a status message to the
 * host through the stored callback; Transfer_Command builds the same status message on request and
 * also handles a language change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace UC_DYNAMIC_DASHBOARD;

/// <summary>
/// Every method reads or writes static state in DataCenter and MainData, so all instances of this
/// class share one state.
/// </summary>
public class PluginClass : CS_CommonAPI.IPlugin_UI
{
	public void ComponentID(int ID)
	{
		// Stored only; nothing in this class reads the ID back.
		DataCenter.ComponentID = ID;
	}

	public string ComponentName()
	{
		return DataCenter.ComponentName;
	}

	public string[] FeatureName()
	{
		return DataCenter.FeatureName;
	}

	/// <summary>
	/// Picks the name by Windows locale ID: 1028 Traditional Chinese (Taiwan), 2052 Simplified
	/// Chinese (PRC), 1042 Korean, 1049 Russian, and English for any other value. The choice is
	/// also cached in DataCenter.DisplayName, which Transfer_Command refreshes after a language
	/// change.
	/// </summary>
	public string[] DisplayName()
	{
		switch (DataCenter.PlatformInfo.DisplayLCID)
		{
		case 1028u:
			DataCenter.DisplayName = new string[1] { "動態儀錶板" };
			break;
		case 2052u:
			DataCenter.DisplayName = new string[1] { "动态仪表板" };
			break;
		case 1042u:
			DataCenter.DisplayName = new string[1] { "동적 대시보드" };
			break;
		case 1049u:
			DataCenter.DisplayName = new string[1] { "Динамическая панель мониторинга" };
			break;
		default:
			DataCenter.DisplayName = new string[1] { "DYNAMIC DASHBOARD" };
			break;
		}
		return DataCenter.DisplayName;
	}

	/// <summary>
	/// Returns the localized string for ResourceName from the component's MultiLang dictionary and
	/// falls back to the fixed English component name whenever anything fails.
	/// </summary>
	public string Transfer_MultiLang(string ResourceName)
	{
		string text = "";
		try
		{
			// The language dictionary is reloaded only while Panel_OLED3 does not exist yet. After
			// that the lookup below uses whatever MultiLang dictionary is already merged, which
			// Transfer_Command replaces on a language change.
			if (MainData.Panel_OLED3 == null)
			{
				// Matches are gathered first and removed in a second loop, because removing items
				// from MergedDictionaries inside its own foreach would break the enumeration.
				List<ResourceDictionary> list = new List<ResourceDictionary>();
				foreach (ResourceDictionary mergedDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
				{
					if (mergedDictionary.Source != null && mergedDictionary.Source.ToString().Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/"))
					{
						list.Add(mergedDictionary);
					}
				}
				for (int i = 0; i < list.Count; i++)
				{
					System.Windows.Application.Current.Resources.MergedDictionaries.Remove(list[i]);
				}
				ResourceDictionary resourceDictionary = new ResourceDictionary();
				string text2 = DataCenter.PlatformInfo.DisplayLCID.ToString();
				try
				{
					// WPF loads the dictionary as soon as Source is set, so an LCID with no
					// matching xaml throws here. For example, an LCID of 1031 with no 1031.xaml
					// falls back to 1033.xaml.
					resourceDictionary.Source = new Uri($"pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/{text2}.xaml", UriKind.RelativeOrAbsolute);
				}
				catch (Exception)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
				}
				System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
			}
			// Takes the first merged MultiLang dictionary. If none is merged, or the key is
			// missing and the indexer returns null, the exception is swallowed below and text
			// stays empty.
			text = System.Windows.Application.Current.Resources.MergedDictionaries.Where((ResourceDictionary x) => x.Source != null && x.Source.OriginalString.Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/")).FirstOrDefault()[ResourceName].ToString();
		}
		catch
		{
		}
		// Both an empty resource value and a failed lookup end up with the same default name.
		if (string.IsNullOrEmpty(text))
		{
			text = "DYNAMIC DASHBOARD";
		}
		return text;
	}

	/// <summary>
	/// Always returns 1.
	/// </summary>
	public int MainEntry()
	{
		int num = 1;
		// The log is set up before the watchers start, so a handler that fires at once can already
		// print.
		ixleRex.C_Log.Init(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD", "DYNAMIC DASHBOARD");
		ixleRex.C_Watcher.StartWatcher(Watcher_IsController_EventArrived);
		ixleRex.C_Watcher.StartWatcher(Watcher_ControlDone_EventArrived);
		ixleRex.C_Watcher.StartWatcher(Watcher_Ready_EventArrived);
		return num;
	}

	/// <summary>
	/// Runs on the watcher's thread rather than the UI thread, so UI work is posted through the
	/// application dispatcher. If the LCD key does not exist, nothing changes.
	/// </summary>
	internal static void Watcher_Ready_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
	{
		if (!CS_CommonAPI.C_Registry.IsKeyExist("Component\\DYNAMIC DASHBOARD\\LCD"))
		{
			return;
		}
		// A value of "1" stops the wait. Any other value, including a missing value, sets
		// IsWaitProcessRunning and starts the wait.
		if (CS_CommonAPI.C_Registry.GetKeyValue("Component\\DYNAMIC DASHBOARD\\LCD", "4490Ready") == "1")
		{
			System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				MainData.WaitForControl_Stop();
			});
			return;
		}
		System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
		{
			DataCenter.IsWaitProcessRunning = true;
			MainData.WaitForControl_Start();
		});
	}

	/// <summary>
	/// Acts only when IsControlDone reads 1; any other value is ignored.
	/// </summary>
	internal static void Watcher_ControlDone_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
	{
		if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\DYNAMIC DASHBOARD\\LCD", "IsControlDone") == 1)
		{
			ixleRex.C_Log.Print("IsControlDone");
			System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				// Panel_OLED3 may not have been created yet, so the check runs on the UI thread at
				// the moment of use. When it exists, its animation is stopped, the loading canvas
				// is hidden and the host is told to hide the pop-up mask.
				if (MainData.Panel_OLED3 != null)
				{
					MainData.Panel_OLED3.story.Stop();
					MainData.Panel_OLED3.Canvas_Loading.Visibility = Visibility.Collapsed;
					DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
					ixleRex.C_Log.Print("end Mask");
				}
			});
		}
	}

	/// <summary>
	/// Reports to the host whether the device is controllable. The status byte is 1 when
	/// 4490Controllable reads 1 and 2 for any other value, and Is4490Connected is updated to match.
	/// </summary>
	internal static void Watcher_IsController_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
	{
		byte[] array;
		byte[] array2;
		if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\DYNAMIC DASHBOARD\\LCD", "4490Controllable") == 1)
		{
			array = new byte[1] { 1 };
			array2 = DataCenter.CMD_Show_M_Vision;
			DataCenter.Is4490Connected = true;
		}
		else
		{
			array = new byte[1] { 2 };
			array2 = DataCenter.CMD_Show_M_Vision;
			DataCenter.Is4490Connected = false;
		}
		// Resize keeps eight header bytes plus one, so the message is the first eight bytes of
		// CMD_Show_M_Vision followed by the status byte. For example, a controllable device gives
		// header bytes 0 to 7, then 0x01 at index 8.
		Array.Resize(ref array2, 8 + array.Length);
		Array.Copy(array, 0, array2, 8, array.Length);
		DataCenter.Transfer_ToUI("MainUI", array2);
	}

	/// <summary>
	/// Creates the single shared MainWIndow the first time this runs and reuses it on later calls.
	/// </summary>
	public void MapToContent(string DisplayName, System.Windows.Controls.Grid Grid_Content)
	{
		if (DataCenter._MainWindow == null)
		{
			DataCenter._MainWindow = new MainWIndow();
		}
		// A WPF element can have only one parent, so adding it to a second grid while it is still
		// a child elsewhere would throw. The view is first detached from its old Panel; if its
		// parent is not a Panel, nothing is removed.
		System.Windows.Controls.Panel aOldParent = DataCenter._MainWindow.Parent as System.Windows.Controls.Panel;
		if (aOldParent != null)
			aOldParent.Children.Remove(DataCenter._MainWindow);

		Grid_Content.Children.Add(DataCenter._MainWindow);
	}

	/// <summary>
	/// Removes every dictionary whose source lies under the component's root, which covers both the
	/// MultiLang and Resources/Img dictionaries. Any failure is swallowed.
	/// </summary>
	public void Release()
	{
		try
		{
			List<ResourceDictionary> list = new List<ResourceDictionary>();
			foreach (ResourceDictionary mergedDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
			{
				if (mergedDictionary.Source != null && mergedDictionary.Source.ToString().Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/"))
				{
					list.Add(mergedDictionary);
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				System.Windows.Application.Current.Resources.MergedDictionaries.Remove(list[i]);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Stores the platform info and then applies the matching theme dictionary, the degree unit
	/// and, for platforms 21 and 22, a UI refresh.
	/// </summary>
	public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
	{
		DataCenter.PlatformInfo = PlatformInfo;
		ResourceDictionary resourceDictionary = new ResourceDictionary();
		try
		{
			// Platform values map to theme files: 1, 6, 8 and 21 use Gaming; 2, 5 and 22 use
			// Create; 3, 4, 7, 9, 10, 12, 13 and 14 each have their own file. Any other value
			// leaves the current theme unchanged.
			if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 21)
			{
				int num = -1;
				// First throws when no Resources/Img dictionary is merged, which sends control to
				// the catch block. Otherwise the existing entry is replaced at the same index, so
				// its position in the merge order, and therefore its lookup precedence, is kept.
				num = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22)
			{
				int num2 = -1;
				num2 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num2 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num2] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 3)
			{
				int num3 = -1;
				num3 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num3 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num3] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 4)
			{
				int num4 = -1;
				num4 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num4 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num4] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 7)
			{
				int num5 = -1;
				num5 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num5 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num5] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 9)
			{
				int num6 = -1;
				num6 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num6 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num6] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 10)
			{
				int num7 = -1;
				num7 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num7 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num7] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 12)
			{
				int num8 = -1;
				num8 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num8 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num8] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 13)
			{
				int num9 = -1;
				num9 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num9 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num9] = resourceDictionary;
				}
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 14)
			{
				int num10 = -1;
				num10 = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/")));
				if (num10 != -1)
				{
					resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
					System.Windows.Application.Current.Resources.MergedDictionaries[num10] = resourceDictionary;
				}
			}
		}
		catch (Exception)
		{
			// Reached when no theme dictionary was merged yet. It builds the same file choice as
			// above, but appends the dictionary instead of replacing one.
			if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 8 || DataCenter.PlatformInfo.UI_Platform == 21)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Gaming.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/Create.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 3)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 4)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 7)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 9)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 10)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 12)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 13)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
			}
			else if (DataCenter.PlatformInfo.UI_Platform == 14)
			{
				resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Resources/Img/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
			}
			System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
		}
		// The degree unit is copied before SetDegreeUnit so that the call sees the new value.
		DataCenter.iDegreeUnit = DataCenter.PlatformInfo.Degree_Temperature;
		MainData.SetDegreeUnit();
		try
		{
			// Only platforms 21 and 22 trigger a refresh of the already created panels, each
			// posted through that panel's own dispatcher. Panels that do not exist yet are
			// skipped.
			if (DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 22)
			{
				if (MainData.Panel_OLED3 != null)
				{
					MainData.Panel_OLED3.Dispatcher.BeginInvoke((Action)delegate
					{
						MainData.Panel_OLED3.UI_Refresh();
					});
				}
				if (MainData.panel != null)
				{
					MainData.panel.Dispatcher.BeginInvoke((Action)delegate
					{
						MainData.panel.UI_Refresh();
					});
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Handles host commands identified by their first eight bytes. Null or unrecognized data does
	/// nothing, and the reply is always an empty array.
	/// </summary>
	public byte[] Transfer_Command(byte[] SourceData)
	{
		if (SourceData != null)
		{
			if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
			{
				// The payload after the eight-byte header is read as a little-endian uint32 LCID,
				// so it must hold at least four bytes. For example, the payload bytes 04 04 00 00
				// give 1028.
				byte[] array = new byte[SourceData.Length - 8];
				Array.Copy(SourceData, 8, array, 0, array.Length);
				DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(array, 0);
				// Refreshes the cached DataCenter.DisplayName for the new LCID; the return value
				// is not used.
				DisplayName();
				try
				{
					int num = -1;
					// Replaces the merged MultiLang dictionary in place with the file for the new
					// LCID. If none is merged, or that file does not exist, the exception is
					// swallowed and the old language stays.
					num = System.Windows.Application.Current.Resources.MergedDictionaries.IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First((ResourceDictionary X) => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/")));
					if (num != -1)
					{
						ResourceDictionary resourceDictionary = new ResourceDictionary();
						resourceDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml"), UriKind.RelativeOrAbsolute);
						System.Windows.Application.Current.Resources.MergedDictionaries[num] = resourceDictionary;
					}
				}
				catch
				{
				}
			}
			else if (CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_Show_M_Vision, 0, 8) == 0)
			{
				byte[] array2;
				byte[] array3;
				// Same status reply as Watcher_IsController_EventArrived: status byte 1 or 2 after
				// the eight-byte header, sent to the host and not returned.
				if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\DYNAMIC DASHBOARD\\LCD", "4490Controllable") == 1)
				{
					array2 = new byte[1] { 1 };
					array3 = DataCenter.CMD_Show_M_Vision;
					DataCenter.Is4490Connected = true;
				}
				else
				{
					array2 = new byte[1] { 2 };
					array3 = DataCenter.CMD_Show_M_Vision;
					DataCenter.Is4490Connected = false;
				}
				Array.Resize(ref array3, 8 + array2.Length);
				Array.Copy(array2, 0, array3, 8, array2.Length);
				DataCenter.Transfer_ToUI("MainUI", array3);
			}
		}
		return new byte[0];
	}

	/// <summary>
	/// Stores the host's callback, which the watchers and Transfer_Command use to send messages to
	/// "MainUI".
	/// </summary>
	public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
	{
		DataCenter.Transfer_ToUI = FeedBackHandler;
	}
}

/*
 * Adds a graphics fan tool page to a WPF host through the IPlugin_UI and IPlugin_UI_CoolingWizard
 * interfaces, keeping all shared state in the static DataCenter. Transfer_StructData stores the
 * platform info, whose LCID DisplayName and MainEntry read, and swaps in a theme resource
 * dictionary. MainEntry loads the language dictionary, asks the device through C_Client whether
 * the tool is supported, and returns 0 or 1. MapToContent builds the main view lazily and
 * re-parents it into the host grid, while Transfer_Command handles language changes at run time.
 * The cooling-wizard members take a callback handler, then serve string-named requests that switch
 * layout and edit, import, export, reset or apply the profile slot chosen by DataCenter.iCurIndex.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Threading;

using CS_CommonAPI;

namespace AlteNix
{
	#region IPlugin
	/// <summary>
	/// Every member reads or writes static DataCenter fields, so an instance holds no state of its
	/// own. The cooling-wizard members are implemented explicitly, so callers reach them only
	/// through an IPlugin_UI_CoolingWizard reference.
	/// </summary>
	public class PluginClass : IPlugin_UI, IPlugin_UI_CoolingWizard
	{
		public void ComponentID(int ID)
		{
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
		/// Rebuilds DataCenter.DisplayName from the current DisplayLCID on every call and returns
		/// that same array, which is why Transfer_Command calls it again after a language change.
		/// Any LCID not listed, including 0xC0A, gets the English text.
		/// </summary>
		public string[] DisplayName()
		{
			switch (DataCenter.PlatformInfo.DisplayLCID)
			{
				case 0x404://Traditional Chinese for Taiwan. (http://msdn.microsoft.com/en-us/library/0h88fahh.aspx)
					DataCenter.DisplayName = new string[] { "顯卡風扇工具" };
					break;

				case 0x804://Simplified Chinese
					DataCenter.DisplayName = new string[] { "显卡风扇工具" };
					break;

				case 0x407://German
					DataCenter.DisplayName = new string[] { "Grafik-Lüfter-Werkzeug" };
					break;

				case 0x415://Polish
					DataCenter.DisplayName = new string[] { "Graficzne narzędzie do obsługi wentylatorów" };
					break;

				case 0x410://Italian
					DataCenter.DisplayName = new string[] { "Strumento grafico ventole" };
					break;

				case 0x412://Korean
					DataCenter.DisplayName = new string[] { "그래픽 팬 도구" };
					break;

				case 0x41F://Turkish
					DataCenter.DisplayName = new string[] { "Grafik Fan Aracı" };
					break;

				case 0xC0A://Spanish
				default:
					DataCenter.DisplayName = new string[] { "Graphics Fan Tool" };
					break;
			}

			return DataCenter.DisplayName;
		}

		/// <summary>
		/// The initial -1 is always overwritten, so the result is 0 or 1. Traced cases: an empty
		/// Graphics Fan Tool version gives 0; an unsupported engine gives 0; support with no
		/// Cooling Wizard version gives 1; with that version present, the result is 1 only when
		/// ByCooling Wizard is not 1 and the notify flag file is absent.
		/// </summary>
		public int MainEntry()
		{
			int ret = -1;
			ResourceDictionary CulturesResD = null;
			ResourceDictionary CulturesResD1 = null;
			CulturesResD = new ResourceDictionary();//*.xaml instead; UI resource list

			// The LCID is formatted in decimal, so 0x804 becomes "2052" and the file requested is
			// MultiLang/2052.xaml.
			string sLCID = DataCenter.PlatformInfo.DisplayLCID.ToString();

			try
			{
				int index = -1;
				// First throws InvalidOperationException when no merged dictionary has a MultiLang
				// source, so the not-found case lands in the catch, which appends a new one. When
				// a match exists it is replaced at the same index, keeping a single language
				// dictionary at its original place in the merge order.
				index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/MultiLang/")));
				if (index != -1)
				{
					CulturesResD1 = new ResourceDictionary();
					CulturesResD1.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/MultiLang/{0}.xaml", new Object[] { sLCID }), UriKind.RelativeOrAbsolute);

					Application.Current.Resources.MergedDictionaries[index] = CulturesResD1;
				}
			}
			catch (System.Exception)
			{
				CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/MultiLang/{0}.xaml", new Object[] { sLCID }), UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(CulturesResD);
			}

			ret = 0;

			// An empty version string returns 0 here, before any device query is sent.
			if (C_Registry.GetKeyValue(@"Component\Graphics Fan Tool", "Version") == "")
				return ret;

			//Check VGA engine determine support graphics fan tool or not
			byte[] bData = C_Client.SendData(0x270F, DataCenter.CMD_VGA_Engine_GetFanToolSupport);
			// Any first byte other than 0x01 counts as unsupported, and so does an empty reply.
			DataCenter.IsSupport_FanTool = (bData.Length != 0 && bData[0] == 0x01) ? true : false;
			if (DataCenter.IsSupport_FanTool)
			{
				ret = 1;

				//來自於組件維運條件: Cooling Wizard
				// 若Cooling Wizard已安裝
				if (C_Registry.GetKeyValue(@"Component\Cooling Wizard", "Version") != "")
				{
					// Component\Graphics Fan Tool/ByCooling Wizard; 0: Disable   1: Enable
					if (C_Registry.GetKeyIntValue(@"Component\Graphics Fan Tool", "ByCooling Wizard") == 1)
					{
						ret = 0;
					}
					else
					{
						// With the setting not at 1, the existence of the notify flag file alone
						// decides between 0 and 1.
						if (File.Exists(DataCenter._CoolingWizard_Notify_Flag))
							ret = 0;
						else
							ret = 1;
					}

					//若ZeroFrozr有支援.由Cooling wizard控制開關
					bData = C_Client.SendData(0x270F, DataCenter.CMD_VGA_Engine_GetZeroFrozr);
					// An empty reply leaves IsSupport_ZeroFrozr at its previous value instead of
					// clearing it.
					if (bData.Length != 0)
					{
						DataCenter.IsSupport_ZeroFrozr = (bData[0] == 0x01) ? true : false;
					}

					// The view is created only on this path. The layout code in
					// Transfer_ModuleData checks it for null, but the profile requests use it
					// directly.
					DataCenter.CoolingWizardView = new UserControl_CoolingWizard();
					DataCenter.CoolingWizardView.MainEntry();
				}
			}
			else
			{
				ret = 0;
			}

			return ret;
		}

		/// <summary>
		/// Creates the view once and reuses it on later calls; FeatureName is not consulted. A WPF
		/// element can have only one parent panel, and adding it to a second one throws, so it is
		/// detached from its old panel first.
		/// </summary>
		public void MapToContent(string FeatureName, Grid Grid_Content)
		{
			if (DataCenter._Graphics_Fan_Tool == null)
			{
				DataCenter._Graphics_Fan_Tool = new AlteNix__();
				DataCenter._Graphics_Fan_Tool.MainEntry();
			}

			Panel aOldParent = DataCenter._Graphics_Fan_Tool.Parent as Panel;
			if (aOldParent != null)
				aOldParent.Children.Remove(DataCenter._Graphics_Fan_Tool);

			Grid_Content.Children.Add(DataCenter._Graphics_Fan_Tool);
		}

		/// <summary>
		/// Matches are collected into tsRes before removal, because changing MergedDictionaries
		/// while the foreach enumerates it would break the enumerator. The prefix covers both
		/// MultiLang and Resources/Img dictionaries from this component; dictionaries without a
		/// Source are skipped.
		/// </summary>
		public void Release()
		{ 
			List<ResourceDictionary> tsRes = new List<ResourceDictionary>();

			foreach (var o in Application.Current.Resources.MergedDictionaries)
			{
				if (o.Source == null)
					continue;

				if (System.Convert.ToString(o.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/"))
				{
					tsRes.Add(o);
				}
			}
			for (int i = 0; i < tsRes.Count; i++)
			{
				Application.Current.Resources.MergedDictionaries.Remove(tsRes[i]);
			}

		}

		/// <summary>
		/// Each listed UI_Platform value picks one xaml under Resources/Img; values 1, 21 and 6
		/// share one file, and 2, 22, 5 and 9 share another. A value none of the branches lists
		/// changes nothing in the try block.
		/// </summary>
		public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
		{
			DataCenter.PlatformInfo = PlatformInfo;

			ResourceDictionary CulturesResD = null;
			CulturesResD = new ResourceDictionary();//*.xaml instead; UI resource list
			try
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 6)
				{
					int index = -1;
					// As in MainEntry, First throws when no Resources/Img dictionary is merged
					// yet. The catch then repeats the same value-to-file choice and appends
					// instead of replacing, so the first call adds the theme and later calls swap
					// it in place.
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/Gaming.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/CreateCenter.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 7)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/HighContrast.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 3)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/EVA_Dark.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 4)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/EVA_Light.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 10)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/MonsterHunter.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 11)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/STALKER2.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 12)
				{
					int index = -1;
					index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : System.Convert.ToString(X.Source).Contains("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/")));

					if (index != -1)
					{
						CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/ToyStory.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

						Application.Current.Resources.MergedDictionaries[index] = CulturesResD;
					}
				}
			}
			catch (System.Exception)
			{
				if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 21 || DataCenter.PlatformInfo.UI_Platform == 6)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/Gaming.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 22 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/CreateCenter.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 7)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/HighContrast.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 3)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/EVA_Dark.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 4)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/EVA_Light.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 10)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/MonsterHunter.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 11)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/STALKER2.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				else if (DataCenter.PlatformInfo.UI_Platform == 12)
				{
					CulturesResD.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/Resources/Img/ToyStory.xaml", new Object[] { }), UriKind.RelativeOrAbsolute);
				}
				// Appending places the theme last in the merge order, where its keys take
				// precedence over same-named keys in earlier dictionaries.
				Application.Current.Resources.MergedDictionaries.Add(CulturesResD);

			}
		}

		/// <summary>
		/// Always returns an empty array. Only the language command has an effect;
		/// CMD_SendUWP_Version is matched but does nothing. Both tests call C_API.CompareBytes over
		/// offset 0 and length 8, and a result of 0 counts as a match. The LCID is then read as a
		/// UInt32 from the next 4 bytes, so this command needs at least 12 bytes.
		/// </summary>
		public byte[] Transfer_Command(byte[] SourceData)
		{
			byte[] data = new byte[0];

			if (SourceData != null)
			{
				if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
				{
					#region LCID
					byte[] cmdData = new byte[SourceData.Length - 8];
					Array.Copy(SourceData, 8, cmdData, 0, cmdData.Length);
					// BitConverter uses the machine byte order, so on little-endian Windows the
					// payload bytes 04 04 00 00 give 0x404.
					DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(cmdData, 0);

					// Called only to refresh DataCenter.DisplayName; the returned array is
					// discarded.
					DisplayName();
					try
					{
						if (DataCenter._Graphics_Fan_Tool != null)
						{
							// BeginInvoke queues the change on the view's own dispatcher, because
							// WPF controls may only be touched from their owning thread. The call
							// returns before the lambda runs, so the surrounding catch covers only
							// the queueing.
							DataCenter._Graphics_Fan_Tool.Dispatcher.BeginInvoke(new Action(
								() =>
								{
									switch(DataCenter.PlatformInfo.DisplayLCID)
									{
										// Only 0x804 hides the play-video button. Every other LCID
										// shows it, so switching away from 0x804 brings it back.
										case 0x804:// zh-CN
											{
												DataCenter._Graphics_Fan_Tool.btnPlayVideo.Visibility = Visibility.Hidden;
											}
											break;
										default:
											{
												DataCenter._Graphics_Fan_Tool.btnPlayVideo.Visibility = Visibility.Visible;
											}
											break;
									}
								}
							));
						}
					}
					catch (System.Exception)
					{
					}

					int index = -1;
					try
					{
						index = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source == null ? false : X.Source.ToString().Contains("pack://application:,,,/MireNex Fan Tool;Component/MultiLang/")));
						if (index != -1)
						{
							ResourceDictionary CulturesResD1 = new ResourceDictionary();
							// Concatenating the uint writes it in decimal, so 0x404 selects
							// MultiLang/1028.xaml. Unlike MainEntry, nothing is added when no
							// MultiLang dictionary exists, because the empty catch swallows the
							// exception from First.
							CulturesResD1.Source = new System.Uri(string.Format("pack://application:,,,/MireNex Fan Tool;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", new Object[] { }), UriKind.RelativeOrAbsolute);

							Application.Current.Resources.MergedDictionaries[index] = CulturesResD1;
						}
					}
					catch
					{
					}
					#endregion
				}
				else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
				{
				}
			}

			return data;
		}

		#region IPlugin_UI
		public void Transfer_ToUI(CommandHandler FeedBackHandler)
		{
			DataCenter.Transfer_ToUI = FeedBackHandler;
		}

		/// <summary>
		/// TryFindResource searches the application resources, including the swapped-in language
		/// dictionary. A missing key, or a value that is not a string, yields an empty string
		/// rather than null.
		/// </summary>
		public string Transfer_MultiLang(string ResourceName)
		{
			string ret = "";

			ret = Application.Current.TryFindResource(ResourceName) as string;
			if (ret == null)
				ret = "";

			return ret;
		}
		#endregion

		//ShellEX後才被呼叫作為初始化用
		#region IPlugin_UI_CoolingWizard
		Object IPlugin_UI_CoolingWizard.Transfer_ToModule(CoolingWizardHandler FeedBackHandler)
		{
			// Every request in Transfer_ModuleData reports back through this handler, called as
			// (target, action, payload), for example ("Cooling Wizard", "AlertNotSaveStatus",
			// ComponentName + ";1"). It has to be set before those requests arrive, because they
			// call it without a null check.
			DataCenter.Transfer_ToModule = FeedBackHandler;

			return DataCenter.Transfer_ToModule;
		}

		/// <summary>
		/// Dispatches on HandlerName. The outer catch swallows any exception, and the result is
		/// then "OK", as it is for unknown names and for every case except SupportStatus and
		/// ExportProfile, which return data. The AlertNotSaveStatus suffix is ";1" only when a
		/// request actually changed the radio button.
		/// </summary>
		object IPlugin_UI_CoolingWizard.Transfer_ModuleData(string HandlerName, object HandlerData)
		{
			try
			{
				switch (HandlerName)
				{
					case "ActiveModule":// 內核驅動啟用以後
						if (HandlerData == null)
							break;
						if (!(HandlerData is CoolingWizard_Define))
							break;

						// The refresh request goes out as soon as HandlerData is a
						// CoolingWizard_Define, before the layout decision is made.
						DataCenter.Transfer_ToModule("Cooling Wizard", "ContentRefresh", DataCenter.ComponentName);

						CoolingWizard_Define cwDef = HandlerData as CoolingWizard_Define;
						if (cwDef.IsSupport != null)
						{
							if (cwDef.Sort != null)
							{
								// Only equal-length IsSupport and Sort lists are examined, pairing
								// entries by index. Example: IsSupport [true, false] with Sort [1,
								// 2] stays horizontal because the 0x02 entry is unsupported, while
								// [true, true] switches to vertical. When either list is null or
								// the counts differ, IsHorizontal keeps its earlier value.
								if (cwDef.IsSupport.Count == cwDef.Sort.Count)
								{
									//UI Panel vertical layout or horizontal layout; Cooling Wizard system
									DataCenter.IsHorizontal = true;
									for (int i = 0; i < cwDef.IsSupport.Count; i++)
									{
										if (cwDef.IsSupport[i])
										{
											if (cwDef.Sort[i] == 0x02)//Fan Profile
											{
												//Content is taller than the container
												DataCenter.IsHorizontal = false;
												break;
											}
										}
									}
								}
							}
						}

						// 原UI可能在垂直方向放不下，需要切換成水平方向 :;0: 不用切換;1: 切換
						if (DataCenter.Pre_IsHorizontal != DataCenter.IsHorizontal)//是否需要切換
						{
							// Recording the new orientation first means a later ActiveModule that
							// leads to the same orientation skips all the resizing below.
							DataCenter.Pre_IsHorizontal = DataCenter.IsHorizontal;

							if (DataCenter.IsHorizontal)//橫式
							{
								if (DataCenter.CoolingWizardView != null)
								{
									DataCenter.CoolingWizardView.stack_1_Column_2_Row.Height = DataCenter.CoolingWizardView._1_Column_2_Row_Height;
									// In horizontal layout the stack width follows
									// IsSupport_ZeroFrozr: the 2-column width when it is set,
									// otherwise the 1-column width.
									if (DataCenter.IsSupport_ZeroFrozr)
									{
										DataCenter.CoolingWizardView.stack_1_Column_2_Row.Width = DataCenter.CoolingWizardView._2_Column_1_Row_Width;
									}
									else
									{
										DataCenter.CoolingWizardView.stack_1_Column_2_Row.Width = DataCenter.CoolingWizardView._1_Column_2_Row_Width;
									}

									DataCenter.CoolingWizardView.stack_1_Column_2_Row.Margin = new Thickness(40, 0, 0, 0);
									DataCenter.CoolingWizardView.Border_Cooler.Margin = new Thickness(0, 0, 0, 0);
								}
							}
							else
							{
								if (DataCenter.CoolingWizardView != null)
								{
									// In vertical layout the cooler border moves 40 down only when
									// that flag is set, and the stack returns to its 1-column size
									// with no margin.
									if (DataCenter.IsSupport_ZeroFrozr)
									{
										DataCenter.CoolingWizardView.Border_Cooler.Margin = new Thickness(0, 40, 0, 0);
									}
									else
									{
										DataCenter.CoolingWizardView.Border_Cooler.Margin = new Thickness(0, 0, 0, 0);
									}
									DataCenter.CoolingWizardView.stack_1_Column_2_Row.Margin = new Thickness(0, 0, 0, 0);
									DataCenter.CoolingWizardView.stack_1_Column_2_Row.Width = DataCenter.CoolingWizardView._1_Column_2_Row_Width;
									DataCenter.CoolingWizardView.stack_1_Column_2_Row.Height = DataCenter.CoolingWizardView._1_Column_2_Row_Height;
								}
							}


							// The final stack size is copied into _PanelInfo and the view's Tag.
							// SupportStatus returns this same object, so its values reflect the
							// last orientation change.
							if (DataCenter.CoolingWizardView != null)
							{
								DataCenter.CoolingWizardView._PanelInfo.dblWidth = DataCenter.CoolingWizardView.stack_1_Column_2_Row.Width;
								DataCenter.CoolingWizardView._PanelInfo.dblHeight = DataCenter.CoolingWizardView.stack_1_Column_2_Row.Height;
								DataCenter.CoolingWizardView.Tag = DataCenter.CoolingWizardView._PanelInfo;
							}
						}
						break;
					case "SupportStatus":
						// If CoolingWizardView is null this throws, and the catch turns it into
						// the "OK" result.
						return DataCenter.CoolingWizardView._PanelInfo;
					case "ChangeProfile":// Change Profile Setting

						// The slot index set here is the one ImportProfile, ExportProfile and
						// DefaultProfile use, so ChangeProfile has to come first for a given slot.
						// Non-numeric data makes Convert.ToInt32 throw; the catch absorbs it and
						// the index stays unchanged.
						DataCenter.iCurIndex = Convert.ToInt32(HandlerData);
						DataCenter.CoolingWizardView.Change_ZeroFrozr_Profile();
						DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
						break;
					case "ImportProfile":// Import Profile Setting
						{
							#region 
							string RawData = Convert.ToString(HandlerData);

							Class_CW_Profile tmpProfileZeroFrozr = new Class_CW_Profile();
							// Only ZeroFrozer_Status is taken from the imported JSON; the slot's
							// other fields keep their values. A status of 0x01 checks the radio
							// button and any other value unchecks it.
							tmpProfileZeroFrozr = EX_JSON.JSONDeSerializer<Class_CW_Profile>(RawData);

							DataCenter.CoolingWizardView._List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status = tmpProfileZeroFrozr.ZeroFrozer_Status;


							bool bCheck_ZeroFrozr = DataCenter.CoolingWizardView._List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 0x01 ? true : false;
							if (DataCenter.CoolingWizardView.RadioButton_ZeroFrozr.IsChecked == bCheck_ZeroFrozr)
							{
								DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
							}
							else
							{
								DataCenter.CoolingWizardView.RadioButton_ZeroFrozr.IsChecked = bCheck_ZeroFrozr;

								DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
							}


							#endregion
							break;
						}
					case "ExportProfile":// Export "Now setting" to Profile Format
						// Serialises the current slot's edited entry, keeps the JSON in
						// DataCenter.ProfileData and also returns it.
						DataCenter.ProfileData = EX_JSON.JSONSerializer<Class_CW_Profile>(DataCenter.CoolingWizardView._List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex]);

						return DataCenter.ProfileData;
					case "DefaultProfile":// Set Default Profile Setting
						{
							// The reset is queued on the view's dispatcher, so this request
							// returns "OK" before the defaults are read. The outer catch does not
							// cover the queued work. The whole _List_Change_Profile is replaced,
							// not only the current slot.
							DataCenter.CoolingWizardView.Dispatcher.BeginInvoke(new Action(
								() =>
								{
									#region 
									DataCenter.CoolingWizardView._List_Change_Profile = DataCenter.CoolingWizardView.Read_Default_ZeroFrozrStatus();

									bool bCheck_ZeroFrozr = DataCenter.CoolingWizardView._List_Change_Profile._List_Class_CW_Profile[DataCenter.iCurIndex].ZeroFrozer_Status == 0x01 ? true : false;
									if (DataCenter.CoolingWizardView.RadioButton_ZeroFrozr.IsChecked == bCheck_ZeroFrozr)
									{
										DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
									}
									else
									{
										DataCenter.CoolingWizardView.RadioButton_ZeroFrozr.IsChecked = bCheck_ZeroFrozr;

										DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
									}
									#endregion
								}
							));
						}
						break;
					// Writes the edited list to the profile file and reads it back into
					// _List_Current_Profile, so the current copy matches the file before
					// Set_ZeroFrozr pushes the setting to the card. The alert then reports no
					// unsaved changes.
					case "ApplyProfile":// Apply Now Profile Setting

						//Saving Now Status to ALL Profile
						DataCenter.CoolingWizardView.Write_File(DataCenter.CoolingWizardView._List_Change_Profile, DataCenter._CoolingWizad_Profile);
						DataCenter.CoolingWizardView._List_Current_Profile = DataCenter.CoolingWizardView.Read_File(DataCenter._CoolingWizad_Profile);

						// Thrust to write ZeroFrozr Control in VGA BIOS
						DataCenter.CoolingWizardView.Set_ZeroFrozr();

						DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
						break;
				}
			}
			catch
			{
			}
			return "OK";
		}

		/// <summary>
		/// Returns null until MainEntry has taken the path that creates the view.
		/// </summary>
		UserControl IPlugin_UI_CoolingWizard.RetCoolingPage()
		{
			return DataCenter.CoolingWizardView;
		}

		/// <summary>
		/// Accepts the integration call and ignores all of its arguments.
		/// </summary>
		void IPlugin_UI_CoolingWizard.IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent)
		{
		}
		#endregion
	}
	#endregion
}

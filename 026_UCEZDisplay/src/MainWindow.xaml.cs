/*
 * Builds a panel of device selectors by asking a companion service over C_Client for every
 * connected device, deserializing the JSON reply into DataCenter.list_Model and adding one
 * UC_DeviceSelector per accepted entry to WP_Device_List. The constructor swaps in a language and
 * a theme resource dictionary, registers a watcher callback and runs a first scan; each watcher
 * event rescans, and UserControl_Loaded rebuilds the list with its own variant of the
 * model-to-image mapping. Device_Selector_Click takes a chosen serial and name and either opens a
 * device panel in Canvas_UC_Content, requests a download, or sends a start message over a named
 * pipe. Results reach the host through DataCenter.Transfer_ToUI, and the flags isFindP13 and
 * isFindFlashDash live in DataCenter, so every scan resets them before rebuilding.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using UC_Coreliquid;
using Windows.System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Net.Http;
using System.Diagnostics;
using Microsoft.Win32;

using UC_EZ_Display;
using System.Management;
using System.Windows.Media.Imaging;

namespace UC_EZ_Display
{
	public partial class MainWindow : UserControl
	{
		/// <summary>Checks if this window is loaded.</summary>
		public bool isLoaded = false;

		/// <summary>Storyboard for animations.</summary>
		public Storyboard story = new Storyboard();

		/// <summary>
		/// Resource setup must finish before the watcher starts, because the first scan at the end
		/// of the constructor builds selectors that look up theme images with TryFindResource.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			//UI_template
			ResourceDictionary Multi_Lang = new ResourceDictionary();
			ResourceDictionary UI_Template = new ResourceDictionary();
			// Collects every merged dictionary whose pack URI points into this assembly, so a
			// second construction does not stack a second language and theme on top of the first.
			System.Collections.Generic.List<ResourceDictionary> list_RouterLanguageRD = new System.Collections.Generic.List<ResourceDictionary>();
			foreach (var MergedDictionary in Application.Current.Resources.MergedDictionaries)
			{
				if (MergedDictionary.Source != null)
				{
					if (MergedDictionary.Source.ToString().Contains(@"pack://application:,,,/UC_EZ Display;Component/"))
					{
						list_RouterLanguageRD.Add(MergedDictionary);
					}
				}
			}
			// Removal happens in a separate loop because changing MergedDictionaries while the
			// foreach above enumerates it would throw.
			for (int i = 0; i < list_RouterLanguageRD.Count; i++)
			{
				Application.Current.Resources.MergedDictionaries.Remove(list_RouterLanguageRD[i]);
			}

			try
			{
				// The file name is the display LCID, so a DisplayLCID of 1041 loads
				// MultiLang/1041.xaml; assigning Source loads the dictionary immediately, which is
				// why a missing file lands in the catch.
				Multi_Lang.Source = new Uri($@"pack://application:,,,/UC_EZ Display;Component/MultiLang/{DataCenter.PlatformInfo.DisplayLCID}.xaml", UriKind.RelativeOrAbsolute);
			}
			catch
			{
				// Any failure to load the LCID-specific file falls back to 1033.xaml.
				Multi_Lang.Source = new Uri(@"pack://application:,,,/UC_EZ Display;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
			}
			// The language dictionary is merged before the theme, so on a duplicate key the theme
			// entry wins, since WPF gives later merged dictionaries priority.
			Application.Current.Resources.MergedDictionaries.Add(Multi_Lang);

			//UI_template
			try
			{
				// Several UI_Platform values share a theme; for example 6 and 21 both load
				// Dark.xaml, while 5 and 22 both load Light.xaml.
				switch (DataCenter.PlatformInfo.UI_Platform)
				{
					case 1: // Gray (OD)
					case 6:
					case 14:
					case 21:
						// The format string has no placeholders, so string.Format returns the path
						// unchanged and the extra argument is ignored.
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/Dark.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
					case 2: // White (OSD)
					case 5:
					case 9:
					case 13:
					case 22:
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
					case 7: // HighContrast (OSD) MLG(white theme)
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/HighContrast.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
					case 10: // MonsterHunter
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/MonsterHunter.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
					case 11: // STALKER2
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/STALKER2.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
					case 12: // Special Edition (OSD)
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/ToyStory.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;

					// Any platform value not listed above uses the Light theme.
					default:
						UI_Template.Source = new Uri(string.Format(@"pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml", new object()), UriKind.RelativeOrAbsolute);
						break;
				}
			}
			catch
			{
				// A theme that fails to load also falls back to Light.xaml, so a dictionary is
				// always merged.
				UI_Template.Source = new Uri(@"pack://application:,,,/UC_EZ Display;Component/Resources/Light.xaml", UriKind.RelativeOrAbsolute);
			}
			Application.Current.Resources.MergedDictionaries.Add(UI_Template);

			// Reg_DeviceCount_Watcher is the callback handed to the watcher, so each event it
			// raises triggers a queued rescan.
			C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(Reg_DeviceCount_Watcher));
			// The first scan passes false so it runs through Dispatcher.Invoke and completes
			// before the constructor returns.
			DetectEZDisplay_Show(false);
		}

		/// <summary>
		/// Watcher events can arrive off the UI thread, so this passes true, which queues the
		/// rebuild on the dispatcher instead of blocking the watcher.
		/// </summary>
		public void Reg_DeviceCount_Watcher(object sender, EventArrivedEventArgs e)
		{
			DetectEZDisplay_Show(true);
		}

		/// <summary>
		/// The device request runs on the calling thread and only the UI rebuild is dispatched;
		/// bwait picks BeginInvoke, which queues the work and returns at once, or Invoke, which
		/// blocks until the rebuild is done.
		/// </summary>
		public void DetectEZDisplay_Show(bool bwait)
		{
			// An empty reply, whether from zero bytes or empty text, takes the early-return path
			// below instead of being deserialized.
			string str_ResData = Get_All_Device();
			// Check NULL
			if (string.IsNullOrEmpty(str_ResData))
			{
				// An empty reply clears the panel, closes any open device panel and reports byte 2
				// to the host on the dispatcher thread.
				this.Dispatcher.Invoke(new Action(() =>
				{
				Close_Device_UC();
				this.WP_Device_List.Children.Clear();
				DataCenter.isFindP13 = false;
				DataCenter.isFindFlashDash = false;

				byte[] Data = new byte[] { 2 };
				Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
				Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
				}));
				return;
			}

			// Both branches rebuild the list the same way, but this one also closes any open
			// device panel first.
			if (bwait)
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					DataCenter._mainWindow?.Close_Device_UC();
					this.WP_Device_List.Children.Clear();
					DataCenter.isFindP13 = false;
					DataCenter.isFindFlashDash = false;
					// Any exception during the rebuild is caught and ignored, leaving the panel
					// with whatever selectors were added before it.
					try
					{
						if (!string.IsNullOrEmpty(str_ResData))
						{

							// The reply is expected to be a JSON array of DeviceViewModel; the
							// result replaces DataCenter.list_Model, which other code reads by
							// index.
							DataCenter.list_Model = EX_JSON.JSONDeSerializer<System.Collections.Generic.List<DeviceViewModel>>(str_ResData);

							if (DataCenter.list_Model != null)
							{
								for (int i = 0; i < DataCenter.list_Model.Count; i++)
								{
									UC_DeviceSelector _deviceSelector = null;

									// The substring checks run in order and the first match
									// decides the image, so a model name containing two of these
									// markers is handled by the earlier branch.
									if (DataCenter.list_Model[i].Model.Contains("PELRAVEL 7GZZ"))
									{
										_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/VisionLite_12/ic_magvisionlite_direction_v.png")));
									}
									else if (DataCenter.list_Model[i].Model.Contains("P13"))
									{
										// Only the first P13 entry gets a selector; later P13
										// entries are skipped because isFindP13 is already true.
										if (!DataCenter.isFindP13)
										{
											// p13_index keeps the list position of that first P13,
											// so index-based lookups into list_Model reach the
											// displayed device.
											DataCenter.p13_index = i;
											_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/Coreliquid_P/img_model_p13_black.png")));
											DataCenter.isFindP13 = true;
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("Lightning"))
									{
										// Likewise only the first Lightning entry is shown,
										// guarded by isFindFlashDash.
										if (!DataCenter.isFindFlashDash)
										{
											_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_Lightning_Model") as BitmapImage);
											DataCenter.isFindFlashDash = true;
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("E15"))
									{

										// This model is shown only when its Uninstall key exists
										// in the 32-bit view of HKLM; the using block disposes the
										// opened key.
										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_E15"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_e15_Model") as BitmapImage);
											}
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("P22"))
									{
										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_P22"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_p22_Model") as BitmapImage);
											}
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("AP15"))
									{
										// Same rule with a different HKLM key: a missing key
										// leaves _deviceSelector null and the entry is not shown.
										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\eb49bd02-81c7-5638-b2a4-217a5d52b980"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_ap15_Model") as BitmapImage);
											}
										}
									}
									else
									{
										// Any model matching none of the markers is shown with the
										// generic info image.
										_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("img_EZDisplay_Info") as BitmapImage);
									}

									if (_deviceSelector != null)
									{
										// The test uses the list index, not the number of
										// selectors added: entries 0, 4 and 8 start a row with no
										// left margin, and the rest get a 38-unit gap, so a
										// skipped entry still counts toward the position.
										if (i % 4 != 0)
										{
											_deviceSelector.Margin = new Thickness(38.0, 0, 0, 0);
										}
										this.WP_Device_List.Children.Add(_deviceSelector);
									}
								}
								// The reported value depends on the list count rather than the
								// number of selectors added, so a non-empty list whose entries
								// were all skipped still reports 1; an empty list reports 2.
								if (DataCenter.list_Model.Count > 0)
								{
									byte[] Data = new byte[] { 1 };
									Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
									Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
									DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
								}
								else
								{
									Close_Device_UC();
									this.WP_Device_List.Children.Clear();
									DataCenter.isFindP13 = false;
									DataCenter.isFindFlashDash = false;
									byte[] Data = new byte[] { 2 };
									Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
									Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
									DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
								}
							}
							else
							{
								// A null result from the deserializer is treated like an empty
								// reply.
								Close_Device_UC();
								this.WP_Device_List.Children.Clear();
								DataCenter.isFindP13 = false;
								DataCenter.isFindFlashDash = false;
								byte[] Data = new byte[] { 2 };
								Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
								Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
								DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
							}
						}
					}
					catch { }
				}));
			}
			else
			{
				// Unlike the queued branch, this one does not close an open device panel before
				// rebuilding.
				this.Dispatcher.Invoke(new Action(() =>
				{
					this.WP_Device_List.Children.Clear();
					DataCenter.isFindP13 = false;
					DataCenter.isFindFlashDash = false;
					try
					{
						if (!string.IsNullOrEmpty(str_ResData))
						{
							DataCenter.list_Model = EX_JSON.JSONDeSerializer<System.Collections.Generic.List<DeviceViewModel>>(str_ResData);

							if (DataCenter.list_Model != null)
							{
								for (int i = 0; i < DataCenter.list_Model.Count; i++)
								{
									UC_DeviceSelector _deviceSelector = null;

									if (DataCenter.list_Model[i].Model.Contains("PELRAVEL 7GZZ"))
									{
										_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/VisionLite_12/ic_magvisionlite_direction_v.png")));
									}
									else if (DataCenter.list_Model[i].Model.Contains("P13"))
									{
										if (!DataCenter.isFindP13)
										{
											DataCenter.p13_index = i;
											_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/Coreliquid_P/img_model_p13_black.png")));
											DataCenter.isFindP13 = true;
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("Lightning"))
									{
										if (!DataCenter.isFindFlashDash)
										{
											_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_Lightning_Model") as BitmapImage);
											DataCenter.isFindFlashDash = true;
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("E15"))
									{

										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_E15"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_e15_Model") as BitmapImage);
											}
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("P22"))
									{
										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_P22"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_p22_Model") as BitmapImage);
											}
										}
									}
									else if (DataCenter.list_Model[i].Model.Contains("AP15"))
									{
										using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\eb49bd02-81c7-5638-b2a4-217a5d52b980"))
										{
											if (key != null)
											{
												_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("PNG_ap15_Model") as BitmapImage);
											}
										}
									}
									else
									{
										_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, this.TryFindResource("img_EZDisplay_Info") as BitmapImage);
									}

									if (_deviceSelector != null)
									{
										if (i % 4 != 0)
										{
											_deviceSelector.Margin = new Thickness(38.0, 0, 0, 0);
										}
										this.WP_Device_List.Children.Add(_deviceSelector);
									}
								}
								if (DataCenter.list_Model.Count > 0)
								{
									byte[] Data = new byte[] { 1 };
									Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
									Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
									DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
								}
								else
								{
									// The flags need no reset here: they were cleared at the start
									// of this block, and an empty list sets neither.
									Close_Device_UC();
									this.WP_Device_List.Children.Clear();
									byte[] Data = new byte[] { 2 };
									Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
									Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
									DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
								}
							}
							else
							{
								Close_Device_UC();
								this.WP_Device_List.Children.Clear();
								DataCenter.isFindP13 = false;
								DataCenter.isFindFlashDash = false;
								byte[] Data = new byte[] { 2 };
								Array.Resize(ref DataCenter.CMD_Show_EZDisplay, 8 + Data.Length);
								Array.Copy(Data, 0, DataCenter.CMD_Show_EZDisplay, 8, Data.Length);
								DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_EZDisplay);
							}
						}
					}
					catch { }
				}));
			}
		}

		/// <summary>
		/// Runs when the control enters the visual tree: it sets isLoaded for ProcessLoading, picks
		/// the title art, prepares the spinner animation and rebuilds the device list once more.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.isLoaded = true;

			// Exactly one of the three title images is visible for platforms 9, 10, 13 and 14;
			// every other value collapses all three.
			switch (DataCenter.PlatformInfo.UI_Platform)
			{
				case 9: // MLG
					img_Title_MLG.Visibility = System.Windows.Visibility.Visible;
					img_Title_MH.Visibility = System.Windows.Visibility.Collapsed;
					MLG_S_Title_Image.Visibility = System.Windows.Visibility.Collapsed;
					break;
				case 10: // MH
					img_Title_MH.Visibility = System.Windows.Visibility.Visible;
					img_Title_MLG.Visibility = System.Windows.Visibility.Collapsed;
					MLG_S_Title_Image.Visibility = System.Windows.Visibility.Collapsed;
					break;
				case 13:
				case 14:
					img_Title_MLG.Visibility = System.Windows.Visibility.Collapsed;
					img_Title_MH.Visibility = System.Windows.Visibility.Collapsed;
					MLG_S_Title_Image.Visibility = System.Windows.Visibility.Visible;
					break;
				default: // others
					img_Title_MLG.Visibility = System.Windows.Visibility.Collapsed;
					img_Title_MH.Visibility = System.Windows.Visibility.Collapsed;
					MLG_S_Title_Image.Visibility = System.Windows.Visibility.Collapsed;
					// Within the default case only platforms 5 and 6 get the image background; all
					// others clear it.
					if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6)
					{
						this.Background = new ImageBrush(Application.Current.TryFindResource("PNG_DCv2_bg_nothing") as System.Windows.Media.Imaging.BitmapImage);
					}
					else
					{
						this.Background = null;
					}
					break;
			}

			// The animation turns 3600 degrees in 20 seconds, which is ten turns at 180 degrees
			// per second, repeated forever.
			DoubleAnimation doubleAni = new DoubleAnimation(0.0, 3600.0, new Duration(TimeSpan.FromSeconds(20)));
			RotateTransform rotation = new RotateTransform();
			// A fresh RotateTransform is assigned first so that the property path
			// RenderTransform.Angle resolves to a rotation that can be animated.
			DataCenter._mainWindow.LCD_Loading.RenderTransform = rotation;
			Storyboard.SetTarget(doubleAni, DataCenter._mainWindow.LCD_Loading);
			Storyboard.SetTargetProperty(doubleAni, new PropertyPath("RenderTransform.Angle"));
			doubleAni.RepeatBehavior = RepeatBehavior.Forever;
			// Adding the animation does not start it; it only runs once ProcessLoading calls
			// story.Begin.
			this.story.Children.Add(doubleAni);


			this.WP_Device_List.Children.Clear();
			DataCenter.isFindP13 = false;
			DataCenter.isFindFlashDash = false;
			// isSupportMB is true only when the registry value equals 1; any other value,
			// including a missing one read as another number, gives false.
			if (C_Registry.GetKeyIntValue(@"Component\EZ Display", "IsSupportMB") == 1)
			{
				DataCenter.isSupportMB = true;
			}
			else
			{
				DataCenter.isSupportMB = false;
			}
			// This scan runs directly on the UI thread without a try block and does not report a
			// show or hide byte to the host.
			string str_ResData = Get_All_Device();
			if (!string.IsNullOrEmpty(str_ResData))
			{
				DataCenter.list_Model = EX_JSON.JSONDeSerializer<System.Collections.Generic.List<DeviceViewModel>>(str_ResData);

				if (DataCenter.list_Model != null)
				{
					for (int i = 0; i < DataCenter.list_Model.Count; i++)
					{
						UC_DeviceSelector _deviceSelector = null;

						if (DataCenter.list_Model[i].Model.Contains("PELRAVEL 7GZZ"))
						{
							_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/VisionLite_12/ic_magvisionlite_direction_v.png")));
						}
						else if (DataCenter.list_Model[i].Model.Contains("P13"))
						{
							if (!DataCenter.isFindP13)
							{
								_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, DataCenter.list_Model[i].Model, new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/Coreliquid_P/img_model_p13_black.png")));
								DataCenter.isFindP13 = true;
							}
						}
						else if (DataCenter.list_Model[i].Model.Contains("Lightning"))
						{
							if (!DataCenter.isFindFlashDash)
							{
								// Here the Lightning selector is given the fixed name "Lightning"
								// and an image from a pack URI, rather than the list's model name
								// and a theme resource.
								_deviceSelector = new UC_DeviceSelector(DataCenter.list_Model[i].SN, "Lightning", new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/img_model_lightning.png")));
								DataCenter.isFindFlashDash = true;
							}
						}
						else if (DataCenter.list_Model[i].Model.Contains("E15"))
						{

							using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_E15"))
							{
								if (key != null)
								{
									// In this loop the E15, P22, AP15 and generic selectors
									// receive "" instead of the entry's SN.
									_deviceSelector = new UC_DeviceSelector("", DataCenter.list_Model[i].Model, this.TryFindResource("PNG_e15_Model") as System.Windows.Media.Imaging.BitmapImage);
								}
							}

						}
						else if (DataCenter.list_Model[i].Model.Contains("P22"))
						{
							using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\PELRAVEL_EZ_Display_P22"))
							{
								if (key != null)
								{
									_deviceSelector = new UC_DeviceSelector("", DataCenter.list_Model[i].Model, this.TryFindResource("PNG_p22_Model") as System.Windows.Media.Imaging.BitmapImage);
								}

							}
						}
						else if (DataCenter.list_Model[i].Model.Contains("AP15"))
						{
							using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\eb49bd02-81c7-5638-b2a4-217a5d52b980"))
							{
								if (key != null)
								{
									_deviceSelector = new UC_DeviceSelector("", DataCenter.list_Model[i].Model, this.TryFindResource("PNG_ap15_Model") as System.Windows.Media.Imaging.BitmapImage);
								}

							}
						}
						else
						{
							_deviceSelector = new UC_DeviceSelector("", DataCenter.list_Model[i].Model, this.TryFindResource("img_EZDisplay_Info") as System.Windows.Media.Imaging.BitmapImage);
						}

						if (_deviceSelector != null)
						{
							if (i % 4 != 0)
							{
								_deviceSelector.Margin = new Thickness(38.0, 0, 0, 0);
							}
							this.WP_Device_List.Children.Add(_deviceSelector);
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Clearing isLoaded makes later ProcessLoading calls do nothing.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			isLoaded = false;
		}
		/// <summary>
		/// Each click flips the banner between visible and collapsed.
		/// </summary>
		private void Image_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (this.Bor_Banner.Visibility == Visibility.Collapsed)
			{
				this.Bor_Banner.Visibility = Visibility.Visible;
			}
			else
			{
				this.Bor_Banner.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Dispatches on substrings of the device name: three families need registry proof of a
		/// finished download before their panel opens, and three others are started through the
		/// pipe.
		/// </summary>
		public void Device_Selector_Click(string str_SN, string str_DeviceName)
		{
			// Clearing first keeps at most one device panel in the canvas.
			Canvas_UC_Content.Children.Clear();
			bool bFlag_UC_show = false;
			if (str_DeviceName.Contains("MAG VIEW XPANDER 12"))
			{
				// The panel opens only when all three ViewXPander counters are above zero and a
				// shared driver version is recorded; failing any one of them requests a download
				// instead.
				if (C_Registry.GetKeyIntValue(@"Component\EZ Display\ViewXPander", "ViewXPander_Downloading") > 0 &&
					C_Registry.GetKeyIntValue(@"Component\EZ Display\ViewXPander", "ViewXPander_Main_Result") > 0 &&
					C_Registry.GetKeyIntValue(@"Component\EZ Display\ViewXPander", "ViewXPander_Package_Result") > 0 &&
					!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\EZ Display", "Shared_Driver_Version"))
					)
				{
					UC_ViewXpander _ViewXpander = new UC_ViewXpander(str_SN, str_DeviceName);
					Canvas_UC_Content.Children.Add(_ViewXpander);

					// The selected name is stored as the fixed family name, not the passed-in
					// name, unlike the P13 and FlashDash branches.
					DataCenter.str_SelectDeviceName = "MAG VIEW XPANDER 12";
					DataCenter._UC_ViewXpander = _ViewXpander;
					bFlag_UC_show = true;
				}
				else
				{
					// SendData returns the reply synchronously, so the request runs on its own
					// thread to keep the UI responsive.
					Thread _Thread = new Thread(() =>
					{
						byte[] bBuffer = null;
						bBuffer = System.Text.Encoding.UTF8.GetBytes("");
						Array.Resize(ref DataCenter.CMD_Download_ViewXPander, 1 + bBuffer.Length);
						Array.Copy(bBuffer, 0, DataCenter.CMD_Download_ViewXPander, 1, bBuffer.Length);
						CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Download_ViewXPander);
					});
					_Thread.Start();
					// In this path bFlag_UC_show stays false, so only the downloading panel
					// appears and Grid_Pop stays hidden.
					Grid_Pop_DownloadingPanel.Visibility = Visibility.Visible;
				}
			}
			else if (str_DeviceName.Contains("P11") || str_DeviceName.Contains("P13"))
			{
				if (C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "P13_Downloading") > 0 &&
					C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "P13_Main_Result") > 0 &&
					C_Registry.GetKeyIntValue(@"Component\EZ Display\P_System", "P13_Package_Result") > 0 &&
					!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\EZ Display", "P_Driver_Version"))
					)
				{
					UC_P13 _P13 = new UC_P13();
					Canvas_UC_Content.Children.Add(_P13);

					DataCenter.str_SelectDeviceName = str_DeviceName;
					DataCenter._UC_P13 = _P13;
					bFlag_UC_show = true;
				}
				else
				{
					Thread _Thread = new Thread(() =>
					{
						byte[] bBuffer = null;
						bBuffer = System.Text.Encoding.UTF8.GetBytes("");
						Array.Resize(ref DataCenter.CMD_Download_ViewXPander, 1 + bBuffer.Length);
						Array.Copy(bBuffer, 0, DataCenter.CMD_Download_ViewXPander, 1, bBuffer.Length);
						CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Download_ViewXPander);
					});
					_Thread.Start();
					Grid_Pop_DownloadingPanel.Visibility = Visibility.Visible;
				}

			}
			else if (str_DeviceName.Contains("FlashDash"))
			{
				// FlashDash checks only two counters and the shared driver version.
				if (C_Registry.GetKeyIntValue(@"Component\EZ Display\FlashDash", "FlashDash_Downloading") > 0 &&
					C_Registry.GetKeyIntValue(@"Component\EZ Display\FlashDash", "FlashDash_Main_Result") > 0 &&
					!string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\EZ Display", "Shared_Driver_Version"))
					)
				{
					UC_Lightning _Lightning = new UC_Lightning();
					Canvas_UC_Content.Children.Add(_Lightning);

					DataCenter.str_SelectDeviceName = str_DeviceName;
					DataCenter._UC_Lightning = _Lightning;
					bFlag_UC_show = true;
				}
				else
				{
					Thread _Thread = new Thread(() =>
					{
						byte[] bBuffer = null;
						bBuffer = System.Text.Encoding.UTF8.GetBytes("");
						Array.Resize(ref DataCenter.CMD_Download_ViewXPander, 1 + bBuffer.Length);
						Array.Copy(bBuffer, 0, DataCenter.CMD_Download_ViewXPander, 1, bBuffer.Length);
						CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Download_ViewXPander);
					});
					_Thread.Start();
					Grid_Pop_DownloadingPanel.Visibility = Visibility.Visible;
				}
			}
			else if (str_DeviceName.Contains("E15"))
			{
				// E15, P22 and AP15 map to start codes 0, 1 and 2 for Send_Start_DeviceProc and
				// never show Grid_Pop.
				Process[] processlist = Process.GetProcesses();
				Send_Start_DeviceProc(0);
			}
			else if (str_DeviceName.Contains("P22"))
			{
				Process[] processlist = Process.GetProcesses();
				Send_Start_DeviceProc(1);
			}
			else if (str_DeviceName.Contains("AP15"))
			{
				Process[] processlist = Process.GetProcesses();
				Send_Start_DeviceProc(2);
			}
			// Grid_Pop is shown only when a device panel was actually created above.
			if (bFlag_UC_show)
			{
				this.Grid_Pop.Visibility = System.Windows.Visibility.Visible;
			}

		}

		/// <summary>
		/// Empties the panel canvas and hides Grid_Pop; the host mask follows through
		/// Grid_Pop_IsVisibleChanged rather than here.
		/// </summary>
		public void Close_Device_UC()
		{
			Canvas_UC_Content.Children.Clear();
			this.Grid_Pop.Visibility = System.Windows.Visibility.Collapsed;
		}

		/// <summary>
		/// Resizing to length 1 keeps the command's first byte and drops any leftover payload from
		/// an earlier call; the reply bytes are decoded as UTF-8 text.
		/// </summary>
		private string Get_All_Device()
		{
			byte[] bBuffer = new byte[0];
			Array.Resize(ref DataCenter.CMD_GetAllDeviceInfo, 1 + bBuffer.Length);
			Array.Copy(bBuffer, 0, DataCenter.CMD_GetAllDeviceInfo, 1, bBuffer.Length);
			byte[] ResByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetAllDeviceInfo);

			return System.Text.Encoding.UTF8.GetString(ResByte);
		}

		/// <summary>
		/// async void: the caller cannot await the send, and an exception thrown after the first
		/// await is not seen by Device_Selector_Click.
		/// </summary>
		private async void Send_Start_DeviceProc(int Device_Code)
		{
			string str_Msg = string.Empty;
			// Codes outside 0 to 2 leave str_Msg empty, and it is still logged and sent.
			switch (Device_Code)
			{
				case 0:
					str_Msg = "RunE15";
					break;
				case 1:
					str_Msg = "RunP22";
					break;
				case 2:
					str_Msg = "RunAP15";
					break;
			}
			DataCenter.Print("Pipe Send : " + str_Msg);
			await C_OnDemandPipeClient.SendAsync("PELRAVEL ViewXpander Service Pipe", str_Msg, 3, 1000);

		}

		/// <summary>
		/// The action name goes after an 8-byte header: a 3-byte name resizes the command to 11
		/// bytes, with the name in positions 8 to 10; any failure is ignored.
		/// </summary>
		private void Send_ActionData(string ActionDataName)
		{
			try
			{
				byte[] bBuffer = System.Text.Encoding.UTF8.GetBytes(ActionDataName);
				Array.Resize(ref DataCenter.CMD_ActionData, 8 + bBuffer.Length);
				Array.Copy(bBuffer, 0, DataCenter.CMD_ActionData, 8, bBuffer.Length);
				CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
			}
			catch
			{ }
		}



		/// <summary>
		/// Keeps the host's mask in step with Grid_Pop: becoming visible shows the mask and
		/// becoming hidden removes it.
		/// </summary>
		private void Grid_Pop_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.Grid_Pop.Visibility == Visibility.Visible)
			{
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
			}
			else
			{
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
			}
		}

		/// <summary>
		/// Only hides the downloading panel; the host mask is left as it is.
		/// </summary>
		private void Btn_OK_Downloading_Click(object sender, RoutedEventArgs e)
		{
			Grid_Pop_DownloadingPanel.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Hides the prompt and the mask before launching the update URI; the await returns once
		/// the launch request completes, not when the launched app exits.
		/// </summary>
		private async void Btn_OK_Jump_Click(object sender, RoutedEventArgs e)
		{
			Grid_Pop_JumpToLiveUpdate.Visibility = Visibility.Collapsed;
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
			await Launcher.LaunchUriAsync(new Uri("pelravel-mc:update"));
		}

		/// <summary>
		/// Dismissing the error panel also removes the host mask.
		/// </summary>
		private void Btn_OK_Error_Click(object sender, RoutedEventArgs e)
		{
			Grid_Pop_Error.Visibility = Visibility.Collapsed;
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
		}

		/// <summary>
		/// Runs only if the control is loaded at call time: after 8.5 seconds the spinner appears
		/// and spins for 10 seconds, which is five turns at the animation's rate, so the sequence
		/// lasts about 18.5 seconds.
		/// </summary>
		internal async Task ProcessLoading(string v)
		{
			if (this.isLoaded)
			{
				try
				{
					await Task.Delay(8500);

					Canvas_Loading.Visibility = Visibility.Visible;
					story.Begin();

					await Task.Delay(10000);
				}
				catch (Exception ex)
				{
					DataCenter.Print("ProcessLoading : " + ex.Message);
				}
				finally
				{
					// finally stops the storyboard and hides the canvas even when an exception was
					// logged, so the spinner never stays on screen.
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Collapsed;
				}
			}
		}

	}
}

/*
 * Hosts the cfos entry screen: an on/off toggle, six navigation buttons and six canvases that each
 * hold a sub page created on demand. Connection availability comes from scanning c_stat_infos for
 * any entry whose open or window_open equals 1, first in the constructor and later in the timer
 * callback. The timer callback then runs UpdateStatus on the UI thread. UpdateStatus combines that
 * flag with the toggle state to enable the first four buttons or fall back to the main page.
 * UpdateSubPage tracks the static iPageIndex and calls StartContent or StopContent to show or hide
 * canvases, and on load a background task waits out a session change before setting the controls
 * by admin status.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using Microsoft.Win32;

namespace ALRODEX_Manager
{
	public partial class UC_EntryInterface_cfos : UserControl
	{
		/// <summary>
		/// Gives UpdateStatus a concrete delegate type so it can be passed to the Dispatcher.Invoke
		/// overload that takes a Delegate.
		/// </summary>
		private delegate void TimerDispatcherDelegate();

		private AlroDexMainWindow ThisMainWindow;

		/// <summary>
		/// Static, so the current page index is shared by every instance of this control; 0 is the
		/// main page and 1 to 6 match the PAGE_ constants.
		/// </summary>
		public static int iPageIndex;

		/// <summary>
		/// This object and c_set, c_iplist and c_setting stay null until UpdateSubPage is first
		/// called while iPageIndex is PAGE_MAIN.
		/// </summary>
		public cfos_obj.cfos_transmission_data c_trans_data;

		public cfos_obj.cfos_set c_set;

		public cfos_obj.cfos_gset c_gset;

		public cfos_obj.cfos_stat_infos c_stat_infos;

		public cfos_obj.cfos_iplist c_iplist;

		public cfos_obj.cfos_setting c_setting;

		/// <summary>
		/// Each sub page is created at most once by UpdateSubPage; the first four receive this
		/// control, while the Information and WLAN pages receive the main window.
		/// </summary>
		public UC_Application_Page _UC_Application_Page;

		public UC_Performance_Page _UC_Performance_Page;

		public UC_Network_Page _UC_Network_Page;

		public UC_Advanced_Page _UC_Advanced_Page;

		public UC_Information_Page _UC_Information_Page;

		public UC_WlanAnalysis_Page _UC_WlanAnalysis_Page;

		/// <summary>
		/// Page indices; the click handlers pass the literal values 1 to 6 rather than these names.
		/// </summary>
		public const int PAGE_MAIN = 0;

		public const int PAGE_APPLICATION = 1;

		public const int PAGE_PERFORMANCE = 2;

		public const int PAGE_NETWORK = 3;

		public const int PAGE_ADVANCED = 4;

		public const int PAGE_INFORMATION = 5;

		public const int PAGE_WLANANALYSIS = 6;

		/// <summary>
		/// Raises OnTimedEvent_CheckConnections every 5 seconds once started; Elapsed runs on a
		/// thread-pool thread, not the UI thread.
		/// </summary>
		public System.Timers.Timer AppTimer;

		/// <summary>
		/// True when at least one c_stat_infos entry has open or window_open equal to 1; it gates
		/// the first four navigation buttons and their pages.
		/// </summary>
		private bool bConnectionsAvailable;

		public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;

		public ResourceDictionary resLanguageDictionary = new ResourceDictionary();

		public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();

		public ResourceDictionary resImageDictionary = new ResourceDictionary();

		/// <summary>
		/// An 8-byte header; bt_OnOff_Checked resizes this array and appends the UTF-8 bytes of
		/// Bytes_SendAction after it.
		/// </summary>
		private byte[] CMD_ActionData =
		{
			5,
			3,
			1,
			8,
			0,
			0,
			8,
			1
		};

		private byte[] Bytes_SendAction = System.Text.Encoding.UTF8.GetBytes("Lan Manager_On");

		/// <summary>
		/// Static; bt_OnOff_Checked parses it from the registry and compares it with a minimum
		/// version before sending the action data.
		/// </summary>
		private static Version SDKVersion;

		public event EventHandler Enable_Application_Handler;

		public event EventHandler Disable_Application_Handler;

		public event EventHandler Rectangle_Animation_Handler;

		public event EventHandler Rectangle_Initialize_Handler;

		public event EventHandler Update_Network_Handler;

		public event EventHandler Update_Advanced_Handler;

		public event EventHandler Update_Connection_List_Handler;

		public event EventHandler Disable_Connection_List_Handler;

		public event EventHandler Update_Wlan_Analysis_Enable_Handler;

		public event EventHandler Update_Wlan_Analysis_Disable_Handler;

		public UC_EntryInterface_cfos(AlroDexMainWindow _MainWindow)
		{
			InitializeComponent();
			ThisMainWindow = _MainWindow;
			c_gset = new cfos_obj.cfos_gset();
			c_stat_infos = new cfos_obj.cfos_stat_infos();
			AppTimer = new System.Timers.Timer(5000.0);
			AppTimer.Elapsed += OnTimedEvent_CheckConnections;
			AppTimer.Interval = 5000.0;
			// One matching entry is enough to set the flag, and nothing here clears it, so it
			// stays false only if no entry matches.
			for (int i = 0; i < c_stat_infos.stat_infos.Count(); i++)
			{
				if (c_stat_infos.stat_infos[i].open == 1 || c_stat_infos.stat_infos[i].window_open == 1)
				{
					bConnectionsAvailable = true;
					tb_message_for_network.Visibility = Visibility.Collapsed;
				}
			}
			if (bConnectionsAvailable)
			{
				tb_message_for_network.Visibility = Visibility.Collapsed;
			}
			else
			{
				tb_message_for_network.Visibility = Visibility.Visible;
			}
			// If the shape flag is already set, setting IsChecked to true raises the toggle's
			// Checked event instead of calling UpdateStatus here. Otherwise UpdateStatus runs
			// directly, and with the toggle off and iPageIndex at PAGE_MAIN it creates the sub
			// pages through UpdateSubPage.
			if (c_gset.shape)
			{
				bt_OnOff.IsChecked = true;
			}
			else
			{
				UpdateStatus();
			}
		}

		public void OnTimedEvent_CheckConnections(object sender, EventArgs e)
		{
			// Tries up to five refreshes 500 ms apart and stops at the first one that finds an
			// open entry, so a check that finds none blocks this thread for about 2.5 seconds.
			bConnectionsAvailable = false;
			for (int i = 0; i < 5; i++)
			{
				c_stat_infos.refresh();
				for (int j = 0; j < c_stat_infos.stat_infos.Count(); j++)
				{
					if (c_stat_infos.stat_infos[j].open == 1 || c_stat_infos.stat_infos[j].window_open == 1)
					{
						bConnectionsAvailable = true;
					}
				}
				if (bConnectionsAvailable)
				{
					break;
				}
				Thread.Sleep(500);
			}
			// UpdateStatus touches WPF controls, so it runs synchronously on the UI thread through
			// the dispatcher.
			base.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (TimerDispatcherDelegate)UpdateStatus);
		}

		private void bt_OnOff_Checked(object sender, RoutedEventArgs e)
		{
			// The action data is sent only on a change from off to on; if shape is already true,
			// only the flags and status are updated.
			if (!c_gset.shape)
			{
				// Runs in the background so the registry read and the send do not block the UI;
				// the flag updates below do not wait for it.
				Task.Factory.StartNew(delegate
				{
					try
					{
						// Reads the 32-bit registry view; a missing or unparsable value throws and
						// ends up in the catch block.
						SDKVersion = new Version((string)DataCenter.RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\SDK", "Version", RegistryView.Registry32));
						if (!(SDKVersion == null) && !(SDKVersion < new Version("3.2021.0502.01")))
						{
							// The array is sized to exactly 8 plus the payload length, so repeated
							// sends keep the same length and overwrite the same bytes. For
							// example, the 14-byte payload gives a 22-byte message with the
							// payload at offsets 8 to 21.
							Array.Resize(ref CMD_ActionData, 8 + Bytes_SendAction.Length);
							Array.Copy(Bytes_SendAction, 0, CMD_ActionData, 8, Bytes_SendAction.Length);
							byte[] array = C_Client.SendData(9999, CMD_ActionData);
							// Only a one-byte reply equal to 1 counts as success; any other reply
							// is logged as a failure.
							if (array.Length == 1 && array[0] == 1)
							{
								Log.ServiceLogWriter("Action Data send success!", bFailed: false);
							}
							else
							{
								Log.ServiceLogWriter("Action Data send fail! SDK version is" + SDKVersion, bFailed: true);
							}
						}
						else
						{
							Log.ServiceLogWriter("Action Data send fail! SDK version is" + SDKVersion, bFailed: true);
						}
					}
					catch (Exception)
					{
						Log.ServiceLogWriter("Lan Manager_On has exception accident", bFailed: true);
					}
				});
			}
			// Both flags are set together here and cleared together in the unchecked handler.
			c_gset.c_shape(bEanble: true);
			c_gset.c_user1(bEanble: true);
			UpdateStatus();
		}

		private void bt_OnOff_Unchecked(object sender, RoutedEventArgs e)
		{
			_ = c_gset.shape;
			c_gset.c_shape(bEanble: false);
			c_gset.c_user1(bEanble: false);
			UpdateStatus();
		}

		private void bt_Application_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(1);
		}

		private void bt_Performance_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(2);
		}

		private void bt_Network_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(3);
		}

		private void bt_Advanced_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(4);
		}

		private void bt_Information_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(5);
		}

		private void bt_WiFiAnalysis_Click(object sender, RoutedEventArgs e)
		{
			UpdateSubPage(6);
		}

		private void UpdateStatus()
		{
			// Navigation needs both conditions; with the toggle on but no connections, the network
			// message shows and the four buttons are disabled.
			if (bConnectionsAvailable && bt_OnOff.IsChecked.Value)
			{
				tb_message_for_network.Visibility = Visibility.Collapsed;
				bt_Application.IsEnabled = true;
				bt_Performance.IsEnabled = true;
				bt_Network.IsEnabled = true;
				bt_Advanced.IsEnabled = true;
			}
			else
			{
				// The network message appears only while the toggle is on.
				if (bt_OnOff.IsChecked.Value)
				{
					tb_message_for_network.Visibility = Visibility.Visible;
				}
				else
				{
					tb_message_for_network.Visibility = Visibility.Collapsed;
				}
				bt_Application.IsEnabled = false;
				bt_Performance.IsEnabled = false;
				bt_Network.IsEnabled = false;
				bt_Advanced.IsEnabled = false;
				// The Information and WLAN analysis pages do not depend on connections, so they
				// stay open; any other page returns to main.
				if (iPageIndex != PAGE_INFORMATION && iPageIndex != PAGE_WLANANALYSIS)
				{
					UpdateSubPage(PAGE_MAIN);
				}
			}
		}

		/// <summary>
		/// While iPageIndex is still PAGE_MAIN, this first creates any missing data object and sub
		/// page. A new index is only stored and passed to StartContent or StopContent. Asking again
		/// for the current index shows that canvas and sends the show-mask command. For example,
		/// clicking Network from main moves to 3 and calls StartContent, and clicking it again
		/// shows cv_Network_Page and sends the mask command.
		/// </summary>
		public void UpdateSubPage(int _iPageIndex)
		{
			if (iPageIndex == PAGE_MAIN)
			{
				if (c_trans_data == null)
				{
					c_trans_data = new cfos_obj.cfos_transmission_data();
				}
				if (c_set == null)
				{
					c_set = new cfos_obj.cfos_set();
				}
				if (c_iplist == null)
				{
					c_iplist = new cfos_obj.cfos_iplist();
				}
				if (c_setting == null)
				{
					c_setting = new cfos_obj.cfos_setting();
				}
				if (_UC_Application_Page == null)
				{
					_UC_Application_Page = new UC_Application_Page(this);
					cv_Application_Page.Children.Add(_UC_Application_Page);
				}
				if (_UC_Performance_Page == null)
				{
					_UC_Performance_Page = new UC_Performance_Page(this);
					cv_Performance_Page.Children.Add(_UC_Performance_Page);
				}
				if (_UC_Network_Page == null)
				{
					_UC_Network_Page = new UC_Network_Page(this);
					cv_Network_Page.Children.Add(_UC_Network_Page);
				}
				if (_UC_Advanced_Page == null)
				{
					_UC_Advanced_Page = new UC_Advanced_Page(this);
					cv_Advanced_Page.Children.Add(_UC_Advanced_Page);
				}
				if (_UC_Information_Page == null)
				{
					_UC_Information_Page = new UC_Information_Page(ThisMainWindow);
					cv_Information_Page.Children.Add(_UC_Information_Page);
				}
				if (_UC_WlanAnalysis_Page == null)
				{
					_UC_WlanAnalysis_Page = new UC_WlanAnalysis_Page(ThisMainWindow);
					cv_WiFiAnalysis_Page.Children.Add(_UC_WlanAnalysis_Page);
				}
			}
			if (iPageIndex != _iPageIndex)
			{
				iPageIndex = _iPageIndex;
				if (iPageIndex != 0)
				{
					StartContent();
				}
				else
				{
					StopContent();
				}
				// Because of this return, the mask command is sent only when the same index is
				// requested twice in a row.
				return;
			}
			switch (iPageIndex)
			{
			case 1:
				cv_Application_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			case 2:
				cv_Performance_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			case 3:
				cv_Network_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			case 4:
				cv_Advanced_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			case 5:
				cv_Information_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			case 6:
				cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
				break;
			}
		}

		/// <summary>
		/// Shows the canvas for the current index: pages 1 to 4 only when connections are
		/// available, pages 5 and 6 always. Any page other than main also makes the toggle and all
		/// six navigation buttons unfocusable until StopContent runs.
		/// </summary>
		public void StartContent()
		{
			if (bConnectionsAvailable)
			{
				switch (iPageIndex)
				{
				case 1:
					cv_Application_Page.Visibility = Visibility.Visible;
					break;
				case 2:
					cv_Performance_Page.Visibility = Visibility.Visible;
					break;
				case 3:
					cv_Network_Page.Visibility = Visibility.Visible;
					break;
				case 4:
					cv_Advanced_Page.Visibility = Visibility.Visible;
					break;
				}
			}
			switch (iPageIndex)
			{
			case 5:
				cv_Information_Page.Visibility = Visibility.Visible;
				break;
			case 6:
				cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
				break;
			}
			if (iPageIndex > PAGE_MAIN)
			{
				bt_OnOff.Focusable = false;
				bt_Application.Focusable = false;
				bt_Performance.Focusable = false;
				bt_Network.Focusable = false;
				bt_Advanced.Focusable = false;
				bt_Information.Focusable = false;
				bt_WiFiAnalysis.Focusable = false;
			}
		}

		/// <summary>
		/// Collapses all six canvases whatever the index and makes every button focusable again;
		/// UpdateSubPage calls it when moving to PAGE_MAIN.
		/// </summary>
		public void StopContent()
		{
			cv_Application_Page.Visibility = Visibility.Collapsed;
			cv_Performance_Page.Visibility = Visibility.Collapsed;
			cv_Network_Page.Visibility = Visibility.Collapsed;
			cv_Advanced_Page.Visibility = Visibility.Collapsed;
			cv_Information_Page.Visibility = Visibility.Collapsed;
			cv_WiFiAnalysis_Page.Visibility = Visibility.Collapsed;
			bt_OnOff.Focusable = true;
			bt_Application.Focusable = true;
			bt_Performance.Focusable = true;
			bt_Network.Focusable = true;
			bt_Advanced.Focusable = true;
			bt_Information.Focusable = true;
			bt_WiFiAnalysis.Focusable = true;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Posts the loading-page-on command at once; the off command is sent from the task
			// below.
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_On);
			Task.Factory.StartNew(delegate
			{
				// Waits at most 30 one-second intervals, about 30 seconds, while a session change
				// is flagged, then continues either way.
				for (int num = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && num > 0; num--)
				{
					C_Log.Print("Waiting for WTSSESSION_CHANGE");
					// The condition is always false, so this simply blocks the worker thread for
					// the full second.
					SpinWait.SpinUntil(() => false, 1000);
				}
				// The control changes are posted to the UI thread because this code runs on a
				// worker thread.
				if (!DataCenter.PlatformInfo.CurUserIsAdmin)
				{
					Dispatcher.BeginInvoke((Action)delegate
					{
						bt_Application.Visibility = Visibility.Collapsed;
						bt_Advanced.Visibility = Visibility.Collapsed;
						bt_Performance.Visibility = Visibility.Collapsed;
						bt_Network.Visibility = Visibility.Collapsed;
						bt_Information.Visibility = Visibility.Collapsed;
						bt_WiFiAnalysis.Visibility = Visibility.Collapsed;
						bt_OnOff.IsEnabled = false;
						// TryFindResource returns null for a missing key, and string concatenation
						// treats null as empty, so a missing resource leaves a blank line.
						string text = (string)TryFindResource("Str_msg_notSystemAccount_msg1") + "\n" + (string)TryFindResource("Str_msg_notSystemAccount_msg2") + "\n" + (string)TryFindResource("Str_msg_notSystemAccount_msg3");
						tb_MSG_NotSystemAccount_cfos.Text = text;
						tb_MSG_NotSystemAccount_cfos.Visibility = Visibility.Visible;
					});
				}
				else
				{
					Dispatcher.BeginInvoke((Action)delegate
					{
						bt_Application.Visibility = Visibility.Visible;
						bt_Advanced.Visibility = Visibility.Visible;
						bt_Performance.Visibility = Visibility.Visible;
						bt_Network.Visibility = Visibility.Visible;
						bt_Information.Visibility = Visibility.Visible;
						bt_WiFiAnalysis.Visibility = Visibility.Visible;
						bt_OnOff.IsEnabled = true;
						tb_MSG_NotSystemAccount_cfos.Visibility = Visibility.Collapsed;
					});
				}
				// BeginInvoke only queues the UI updates, so this command can go out before they
				// are applied.
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_Off);
			});
		}
	}
}

/*
 * Loads this component's WPF resource dictionaries and runs the background work behind its Live
 * Update and System Info pages. ParseData shows a scanning popup, then starts T_ParseData on a
 * worker thread together with T_Timeout, which aborts the worker if it runs too long. The worker
 * polls the service through C_Client.SendData until both data lists arrive, rebuilds both pages
 * and removes the popup. DataCenter.IsParsing is the shared flag: it is 1 while a scan runs and 2
 * once it ends, and ParseData starts no new worker while it is 1. T_Install_AMDVbFlash sends a
 * setup command, polls its status and may then start a scan with page 3, and changes made to WPF
 * elements from worker threads go through Dispatcher.BeginInvoke.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using UC_Support;

namespace UC_Dynamic
{
	///////////////////////////////////////////////////////////////////////////////
	class C_Common
	{
		/// <summary>
		/// Worker that sends the AMDVbFlash setup command and polls until it finishes; replaced,
		/// after an abort, on each Install_AMDVbFlash call.
		/// </summary>
		internal Thread Thread_AMDVbFlash;
		/// <summary>
		/// Current scan worker; T_Timeout reads it to decide how long to keep watching, and aborts
		/// it and sets it to null on timeout.
		/// </summary>
		internal Thread Thread_ParseData;
		internal Thread Thread_ParseStoreData;
		internal Thread Thread_TimeOut;
		/// <summary>
		/// Page the scanning popup was placed on, so T_ParseData removes the popup from the same
		/// host it was added to (3 means System Info, anything else means Live Update).
		/// </summary>
		private int PopupScanPage;

		///////////////////////////////////////////////////////////////////////////
		internal void LoadResource()
		{
			DataCenter.Print("Load Resource.");
			
			// Matches are gathered first and removed afterwards, because removing items from
			// MergedDictionaries while the foreach enumerates it would throw.
			List<ResourceDictionary> List_Remove = new List<ResourceDictionary>();
			ResourceDictionary Resource_Path;
			
			///////////////////////////////////////////////////////////////////////
			foreach(ResourceDictionary CurDictionary in Application.Current.Resources.MergedDictionaries)
			{
				// Only dictionaries loaded from this component's own pack URI are dropped, so
				// calling LoadResource again swaps language and theme instead of stacking copies.
				if(CurDictionary.Source != null && Convert.ToString(CurDictionary.Source).Contains(String.Format(@"pack://application:,,,/{0};Component/", DataCenter.ComponentName) ) )
				{
					List_Remove.Add(CurDictionary);
				}
			}
			for(int Item = 0; Item < List_Remove.Count; Item++)
			{
				Application.Current.Resources.MergedDictionaries.Remove(List_Remove[Item]);
			}

			///////////////////////////////////////////////////////////////////////
			Resource_Path = null;
			Resource_Path = new ResourceDictionary();
			try
			{
				// The language file is named by the display LCID, e.g. 1033.xaml; if that file is
				// missing, setting Source throws and the catch loads 1033.xaml instead.
				Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/{0};Component/MultiLang/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}
			catch(Exception)
			{
				// The same dictionary object is reused; if the 1033 file also fails, this throws
				// out of LoadResource, because the catch block has no handler of its own.
				Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/{0};Component/MultiLang/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}

			///////////////////////////////////////////////////////////////////////
			Resource_Path = new ResourceDictionary();
			try
			{
				// If UI_Platform is none of 1 to 4, no branch sets Source and an empty dictionary
				// is merged, so no theme styles are loaded.
				if(DataCenter.PlatformInfo.UI_Platform == (UInt32)UI_PlatformType.Normal_Dark)
				{
					DataCenter.Print("Load UI Style Dark.");
					Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Dark.xaml"), UriKind.RelativeOrAbsolute);
				}
				else if(DataCenter.PlatformInfo.UI_Platform == (UInt32)UI_PlatformType.Normal_Light)
				{
					DataCenter.Print("Load UI Style Light.");
					Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/Light.xaml"), UriKind.RelativeOrAbsolute);
				}
				else if(DataCenter.PlatformInfo.UI_Platform == (UInt32)UI_PlatformType.EVA_Dark)
				{
					DataCenter.Print("Load UI Style EVA Dark.");
					Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
				}
				else if(DataCenter.PlatformInfo.UI_Platform == (UInt32)UI_PlatformType.EVA_Light)
				{
					DataCenter.Print("Load UI Style EVA Light.");
					Resource_Path.Source = new Uri(String.Format(@"pack://application:,,,/" + DataCenter.ComponentName + ";Component/Resources/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
				}
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}
			catch(Exception ex)
			{
				DataCenter.Print("Load UI Style error: " + ex.Message);
			}

			///////////////////////////////////////////////////////////////////////
			Resource_Path = new ResourceDictionary();
			// Each shared UC_Support dictionary has its own try, so one that fails to load is
			// logged and the ones after it are still merged.
			try
			{
				Resource_Path.Source = new Uri(@"pack://application:,,,/UC_Support;Component/Resources/Res_Font.xaml", UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}
			catch(Exception ex)
			{
				DataCenter.Print("Load Res_Font.xaml error: " + ex.Message);
			}

			///////////////////////////////////////////////////////////////////////
			Resource_Path = new ResourceDictionary();
			try
			{
				Resource_Path.Source = new Uri(@"pack://application:,,,/UC_Support;Component/Resources/Resource_ScrollViewer.xaml", UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}
			catch(Exception ex)
			{
				DataCenter.Print("Load Resource_ScrollViewer.xaml error: " + ex.Message);
			}

			///////////////////////////////////////////////////////////////////////
			Resource_Path = new ResourceDictionary();
			try
			{
				Resource_Path.Source = new Uri(@"pack://application:,,,/UC_Support;Component/Resources/Resource_UC_LiveUpdate.xaml", UriKind.RelativeOrAbsolute);
				Application.Current.Resources.MergedDictionaries.Add(Resource_Path);
			}
			catch(Exception ex)
			{
				DataCenter.Print("Load Resource_UC_LiveUpdate.xaml error: " + ex.Message);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		internal void Install_AMDVbFlash()
		{
			// A previous install worker is aborted before a new one starts, so only one runs at a
			// time.
			if(Thread_AMDVbFlash != null)
			{
				Thread_AMDVbFlash.Abort();
				Thread_AMDVbFlash = null;
			}
			Thread_AMDVbFlash = new Thread(this.T_Install_AMDVbFlash);
			Thread_AMDVbFlash.Start();

			if(Thread_TimeOut != null)
			{
				Thread_TimeOut.Abort();
				Thread_TimeOut = null;
			}
			// The watcher started here loops only while Thread_ParseData is alive, so it ends at
			// once when no scan is running.
			Thread_TimeOut = new Thread(this.T_Timeout);
			Thread_TimeOut.Start();
		}

		///////////////////////////////////////////////////////////////////////////
		internal void ParseData(int ScanPage)
		{
			// ScanPage is stored before the IsParsing check, so a call made while a scan runs
			// still changes the page that the running worker reads at its end.
			DataCenter.ScanPage = ScanPage;
			if(DataCenter.ScanPage != 0)
			{
				// Any nonzero page first tells the service to delete its install data, then shows
				// a scanning popup unless one is already up.
				C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_InstallData_Delete);
				if(DataCenter._UC_UpdateContent == null)
				{
					PopupScanPage = DataCenter.ScanPage;
					DataCenter._UC_UpdateContent = new UC_UpdateContent();
					// The popup text is moved to grid row 1 and filled with the localized
					// T_Support_Scan string plus " ..."; TryFindResource gives null if the key is
					// missing.
					Grid.SetRow(DataCenter._UC_UpdateContent.Txt_ShowStr, 1);
					DataCenter._UC_UpdateContent.SetTemplate(true, false);
					DataCenter._UC_UpdateContent.Update("", "", ((Application.Current.TryFindResource(@"T_Support_Scan") as String) + " ..."));

					// Page 3 puts the popup on the System Info page, any other nonzero page on the
					// Live Update page; the Contains check stops a second add of the same control.
					if(DataCenter.ScanPage == 3)
					{
						DataCenter._UC_System_Info.Dispatcher.BeginInvoke(
							System.Windows.Threading.DispatcherPriority.Normal, new Action(
							delegate
							{
								if(DataCenter._UC_System_Info.grid_pop_Message.Children.Contains(DataCenter._UC_UpdateContent) == false)
								{
									DataCenter._UC_System_Info.grid_pop_Message.Children.Add(DataCenter._UC_UpdateContent);
									DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Visible;
								}
							} ) );
					}
					else
					{
						DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(
							System.Windows.Threading.DispatcherPriority.Normal, new Action(
							delegate
							{
								if(DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_UpdateContent) == false)
								{
									DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_UpdateContent);
									DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Visible;
								}
							} ) );
					}
				}
			}

			// Once IsParsing is 1, later calls start no new worker until T_ParseData sets it to 2;
			// page 0 starts a scan without the wait cursor or popup.
			if(DataCenter.IsParsing != 1)
			{
				if(ScanPage != 0)
				{
					Mouse.OverrideCursor = Cursors.Wait;
				}
				DataCenter.IsParsing = 1;
				PopupScanPage = ScanPage;
				
				if(Thread_ParseData != null)
				{
					Thread_ParseData.Abort();
					Thread_ParseData = null;
				}
				// The worker and its watcher are replaced together, so T_Timeout always measures
				// the thread that was just started.
				Thread_ParseData = new Thread(this.T_ParseData);
				Thread_ParseData.Start();

				if(Thread_TimeOut != null)
				{
					Thread_TimeOut.Abort();
					Thread_TimeOut = null;
				}
				Thread_TimeOut = new Thread(this.T_Timeout);
				Thread_TimeOut.Start();
			}
		}

		///////////////////////////////////////////////////////////////////////////
		internal void T_Timeout()
		{
			// Counts 3-second waits: a limit of 40 ends the loop when Second reaches 41, about 123
			// s, and a limit of 100 on pages 2 and 3 ends it at 101, about 303 s.
			int Second = 0;
			int Timeout = 0;

			try
			{
				// The loop ends when the worker stops or its field becomes null; any exception,
				// including an abort of this watcher, is swallowed.
				while(Thread_ParseData != null && Thread_ParseData.ThreadState != System.Threading.ThreadState.Stopped)
				{
					System.Threading.SpinWait.SpinUntil(() => false, (1000 * 3));
					Second++;

					Timeout = 40;
					if(DataCenter.ScanPage == 2 || DataCenter.ScanPage == 3)
						{ Timeout = 100; }

					if(Second > Timeout)
					{
						DataCenter.Print("Parse Data : timeout (over " + (Timeout * 3).ToString() + "s).");
						// The abort lands in T_ParseData's catch, which resets it so the worker
						// still rebuilds the UI and clears IsParsing.
						Thread_ParseData.Abort();
						Thread_ParseData = null;
						break;
					}
				}
			}
			catch { }
		}
		///////////////////////////////////////////////////////////////////////////
		internal void ParseStoreData()
		{
			// Fire-and-forget: nothing joins this thread, so List_StoreData is set at some later
			// point on the worker thread.
			Thread_ParseStoreData = new Thread(this.T_ParseStoreData);
			Thread_ParseStoreData.Start();
		}

		///////////////////////////////////////////////////////////////////////////
		internal void T_ParseStoreData()
		{
			string StrJSON = null;
			byte[] Data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Store_Data_Get);
			// A reply of one byte or less is taken as "no data" and leaves List_StoreData
			// unchanged.
			if(Data.Length > 1)
			{
				StrJSON = Encoding.UTF8.GetString(Data);
				DataCenter.List_StoreData = EX_JSON.JSONDeSerializer<List<Define_Store>>(StrJSON);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		internal void T_Install_AMDVbFlash()
		{
			// The install path is the SDK WorkDir registry value with the relative exe path
			// appended directly, so WorkDir must end with a backslash.
			string SetupPath = C_Registry.GetKeyValue(@"Component\SDK", "WorkDir") + @"Support\AMDVbFlash\AMDVbFlash.exe";
			byte[] Data = Encoding.UTF8.GetBytes(SetupPath);

			// Array.Resize keeps the first 8 command bytes and the UTF-8 path is written from
			// offset 8; e.g. a 40-byte path gives a 48-byte command.
			Array.Resize(ref DataCenter.CMD_Common_RunAMDVbFlashSetup, (int)(8 + Data.Length));
			Array.Copy(Data, 0, DataCenter.CMD_Common_RunAMDVbFlashSetup, 8, Data.Length);

			C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_RunAMDVbFlashSetup);

			///////////////////////////////////////////////////////////////////////
			while(true)
			{
				// Polls every 3 seconds until the status reply is exactly one byte equal to 0x2;
				// there is no time limit on this loop.
				Data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_RunAMDVbFlashStatus);
				if(Data.Length == 1 && Data[0] == 0x2) { break; }

				System.Threading.SpinWait.SpinUntil(() => false, (1000 * 3));
			}

			///////////////////////////////////////////////////////////////////////
			if(DataCenter.AMDVbFlash_MessagePage == 1)
			{
				DataCenter._UC_Live_Update.Show_Advanced_Live_Update();
			}
			else if(DataCenter.AMDVbFlash_MessagePage == 2)
			{
				DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Normal, new Action(
					delegate
					{
						DataCenter._Common.ParseData(3);
					} ) );
			}
		}

		///////////////////////////////////////////////////////////////////////////
		internal void T_ParseData()
		{
			bool Parse_LU_Ready = false;
			bool Parse_SystemInfo_Ready = false;
			byte[] Data = null;

			///////////////////////////////////////////////////////////////////////
			DataCenter.List_Define_LU = null;
			DataCenter.List_Define_SysInfo = null;

			try
			{
				DataCenter.Print("Parse Data : Scan Page (" + DataCenter.ScanPage.ToString() + ").");
				
				///////////////////////////////////////////////////////////////////
				if(DataCenter.ScanPage > 1)
				{
					C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_ParseData);
				}
				else
				{
					C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Common_ParseBaseData);
				}

				while(true)
				{
					///////////////////////////////////////////////////////////////
					if(Parse_LU_Ready == false)
					{
						Data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_Data_Get);
						if(Data.Length > 1)
						{
							DataCenter.List_Define_LU = EX_JSON.JSONDeSerializer<List<Define_Package>>(System.Text.Encoding.UTF8.GetString(Data));
							if(DataCenter.List_Define_LU != null)
							{
								DataCenter.Print("Parse Data : LU ready.");
								// Lists are sorted by TypeID once on arrival so the page builders
								// receive them in TypeID order.
								DataCenter.List_Define_LU.Sort((x, y) => x.TypeID.CompareTo(y.TypeID));
								Parse_LU_Ready = true;
							}
						}
					}

					///////////////////////////////////////////////////////////////
					if(Parse_SystemInfo_Ready == false)
					{
						Data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SystemInfo_Data_Get);
						if(Data.Length > 1)
						{
							// The raw JSON is kept in StrJSON_SysInfo as well as the parsed list.
							DataCenter.StrJSON_SysInfo = System.Text.Encoding.UTF8.GetString(Data);
							DataCenter.List_Define_SysInfo = EX_JSON.JSONDeSerializer<List<Define_Package>>(DataCenter.StrJSON_SysInfo);
							
							if(DataCenter.List_Define_SysInfo != null)
							{
								DataCenter.Print("Parse Data : SysInfo ready.");
								DataCenter.List_Define_SysInfo.Sort((x, y) => x.TypeID.CompareTo(y.TypeID));
								Parse_SystemInfo_Ready = true;
							}
						}
					}

					///////////////////////////////////////////////////////////////
					if(Parse_LU_Ready == true && Parse_SystemInfo_Ready == true)
					{
						DataCenter.Print("Parse Data : finish.");
						break;
					}

					///////////////////////////////////////////////////////////////
					if(EX_Network.DetectLinkStatus() == false)
					{
						DataCenter.Print("Parse Data : Detect Network Link Status failed.");
						break;
					}

					///////////////////////////////////////////////////////////////
					System.Threading.SpinWait.SpinUntil(() => false, (1000 * 3));
				}
				
				///////////////////////////////////////////////////////////////////
				DataCenter.Print("Parse Data : Update Live Update Generate UI.");
				// GenerateUI is called from this worker thread, not through a dispatcher, so both
				// page methods must handle being called off the UI thread.
				DataCenter._UC_Live_Update.GenerateUI();
				
				DataCenter.Print("Parse Data : Update System Info Generate UI.");
				DataCenter._UC_System_Info.GenerateUI();

				///////////////////////////////////////////////////////////////////
				if(DataCenter.ScanPage == 1)
				{
					// Page 1 clears the advanced view's LoadIn_Date, while page 2 puts that view
					// into the pop window or rebuilds it if it is already there.
					DataCenter._UC_Advanced_Live_Update.LoadIn_Date = "";
				}
				else if(DataCenter.ScanPage == 2)
				{
					DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(
						System.Windows.Threading.DispatcherPriority.Normal, new Action(
						delegate
						{
							if(DataCenter._UC_Advanced_Live_Update != null)
							{
								if(DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update) == false)
								{
									DataCenter.Print("Parse Data : Add Advanced Generate UI.");

									DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
									DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Collapsed;
									DataCenter._UC_Live_Update.grid_pop_window.Visibility  = Visibility.Visible;
									DataCenter._UC_Live_Update.Canvas_Mask.Visibility      = Visibility.Visible;
								}
								else
								{
									DataCenter.Print("Parse Data : Update Advanced Generate UI.");
									DataCenter._UC_Advanced_Live_Update.GenerateUI();
								}
							}
						} ) );
				}
			}
			catch
			{
				// ResetAbort cancels a timeout abort so control leaves the catch normally and the
				// popup cleanup and IsParsing reset below still run.
				if((Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
					{ Thread.ResetAbort(); }
				DataCenter.Print("Parse Data : Fail.");

				// On failure both lists and both Live Update data lists are emptied, so the pages
				// are rebuilt with no data instead of stale results.
				DataCenter.List_Define_LU = null;
				DataCenter.List_Define_SysInfo = null;
				DataCenter._Live_Update.List_UpdateData.Clear();
				DataCenter._Live_Update.List_InstallData.Clear();

				///////////////////////////////////////////////////////////////////
				DataCenter.Print("Parse Data : Update Live Update Generate UI.");
				DataCenter._UC_Live_Update.GenerateUI();

				DataCenter.Print("Parse Data : Update System Info Generate UI.");
				DataCenter._UC_System_Info.GenerateUI();

				///////////////////////////////////////////////////////////////////
				if(DataCenter.ScanPage == 1)
				{
					DataCenter._UC_Advanced_Live_Update.LoadIn_Date = "";
				}
				else if(DataCenter.ScanPage == 2)
				{
					DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(
						System.Windows.Threading.DispatcherPriority.Normal, new Action(
						delegate
						{
							// The advanced view may be null when this runs, so the queued action
							// returns without touching the window.
							if(DataCenter._UC_Advanced_Live_Update == null) { return; }
							if(DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update) == false)
							{
								DataCenter.Print("Parse Data : Update Advanced Generate UI.");

								DataCenter._UC_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Advanced_Live_Update);
								DataCenter._UC_Live_Update.grid_main_window.Visibility = Visibility.Collapsed;
								DataCenter._UC_Live_Update.grid_pop_window.Visibility  = Visibility.Visible;
								DataCenter._UC_Live_Update.Canvas_Mask.Visibility      = Visibility.Visible;
							}
							else
							{
								DataCenter.Print("Parse Data : Update Advanced Generate UI.");
								DataCenter._UC_Advanced_Live_Update.GenerateUI();
							}
						} ) );
				}
			}
			

			///////////////////////////////////////////////////////////////////////
			if(PopupScanPage == 3)
			{
				DataCenter._UC_System_Info.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Normal, new Action(
					delegate
					{
						DataCenter._UC_System_Info.grid_pop_Message.Visibility = Visibility.Collapsed;
						DataCenter._UC_System_Info.grid_pop_Message.Children.Remove(DataCenter._UC_UpdateContent);
						DataCenter._UC_UpdateContent = null;
					} ) );
			}
			else
			{
				DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(
					System.Windows.Threading.DispatcherPriority.Normal, new Action(
					delegate
					{
						// The pop window stays visible when the advanced view is in it, so
						// removing the scan popup does not hide that view.
						if(DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update) == false)
						{
							DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
						}
						DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
						DataCenter._UC_UpdateContent = null;
					} ) );
			}

			// Marks the scan as done so ParseData will accept a new one. An abort is reset in
			// the catch block, so this line also runs after a timeout.
			DataCenter.IsParsing = 2;
		}

		///////////////////////////////////////////////////////////////////////////
		internal bool IsSupportAPINewVer()
		{
			string Version = "0.0.0.0";
			
			try
			{
				Version = C_Registry.GetKeyValue(@"Component\Support", "Version");
				DataCenter.Print("Parse Data : support version is " + Version);

				if(!string.IsNullOrWhiteSpace(Version))
				{
					int[] Need_Version = { 1, 0, 0, 45 };
					string[] Temp = Version.Split('.');

					// A version without exactly four dotted parts returns false; a part that is
					// not a number makes Convert throw, and the catch also returns false.
					if(Temp.Length == Need_Version.Length)
					{
						int[] Get_Version = new int[4];

						for(int i = 0; i < Temp.Length; i++)
						{
							Get_Version[i] = Convert.ToInt32(Temp[i]);
							if(Get_Version[i] < Need_Version[i])
							{
								return false;
							}
							if(Get_Version[i] > Need_Version[i])
							{
								return true;
							}
						}
						
						return true;
					}
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// UI_Platform values that LoadResource gives a theme of its own (as the newer build of this
		/// page loads Dark for 1, Light for 2, EVA_Dark for 3 and EVA_Light for 4).
		/// </summary>
		private enum UI_PlatformType : uint
		{
			/// <summary>
			/// Cast to UInt32 in LoadResource and compared with PlatformInfo.UI_Platform; any other
			/// value matches none of its theme branches.
			/// </summary>
			Normal_Dark = 1,
			Normal_Light = 2,
			EVA_Dark = 3,
			EVA_Light = 4
		}
	} // +C_Common
}

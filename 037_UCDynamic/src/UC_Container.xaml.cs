/*
 * Hosts one page at a time in Grid_Container and decides at load whether that page is the welcome,
 * login, account-creation or device page. The constructor merges a language dictionary picked by
 * display LCID and starts background threads for purchase data, email data and the country list.
 * It also subscribes to device events that rebuild the device page. On load it checks the saved
 * account file and login status and may log in again with stored credentials; on success the
 * device page is shown and Container_GetProduct runs on a worker thread. Worker threads reach
 * controls only through Dispatcher calls, and state is shared through static fields of Class_Login
 * and DataCenter.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace UC_Dynamic
{
	/// <summary>
	/// UC_Container.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Container : UserControl
	{
		public GalreLio galreLio = null;

		ResourceDictionary rStyleDictionary;

		/// <summary>
		/// Each worker thread is kept in a field; Thread_Container is also read by
		/// Container_GetProduct, which aborts it when it finishes.
		/// </summary>
		System.Threading.Thread _init_Country = null;

		System.Threading.Thread _internet = null;

		System.Threading.Thread Thread_Container = null;
		System.Threading.Thread Thread_SendEmail = null;

		System.Threading.Thread Thread_Userbuy = null;

		public static string UserID = "S-1-15-2-1";

		bool first = false;

		/// <summary>
		/// Steps run in order: the language dictionary is merged into application resources before
		/// InitializeComponent, DKey and Div are set before any DESEncrypt call, and background
		/// threads start before device watching begins.
		/// </summary>
		public UC_Container()
		{
			DataCenter._W_RegisterPopContent = new W_RegisterPopContent(new UserControl(), ref DataCenter._W_RegisterPopContent);
			ixleRex.C_Log.Print("Enter Container");
			Class_Login._PopWindow_Stack.Clear();

			ResourceDictionary dict = new ResourceDictionary();
			// Example: a DisplayLCID of 1028 loads MultiLang/1028.xaml. Assigning Source loads the
			// dictionary at once, so a missing language file throws here and the catch falls back
			// to 1033.xaml.
			string lang = DataCenter.PlatformInfo.DisplayLCID.ToString();
			try
			{
				dict.Source = new Uri(string.Format("pack://application:,,,/UC_My Device;Component/MultiLang/{0}.xaml", lang), UriKind.RelativeOrAbsolute);
			}
			catch (Exception ex)
			{
				ixleRex.C_Log.Print("ex:" + ex.ToString());
				dict.Source = new Uri(string.Format("pack://application:,,,/UC_My Device;Component/MultiLang/1033.xaml", new object[0]), UriKind.RelativeOrAbsolute);
			}
			ixleRex.C_Log.Print("Get Lang");
			Application.Current.Resources.MergedDictionaries.Add(dict);
			Class_Login.DKey = "YOUR_DKEY";
			Class_Login.Div = "YOUR_DIV";
			InitializeComponent();
			ixleRex.C_Log.Print("Start UserB");
			// User_Buy_GetSN runs on the calling thread and finishes before the User_Buy thread
			// starts.
			Class_Login.User_Buy_GetSN();
			Thread_Userbuy = new System.Threading.Thread(new System.Threading.ThreadStart(Class_Login.User_Buy));
			Thread_Userbuy.Start();
			ixleRex.C_Log.Print("End UserB");
			ixleRex.C_Log.Print("Open DC Send Email");
			Thread_SendEmail = new System.Threading.Thread(new System.Threading.ThreadStart(Class_Login.Send_EmailData));
			Thread_SendEmail.Start();

			// The country list loads on its own thread, so Class_Login.list_country may still be
			// unset when the page first loads.
			_init_Country = new System.Threading.Thread(new System.Threading.ThreadStart(Get_Country1));
			_init_Country.Start();

			//Watch My Device pnp device.
			ixleRex.C_Watcher.StartWatcher(RegEvent_RouterEvent_EventArrived);
			ixleRex.C_Log.Print("Start Watch Reg");
			//Force Refresh GalreLio.device_list
			GalreLio.UpdateFromMyDevicePlace();
			if (GalreLio.device_list.Count > 0)
			{
				ixleRex.C_Log.Print("Add Router Device");
				Class_Login.Get_Router();
			}
			else
			{
				ixleRex.C_Log.Print("None Router Device");
			}

			Class_Login.WriteLCID();
		}
		#region WatchEvent
		/// <summary>
		/// Does nothing while Class_Login.bIsCallSSDP is set. Both branches clear the same three
		/// panels on the UI thread through a synchronous Invoke and then call Devicer_UI, so the
		/// page is rebuilt on empty panels. The only difference is that Get_Router is called when
		/// at least one device is listed.
		/// </summary>
		internal static void RegEvent_RouterEvent_EventArrived(object sender, System.Management.EventArrivedEventArgs e)//若有裝置事件，則執行
		{
			//Force Refresh GalreLio.device_list
			GalreLio.UpdateFromMyDevicePlace();
			if (!Class_Login.bIsCallSSDP)
			{
				if (GalreLio.device_list.Count > 0)
				{
					ixleRex.C_Log.Print("Add Router Device");
					Class_Login.Get_Router();

					//在產品頁時，重新偵測到實體設備的話就重整介面
					if (DataCenter._MyDevice != null)
					{
						DataCenter._MyDevice.Dispatcher.Invoke((Action)(() =>
						{
							DataCenter._MyDevice.Canvas_Main.Children.Clear();
							DataCenter._MyDevice.stack_registeration.Children.Clear();
							DataCenter._MyDevice.stack_device.Children.Clear();
						}));
					}
					DataCenter._MyDevice?.Devicer_UI();
				}
				else
				{
					ixleRex.C_Log.Print("None Router Device");

					if (DataCenter._MyDevice != null)
					{
						DataCenter._MyDevice.Dispatcher.Invoke((Action)(() =>
						{
							DataCenter._MyDevice.Canvas_Main.Children.Clear();
							DataCenter._MyDevice.stack_registeration.Children.Clear();
							DataCenter._MyDevice.stack_device.Children.Clear();
						}));
					}
					DataCenter._MyDevice?.Devicer_UI();
				}
			}
		}
		#endregion
		#region ThreadGetCountry
		/// <summary>
		/// Keeps a cached copy of the country JSON in files named newCountry plus an MM-dd-yyyy
		/// date with a .txt extension. When no such file exists, the list is fetched from the API
		/// and written as today's file. When a file is 7 or more days away from today in either
		/// direction, it is deleted and the list is fetched again; otherwise the file is read. Any
		/// exception is swallowed by the outer catch; a missing folder, for example, makes GetFiles
		/// throw and leaves list_country as it was.
		/// </summary>
		public void Get_Country1()
		{
			string folderPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\MyDevice\\");
			ixleRex.C_Log.Print("FilePath:" + folderPath);
			try
			{
				string[] CountryFiles = Directory.GetFiles(folderPath, "newCountry*.txt", SearchOption.TopDirectoryOnly);
				if (CountryFiles.Length == 0)
				{
					ixleRex.C_Log.Print("No File");
					string GetCountryJsonString = DataCenter._api.getUserToken_Country_String();
					Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
					if (!string.IsNullOrEmpty(GetCountryJsonString))
					{
						ixleRex.C_Log.Print("Get_Country(1)");
						// The date is written with the invariant culture so the Convert.ToDateTime
						// call below, also invariant and therefore month-first, reads it back the
						// same way.
						string newFilePath = folderPath + "" + "newCountry" + DateTime.Today.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture) + ".txt";
						ixleRex.C_Log.Print("Get_Country(2):" + newFilePath);
						try
						{
							System.IO.File.WriteAllText(newFilePath, GetCountryJsonString);
							ixleRex.C_Log.Print("Get_Country(3)");
							// The log line reads return_code and data.countries.Count, so a reply
							// with no data throws here and is logged as a file error.
							Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
							ixleRex.C_Log.Print("Get_Country(4) " + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count);
						}
						catch (Exception ex)
						{
							ixleRex.C_Log.Print("File Error:" + ex.ToString());
						}
					}
				}
				else
				{
					ixleRex.C_Log.Print("Get_Country(5)");
					// Every matching file is handled in turn, so the last file processed decides
					// list_country. A file written today during this loop is not in CountryFiles,
					// which was read before the loop.
					foreach (string file in CountryFiles)
					{
						ixleRex.C_Log.Print("Get_Country(6):" + file);
						try
						{
							// Splitting the full path on "Country" and ".txt" leaves the date text
							// as the second part, e.g. "...\newCountry" + date + ".txt" gives the
							// path up to "new", then the date.
							string[] fileNameParts = file.Split(new string[] { "Country", ".txt" }, StringSplitOptions.RemoveEmptyEntries);
							ixleRex.C_Log.Print("Get_Country(7)");
							// Example: a file dated 8 days before today gives ts.Days = -8, so it
							// is refreshed; any value from -6 to 6 keeps the cached file.
							TimeSpan ts = Convert.ToDateTime(fileNameParts[1], CultureInfo.InvariantCulture) - DateTime.Today;
							if (ts.Days >= 7 || ts.Days <= -7)
							{
								ixleRex.C_Log.Print("Get_Country(8)");
								try
								{
									File.Delete(file);
									ixleRex.C_Log.Print("Get_Country(9)");
								}
								catch
								{

								}
								string GetCountryJsonString = DataCenter._api.getUserToken_Country_String();
								Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
								if (!string.IsNullOrEmpty(GetCountryJsonString))
								{
									ixleRex.C_Log.Print("Get_Country(1)");
									string newFilePath = folderPath + "" + "newCountry" + DateTime.Today.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture) + ".txt";
									ixleRex.C_Log.Print("Get_Country(2):" + newFilePath);
									try
									{
										System.IO.File.WriteAllText(newFilePath, GetCountryJsonString);
										ixleRex.C_Log.Print("Get_Country(3)");
										Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
										ixleRex.C_Log.Print("Get_Country(4) " + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count);
									}
									catch (Exception ex)
									{
										ixleRex.C_Log.Print("File Error:" + ex.ToString());
									}
								}
							}
							else
							{
								try
								{
									ixleRex.C_Log.Print("Get_Country(16)");
									string json = System.IO.File.ReadAllText(file);
									ixleRex.C_Log.Print("Get_Country(17)");
									Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(json);
									ixleRex.C_Log.Print("Get_Country(18):" + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count);
								}
								catch (Exception)
								{
									ixleRex.C_Log.Print("Get_Country(19)");
								}
							}
						}
						catch (Exception ex)
						{
							ixleRex.C_Log.Print("Country ex:" + ex.ToString());
							string GetCountryJsonString = DataCenter._api.getUserToken_Country_String();
							Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
							if (!string.IsNullOrEmpty(GetCountryJsonString))
							{
								ixleRex.C_Log.Print("Get_Country(1)");
								string newFilePath = folderPath + "" + "newCountry" + DateTime.Today.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture) + ".txt";
								ixleRex.C_Log.Print("Get_Country(2):" + newFilePath);
								try
								{
									System.IO.File.WriteAllText(newFilePath, GetCountryJsonString);
									ixleRex.C_Log.Print("Get_Country(3)");
									Class_Login.list_country = CS_CommonAPI.EX_JSON.JSONDeSerializer<BriteRix.PelravelMemberCenterApi.pelravel_member_country>(GetCountryJsonString);
									ixleRex.C_Log.Print("Get_Country(4) " + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count);
								}
								catch
								{
								}
							}
						}
					}
				}
			}
			catch
			{
			}

		}
		#endregion
		#region Container Get
		/// <summary>
		/// Moves whichever window is currently active, not necessarily the window that contains
		/// this control.
		/// </summary>
		private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
		{
			Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
			window.DragMove();
		}
		/// <summary>
		/// Chooses the first page. With no account file, or when the login status check fails, the
		/// command flags are tried in the order JoinNow, Login and ProductPage, and the welcome
		/// page is used when none is set. Past those checks, a stored account with no country
		/// triggers a fresh login. When csCountry is already set, nothing else happens and the
		/// current page stays.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			Class_Login.IsContainPage = true;
			DB.Create_DB_My_Device();
			//Read user account
			if (!File.Exists(Class_Login.accountPath))
			{
				if (Class_Login.cmd_JoinNow)
				{
					ExecuteCMDJoinNow();
				}
				else if (Class_Login.cmd_Login)
				{
					ExecuteCMDLogin();
				}
				else if (Class_Login.cmd_ProductPage)
				{
					ExecuteCMDProductPage();
				}
				else
				{
					ExecuteWelcomePage();
				}
				return;
			}

			//調整table name
			if (DB.Check_Table_my_device())
			{
				string email = Class_Login.Read_Login_Email(false);
				if (email != "none")
				{
					DB.Exe_DB_Cmd($"ALTER TABLE 'my_device' RENAME TO \"{email.Replace("@", "_").Replace(".", "_").Replace("\"", "\"\"")}\"");
				}
			}

			if (!Class_Login.Check_Login_Status())
			{
				if (Class_Login.cmd_JoinNow)
				{
					ExecuteCMDJoinNow();
				}
				else if (Class_Login.cmd_Login)
				{
					ExecuteCMDLogin();
				}
				else if (Class_Login.cmd_ProductPage)
				{
					ExecuteCMDProductPage();
				}
				else
				{
					ExecuteWelcomePage();
				}
				return;
			}
			ixleRex.C_Log.Print("Status Login");

			// Popup_flag is cleared here, so the login pop-up below appears only if the login or
			// logout calls in between set it again.
			Class_Login.bLogin = false;
			Class_Login.Popup_flag = false;
			// Stored login data is read only when both the user id and the password are empty. A
			// failed read clears bLoginflog, which makes Container_GetProduct log out.
			if (string.IsNullOrEmpty(UserData.Id) && string.IsNullOrEmpty(Class_Login._st_Account.csPassword))
			{
				if (!Class_Login.Read_Login_Data(false))
				{
					Class_Login.bLoginflog = false;
				}
			}

			if (Class_Login._st_Account.csCountry == null)
			{
				bool _loginResult = false;
				if (Class_Login._st_Account.csLoginPlatform != null)
				{
					// The "default" platform logs in with the MD5 password. Any other platform
					// passes its account id and Facebook list instead, and the result decides
					// isMember.
					if (Class_Login._st_Account.csLoginPlatform.Equals("default"))
					{
						_loginResult = DataCenter._api.getUserToken_MD5Login(Class_Login._st_Account.csEmail, Class_Login._st_Account.csMD5Password, "default", "", new List<Class_User.FacebookInfo>());
					}
					else
					{
						_loginResult = DataCenter._api.getUserToken_MD5Login(Class_Login._st_Account.csEmail, "", Class_Login._st_Account.csLoginPlatform, Class_Login._st_Account.csId, Class_Login._st_Account.facebookList);
						Class_Login._st_Account.isMember = _loginResult;
					}
				}
				if (!_loginResult)
				{
					Class_Login.logout();
					if (Class_Login.Popup_flag && !Class_Login.Check_Never_Show_Status())
					{
						if (DataCenter._RegisterLogin == null)
						{
							DataCenter._RegisterLogin = new UC_RegisterLogin();
						}
						DataCenter._RegisterLogin.POP_login_password_textbox.Text = (string)FindResource("T_String_Pwd");
						if (DataCenter._st_Registration != null)
						{
							DataCenter._st_Registration.Clear();
						}
						Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
						DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
					}
					else
					{
						Class_Login.Popup_flag = false;
						DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Collapsed;

						if (DataCenter._MyDevice == null)
						{
							DataCenter._MyDevice = new UC_MyDevice(false);
						}
						Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
						DataCenter._MyDevice.stack_registeration.Children.Clear();
						DataCenter._MyDevice.stack_device.Children.Clear();
						DataCenter._MyDevice.Devicer_UI();
					}
				}
				else
				{
					// After a successful login a new device page always replaces any existing one.
					// Members get product data on a worker thread, while non-members only send the
					// login command.
					DataCenter._MyDevice = new UC_MyDevice(false);
					{
						if (Class_Login._st_Account.isMember)
						{
							DataCenter._MyDevice.Devicer_UI();
							Thread_Container = new System.Threading.Thread(new System.Threading.ThreadStart(Container_GetProduct));
							Thread_Container.Start();
							DataCenter.bMyDevice = true;
							// The loading overlay is shown only when RefreshData is false;
							// ExecuteLoginProcess and HandleLogout collapse it again.
							if (!Class_Login.RefreshData)
							{
								DataCenter._MyDevice.SetLoadingTransform(Visibility.Visible);
							}
						}
						else
						{
							Class_Login.Send_CMD_Login();
							DataCenter._MyDevice.Devicer_UI();
						}
					}
					Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
				}
			}
		}
		/// <summary>
		/// Works on the container held in Class_Login._Container rather than on this instance, and
		/// shows the account-creation pop-up with the window mask.
		/// </summary>
		private void ExecuteCMDJoinNow()
		{
			Class_Login._CreateAccount = new UC_CreateAccount("default", "", false);
			Class_Login._CreateAccount.EnterLogin = false;
			Class_Login._Container.Canvas_Main_Create.Children.Clear();
			Class_Login._Container.Canvas_Main_Create.Children.Add(Class_Login._CreateAccount);
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
			Class_Login._Container.grid_pop_window_Create.Visibility = Visibility.Visible;
		}
		private void ExecuteCMDProductPage()
		{
			Class_Login.Popup_flag = false;
			DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Collapsed;

			if (DataCenter._MyDevice == null)
			{
				DataCenter._MyDevice = new UC_MyDevice(false);
			}
			Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
			DataCenter._MyDevice.stack_registeration.Children.Clear();
			DataCenter._MyDevice.stack_device.Children.Clear();
			DataCenter._MyDevice.Devicer_UI();
		}
		private void ExecuteWelcomePage()
		{
			if (DataCenter._Welcome == null)
			{
				DataCenter._Welcome = new UC_Dynamic.UC_Welcome();
			}
			Class_Login._Container.ReplaceUC(DataCenter._Welcome);
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
			DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
		}
		private void ExecuteCMDLogin()
		{
			if (DataCenter._RegisterLogin == null)
			{
				DataCenter._RegisterLogin = new UC_RegisterLogin();
			}
			DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
			if (DataCenter._st_Registration != null)
			{
				DataCenter._st_Registration.Clear();
			}
			DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
			Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin);
		}
		/// <summary>
		/// Runs on Thread_Container. The internet check runs on this same thread before RefreshData
		/// is set from bWeb. Product information is tried twice before giving up and logging out.
		/// The login then continues when at least a stored email exists and bLogin stays false.
		/// Every path ends by aborting this thread.
		/// </summary>
		public void Container_GetProduct()
		{
			if (Class_Login.bLoginflog)
			{
				if (!Class_Login.RefreshData)
				{
					Thread_CheckInternet();
					ixleRex.C_Log.Print("Start check net");
				}

				if (Class_Login._st_Account.csEmail == null)
				{
					Class_Login.bLogin = true;
				}

				Class_User.UpdateLoginStatus("AlreadyLogin");

				if (Class_Login.Read_Login_Email(true) != "none" && !Class_Login.bLogin)
				{
					// The trimmed email is stored back, and the encrypted form is used here only
					// for the log.
					Class_Login._st_Account.csEmail = Class_Login._st_Account.csEmail.Trim();
					string encrypt_email = Class_Login.DESEncrypt(Class_Login._st_Account.csEmail, Class_Login.DKey, Class_Login.Div);
					ixleRex.C_Log.Print("contain:" + encrypt_email);

					// The result is not checked, so after at most about 15 seconds the login
					// continues whether or not bWaitVGA became true.
					WaitForVGAReady();
					if (Class_Login.bWeb)
					{
						Class_Login.RefreshData = true;
					}
					else
					{
						Class_Login.RefreshData = false;
					}
					DB.Create_DB_My_Device();
					if (Class_Product.GetProductInformation() == false)
					{
						if (Class_Product.GetProductInformation() == false)
						{
							HandleLogout("DB no product");
							ixleRex.C_Log.Print("Send Logout(1)");
							return;
						}
					}

					bool NotRegister = false;
					// NotRegister is true when at least one registration entry has bIsRegistered
					// false; it is passed on to the login status file.
					DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == false);
					if (DataCenter._notRegister != null && DataCenter._notRegister.Count != 0)
					{
						NotRegister = true;
					}
					else
					{
						NotRegister = false;
					}
					ExecuteLoginProcess(NotRegister);
				}
				else
				{
					HandleLogout("Invalid email");
				}
			}
			else
			{
				HandleLogout("Login flag false");
			}
			ixleRex.C_Log.Print("Thread_Container abort");
			Thread_Container.Abort();
		}
		/// <summary>
		/// Polls once a second for at most 15 rounds. Example: if bWaitVGA turns true after 3.5
		/// seconds, the loop ends after the fourth sleep and returns true; if it never does, it
		/// returns false after about 15 seconds.
		/// </summary>
		private bool WaitForVGAReady()
		{
			int count = 0;
			while (!DataCenter.bWaitVGA && count < 15)
			{
				count += 1;
				System.Threading.Thread.Sleep(1000);
			}
			return DataCenter.bWaitVGA;
		}
		/// <summary>
		/// The status file is written on the worker thread. The page switch is queued to the UI
		/// thread with BeginInvoke, so it may run after this method returns.
		/// </summary>
		private void ExecuteLoginProcess(bool NotRegister)
		{
			Class_Login.Create_Login_Status_File(NotRegister);
			ixleRex.C_Log.Print("Send Login(1)");
			Dispatcher.BeginInvoke((Action)delegate
			{
				if (DataCenter._MyDevice == null)
				{
					DataCenter._MyDevice = new UC_MyDevice(false);
				}
				Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
				DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
				DataCenter._MyDevice.stack_registeration.Children.Clear();
				DataCenter._MyDevice.stack_device.Children.Clear();
				DataCenter._MyDevice.Devicer_UI();
				Class_Login.bLogin = false;
				Class_Login.bLoginflog = true;
				ixleRex.C_Log.Print("Change Page");
			}, null);
		}
		/// <summary>
		/// The flags change at once, while the overlay, logout command and logout call run later on
		/// the UI thread. Only the exact reason "Login flag false" also clears Popup_flag.
		/// </summary>
		private void HandleLogout(string reason)
		{
			ixleRex.C_Log.Print("Logout: " + reason);
			Class_Login.bLogin = false;
			Class_Login.bLoginflog = true;
			if (reason == "Login flag false")
			{
				Class_Login.Popup_flag = false;
			}
			Dispatcher.BeginInvoke((Action)delegate
			{
				if (DataCenter._MyDevice == null)
				{
					DataCenter._MyDevice = new UC_MyDevice(false);
				}
				DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);
				Class_Login.Send_CMD_Logout();
				Class_Login.logout();
				ixleRex.C_Log.Print("Send Logout(2)");
			}, null);
		}
		/// <summary>
		/// Clears the one-time command flags, so a later load without new flags goes by the account
		/// state or shows the welcome page.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			Class_Login.cmd_JoinNow = false;
			Class_Login.cmd_Login = false;
			Class_Login.IsContainPage = false;
			Class_Login.cmd_ProductPage = false;
		}
		#endregion
		#region ReplaceUI
		/// <summary>
		/// A null control is ignored and the current page stays; otherwise the container holds
		/// exactly one child.
		/// </summary>
		public void ReplaceUC(UserControl uc)
		{
			if (uc != null)
			{
				Grid_Container.Children.Clear();
				Grid_Container.Children.Add(uc);
			}
		}
		#endregion
		#region CheckInternet
		/// <summary>
		/// Stores the connection check result in Class_Login.bWeb, which Container_GetProduct
		/// copies into RefreshData.
		/// </summary>
		private void Thread_CheckInternet()
		{
			if (Class_Login.Check_Internet_Conn())
			{
				Class_Login.bWeb = true;
				return;
			}
			else
			{
				Class_Login.bWeb = false;
			}
		}
		#endregion
	}
}

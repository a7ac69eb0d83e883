/*
 * Turns a UI action, named by its control's string, into router work: API_Query_Loading compares
 * the name against a long if-else chain and runs the first branch that matches. Save branches read
 * form controls on the calling UI thread into GalreLio request objects and pass them to
 * Task.Factory.StartNew as task state. Those tasks make the router calls and reach controls only
 * through Dispatcher.Invoke. The sign-in branch creates the shared galreLio router object that
 * later branches call, and page branches build their band panels once, cache them in fields and
 * adjust some of them by sModel. List editors send one request per row flagged new (1) or changed
 * (2) and one per collected deletion, then reload their page by calling API_Query_Loading again
 * with the tab's radio-button name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using FENRAVIKRouter;

namespace UC_Dynamic {
	/// <summary>
	/// NorraNor_MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class NorraNor_MainWindow : UserControl {
		/// <summary>
		/// Matching is exact and case-sensitive, the first equal literal wins, and an unknown name
		/// does nothing. The method reads and writes controls directly, so it must be entered on
		/// the UI thread. Slow work goes into background tasks, and those tasks touch controls only
		/// through Dispatcher.Invoke. Several save branches call this method again with a tab's
		/// radio name to reload that tab after their requests have been started.
		/// </summary>
		public void API_Query_Loading(string s_action_name) {
			//bt_PELRAVELRouter_Login_Signin
			if (s_action_name == "bt_PELRAVELRouter_Login_Signin") {
				// The lock check uses the router object kept from the previous sign-in. On the
				// first attempt, or after galreLio has been cleared, there is no object, so the
				// login goes ahead without a lock check.
				if (galreLio != null) {
					var lockData = galreLio.getLoginLockDataReg();
					// A value is present only when the router reports a lock end time. Without
					// one, the code falls through to the login task.
					if (lockData.HasValue) {
						// If t_lockTime is already running, a countdown is in progress, so the
						// click is ignored by the else branch's return. The timer is started only
						// when it is idle.
						if (t_lockTime.Enabled == false) {
							// The remaining lock time is truncated to whole seconds by the int
							// cast. Example: a lock ending 90.6 s from now gives 90, so
							// iLoginCountDown is 90, the sign-in button is disabled and hidden,
							// the locking text is shown and the timer starts. A lock ending in
							// under a second, or one that has already passed, gives 0 or less, and
							// the login proceeds.
							var timeSpanData = lockData.Value - DateTime.Now;
							if ((int)timeSpanData.TotalSeconds > 0) {
								iLoginCountDown = (int)timeSpanData.TotalSeconds;
								bt_PELRAVELRouter_Login_Signin.IsEnabled = false;
								bt_PELRAVELRouter_Login_Signin.Visibility = Visibility.Hidden;
								tb_PELRAVELRouter_Login_Locking_Content1.Visibility = Visibility.Visible;
								t_lockTime.Start();
								return;
							}
						} else {
							return;
						}
					}
				}
				// The login runs in a background task. The username and password are read here on
				// the UI thread and joined with "$$" into the task's state string, because the
				// task body cannot read the controls itself.
				Task.Factory.StartNew(new Action<object>((obj_ReqObj) => {
					// The split is limited to two parts and breaks at the first "$$". Example:
					// "admin$$pa$$ss" gives username "admin" and password "pa$$ss". With no "$$"
					// at all, the whole string becomes the username and the password falls back to
					// an empty string.
					var s_GetArray = obj_ReqObj.ToString().Split(new string[] { "$$" }, 2, StringSplitOptions.None);
					Log.LibLogWriter("bt_PELRAVELRouter_Login_Signin", true);
					string s_username1 = s_GetArray[0];
					string s_psd1 = s_GetArray.Length > 1 ? s_GetArray[1] : "";
					// Each sign-in replaces galreLio with a new PELRAVELRouter built from these
					// credentials. Every later branch of this method works through this shared
					// instance, including the next sign-in's lock check.
					galreLio = new PELRAVELRouter(s_username1, s_psd1);
					// Init performs the login and returns a result code. Each failure case below
					// updates the UI and then throws, which ends the task body before the settings
					// fill that follows the switch.
					var req = galreLio.Init();
					switch (req) {
						// Only this case breaks out of the switch, so the success block after it
						// runs with a logged-in galreLio.
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_Success:
							break;
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_LockCountErr:
							// Dispatcher.Invoke runs the block on the UI thread and blocks this
							// task until the block finishes, so the error panel is already updated
							// when the throw below ends the task.
							Dispatcher.Invoke(() => {

								// In the account-lock layout the title uses the orange brush and
								// three ban lines are filled in, with the second line hidden.
								tb_PELRAVELRouter_LoginCountErr_Title.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account");
								tb_PELRAVELRouter_LoginCountErr_Title.Foreground = (SolidColorBrush)this.FindResource("PELRAVELOrange");
								tb_PELRAVELRouter_LoginCountErr_WrongCount1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account_Ban1");
								tb_PELRAVELRouter_LoginCountErr_WrongCount2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account_Ban2");
								tb_PELRAVELRouter_LoginCountErr_WrongCount3.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account_Ban3");
								tb_PELRAVELRouter_LoginCountErr_WrongCount2.Visibility = Visibility.Hidden;
								gr_PELRAVELRouter_Login_LoginCountErr.Visibility = Visibility.Visible;
							});
							// Throwing stops the task body so the success block is skipped. The
							// exception only faults this task, which nothing in this method awaits
							// or observes.
							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_Banned:
							// For the banned result the title and message are set, but all three
							// detail lines are hidden. WrongCount1 receives its text yet stays
							// hidden, so the title is the only text line shown.
							Dispatcher.Invoke(() => {
								tb_PELRAVELRouter_LoginCountErr_Title.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account_IP_Block");
								tb_PELRAVELRouter_LoginCountErr_WrongCount1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Account_IP_Block_Msg");
								tb_PELRAVELRouter_LoginCountErr_Title.Foreground = (SolidColorBrush)this.FindResource("PELRAVELOrange");
								tb_PELRAVELRouter_LoginCountErr_WrongCount1.Visibility = Visibility.Hidden;
								tb_PELRAVELRouter_LoginCountErr_WrongCount2.Visibility = Visibility.Hidden;
								tb_PELRAVELRouter_LoginCountErr_WrongCount3.Visibility = Visibility.Hidden;
								gr_PELRAVELRouter_Login_LoginCountErr.Visibility = Visibility.Visible;
							});

							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_PasswordRemainTime:
							// In the remaining-tries case the login page is reset, the entered
							// credentials are put back into the fields, and the count from
							// getLoginPasswordErrTimes is shown in its own panel.
							Dispatcher.Invoke(() => {
								gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
								ReSetPELRAVELRouterPage();
								tb_PELRAVELRouter_Login_Username.Text = s_username1;
								pbx_PELRAVELRouter_Login_Password.Password = s_psd1;
								tb_PELRAVELRouter_LoginRemainTime.Text = galreLio.getLoginPasswordErrTimes().ToString();
								gr_PELRAVELRouter_Login_LoginRemainTime.Visibility = System.Windows.Visibility.Visible;
							});
							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_LoginException:
							{
								// The counter is nullable and starts unset. It is set to zero
								// first because, while it is null, the lifted comparison below
								// would be false and the retry counting would be skipped.
								if (iConnectRetryCount == null) {
									iConnectRetryCount = 0;
								}
								Dispatcher.Invoke(() => {
									gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
									ReSetPELRAVELRouterPage();
									tb_PELRAVELRouter_Login_Username.Text = s_username1;
									pbx_PELRAVELRouter_Login_Password.Password = s_psd1;
								});
								// The counter persists across sign-in attempts. The first three
								// attempts that end in a login exception only increment it and
								// stop. Example: with the counter at 3, the test fails, galreLio
								// is cleared, the network error panel opens and the counter resets
								// to 0, so the next cycle starts again.
								if (iConnectRetryCount < 3) {
									iConnectRetryCount += 1;
									Log.LibLogWriter("login not exception, iConnectRetryCount" + iConnectRetryCount, true);
									PELRAVELRouterAsuslog.CreateLog("Make sure your PC is connected to the PELRAVEL Router * Using Login retry " + iConnectRetryCount.ToString() + " times");
									throw new Exception();
								}
								// Clearing galreLio also means the next sign-in skips the lock
								// check, because that check needs an existing router object.
								galreLio = null;
								Dispatcher.Invoke(() => {
									gr_PELRAVELRouter_Login_NetErr.Visibility = System.Windows.Visibility.Visible;
								});
								iConnectRetryCount = 0;
								PELRAVELRouterAsuslog.CreateLog("Make sure your PC is connected to the PELRAVEL Router * Using Login");
							}
							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_NotConnectedToPELRAVELRouter:
							// The not-connected and wrong-password results restore the credentials
							// and open the same network error panel. They differ only in the text
							// written to the log.
							Dispatcher.Invoke(() => {
								gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
								ReSetPELRAVELRouterPage();
								tb_PELRAVELRouter_Login_Username.Text = s_username1;
								pbx_PELRAVELRouter_Login_Password.Password = s_psd1;
								gr_PELRAVELRouter_Login_NetErr.Visibility = System.Windows.Visibility.Visible;
							});
							PELRAVELRouterAsuslog.CreateLog("Make sure your PC is connected to the PELRAVEL Router * PELRAVELRouter not exception");
							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_PasswordNotCorrect:
							Dispatcher.Invoke(() => {
								gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
								ReSetPELRAVELRouterPage();
								tb_PELRAVELRouter_Login_Username.Text = s_username1;
								pbx_PELRAVELRouter_Login_Password.Password = s_psd1;
								gr_PELRAVELRouter_Login_NetErr.Visibility = System.Windows.Visibility.Visible;
							});
							PELRAVELRouterAsuslog.CreateLog("Make sure your PC is connected to the PELRAVEL Router * Password not exception");
							throw new Exception();
						case PELRAVELRouterLoginResult.PELRAVELRouterLoginResult_InvalidLoginPWD:
							// For an invalid login password the title is emptied and painted with
							// the blue brush. WrongCount1 receives the invalid-password text, but
							// all three detail lines are hidden.
							Dispatcher.Invoke(() => {

								tb_PELRAVELRouter_LoginCountErr_Title.Text = "";
								tb_PELRAVELRouter_LoginCountErr_Title.Foreground = (SolidColorBrush)this.FindResource("PELRAVELBlue");
								tb_PELRAVELRouter_LoginCountErr_WrongCount1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Fail_Invalid_LoginPWD");
								tb_PELRAVELRouter_LoginCountErr_WrongCount1.Visibility = Visibility.Hidden;
								tb_PELRAVELRouter_LoginCountErr_WrongCount2.Visibility = Visibility.Hidden;
								tb_PELRAVELRouter_LoginCountErr_WrongCount3.Visibility = Visibility.Hidden;
								gr_PELRAVELRouter_Login_LoginCountErr.Visibility = Visibility.Visible;
							});
							throw new Exception();

					}

					// This point is reached only on PELRAVELRouterLoginResult_Success. Every other
					// handled result throws, and unlisted results fall through to here as well.
					Dispatcher.Invoke(() => {
						// The fills and the security-mode read run together on the UI thread after
						// Init succeeded. get_login_info is called twice, once for
						// fill_Setting_data and once for securityMode.
						fill_Setting_data(galreLio.get_login_info());
						fill_ReBoot_Data(galreLio.get_reboot_config());
						string s_securityModel = galreLio.get_login_info().securityMode;
						// When securityMode equals "3", the change-password panels open with the
						// current password prefilled, and fill_ChildSetting is not called. Any
						// other value, including null, goes straight to fill_ChildSetting.
						if (s_securityModel != null && s_securityModel == "3") {
							gr_PELRAVELRouter_Main_ChangePWD_Title.Visibility = Visibility.Visible;
							gr_PELRAVELRouter_Main_ChangePWD.Visibility = Visibility.Visible;
							tbx_PELRAVELRouter_Main_ChangeLogin_CurrentPWD.Text = s_psd1;
						} else {
							fill_ChildSetting();
						}
					});
				}), tbx_PELRAVELRouter_Login_Username.Text + "$$" + pbx_PELRAVELRouter_Login_Password.Password);
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Menu_Dashboard") {
				// The dashboard and game-boost fills run in background tasks, so the UI thread is
				// free while the router answers.
				Task.Factory.StartNew(() => {
					fill_Dashboard();
				});
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost") {
				Task.Factory.StartNew(() => {
					fill_GameBoost();
				});
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai") {
				// Each mode name maps to a fixed profile string: ai "3", gaming "1", streaming
				// "2", WFH "4" and None "0". The game-boost ai, gaming and None actions below send
				// the same strings as their dashboard counterparts.
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("3"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("1"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("2"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("4"));
			}
			//ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS       QoS Dashboard
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS"
				|| s_action_name == "Ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Checked") {
				// Both QoS action names reach the profile call as text, not as a number string.
				// The game-boost "Ch_..._QoS_Checked" name is rewritten to "ch_..._QoS_Check",
				// while the dashboard QoS name contains no match and passes unchanged.
				Task.Factory.StartNew((obj_ActionName) => API_Query_PELRAVELRouter_Profile_Mode(obj_ActionName.ToString().Replace("Ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Checked", "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check")), s_action_name);
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_None") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("0"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_None") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("0"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("3"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming") {
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Profile_Mode("1"));
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS") {
				// The loading overlay is enabled and shown on the UI thread before the request
				// starts, so it is visible for the whole request.
				Set_loadingEnable();
				gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
				// The mode data is built on the UI thread before the task starts, because
				// set_PELRAVELFirst_ReslutData reads controls and the task body cannot touch them.
				Task.Factory.StartNew((obj_ModeData) => API_Query_PELRAVELRouter_Profile_Mode((string)obj_ModeData), set_PELRAVELFirst_ReslutData());
			}
			//bt_PELRAVELRouter_MainPage_Administration_change_device_name
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Administration_change_device_name") {
				// The device name is read from the system management panel on the UI thread and
				// passed as task state, because the task cannot read the text box.
				Task.Factory.StartNew(new Action<Object>((obj_WriteString) => {
					// The task is handed the name entered on the system management page, so the
					// fallback name applies only if the argument is null.
					galreLio.set_sysman_name((obj_WriteString == null ? "GRAW:B3Pro" : obj_WriteString.ToString()));
					// The 100 ms pauses space out three steps in a fixed order: the name is
					// written, the dashboard prefetch key is set, and fill_Dashboard then reads
					// the page back.
					Thread.Sleep(100);
					galreLio.set_dashboard_prefetch("g_sys_dashboard_debug");
					Thread.Sleep(100);
					fill_Dashboard();
				}), _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_DeviceName.Text);
			}
			//Bt_PELRAVELRouter_InternetWizard_Summary_Apply
			else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Summary_Apply") {
				// For the Internet wizard, every field is read from the wizard panel on the UI
				// thread into one create_account_obj. It carries the account credentials, the WAN
				// object and the Wi-Fi object; only the router requests run in the background.
				var updateObj = new GalreLio.create_account_obj();
				updateObj.username = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Username.Text;
				updateObj.password = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Password.Password;
				var setWanObj = new GalreLio.set_wan_obj();
				// The connection-type radios are tested in order, and the first checked one sets
				// the WAN type: fixed IP 0, obtain IP 1, PPPoE 2, L2TP 3, PPTP 4. These are the
				// same codes the WAN settings save sends for its combo indexes 0 to 4. If no radio
				// is checked, setWanObj keeps its default field values.
				if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value) {
					setWanObj.type = 0;
					setWanObj.wanport = true;
					setWanObj.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text;
					setWanObj.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text;
					setWanObj.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text;
					setWanObj.dns1 = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1.Text;
					setWanObj.dns2 = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text;
					// The wizard sends fixed values for this type, an MTU of 1500 and an empty
					// clonemac, instead of reading them from the form.
					setWanObj.mtu = 1500;
					setWanObj.clonemac = "";
				} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value) {
					setWanObj.type = 1;
					setWanObj.wanport = true;
					setWanObj.hostname = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text;
					// Obtain IP sends the host name, a fixed first DNS literal, an MTU of 1500 and
					// no second DNS.
					setWanObj.dns1 = "8.8.8.8";
					setWanObj.mtu = 1500;
					// The clone MAC is built only when all six boxes hold text. Example:
					// "AA","BB","CC","DD","EE","FF" gives "AA:BB:CC:DD:EE:FF". If any box is
					// empty, the fixed all-zero string is sent instead of a partial address.
					if (String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text)
						|| String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text)
						|| String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text)
						|| String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text)
						|| String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text)
						|| String.IsNullOrEmpty(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text)) {
						setWanObj.clonemac = "00:00:00:00:00:00";
					} else {
						setWanObj.clonemac = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text + ":"
							+ _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text + ":"
							+ _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text + ":"
							+ _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text + ":"
							+ _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text + ":"
							+ _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text;
					}
				} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value) {
					// PPPoE sends addressmode false, connection trigger 0, the same fixed first
					// DNS literal and an MTU of 1492, with the account and password from the PPPoE
					// fields.
					setWanObj.type = 2;
					setWanObj.wanport = true;
					setWanObj.addressmode = false;
					setWanObj.username = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text;
					setWanObj.password = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password;
					setWanObj.connectiontrigger = 0;
					setWanObj.dns1 = "8.8.8.8";
					setWanObj.mtu = 1492;
				} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value) {
					// L2TP takes server, account and password from the form. The dynamic radio
					// sets addressmode false, and the static radio sets it true and adds IP, mask
					// and gateway. If neither is checked, addressmode keeps its default. Trigger
					// 0, the fixed DNS literal and MTU 1400 are always sent.
					setWanObj.type = 3;
					setWanObj.wanport = true;
					setWanObj.serverip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text;
					setWanObj.username = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text;
					setWanObj.password = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password;
					if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP.IsChecked.Value) {
						setWanObj.addressmode = false;
					} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP.IsChecked.Value) {
						setWanObj.addressmode = true;
						setWanObj.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text;
						setWanObj.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text;
						setWanObj.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text;
					}
					setWanObj.connectiontrigger = 0;
					setWanObj.dns1 = "8.8.8.8";
					setWanObj.mtu = 1400;
				} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value) {
					// PPTP mirrors the L2TP branch field for field, using its own controls, with
					// the same trigger, DNS literal and MTU 1400.
					setWanObj.type = 4;
					setWanObj.wanport = true;
					setWanObj.serverip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text;
					setWanObj.username = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text;
					setWanObj.password = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password;
					if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP.IsChecked.Value) {
						setWanObj.addressmode = false;
					} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP.IsChecked.Value) {
						setWanObj.addressmode = true;
						setWanObj.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text;
						setWanObj.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text;
						setWanObj.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text;
					}
					setWanObj.connectiontrigger = 0;
					setWanObj.dns1 = "8.8.8.8";
					setWanObj.mtu = 1400;
				}
				// The WAN object travels inside updateObj and is applied last, after the account
				// and Wi-Fi requests have been made.
				updateObj.wan = setWanObj;
				// The Wi-Fi list starts empty. Smart connect on adds one combined entry, and smart
				// connect off adds one entry per band. If neither radio exists or is checked, the
				// list stays empty and smart keeps its default.
				updateObj.set_wifi = new GalreLio.set_wifi_obj();
				updateObj.set_wifi.wifi = new List<GalreLio.wifi_item_obj>();
				if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null
					&& _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked == true) {
					updateObj.set_wifi.smart = true;
					// The smart entry carries only the SSID, security 1, encryption 0 and the key
					// shown on the summary page. Its other fields stay at their defaults.
					var tempWifiObj = new GalreLio.wifi_item_obj();
					tempWifiObj.ssid = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text;
					tempWifiObj.security = 1;
					tempWifiObj.encryption = 0;
					tempWifiObj.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Password.Text;
					updateObj.set_wifi.wifi.Add(tempWifiObj);

				} else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null
					&& _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked == true) {
					updateObj.set_wifi.smart = false;
					// With separate bands, the 2.4 GHz and 5 GHz entries are always added, in that
					// order. Each has its radio state, SSID and summary key, broadcast on, channel
					// 0, security 1, encryption 0 and key interval 86400. They differ only in mode
					// string and bandwidth code, 2 versus 3.
					var tempWifiObj24G = new GalreLio.wifi_item_obj();
					tempWifiObj24G.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked.Value;
					tempWifiObj24G.ssid = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text;
					tempWifiObj24G.mode = "b,g,n,ax";
					tempWifiObj24G.schedule_uuid = "";
					tempWifiObj24G.bandwidth = 2;
					tempWifiObj24G.broadcast_ssid = true;
					tempWifiObj24G.channel = 0;
					tempWifiObj24G.security = 1;
					tempWifiObj24G.encryption = 0;
					tempWifiObj24G.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_24_Password.Text;
					tempWifiObj24G.keyinterval = 86400;
					updateObj.set_wifi.wifi.Add(tempWifiObj24G);

					var tempWifiObj5G = new GalreLio.wifi_item_obj();
					tempWifiObj5G.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked.Value;
					tempWifiObj5G.ssid = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text;
					tempWifiObj5G.mode = "a,n,ac,ax";
					tempWifiObj5G.schedule_uuid = "";
					tempWifiObj5G.bandwidth = 3;
					tempWifiObj5G.broadcast_ssid = true;
					tempWifiObj5G.channel = 0;
					tempWifiObj5G.security = 1;
					tempWifiObj5G.encryption = 0;
					tempWifiObj5G.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_5_Password.Text;
					tempWifiObj5G.keyinterval = 86400;
					updateObj.set_wifi.wifi.Add(tempWifiObj5G);
					// A third entry is added only when sModel equals one of two model strings. For
					// any other or empty sModel, the request carries two entries. Both variants
					// use security 3, but they differ in mode string and bandwidth, and only this
					// first variant sets psc.
					if (!string.IsNullOrEmpty(sModel) && sModel == "GRAXE66") {
						var tempWifiObj6G = new GalreLio.wifi_item_obj();
						tempWifiObj6G.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value;
						tempWifiObj6G.ssid = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text;
						tempWifiObj6G.mode = "ax";
						tempWifiObj6G.schedule_uuid = "";
						tempWifiObj6G.bandwidth = 4;
						tempWifiObj6G.broadcast_ssid = true;
						tempWifiObj6G.channel = 0;
						tempWifiObj6G.security = 3;
						tempWifiObj6G.encryption = 0;
						tempWifiObj6G.psc = true;
						tempWifiObj6G.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text;
						tempWifiObj6G.keyinterval = 86400;
						updateObj.set_wifi.wifi.Add(tempWifiObj6G);

					}
					else if (!string.IsNullOrEmpty(sModel) && sModel == "GRAX66") {
						var tempWifiObj6G = new GalreLio.wifi_item_obj();
						tempWifiObj6G.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value;
						tempWifiObj6G.ssid = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text;
						tempWifiObj6G.mode = "a,n,ac,ax";
						tempWifiObj6G.schedule_uuid = "";

						// In this variant the bandwidth code depends on the firmware version
						// string stored in GalreLio.GalreLio.device_list. An exact match with the
						// literal gives 3, and any other version gives 4.
						if (GalreLio.GalreLio.device_list[SN].fw_ver == "663648")
						{
							tempWifiObj6G.bandwidth = 3;
						}
						else
						{
							tempWifiObj6G.bandwidth = 4;
						}
						
						tempWifiObj6G.broadcast_ssid = true;
						tempWifiObj6G.channel = 0;
						tempWifiObj6G.security = 3;
						tempWifiObj6G.encryption = 0;
						tempWifiObj6G.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text;
						tempWifiObj6G.keyinterval = 86400;
						updateObj.set_wifi.wifi.Add(tempWifiObj6G);

					}
				}
				// One background task runs the requests in order: it creates the account, pauses,
				// applies Wi-Fi, and then starts WAN in its own task. The Wi-Fi request is sent
				// whether or not the account call succeeded. WAN is sent only when Wi-Fi returns
				// ec "0".
				Task.Factory.StartNew(new Action<Object>((obj_CreateAccountObj) => {

					Log.LibLogWriter("API_PELRAVELRouter_CreateAccount", true);
					var createaccount_ret = galreLio.create_account((GalreLio.create_account_obj)obj_CreateAccountObj);
					Thread.Sleep(100);
					// An ec of "0" marks success. The new credentials are copied into the login
					// fields and the change-password field, and the wizard switches to its
					// reconnect page with the back button hidden. This runs inside
					// Dispatcher.Invoke because the code is off the UI thread.
					if (createaccount_ret.ec == "0") {
						Dispatcher.Invoke(() => {
							tb_PELRAVELRouter_Login_Username.Text = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Username.Text;
							pbx_PELRAVELRouter_Login_Password.Password = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Password.Password;
							tbx_PELRAVELRouter_Main_ChangeLogin_CurrentPWD.Text = _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Password.Password;
							fill_InternetWizard_ReconnectPage(_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Username.Text
							, _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Password.Password);
							bt_PELRAVELRouter_MainPage_Internet_Wizard_back.Visibility = Visibility.Hidden;
							STR_tb_PELRAVELRouter_MainPage_Internet_Wizard.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_ReConnect");

						});
					} else {
						Log.LibLogWriter("Set CreateAccount ERR", true);
						Thread.Sleep(100);
					}
					// The one-second pause separates the account request from the Wi-Fi request on
					// both the success and failure paths.
					Thread.Sleep(1000);
					Log.LibLogWriter("API_PELRAVELRouter_SetWifiSetting", true);
					var setwifi_ret = galreLio.set_wifi_setting((GalreLio.set_wifi_obj)updateObj.set_wifi);
					if (setwifi_ret.ec == "0") {
						Thread.Sleep(1000);
						// After another second, the WAN request starts in a separate task, so this
						// task ends without waiting for it.
						Task.Factory.StartNew(() => {
							Log.LibLogWriter("API_PELRAVELRouter_SetWanSetting", true);
							var setwan_ret = galreLio.set_wan_setting((GalreLio.set_wan_obj)updateObj.wan);
						});
					} else {
						Log.LibLogWriter("Set WifiSetting ERR", true);
						Thread.Sleep(100);
					}
				}), updateObj);

			}
			//ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless") {
				// The Wireless page's band panels are created on the first visit, cached in fields
				// and reused on later visits. All four share row 4 of the child grid and are
				// stacked there, so their Visibility decides which one shows. Only the 2.4 GHz
				// panel starts visible.
				if (_child_Wireless_Smart == null) {
					_child_Wireless_Smart = new FENRAVIKRouter_WiFi_Wireless_Smart(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_Smart);
					Grid.SetRow(_child_Wireless_Smart, 4);
					_child_Wireless_Smart.Visibility = Visibility.Hidden;
				}

				// Each FENRAVIKRouter_WiFi_Wireless instance gets its own GroupName values. WPF
				// groups RadioButtons that share a GroupName within one visual root, so without
				// distinct names, checking an option in one band panel would uncheck the matching
				// option in another.
				if (_child_Wireless_2G == null) {
					_child_Wireless_2G = new FENRAVIKRouter_WiFi_Wireless(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_2G);
					Grid.SetRow(_child_Wireless_2G, 4);
					_child_Wireless_2G.Visibility = Visibility.Visible;
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_24_Setting_Radio";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_24_Setting_Radio";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_24_Setting_Radio";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_24_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_24_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_24_Setting_ChannelWidth";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_24_Setting_ChannelWidth";
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.GroupName = "Wireless_24_Setting_ChannelWidth";
					_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_24_Wireless_WPA_Cipher";
					_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_24_Wireless_WPA_Cipher";
					// The 2.4 GHz panel shows the 20, 40 and Auto 20/40 widths and hides the 80
					// and 160 options. Its width rows are shortened to 105 and 100.
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.Visibility = Visibility.Visible;
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Hidden;
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = Visibility.Hidden;
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Hidden;
					_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = Visibility.Hidden;
					_child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
					_child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
				}
				// The title and wireless-mode list are reassigned on every visit, not only when
				// the panel is created.
				_child_Wireless_2G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless24");
				_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless24_WirelessMode_Method");
				if (_child_Wireless_5G == null) {
					_child_Wireless_5G = new FENRAVIKRouter_WiFi_Wireless(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_5G);
					Grid.SetRow(_child_Wireless_5G, 4);
					_child_Wireless_5G.Visibility = Visibility.Hidden;
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_5_Setting_Radio";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_5_Setting_Radio";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_5_Setting_Radio";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_5_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_5_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_5_Setting_ChannelWidth";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_5_Setting_ChannelWidth";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_5_Setting_ChannelWidth";
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.GroupName = "Wireless_5_Setting_ChannelWidth";
					_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_5_Wireless_WPA_Cipher";
					_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_5_Wireless_WPA_Cipher";
					// The 5 GHz panel shows 20, 40, 80 and Auto 20/80, hides Auto 20/40 and both
					// 160 options, and uses the taller 205 and 200 rows.
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.Visibility = Visibility.Hidden;
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = Visibility.Visible;
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Hidden;
					_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = Visibility.Hidden;
					_child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
					_child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
				}
				_child_Wireless_5G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5");
				_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5_WirelessMode_Method");
				// The third panel is created hidden with no band setup. Its title, group names,
				// widths and lists come from the model check below on each visit. When sModel
				// matches neither model string, it keeps the defaults of a fresh panel.
				if (_child_Wireless_6G == null) {
					_child_Wireless_6G = new FENRAVIKRouter_WiFi_Wireless(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_6G);
					Grid.SetRow(_child_Wireless_6G, 4);
					_child_Wireless_6G.Visibility = Visibility.Hidden;

				}
				// Both model variants give the third panel the 80, 160 and Auto 20/160 widths.
				// They differ in title, group-name prefix, mode and security lists, and
				// band-selector source.
				if (!string.IsNullOrEmpty(sModel) && sModel == "GRAXE66") {

					_child_Wireless_6G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6");
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_6_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_6_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_6_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_6_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_6_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_6_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_6_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_6_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.GroupName = "Wireless_6_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.GroupName = "Wireless_6_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_6_Wireless_WPA_Cipher";
					_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_6_Wireless_WPA_Cipher";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.Visibility = Visibility.Hidden;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = Visibility.Hidden;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = Visibility.Visible;
					_child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
					_child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
					_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_WirelessMode_Method");
					_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_SecurityMode_Method");
					// The main window's band selector gets the band list that belongs to this
					// model variant. The other variant uses the Double5G list.
					cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
				} else if (!string.IsNullOrEmpty(sModel) && sModel == "GRAX66") {
					_child_Wireless_6G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2");
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_5.2_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_5.2_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_5.2_Setting_Radio";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_5.2_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_5.2_Setting_BroadcastNetworkNameSSID";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_5.2_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_5.2_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_5.2_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.GroupName = "Wireless_5.2_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.GroupName = "Wireless_5.2_Setting_ChannelWidth";
					_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_5.2_Wireless_WPA_Cipher";
					_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_5.2_Wireless_WPA_Cipher";
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.Visibility = Visibility.Hidden;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = Visibility.Hidden;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
					_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = Visibility.Visible;
					_child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
					_child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
					_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5_WirelessMode_Method");
					_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_Method");
					cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
				}
				// After all panels exist, the current Wi-Fi settings are fetched in the background
				// under the "g_wifi_orig" key.
				Task.Factory.StartNew(() => {
					API_Query_PELRAVELRouter_Wireless_Setting("g_wifi_orig");
				});
			}
			//bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save") {
				// set_childWifi_ReslutData runs here on the UI thread before the task starts. Its
				// result becomes the task state, so the form is read before the save runs
				// off-thread.
				Task.Factory.StartNew(new Action<Object>((obj_childWifiData) => {
					API_Query_PELRAVELRouter_Wireless_Save(obj_childWifiData);
				}), set_childWifi_ReslutData());

			}
			//ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID") {
				// The Multiple SSID page uses the same lazy creation and row 4 stacking. Each
				// panel's two SSID blocks get band-specific cipher group names so their AES and
				// TKIP radios stay independent. The 2.4 GHz and 5 GHz titles are set only when the
				// panels are created.
				if (_child_MultipSSID_2G == null) {
					_child_MultipSSID_2G = new FENRAVIKRouter_MultipSSID(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_2G);
					Grid.SetRow(_child_MultipSSID_2G, 4);
					_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_24_Wireless_WPA_Cipher";
					_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_24_Wireless_WPA_Cipher";
					_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_24_Wireless_WPA_Cipher";
					_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_24_Wireless_WPA_Cipher";
					_child_MultipSSID_2G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_24");
					_child_MultipSSID_2G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_24");
				}
				if (_child_MultipSSID_5G == null) {
					_child_MultipSSID_5G = new FENRAVIKRouter_MultipSSID(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_5G);
					Grid.SetRow(_child_MultipSSID_5G, 4);
					_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_5_Wireless_WPA_Cipher";
					_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_5_Wireless_WPA_Cipher";
					_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_5_Wireless_WPA_Cipher";
					_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_5_Wireless_WPA_Cipher";
					_child_MultipSSID_5G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_5");
					_child_MultipSSID_5G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_5");
				}
				if (_child_MultipSSID_6G == null) {
					_child_MultipSSID_6G = new FENRAVIKRouter_MultipSSID(this);
					this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_6G);
					Grid.SetRow(_child_MultipSSID_6G, 4);
					_child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_6_Wireless_WPA_Cipher";
					_child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_6_Wireless_WPA_Cipher";
					_child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_6_Wireless_WPA_Cipher";
					_child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_6_Wireless_WPA_Cipher";

				}
				// The third panel's titles and the band selector are set per model on each visit:
				// one variant gets the "5_2" titles with the Double5G list, the other the "6"
				// titles with the standard list. For any other model, the third panel gets no
				// titles here.
				if (!string.IsNullOrEmpty(sModel) && sModel == "GRAX66") {
					cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
					_child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_5_2");
					_child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_5_2");
				} else if (!string.IsNullOrEmpty(sModel) && sModel == "GRAXE66") {
					cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
					_child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_6");
					_child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_6");
				}
				Task.Factory.StartNew(() => {
					API_Query_PELRAVELRouter_MultipleSSID_Setting();
				});
			}
			//bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save") {
				// The multiple-SSID form is collected by set_childMultipleWifi_ReslutData on the
				// UI thread and handed to the save task as state.
				Task.Factory.StartNew(new Action<Object>((obj_childMultipleWifiData) => {

					API_Query_PELRAVELRouter_MultipleSSID_Save(obj_childMultipleWifiData);
				}), set_childMultipleWifi_ReslutData());
			}
			//ch_PELRAVELRouter_MainPage_Menu_GuestNetwork
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Menu_GuestNetwork") {
				// Guest network panels follow the same caching. Their access-time and cipher
				// radios get per-band group names so the three panels do not share a radio group.
				if (_child_GuestNetwork_2G == null) {
					_child_GuestNetwork_2G = new FENRAVIKRouter_GuestNetwork(this);
					this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_2G);
					Grid.SetRow(_child_GuestNetwork_2G, 4);
					_child_GuestNetwork_2G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_24_AccessTime";
					_child_GuestNetwork_2G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_24_AccessTime";
					_child_GuestNetwork_2G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_24_Wireless_WPA_Cipher";
					_child_GuestNetwork_2G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_24_Wireless_WPA_Cipher";

				}
				_child_GuestNetwork_2G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork24");
				if (_child_GuestNetwork_5G == null) {
					_child_GuestNetwork_5G = new FENRAVIKRouter_GuestNetwork(this);
					this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_5G);
					Grid.SetRow(_child_GuestNetwork_5G, 4);
					_child_GuestNetwork_5G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_5_AccessTime";
					_child_GuestNetwork_5G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_5_AccessTime";
					_child_GuestNetwork_5G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_5_Wireless_WPA_Cipher";
					_child_GuestNetwork_5G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_5_Wireless_WPA_Cipher";
				}
				_child_GuestNetwork_5G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork5");
				// The third guest panel receives a 6 GHz title when it is created. The model check
				// below overwrites that title on every visit, so one variant ends up with the
				// "5_2" title.
				if (_child_GuestNetwork_6G == null) {
					_child_GuestNetwork_6G = new FENRAVIKRouter_GuestNetwork(this);
					this.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_6G);
					Grid.SetRow(_child_GuestNetwork_6G, 4);
					_child_GuestNetwork_6G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_6_AccessTime";
					_child_GuestNetwork_6G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_6_AccessTime";
					_child_GuestNetwork_6G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_6_Wireless_WPA_Cipher";
					_child_GuestNetwork_6G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_6_Wireless_WPA_Cipher";
					_child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork6");
				}
				// The security-mode list and band selector use, for each model variant, the same
				// resource names as the Wireless page's third panel.
				if (!string.IsNullOrEmpty(sModel) && sModel == "GRAX66") {
					_child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork5_2");
					_child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_Method");
					cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
				} else if (!string.IsNullOrEmpty(sModel) && sModel == "GRAXE66") {
					_child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork6");
					_child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_SecurityMode_Method");
					cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
				}
				Task.Factory.StartNew(() => {
					API_Query_PELRAVELRouter_Guestnetwork_Setting();
				});
			}
			//Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save
			else if (s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save") {
				// The guest form is read by set_childGuestWifi_ReslutData before the task starts
				// and is passed to the save call as state.
				Task.Factory.StartNew(new Action<Object>((obj_childGuestWife) => {
					API_Query_PELRAVELRouter_Guestnetwork_Save(obj_childGuestWife);
				}), set_childGuestWifi_ReslutData());
			}
			//bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete
			else if (s_action_name == "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete") {
				Task.Factory.StartNew(new Action<Object>((obj_DeleteItem) => {
					// The delete call reads wifischedule_seletItme when the task runs and clears
					// it afterwards, so the next delete starts with no selection.
					API_Query_PELRAVELRouter_WiFiSchedule_Delete(set_Delete_WifiSchedule_ReslutData().ToString(), wifischedule_seletItme);
					wifischedule_seletItme = null;
				}), wifischedule_seletItme);
			}
			//bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save") {
				Task.Factory.StartNew(new Action<Object>((obj_scheduleData) => {
					// The schedule key depends on the checked band radio, read through
					// Dispatcher.Invoke because this runs off the UI thread. 2.4 GHz gives
					// "g_wl0_timesched", 5 GHz "g_wl1_timesched", 6 GHz "g_wl2_timesched", and no
					// checked radio also gives "g_wl1_timesched". The task state is converted to
					// an int for the add call.
					string s_ScheduleName = Dispatcher.Invoke(() => _child_Wireless_AddWifiSchedule.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio_RadioMode_24G.IsChecked.Value == true ? "g_wl0_timesched" :
						(_child_Wireless_AddWifiSchedule.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio_RadioMode_5G.IsChecked.Value == true ? "g_wl1_timesched" : (_child_Wireless_AddWifiSchedule.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio_RadioMode_6G.IsChecked.Value == true ? "g_wl2_timesched" : "g_wl1_timesched")));
					API_Query_PELRAVELRouter_WiFiSchedule_Add(s_ScheduleName,
						Convert.ToInt32(obj_scheduleData));
				}), set_Add_WifiSchedule_ReslutData());
			}
			//bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save") {
				Task.Factory.StartNew(new Action<Object>((obj_scheduleData) => {
					// The edit branch knows only two keys: 2.4 GHz gives "g_wl0_timesched", and
					// any other selection gives "g_wl1_timesched".
					string s_ScheduleName = Dispatcher.Invoke(() => _child_Wireless_EditWifiSchedule.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio_RadioMode_24G.IsChecked.Value == true ? "g_wl0_timesched" : "g_wl1_timesched");
					API_Query_PELRAVELRouter_WiFiSchedule_Edit(s_ScheduleName,
						Convert.ToInt32(obj_scheduleData));
				}), set_Edit_WifiSchedule_ReslutData());
			}

			//Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect

			//loading
			#region Loading Setting State
			else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect") {
				Task.Factory.StartNew(() => {
					// The reconnect action and the two wizard entry actions each start the loading
					// display with 5 in a background task, then enter their wait loop in that same
					// task.
					Set_loadingPercentAutoEnable(5);
					API_Query_PELRAVELRouter_WaitReconnectLooptoConnect();
				});
			} else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back" ||
				s_action_name == "Bt_PELRAVELRouter_MainPage_Internet_Wizard") {
				Task.Factory.StartNew(() => {
					Set_loadingPercentAutoEnable_internetwizard(5);
					API_Query_PELRAVELRouter_WaitInternetwizardLooptoConnect();
				});
			}
			else if (s_action_name == "Bt_PELRAVELRouter_Dashboard_Wired_Block") {
				// Block and unblock only start the loading display, and only when selectedMac
				// holds a non-blank value. A null, empty or space-only MAC makes the click do
				// nothing.
				if (!String.IsNullOrEmpty(selectedMac) && !String.IsNullOrWhiteSpace(selectedMac)) {
					Task.Factory.StartNew(() => {
						Set_loadingPercentAutoEnable(5);
					});
				}
			} else if (s_action_name == "Bt_PELRAVELRouter_Dashboard_Wired_UnBlock") {
				if (!String.IsNullOrEmpty(selectedMac) && !String.IsNullOrWhiteSpace(selectedMac)) {
					Task.Factory.StartNew(() => {
						Set_loadingPercentAutoEnable(5);
					});
				}
			} else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight"
				|| s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel") {
				Task.Factory.StartNew(() => {
					//unchange
					Dispatcher.Invoke(() => {
						API_Query_PELRAVELRouter_GameLight();
					});
				});
			} else if (s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GameLight_Save") {
				Task.Factory.StartNew((obj_Enable) => {
				}, _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_On.IsChecked.Value);
			}
			//customer service
			//bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_Click
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_Click") {
				Task.Factory.StartNew(() => {
					string content;
					// The list file at pList.sFilePath is read whole, edited as text and written
					// back, and pList.LoadList then reloads it. The two flags on
					// _child_FirmwareUpgrade record whether each resource text was present before
					// the edit.
					using (var reader = new StreamReader(pList.sFilePath)) {
						content = reader.ReadToEnd();
					}
					var firmwareUpgrade = _child_FirmwareUpgrade;
					firmwareUpgrade.flag_Custumservice = content.Contains((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Privacy_Consent"));
					firmwareUpgrade.flag_Transmission = content.Contains((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Data_transmission_to_third_party"));

					string result = content;
					// Each resource text is toggled: if it is present, every occurrence is
					// removed; otherwise it is appended followed by "\n\r". Example: a file with
					// the consent text but not the transmission text ends up with the consent text
					// removed and the transmission text appended, while the flags read true and
					// false.
					if (result.Contains((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Privacy_Consent"))) {
						result = result.Replace((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Privacy_Consent"), "");
					} else {
						result = result + ((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Privacy_Consent") + "\n\r");
					}
					if (result.Contains(((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Data_transmission_to_third_party")))) {
						result = result.Replace((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Data_transmission_to_third_party"), "");
					} else {
						result = result + ((string)FindResource("TextBlock_PELRAVELRouter_MainPage_Content_Advenced_Administration_Customerservice_Data_transmission_to_third_party") + "\n\r");
					}
					// StreamWriter with a path overwrites the whole file, writing the edited
					// content as UTF-8.
					using (StreamWriter sw = new StreamWriter(pList.sFilePath)) {
						sw.Write(result);
					}
					pList.LoadList();
				});
			}
			#endregion
			#region WAN Setting
			//ch_PELRAVELRouter_MainPage_Sub_Menu_WAN
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_WAN"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting") {
				Task.Factory.StartNew(() => {
					//unchange
					Dispatcher.Invoke(() => {
						// The WAN page loader runs on the UI thread through Dispatcher.Invoke,
						// queued from a background task.
						API_Query_PELRAVELRouter_WAN_Setting();
					});
				});
			}//bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save") {
				// WAN save maps combo index 0 to 4 to static, DHCP, PPPoE, L2TP and PPTP with type
				// codes 0 to 4. All fields are read here on the UI thread. MTU and idle time go
				// through Convert.ToInt32, which throws FormatException for empty or non-numeric
				// text before any request starts. With no selection (index -1), the default object
				// is still sent.
				GalreLio.set_wan_obj setWanObj = new GalreLio.set_wan_obj();
				if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 0) {
					setWanObj.type = 0;
					setWanObj.wanport = true;
					setWanObj.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text;
					setWanObj.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text;
					setWanObj.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text;
					setWanObj.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text;
					setWanObj.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text;

					// Unlike the wizard, static and DHCP here send the MTU and clone MAC entered
					// in the form.
					setWanObj.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text);
					setWanObj.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text;

				} else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 1) {
					setWanObj.type = 1;
					setWanObj.wanport = true;
					setWanObj.hostname = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text;
					setWanObj.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text;
					setWanObj.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text;
					setWanObj.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text);
					setWanObj.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text;
				} else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 2) {
					setWanObj.type = 2;
					setWanObj.wanport = true;
					// Address mode index 0 sends addressmode false, and index 1 sends true plus
					// the entered IP. PPPoE sends only the IP, with no mask or gateway.
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 0) {
						setWanObj.addressmode = false;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 1) {
						setWanObj.addressmode = true;
						setWanObj.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text;
					}
					setWanObj.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text;
					setWanObj.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text;
					// Operation mode index 0 sends trigger 0. Index 1 sends trigger 1 together
					// with the idle time from the on-demand box. Example: index 1 with "15" gives
					// connectiontrigger 1 and idletime 15.
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 0) {
						setWanObj.connectiontrigger = 0;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 1) {
						setWanObj.connectiontrigger = 1;
						setWanObj.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text);
					}
					setWanObj.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text;
					setWanObj.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text;
					setWanObj.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text);
					setWanObj.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text;
				} else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 3) {
					// L2TP and the PPTP branch share one shape: server IP, account, address mode
					// with IP, mask and gateway for static, operation mode with idle time, the DNS
					// pair, MTU and clone MAC.
					setWanObj.type = 3;
					setWanObj.wanport = true;
					setWanObj.serverip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text;
					setWanObj.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text;
					setWanObj.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text;
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 0) {
						setWanObj.addressmode = false;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 1) {
						setWanObj.addressmode = true;
						setWanObj.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text;
						setWanObj.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text;
						setWanObj.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text;
					}
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 0) {
						setWanObj.connectiontrigger = 0;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 1) {
						setWanObj.connectiontrigger = 1;
						setWanObj.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text);
					}
					setWanObj.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text;
					setWanObj.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text;
					setWanObj.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text);
					setWanObj.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text;

				} else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 4) {
					setWanObj.type = 4;
					setWanObj.wanport = true;
					setWanObj.serverip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text;
					setWanObj.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text;
					setWanObj.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text;
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 0) {
						setWanObj.addressmode = false;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 1) {
						setWanObj.addressmode = true;
						setWanObj.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text;
						setWanObj.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text;
						setWanObj.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text;
					}
					if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 0) {
						setWanObj.connectiontrigger = 0;
					} else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 1) {
						setWanObj.connectiontrigger = 1;
						setWanObj.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text);
					}
					setWanObj.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text;
					setWanObj.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text;
					setWanObj.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text);
					setWanObj.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text;

				}
				// The 300 ms pause comes after the save call inside the background task, so it
				// delays only that task.
				Task.Factory.StartNew((obj_wanData) => {
					API_Query_PELRAVELRouter_WAN_Setting_Save((GalreLio.set_wan_obj)obj_wanData);
					Thread.Sleep(300);
				}, setWanObj);
			}
			//rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding
			else if (s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding") {
				Task.Factory.StartNew(() => {
					Dispatcher.Invoke(() => {
						// The port forwarding list loader is queued to the UI thread from a
						// background task.
						API_Query_PELRAVELRouter_WAN_PortForwarding();
					});
				});
			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save") {
				// Port forwarding save runs on the UI thread. A row with flag 1 is posted as a new
				// rule, a row with flag 2 is sent as a PUT with its id, and other rows send
				// nothing. Each collected delete id gets its own DELETE. Every request runs in its
				// own task, so the order in which they reach the router is not fixed.
				if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null) {
					try {
						// loadStep counts progress steps: one for the global enable post, one per
						// changed row and one per deleted id. Example: two new rows, one edited
						// row and one deleted id give 1 + 3 + 1 = 5.
						int loadStep = 1;
						int EnableCounting = 0;
						if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count > 0) {
							gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
							// The foreach casts each grid child to
							// FENRAVIKRouter_PortForwarding_Child. Any other element type throws
							// InvalidCastException, which the catch below logs before hiding the
							// overlay.
							foreach (FENRAVIKRouter_PortForwarding_Child child in gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children) {
								// EnableCounting becomes 1 if any row's switch is on, including
								// unchanged rows. It decides the global enable flag that is posted
								// after the rule requests are started.
								if (child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value) {
									EnableCounting = 1;
								}
								if (child.flag == 1) {
									//post port forwarding
									loadStep += 1;
									GalreLio.port_forwarding_item_obj item = new GalreLio.port_forwarding_item_obj();
									item.enable = child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value;
									item.name = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
									item.ip = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
									// The row's protocol index is shifted by one, so index 0 is
									// sent as 1. Inbound filter 0 sends target "ACCEPT" and 1
									// sends "DROP"; any other value leaves target unset.
									item.protocol = child.getProtocol() + 1;
									item.external_port = child.getPublicPort();
									item.internal_port = child.getPrivatePort();
									if (child.getInboundFilter() == 0) {
										item.target = "ACCEPT";
									} else if (child.getInboundFilter() == 1) {
										item.target = "DROP";
									}
									// The rule object is passed as task state, so each task gets
									// the object built in its own iteration.
									Task.Factory.StartNew((obj_PFData) => {
										API_Query_GalreLio_Method_Post_WAN_PortForwarding(obj_PFData);
									}, item);
								} else if (child.flag == 2) {
									//put port forwarding
									loadStep += 1;
									GalreLio.port_forwarding_item_obj item = new GalreLio.port_forwarding_item_obj();
									item.id = child.id;
									item.enable = child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value;
									item.name = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
									item.ip = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
									item.protocol = child.getProtocol() + 1;
									item.external_port = child.getPublicPort();
									item.internal_port = child.getPrivatePort();
									if (child.getInboundFilter() == 0) {
										item.target = "ACCEPT";
									} else if (child.getInboundFilter() == 1) {
										item.target = "DROP";
									}
									Task.Factory.StartNew((obj_PFData) => {
										API_Query_GalreLio_Method_Put_WAN_PortForwarding(obj_PFData);
									}, item);
								}

							}
						}
						// Each delete id is passed as state instead of being read through i inside
						// the lambda. A for-loop variable is shared across iterations, so a task
						// that ran later would otherwise see a moved-on index.
						for (int i = 0; i < PortForwarding_Child_Delete_id.Count; i++) {
							Task.Factory.StartNew((obj_DelID) => {
								API_Query_GalreLio_Method_Delete_WAN_PortForwarding(obj_DelID);
							}, PortForwarding_Child_Delete_id[i]);

						}
						loadStep += PortForwarding_Child_Delete_id.Count;
						// The bool is worked out here on the UI thread from EnableCounting. The
						// outer task only starts an inner task that posts the global enable flag.
						Task.Factory.StartNew((obj_Data) => {
							Task.Factory.StartNew(() => {
								bool flag_Portforwarding_Enable = (bool)obj_Data;
								//post port forwarding
								API_Query_GalreLio_Method_Post_Advenced(flag_Portforwarding_Enable);

							});
						}, EnableCounting == 1);
						//Loading
						Dispatcher.Invoke(() => {
							// Invoke called from the UI thread runs the delegate at once on this
							// thread, so the progress total is set before the reload below.
							Set_loadingPercentAutoEnable(loadStep);
						});

						// After a 100 ms pause on the UI thread, the page reloads through the port
						// forwarding tab branch of this method while the request tasks run on
						// their own.
						Thread.Sleep(100);
						API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");



					} catch (Exception ex) {
						// Exceptions raised while building or starting the requests are logged and
						// the overlay is hidden. Tasks that already started keep running.
						Log.LibLogWriter(ex.Message, true);
						gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
					}
				}
			}
			#endregion
			#region Parental Control 
			//ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl
			//rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters
			//rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule") {
				// The page that loads depends on which tab radio is checked, not on which of the
				// three action names arrived. With neither radio checked, nothing loads.
				if (rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_ParentalControl_Filters();
						});
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_ParentalControl_ATimeSchedule();
						});
					});
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save") {
				// Filters save shows the overlay and posts the enable flag in its own task. The
				// flag is true only when the On radio is checked and false otherwise.
				gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
				bool flag_pc_enable = false;
				if (_child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On.IsChecked.Value) {
					flag_pc_enable = true;
				} else if (_child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off.IsChecked.Value) {
					flag_pc_enable = false;
				}
				Task.Factory.StartNew((obj_flagPCEnable) => {
					API_Query_GalreLio_Method_Post_ParentalControl_Filters(Convert.ToBoolean(obj_flagPCEnable));
				}, flag_pc_enable);

				if (_child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent != null) {
					try {
						if (_child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count > 0) {
							foreach (FENRAVIKRouter_ParentControlFilter_Child child in _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children) {
								// A row with flag 1 is posted as a new device, and a row with flag
								// 2 is updated with PUT. Both send the MAC, the name and the six
								// category switches; unchanged rows send nothing.
								if (child.flag == 1) {
									//post parental filter devices
									GalreLio.parental_item_obj item = new GalreLio.parental_item_obj();
									item.mac = child.getMac();
									item.name = child.getName();
									item.adult = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked.Value;
									item.gamble = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked.Value;
									item.game = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked.Value;
									item.illegal = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked.Value;
									item.malicious = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked.Value;
									item.violence = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked.Value;
									Task.Factory.StartNew((obj_PFDevicesData) => {
										API_Query_GalreLio_Method_Post_ParentalControl_Filters_Devices(obj_PFDevicesData);
									}, item);
								} else if (child.flag == 2) {
									//put parental filter devices
									GalreLio.parental_item_obj item = new GalreLio.parental_item_obj();
									item.mac = child.getMac();
									item.name = child.getName();
									item.adult = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked.Value;
									item.gamble = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked.Value;
									item.game = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked.Value;
									item.illegal = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked.Value;
									item.malicious = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked.Value;
									item.violence = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked.Value;
									Task.Factory.StartNew((obj_PFDevicesData) => {
										API_Query_GalreLio_Method_Put_ParentalControl_Filters_Devices(obj_PFDevicesData);
									}, item);
								}

							}
						}
						// MACs removed in the panel are deleted with one request each, each passed
						// as task state like the port forwarding deletes.
						for (int i = 0; i < _child_ParentalControl_Filters.ParentalControl_Filters_Child_Delete_mac.Count; i++) {
							Task.Factory.StartNew((obj_DelID) => {
								API_Query_GalreLio_Method_Delete_ParentalControl_Filters_Devices(obj_DelID);
							}, _child_ParentalControl_Filters.ParentalControl_Filters_Child_Delete_mac[i]);

						}
					} catch (Exception ex) {
						Log.LibLogWriter(ex.Message, true);
					}
				}
				// After 100 ms the Filters tab is reloaded from the UI thread through this method,
				// without waiting for the device requests.
				Thread.Sleep(100);
				API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters");
			}

			//bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply") {
				// Time schedule apply shows the overlay and posts the enable flag first, in its
				// own task. The flag is true only when the On radio is checked.
				gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
				bool flag_pc_enable = false;
				if (_child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On.IsChecked.Value) {
					flag_pc_enable = true;
				} else if (_child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off.IsChecked.Value) {
					flag_pc_enable = false;
				}
				Task.Factory.StartNew((obj_flagTSEnable) => {
					API_Query_GalreLio_ParentalControl_TimeSchedule(Convert.ToBoolean(obj_flagTSEnable));
				}, flag_pc_enable);

				if (_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent != null) {
					try {
						if (_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count > 0) {
							foreach (FENRAVIKRouter_PC_TimeSchedule_Child child in _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children) {
								if (child.flag == 1) {
									// New rows are sent through the add-device call with MAC,
									// name, getBlockTime as enable, and the row's schedule object.
									GalreLio.add_timeschedule_obj item = new GalreLio.add_timeschedule_obj();
									item.mac = child.getMac();
									item.name = child.getName();
									item.enable = child.getBlockTime();
									item.schedule = child.schedule;
									Task.Factory.StartNew((obj_TSDevicesData) => {
										API_Query_GalreLio_Method_ADD_ParentalControl_TimeSchedule_Devices(obj_TSDevicesData);
									}, item);
								} else if (child.flag == 2) {
									GalreLio.add_timeschedule_obj item = new GalreLio.add_timeschedule_obj();
									item.mac = child.getMac();
									item.name = child.getName();
									item.enable = child.getBlockTime();
									item.schedule = child.schedule;
									Task.Factory.StartNew((obj_TSDevicesData) => {
										API_Query_GalreLio_Method_ADD_ParentalControl_TimeSchedule_Devices(obj_TSDevicesData);
									}, item);
								}

							}
						}
						// Each removed MAC is deleted through its own task, passed as state.
						for (int i = 0; i < _child_ParentalControl_TimeSchedule.TimeSchedule_Child_Delete_mac.Count; i++) {
							Task.Factory.StartNew((obj_DelID) => {
								API_Query_GalreLio_Method_Delete_ParentalControl_TimeSchedule_Devices(obj_DelID);
							}, _child_ParentalControl_TimeSchedule.TimeSchedule_Child_Delete_mac[i]);

						}
					} catch (Exception ex) {
						Log.LibLogWriter(ex.Message, true);
					}
				}
				// The Time Schedule tab is reloaded after a 100 ms pause on the UI thread.
				Thread.Sleep(100);
				API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule");
			}
			#endregion
			#region QoS
			//ch_PELRAVELRouter_MainPage_Sub_Menu_QoS
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_QoS"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter") {
				// The checked tab radio picks the loader, which runs in a background task. With no
				// tab checked, nothing loads.
				if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						API_Query_PELRAVELRouter_QoS_AIQos();
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						API_Query_PELRAVELRouter_QoS_TraditionalQos();
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						API_Query_PELRAVELRouter_QoS_BandwidthLimiter();
					});
				}
			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save") {
				// AI QoS mode is 0 when the QoS switch is off or when no mode is checked.
				// Otherwise ai gives 1, gaming 2, streaming 3 and WFH 4. These numbers differ from
				// the profile strings the dashboard branches send, where ai is "3" and gaming is
				// "1".
				int iAIMode = 0;
				if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On.IsChecked.Value) {
					if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_ai.IsChecked.Value) {
						iAIMode = 1;
					} else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_gaming.IsChecked.Value) {
						iAIMode = 2;
					} else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_streaming.IsChecked.Value) {
						iAIMode = 3;
					} else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_WFH.IsChecked.Value) {
						iAIMode = 4;
					}
				}
				Task.Factory.StartNew((obj_iAIMode) => {
					API_Query_GalreLio_QoS_AIqoS_Mode_Save(Convert.ToInt32(obj_iAIMode));
				}, iAIMode);

			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save") {
				// Traditional QoS save shows the overlay first, then parses the five base fields
				// with Convert.ToInt32. Empty or non-numeric text throws FormatException out of
				// this method with the overlay already shown and no request started.
				gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
				Set_loadingEnable();
				//post traditional qos base
				GalreLio.set_traditional_qos_obj traditionQosObj = new GalreLio.set_traditional_qos_obj();
				// If neither the On nor the Off radio is checked, enable keeps its default value.
				if (_child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked.Value) {
					traditionQosObj.enable = true;
				} else if (_child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked.Value) {
					traditionQosObj.enable = false;
				}
				traditionQosObj.upload = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text);
				traditionQosObj.download = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text);
				traditionQosObj.high = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text);
				traditionQosObj.medium = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text);
				traditionQosObj.low = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text);
				//init loading 
				int iloadTotalTask = 2;
				if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null) {
					try {
						if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count > 0) {
							foreach (FENRAVIKRouter_TraditionalQoS_Child child in _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children) {
								if (child.flag == 1 || child.flag == 2) {
									iloadTotalTask++;
								}
							}
						}
						iloadTotalTask += TraditionalQoS_Child_Delete_mac.Count;
					} catch (Exception ex) {
						Log.LibLogWriter(ex.Message, true);
					}
				}
				// The progress total is set before any request task starts.
				Set_loadingPercentAutoEnable(iloadTotalTask);

				List<Task> taskArray = new List<Task>();
				//post traditional qos base
				taskArray.Add(Task.Factory.StartNew((obj_traditionQosObj) => {
					API_Query_PELRAVELRouter_QoS_TrafficControl_Base((GalreLio.set_traditional_qos_obj)obj_traditionQosObj);
				}, traditionQosObj));
				Thread.Sleep(100);
				//post traditional qos devices
				if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null) {
					try {
						if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count > 0) {
							foreach (FENRAVIKRouter_TraditionalQoS_Child child in _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children) {
								if (child.flag == 1) {//add
									GalreLio.qos_obj add_Device = new GalreLio.qos_obj();
									add_Device.mac = child.getMac();
									add_Device.name = child.getName();
									// The row's priority index is shifted by one, so index 0 is
									// sent as 1. Add and edit rows carry the same three fields and
									// differ only in the call used.
									add_Device.priority = child.getPriority() + 1;
									taskArray.Add(Task.Factory.StartNew((obj_device) => {
										API_Query_PELRAVELRouter_QoS_TrafficControl_Rule_Add((GalreLio.qos_obj)obj_device);
									}, add_Device));

								} else if (child.flag == 2) {//edit
									GalreLio.qos_obj edit_Device = new GalreLio.qos_obj();
									edit_Device.mac = child.getMac();
									edit_Device.name = child.getName();
									edit_Device.priority = child.getPriority() + 1;
									taskArray.Add(Task.Factory.StartNew((obj_device) => {
										API_Query_PELRAVELRouter_QoS_TrafficControl_Rule_Edit((GalreLio.qos_obj)obj_device);
									}, edit_Device));

								}
							}
						}
						for (int i = 0; i < TraditionalQoS_Child_Delete_mac.Count; i++)//del
						{
							// Each deleted MAC gets its own task in taskArray, so the reload below
							// also waits for the deletions.
							taskArray.Add(Task.Factory.StartNew((obj_MAC) =>
							{
								API_Query_PELRAVELRouter_QoS_TrafficControl_Rule_Del(obj_MAC);
							}, TraditionalQoS_Child_Delete_mac[i]));
						}
						// The task array is passed in as state. The reload waits on these tasks and
						// then runs on the UI thread.
						Task.Factory.StartNew((obj_TaskArray) =>
						{
							try {
								Task.WaitAll((Task[])obj_TaskArray);
							} catch (AggregateException aex) {
								// If any task faulted, WaitAll throws an AggregateException. It is
								// only logged, and the reload still runs. When the parent grid is
								// null, no reload task is started at all.
								Log.LibLogWriter(aex.Message, true);
							}
							Dispatcher.Invoke(() => API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS"));
						}, taskArray.ToArray());
					} catch (Exception ex) {
						Log.LibLogWriter(ex.Message, true);
					}
				}
			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save") {
				// Bandwidth limiter save shows the overlay and posts the enable flag in its own
				// task. The flag is true only when the On switch is checked and stays false
				// otherwise.
				gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
				bool flag_post_enable = false;
				if (_child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked.Value) {
					flag_post_enable = true;
				} else {
					if (_child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked.Value) {
						flag_post_enable = false;
					}
				}
				Task.Factory.StartNew((obj_postEnable) => {
					API_Query_PELRAVELRouter_QoS_BWLimit_Base(Convert.ToBoolean(obj_postEnable));
				}, flag_post_enable);
				if (_child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent != null) {
					try {
						if (_child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count > 0) {
							foreach (FENRAVIKRouter_BandwidthLimiter_Child child in _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children) {
								// Adds use add_bandwidth_limiter_obj and edits use
								// edit_bandwidth_limiter_obj. Both carry MAC, name, and the upload
								// and download values from the row's getters.
								if (child.flag == 1) {//add
									GalreLio.add_bandwidth_limiter_obj addDeviceObj = new GalreLio.add_bandwidth_limiter_obj();
									addDeviceObj.mac = child.getMac();
									addDeviceObj.name = child.getName();
									addDeviceObj.upload = child.getUploadBandwidth();
									addDeviceObj.download = child.getDownloadBandwidth();
									Task.Factory.StartNew((obj_deviceObj) => {
										API_Query_PELRAVELRouter_QoS_BWLimit_Rule_Add((GalreLio.add_bandwidth_limiter_obj)obj_deviceObj);
									}, addDeviceObj);
								} else if (child.flag == 2) {//edit
									GalreLio.edit_bandwidth_limiter_obj editDeviceObj = new GalreLio.edit_bandwidth_limiter_obj();
									editDeviceObj.mac = child.getMac();
									editDeviceObj.name = child.getName();
									editDeviceObj.upload = child.getUploadBandwidth();
									editDeviceObj.download = child.getDownloadBandwidth();
									Task.Factory.StartNew((obj_deviceObj) => {
										API_Query_PELRAVELRouter_QoS_BWLimit_Rule_Edit((GalreLio.edit_bandwidth_limiter_obj)obj_deviceObj);
									}, editDeviceObj);
								}
							}
						}
						// Each removed MAC gets its own delete task, with the MAC passed as state.
						for (int i = 0; i < _child_Qos_BandwidthLimiter.BandwidthLimiter_Child_Delete_mac.Count; i++) {
							Task.Factory.StartNew((obj_DelMAC) => {
								API_Query_PELRAVELRouter_QoS_BWLimit_Rule_Del(obj_DelMAC);
							}, _child_Qos_BandwidthLimiter.BandwidthLimiter_Child_Delete_mac[i]);

						}

					} catch (Exception ex) {
						Log.LibLogWriter(ex.Message, true);
					}
				}
				// The Bandwidth Limiter tab is reloaded from the UI thread after a 100 ms pause.
				Thread.Sleep(100);
				API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter");
			}
			#endregion
			#region Administration
			//ch_PELRAVELRouter_MainPage_Sub_Menu_Administration     
			//rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode
			//rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement
			//rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef
			//rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Administration"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog") {
				// The checked tab radio picks the loader. OpMode, SysManagement and SystemLog are
				// queued to the UI thread, while the Restore tab's work stays in the background
				// task.
				if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_Administration_OpMode();
						});
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_Administration_SysManagement();
						});
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.IsChecked.Value) {
					Task.Factory.StartNew(() =>
					{
						// After a 500 ms pause, AutoLogout is cleared before Get_Reboot_Setting is
						// called. The export branch calls the same method with EXPORT set instead.
						Thread.Sleep(500);
						AutoLogout = false;
						Get_Reboot_Setting();
					});
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.IsChecked.Value) {
					Task.Factory.StartNew(() => {
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_Administration_SystemLog();
						});
					});
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save") {
				// Router mode sends true and AP mode sends false. If neither radio is checked,
				// false is sent.
				bool flag_AiMode = false;
				if (_child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.IsChecked.Value) {
					flag_AiMode = true;
				} else if (_child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.IsChecked.Value) {
					flag_AiMode = false;
				}
				Task.Factory.StartNew((obj_flagAi) => {
					API_Query_GalreLio_OpMode_Save(Convert.ToBoolean(obj_flagAi));

				}, flag_AiMode);
			}
			//bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save") {
				Task.Factory.StartNew((obj_GetObj) => {
					// The form is passed as an array of account, password and device name, in
					// that order, so each field keeps its text as entered.
					string[] s_GetReqArray = (string[])obj_GetObj;
					GalreLio.sysman_obj sysman_object = new GalreLio.sysman_obj();
					sysman_object.user = s_GetReqArray[0];
					sysman_object.password = s_GetReqArray[1];
					// wan_mac is always sent as an empty string, whatever the form holds.
					sysman_object.wan_mac = "";
					sysman_object.name = s_GetReqArray[2];
					API_Query_GalreLio_SysManagement_Save(sysman_object); ;

				}, new string[] { _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text,
				 _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password,
				 _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_DeviceName.Text });
			}

			//bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef") {
				Task.Factory.StartNew(() => {
					API_Query_GalreLio_RestoreDef_LoadDef();
				});
			}
			//bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot") {
				Task.Factory.StartNew(() => {
					API_Query_PELRAVELRouter_RestoreDef_RebootDevice();
				});
			}

			//bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload") {
				// The reboot schedule converts the 12-hour picker to a 24-hour hour. AM (index 0)
				// uses the HH index as is, and PM (index 1) adds 12. Example: PM with HH index 3
				// gives hour 15. With no AM/PM selection, hour keeps its default.
				GalreLio.get_rebootschedule_object reqRebootCfg = new GalreLio.get_rebootschedule_object();
				if (_child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On.IsChecked.Value) {
					reqRebootCfg.enable = true;
				} else if (_child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_Off.IsChecked.Value) {
					reqRebootCfg.enable = false;
				}
				if (_child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex == 0) {
					reqRebootCfg.hour = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex;
				} else if (_child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex == 1) {
					reqRebootCfg.hour = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex + 12;
				}
				// Minute and weekday use the combo indexes directly. Repeat mode and month day are
				// shifted by one, so repeat index 0 sends mode 1 and the first month-day item
				// sends 1.
				reqRebootCfg.minute = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.SelectedIndex;
				reqRebootCfg.mode = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex + 1;
				reqRebootCfg.weekday = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.SelectedIndex;
				reqRebootCfg.monthday = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.SelectedIndex + 1;

				Task.Factory.StartNew((obj_RebootCfg) => {
					API_Query_PELRAVELRouter_RestoreDef_RebootConfig_Upload((GalreLio.get_rebootschedule_object)obj_RebootCfg);
				}, reqRebootCfg);
			}

			//bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export") {
				Task.Factory.StartNew(() =>
				{
					// EXPORT is set before Get_Reboot_Setting is called, in the same background
					// task.
					EXPORT = true;
					Get_Reboot_Setting();
				});
			}
			//bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select") {
				// Import starts only when the path text names an existing file. Otherwise the
				// click does nothing, and the path is passed to the import task as state.
				if (File.Exists(_child_Administration_RestoreDef.tb_import_path.Text)) {
					Task.Factory.StartNew((obj_path) => {
						API_Query_PELRAVELRouter_RestoreDef_Import(obj_path);
					}, _child_Administration_RestoreDef.tb_import_path.Text);
				}
			}
			//bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply") {
				GalreLio.get_syslog_object reqSystemCfg = new GalreLio.get_syslog_object();
				// The enable flag comes from the On and Off radios on ixleRex, and the server IP
				// comes from its text box. Both are read on the UI thread before the task starts.
				if (ixleRex.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_On.IsChecked.Value) {
					reqSystemCfg.enable = true;
				} else if (ixleRex.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Off.IsChecked.Value) {
					reqSystemCfg.enable = false;
				}
				reqSystemCfg.ip = ixleRex.tbx_PELRAVELRouter_MainPage_Content_Administration_SystemLog_SysLogIp.Text;
				Task.Factory.StartNew((obj_SysLogCfg) => {
					API_Query_GalreLio_SystemLog_Save((GalreLio.get_syslog_object)obj_SysLogCfg);

				}, reqSystemCfg);
			}
			#endregion
			#region Network Tools 
			//ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools
			//rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network
			//rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless") {
				// On the Network tab, nothing is fetched. Only the cancel flag for the tool
				// selected in the method combo is set: index 0 sets bCancelPing and index 1 sets
				// bCancelTraceroute.
				if (rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.IsChecked.Value) {
					//unchange
					if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 0) {
						bCancelPing = true;
					} else if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 1) {
						bCancelTraceroute = true;
					}
				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.IsChecked.Value) {
					// The wireless band index maps to 2, 5 or 6. Any other selection leaves -1,
					// which is still passed to the survey call on the UI thread.
					int i_Band = -1;
					if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 0) {
						i_Band = 2;
					} else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 1) {
						i_Band = 5;
					} else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 2) {
						i_Band = 6;
					}
					Task.Factory.StartNew((obj_Band) => {
						//unchange
						Dispatcher.Invoke(() => {
							API_Query_PELRAVELRouter_NetworkTools_Survey(Convert.ToInt32(obj_Band));
						});
					}, i_Band);

				}

			}
			//bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping") {
				// Each tool button acts only when the method combo selects its own tool: ping 0,
				// traceroute 1, nslookup 2 and netstat 3. Otherwise the click is ignored. Ping
				// size and count are parsed with Convert.ToInt32 on the UI thread, so non-numeric
				// text throws before the task starts.
				if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 0) {
					//unchange
					GalreLio.set_ping_obj PingReqObj = new GalreLio.set_ping_obj();
					PingReqObj.ip = _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_IP.Text;
					PingReqObj.size = Convert.ToInt32(_child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_PKG.Text);
					PingReqObj.count = Convert.ToInt32(_child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Num.Text);
					Task.Factory.StartNew((obj_PingReqObj) => {
						API_Query_GalreLio_NetworkTools_Ping_Start((GalreLio.set_ping_obj)obj_PingReqObj);
					}, PingReqObj);
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute") {
				if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 1) {
					//unchange
					Task.Factory.StartNew((obj_TracerouteReqObj) => {
						API_Query_GalreLio_NetworkTools_Traceroute_Start((string)obj_TracerouteReqObj);
					}, _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Target.Text);
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup") {
				if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 2) {
					//unchange
					Task.Factory.StartNew((obj_NslookupReqObj) => {
						API_Query_GalreLio_NetworkTools_Nslookup((string)obj_NslookupReqObj);
					}, _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Option.Text);
				}
			}
			//bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat") {
				if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 3) {
					//unchange
					Task.Factory.StartNew(() => {
						API_Query_GalreLio_NetworkTools_Netstat();
					});
				}
			}
			#endregion
			#region Firmware Upgrade
			//ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade     
			//rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW
			//rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW"
				|| s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online") {
				// The file tab resets the chosen path and shows the no-file label. The online tab
				// clears the version text and then queries the version in the background.
				if (rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.IsChecked.Value) {
					tb_Firmware_path.Text = "";
					tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_FirmwareUpgrade_NoFile");

				} else if (rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.IsChecked.Value) {
					tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text = "";
					//unchange
					Task.Factory.StartNew(() => {
						API_Query_PELRAVELRouter_Firmware_Version();
					});
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload") {
				// A local upload starts only when the path text names an existing file, and that
				// path is passed to the task as state.
				if (File.Exists(tb_Firmware_path.Text)) {
					Task.Factory.StartNew((obj_path) => {
						API_Query_PELRAVELRouter_Firmware_Upload_Local(obj_path);
					}, tb_Firmware_path.Text);
				}

			}
			//bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check") {
				//unchange
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Firmware_Check());

			}
			//bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload
			else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload") {
				// The online upgrade and the check both run in background tasks with no input read
				// from the form.
				Task.Factory.StartNew(() => API_Query_PELRAVELRouter_Firmware_Upgrade_Cloud());
			}
			#endregion
			else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check") {
				// This action calls API_Query2_PELRAVELRouter_Profile_Mode with "2". The earlier
				// QoS branch sends this same name string as its argument after rewriting the
				// "Checked" name, but it calls the profile method directly and does not come back
				// through this dispatcher.
				Task.Factory.StartNew(() => API_Query2_PELRAVELRouter_Profile_Mode("2"));
			}

		}
	}
}

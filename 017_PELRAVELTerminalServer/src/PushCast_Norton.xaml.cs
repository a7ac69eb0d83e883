/*
 * Shows a timed prompt offering to install a third-party security suite, but only after a chain of
 * constructor checks passes, each of which ends the process on failure. The checks cover the
 * platform string, the app's notification setting, stored decline and deferral state, and whether
 * the suite is already present. Once shown, the prompt ends the process in every path: the
 * 15-second timer, Exit, Remind, or Install. Exit, Remind and the timer each write registry values
 * that the constructor reads on the next launch. Install downloads the setup file, checks its
 * signature three ways, runs it, and records the outcome as a status string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CS_CommonAPI;
namespace PELRAVEL.TerminalServer
{
	/// <summary>
	/// Interaction logic for PushCast_Norton.xaml
	/// </summary>
	public partial class PushCast_Norton : Window
	{
		/// <summary>
		/// The language dictionary is chosen from the OS locale in the constructor and merged into
		/// application-wide resources, so TryFindResource lookups resolve against it.
		/// </summary>
		System.Windows.ResourceDictionary ResDict_MultiLang = new System.Windows.ResourceDictionary();
		System.Windows.ResourceDictionary ResDict_Template = new System.Windows.ResourceDictionary();
		//==========================================================================================================
		DispatcherTimer _DispatcherTimer = null;
		/// <summary>
		/// Kept for the install task, which builds the setup file name from it.
		/// </summary>
		string StrPlatform = "";
		/// <summary>
		/// Number of times the prompt was deferred or timed out, persisted as a DWORD; once it
		/// exceeds 2 the constructor exits before showing anything.
		/// </summary>
		int PushCast_Norton_PassCounts = 0;
		//==========================================================================================================
		public PushCast_Norton(string StrPlatform)
		{
			InitializeComponent();
			this.StrPlatform = StrPlatform;
			// These platform values mean the prompt has nothing to offer, so the process ends
			// before any registry or UI work.
			if (string.IsNullOrWhiteSpace(StrPlatform) || StrPlatform.Equals("UnKnow") || StrPlatform.Equals("NB") || StrPlatform.Equals("NotSupportNB"))
			{
				Environment.Exit(0);
			}
			var socd_System = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry64);
			var SecuritybadgeEnabled = C_Registry.GetKeyBaseValue(socd_System, @"Software\Microsoft\Windows\CurrentVersion\Notifications\Settings\9426SYVANOINTERNATION.PELRAVELCenter_kzh8wxbdkxb8p!App", "Enabled");
			// A stored Enabled value of 0 means the user turned off notifications for this app, so
			// the prompt is suppressed.
			if (SecuritybadgeEnabled == 0)
			{
				System.Environment.Exit(0);
			}

			PushCast_Norton_PassCounts = C_Registry.GetKeyIntValue("", "PushCast_Norton_PassCounts");			
			// A value of -1 from the registry helper is treated as no deferrals yet.
			if (PushCast_Norton_PassCounts == -1)
			{
				PushCast_Norton_PassCounts = 0;
			}
			// Any one of three conditions ends the process: a stored flag of 2 (set by the Exit
			// button), more than two deferrals, or the current time still before the stored
			// next-reminder time, which Remind sets 7 days ahead.
			if (C_Registry.GetKeyIntValue("", "PushCast_Norton") == 2 || PushCast_Norton_PassCounts > 2 || DateTimeOffset.Now.ToUnixTimeSeconds() < C_Registry.GetKeyLongValue("", "PushCast_Norton_NextTicks"))
			{
				System.Environment.Exit(0);
			}
			var NortonPRODUCTNAME = C_Registry.GetExternKeyValue(@"SOFTWARE\Norton\{0C55C096-0F1D-4F28-AAA2-85EF591126E7}", "PRODUCTNAME");
			var NortonPRODUCTVERSION = C_Registry.GetExternKeyValue(@"SOFTWARE\Norton\{0C55C096-0F1D-4F28-AAA2-85EF591126E7}", "PRODUCTVERSION");
			//-----------------------------------------
			if (NortonPRODUCTNAME.Equals("Norton 360"))
			{
				Environment.Exit(0);
			}
			//-----------------------------------------
			EX_UserConfig ConfigFile = new EX_UserConfig();
			try
			{
				// Setting Source throws when no dictionary exists for this locale, and the catch
				// falls back to a fixed dictionary.
				ResDict_MultiLang.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/MultiLang/" + ConfigFile.OS_LCID.ToString() + ".xaml", UriKind.RelativeOrAbsolute);
			}
			catch
			{
				ResDict_MultiLang.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
			}
			Application.Current.Resources.MergedDictionaries.Add(ResDict_MultiLang);
			// On what can only be the last allowed showing (count 2, since 3 already exited), the
			// button text is swapped for the no-reminder wording.
			if (PushCast_Norton_PassCounts == 2)
			{
				Btn_Reminder.Content = TryFindResource("T_Norton_NoReminder") as string;
			}
			//-----------------------------------------
			switch (ConfigFile.UI_Style)
			{
				case 1:
					ResDict_Template.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
					break;
				case 2:
					ResDict_Template.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/Resources/Res_Light.xaml", UriKind.RelativeOrAbsolute);
					break;
				case 3:
					ResDict_Template.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/Resources/Res_Dark_EVA.xaml", UriKind.RelativeOrAbsolute);
					break;
				case 4:
					ResDict_Template.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/Resources/Res_Light_EVA.xaml", UriKind.RelativeOrAbsolute);
					break;
				// Any UI_Style outside 1–4, including 0 or unset, gets the same dark theme as case
				// 1.
				default:
					ResDict_Template.Source = new Uri("pack://application:,,,/PELRAVEL.TerminalServer;Component/Resources/Res_Dark.xaml", UriKind.RelativeOrAbsolute);
					break;
			}
			Application.Current.Resources.MergedDictionaries.Add(ResDict_Template);
			//-----------------------------------------          
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The timer starts only after the window loads, so the 15 seconds count from when the
			// prompt is visible.
			_DispatcherTimer = new DispatcherTimer();
			_DispatcherTimer.Interval = TimeSpan.FromSeconds(15);
			_DispatcherTimer.Tick += _DispatcherTimer_Tick;
			_DispatcherTimer.Start();
		}

		/// <summary>
		/// Ignoring the prompt for 15 seconds counts as a deferral: the count is saved, but no
		/// next-reminder time is written, so the next launch can show it again at once.
		/// </summary>
		private void _DispatcherTimer_Tick(object sender, EventArgs e)
		{
			SendAction("PushCast_Norton_Exit");
			PushCast_Norton_PassCounts++;
			C_Registry.SetKeyValue("", "PushCast_Norton_PassCounts", PushCast_Norton_PassCounts, Microsoft.Win32.RegistryValueKind.DWord);
			_DispatcherTimer.Stop();
			Environment.Exit(0);
		}

		private void Btn_Exit_Click(object sender, RoutedEventArgs e)
		{
			SendAction("PushCast_Norton_ClickExit");
			// Flag value 2 makes every later constructor run exit immediately.
			C_Registry.SetKeyValue("", "PushCast_Norton", 2, Microsoft.Win32.RegistryValueKind.DWord);
			Environment.Exit(0);
		}

		private void Btn_InstallNow_Click(object sender, RoutedEventArgs e)
		{
			SendAction("PushCast_Norton_Install");
			// Stopping the timer first keeps the tick handler from ending the process during the
			// download or install.
			_DispatcherTimer.Stop();
            Visibility = Visibility.Collapsed;

            // Download and install run off the UI thread so the hidden window's dispatcher is not
            // blocked; Environment.Exit at the end of the task ends the whole process.
            Task.Factory.StartNew(() =>
            {                
                string NortonSetupUrl = "https://liveupdate.vendor.example/autobios/center/PushCast/Norton/Setup_" + StrPlatform + ".exe";
				try
				{
					// Removes any leftover file so a failed download cannot leave an older
					// installer to be run; a missing file or a delete error is ignored.
					File.Delete(DataCenter.Path_Center_Setup + @"\Norton_Setup.exe");
				}
				catch 
				{
				}
				
				bool isDownloaded = C_Web.Download(NortonSetupUrl, DataCenter.Path_Center_Setup + @"\", "Norton_Setup.exe");
                if (isDownloaded == true)
                {
					try
					{
						string NortonSetupPath = DataCenter.Path_Center_Setup + @"\Norton_Setup.exe";
						if (System.IO.File.Exists(NortonSetupPath))
						{
							var certificate = new X509Certificate2(NortonSetupPath);
							// All three checks must pass: the subject text must contain the
							// expected organization, the certificate chain must verify, and
							// WinVerifyTrust must accept the embedded signature.
							var Successful = certificate.Subject.Contains("O=NortonLifeLock Inc.,") && certificate.Verify() && IsFileSignatureValid(NortonSetupPath);
							if (Successful)
							{
								using (System.Diagnostics.Process SetupProcess = new System.Diagnostics.Process())
								{
									try
									{
										SetupProcess.StartInfo.WorkingDirectory = DataCenter.Path_Center_Setup + @"\";
										SetupProcess.StartInfo.FileName = DataCenter.Path_Center_Setup + @"\Norton_Setup.exe";
										//一鍵安裝 +聯網安裝
										SetupProcess.StartInfo.Arguments = "/qn /jointeula";
										SetupProcess.StartInfo.CreateNoWindow = false;
										SetupProcess.StartInfo.UseShellExecute = false;
										SetupProcess.Start();
										// Waiting lets the exit code be stored as the status
										// string once setup finishes.
										SetupProcess.WaitForExit();
										C_Registry.SetKeyValue("", "PushCast_Norton", 1, Microsoft.Win32.RegistryValueKind.DWord);
										C_Registry.SetKeyValue("", "PushCast_Norton_Status", System.Convert.ToString(SetupProcess.ExitCode), Microsoft.Win32.RegistryValueKind.String);
									}
									catch (Exception In_Exp)
									{
										C_Registry.SetKeyValue("", "PushCast_Norton_Status", In_Exp.Message, Microsoft.Win32.RegistryValueKind.String);
									}
								}

							}
							else
							{
								C_Registry.SetKeyValue("", "PushCast_Norton_Status", "Verify credentials fail.", Microsoft.Win32.RegistryValueKind.String);
							}
							// The installer is deleted whether or not verification passed; an
							// exception thrown earlier skips this and goes to the status write
							// below.
							File.Delete(NortonSetupPath);
						}
					}
					catch (Exception ex)
					{
						C_Registry.SetKeyValue("", "PushCast_Norton_Status", ex.Message, Microsoft.Win32.RegistryValueKind.String);
					}
				}
                else
                {
                    C_Registry.SetKeyValue("", "PushCast_Norton_Status", "DownloadFail.", Microsoft.Win32.RegistryValueKind.String);
                }
                Environment.Exit(0);
            });
		}

		/// <summary>
		/// Each click adds a deferral and pushes the next allowed showing 7 days out; after the
		/// third deferral the count is 3, and the constructor exits on every later launch.
		/// </summary>
		private void Btn_Reminder_Click(object sender, RoutedEventArgs e)
		{
			PushCast_Norton_PassCounts++;
			C_Registry.SetKeyValue("", "PushCast_Norton_PassCounts", PushCast_Norton_PassCounts, Microsoft.Win32.RegistryValueKind.DWord);
			//稍後提醒
			C_Registry.SetKeyValue("", "PushCast_Norton_NextTicks", DateTimeOffset.Now.AddDays(7).ToUnixTimeSeconds(), Microsoft.Win32.RegistryValueKind.QWord);
			
			//更改記錄
			if(PushCast_Norton_PassCounts < 2)
				SendAction("PushCast_Norton_RemindLater");
			else if(PushCast_Norton_PassCounts < 3)
				SendAction("PushCast_Norton_NoReminder");

			Environment.Exit(0);
		}

		private void Hyperlink_Click_License(object sender, RoutedEventArgs e)
		{            
			// The address comes from the merged language dictionary; a missing or blank entry
			// makes the click do nothing.
			var LicenseUrl = TryFindResource("T_Norton_License_Uri") as string;
			if (!string.IsNullOrWhiteSpace(LicenseUrl))
			{
				Process.Start(new ProcessStartInfo(LicenseUrl));
			}
		}

		private void Hyperlink_Click_Privacy(object sender, RoutedEventArgs e)
		{			
			var PrivacyUrl = TryFindResource("T_Norton_Privacy_Uri") as string;
			if (!string.IsNullOrWhiteSpace(PrivacyUrl))
			{
				Process.Start(new ProcessStartInfo(PrivacyUrl));
			}
		}
		/// <summary>
		/// Field order and types must match the native structure, because it is copied byte for
		/// byte into unmanaged memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct WINTRUST_FILE_INFO
		{
			public uint cbStruct;
			public string pcwszFilePath;
			public IntPtr hFile;
			public IntPtr pgKnownSubject;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct WINTRUST_DATA
		{
			public uint cbStruct;
			public IntPtr pPolicyCallbackData;
			public IntPtr pSIPClientData;
			public uint dwUIChoice;
			public uint fdwRevocationChecks;
			public uint dwUnionChoice;
			public IntPtr pFile;
			public uint dwStateAction;
			public IntPtr hWVTStateData;
			public IntPtr pwszURLReference;
			public uint dwProvFlags;
			public uint dwUIContext;
			public IntPtr pSignatureSettings;
		}

		[DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
		private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, IntPtr pWVTData);

		private static bool IsFileSignatureValid(string FilePath)
		{
			Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
			// cbStruct carries the marshaled size, which the native call uses to read the
			// structure.
			var FileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = FilePath };
			IntPtr pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
			IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
			try
			{
				// StructureToPtr allocates a native copy of the path string inside pFile, which
				// DestroyStructure in the finally block releases.
				Marshal.StructureToPtr(FileInfo, pFile, false);
				// WTD_UI_NONE = 2, WTD_REVOKE_NONE = 0, WTD_CHOICE_FILE = 1, WTD_STATEACTION_IGNORE = 0
				var Data = new WINTRUST_DATA { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)), dwUIChoice = 2, fdwRevocationChecks = 0, dwUnionChoice = 1, pFile = pFile, dwStateAction = 0 };
				Marshal.StructureToPtr(Data, pData, false);
				// Only a return of 0 counts as trusted; any nonzero code, including an unsigned
				// file, gives false.
				return WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, pData) == 0;
			}
			finally
			{
				// DestroyStructure must run before FreeHGlobal, since it reads pFile to find and
				// free the marshaled path string.
				Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
				Marshal.FreeHGlobal(pFile);
				Marshal.FreeHGlobal(pData);
			}
		}

		internal void SendAction(string ActionData)
		{
			byte[] StrActionToByteArray;
			StrActionToByteArray = System.Text.Encoding.UTF8.GetBytes(ActionData);
			// The shared buffer is resized to 8 bytes plus the UTF-8 text; Resize keeps the
			// existing leading bytes, and the text is copied in from offset 8. For example,
			// "PushCast_Norton_Exit" is 20 bytes, giving a 28-byte buffer.
			Array.Resize(ref DataCenter.CMD_ActionData, 8 + StrActionToByteArray.Length);
			Array.Copy(StrActionToByteArray, 0, DataCenter.CMD_ActionData, 8, StrActionToByteArray.Length);
			// The reply is stored but not read.
			byte[] Result = C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_ActionData);
			//---------------------------------------------------------	
		}
	}
}

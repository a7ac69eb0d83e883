/*
 * Builds the Live Update rows and install list from the definitions in DataCenter.List_Define_LU,
 * sends the chosen items to the component over C_Client, then polls for progress on a worker
 * thread and drives the WPF screens. Generate_BDData turns each definition into a display row.
 * AddData copies chosen definitions into an install list, which RunInstall serializes into
 * DataCenter.CMD_LU_InstallData after an 8-byte header and sends before the run command.
 * RunInstall sets DataCenter.IsUpdating and starts UI_Refresh, whose loop asks for status with a
 * 200 ms pause between requests until a completion event or too many failures end it. Every screen
 * change goes through a control's dispatcher, and all shared state lives in DataCenter statics.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CS_CommonAPI;
using System.Threading;
using System.Windows;

namespace UC_Support
{
	#region - Struct -

	#region - Enum -

	/// <summary>
	/// Each member has an explicit number, so the values stay fixed if members are reordered or
	/// inserted.
	/// </summary>
	public enum Enum_UpdateType
	{
		None			= 0
		, Utility		= 1
		, Utility_Optional = 2
		, Driver			= 3
		, VGA_BIOS			= 4
		, MB_BIOS			= 5
		, LED_FW			= 6
		, eSIO_FW			= 7
	}

	/// <summary>
	/// Values are pinned explicitly like Enum_UpdateType, so reordering members does not shift
	/// their numbers.
	/// </summary>
	public enum Enum_UpdateStatus
	{
		None				= 0
		, NotNeed			= 1
		, CanUpdate			= 2
		, CanInstall		= 3
		, Install			= 4
		, DependentInstall	= 5
		, ForceInstall		= 6
	}

	#endregion

	#endregion


	internal class C_Live_Update
	{
		#region - Variable -

		/// <summary>
		/// Display rows rebuilt by Generate_BDData, one per definition, in the same order as
		/// DataCenter.List_Define_LU.
		/// </summary>
		internal List<BS_UpdateData> List_UpdateData = new List<BS_UpdateData>();
		/// <summary>
		/// Items queued by AddData and serialized as a whole by RunInstall; Generate_BDData and
		/// ClearData both empty it.
		/// </summary>
		internal List<InstallData> List_InstallData = new List<InstallData>();

		#endregion
		#region - Public Function -

		/// <summary>
		/// Rebuilds the display rows from scratch and also drops any queued install items, so a
		/// selection made before a rebuild is lost and must be queued again through AddData.
		/// </summary>
		internal void Generate_BDData()
		{
			// Both lists are cleared first, which keeps Index equal to the loop counter i below.
			List_UpdateData.Clear();
			List_InstallData.Clear();

			// With no definitions loaded, both lists are left empty and nothing else happens.
			if (DataCenter.List_Define_LU != null)
			{
				for (int i = 0; i < DataCenter.List_Define_LU.Count; i++)
				{
					BS_UpdateData BindingData = new BS_UpdateData();
					// The list starts empty and gains exactly one row per pass, so Index always
					// equals i here, the same value stored in TargetArrayIndex.
					BindingData.Index = List_UpdateData.Count;
					BindingData.Component = DataCenter.List_Define_LU[i].Component;
					BindingData.iType = DataCenter.List_Define_LU[i].TypeID;
					BindingData.TypeName = DataCenter.List_Define_LU[i].TypeName;
					// Position of the source definition, which lets later code look the definition
					// up again, the way AddData indexes List_Define_LU by position.
					BindingData.TargetArrayIndex = i;
					BindingData.Level = DataCenter.List_Define_LU[i].Level;
					BindingData.DisplayStr = DataCenter.List_Define_LU[i].DisplayStr;
					// Each "[br]" marker in the description becomes a CRLF line break for display.
					BindingData.Info_Content = DataCenter.List_Define_LU[i].Description.Replace("[br]", "\r\n");
					// Only blank or whitespace-only text hides the info element; any visible
					// character shows it.
					BindingData.Info_Visibility = string.IsNullOrWhiteSpace(BindingData.Info_Content) ? Visibility.Collapsed : Visibility.Visible;
					BindingData.LocalVer = DataCenter.List_Define_LU[i].LocalVer;
					if (string.IsNullOrWhiteSpace(BindingData.LocalVer))
					{
						// An empty local version shows the localized resource text instead; if
						// that resource is missing, TryFindResource returns null and the row gets
						// null.
						BindingData.LocalVer = Application.Current.TryFindResource("T_Support_Not_Install") as string;
					}
					BindingData.OnlineVer = DataCenter.List_Define_LU[i].OnlineVer;

					// Picks the unit by strict thresholds. For example, 5,500,000 bytes gives
					// 5.245… and prints "5.2 MB". Exactly 1048576 is not above the limit, so it
					// falls to the KB branch as "1024 KB".
					if (DataCenter.List_Define_LU[i].Size > 1048576)
					{
						// Math.Round keeps one decimal and rounds halves to even; ToString uses
						// the current culture, so the decimal separator follows the user's locale.
						BindingData.Size = Math.Round(DataCenter.List_Define_LU[i].Size / 1048576d, 1).ToString() + " MB";
					}
					else if (DataCenter.List_Define_LU[i].Size >= 1024)
					{
						// The KB value is rounded up, so 1500 bytes (1.46 KB) shows as "2 KB" and
						// 1024 bytes shows as "1 KB".
						BindingData.Size = Math.Ceiling(DataCenter.List_Define_LU[i].Size / 1024d).ToString() + " KB";
					}
					else
					{
						// Below 1024 the raw count is shown, for example "1023 Bytes"; a size of 0
						// shows "0 Bytes".
						BindingData.Size = DataCenter.List_Define_LU[i].Size.ToString() + " Bytes";
					}
					List_UpdateData.Add(BindingData);
				}
			}
		}

		/// <summary>
		/// Drops the queued install items but keeps the display rows, unlike Generate_BDData, which
		/// resets both.
		/// </summary>
		internal void ClearData()
		{
			// 清除清單資料
			List_InstallData.Clear();
		}

		/// <summary>
		/// Queues one definition for installation. iIndex is a position in
		/// DataCenter.List_Define_LU, not in List_UpdateData. Calling it twice with the same index
		/// queues the item twice, because nothing checks for duplicates.
		/// </summary>
		internal void AddData(int iIndex)
		{
			InstallData InstallData = new InstallData();
            InstallData.Component = DataCenter.List_Define_LU[iIndex].Component;
            InstallData.iType = DataCenter.List_Define_LU[iIndex].TypeID;
			InstallData.DisplayStr = DataCenter.List_Define_LU[iIndex].DisplayStr;
			InstallData.LocalVer = DataCenter.List_Define_LU[iIndex].LocalVer;

			// A non-empty Parameter replaces the online version in the install record; otherwise
			// the OnlineVer from the definition is used.
			if ((DataCenter.List_Define_LU[iIndex].Parameter != null) && !string.IsNullOrEmpty(DataCenter.List_Define_LU[iIndex].Parameter))
			{ 
				InstallData.OnlineVer = DataCenter.List_Define_LU[iIndex].Parameter;
			}
			else
			{
				InstallData.OnlineVer = DataCenter.List_Define_LU[iIndex].OnlineVer;
			}

			InstallData.Size = DataCenter.List_Define_LU[iIndex].Size;
			// A non-empty SetupFile is what gets run; otherwise the downloaded File itself is
			// used.
			InstallData.FileName = string.IsNullOrEmpty(DataCenter.List_Define_LU[iIndex].SetupFile) ? DataCenter.List_Define_LU[iIndex].File : DataCenter.List_Define_LU[iIndex].SetupFile;
			InstallData.Parameter = DataCenter.List_Define_LU[iIndex].SetupParm;
			// The path and file name are joined with no separator, so WebPath must already end
			// with one. For example, "…/pkg/" + "a.zip" gives "…/pkg/a.zip".
			InstallData.WebPath = DataCenter.List_Define_LU[iIndex].WebPath + DataCenter.List_Define_LU[iIndex].File;
			InstallData.HardwareId = DataCenter.List_Define_LU[iIndex].HardwareId;
			InstallData.InstallReboot = DataCenter.List_Define_LU[iIndex].InstallReboot;
            InstallData.CRC = DataCenter.List_Define_LU[iIndex].CRC;

			List_InstallData.Add(InstallData);

		}

		/// <summary>
		/// Starts the install of everything queued by AddData. The order matters: IsUpdating must
		/// be true before UI_Refresh starts, because the polling loop ends at once when the flag is
		/// false.
		/// </summary>
		internal void RunInstall()
		{
			DataCenter.IsUpdating = true;
            DataCenter.Print("Run Install : Update Start.");

			// The whole install list is sent as one UTF-8 JSON payload.
			byte[] SendData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(List_InstallData));
			// Array.Resize keeps the leading elements of the existing command array, so its first
			// 8 bytes stay as the header. The array is then sized to fit the payload exactly, for
			// example 8 + 300 = 308 bytes for a 300-byte JSON text.
			Array.Resize(ref DataCenter.CMD_LU_InstallData, 8 + SendData.Length);
			// The payload goes right after the 8-byte header and overwrites whatever followed it
			// before the resize.
			Array.Copy(SendData, 0, DataCenter.CMD_LU_InstallData, 8, SendData.Length);

            // The data command is sent before the run command, so the component already holds the
            // list when it is told to start; the replies to both sends are ignored.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_InstallData);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_RunInstall);

            DataCenter.Print("Run Install : UI Refresh.");
            // Returns right after starting the polling thread, so RunInstall does not wait for the
            // install to finish.
            UI_Refresh();
		}

		#endregion

		#region - Private Function -

		/// <summary>
		/// Polls the component for install status on a new thread and turns each reply into screen
		/// updates. The thread does not set IsBackground, so it is a foreground thread and keeps
		/// the process alive until the loop ends.
		/// </summary>
		internal void UI_Refresh()
		{
			Thread UI_Refresh_Thread = new Thread(() =>
			{
                byte[] Rec_Data = null;

                // Counts replies that could not be used: null results from deserialization and
                // exceptions in the inner handler. It is never reset, so the failures add up over
                // the whole run.
                int count = 0;
                // The loop ends when the completion branch clears IsUpdating and breaks, or when
                // the failure count forces an exit.
                while (DataCenter.IsUpdating)
                {
                    try
                    {
                        // Each pass sends the status request and uses the reply as JSON. A null
                        // reply makes GetString throw, which goes to the outer catch and is logged
                        // but not counted.
                        Rec_Data = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_LU_UpdateStatus);
                        if (!string.IsNullOrWhiteSpace(System.Text.Encoding.UTF8.GetString(Rec_Data)))
                        {
                            // Parsing the same bytes again gives the text that is deserialized
                            // into the event.
                            EventStatus NewEventStatus = EX_JSON.JSONDeSerializer<EventStatus>(System.Text.Encoding.UTF8.GetString(Rec_Data));

                            if (NewEventStatus != null)
                            {
                                // Both IDs are written to the console on every parsed event,
                                // whatever their values.
                                Console.WriteLine("NewEventStatus.ID_1=" + System.Convert.ToString(NewEventStatus.ID_1));
                                Console.WriteLine("NewEventStatus.ID_2=" + System.Convert.ToString(NewEventStatus.ID_2));

                                try
                                {
                                    // Only events with ID_1 901 are acted on; any other ID_1 is
                                    // read, logged and ignored.
                                    if (NewEventStatus.ID_1 == 901)
                                    {
                                        if (NewEventStatus.ID_2 == 1003)   // download start.
                                        {
                                            // BeginInvoke only queues the update, so the polling
                                            // thread does not wait. The null-conditional calls do
                                            // nothing once _UC_UpdateContent has been cleared.
                                            DataCenter._UC_UpdateContent?.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                DataCenter._UC_UpdateContent?.Update("4", "4", Application.Current.TryFindResource("T_Support_Wait_1003") as string);
                                            }));
                                        }
                                        else if (NewEventStatus.ID_2 == 1004)   // download next.
                                        {
                                            // An empty string here and at index 3 leaves the
                                            // matching percentage as "", which is passed on to
                                            // Update unchanged.
                                            string sDownload_Percent = "";
                                            string sInstall_Percent = "";
                                            // Content[0] is read by position: [0] is the text
                                            // shown before the colon, [1] the sub-status code, [2]
                                            // the download percentage, [3] the install percentage.
                                            if (!string.IsNullOrEmpty(NewEventStatus.Content[0][2]))
                                            {
                                                double Percent = System.Convert.ToDouble(NewEventStatus.Content[0][2]);
                                                // Clamps the shown value to the range 4–99. For
                                                // example, "2.5" becomes "4", "100" becomes "99",
                                                // and "37.5" is passed through as typed.
                                                if (Percent <= 4)
                                                {
                                                    sDownload_Percent = "4";
                                                }
                                                else if (Percent >= 100)
                                                {
                                                    sDownload_Percent = "99";
                                                }
                                                else
                                                {
                                                    sDownload_Percent = NewEventStatus.Content[0][2];
                                                }
                                            }
                                            if (!string.IsNullOrEmpty(NewEventStatus.Content[0][3]))
                                            {
                                                // Same clamping as the download value: at most 4
                                                // shows "4", at least 100 shows "99", and anything
                                                // between keeps its original text.
                                                double Percent = System.Convert.ToDouble(NewEventStatus.Content[0][3]);
                                                if (Percent <= 4)
                                                {
                                                    sInstall_Percent = "4";
                                                }
                                                else if (Percent >= 100)
                                                {
                                                    sInstall_Percent = "99";
                                                }
                                                else
                                                {
                                                    sInstall_Percent = NewEventStatus.Content[0][3];
                                                }
                                            }

                                            // The event object and both percentage strings are
                                            // declared inside the loop body, so each queued lambda
                                            // keeps its own values even after later passes move
                                            // on.
                                            DataCenter._UC_UpdateContent?.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // Each known sub-status picks the resource string
                                                // with the same suffix. An unknown code queues a
                                                // lambda that changes nothing on screen.
                                                if (NewEventStatus.Content[0][1] == "0000")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}" , NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0000") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "0001")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0001") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "0002")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0002") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "0003")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0003") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "0004")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0004") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "0005")
                                                {
                                                    // For "0005" the download bar is set to "100"
                                                    // whatever the reported value was, while the install
                                                    // value still comes from the clamped text.
                                                    DataCenter._UC_UpdateContent?.Update("100", sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_0005") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "7001")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_7001") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "7002")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_7002") as string)));

                                                }
                                                else if (NewEventStatus.Content[0][1] == "7003")
                                                {
                                                    DataCenter._UC_UpdateContent?.Update(sDownload_Percent, sInstall_Percent, string.Format("{0} : {1}", NewEventStatus.Content[0][0], (Application.Current.TryFindResource("T_Support_Wait_1004_7003") as string)));

                                                }
                                            }));
                                        }
                                        else if (NewEventStatus.ID_2 == 1005)     //Download and Install update complete
                                        {
                                            // Clearing the flag and the break below both end the
                                            // polling loop once the completion event has been
                                            // handled.
                                            DataCenter.IsUpdating = false;
                                            DataCenter.Print("Run Install : Update Completed.");


                                            // Invoke waits until the 100% state has been applied
                                            // on the UI thread before the pause below starts.
                                            DataCenter._UC_Live_Update?.Dispatcher.Invoke(new Action(() =>
                                            {
                                                DataCenter._UC_UpdateContent?.Update("100", "100", Application.Current.TryFindResource("T_Support_Wait_1005") as string);
                                            }));

                                            // The pause runs on the polling thread, so the UI
                                            // stays responsive while the finished state is visible
                                            // for two seconds.
                                            System.Threading.Thread.Sleep(2000);

                                            // Unlike the calls above, this one has no
                                            // null-conditional, so _UC_Live_Update must be set
                                            // when the install completes.
                                            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    DataCenter._UC_Live_Update.grid_pop_window.Children.Remove(DataCenter._UC_UpdateContent);
                                                    // Clearing the reference makes any lambda still
                                                    // queued with the null-conditional calls above do
                                                    // nothing.
                                                    DataCenter._UC_UpdateContent = null;

                                                    // When the advanced window is open as a pop-up, it
                                                    // gets the follow-up handling, and the return below
                                                    // skips the main-window handling.
                                                    if (DataCenter._UC_Live_Update.grid_pop_window.Children.Contains(DataCenter._UC_Advanced_Live_Update))
                                                    {
                                                        // Resets the advanced list to an empty scan view so
                                                        // it is ready for a new scan.
                                                        DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            DataCenter._UC_Advanced_Live_Update.Stack_ScanData_Content.Children.Clear();
                                                            DataCenter._UC_Advanced_Live_Update.Grid_ScanData.Visibility = Visibility.Visible;
                                                            DataCenter._UC_Advanced_Live_Update.Grid_NoData.Visibility = Visibility.Collapsed;
                                                            DataCenter._UC_Advanced_Live_Update.Line_base.Visibility = Visibility.Visible;
                                                        }));

                                                        // The flags are checked in a fixed order:
                                                        // eSIO_FW_MessagePage first, then
                                                        // LED_FW_MessagePage, then Device_FW_MessagePage.
                                                        // Only the first one that is set takes effect.
                                                        if (DataCenter.eSIO_FW_MessagePage)
                                                        {
                                                            System.Diagnostics.ProcessStartInfo PSI = new System.Diagnostics.ProcessStartInfo()
                                                            {
                                                                FileName = "shutdown",
                                                                Arguments = "/r /f /t 0",
                                                                CreateNoWindow = true,
                                                                UseShellExecute = false,
                                                            };
                                                            // Runs the Windows shutdown command: /r restarts, /f
                                                            // closes running applications without prompting, and
                                                            // /t 0 removes the delay.
                                                            System.Diagnostics.Process.Start(PSI);
                                                        }
                                                        else if (DataCenter.LED_FW_MessagePage)
                                                        {
                                                            DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = Application.Current.TryFindResource("T_Support_Completion_Reminder") as string;
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder.Visibility = Visibility.Collapsed;
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder_3rdParty.Visibility = Visibility.Collapsed;
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_PD.Visibility = Visibility.Collapsed;
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder_RemoveUSB_4_PD.Visibility = Visibility.Collapsed;
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder_ForceRestart.Visibility = Visibility.Collapsed;
                                                                // When the JARGB panel was shown, it is swapped for
                                                                // the CMOS panel and image, and the power-supply
                                                                // panel and image move right (x 641 and 680) to sit
                                                                // beside them. Otherwise they use the left positions
                                                                // (x 360 and 400).
                                                                if (DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility == Visibility.Visible)
                                                                {
                                                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_JARGB.Visibility = Visibility.Collapsed;
                                                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_CMOS.Visibility = Visibility.Visible;
                                                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Margin = new Thickness(641, 150, 0, 0);
                                                                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Margin = new Thickness(680, 251, 0, 0);
                                                                    DataCenter._UC_Install_Reminder.Image_CMOS.Visibility = Visibility.Visible;
                                                                }
                                                                else
                                                                {
                                                                    DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Margin = new Thickness(360, 150, 0, 0);
                                                                    DataCenter._UC_Install_Reminder.Image_PowerSupply.Margin = new Thickness(400, 251, 0, 0);
                                                                }
                                                                DataCenter._UC_Install_Reminder.br_Install_Reminder_PowerSupply.Visibility = Visibility.Visible;
                                                                DataCenter._UC_Install_Reminder.Image_PowerSupply.Visibility = Visibility.Visible;
                                                                DataCenter._UC_Install_Reminder.Image_3rdParty.Visibility = Visibility.Collapsed;
                                                                DataCenter._UC_Install_Reminder.Image_JARGB.Visibility = Visibility.Collapsed;
                                                                // The two reminder buttons get new labels here; what
                                                                // each button does stays in the reminder control's
                                                                // own handlers.
                                                                DataCenter._UC_Install_Reminder.btn_Close.Content = Application.Current.TryFindResource("T_Support_Cancel") as string;
                                                                DataCenter._UC_Install_Reminder.btn_Install.Content = Application.Current.TryFindResource("T_Support_Shutdown") as string;
                                                            }));

                                                            // Locks the advanced window's buttons and shows its
                                                            // mask with the reminder added on top, so only the
                                                            // reminder can be used.
                                                            DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
                                                                DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;
                                                                // Adding a control that already has a parent throws
                                                                // in WPF, so the reminder must not still be attached
                                                                // elsewhere at this point.
                                                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Visible;

                                                            }));

                                                            // Hides the main window's own mask, because the
                                                            // advanced window's mask now covers the reminder.
                                                            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                                                            }));
                                                        }
                                                        else if (DataCenter.Device_FW_MessagePage)
                                                        {
                                                            // Same flow as the LED branch, but with the device
                                                            // firmware completion text and Later and Restart
                                                            // labels, and without moving any panels.
                                                            DataCenter._UC_Install_Reminder.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Install_Reminder.tb_Install_Reminder_title.Text = Application.Current.TryFindResource("T_Support_Completion_Reminder") as string;
                                                                DataCenter._UC_Install_Reminder.tb_Install_Reminder.Text = Application.Current.TryFindResource("T_Support_ReminderGearCompletion_Str") as string;
                                                                DataCenter._UC_Install_Reminder.btn_Close.Content = Application.Current.TryFindResource("T_Support_Later") as string;
                                                                DataCenter._UC_Install_Reminder.btn_Install.Content = Application.Current.TryFindResource("T_Support_Restart") as string;
                                                            }));

                                                            DataCenter._UC_Advanced_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Advanced_Live_Update.Button_Close.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Button_Scan.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Button_Install.IsEnabled = false;
                                                                DataCenter._UC_Advanced_Live_Update.Border_Mask_Pop.Height = 1650;
                                                                DataCenter._UC_Advanced_Live_Update.Canvas_Mask_Pop.Visibility = Visibility.Visible;
                                                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Children.Add(DataCenter._UC_Install_Reminder);
                                                                DataCenter._UC_Advanced_Live_Update.grid_pop_window.Visibility = Visibility.Visible;

                                                            }));

                                                            DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                DataCenter._UC_Live_Update.Canvas_Mask.Visibility = Visibility.Collapsed;
                                                            }));

                                                        }
                                                        else
                                                        {
                                                            // With no message flag set, the advanced view is
                                                            // refreshed through ParseData(2) instead of showing
                                                            // a reminder.
                                                            DataCenter._Common.ParseData(2);
                                                        }

                                                        return;
                                                    }

                                                    // IsChecked is a nullable bool, so null counts as
                                                    // unchecked and goes to the scan-list branch.
                                                    if (DataCenter._UC_Live_Update.rb_RecommendApp.IsChecked == true)
                                                    {
                                                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                                                            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;
                                                            // Tells the main UI to hide its pop-up mask after
                                                            // the install window has been removed.
                                                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                                                            // Refresh Recommend App cards
                                                            DataCenter._UC_Live_Update.RefreshRecommendAppCards();
                                                            DataCenter.Print("Recommend App installation completed from main window, cards refreshed.");
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        // This block is queued behind the current lambda.
                                                        // When both windows share one dispatcher, it runs
                                                        // after ParseData(1) below has already been called.
                                                        DataCenter._UC_Live_Update.Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            DataCenter._UC_Live_Update.grid_pop_window.Children.Clear();
                                                            DataCenter._UC_Live_Update.grid_pop_window.Visibility = Visibility.Collapsed;

                                                            DataCenter._UC_Live_Update.Stack_ScanData_Content.Children.Clear();
                                                            DataCenter._UC_Live_Update.Grid_ScanData.Visibility = Visibility.Visible;
                                                            DataCenter._UC_Live_Update.Grid_NoData.Visibility = Visibility.Collapsed;
                                                            DataCenter._UC_Live_Update.Line_base.Visibility = Visibility.Visible;
                                                        }));
                                                        // Called directly instead of through BeginInvoke, so
                                                        // it runs before the queued clearing just above it.
                                                        DataCenter._Common.ParseData(1);
                                                    }

                                                }));

                                            // Leaves the polling loop at once, without waiting for
                                            // the next check of IsUpdating.
                                            break;

                                        }
                                    }
                                }
                                catch (Exception E)
                                {
                                    // A malformed event counts toward the failure limit, but
                                    // polling goes on.
                                    count++;
                                }
                            }
                            else
                                count++;
                        }


                        // After more than 1500 failed replies the process exits with code 0 after
                        // a two-second pause. At the 200 ms pause per pass, that takes at least
                        // about five minutes of failed replies.
                        if (count > 1500)
                        {
                            Thread.Sleep(2000);
                            System.Environment.Exit(0);
                            break;
                        }
                    }
					catch (System.Exception E)
					{
						// Send and transport errors are only logged here and do not raise count,
						// so they alone never trigger the exit above.
						DataCenter.Print("Run Install : Exception - " + E.Message);
					}
					// The pause keeps the request rate at about five per second, plus the time
					// each send and its handling take.
					System.Threading.Thread.Sleep(200);
				}

			});
			// The thread starts right away; UI_Refresh returns without waiting for it.
			UI_Refresh_Thread.Start();
		}

		#endregion
    }
}

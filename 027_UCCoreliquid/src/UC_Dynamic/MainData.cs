/*
 * Holds process-wide UI state and builds the byte messages the UI sends to a separate component.
 * Every sender copies a fixed byte prefix and then the UTF-8 bytes of a text payload into one new
 * array, and passes it to CS_CommonAPI.C_Client.SendData, mostly addressed to
 * DataCenter.ComponentID. Window references set elsewhere decide which window shows the loading
 * overlay. The upload-style methods turn the overlay on from the calling thread, send on a pool
 * task, then turn it off and clear bUploading through the application Dispatcher. Print appends
 * timestamped lines to a size-capped local log file.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace UC_Dynamic
{
	/// <summary>
	/// Static, so every window and the entry object share one copy of these references and flags.
	/// No field is locked, so code on pool tasks and on the UI thread sees whatever value was
	/// written last.
	/// </summary>
	public static class MainData
	{
		/// <summary>
		/// UploadProfile uses this reference without a null check, so it must be assigned before
		/// that method is called.
		/// </summary>
		public static MainWindow main_window = null;
		/// <summary>
		/// The S-prefixed senders that drive the overlay check this reference first and use
		/// main_window_x only when this one is null.
		/// </summary>
		public static MainWindow_S main_window_s = null;
		public static MainWindow_X main_window_x = null;
		public static string sPSU_Data = "";
		public static UC_Coreliquid main_entry = null;
		public static long pngLength = 0;

		#region CMD

		/// <summary>
		/// Six-byte prefixes, longer than the two-byte device prefixes below; WriteErrorLog uses
		/// the second one.
		/// </summary>
		public static byte[] CMD_UI_Get_IsSupport = new byte[] { 0x43, 0x4F, 0x52, 0x45, 0x01, 0x01 };
		public static byte[] CMD_UI_Set_WriteLog = new byte[] { 0x43, 0x4F, 0x52, 0x45, 0x02, 0x01 };
		/// <summary>
		/// Sends the log line to the receiving component instead of writing it locally. "UC " is
		/// put in front, the text is UTF-8 encoded and placed after the six-byte prefix. For Value
		/// "x" the payload is "UC x", four bytes, so the message is ten bytes.
		/// </summary>
		public static void WriteErrorLog(string Value)
		{
			Value = "UC " + Value;
			byte[] TEST = System.Text.Encoding.UTF8.GetBytes(Value);
			byte[] CMD_TEST = new byte[CMD_UI_Set_WriteLog.Length + TEST.Length];
			Buffer.BlockCopy(CMD_UI_Set_WriteLog, 0, CMD_TEST, 0, CMD_UI_Set_WriteLog.Length);
			Buffer.BlockCopy(TEST, 0, CMD_TEST, CMD_UI_Set_WriteLog.Length, TEST.Length);
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_TEST));
		}

		/// <summary>
		/// Coreliquid
		/// </summary>
		public static byte[] CMD_IsConnected = new byte[2];
		/// <summary>
		/// Two-byte prefixes; the sender methods below put a text payload after them, while SendCMD
		/// sends whatever array it is given without adding anything.
		/// </summary>
		public static byte[] CMD_GetModelIndex = new byte[] { 0x00, 0x01 };
		public static byte[] CMD_IsSConnected = new byte[] { 0x00, 0x02 };
		public static byte[] CMD_IsXConnected = new byte[] { 0x00, 0x03 };        //isCoreliquid_X

		public static byte[] CMD_GetMonitor = new byte[] { 0x01, 0x00 };
		public static byte[] CMD_SetSmartFanValue = new byte[] { 0x01, 0x01 };
		public static byte[] CMD_SetAllSync = new byte[] { 0x01, 0x02 };
		public static byte[] CMD_SetBalance = new byte[] { 0x01, 0x03 };
		public static byte[] CMD_SetSilent = new byte[] { 0x01, 0x04 };
		public static byte[] CMD_SetGameMode = new byte[] { 0x01, 0x05 };
		public static byte[] CMD_SetSmartMode = new byte[] { 0x01, 0x06 };
		public static byte[] CMD_SetCustomize = new byte[] { 0x01, 0x07 };
		internal static byte[] CMD_GetModelSeries = new byte[] { 0x01, 0x08 };

		public static byte[] CMD_SetShowHWMonitor = new byte[] { 0x02, 0x00 };    //設定 顯示/關閉 HW監控
		public static byte[] CMD_SetOLEDClock = new byte[] { 0x02, 0x01 };
		internal static byte[] CMD_SetOLEDBrightnessDirection = new byte[] { 0x02, 0x04 };
		internal static byte[] CMD_SetShowDefImg = new byte[] { 0x02, 0x05 };       //設定 顯示 內建 Gif
		internal static byte[] CMD_SetShowDefBan = new byte[] { 0x02, 0x06 };       //設定 顯示 內建 Banner		
		internal static byte[] CMD_UploadImg = new byte[] { 0x02, 0x07 };           //上傳Gif圖片
		internal static byte[] CMD_SetBannerText = new byte[] { 0x02, 0x08 };       //設定 文字 Banner
		internal static byte[] CMD_SetClockStyle = new byte[] { 0x02, 0x09 };       //設定 Clock

		internal static byte[] CMD_SetShowProfile = new byte[] { 0x02, 0x0A };      //使用者勾選要顯示的PC設定檔

		//----------------
		// PSU
		//----------------
		internal static byte[] CMD_SetShowSHWMonitor = new byte[] { 0x03, 0x00 };   //設定 顯示/關閉 HW監控	
		internal static byte[] CMD_SetOLEDSBrightness = new byte[] { 0x03, 0x03 };
		internal static byte[] CMD_SetOLEDSDirection = new byte[] { 0x03, 0x04 };
		internal static byte[] CMD_SetShowSDefImg = new byte[] { 0x03, 0x05 };
		internal static byte[] CMD_SUploadImg = new byte[] { 0x03, 0x07 };
		internal static byte[] CMD_SUploadBanner = new byte[] { 0x03, 0x08 };       //上傳文字 Banner
		internal static byte[] CMD_SetSClockStyle = new byte[] { 0x03, 0x09 };
		internal static byte[] CMD_SetSWeather = new byte[] { 0x03, 0x0B };         //啟動天氣模式。
		public static byte[] CMD_GetSWeather = new byte[] { 0x03, 0x0A };


		/// <summary>
		/// Eight-byte registry-request prefixes. SetRegKey uses CMD_REG_SetKeyValue2, whose bytes
		/// are the same as CMD_REG_SetKeyValue.
		/// </summary>
		internal static byte[] CMD_REG_SetKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x11 };
		internal static byte[] CMD_REG_SetKeyBinaryValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x12 };
		internal static byte[] CMD_REG_SetKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
		internal static byte[] CMD_REG_SetKeyValue2 = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x13 };
		internal static byte[] CMD_REG_SetExternKeyIntValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x21 };
		internal static byte[] CMD_REG_SetExternKeyValue = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x22 };
		internal static byte[] CMD_REG_DeleteKey = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x31 };
		internal static byte[] CMD_REG_DeleteSubKeyTree = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x09, 0x32 };

		//Core liquid S
		internal static byte[] CMD_Show_Coreliquid = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x16 };
		internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
		internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
		internal static byte[] CMD_USB_CreationEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
		internal static byte[] CMD_USB_DeletionEvent = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };

		//S3/S4 Standby , Resume
		internal static byte[] CMD_WndProc_S3S4 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };

		#endregion

		#region PROPERTY
		internal static string sFanMode = "Balance"; //default mode
		internal static int iAllsync = 0;            //default mode

		/// <summary>
		/// Set to true when an upload-style method turns the overlay on, and back to false in its
		/// Dispatcher callback, so it shows whether an upload is in flight.
		/// </summary>
		internal static bool bUploading = false;       //偵測大圖片上傳
		/// <summary>
		/// Holds -1 until a model index has been stored.
		/// </summary>
		internal static int ModelIndex = -1;


		/// <summary>
		/// Created when the class is first used, so the profile file name stays fixed for the whole
		/// process; SetRegKey writes every value here before sending it on.
		/// </summary>
		internal static Class_INI cIni = new Class_INI("ProfileData.txt");

		internal static string sS_SP = "";

		#endregion

		#region FUNCTION

		/// <summary>
		/// Records the value twice: first in the INI profile under section KeyPath and key KeyName,
		/// then as a comma-joined text message to component 9999 rather than
		/// DataCenter.ComponentID. Both writes use KeyValue.ToString(), so a null KeyValue throws
		/// before anything is written. Kind is not read here. Example: "A", "B" and the value 3
		/// give "A,B,3", five bytes after the eight-byte prefix.
		/// </summary>
		public static void SetRegKey(string KeyPath, string KeyName, object KeyValue, Microsoft.Win32.RegistryValueKind Kind)
		{
			cIni.IniWriteValue(KeyPath, KeyName, (string)KeyValue.ToString());

			string sReg = "";
			sReg = KeyPath + "," + KeyName + "," + KeyValue.ToString();
			byte[] Reg_Value = System.Text.Encoding.UTF8.GetBytes(sReg);
			byte[] CMD_Reg_Value = new byte[CMD_REG_SetKeyValue2.Length + Reg_Value.Length];
			Buffer.BlockCopy(CMD_REG_SetKeyValue2, 0, CMD_Reg_Value, 0, CMD_REG_SetKeyValue2.Length);
			Buffer.BlockCopy(Reg_Value, 0, CMD_Reg_Value, CMD_REG_SetKeyValue2.Length, Reg_Value.Length);
			CS_CommonAPI.C_Client.SendData(9999, (CMD_Reg_Value));

		}

		/// <summary>
		/// The list string is sent unchanged, so the caller must already have it in the format the
		/// receiver expects.
		/// </summary>
		public static void SetShowHWMonitor(string list)
		{
			string data = "";
			data = list;                               //Hide,Show,0

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetShowHWMonitor.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetShowHWMonitor, 0, CMD_content, 0, CMD_SetShowHWMonitor.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowHWMonitor.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}


		/// <summary>
		/// Frames the message like SetShowHWMonitor, with the style added after a semicolon, and
		/// runs it as an upload: overlay on, send on a pool task, overlay off through the
		/// Dispatcher. If neither the S window nor the X window is set, the method does nothing and
		/// bUploading keeps its value.
		/// </summary>
		public static void SetShowSHWMonitor(string list, string style)
		{
			if (main_window_s != null)
			{
				// These lines touch WPF elements directly, so the caller must be on the UI thread.
				main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_s.story.Begin();

				MainData.bUploading = true;
				// SendData runs off the UI thread, so the loading animation keeps playing while
				// the message goes out.
				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = list + ";" + style;                               //Hide,Show,0

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SetShowSHWMonitor.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, CMD_content, 0, CMD_SetShowSHWMonitor.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowSHWMonitor.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					// Returns to the UI thread to stop the animation and hide the overlay.
					// BeginInvoke queues this work and does not wait for it to finish.
					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_s.story.Stop();
						main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
			else if (main_window_x != null)
			{
				// Same steps as the S branch, applied to the X window.
				main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_x.story.Begin();

				MainData.bUploading = true;
				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = list + ";" + style;                               //Hide,Show,0

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SetShowSHWMonitor.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SetShowSHWMonitor, 0, CMD_content, 0, CMD_SetShowSHWMonitor.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowSHWMonitor.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_x.story.Stop();
						main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
		}


		/// <summary>
		/// Joins the two values with a semicolon: bright "80" and dir "1" give "80;1", which is
		/// four bytes, so the message is six bytes long.
		/// </summary>
		public static void SetBrightnessDirection(string bright, string dir)
		{
			string data = "";
			data = bright + ";" + dir;

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetOLEDBrightnessDirection.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetOLEDBrightnessDirection, 0, CMD_content, 0, CMD_SetOLEDBrightnessDirection.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetOLEDBrightnessDirection.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// For the S display, brightness and direction are sent as two separate commands, and each
		/// carries one raw string.
		/// </summary>
		public static void SetSBrightness(string bright)
		{
			string data = "";

			data = bright;

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetOLEDSBrightness.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetOLEDSBrightness, 0, CMD_content, 0, CMD_SetOLEDSBrightness.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetOLEDSBrightness.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		public static void SetSDirection(string direction)
		{
			string data = "";

			data = direction;

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetOLEDSDirection.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetOLEDSDirection, 0, CMD_content, 0, CMD_SetOLEDSDirection.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetOLEDSDirection.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// The index is sent as decimal text, not as a binary number: 12 becomes the two character
		/// bytes "1" and "2", and a negative value keeps its minus sign.
		/// </summary>
		public static void SetSImageDefault(int index)
		{
			string data = "";

			data = index.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetShowSDefImg.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetShowSDefImg, 0, CMD_content, 0, CMD_SetShowSDefImg.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowSDefImg.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Uses the same decimal-text framing as SetSImageDefault, under the built-in GIF prefix.
		/// </summary>
		public static void SetGifDefault(int index)
		{
			string data = "";

			data = index.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetShowDefImg.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetShowDefImg, 0, CMD_content, 0, CMD_SetShowDefImg.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowDefImg.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Uses the same decimal-text framing, under the built-in banner prefix.
		/// </summary>
		public static void SetBannerDefault(int index)
		{
			string data = "";

			data = index.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetShowDefBan.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetShowDefBan, 0, CMD_content, 0, CMD_SetShowDefBan.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowDefBan.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Unlike the S upload, the overlay is cleared only after a second task reads an external
		/// registry value every 500 ms and finds it empty. The spinner therefore stays up while the
		/// receiver is still working, not just while the message is sent. If that value never
		/// becomes empty, the overlay stays up and bUploading stays true.
		/// </summary>
		public static void UploadProfile(string type, string filename)
		{
			MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
			MainData.main_window.story.Begin();

			MainData.bUploading = true;
			Task.Factory.StartNew(() =>
						  {
							  string data = "";
							  // The payload is the type, one semicolon, then the filename.
							  data = type + ";" + filename;

							  byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

							  byte[] CMD_content = new byte[CMD_UploadImg.Length + data_byte.Length];
							  Buffer.BlockCopy(CMD_UploadImg, 0, CMD_content, 0, CMD_UploadImg.Length);
							  Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_UploadImg.Length, data_byte.Length);

							  // Data SendData
							  CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

							  // A nested task, so the polling loop's sleeps hold their own pool
							  // thread after SendData has returned.
							  Task.Factory.StartNew(() =>
							  {
								  // Each pass reads the registry again; Sleep blocks only this
								  // pool thread.
								  while (CS_CommonAPI.C_Registry.GetExternKeyValue(@"SOFTWARE\Wow6432Node\Microsoft\PELRAVEL\LED_Sync", "LED_DPISync") != "")
									  System.Threading.Thread.Sleep(500);

								  System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								  {
									  MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
									  MainData.main_window.story.Stop();
									  MainData.bUploading = false;
								  }));
							  });
						  });
		}

		/// <summary>
		/// S/X version of the upload: the overlay is hidden as soon as SendData returns, with no
		/// registry polling.
		/// </summary>
		public static void SUploadProfile(string type, string filename)
		{
			if (main_window_s != null)
			{
				main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_s.story.Begin();

				MainData.bUploading = true;
				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = type + ";" + filename;

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SUploadImg.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SUploadImg, 0, CMD_content, 0, CMD_SUploadImg.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SUploadImg.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_s.story.Stop();
						main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
			else if (main_window_x != null)
			{
				main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_x.story.Begin();

				MainData.bUploading = true;
				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = type + ";" + filename;

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SUploadImg.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SUploadImg, 0, CMD_content, 0, CMD_SUploadImg.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SUploadImg.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_x.story.Stop();
						main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
		}

		/// <summary>
		/// A space is always added at the end, so "Hi" is sent as "Hi " (three bytes, five with the
		/// prefix), and an empty text still gives a one-byte payload.
		/// </summary>
		public static void SetBannerText(string text)
		{
			string data = text + " ";

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetBannerText.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetBannerText, 0, CMD_content, 0, CMD_SetBannerText.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetBannerText.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Packs four fields in the order style;lines;speed;filename, so "1", "2", "3", "a" become
		/// "1;2;3;a", seven bytes after the prefix. The overlay is handled the same way as in
		/// SUploadProfile.
		/// </summary>
		public static void SUploadBanner(string style, string lines, string speed, string filename)
		{
			if (main_window_s != null)
			{
				main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_s.story.Begin();

				MainData.bUploading = true;

				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = style + ";" + lines + ";" + speed + ";" + filename;

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SUploadBanner.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SUploadBanner, 0, CMD_content, 0, CMD_SUploadBanner.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SUploadBanner.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_s.story.Stop();
						main_window_s.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
			else if (main_window_x != null)
			{
				main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
				main_window_x.story.Begin();

				MainData.bUploading = true;

				Task.Factory.StartNew(() =>
				{
					string data = "";
					data = style + ";" + lines + ";" + speed + ";" + filename;

					byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

					byte[] CMD_content = new byte[CMD_SUploadBanner.Length + data_byte.Length];
					Buffer.BlockCopy(CMD_SUploadBanner, 0, CMD_content, 0, CMD_SUploadBanner.Length);
					Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SUploadBanner.Length, data_byte.Length);

					// Data SendData
					CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));

					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						main_window_x.story.Stop();
						main_window_x.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
						MainData.bUploading = false;
					}));
				});
			}
		}

		/// <summary>
		/// Sends the index as decimal text under the main clock prefix; SetSClockStyle below does
		/// the same under the S prefix.
		/// </summary>
		public static void SetClockStyle(int index)
		{
			string data = "";
			data = index.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetClockStyle.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetClockStyle, 0, CMD_content, 0, CMD_SetClockStyle.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetClockStyle.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		public static void SetSClockStyle(int index)
		{
			string data = "";
			data = index.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetSClockStyle.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetSClockStyle, 0, CMD_content, 0, CMD_SetSClockStyle.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetSClockStyle.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", so the payload is four or five bytes long.
		/// </summary>
		public static void SetSWeather(bool bCheck)
		{
			string data = "";
			data = bCheck.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetSWeather.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetSWeather, 0, CMD_content, 0, CMD_SetSWeather.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetSWeather.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Sends the given bytes as the whole message with no prefix added, after copying them into
		/// a new array.
		/// </summary>
		public static void SendCMD(byte[] _CMD)
		{
			string data = "";
			data = _CMD.ToString();

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[_CMD.Length];
			Buffer.BlockCopy(_CMD, 0, CMD_content, 0, _CMD.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		/// <summary>
		/// Sends the type string unchanged after the profile prefix.
		/// </summary>
		public static void SetShowProfile(string type)
		{
			string data = "";
			data = type;

			byte[] data_byte = System.Text.Encoding.UTF8.GetBytes(data);

			byte[] CMD_content = new byte[CMD_SetShowProfile.Length + data_byte.Length];
			Buffer.BlockCopy(CMD_SetShowProfile, 0, CMD_content, 0, CMD_SetShowProfile.Length);
			Buffer.BlockCopy(data_byte, 0, CMD_content, CMD_SetShowProfile.Length, data_byte.Length);

			// Data SendData
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, (CMD_content));
		}

		#endregion

		#region Func
		/// <summary>
		/// Built once when the class is initialized: the common application data folder, a fixed
		/// subfolder, and the current date in the file name. A process that runs past midnight
		/// keeps writing to the file for the day it started.
		/// </summary>
		private static string Log_FilePath = string.Format(@"{0}{1}\{2}_{3}.txt", System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Coreliquid", "Coreliquid", DateTime.Now.ToString("yyyy_MM_dd"));
		/// <summary>
		/// Appends one timestamped line; null or empty input writes nothing.
		/// </summary>
		public static void Print(string In_LogContent)
		{
			if (!string.IsNullOrEmpty(In_LogContent))
			{
				// Any I/O failure, such as a locked file or a missing permission, is caught and
				// ignored, so logging never throws back to the caller.
				try
				{
					// Creates the log folder when it is missing, because StreamWriter cannot
					// create a file in a folder that does not exist.
					if (!System.IO.Directory.Exists(string.Format(@"{0}{1}", System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Coreliquid")))
						System.IO.Directory.CreateDirectory(string.Format(@"{0}{1}", System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Coreliquid"));

					System.IO.FileInfo fi = new System.IO.FileInfo(Log_FilePath);
					// 5242880 is 5 × 1024 × 1024. Once the file is larger than 5 MiB it is
					// deleted, and the append below starts a new file instead of rotating the old
					// one.
					if (fi.Exists && fi.Length > 5242880)
						fi.Delete();

					// Opens in append mode, so earlier lines are kept; the file is opened and
					// closed on every call, so no handle stays open between writes.
					using (var fileWriter = new System.IO.StreamWriter(Log_FilePath, true, System.Text.Encoding.UTF8))
					{
						// Each line is the local time down to milliseconds, six spaces, then the
						// content.
						fileWriter.WriteLine(string.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
						fileWriter.Flush();
					}
				}
				catch
				{
				}
			}
		}
		#endregion
	}
}

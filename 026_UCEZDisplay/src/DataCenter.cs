using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using CS_CommonAPI;
using System.Runtime.InteropServices;

namespace UC_EZ_Display
{
    /// <summary>
    /// Process-wide static state shared by all controls of the component. Nothing here is
    /// synchronized.
    /// </summary>
    internal static class DataCenter
	{
        internal static int ComponentID = 0;
        public static readonly string str_EZ_DisPlay_RegPath = @"Component\EZ Display\";
        /// <summary>
        /// Built on the root of the drive holding Windows, so the folder moves with the system
        /// drive.
        /// </summary>
        public static readonly string str_XpanderPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) + "PELRAVEL\\PELRAVEL Center\\EZ Display\\ViewXpander\\";
       
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;


		// 最大機種模板
		internal static MainWindow _mainWindow = null;

		/// <summary>
		/// 目前選中的裝置名稱
		/// type = 0 External
		/// type = 1 Internal
		/// </summary>
		public static string str_SelectDeviceName = string.Empty;


		internal static string ComponentName = "EZ Display";
        internal static string[] FeatureName = new string[] { "EZ Display" };
        internal static string[] DisplayName = new string[] { "EZ Display" };
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;


		#region UC 定義
		/// <summary>
		/// These stay null until the matching control registers itself. Callers such as the
		/// wallpaper buttons check for null first.
		/// </summary>
		internal static UC_ViewXpander _UC_ViewXpander = null;
		internal static UC_ThemeSetup_V _UC_ThemeSetup_V = null;
		internal static UC_P13 _UC_P13 = null;
		internal static UC_Lightning _UC_Lightning = null;

        /// <summary>
        /// 裝置模板集合
        /// type = 0 External
        /// type = 1 Internal
        /// </summary>
        public static List<DeviceViewModel> list_Model = null;
		#endregion

		#region 溫度ID定義
		/// <summary>
		/// Numbering starts at 1, so 0 matches no sensor and the order fixes each later value.
		/// Inserting an entry shifts every ID after it.
		/// </summary>
		internal enum Temperature_ID
	    {
		    m_CPU1_T = 1,	// CPU 溫度 (主要)
		    m_CPU2_T,		// CPU 溫度 (次要)
		    m_SYS_T,        // 系統溫度
		    m_MOS_T,        // MOS圈溫度
	        m_PCH_T,        // PCH圈溫度	
		    m_PCIE_1_T,     // 顯示卡1溫度
		    m_PCIE_2_T,     // 顯示卡2溫度
		    m_PCIE_3_T,     // 顯示卡3溫度
		    m_PCIE_4_T,	    // 顯示卡4溫度
	        m_PCIE_5_T,     // 顯示卡5溫度
	        m_M2_1_T,	    // M.2槽1溫度
	        m_M2_2_T,	    // M.2槽2溫度
	        m_M2_3_T,	    // M.2槽3溫度
	        m_M2_4_T,	    // M.2槽4溫度
	        m_T_SEN1_T,	    // 溫度探針1
	        m_T_SEN2_T,	    // 溫度探針2
	        m_T_SEN3_T,	    // 溫度探針3
	        m_CHIPSET_T,	// 晶片組溫度
	        m_CHIPSET_A_T,	// 晶片組channelA溫度
	        m_CHIPSET_B_T,	// 晶片組channelB溫度
	        m_DRAM_A1_T,	// DRAM Slot A1 溫度
	        m_DRAM_A2_T,	// DRAM Slot A2 溫度
	        m_DRAM_B1_T,	// DRAM Slot B1 溫度
	        m_DRAM_B2_T,	// DRAM Slot B2 溫度
	        m_DRAM_C1_T,	// DRAM Slot C1 溫度
	        m_DRAM_C2_T,	// DRAM Slot C2 溫度
	        m_DRAM_D1_T,	// DRAM Slot D1 溫度
	        m_DRAM_D2_T		// DRAM Slot D2 溫度
        }
		#endregion

		#region 控制項Config。
		/// <summary>
		/// Starts at -1 until a unit is set.
		/// </summary>
		internal static int PELRAVELTempUnit = -1; //cc溫度單位。
		internal static CS_CommonAPI.Struct_CC_Engine SM_CC_Engine = null;
		
		//放映亮度比例。
		internal static int iBrightness = 100;
        internal static int p13_index = -1;
        internal static bool isFindP13 = false;
		internal static bool isFindFlashDash = false;
		internal static bool isSupportMB = false;
		public static bool bOpenFileSta;
		#endregion

		#region 目前為A0 確定機型不能調中文
		internal static bool bLockSelectAllButton = false;
        #endregion

        #region 7GZZ器材是否打勾。 
        public static bool b_7GZZ_isSelected_HWMonitor = false;
        public static bool b_7GZZ_isSelected_FAN_Monitor = false;
        public static bool b_7GZZ_isSelected_PSU_HWMonitor = false;
        #endregion

        #region CMD List Here


        /// <summary>
        /// 動作指令[CMD][Length][Feature][00][00][CheckSum]
        /// </summary>
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };

        /// <summary>
        /// 更新UIStyle與CC。
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x07 };

        /// <summary>
        /// MaskLayer 更新 [07][01][01][01][01][00][00][01][checksum]
        /// </summary>
        internal static byte[] CMD_Show_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };

        /// <summary>
        /// MaskLayer 隱藏 [07][01][01][01][01][00][00][02][checksum]
        /// </summary>
        internal static byte[] CMD_Hide_PopWindow_Mask = new byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        /// <summary>
        /// EZ Display 顯示。
        /// </summary>
        internal static byte[] CMD_Show_EZDisplay = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x30 };


        /// <summary>
        /// 解除鎖定模組工具。
        /// </summary>
        internal static byte[] CMD_ReleaseAllModule = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x07 };



        /// <summary>
        /// 要動作區分 - 取得所有裝置訊息
        /// </summary>
        internal static byte[] CMD_GetAllDeviceInfo = new byte[] { 0x01 };

        /// <summary>
        /// 要動作區分 - 設定 Brightness
        /// </summary>
        internal static byte[] CMD_SetBrightness = new byte[] { 0x02 };

        /// <summary>
        /// 要動作區分 - 設定 Direction
        /// </summary>
        internal static byte[] CMD_SetDirection = new byte[] { 0x03 };

        /// <summary>
        /// 要動作區分 - Save Profile
        /// </summary>
        internal static byte[] CMD_SaveProfile = new byte[] { 0x04 };

        /// <summary>
        /// 要動作區分 - Save Reg
        /// </summary>
        internal static byte[] CMD_SetReg_Str = new byte[] { 0x04 };

        /// <summary>
        /// 要動作區分 - Save Reg
        /// </summary>
        internal static byte[] CMD_SetReg_Int = new byte[] { 0x05 };

        /// <summary>
        /// 要動作區分 - Del Reg
        /// </summary>
        internal static byte[] CMD_DelReg = new byte[] { 0x06 };

        /// <summary>
        /// 要動作區分 - Download_ViewXPander
        /// </summary>
        internal static byte[] CMD_Download_ViewXPander = new byte[] { 0x07 };

        /// <summary>
        /// 要動作區分 - Set P13-15 Brightness
        /// </summary>
        internal static byte[] CMD_SetBrightness_P13 = new byte[] { 0x08 };

        /// <summary>
        /// 要動作區分 - Set P13-15 Direction
        /// </summary>
        internal static byte[] CMD_SetDirection_P13 = new byte[] { 0x09 };

        /// <summary>
        /// 要動作區分 - MB推的指令，更新左側面板資訊
        /// </summary>
        internal static byte[] CMD_P_SetWMonitor = new byte[] { 0x0C, 0x00 };

        /// <summary>
        /// 要動作區分 - MB推的指令，更新左側面板資訊
        /// </summary>
        internal static byte[] CMD_P_SetClock = new byte[] { 0x0C, 0x01 };

        /// <summary>
        /// 要動作區分 - MB推的指令，更新左側面板資訊
        /// </summary>
        internal static byte[] CMD_P_SetToReg_String = new byte[] { 0x0C, 0x02 };

        /// <summary>
        /// 要動作區分 - MB推的指令，更新左側面板資訊
        /// </summary>
        internal static byte[] CMD_P_SetToReg_Int = new byte[] { 0x0C, 0x03 };

        /// <summary>
        /// 要動作區分 - MB 支援 Fan 推的指令
        /// </summary>
        internal static byte[] CMD_P_SupportFan = new byte[] { 0x0C, 0x04 };

        /// <summary>
        /// 要動作區分 - UI 客製化類機種 EZExpander_2 Start
        /// </summary>
        internal static byte[] CMD_Start_E15_Proc = new byte[] { 0x10 };

        /// <summary>
        /// 要動作區分 - UI 客製化類機種 ViewXpander_2 Start
        /// </summary>
        internal static byte[] CMD_Start_P22_Proc = new byte[] { 0x11 };

		/// <summary>
		/// 要動作區分 - UI 客製化類機種 ArbitXpander_2 Start
		/// </summary>
		internal static byte[] CMD_Start_AP15_Proc = new byte[] { 0x12 };

		/// <summary>
		/// 要動作區分 - 客製化類機型更新資訊並握手
		/// </summary>
		internal static byte[] CMD_ViewXPander_SetToReg_Int = new byte[] { 0x0D, 0x01 };

        /// <summary>
        /// 要動作區分 - S3S4 switch片不亮、DC不亮 
        /// </summary>
        internal static byte[] CMD_WndProc_S3S4 = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x0b };

        /// <summary>
        /// 要動作區分 - DeviceChange
        /// </summary>
        internal static byte[] CMD_DCv2_Hide = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x08 };
        /// <summary>
        /// Matches CMD_DCv2_Hide except for the last byte.
        /// </summary>
        internal static byte[] CMD_DCv2_Show = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x09 };


        /// <summary>
        /// 要動作區分 - P22 UI詢問切換牆紙面板
        /// </summary>
        internal static byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };

        /// <summary>
        /// 要動作區分 - P13 UI詢問是否顯示EZ Display
        /// </summary>
        internal static byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        /// <summary>
        /// 需求 CC Engine Data
        /// </summary>
        internal static byte[] CMD_CC_Engine_Data_Cur = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };


        #endregion



        #region VisionLite 依存性
        public static string str_VisionLite_Clock = string.Empty;
        #endregion



		private static object LogLog = new object();
		/// <summary>
		/// The date is fixed when the class is first initialized. A process that runs past midnight
		/// keeps writing the earlier day's file.
		/// </summary>
		private static string Log_FilePath = string.Format("{0}{1}\\{2}_{3}.txt", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "\\PELRAVEL\\PELRAVEL Center\\Log\\EZ Display", DataCenter.ComponentName, System.DateTime.Now.ToString("yyyy_MM_dd"));
        /// <summary>
        /// Appends one timestamped line to the daily log. Null or empty text is ignored, and every
        /// exception is swallowed so logging never throws to the caller.
        /// </summary>
        internal static void Print(string In_LogContent)
        {
			if (string.IsNullOrEmpty(In_LogContent))
			{
				return;
			}

			try
			{
				// 確保資料夾存在
				if (!Directory.Exists($"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{"\\PELRAVEL\\PELRAVEL Center\\Log\\EZ Display"}"))
				{
					Directory.CreateDirectory($"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{"\\PELRAVEL\\PELRAVEL Center\\Log\\EZ Display"}");
				}

				// 檢查檔案大小，若超過 5MB 則刪除重新寫入
				var logFile = new FileInfo(DataCenter.Log_FilePath);
				// The limit is 5 * 1024 * 1024 = 5,242,880 bytes. A larger file is deleted, and
				// writing starts again from empty.
				if (logFile.Exists && logFile.Length > 5 * 1024 * 1024)
				{
					logFile.Delete();
				}

				// The file is opened in append mode and closed after each line, so no handle stays
				// open between calls.
				using (StreamWriter logWriter = new StreamWriter(DataCenter.Log_FilePath, true, Encoding.UTF8))
				{
					// Timestamp to the millisecond, e.g. "2000-01-01 08:00:00.123", followed by
					// six spaces and the text.
					logWriter.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}      {In_LogContent}");
					logWriter.Flush();
				}
			}
			catch { }
		}



    }
}

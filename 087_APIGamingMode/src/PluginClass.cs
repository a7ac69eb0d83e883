using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace API_Gaming_Mode
{
    /// <summary>
    /// Host-facing entry point; only identity, platform info, the reply handler, the version
    /// command and the gaming page's game-list commands are acted on, and every event callback
    /// is a no-op.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_SDK
    {
        #region 介面欄位
        /// <summary>
        /// 使用者登出/登入(使用WTS_SUPPORT Flag)
        /// </summary>
        public void SESSIONCHANGE(CS_CommonAPI.WTSSESSION_CHANGE WTSSESSION)
        {
        }

        /// <summary>
        /// 顯示器狀態發生變動(使用Display Flag)
        /// </summary>
        public void DisplaySettingsChanged(List<CS_CommonAPI.Struct_MonitorInfo> List_MonitorInfo)
        {

        }

        /// <summary>
        /// 外掛編號 起始編號由1003開始
        /// </summary>
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// API單位文字
        /// </summary>
        /// <returns>傳入抬頭文字</returns>
        public string ComponentName() => DataCenter.ComponentName;
        /// <summary>
        /// WebAPI 顯示名稱
        /// </summary>
        public string[] DisplayName() => DataCenter.DisplayName;

        /// <summary>
        /// 外掛項目
        /// </summary>
        /// <returns></returns>
        public int MainEntry() => 1003;
        /// <summary>
        /// 釋放資源時(關閉程式or重新啟動API)
        /// </summary>
        public void Release()
        {
          
        }
        /// <summary>
        /// 回報平台資訊
        /// </summary>
        /// <param name="PlatformInfo">平台資訊</param>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }
        /// <summary>
        /// 接收來自Client端的指令(需要請求辨識碼00~99)
        /// </summary>
        /// <param name="SourceData">接收的指令陣列</param>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null or empty input gets a null reply, which stands for an unrecognised command.
            if (SourceData != null && SourceData.Length > 0)
            {
                //指令解析階段
                int ErrorCode = CS_CommonAPI.C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
                // Zero from CompareBytes means the first 8 bytes match the version command prefix.
                if (ErrorCode == 0)
                {
                    // Payload is everything after the 8-byte prefix, e.g. a 13-byte command leaves
                    // 5 bytes of version text.
                    byte[] HEX_Version = new byte[SourceData.Length-8];
                    System.Array.Copy(SourceData, 8, HEX_Version,0, HEX_Version.Length);

                    {
                        // The parsed version is not stored; Version.TryParse fails on text that is
                        // not a version such as "1.2.3", so that input gets no reply.
                        Version VersionNumber;
                        if (!Version.TryParse(Encoding.UTF8.GetString(HEX_Version), out VersionNumber))
                            return null;
                    }
                    // Reply is the single ASCII byte "1" as an acknowledgement.
                    return Encoding.ASCII.GetBytes("1");
                }
                // The game list of the gaming page (060), of 077's shortcuts, 039 and 023: the
                // command's 2 bytes, then its UTF-8 text.
                if (SourceData.Length >= 2 && SourceData[0] == 0x00)
                {
                    string Text = Encoding.UTF8.GetString(SourceData, 2, SourceData.Length - 2);
                    switch (SourceData[1])
                    {
                        case 0x01:
                            return C_Gaming_Mode.GetAllData();
                        case 0x02:
                            return C_Gaming_Mode.SetData(Text);
                        case 0x03:
                            return C_Gaming_Mode.SetUserData(Text);
                        case 0x04:
                            return C_Gaming_Mode.GetAllData();
                    }
                }
            }
            return null;

        }
        /// <summary>
        /// 將API回報訊息，由設定檔啟動該功能
        /// 連接Service 驅動，或Client端
        /// </summary>
        /// <param name="FeedBackHandler">回報訊息</param>
        public void Transfer_ToAPI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            // Stored handler is the host's reply channel; it remains null until the host calls
            // this.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        /// <summary>
        /// USB線變動
        /// </summary>
        /// <param name="EventType">熱插拔類型，請參考USBEventType</param>
        /// <param name="DeviceID">裝置 ID</param>
        public void USB_Event_Arrived(CS_CommonAPI.USBEventType EventType, string DeviceID)
        {

        }
        /// <summary>
        /// 電源操作，請參考PowerEventType
        /// </summary>
        /// <param name="EventType">電源操作類型，詳細請查閱Microsoft文件</param>
        public void Power_Event_Arrived(CS_CommonAPI.PowerEventType EventType)
        {

        }

        /// <summary>
        /// 系統服務 / 應用程式啟動或關閉時
        /// </summary>
        /// <param name="Type">類型</param>
        /// <param name="Process_Name">名稱</param>
        /// <param name="Process_ID">PID</param>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
        #endregion
    }
}

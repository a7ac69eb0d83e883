namespace RalleRix
{
    /// <summary>
    /// 功能鍵映射項
    /// </summary>
    public class FunctionKeyItem
    {
        /// <summary>
        /// 按鍵名稱（如 T_String_STRIKE700_FunctionMapping_Fn）
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// 圖標路徑
        /// </summary>
        public object IconPath { get; set; }

        /// <summary>
        /// 對應十六進制值（如 0x0A,0x01,0x00,0x00）
        /// </summary>
        public string RawTag { get; set; }
    }

    /// <summary>
    /// 功能鍵映射數據
    /// </summary>
    public static class FunctionKeyMapping
    {
        /// <summary>
        /// 鍵名列表（主頁面顯示）
        /// </summary>
        public static readonly string[] KeyNames =
        {
            "T_String_STRIKE700_FunctionMapping_Fn",
            "T_String_PreTrack",
            "T_String_NextTrack",
            "T_String_Stop",
            "T_String_PlayPause",
            "T_String_Mute",
            "T_String_VolumeUp",
            "T_String_VolumeDown",
            "T_String_STRIKE700_FunctionMapping_Player",
            "T_String_STRIKE700_FunctionMapping_Calculator",
            "T_String_STRIKE700_FunctionMapping_Mail",
            "T_String_STRIKE700_FunctionMapping_Computer",
            "T_String_STRIKE700_FunctionMapping_Search",
            "T_String_STRIKE700_FunctionMapping_Homepage",
            "T_String_STRIKE700_FunctionMapping_BrightnessUP",
            "T_String_STRIKE700_FunctionMapping_BrightnessDown",
            "T_String_STRIKE700_FunctionMapping_Refresh",
            "T_String_STRIKE700_FunctionMapping_ZoomIn",
            "T_String_STRIKE700_FunctionMapping_ZoomOut",
            "T_String_ButtonR",
            "T_String_ButtonL",
            "T_String_ButtonM",
            "T_String_ScrollUp",
            "T_String_ScrollDown",
            "T_String_STRIKE700_FunctionMapping_NextPage",
            "T_String_STRIKE700_FunctionMapping_PreviousPage",
        };

        /// <summary>
        /// 圖標路徑（黑色圖標）
        /// </summary>
        public static readonly string[] IconNames =
        {
            "ic_Function Key_Fn",
            "ic_Function Key_Previous Track",
            "ic_Function Key_Next Track",
            "ic_Function Key_Pause",
            "ic_Function Key_Play",
            "ic_Function Key_Mute",
            "ic_Function Key_Volume Up",
            "ic_Function Key_Volume Down",
            "ic_Function Key_Open Media Player",
            "ic_Function Key_Open Calculator",
            "ic_Function Key_Open Email",
            "ic_Function Key_Open My Computer",
            "ic_Function Key_Search",
            "ic_Function Key_Browser Home",
            "ic_Function Key_Increase Brightness",
            "ic_Function Key_Decrease Brightness",
            "ic_Function Key_Refresh",
            "ic_Function Key_Zoom In",
            "ic_Function Key_Zoom Out",
            "ic_Function Key_Right Click",
            "ic_Function Key_left Click",
            "ic_Function Key_Mid Click",
            "ic_Function Key_Scroll Up",
            "ic_Function Key_Scroll Down",
            "ic_Function Key_Forward",
            "ic_Function Key_Back",
        };

        /// <summary>
        /// 圖標路徑（白色圖標）
        /// </summary>
        public static readonly string[] IconNames_white =
        {
            "ic_Fn.png",
            "ic_Previous Track.png",
            "ic_Next Track.png",
            "ic_Pause.png",
            "ic_Play.png",
            "ic_Mute.png",
            "ic_Volume Up.png",
            "ic_Volume Down.png",
            "ic_Open Media Player.png",
            "ic_Open Calculator.png",
            "ic_Open Email.png",
            "ic_Open My Computer.png",
            "ic_Search.png",
            "ic_Browser Home.png",
            "ic_Increase Brightness.png",
            "ic_Decrease Brightness.png",
            "ic_Refresh.png",
            "ic_Zoom In.png",
            "ic_Zoom Out.png",
            "ic_Right Click.png",
            "ic_left Click.png",
            "ic_Mid Click.png",
            "ic_Scroll Up.png",
            "ic_Scroll Down.png",
            "ic_Forward.png",
            "ic_fn_Back.png",
        };

        /// <summary>
        /// 對應十六進制值（如 0x0A,0x01,0x00,0x00）
        /// </summary>
        public static readonly string[] RawTags =
        {
            "0x0a,0x01,0x00,0x00",
            "0x03,0x00,0xB6,0x00",
            "0x03,0x00,0xB5,0x00",
            "0x03,0x00,0xB7,0x00",
            "0x03,0x00,0xCD,0x00",
            "0x03,0x00,0xE2,0x00",
            "0x03,0x00,0xE9,0x00",
            "0x03,0x00,0xEA,0x00",
            "0x03,0x00,0x83,0x01",
            "0x03,0x00,0x92,0x01",
            "0x03,0x00,0x8A,0x01",
            "0x03,0x00,0x94,0x01",

            "0x03,0x00,0x21,0x02",
            "0x03,0x00,0x23,0x02",
            "0x03,0x00,0x6F,0x00",
            "0x03,0x00,0x70,0x00",
            "0x03,0x00,0x27,0x02",

            "0x00,0x00,0xE3,0x2E",
            "0x00,0x00,0xE3,0x2D",
            "0x01,0x00,0xF1,0x00",
            "0x01,0x00,0xF0,0x00",
            "0x01,0x00,0xF2,0x00",
            "0x01,0x00,0xF5,0x01",
            "0x01,0x00,0xF5,0xFF",
            "0x01,0x00,0xF4,0x00",
            "0x01,0x00,0xF3,0x00"
        };

    }
}

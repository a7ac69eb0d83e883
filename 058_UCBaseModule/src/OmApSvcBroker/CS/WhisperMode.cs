/*
 * Wraps a native library's whisper mode calls: a scenario event turns the mode on or off with a
 * frame-rate value, a property queries the native status, and Release unloads the library. All
 * native work goes through the declared imports, so the library must be loadable whenever a member
 * other than the constructor runs.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;


namespace OmApSvcBroker.CS
{
    /// <summary>
    /// Whisper Mode 調用類
    /// </summary>
    internal class WhisperMode
    {
        #region 架構內屬性
        private int WhisperModeStatus = -1;

        private WM2Data wm2DataInfo;
        /// <summary>
        /// Each read first fills wm2DataInfo from the native status and copies its enable flag into
        /// WhisperModeEnable. The value returned, though, is the one last assigned through the
        /// setter (false until then), not the native flag.
        /// </summary>
        public bool IsWhisperMode
        {
            get
            {
                GetWhisperModeStatus(ref wm2DataInfo);
                if (wm2DataInfo.WM2splenable != WhisperModeEnable)
                {
                    WhisperModeEnable = wm2DataInfo.WM2splenable;
                }
                return isWhisperMode;
            }
            set
            {
                isWhisperMode = value;
            }
        }
        private bool isWhisperMode;
        private bool WhisperModeEnable;
        #endregion

        #region GInf2.dll 函數調用
        [DllImport("GInf2.dll", EntryPoint = "Unload2")]
        static extern bool Unload2();

        [DllImport("GInf2.dll", EntryPoint = "SetWhisperModeStatus")]
        static extern bool SetWhisperModeStatus(bool onoff, int mode, int fps);

        [DllImport("GInf2.dll", EntryPoint = "RegistrWhisperModeCallback")]
        static extern bool RegistrWhisperModeCallback(bool status);

        [DllImport("GInf2.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool GetWhisperModeStatus([MarshalAs(UnmanagedType.Struct)] ref WM2Data wm2Info);

        /// <summary>
        /// Sequential with Pack = 1, so field order and packing fix the layout that
        /// GetWhisperModeStatus writes into; adding, removing or reordering fields changes what
        /// each field receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WM2Data
        {
            public bool WM2splenable;
            public UInt32 WM2splLimit;
            public UInt32 WM2MiniFPS;
            public Boolean WM2jppEnable;
            public UInt32 WM2jppLimit;
            public bool splEnablePlatform;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public WhisperMode()
        {

        }

        /// <summary>
        /// 註冊函數
        /// </summary>
        private void RegisterCallback()
        {
        }

        /// <summary>
        /// 當ucNoteBook收到WhisperMode的臨時性状態更改訊息。如果打開遊戲模式，將Whisper Mode關閉，反之開啟Whisper Mode
        /// 更新方式：修改改變Whisper Mode狀態做法，進入遊戲將狀態改為30FPS，蝴蝶將狀態改為60FPS
        /// </summary>
        /// <param name="isON"></param>
        public void WatcherUserScenarioMode_EventArrived(bool isON)
        {
            if (isON)///打開butterfly
            {
                // A missing BaseBoardProduct value falls back to the empty string, which takes the
                // else branch.
                string BIOSBaseBoardProduct = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "").ToString();
                // Boards whose product name contains "14K1" keep whisper mode off here, while
                // every other board turns it on; both use 60 fps.
                if (!string.IsNullOrEmpty(BIOSBaseBoardProduct) && BIOSBaseBoardProduct.Contains("14K1"))
                {
                    SetWhisperModeStatus(false, 2, 60);
                }
                else
                {
                    SetWhisperModeStatus(true, 2, 60);
                }
            }
            else///進入遊戲
            {
                SetWhisperModeStatus(false, 2, 30);
            }
        }

        /// <summary>
        /// 釋放函數
        /// </summary>
        public void Release()
        {
            // Any exception from the native call, for example the library failing to load, is
            // swallowed, so Release does not throw.
            try
            {
                Unload2();
            }
            catch { }
        }
    }
}

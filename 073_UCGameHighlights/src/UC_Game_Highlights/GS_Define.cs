namespace UC_Game_Highlights
{
    /// <summary>
    /// Commands of the settings page to the component's service. The first two bytes name the
    /// command; a game ID follows from index 2 (enable/disable), the automatic storage limit in
    /// GB sits at index 3.
    /// </summary>
    internal static class GS_Define
    {
        internal static byte[] CMD_SetGamesEnable = { 0x01, 0x01 };
        internal static byte[] CMD_SetGamesDisable = { 0x01, 0x02 };
        internal static byte[] CMD_OpenHotkeySettingsManualCapture = { 0x02, 0x01 };
        internal static byte[] CMD_OpenHotkeySettingsShowHideHUDwindow = { 0x02, 0x02 };
        internal static byte[] CMD_SetStorageAutoManageMode = { 0x03, 0x01, 0x00, 0x02 };
        internal static byte[] CMD_SetStorageManualManageMode = { 0x03, 0x02 };
        internal static byte[] CMD_GetStorageCurrentFolderSize = { 0x03, 0x03 };
    }
}

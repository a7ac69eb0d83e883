/*
 * Win32 window-message constants: the WM_SYSCOMMAND message id and SC_KEYMENU, the system command
 * for opening the window menu by keystroke.
 */
using static UC_Mystic_Light.DataCenter;

namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        #region Variables
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_KEYMENU = 0xF100;
        #endregion
    }
}

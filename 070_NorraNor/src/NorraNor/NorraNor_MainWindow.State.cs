using System.Windows;

namespace NorraNor
{
    /// <summary>
    /// State of the main page that API_Query_Loading reads and that no other file declares.
    /// </summary>
    public partial class NorraNor_MainWindow
    {
        /// <summary>Serialises sign-ins against the router.</summary>
        private readonly object syncLock = new object();

        /// <summary>The lock-out text shown on the wait pop-up, and its format ({0}: seconds left).</summary>
        private string LockTimeMessage = "";
        private string strLockedMessage = "{0}";

        /// <summary>
        /// The push-notification token to register with the router. No channel in this build
        /// gets one, so it holds the failure value and nothing is registered.
        /// </summary>
        private string push_notification_message = LocalizeText.INSERT_NOTIFY_TOKEN_failed;

        /// <summary>The answer to the last Yes/No confirmation (restore defaults, reboot), set by the two-button dialog.</summary>
        private MessageBoxResult _child_Popup_ConfirmYesNo = MessageBoxResult.None;

        /// <summary>The wait pop-up over the page while the router reboots or the login is locked.</summary>
        private FENRAVIKRouter_Pop_waitforreboot _child_wait_for_reboot;

        /// <summary>
        /// The open tab and game-boost sub-page. The game-boost actions come only from the game
        /// boost tab, which has no sub-pages here.
        /// </summary>
        private int _currPage = (int)eu_Device_Sub_Menu.Tab_GameBoost;
        private int _currPagePELRAVELGaming = 0;

        /// <summary>Mesh node state and the intelligent QoS mode sent with traffic optimisation.</summary>
        private string meshNodeStatus = "";
        private int selectedIQOSmode = 0;

        private enum eu_Device_Sub_Menu
        {
            Tab_GameBoost = 0
        }
    }

    internal static class LocalizeText
    {
        internal const string INSERT_NOTIFY_TOKEN_failed = "INSERT_NOTIFY_TOKEN_failed";
    }
}

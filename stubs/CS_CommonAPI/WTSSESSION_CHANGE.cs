// Stand-in for the host SDK's WTSSESSION_CHANGE: the session change the host passes to
// IPlugin_SDK.SESSIONCHANGE, numbered as the Windows WTS_* session-change codes (callers note
// LOGON = 5, UNLOCK = 8).
namespace CS_CommonAPI
{
    public enum WTSSESSION_CHANGE
    {
        WTS_CONSOLE_CONNECT = 1,
        WTS_CONSOLE_DISCONNECT = 2,
        WTS_SESSION_LOGON = 5,
        WTS_SESSION_LOGOFF = 6,
        WTS_SESSION_LOCK = 7,
        WTS_SESSION_UNLOCK = 8,

        // Short names some plug-ins use for the same codes.
        LOGON = WTS_SESSION_LOGON,
        SessionLogoff = WTS_SESSION_LOGOFF,
        SessionUnlock = WTS_SESSION_UNLOCK,
        UNLOCK = WTS_SESSION_UNLOCK
    }
}

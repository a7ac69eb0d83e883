namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// State of the current account in PlatformInfo.CurAccountStatus (C_Common.DetectCurName).
    /// UnDifine is 1: a session lock (MainService_Event) writes 1 as it clears the user, as
    /// DetectCurName does before it looks the user up.
    /// </summary>
    internal enum CurAccountStatus
    {
        UnDifine = 1,
        Ready,
        Error
    }
}

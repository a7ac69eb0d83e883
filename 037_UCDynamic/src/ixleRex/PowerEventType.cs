/*
 * Power-event codes stored as raw numbers; Unknow is zero.
 */
namespace ixleRex
{
    #region ---Power Event---
    public enum PowerEventType
    {
        Unknow = 0x0000,
        EnteringSuspend = 0x0004,
        ResumeFromSuspend = 0x0007,
        PowerStatusChange = 0x000A,
        OEMEvent = 0x000B,
        ResumeAutomatic = 0x0012
    }
    #endregion
}

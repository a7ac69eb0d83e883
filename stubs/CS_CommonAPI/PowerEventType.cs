// Stand-in for the host SDK's PowerEventType: the power broadcast a plug-in gets in
// Power_Event_Arrived, valued as Windows' PBT_* codes. Older SDK names share the values; in 016
// SUSPEND_RESUME is the S3 resume (where the newer code tests PBT_APMRESUMESUSPEND), so
// RESUMESUSPEND is the automatic one.
namespace CS_CommonAPI
{
    public enum PowerEventType
    {
        PBT_APMSUSPEND = 0x0004,
        PBT_APMRESUMESUSPEND = 0x0007,
        PBT_APMPOWERSTATUSCHANGE = 0x000A,
        PBT_APMRESUMEAUTOMATIC = 0x0012,

        Suspend = PBT_APMSUSPEND,
        SUSPEND = PBT_APMSUSPEND,
        ResumeSuspend = PBT_APMRESUMESUSPEND,
        ResumeFromSuspend = PBT_APMRESUMESUSPEND,
        SUSPEND_RESUME = PBT_APMRESUMESUSPEND,
        ResumeAutomatic = PBT_APMRESUMEAUTOMATIC,
        RESUMESUSPEND = PBT_APMRESUMEAUTOMATIC
    }
}

/*
 * Names the shutdown kinds, with Unknow kept apart from 0 and 1.
 */
namespace API_HDR
{
    public enum ShutdownEvent
    {
        Unknow = 39321,
        LogOff = 0,                // 登出
        ShutdownOrReboot = 1       // 關機或重新啟動
    }
}

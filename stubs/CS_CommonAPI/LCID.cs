// Stand-in for the host SDK's LCID: Windows language ids, compared with
// Struct_PlatformInfo.DisplayLCID (two SDK versions name them differently).
namespace CS_CommonAPI
{
    public enum LCID
    {
        LCID_CHT = 1028,
        LCID_ENU = 1033,
        LCID_CHS = 2052,
        _zh_TW = 1028,
        _zh_CN = 2052,
        _de_DE = 1031,
        _it_IT = 1040,
        _ko_KR = 1042,
        _pl_PL = 1045,
        _tr_TR = 1055
    }
}

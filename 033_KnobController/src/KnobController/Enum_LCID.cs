/*
 * Supported UI languages, each named by culture tag and valued with its Windows locale identifier,
 * e.g. en_US = 1033.
 */
namespace KnobController
{
    enum Enum_LCID
    {
        zh_TW = 1028,
        de_DE = 1031,
        en_US = 1033,
        fr_FR = 1036,
        it_IT = 1040,
        ja_JP = 1041,
        ko_KR = 1042,
        nl_NL = 1043,
        pl_PL = 1045,
        ru_RU = 1049,
        tr_TR = 1055,
        zh_CN = 2052,
        pt_PT = 2070,
        es_ES = 3082
    }
}

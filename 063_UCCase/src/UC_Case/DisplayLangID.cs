namespace UC_Case
{
    /// <summary>
    /// Display language ids (Windows LCIDs) that DisplayName and the language switch compare
    /// PlatformInfo.DisplayLCID with.
    /// </summary>
    internal enum DisplayLangID : uint
    {
        LID_CHT = 1028,
        LID_DEU = 1031,
        LID_ENU = 1033,
        LID_FRA = 1036,
        LID_KRN = 1042,
        LID_POL = 1045,
        LID_TRK = 1055,
        LID_CHS = 2052,
        LID_PTG = 2070,
    }
}

namespace API_Coreliquid
{
    /// <summary>
    /// The fan modes as C_Coreliquid.SetFanControl takes them; the values are the ones C_Feedback
    /// sends for the same modes (CMD_SetSilent 0, CMD_SetBalance 1, CMD_SetGameMode 2,
    /// CMD_SetCustomize 3, CMD_SetSmartMode 5).
    /// </summary>
    internal static class FANMODE
    {
        internal const byte Silent = 0x00;
        internal const byte Manual = 0x01;
        internal const byte Turbo = 0x02;
        internal const byte Customize = 0x03;
        internal const byte Auto = 0x05;
    }
}

namespace UC_Coreliquid
{
    /// <summary>
    /// State shared with the scenario program's switch: while bSwitchAP is set, the weather page
    /// leaves Weather.json changes unhandled.
    /// </summary>
    internal static class App
    {
        internal static bool bSwitchAP = false;
    }
}

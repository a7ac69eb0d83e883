namespace UC_Mystic_Light
{
    /// <summary>
    /// Value names read under the LED registry key (DataCenter.Path_Reg_ML_LED).
    /// The source used this class but did not ship it; the names match the literal
    /// strings the other code passes to MainData.GetRegKey("LED", ...).
    /// </summary>
    internal static class EnumInterface_Name_Value
    {
        /// <summary>List of simulated device IDs ("VID_xxxx&amp;PID_xxxx" substrings).</summary>
        internal const string SSimulationData = "SSimulationData";
    }
}

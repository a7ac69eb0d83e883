namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Rail command from the host: {"bOCP":true} for multi rail, false for single rail.
    /// </summary>
    class SettingOCP
    {
        public bool bOCP { get; set; }
    }
}

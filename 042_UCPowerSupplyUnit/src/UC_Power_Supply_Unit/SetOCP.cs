namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Rail command: {"bOCP":true} for multi rail, false for single rail.
    /// </summary>
    class SetOCP
    {
        public bool bOCP { get; set; }
    }
}

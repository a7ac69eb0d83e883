namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Zero-fan command of the 12V-2x6 models, e.g. {"bZeroFan":true}.
    /// </summary>
    class SetZeroFan_PCIE5
    {
        public bool bZeroFan { get; set; }
    }
}

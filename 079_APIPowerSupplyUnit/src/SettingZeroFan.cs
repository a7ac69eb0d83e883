namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Zero-fan command from the host, e.g. {"bZeroFan":true}.
    /// </summary>
    class SettingZeroFan
    {
        public bool bZeroFan { get; set; }
    }
}

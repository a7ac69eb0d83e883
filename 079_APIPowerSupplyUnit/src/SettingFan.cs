namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Fan command from the host, e.g. {"FanMode":3,"FanSpeed":50}.
    /// </summary>
    class SettingFan
    {
        public byte FanMode { get; set; }
        public byte FanSpeed { get; set; }
    }
}

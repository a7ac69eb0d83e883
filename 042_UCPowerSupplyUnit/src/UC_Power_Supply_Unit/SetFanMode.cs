namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Fan command, e.g. {"FanMode":3,"FanSpeed":50}.
    /// </summary>
    class SetFanMode
    {
        public byte FanMode { get; set; }
        public byte FanSpeed { get; set; }
    }
}

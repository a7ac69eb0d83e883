namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Reply to "GetPSUSetting": connection, rail mode and fan settings of the supply.
    /// </summary>
    class GetPSUSetting
    {
        public bool _Connected { get; set; }
        public bool _OCP { get; set; }
        public byte _ActualDuty { get; set; }
        public byte _CalcDuty { get; set; }
        public byte _Fan_Mode { get; set; }
        public byte _CustomizeDuty { get; set; }
    }
}

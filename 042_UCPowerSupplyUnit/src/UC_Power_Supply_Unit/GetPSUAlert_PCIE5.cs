namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Alert reply of the 12V-2x6 models: the alert status numbers and both connector states.
    /// </summary>
    class GetPSUAlert_PCIE5
    {
        public bool _NoAlert { get; set; }
        public byte[] _Status { get; set; }
        public DataCenter.OCP_State_12V2x6 _PCIE5_Status { get; set; }
    }
}

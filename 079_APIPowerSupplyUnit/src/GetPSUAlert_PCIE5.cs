namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Alert state of the 12V-2x6 models: the pins in alert and both connector states.
    /// </summary>
    class GetPSUAlert_PCIE5
    {
        public bool _NoAlert { get; set; }
        public API_PSUMonitor.cPSU.AlertStatus[] _Status { get; set; }
        public API_PSUMonitor.cPSU.OCP_State_12V2x6 _PCIE5_Status { get; set; }
    }
}

namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Alert state for the host: NoAlert, or the pins in alert.
    /// </summary>
    class GetPSUAlert
    {
        public bool _NoAlert { get; set; }
        public API_PSUMonitor.cPSU.AlertStatus[] _Status { get; set; }
    }
}

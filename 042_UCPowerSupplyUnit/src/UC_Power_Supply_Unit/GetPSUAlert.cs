namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Reply to "GetPSUAlert": NoAlert, or the alert status numbers in force.
    /// </summary>
    class GetPSUAlert
    {
        public bool _NoAlert { get; set; }
        public byte[] _Status { get; set; }
    }
}

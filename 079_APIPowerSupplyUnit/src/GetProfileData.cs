namespace API_Power_Supply_Unit
{
    /// <summary>
    /// Serialization wrapper for the usage record (totals and per-day values).
    /// </summary>
    class GetProfileData
    {
        public System.Collections.Generic.Dictionary<string, float> _Profile_Data { get; set; }
    }
}

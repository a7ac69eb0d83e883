using System.Collections.Generic;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Reply to "GetProfileData": the usage record (totals and per-day values).
    /// </summary>
    class GetProfileData
    {
        public Dictionary<string, float> _Profile_Data { get; set; }
    }
}

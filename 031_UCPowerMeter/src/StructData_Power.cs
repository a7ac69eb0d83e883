using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

// Also built in the Power Meter back end (088, which defines API_POWER_METER), in its namespace.
#if API_POWER_METER
namespace API_Power_Meter
#else
namespace UC_Power_Meter
#endif
{
    /// <summary>
    /// Serialised names below are the JSON field names in Profile.cfg; renaming them breaks reading
    /// existing profiles.
    /// </summary>
    [DataContract(Name = "StructData_Power")]
    public class StructData_Power
    {
        [DataMember(Name = "Time_Year")]
        public Int64 _Time_Year { get; set; }

        [DataMember(Name = "Time_Daily")]
        public Int64 _Time_Daily { get; set; }

        [DataMember(Name = "Time_Total")]
        public Int64 _Time_Total { get; set; }

        [DataMember(Name = "Wattage_Total")]
        public Int64 _Wattage_Total { get; set; }

        [DataMember(Name = "Pre_Wattage_Total")]
        public Int64 _Pre_Wattage_Total { get; set; }

        [DataMember(Name = "DateChart")]
        public List<StructData_YearPower> _DateChart { get; set; }

        /// <summary>
        /// One chart point per date string; RecordRead uses _DateTime as a dictionary key, so it
        /// must be unique within a year.
        /// </summary>
        [DataContract(Name = "DateChart")]
        public class StructData_YearPower
        {
            [DataMember(Name = "DateTime")]
            public string _DateTime { get; set; }

            [DataMember(Name = "Tick")]
            public Int64 _Tick { get; set; }

            [DataMember(Name = "Seconds")]
            public Int64 _Seconds { get; set; }

            [DataMember(Name = "Power")]
            public Int64 _Power { get; set; }
        }
    }
}

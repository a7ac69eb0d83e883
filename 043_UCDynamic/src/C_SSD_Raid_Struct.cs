/*
 * Groups the values for one drive entry whose Model, temperature and LifeCycle members are arrays,
 * while the sizes, hours, usage, Tag, sType and IsRaid stay single values. Each property carries a
 * DataMember name equal to its own name, and the sizes and hours are kept as strings.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    public class C_SSD_Raid_Struct
    {
        /// <summary>
        /// Nothing in this class ties Model, CTemperature, FTemperature and LifeCycle to the same
        /// length, so any two of these arrays may differ in size.
        /// </summary>
        [DataMember(Name = "Model")]
        public string[] Model { get; set; }

        [DataMember(Name = "CTemperature")]
        public string[] CTemperature { get; set; }
        
        [DataMember(Name = "FTemperature")]
        public string[] FTemperature { get; set; }
        
        [DataMember(Name = "LifeCycle")]
        public int[] LifeCycle { get; set; }

        [DataMember(Name = "TotalDiskSize")]
        public string TotalDiskSize { get; set; }

        [DataMember(Name = "FreeDiskSize")]
        public string FreeDiskSize { get; set; }

        [DataMember(Name = "PowerOnHours")]
        public string PowerOnHours { get; set; }

        [DataMember(Name = "SizeUsage")]
        public string SizeUsage { get; set; }

        [DataMember(Name = "UseSize")]
        public string UseSize { get; set; }

        [DataMember(Name = "FreeSizePercent")]
        public string FreeSizePercent { get; set; }

        [DataMember(Name = "Tag")]
        public string Tag { get; set; }
        
        [DataMember(Name = "sType")]
        public string sType { get; set; }
        
        [DataMember(Name = "IsRaid")]
        public bool IsRaid { get; set; }
    }
}

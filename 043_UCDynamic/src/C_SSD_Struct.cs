/*
 * Holds the values for a single drive as scalars: model, temperatures in two strings, an integer
 * LifeCycle, sizes, usage, identity and transfer modes, plus a UC_New_SSD object in UI. Sizes,
 * percentages and hours are strings, so any arithmetic on them needs parsing first.
 */
using System.Runtime.Serialization;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public class C_SSD_Struct
    {
        [DataMember(Name = "Model")]
        public string Model { get; set; }

        [DataMember(Name = "CTemperature")]
        public string CTemperature { get; set; }

        [DataMember(Name = "FTemperature")]
        public string FTemperature { get; set; }

        /// <summary>
        /// Unlike the string readings, LifeCycle is an int, matching the int[] of the same name in
        /// C_SSD_Raid_Struct.
        /// </summary>
        [DataMember(Name = "LifeCycle")]
        public int LifeCycle { get; set; }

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

        [DataMember(Name = "DriveMap")]
        public string DriveMap { get; set; }
        
        /// <summary>
        /// DirectStorage and SerialNumber use the same member names as C_DirectStorage_Struct.
        /// </summary>
        [DataMember(Name = "DirectStorage")]
        public string DirectStorage { get; set; }
        
        [DataMember(Name = "SerialNumber")]
        public string SerialNumber { get; set; }

        [DataMember(Name = "FirmwareRev")]
        public string FirmwareRev { get; set; }

        [DataMember(Name = "TransferMode")]
        public string TransferMode { get; set; }

        [DataMember(Name = "MaxTransferMode")]
        public string MaxTransferMode { get; set; }

        /// <summary>
        /// UI holds a UC_New_SSD object rather than a plain value, linking this record to that
        /// object.
        /// </summary>
        [DataMember(Name = "UI")]
        public UC_New_SSD UI { get; set; }
    }
}

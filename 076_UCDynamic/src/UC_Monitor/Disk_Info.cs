/*
 * Describes one disk entry for the storage list, serialized under the contract name
 * Define_Disk_Info rather than the class name.
 */
using System.Runtime.Serialization;

namespace UC_Monitor
{
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        private bool warn = false;
        [DataMember(Name = "Warn")]
        public bool Warn { get { return warn; } set { warn = value; } }
        private string disk_Name;
        [DataMember(Name = "Disk_Name")]
        public string Disk_Name { get { return disk_Name; } set { disk_Name = value; } }
        private double available = 0;
        [DataMember(Name = "Available")]
        public double Available { get { return available; } set { available = value; } }
        private double diskSize = 0;
        [DataMember(Name = "DiskSize")]
        public double DiskSize { get { return diskSize; } set { diskSize = value; } }
        /// <summary>
        /// Field initializers run only in the constructor, which DataContract deserialization
        /// skips. A disk read from input that lacks IsSSD therefore reads false, while a newly
        /// built one starts true.
        /// </summary>
        private bool isSSD = true;
        [DataMember(Name = "IsSSD")]
        public bool IsSSD { get { return isSSD; } set { isSSD = value; } }
    }
}

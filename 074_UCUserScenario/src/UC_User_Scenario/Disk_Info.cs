/*
 * Describes one disk for serialization: name, available space, total size, a warning flag and
 * whether it is an SSD. Each value is exposed through a property backed by a plain field. The
 * serializer writes the contract name Define_Disk_Info, not the class name.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UC_User_Scenario
{
    [DataContract(Name = "Define_Disk_Info")]
    public class Disk_Info
    {
        bool warn;
        [DataMember(Name = "Warn")]
        public bool Warn
        {
            get { return warn; }
            set { warn = value; }
        }

        string disk_Name;
        [DataMember(Name = "Disk_Name")]
        public string Disk_Name
        {
            get { return disk_Name; }
            set { disk_Name = value; }
        }

        double available;
        [DataMember(Name = "Available")]
        public double Available
        {
            get { return available; }
            set { available = value; }
        }

        double diskSize;
        [DataMember(Name = "DiskSize")]
        public double DiskSize
        {
            get { return diskSize; }
            set { diskSize = value; }
        }

        /// <summary>
        /// IsSSD starts true when constructed in code. DataContract deserialization skips field
        /// initializers, so input without an IsSSD key leaves it false.
        /// </summary>
        private bool isSSD = true;
        [DataMember(Name = "IsSSD")]
        public bool IsSSD
        {
            get { return isSSD; }
            set { isSSD = value; }
        }
    }
}

/*
 * Serializable list entry for one restore point, holding its date, time, description and type as
 * strings.
 */
using System.Runtime.Serialization;

namespace UC_System_Restore
{
    [DataContract]
    public class CRPForList
    {

        [DataMember]
        public string Date { get; set; }

        [DataMember]
        public string Time { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string RestorePointType { get; set; }

        /// <summary>
        /// Null fields concatenate as empty text, so the output always has four colon-separated
        /// parts.
        /// </summary>
        public override string ToString()
        {
            return this.Date + " : " + this.Time + " : " + this.Description + " : " + this.RestorePointType;
        }
    }
}

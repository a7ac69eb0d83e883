/*
 * Data contract for one entry of the Define_LU_Type list in Define_OnlineData: an integer type id,
 * its name and a level.
 */
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_LU_Type
    {
        [DataMember(Name = "TypeID")]
        public int TypeID { get; set; }
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }
        [DataMember(Name = "Level")]
        public int Level { get; set; }
    }
}

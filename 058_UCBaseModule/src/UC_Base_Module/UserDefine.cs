/*
 * Holds two small contracts: UserDefine pairs a string under the key "Atcion" with a Path, and
 * CommonDefine carries a Title and a Description.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace UC_Base_Module
{
    [DataContract(Name = "UserDefine")]
    public class UserDefine
    {

        /// <summary>
        /// The property and its key are both spelled "Atcion", so serialized data must use that
        /// exact spelling.
        /// </summary>
        [DataMember(Name = "Atcion")]
        public string Atcion
        {
            get;
            set;
        }

        [DataMember(Name = "Path")]
        public string Path
        {
            get;
            set;
        }
    }

    [DataContract(Name = "CommonDefine")]
    public class CommonDefine
    {
        [DataMember(Name = "Title")]
        public string Title { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, and since both members are immutable strings, the
        /// copy can change independently of the original.
        /// </summary>
        public CommonDefine Clone()
        {
            return (CommonDefine)this.MemberwiseClone();
        }
    }
}

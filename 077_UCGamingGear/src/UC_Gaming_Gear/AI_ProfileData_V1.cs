/*
 * Describes a serializable profile. Each category has a name, a target index and a list of app
 * strings, and each member is read and written under the short name given in its DataMember
 * attribute.
 */
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.Serialization;

namespace UC_Gaming_Gear
{
    [DataContract]
    internal class AI_ProfileData_V1
    {
        [DataMember(Name = "Data")]
        internal List<CategoryData> ArrCategoryData { set; get; }

        [DataContract]
        internal class CategoryData
        {
            [DataMember(Name = "Name")]
            internal string Name { set; get; }

            [DataMember(Name = "TargetIndex")]
            internal int TargetIndex { set; get; }

            [DataMember(Name = "App")]
            internal List<string> ArrApp { set; get; }
        }
    }
}

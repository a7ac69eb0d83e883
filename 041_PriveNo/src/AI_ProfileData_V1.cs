/*
 * Holds a profile as a list of named categories, each with a target index and a list of app
 * strings, for data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriveNo
{
    [DataContract]
    class AI_ProfileData_V1
    {
        /// <summary>
        /// The serialized key is "Data", not the property name.
        /// </summary>
        [DataMember(Name = "Data")]
         internal List<CategoryData> ArrCategoryData { get; set; }

        [DataContract]
        internal class CategoryData
        {
            [DataMember(Name = "Name")]
            internal string Name { get; set; }

            [DataMember(Name = "TargetIndex")]
            internal int TargetIndex { get; set; }

            [DataMember(Name = "App")]
            internal List<string> ArrApp {  get; set; }
        }
    }
}

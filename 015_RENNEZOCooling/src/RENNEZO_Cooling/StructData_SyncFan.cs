/*
 * Describes the serialized sync-fan settings: a profile number and a list of content entries. Each
 * entry holds mode and enabled values, a SYS fan array, and paired CPU and GPU level arrays.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RENNEZO_Cooling
{
    [DataContract(Name = "StructData_SyncFan")]
    public class StructData_SyncFan
    {
        /// <summary>
        /// The DataMember names, not the property names, are the serialized keys, so renaming a
        /// property keeps the format, while changing a Name string does not.
        /// </summary>
        [DataMember(Name = "Profile")]
        public int _Profile { get; set; }
        [DataMember(Name = "Content")]
        public List<StructData_Content> Content { get; set; }

        [DataContract(Name = "Content")]
        public class StructData_Content
        {
            [DataMember(Name = "Mode")]
            public int _Mode { get; set; }
            [DataMember(Name = "Enabled")]
            public int _Enabled { get; set; }
            [DataMember(Name = "SYSFan")]
            public int[] _SYSFan { get; set; }

            [DataMember(Name = "CPU_Level_T")]
            public int[] _CPU_Level_T { get; set; }
            [DataMember(Name = "CPU_Level_D")]
            public int[] _CPU_Level_D { get; set; }
            [DataMember(Name = "GPU_Level_T")]
            public int[] _GPU_Level_T { get; set; }
            [DataMember(Name = "GPU_Level_D")]
            public int[] _GPU_Level_D { get; set; }
        }
    }
}

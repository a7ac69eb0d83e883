/*
 * Nested records for fan sync settings: a list of devices, each with profile and device numbers
 * and a list of contents, each content holding a mode and an array of Struct_Info_SmartFAN.
 */
using CS_CommonAPI;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Coreliquid
{
    public class StructData_SyncFan
    {
        [DataMember(Name = "Device")]
        public List<StructData_Device> Device { get; set; }

        [DataContract(Name = "Device")]
        public class StructData_Device
        {

            /// <summary>
            /// The underscore-prefixed properties are tagged Profile, Device and Mode, so those
            /// names, not the C# ones, label them.
            /// </summary>
            [DataMember(Name = "Profile")]
            public int _Profile { get; set; }

            [DataMember(Name = "Device")]
            public int _Device { get; set; }

            [DataMember(Name = "Content")]
            public List<StructData_Content> Content { get; set; }

            [DataContract(Name = "Content")]
            public class StructData_Content
            {

                [DataMember(Name = "Mode")]
                public int _Mode { get; set; }
                

                [DataMember(Name = "SmartFAN_Info")]
                public Struct_Info_SmartFAN[] SmartFAN_Info;
            }
        }
    }
}

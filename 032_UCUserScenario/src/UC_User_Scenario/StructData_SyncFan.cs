/*
 * Describes serialized fan-sync data: a model and profile plus a list of Content entries, one per
 * user-scenario mode, each holding per-fan arrays and SmartFAN info. DataMember names set the
 * stored keys, which differ from several member names.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
namespace UC_User_Scenario
{

    [DataContract(Name = "StructData_SyncFan")]
    public class StructData_SyncFan
    {
        [DataMember(Name = "Model")]
        public string _Model { get; set; }
        [DataMember(Name = "Profile")]
        public int _Profile { get; set; }      
        [DataMember(Name = "Content")]
        public List<StructData_Content> Content { get; set; }

        [DataContract(Name = "Content")]
        public class StructData_Content
        {
            [DataMember(Name = "US_Mode")]
            public int _US_Mode { get; set; }
            [DataMember(Name = "ChipsetFan_Mode")]
            public int _ChipsetFan_Mode_Mode { get; set; }
            [DataMember(Name = "CurMode")]
            public int[] CurMode;
            [DataMember(Name = "CurManualDuty")]
            public int[] CurManualDuty;
            [DataMember(Name = "SmartFAN_Info")]
            public CS_CommonAPI.Struct_Info_SmartFAN[] SmartFAN_Info;
            [DataMember(Name = "CurFan_TempID")]
            public int[] CurFan_TempID;
        }

    }

}

/*
 * Data contracts for the JSON support list that PluginClass.LoadSupportList reads: an update
 * stamp, the panel models whose DeviceID strings are matched against connected monitors, and a
 * list of model strings stored under PixelCareSlowSpeed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_OLED_Care
{
    [DataContract]
    public class SupportModels
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }
        [DataMember(Name = "Models")]
        public List<Model> oledDatas { get; set; }
        [DataMember(Name = "PixelCareSlowSpeed")]
        public List<string> SlowModels { get; set; }
    }

    [DataContract]
    public class Model
    {
        [DataMember(Name = "Platform")]
        public string Platform { get; set; }
        [DataMember(Name = "DeviceID")]
        public string DeviceID { get; set; }
        [DataMember(Name = "ModelIndex")]
        public int ModelIndex { get; set; }
        [DataMember(Name = "ModelName")]
        public string ModelName { get; set; }
        [DataMember(Name = "PanelProtect")]
        public int PanelProtect { get; set; }
    }
}

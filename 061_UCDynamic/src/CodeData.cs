/*
 * Defines one serializable record holding a date string, a tick count, a code string and a data
 * string, each stored under a key spelled like its property.
 */
using System.Runtime.Serialization;

namespace UC_Dynamic {
    /// <summary>
    /// 雲端遊玩紀錄資料類別
    /// </summary>
    [DataContract]
    public class CodeData {
        [DataMember(Name = "Date")]
        public string Date { get; set; }

        [DataMember(Name = "Ticks")]
        public long Ticks { get; set; }

        [DataMember(Name = "Code")]
        public string Code { get; set; }

        [DataMember(Name = "Data")]
        public string Data { get; set; }
    }
}

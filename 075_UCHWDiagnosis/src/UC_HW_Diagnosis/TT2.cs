using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace UC_HW_Diagnosis
{
    /// <summary>
    /// The serializer names are pinned as "T1" and "T2", so renaming the properties does not change
    /// the serialized form.
    /// </summary>
    [DataContract]
    public class TT2
    {
        [DataMember(Name = "T1")]
        public int T1 { get; set; }
        [DataMember(Name = "T2")]
        public string T2 { get; set; }
    }
}

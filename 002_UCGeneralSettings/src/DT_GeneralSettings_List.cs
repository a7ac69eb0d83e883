/*
 * JSON data contract whose DataMember names set the keys: an update date kept as a plain string,
 * and lists of model name strings grouped by feature.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace UC_General_Settings
{
    [DataContract]
    class DT_GeneralSettings_List
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "PowerLink")]
        public List<string> PowerLink { get; set; }

        /// <summary>
        /// Models that have PowerLink 2.0 (power on by PC / by display).
        /// </summary>
        [DataMember(Name = "PowerLink_New")]
        public List<string> PowerLink_New { get; set; }

        /// <summary>
        /// The JSON key holds a hyphen, which a C# identifier cannot, so the DataMember name maps
        /// that key onto Eye_Q.
        /// </summary>
        [DataMember(Name = "Eye-Q")]
        public List<string> Eye_Q  { get; set; }

    }
}

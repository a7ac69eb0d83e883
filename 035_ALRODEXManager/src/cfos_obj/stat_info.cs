/*
 * Carries four numeric statistics for data-contract serialization, each property mapped to a
 * member of the same name; the two link speeds are unsigned.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;

namespace cfos_obj
{
    [DataContract]
    public class stat_info
    {
        [DataMember(Name = "window_open")]
        public Int64 window_open { get; set; }

        [DataMember(Name = "open")]
        public Int64 open { get; set; }

        [DataMember(Name = "link_speed_rx")]
        public UInt64 link_speed_rx { get; set; }

        [DataMember(Name = "link_speed_tx")]
        public UInt64 link_speed_tx { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using System.Windows;

namespace UC_Base_Module
{
    /// <summary>
    /// One scenario entry. Performance, Fan, KB and PB are stored as plain ints, and IsLoad is a
    /// flag saved with the entry.
    /// </summary>
    [DataContract(Name = "Scenario_Index")]
    public class Scenario_Index
    {
        [DataMember(Name = "Index")]
        public int Index
        {
            get;
            set;
        }

        [DataMember(Name = "Performance")]
        public int Performance
        {
            get;
            set;
        }

        [DataMember(Name = "Fan")]
        public int Fan
        {
            get;
            set;
        }

        [DataMember(Name = "KB")]
        public int KB
        {
            get;
            set;
        }

        [DataMember(Name = "PB")]
        public int PB
        {
            get;
            set;
        }

        [DataMember(Name = "IsLoad")]
        public bool IsLoad
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Advanced fan settings are kept as one opaque string.
    /// </summary>
    /// <summary>
    /// The scenario's "Fan" value: the fan combo box's index (auto, advanced), 2 for cooler boost.
    /// </summary>
    public enum Scenario_FanMode
    {
        ManualAutoFan = 0,
        ManualFanAdvanced = 1,
        ManualFanBoost = 2,
    }

    [DataContract(Name = "Scenario_FanAdvanced")]
    public class Scenario_FanAdvanced
    {
        [DataMember(Name = "Advanced")]
        public string Advanced
        {
            get;
            set;
        }
    }
}

/*
 * Defines the serializable shape of a control profile: a list of named macros, each holding a
 * state value and an ordered list of key steps with hold, delay and timestamp values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Gaming_Gear
{
    [DataContract]
    public class ControlProfile
    {
        #region Defs Serialization

        /// <summary>
        /// Stored data is matched by these short Name strings, not by property names, so changing a
        /// Name breaks reading earlier output.
        /// </summary>
        [DataMember(Name = "LMP")]
        public List<MacroProfile> List_MacroProfile { get; set; }

        [DataContract]
        public class MacroProfile
        {
            [DataMember(Name = "STATE")]
            public StateInfo State { get; set; }

            [DataMember(Name = "NAME")]
            public string Name { get; set; }

            [DataMember(Name = "STEP")]
            public List<MacroStepInfo> Steps { get; set; }

            [DataContract]
            public enum StateInfo
            {
                /// <summary>
                /// None is the enum's zero value, so an unset state reads as None.
                /// </summary>
                [EnumMember]
                None,
                [EnumMember]
                M1,
                [EnumMember]
                M2,
            }

            [DataContract]
            public class MacroStepInfo
            {
                [DataMember(Name = "KEY")]
                public string KeyName { get; set; }

                /// <summary>
                /// No range check is made here, so negative values pass through unchanged.
                /// </summary>
                [DataMember(Name = "DUR")]
                public int HoldDurationInMs { get; set; }

                [DataMember(Name = "DLY")]
                public int DelayInMs { get; set; }

                [DataMember(Name = "PTS")]
                public long PressedTimestamp { get; set; }
            }
        }
        #endregion
    }
}

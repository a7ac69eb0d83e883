/*
 * Data contract types that mirror a JSON result: a time block of start, end and total strings,
 * single CPU, RAM and discrete GPU entries, and lists of disks and fans. Each DataMember Name is
 * the JSON key it binds to, and every usage field is a Deal holding an average and a maximum.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace UC_Analysis
{
    class Perf_Json_Struct
    {
        [DataContract] internal struct PerfAnal
        {
            [DataMember(Name = "time")] internal Time time;
            [DataMember(Name = "cpu")] internal CPU cpu;
            [DataMember(Name = "ram")] internal RAM ram;
            /// <summary>
            /// Disk and fan are lists, so the JSON carries arrays for them with one element per
            /// device; the other components are single objects.
            /// </summary>
            [DataMember(Name = "disk")] internal List<Disk> disk;
            [DataMember(Name = "dgpu")] internal dGPU dgpu;
            [DataMember(Name = "fan")] internal List<Fan> fan;
        }

        [DataContract] internal struct Time
        {
            [DataMember(Name = "start")] internal string start;
            [DataMember(Name = "end")] internal string end;
            [DataMember(Name = "total")] internal string total;
        }

        [DataContract] internal struct CPU
        {
            [DataMember(Name = "name")] internal string name;
            [DataMember(Name = "usage")] internal Deal usage;
        }

        [DataContract] internal struct RAM
        {
            [DataMember(Name = "name")] internal string name;
            [DataMember(Name = "usage")] internal Deal usage;
            [DataMember(Name = "size")] internal double size;
        }

        [DataContract] internal struct Disk
        {
            [DataMember(Name = "name")] internal string name;
            [DataMember(Name = "usage")] internal Deal usage;
        }

        [DataContract] internal struct dGPU
        {
            [DataMember(Name = "name")] internal string name;
            [DataMember(Name = "usage")] internal Deal usage;
        }
        [DataContract] internal struct Fan
        {
            [DataMember(Name = "usage")] internal Deal usage;
        }

        /// <summary>
        /// The avg and max pair shared by the usage field of every component.
        /// </summary>
        [DataContract] internal struct Deal
        {
            [DataMember(Name = "avg")] internal double avg;
            [DataMember(Name = "max")] internal double max;
        }


    }
}

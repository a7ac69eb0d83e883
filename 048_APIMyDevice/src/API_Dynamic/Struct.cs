/*
 * Data contracts for the country-list reply: list_country maps the top-level status and data keys,
 * and each data entry maps name and code. Get_Countries reads only status.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Dynamic
{
    class Struct
    {
        [DataContract]
        public class list_country
        {
            [DataMember(Name = "status")]
            public string status { get; set; }
            [DataMember(Name = "data")]
            public List<list_country_data> data { get; set; }
        }
        [DataContract]	// All members that should be included in the deserialized object graph
        public class list_country_data
        {
            [DataMember(Name = "name")]
            public string name { get; set; }
            [DataMember(Name = "code")]
            public string code { get; set; }
        }
    }
}

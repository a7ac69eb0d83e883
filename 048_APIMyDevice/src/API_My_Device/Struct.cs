/*
 * Data contracts for the country-list reply that C_WebPost.Get_Countries parses: a status string
 * plus a data array of name/code pairs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_My_Device
{
    class Struct
    {
       
        [DataContract]
        public class list_country
        {
            /// <summary>
            /// The JSON keys are matched by these exact Name values, not by the property names.
            /// </summary>
            [DataMember(Name = "status")]
            public string status { get; set; }
            [DataMember(Name = "data")]
            public List<list_country_data> data { get; set; }
        }

        [DataContract]
        public class list_country_data 
        {
            [DataMember(Name = "name")]
            public string name { get; set; }
            [DataMember(Name = "code")]
            public string code { get; set; }
        }

        

    }
}

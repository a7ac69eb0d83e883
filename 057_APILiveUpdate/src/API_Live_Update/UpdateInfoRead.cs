/*
 * Data contracts for a JSON document that lists init modes and, for each entry, a minimum version,
 * hardware IDs and mode lists. A WebClient subclass applies one timeout to every request it makes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Web.Script.Serialization;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace API_Live_Update
{
    /// <summary>
    /// The DataMember names set the JSON keys, so renaming a property leaves the wire format
    /// unchanged.
    /// </summary>
    [DataContract(Name = "NBInfo")]
    public class NBInfo
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "InitMode")]
        public List<int> InitMode { get; set; }

        [DataMember(Name = "InitData")]
        public List<C_InitData> InitData { get; set; }

        [DataContract(Name = "C_InitData")]
        public class C_InitData
        {
            [DataMember(Name = "MinVer")]
            public string MinVer { get; set; }

            [DataMember(Name = "HardWareID")]
            public List<string> HardWareID { get; set; }

            [DataMember(Name = "DC_Mode")]
            public List<int> DC_Mode { get; set; }

            [DataMember(Name = "CC_Mode")]
            public List<int> CC_Mode { get; set; }
        }
    }

    [DesignerCategory("Code")]
    public class WebClientWithTimeout : WebClient
    {
        public int Timeout { get; set; }

        /// <summary>
        /// WebClient runs this for every request it makes, and it copies Timeout in milliseconds
        /// onto that request. Timeout stays 0 until a caller sets it.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            result.Timeout = Timeout;
            return result;
        }
    }
}

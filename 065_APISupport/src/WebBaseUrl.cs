/*
 * Data contract for a base-URL document: a modified date and version strings for the definition
 * and pre-install data, plus a list of UrlContent entries, each pairing an integer Mode with a
 * WebUrl. The nested class sets its own contract name to UrlContent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class WebBaseUrl
    {
        [DataMember(Name = "ModifiedDate")]
        public string ModifiedDate { get; set; }
        [DataMember(Name = "DefineVer")]
        public string DefineVer { get; set; }
        [DataMember(Name = "PreInstallVer")]
        public string PreInstallVer { get; set; }
        [DataMember(Name = "UrlContent")]
        public List<UrlContent> List_UrlContent { get; set; }
        [DataContract(Name = "UrlContent")]
        public class UrlContent
        {
            [DataMember(Name = "Mode")]
            public int Mode { get; set; }
            [DataMember(Name = "WebUrl")]
            public string WebUrl { get; set; }
        }
    }
}

// Stand-in for the host SDK's SupportContent: the rules a package's support is judged by (maker,
// platform, models, languages, device IDs, OS). Its members are the terminal server's (017's
// SupportContent.cs, linked into this project); this file adds the one the central server also reads.
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    public partial class SupportContent
    {
        /// <summary>OS version ("major.minor.build") from which the central server removes the package.</summary>
        [DataMember(Name = "EndOSVersion")]
        public string EndOSVersion { get; set; }
    }
}

// Stand-in for the host SDK's PackageDependentV1: one downloadable build of a package (its file,
// size and hash) with the versions it goes with. Its members are the terminal server's (017's
// PackageDependentV1.cs, linked into this project); this file adds the SDK version the utility
// plug-in (014) also reads, parsed as 017 parses the others (017's StringExtensions, linked).
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    public partial class PackageDependentV1
    {
        public int[] _SDKVer_Arr { get; set; }

        [DataMember(Name = "SDKVer")]
        public string SDKVer
        {
            get
            {
                return _SDKVer;
            }
            set
            {
                _SDKVer = value;
                _SDKVer_Arr = _SDKVer.ToIntVer();
            }
        }
        private string _SDKVer = "";
    }
}

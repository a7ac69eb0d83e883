// Stand-in for the host SDK's PackageDependentV1: one downloadable build of a package (its file,
// size and hash) with the UI, SDK and online versions it goes with. JSON names as the terminal
// server's copy (017) writes them.
// Each version string keeps a parsed copy (_UIVer_Arr ...) that its setter refreshes: four ints,
// missing parts 0 ("1.2" gives 1,2,0,0), all 0 for text that does not parse; null until the
// version is set (a member missing from the data leaves it null).
using System;
using System.Runtime.Serialization;

namespace CS_CommonAPI
{
    [DataContract]
    public class PackageDependentV1
    {
        public int[] _UIVer_Arr { get; set; }

        [DataMember(Name = "UIVer")]
        public string UIVer
        {
            get
            {
                return _UIVer;
            }
            set
            {
                _UIVer = value;
                _UIVer_Arr = ToIntVer(value);
            }
        }
        private string _UIVer = "";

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
                _SDKVer_Arr = ToIntVer(value);
            }
        }
        private string _SDKVer = "";

        public int[] _OnlineVer_Arr { get; set; }

        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get
            {
                return _OnlineVer;
            }
            set
            {
                _OnlineVer = value;
                _OnlineVer_Arr = ToIntVer(value);
            }
        }
        private string _OnlineVer = "";

        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "Size")]
        public long Size { get; set; } = 0;
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }

        /// <summary>"a.b.c.d" as four ints; see the file comment.</summary>
        internal static int[] ToIntVer(string VersionStr)
        {
            int[] result = new int[4];
            if (string.IsNullOrEmpty(VersionStr))
                return result;
            try
            {
                string[] parts = VersionStr.Split('.');
                for (int i = 0; i < parts.Length; i++)
                    result[i] = Convert.ToInt32(parts[i]);
            }
            catch (Exception)
            {
                result = new int[4];
            }
            return result;
        }
    }
}

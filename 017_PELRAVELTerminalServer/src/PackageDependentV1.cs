using System.Runtime.Serialization;

// Also built in the host SDK's stand-in (stubs/CS_CommonAPI, which defines CS_COMMONAPI), in its namespace.
#if CS_COMMONAPI
namespace CS_CommonAPI
#else
namespace PELRAVEL.TerminalServer
#endif
{
    [DataContract]
    public partial class PackageDependentV1
    {
        /// <summary>
        /// No DataMember, so this parsed copy is never serialized and is rebuilt from the string on
        /// load.
        /// </summary>
        public int[] _UIVer_Arr { get; set; }

        /// <summary>
        /// Setting this also refreshes _UIVer_Arr, so the two only stay in step when changes go
        /// through this property.
        /// </summary>
        [DataMember(Name = "UIVer")]
        public string UIVer
        {
            get
            {
                return _UIVer;
            }
            // Deserialization calls this setter too, so the parsed array is built during load; a
            // null version reaches ToIntVer unchanged.
            set           {                _UIVer = value;                _UIVer_Arr = _UIVer.ToIntVer();            }
        }
        private string _UIVer = "";

        public int[] _OnlineVer_Arr { get; set; }

        [DataMember(Name = "OnlineVer")]
        public string OnlineVer        {            get            {                return _OnlineVer;            }            set            {                _OnlineVer = value;                _OnlineVer_Arr = _OnlineVer.ToIntVer();            }        }
        private string _OnlineVer = "";

        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "Size")]
        public long Size { get; set; } = 0;
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
    }
}

/*
 * Declares two data contracts for cloud-side data; neither has logic. SupportContent holds paired
 * allow and deny lists (platform strings, language IDs, device types, nested device-ID pairs and
 * MIA strings) plus two uint flags, and it is embedded as the Support member of Define_Package.
 * registration_product is a flat set of string fields. Every DataMember Name equals its property
 * name, so renaming a property leaves the wire keys alone, but editing a Name string changes the
 * key that is read and written.
 */
using System.Runtime.Serialization;

namespace API_Burn_Recovery
{
    /// <summary>
    /// No array member has an initializer, so a list missing from the input stays null rather than
    /// empty, and readers must test for null before iterating.
    /// </summary>
    [DataContract]
    public class SupportContent
    {
        [DataMember(Name = "OnlyIntel")]
        public uint OnlyIntel { get; set; }

        [DataMember(Name = "DenyNB")]
        public uint DenyNB { get; set; }

        [DataMember(Name = "Platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Allow and Deny are separate lists with no precedence rule in this class; how an entry
        /// present in both is treated is decided by the code that reads them.
        /// </summary>
        [DataMember(Name = "Allow")]
        public string[] Allow { get; set; }

        [DataMember(Name = "Deny")]
        public string[] Deny { get; set; }

        /// <summary>
        /// Language IDs are unsigned here, while CloudSetting keeps its own AllowLangID and
        /// DenyLangID as List&lt;UInt32&gt;.
        /// </summary>
        [DataMember(Name = "AllowLangID")]
        public uint[] AllowLangID { get; set; }

        [DataMember(Name = "DenyLangID")]
        public uint[] DenyLangID { get; set; }

        //help to parse old line and device type [[PNP0A08, 1234]]
        [DataMember(Name = "DeviceType")]
        public string[] DeviceType { get; set; }

        //struct :{{PNP0A08, 1266}{PNP0A08, 5678}{PNP0A08, 1266}}
        //not all card can provide the info, for extending 
        [DataMember(Name = "DeviceID")]
        public string[][] DeviceID { get; set; }

        //help to parse old line and device type [[PNP0A08, 1234]]
        [DataMember(Name = "DenyDeviceType")]
        public string[] DenyDeviceType { get; set; }

        //struct :{{PNP0A08, 1266}{PNP0A08, 5678}{PNP0A08, 1266}}
        //not all card can provide the info, for extending 
        [DataMember(Name = "DenyDeviceID")]
        public string[][] DenyDeviceID { get; set; }

        [DataMember(Name = "AllowMIA")]
        public string[] AllowMIA { get; set; }

        [DataMember(Name = "DenyMIA")]
        public string[] DenyMIA { get; set; }
    }

    /// <summary>
    /// The contract name equals the class name, so the serialized type name does not follow a later
    /// rename of the class.
    /// </summary>
    [DataContract(Name = "registration_product")]
    public class registration_product
    {
        [DataMember(Name = "DataType")]
        public string DataType { get; set; }

        [DataMember(Name = "email")]
        public string email { get; set; }

        [DataMember(Name = "SN")]
        public string SN { get; set; }

        [DataMember(Name = "ProductName")]
        public string ProductName { get; set; }

        [DataMember(Name = "purchase_date")]
        public string purchase_date { get; set; }

        [DataMember(Name = "where_to_buy")]
        public string where_to_buy { get; set; }

        [DataMember(Name = "store_name")]
        public string store_name { get; set; }

        [DataMember(Name = "country")]
        public string country { get; set; }

        [DataMember(Name = "language")]
        public string language { get; set; }

        [DataMember(Name = "mac")]
        public string mac { get; set; }

        [DataMember(Name = "sid")]
        public string sid { get; set; }

        [DataMember(Name = "sType")]
        public string sType { get; set; }

        [DataMember(Name = "WebType")]
        public string WebType { get; set; }
    }
}

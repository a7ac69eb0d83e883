/*
 * Data contract with two strings, status and token, serialized under the lowercase member names
 * "status" and "token".
 */
using System.Runtime.Serialization;


namespace UC_Dynamic
{
    [DataContract()]
    public class cls_JWT_Token
    {
        [DataMember(Name = "status")]
        public string status { get; set; }
        [DataMember(Name = "token")]
        public string token { get; set; }
    }
}

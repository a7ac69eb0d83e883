/*
 * Plain data holders: JSONRegistry carries a registry root, key name, value name and value as
 * strings, and JSONWMI carries one property and its value.
 */
namespace TorvoLor
{
    /// <summary>
    /// JSONValue Domain Class
    /// </summary>
    public class JSONRegistry
    {
        public JSONRegistry() { }

        public string root { get; set; }
        public string keyName { get; set; }
        public string valueName { get; set; }
        public string value { get; set; }
    }
    public class JSONWMI
    {
        public JSONWMI() { }

        public string property { get; set; }
        public string value { get; set; }

    }
}

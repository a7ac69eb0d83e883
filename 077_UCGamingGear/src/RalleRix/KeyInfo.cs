/*
 * Pairs a key value with a key name; the constructor sets both, and either can be changed later.
 */
namespace RalleRix
{
    public class KeyInfo
    {
        public KeyInfo(string keyValue, string keyName)
        {
            KeyValue = keyValue;
            KeyName = keyName;
        }

        public string KeyValue { get; set; }
        public string KeyName { get; set; } //keyboard key's string value
    }
}

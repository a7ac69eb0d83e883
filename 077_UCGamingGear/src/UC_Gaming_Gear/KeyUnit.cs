using System.Collections.Generic;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// One key of a keyboard profile as the STRIKE 700 pages save it: the key's hardware ID
    /// ("0x{id:X2}"), its place and name, what it does (KeyStatus: "Normal", "ComboKey", "DKS", "MT"
    /// ...), its rapid-trigger switch and the raw setting bytes, one "00 00 00 00" string a group.
    /// </summary>
    public class KeyUnit
    {
        public string HardwareID { get; set; }

        public int LocationID { get; set; }

        public string KeyName { get; set; }

        public string KeyStatus { get; set; }

        public bool RTToggle { get; set; }

        public List<string> DataGroups { get; set; } = new List<string>();
    }
}

using System.Collections.Generic;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// A keyboard profile of the STRIKE 700 (US layout) as its page saves it to JSON, the same
    /// structure as KeyboardProfile_UK: the profile's number and name, when it was made, and its keys.
    /// </summary>
    public class KeyboardProfile
    {
        public int ProfileID { get; set; }

        public string ProfileName { get; set; }

        public string CreatedAt { get; set; }

        /// <summary>Kept beside Keys; nothing keeps it equal to Keys.Count.</summary>
        public int KeyCount { get; set; }

        public List<KeyUnit> Keys { get; set; }

        public string KeyboardType { get; set; } = DataCenter._MainWindow?.KeyboardType.ToString();

        public string FileType { get; set; } = "Profile";
    }
}

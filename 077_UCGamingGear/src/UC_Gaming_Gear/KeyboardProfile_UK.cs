using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UK 版 Profile 資料結構
    /// HardwareID 使用 "0x{0:X2}" 十六進位格式 (例如 "0x01", "0x0B")
    /// </summary>
    public class KeyboardProfile_UK
    {
        public int ProfileID { get; set; }
        public string ProfileName { get; set; }
        public string CreatedAt { get; set; }
        /// <summary>
        /// Stored separately from Keys, and nothing here keeps it equal to Keys.Count. Keys has no
        /// initializer, so it is null when missing from JSON.
        /// </summary>
        public int KeyCount { get; set; }

        /// <summary>
        /// 實際的按鍵資料列表
        /// </summary>
        public List<KeyUnit> Keys { get; set; }
        /// <summary>
        /// This initializer runs on every construction, including Newtonsoft deserialization.
        /// DataCenter._MainWindow must therefore be set before a profile is loaded. A KeyboardType
        /// value in the JSON then overwrites this default.
        /// </summary>
        public string KeyboardType { get; set; } = DataCenter._MainWindow.KeyboardType.ToString();
        public string FileType { get; set; } = "Profile";
    }
}

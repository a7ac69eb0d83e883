/*
 * Describes the UK keyboard layout as parallel static arrays that are read together by index. In
 * KeyMapping_UK, slot i of RawIds, KeyNames, KeyXPositions, KeyYPositions, KeyWidths and
 * KeyHeights all describe one key, and each array holds TotalKeys (69) entries, so changing a key
 * means changing the same slot in every array. For example, index 7 is raw ID 0x09, named "A",
 * placed at (246.14, 175) and sized 46 by 55. SnapKeyMapping_UK pairs its own 69 display names
 * with RawTags by index, with the same codes written as hex text, so "A" pairs with "0x09".
 */
namespace UC_Gaming_Gear
{
    /// <summary>
    /// UK 版按鍵座標映射表 
    /// </summary>
    public static class KeyMapping_UK
    {
        /// <summary>
        /// UK 版鍵盤總按鍵數
        /// </summary>
        public const int TotalKeys = 69;

        /// <summary>
        /// 按鍵 Raw ID 陣列
        /// </summary>
        public static readonly byte[] RawIds = new byte[]
        {
            0x01, 0x02, 0x03, 0x04, 0x05,       0x07, 0x08, 0x09, 0x0a, 0x0b,
            0x0d, 0x0e, 0x0f, 0x10, 0x11,       0x13, 0x14, 0x15, 0x16, 0x19,
            0x1a, 0x1b, 0x1c, 0x1f, 0x20,       0x21, 0x22, 0x25, 0x26, 0x27,
            0x28, 0x29, 0x2b, 0x2c, 0x2d,       0x2e, 0x31, 0x32, 0x33, 0x34,
            0x37, 0x38, 0x39, 0x3a, 0x3b,       0x3d, 0x3e, 0x3f, 0x40, 0x41,
            0x43, 0x44, 0x45, 0x46, 0x47,       0x49, 0x4a, 0x4b, 0x4c, 0x4d,
            0x4f, 0x51, 0x52, 0x53, 0x55,       0x56, 0x57, 0x58, 0x59
        };

        /// <summary>
        /// UK 版按鍵名稱陣列
        /// </summary>
        public static readonly string[] KeyNames = new string[]
        {
            "Esc", "Tab", "Caps", "Shift", "Ctrl",  "1!", "Q", "A", "\\|" , "Win",
            "2@", "W", "S", "Z", "Alt",             "3#", "E", "D", "X", "4$",
            "R", "F", "C", "5%", "T",               "G", "V", "6^", "Y", "H",
            "B", "Space", "7&", "U", "J",           "N", "8*", "I", "K", "M",
            "9(", "O", "L", ",<", "Alt",            "0)", "Ppp", ";:", ".>", "Fn",
            "-_", "[{", "'\"", "/?", "AI",          "=+", "]}", "~#", "Shift", "←",
            "BackSpace", "Enter", "↑", "↓", "Del",  "Ins", "PgUp", "PgDn", "→"
        };

        /// <summary>
        /// UK 版按鍵 X 座標
        /// </summary>
        public static readonly double[] KeyXPositions = new double[]
        {
             115d, 118d, 119d, 119d, 117d,        189d, 227.58, 246.14, 208.29, 209d,
            263d, 301d, 319.52, 282.34, 303d,     336d, 374.33, 393, 355.72, 409.96,
            447.71, 466.28, 428.12, 484, 521,     539.66, 503.5, 558, 594.5, 613.03,
            576.9, 393, 631, 668, 685.4,          650.3, 704.92, 741.2, 757.9, 722.7,
            778.9, 814.6, 831.2, 796, 850.8,      852, 888, 904.6, 870, 924.2,
            925.9, 961.4, 978, 942.8, 997.6,      1000, 1034.8, 1053, 1016, 1071,
            1073, 1112, 1142.33, 1144.33, 1218,   1218, 1218, 1218, 1218
        };

        /// <summary>
        /// UK 版按鍵 Y 座標
        /// </summary>
        public static readonly double[] KeyYPositions = new double[]
        {
             29, 102, 175, 248, 322,        29, 102, 175, 248, 322,
            29, 102, 175, 248, 322,         29, 102, 175, 248, 29,
            102, 175, 248, 29, 102,         175, 248, 29, 102, 175,
            248, 322, 29, 102, 175,         248, 29, 102, 175, 248,
            29, 102, 175, 248, 322,         29, 102, 175, 248, 322,
            29, 102, 175, 248, 322,         29, 102, 175, 248, 322,
            29, 104, 248, 322, 29,          102, 175, 248, 322
        };

        /// <summary>
        /// UK 版按鍵寬度 (單位：像素)
        /// </summary>
        public static readonly double[] KeyWidths = new double[]
        {
             46, 83, 100, 65, 65,            46, 46, 46, 46, 65,
            46, 46, 46, 46, 65,              46, 46, 46, 46, 46,
            46, 46, 46, 46, 46,              46, 46, 46, 46, 46,
            46, 428, 46, 46, 46,             46, 46, 46, 46, 46,
            46, 46, 46, 46, 46,              46, 46, 46, 46, 46,
            46, 46, 46, 46, 46,              46, 46, 46, 102, 46,
            121, 85, 46, 46, 46,             46, 46, 46, 46
        };

        /// <summary>
        /// UK 版按鍵高度
        /// 注意：Enter 向下延展
        /// </summary>
        public static readonly double[] KeyHeights = new double[]
        {
             55, 55, 55, 55, 55,               55, 55, 55, 55, 55,
            55, 55, 55, 55, 55,                55, 55, 55, 55, 55,
            55, 55, 55, 55, 55,                55, 55, 55, 55, 55,
            55, 55, 55, 55, 55,                55, 55, 55, 55, 55,
            55, 55, 55, 55, 55,                55, 55, 55, 55, 55,
            55, 55, 55, 55, 55,                55, 55, 55, 55, 55,
            55, 128, 55, 55, 55,               55, 55, 55, 55
        };
    }

    /// <summary>
    /// 按鍵選擇清單項目
    /// </summary>
    public class ComboKeyItem_UK
    {
        /// <summary>
        /// Text shown for this entry in a key selection list, taken from values such as "Esc" or
        /// "1!". KeyMapping_UK.KeyNames lists "Shift" twice (indices 3 and 58) and "Alt" twice
        /// (indices 14 and 44), so a name alone does not always identify one key.
        /// </summary>
        public string KeyName { get; set; }   // 顯示名稱: "Esc", "1!", "Q"...
        /// <summary>
        /// Hardware code for the key, from the same code set as KeyMapping_UK.RawIds; for example,
        /// 0x08 is "Q". It stays distinct where display names repeat, so it tells the two Shift
        /// entries apart (0x04 and 0x4C). SnapKeyMapping_UK stores these codes as strings like
        /// "0x08", so comparing against that table needs a conversion between the byte and text
        /// forms.
        /// </summary>
        public byte RawId { get; set; }        // Raw ID
    }

    /// <summary>
    /// Snap Key 按鍵資料（UK 版本）
    /// </summary>

    public static class SnapKeyMapping_UK
    {
        // UK 版本按鍵名稱（用於顯示）
        public static readonly string[] KeyNames = new string[]
        {
          "A",            "B",           "C",     "D",        "E",
          "F",            "G",           "H",     "I",        "J",
          "K",            "L",           "M",     "N",        "O",
          "P",            "Q",           "R",     "S",        "T",
          "U",            "V",           "W",     "X",        "Y",
          "Z",      "1!",      "2\"",    "3£",     "4$",     "5%",
          "6^",     "7&",      "8*",     "9(",     "0)",     "-_",
          "=+",     "[{",      "]}",     ";:",     "'@",     ",<",
          ".>",     "/?",      "\\|",    "#~",     "Esc",    "Tab",
          "Caps",   "Back Space",  "Enter",  "Space",   "L-Ctrl",
          "L-Shift","R-Shift", "L-Alt",  "R-Alt",   "Win",    "Menu",
          "FN",     "↑",        "←",      "↓",       "→",      "Ins",
          "Del",    "PgUp",     "PgDn"
        };

        // UK 版本 Raw Tags（用於寫入輸入）
        public static readonly string[] RawTags = new string[]
        {
            "0x09", "0x28", "0x1C", "0x15", "0x14",  "0x1B", "0x21", "0x27", "0x32", "0x2D",
            "0x33", "0x39", "0x34", "0x2E", "0x38",  "0x3E", "0x08", "0x1A", "0x0F", "0x20",
            "0x2C", "0x22", "0x0E", "0x16", "0x26",  "0x10", "0x07", "0x0D", "0x13", "0x19",
            "0x1F", "0x25", "0x2B", "0x31", "0x37",  "0x3D", "0x43", "0x49", "0x44", "0x4A",
            "0x3F", "0x45", "0x3A", "0x40", "0x46",  "0x0A", "0x4B", "0x01", "0x02", "0x03",
            "0x4F", "0x51", "0x29", "0x05", "0x04",  "0x4C", "0x11", "0x3B", "0x0B", "0x47",
            "0x41", "0x52", "0x4D", "0x53", "0x59",  "0x56", "0x55", "0x57", "0x58"
        };
    }
}

namespace RalleRix
{
    /// <summary>
    /// 按鍵映射項
    /// </summary>
    public class SnapKeyItem
    {
        /// <summary>
        /// 按鍵名稱（如 A）
        /// </summary>
        public string KeyName { get; set; }

        /// <summary>
        /// 對應十六進制值（如 0x09）
        /// </summary>
        public string RawTag { get; set; }
    }

    /// <summary>
    /// 模式鍵映射數據
    /// </summary>
    public static class SnapKeyMapping
    {
        /// <summary>
        /// 鍵名列表
        /// </summary>
        public static readonly string[] KeyNames =
        {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "1!",
            "2@",
            "3#",
            "4$",
            "5%",
            "6^",
            "7&",
            "8*",
            "9(",
            "0)",
            "-_",
            "=+",
            "[{",
            "]}",
            ";:",
            "'\"",
            ",<",
            ".>",
            "/?",
            "\\|",
            "Esc",
            "Tab",
            "Caps",
            "Back Space",
            "Enter",
            "Space",
            "L-Ctrl",
            "L-Shift",
            "R-Shift",
            "L-Alt",
            "R-Alt",
            "Win",
            "Menu",
            "FN",
            "↑",
            "←",
            "↓",
            "→",
            "Ins",
            "Del",
            "PgUp",
            "PgDn",
        };
        /// <summary>
        /// 對應十六進制值（如 0x09）
        /// </summary>
        public static readonly string[] RawTags =
        {
            "0x09" ,
            "0x28" ,
            "0x1C" ,
            "0x15" ,
            "0x14" ,
            "0x1B" ,
            "0x21" ,
            "0x27" ,
            "0x32" ,
            "0x2D" ,
            "0x33" ,
            "0x39" ,
            "0x34" ,
            "0x2E" ,
            "0x38" ,
            "0x3E" ,
            "0x08" ,
            "0x1A" ,
            "0x0F" ,
            "0x20" ,
            "0x2C" ,
            "0x22" ,
            "0x0E" ,
            "0x16" ,
            "0x26" ,
            "0x10" ,
            "0x07" ,
            "0x0D" ,
            "0x13" ,
            "0x19" ,
            "0x1F" ,
            "0x25" ,
            "0x2B" ,
            "0x31" ,
            "0x37" ,
            "0x3D" ,
            "0x43" ,
            "0x49" ,
            "0x44" ,
            "0x4A" ,
            "0x3F" ,
            "0x45" ,
            "0x3A" ,
            "0x40" ,
            "0x46" ,
            "0x50" ,
            "0x01" ,
            "0x02" ,
            "0x03" ,
            "0x4F" ,
            "0x51" ,
            "0x29" ,
            "0x05" ,
            "0x04" ,
            "0x4C" ,
            "0x11" ,
            "0x3B" ,
            "0x0B" ,
            "0x47" ,
            "0x41" ,
            "0x52" ,
            "0x4D" ,
            "0x53" ,
            "0x59" ,
            "0x56" ,
            "0x55" ,
            "0x57" ,
            "0x58",
        };

    }
}

/*
 * Property-only classes that nest fan lighting state: a BlocksFanSetting holds per-port PortData
 * entries, and each PortData holds a list of StyleSetting_BlocksFan entries plus a selected index.
 */
using System.Collections.Generic;

namespace UC_Mystic_Light
{
    public class BlocksFanSetting
    {
        public string DeviceName { get; set; }
        public bool isMBSync { get; set; }
        public string FWVersion { get; set; }
        public List<bool> SupportPort { get; set; }
        public List<int> SupportFanCount { get; set; }
        /// <summary>
        /// Nothing here keeps this index within the bounds of PortSetting, so callers must do so.
        /// </summary>
        public int PortSelectIndex { get; set; }
        public List<PortData> PortSetting { get; set; }
        public string Customize { get; set; }
    }

    public class PortData 
    {
        public int StyleSelectIndex { get; set; }
        /// <summary>
        /// Like every list property here, this is null until a caller or deserializer assigns it.
        /// </summary>
        public List<StyleSetting_BlocksFan> StyleData { get; set; }
    }

    public class StyleSetting_BlocksFan
    {
        public int StyleIndex { get; set; }
        public int LEDMode { get; set; }
        public List<ColorSetting> Color { get; set; } // led color
        public bool RGBMode { get; set; } // RGB enable flag
        public int Speed { get; set; }
        public int Brightness { get; set; }
        public int Direction { get; set; }
    }
}

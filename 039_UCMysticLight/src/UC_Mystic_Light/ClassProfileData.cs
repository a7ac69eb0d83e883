/*
 * Plain property holders for profile data: an RGB color with a toggle flag, a device name paired
 * with a selected part, and a list of Voicemod items.
 */
using System.Collections.Generic;

namespace UC_Mystic_Light
{
    public class ColorSetting
    {
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        public bool ToggleButton { get; set; }
    }

    public class DeviceSelectPart 
    {
        public string DeviceName { get; set; }
        public int SelectPart { get; set; }
    }

    public class VoicemodItemsProfileClass
    {
        public List<VoicemodItemData> VoicemodItems { get; set; }
    }
}

/*
 * Plain mutable data classes form a tree of lighting settings: a ProfileClass holds profiles and
 * favorite colors, each profile holds device settings and device part selections, and each device
 * holds style entries that may carry per-key data. No class has logic or constructors, so every
 * list and object property starts as null and must be assigned before it is read.
 */
using System.Collections.Generic;

namespace UC_Dynamic
{
    public class ProfileClass
    {
        public List<ProfileSetting> ProfileData { get; set; }
        public List<ColorSetting> FavoriteColor { get; set; }
    }

    public class ProfileSetting
    {
        public List<DeviceSetting> DeviceData { get; set; }
        public int CycleNumber { get; set; }
        public string CurrentPartTag { get; set; }
        public List<DeviceSelectPart> DeviceSelectData { get; set; }
    }

    public class DeviceSetting
    {
        public string DeviceName { get; set; }
        public int StyleSelectIndex { get; set; }
        public List<StyleSetting> StyleData { get; set; }
        public JARGBSetting JARGB_V2_Setting { get; set; }
    }

    public class StyleSetting
    {
        public int StyleIndex { get; set; }
        public EnumStyle Style { get; set; }
        public bool LEDEffect { get; set; }
        public List<ColorSetting> Color { get; set; }
        public bool RGBMode { get; set; }
        public int Speed { get; set; }
        public int Brightness { get; set; }
        public int Direction { get; set; }
        public int FadeOut { get; set; }
        /// <summary>
        /// Typed as object, so any value can be stored here and a reader must cast it back to the
        /// type it expects.
        /// </summary>
        public object Extension { get; set; }
        public PerKey_Customized_Item PerKey_Cust_Item { get; set; }
    }

    public class JARGBSetting
    {
        public JARGB_V2_CurrentMode CurrentMode { get; set; }
        public JARGB_V2_PageState PageState { get; set; }
        public List<LED_Setting> Info { get; set; }
        /// <summary>
        /// Basic and Advance are typed as object, like StyleSetting.Extension, so readers must cast
        /// them.
        /// </summary>
        public object Basic { get; set; }
        public object Advance { get; set; }
    }

    public class PerKey_Customized_Item
    {
        public int Cust_StyleSelectedIndex { get; set; }
        public List<PerKey_StyleItem> List_StyleItem { get; set; }
        public List<Class_PerKey.PerKey_KeySetting> List_PerKey_KeySetting { get; set; }
    }

    public class PerKey_StyleItem
    {
        public EnumStyle Style { get; set; }
        /// <summary>
        /// These are doubles, unlike the int Brightness and Speed of StyleSetting, so values moved
        /// between the two types need an explicit conversion.
        /// </summary>
        public double Brightness { get; set; }
        public double LightSpeed { get; set; }
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; }
        public byte WaveMode { get; set; }
        public byte WaveDirection { get; set; }
        public List<ColorSetting> ColorBall_RGB { get; set; }
    }


    public class ColorSetting
    {
        /// <summary>
        /// The channels are plain ints and nothing in this class limits their values.
        /// </summary>
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        public bool ToggleButton { get; set; }
    }

    public class DeviceSelectPart
    {
        /// <summary>
        /// Ties to a DeviceSetting only through this name string, since the model holds no
        /// reference between the two.
        /// </summary>
        public string DeviceName { get; set; }
        public int SelectPart { get; set; }
    }
}

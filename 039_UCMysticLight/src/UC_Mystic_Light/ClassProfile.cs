using System;
using System.Collections.Generic;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Root of a saved settings file. Every member is a plain public property so the serialiser can
    /// write and rebuild it; a property missing from a file is left at its default, so lists can be
    /// null after loading.
    /// </summary>
    public class ProfileClass 
    {
        /// <summary>
        /// One entry per saved profile; each profile keeps its own device list and fan settings.
        /// </summary>
        public List<ProfileSetting> ProfileData { get; set; }
        public List<ColorSetting> FavoriteColor { get; set; }
        public VoicemodProfileSetting VoicemodProfileData { get; set; }
    }

    /// <summary>
    /// A single profile: the lighting of every device plus which part of each device is selected.
    /// </summary>
    public class ProfileSetting
    {
        public List<DeviceSetting> DeviceData { get; set; }
        /// <summary>
        /// Kept as a string tag, so it must match the tag text used when the profile was written.
        /// </summary>
        public string CurrentPartTag { get; set; }
        public List<DeviceSelectPart> DeviceSelectData { get; set; }
        public BlocksFanSetting BlocksFanData { get; set; }
    }

    /// <summary>
    /// Lighting of one device within a profile.
    /// </summary>
    public class DeviceSetting 
    {
        public string DeviceName { get; set; } //Device name
        /// <summary>
        /// Position in StyleData, so it is only meaningful while StyleData keeps the same order and
        /// length.
        /// </summary>
        public int StyleSelectIndex { get; set; } //style select
        public List<StyleSetting> StyleData { get; set; } //one part style setting
        public JARGBSetting JARGB_V2_Setting { get; set; } //customized setting
        /// <summary>
        /// A single byte, so versions are stored as values from 0 to 255.
        /// </summary>
        public byte FW { get; set; } //keyboard FW version
    }
    
    /// <summary>
    /// Effect settings for one lighting part of a device.
    /// </summary>
    public class StyleSetting
    {
        /// <summary>
        /// Starts as true, so a setting created in code or loaded without this field applies to all
        /// parts.
        /// </summary>
        public bool SelectAll { get; set; } = true;
        public int StyleIndex { get; set; } //style index
        public EnumStyle Style { get; set; } //style 
        public bool LEDEffect { get; set; } // enable led control
        public List<ColorSetting> Color { get; set; } // led color
        public bool RGBMode { get; set; } // RGB enable flag
        public int Speed { get; set; } //Light Speed 
        public int Brightness { get; set; } //Brightness %
        public int CycleNumber {get;set;} //Cycle Number
        public int Direction { get; set; } //Light Direction
        public int WaveMode { get; set; } //wave direction mode
        public int FadeOut { get; set; } //Fade Out mode
        public int WaveLength { get; set; } //wave length
        public int Color2Index { get; set; } //current color2 index
        /// <summary>
        /// Typed as object, so the serialiser keeps no concrete layout type; code reading it back
        /// must convert it to the layout it expects.
        /// </summary>
        public object Extension { get; set; } //custom layout

        public PerKey_Customized_Item PerKey_Cust_Item { get; set; } //perkey customized item
        public Device_Customized_Setting Device_Customized_Setting { get; set; } //device customized item 
    }

    /// <summary>
    /// Settings for the customised V2 mode, kept apart from the plain style list.
    /// </summary>
    public class JARGBSetting
    {
        public JARGB_V2_CurrentMode CurrentMode { get; set; }
        public JARGB_V2_PageState PageState { get; set; }
        public List<LED_Setting> Info { get; set; } //customized basic and advance setting.
        /// <summary>
        /// Basic and Advance are typed as object for the same reason as Extension and need
        /// converting after loading.
        /// </summary>
        public object Basic { get; set; } //basic mode setting
        public object Advance { get; set; }//advance mode setting
    }

    /// <summary>
    /// Per-key layout: style items, plus the setting of each key that points at them.
    /// </summary>
    public class PerKey_Customized_Item
    {
        /// <summary>
        /// Position in List_StyleItem.
        /// </summary>
        public int Cust_StyleSelectedIndex { get; set; }
        public List<PerKey_StyleItem> List_StyleItem { get; set; }
        public List<Class_PerKey.PerKey_KeySetting> List_PerKey_KeySetting { get; set; }
    }

    public class PerKey_StyleItem
    {
        public EnumStyle Style { get; set; } //style
        public double Brightness { get; set; } //Brightness %
        public double LightSpeed { get; set; } //Light Speed
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; } //wave length
        public byte WaveMode { get; set; } //wave direction mode
        public byte WaveDirection { get; set; } //Light Direction
        public List<ColorSetting> ColorBall_RGB { get; set; }
    }

    /// <summary>
    /// Per-zone custom layout of a device.
    /// </summary>
    public class Device_Customized_Setting
    {
        public int Cust_StyleSelectedIndex { get; set; } //current cust style index
        public List<Class_StyleItem> List_StyleItem { get; set; } //cust style item
        public List<Class_KeySetting> List_KeySetting { get; set; } //cust key setting
        /// <summary>
        /// Selects which zone the style combo box entries apply to.
        /// </summary>
        public int ZoneIndex { get; set; } //current LED zone index
        /// <summary>
        /// One entry per LED zone, each keeping its own style choice and items.
        /// </summary>
        public List<Cust_Style_ComboBox> List_Cust_Style_ComboBox { get; set; } //combobox style item
    }

    public class Class_StyleItem
    {
        public EnumStyle Style { get; set; } //style
        public double Brightness { get; set; } //Brightness %
        public double LightSpeed { get; set; } //Light Speed
        public double Center_X { get; set; } //X mode center point
        public double Center_Y { get; set; } //Y mode center point
        public double WaveLenth { get; set; } //wave length
        public byte WaveMode { get; set; } //wave direction mode
        public byte WaveDirection { get; set; } //Light Direction
        public List<ColorSetting> ColorBall_RGB { get; set; } //led color
    }

    /// <summary>
    /// Setting of one key or LED in a device custom layout.
    /// </summary>
    public class Class_KeySetting
    {
        /// <summary>
        /// The LED's position in the drawing order, distinct from KeyIndex, which is the hardware
        /// key number.
        /// </summary>
        public int index { get; set; } //LED order
        public byte KeyIndex { get; set; } //Key index
        public bool isKeySelected { get; set; } //This key is selected flag
        public EnumStyle LEDStyle { get; set; } //style
        public double LightSpeed { get; set; } //Light Speed
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; } //wave length
        public byte WaveMode { get; set; } //wave direction mode
        public byte WaveDirection { get; set; } //Light Direction
        public List<ColorSetting> ColorBall_RGB { get; set; }
        public int Group { get; set; }
    }

    public class Cust_Style_ComboBox
    {
        public EnumStyle LEDStyle { get; set; } //one of all LED zone style
        public int Cust_StyleSelectedIndex { get; set; } //customized style index
        public List<Customized_StyleItem> List_StyleItem { get; set; } //one of all LED zone style item
    }

    public class Customized_StyleItem
    {
        public EnumStyle Style { get; set; } //style
        public bool RGBMode { get; set; } //RGB mode flag
        public double Brightness { get; set; } //Brightness %
        public double LightSpeed { get; set; } //Light Speed
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; } //wave length
        public byte WaveMode { get; set; } //wave mode
        public byte WaveDirection { get; set; } //Light Direction
        public List<ColorSetting> ColorBall_RGB { get; set; }
    }

    public class Customized_KeySetting
    {
        public int Index { get; set; } //LED order
        public string Name { get; set; } //Key name string
        public byte KeyIndex { get; set; } //LED index number
        public bool isKeySelected { get; set; } //This key is selected flag
        public EnumStyle LEDStyle { get; set; } //style
        public double LightSpeed { get; set; } //Light Speed
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; } //wave length
        public byte WaveMode { get; set; } //wave direction mode
        public byte WaveDirection { get; set; } //Light Direction
        public List<ColorSetting> ColorBall_RGB { get; set; } //LED color setting R G B
        public int Group { get; set; }
    }
    
    /// <summary>
    /// Lighting used while the voice changer is active, stored apart from the normal profiles so
    /// both can be kept.
    /// </summary>
    public class VoicemodProfileSetting
    {
        public List<DeviceSetting> DeviceData { get; set; }
        public bool VoicemodEnable { get; set; }
        /// <summary>
        /// Position of the chosen voice item.
        /// </summary>
        public int CurrentItem { get; set; }
    }

    public class VoicemodItemData
    {
        public string Name { get; set; }
        public string Icon { get; set; }
    }
}

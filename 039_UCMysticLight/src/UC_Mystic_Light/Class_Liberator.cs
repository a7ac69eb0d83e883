/*
 * Holds the lighting state for a light strip with one or two zones: per-instance zone bytes, a
 * LedSettingData record and six LED_CustomData slots, plus static profile lists, shape paths and
 * zone data that every instance shares. The nested classes form a tree that runs from zone lists
 * through ZoneItem and StyleItem down to ColorBall_RGB colours. DeepCopy clones that tree so a
 * profile can be edited apart from its source. LED_Custom_Group holds only nulls until
 * SetProfileStyle_Customize fills it, so that call must come before any slot is read.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;

namespace UC_Mystic_Light
{
    public class Class_Liberator
    {
        #region
        public byte Device_Num = 1; //一般情況下為1，舊的兩分區燈條情況下為2
        public byte LED_Zone1 = 0;
        public byte LED_Zone2 = 0;
        public byte LED_Zone1_init = 0;
        public byte LED_Zone2_init = 0;
        public byte LED_Zone1_Style = 0;
        public byte LED_Zone2_Style = 0;

        /// <summary>
        /// Both profile lists are static, so every instance shares them, and they start as null
        /// rather than empty; code that reads them before they are assigned must check for null.
        /// </summary>
        public static List<List<ZoneItem>> List_Profile1 = null;
        public static List<List<ZoneItem>> List_Profile2 = null;
 
        public LedSettingData ledSetting = new LedSettingData();
        /// <summary>
        /// Static, and created empty when the class loads, unlike the two lists above, so items can
        /// be added without a null check.
        /// </summary>
        public static List<List<ZoneItem>> List_Profile_Zone = new List<List<ZoneItem>>();

        /// <summary>对自定义风格的区域进行颜色或样式的调整。</summary>
        public static List<Path> List_Zone_Path = new List<Path>();

        /// <summary>
        /// Static and shared; its Zone_1_Data and Zone_2_Data start as null because ZoneData
        /// declares no initialisers.
        /// </summary>
        public static ZoneData List_ZoneData = new ZoneData();
       
        /// <summary>
        /// The six slots are null until SetProfileStyle_Customize runs, and reading a slot's fields
        /// before then throws NullReferenceException.
        /// </summary>
        public LED_CustomData[] LED_Custom_Group = new LED_CustomData[6];
        #endregion

        /// <summary>
        /// Replaces all six slots with new LED_CustomData objects, so earlier custom values are
        /// discarded and every slot goes back to the defaults declared in LED_CustomData.
        /// </summary>
        public void SetProfileStyle_Customize()
        {
            //增加自定义 预设配置样式
            for (int i = 0; i < 6; i++)
            {
                LED_Custom_Group[i] = new LED_CustomData();
            }
        }

        #region
        /// <summary>
        /// Builds new objects at every level (zone lists, ZoneItem, StyleItem and ColorBall_RGB),
        /// so changing the copy's lists or objects never changes the original. The ShowName string
        /// is assigned directly, which does no harm because strings are immutable. An empty outer
        /// list returns an empty list. A null original, a null List_StyleItem or a null
        /// ColorBall_RGB list throws NullReferenceException at the matching foreach. Example: one
        /// zone list holding one zone with two styles of three colours each yields 1 list, 1
        /// ZoneItem, 2 StyleItems and 6 new colour objects.
        /// </summary>
        public static List<List<ZoneItem>> DeepCopy(List<List<ZoneItem>> original)
        {
            List<List<ZoneItem>> copy = new List<List<ZoneItem>>();
            foreach (List<ZoneItem> zoneList in original)
            {
                List<ZoneItem> zoneListCopy = new List<ZoneItem>();
                foreach (ZoneItem zone in zoneList)
                {
                    ZoneItem zoneCopy = new ZoneItem
                    {
                        Index = zone.Index,
                        ShowName = zone.ShowName,
                        IsSelected = zone.IsSelected,
                        StyleSelectedIndex = zone.StyleSelectedIndex,
                        List_StyleItem = new List<StyleItem>()
                    };
                    foreach (StyleItem style in zone.List_StyleItem)
                    {
                        StyleItem styleCopy = new StyleItem
                        {
                            Style = style.Style,
                            Brightness = style.Brightness,
                            LightSpeed = style.LightSpeed,
                            WaveLenth = style.WaveLenth,
                            WaveMode = style.WaveMode,
                            Direction = style.Direction,
                            ColorBall_RGB = new List<ColorBall_RGB>()
                        };
                        foreach (ColorBall_RGB color in style.ColorBall_RGB)
                        {
                            styleCopy.ColorBall_RGB.Add(new ColorBall_RGB
                            {
                                R = color.R,
                                G = color.G,
                                B = color.B,
                                ToggleButton = color.ToggleButton
                            });
                        }
                        zoneCopy.List_StyleItem.Add(styleCopy);
                    }
                    zoneListCopy.Add(zoneCopy);
                }
                copy.Add(zoneListCopy);
            }
            return copy;
        }
        #endregion

        /// <summary>
        /// Numbers the styles from Off = 0 to Customize = 5; LedSettingData stores these values as
        /// plain ints in style and Customize_style.
        /// </summary>
        public enum enum_Style
        {
            Off = 0,
            Steady = 1,
            Breathing = 2,
            ColorCycle = 3,
            Wave = 4,
            Customize = 5
        }
        /// <summary>
        /// ColorRGB has no initialiser, so it stays null until it is assigned, while the numeric
        /// fields start with the defaults shown.
        /// </summary>
        public class LedSettingData
        {
            public int DeviceZone = 0;
            public int style = (int)enum_Style.Wave;    //默认是波浪风格
            public int Customize_style = (int)enum_Style.Wave; //默认是波浪风格

            public List<ColorSetting> ColorRGB { get; set; }

            public int brightness = 3;  //默认亮度是50%
            public int speed = 6;   //默认速度是50%
            public int direction = 1;
            public bool RGBToggle = true;
            public byte DeviceNum = 1;
        }
        /// <summary>色标</summary>
        public class ColorSetting
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
       /// <summary>区域对象</summary>
        public class ZoneItem
        {
            /// <summary>第几个分区</summary>
            public int Index { get; set; }
            public string ShowName { get; set; }
            /// <summary>是否被选中</summary>
            public bool IsSelected { get; set; }
            /// <summary>风格对象列表</summary>
            public List<StyleItem> List_StyleItem { get; set; }
            /// <summary>风格选项</summary>
            public int StyleSelectedIndex { get; set; }
        }

        /// <summary>风格对象</summary>
        public class StyleItem
        {
            /// <summary>风格类型,上下文关联的</summary>
            public EnumStyle Style { get; set; }
            /// <summary>亮度</summary>
            public double Brightness { get; set; }
            /// <summary>速度</summary>
            public double LightSpeed { get; set; }
            /// <summary>波长</summary>
            public double WaveLenth { get; set;}
            /// <summary>类型,</summary>
            public byte WaveMode { get; set; }
            /// <summary>方向,YOYO 方向相反</summary>
            public byte Direction { get; set; }
            /// <summary>色标列表</summary>
            public List<ColorBall_RGB> ColorBall_RGB { get; set; }
        }

        /// <summary>颜色球对象</summary>
        public class ColorBall_RGB
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public bool ToggleButton { get; set; }
        }
        /// <summary>区域对象</summary>
        public class ZoneData
        {
            public Byte Zone_1 { get; set; }
            public Byte Zone_2 { get; set; }
            public LED_CustomData Zone_1_Data { get; set; }
            public LED_CustomData Zone_2_Data { get; set; }
        }
        public class LED_Style_CustomData
        {
            public byte Speed;
            public byte Dir;
            public byte R;
            public byte G;
            public byte B;
            public byte RGB;
            public byte Brightness;
        }
        /// <summary>
        /// Field initialisers run on each construction, so every instance gets its own four
        /// LED_Style_CustomData objects, and editing one slot's SteadyData never affects another
        /// slot. ColorCycleData and WaveData start with RGB = 1, while SteadyData and BreathData
        /// start with 0.
        /// </summary>
        public class LED_CustomData
        {
            public LED_Style_CustomData SteadyData = new LED_Style_CustomData() 
            {
                Speed=0xff, 
                Dir=0, 
                R=0xff, 
                G=0, 
                B=0,
                RGB=0,
                Brightness=0xff
            };
            public LED_Style_CustomData BreathData=new LED_Style_CustomData() 
            {
                Speed=0x4, 
                Dir=0, 
                R=0xff, 
                G=0, 
                B=0, 
                RGB=0, 
                Brightness=0xff
            };
            public LED_Style_CustomData ColorCycleData=new LED_Style_CustomData() 
            {
                Speed = 0x4, 
                Dir=0, 
                R=0xff, 
                G=0, 
                B=0, 
                RGB=1,
                Brightness=0xff
            };
            public LED_Style_CustomData WaveData=new LED_Style_CustomData() 
            {
                Speed=0x3, 
                Dir=1, 
                R=0xff, 
                G=0, 
                B=0, 
                RGB=1,
                Brightness=0xff
            };
        }
        /// <summary>
        /// All is 0, followed by Zone1 = 1 and Zone2 = 2.
        /// </summary>
        /// <summary>The index of each style in a zone's style list, Off last.</summary>
        public enum LED_Style
        {
            /// <summary>
            /// The numbering runs from Steady = 0 to Off = 4, unlike enum_Style where Off is 0 and
            /// Steady is 1, so a value cannot be cast from one enum to the other without a mapping.
            /// </summary>
            Steady,
            Breath,
            ColorCycle,
            Wave,
            Off
        }
        public enum EnumDeviceZone
        {
            All=0,
            Zone1,
            Zone2,
        }
    }
}

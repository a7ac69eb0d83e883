/*
 * Keeps the lighting state for one device: an eight-colour palette with a style, a brightness and
 * a speed, a fixed table of named nine-byte command frames, and a table saying which styles accept
 * brightness, speed and colour. M99Pro_SetCust flattens a palette into a comma-separated string of
 * 24 numbers, and SetCustColor parses such a string back into this instance's palette. The nested
 * enum_Style and LedSettingData hide the same names brought in from Class_Liberator by the using
 * static import, so inside this class those names mean the local types.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using static UC_Mystic_Light.Class_Liberator;

namespace UC_Mystic_Light
{
    public class Class_M99Pro
    {
        #region
        internal class RGB
        {
            /// <summary>
            /// The fields are mutable, so palette entries are changed in place rather than
            /// replaced.
            /// </summary>
            internal byte R;
            internal byte G;
            internal byte B;

            public RGB() { }
            public RGB(byte r, byte g, byte b)
            {
                R = r;
                G = g;
                B = b;
            }
        }

        internal class LedSettingData
        {
            /// <summary>
            /// Eight entries, the count that both M99Pro_SetCust and SetCustColor assume with their
            /// fixed loop of 8.
            /// </summary>
            internal RGB[] rgbs = new RGB[]
            {
                new RGB(255,0,0),
                new RGB(0,255,0),
                new RGB(0,0,255),
                new RGB(255,255,0),
                new RGB(255,0,255),
                new RGB(0,255,255),
                new RGB(255,128,0),
                new RGB(255,255,255)
            };
            /// <summary>
            /// enum_Style here resolves to Class_M99Pro.enum_Style, so the default is Wave = 4 on
            /// this class's numbering.
            /// </summary>
            internal int style = (int)enum_Style.Wave;
            internal int brightness = 10;  //默认亮度
            internal int speed = 3;   //默认速度

            /// <summary>
            /// Writes the same colour into each of the eight entries in place without creating new
            /// RGB objects, so any reference held to an entry sees the change.
            /// </summary>
            internal void SetAllRgb(byte r, byte g, byte b)
            {
                for (int i = 0; i < rgbs.Length; i++)
                {
                    rgbs[i].R = r;
                    rgbs[i].G = g;
                    rgbs[i].B = b;
                }
            }
        }
        #endregion

        internal RGB single = new RGB(255,0,0);

        /// <summary>
        /// Frames are looked up by name. Each style that StyleInfo marks as speed-adjustable
        /// (Breathing, Neon, Wave, Trailing, CyclicTrailing, YOYO, Marbles) has five keys suffixed
        /// _S0 to _S4. Off, Standard, KeyReaction, Slide and FlyingStar have one key each, and
        /// Led_Apply and Led_Rgb match no style. Every frame is nine bytes long. The dictionary
        /// indexer throws KeyNotFoundException for a name that is not listed.
        /// </summary>
        private readonly Dictionary<string, byte[]> cmds = new Dictionary<string, byte[]> 
        {
            ["Led_Apply"] = new byte[] { 0x00, 0x27, 0x2C, 0x6D, 0x02, 0x38, 0x4A, 0xBC, 0xD6 },
            ["Led_Rgb"] = new byte[] { 0x00, 0x27, 0x2A, 0x8D, 0xFF, 0xE8, 0x85, 0x86, 0x36 },
            ["Led_Off"] = new byte[] { 0x00, 0x27, 0x2B, 0x65, 0xFF, 0xE8, 0x2D, 0x86, 0x76 },
            ["Led_Standard"] = new byte[] { 0x00, 0x27, 0x2B, 0x75, 0xFF, 0xF0, 0x2D, 0x9D, 0x6E },
            ["Led_Breathing_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x45, 0xFF, 0xF8, 0x2D, 0x96, 0x76 },
            ["Led_Breathing_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x5D, 0xFF, 0xF8, 0x2D, 0x96, 0x7E },
            ["Led_Breathing_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x55, 0xFF, 0xF8, 0x2D, 0x96, 0x86 },
            ["Led_Breathing_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x2D, 0xFF, 0xF8, 0x2D, 0x96, 0x8E },
            ["Led_Breathing_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x25, 0xFF, 0xF8, 0x2D, 0x96, 0x96 },
            ["Led_Neon_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x75, 0xFF, 0x00, 0x32, 0x3E, 0x76 },
            ["Led_Neon_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x4D, 0xFF, 0x00, 0x32, 0x3E, 0x7E },
            ["Led_Neon_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x45, 0xFF, 0x00, 0x32, 0x3E, 0x86 },
            ["Led_Neon_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x5D, 0xFF, 0x00, 0x32, 0x3E, 0x8E },
            ["Led_Neon_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x55, 0xFF, 0x00, 0x32, 0x3E, 0x96 },
            ["Led_Wave_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x4D, 0xFF, 0xC8, 0x32, 0x3E, 0x76 },
            ["Led_Wave_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x45, 0xFF, 0xC8, 0x32, 0x3E, 0x7E },
            ["Led_Wave_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x5D, 0xFF, 0xC8, 0x32, 0x3E, 0x86 },
            ["Led_Wave_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x55, 0xFF, 0xC8, 0x32, 0x3E, 0x8E },
            ["Led_Wave_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x2D, 0xFF, 0xC8, 0x32, 0x3E, 0x96 },

            ["Led_KeyReaction"] = new byte[] { 0x00, 0x27, 0x2B, 0x55, 0xFF, 0xD0, 0x2D, 0x9D, 0x6E },

            ["Led_Trailing_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x05, 0xFF, 0xD8, 0x2D, 0x96, 0x96 },
            ["Led_Trailing_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x0D, 0xFF, 0xD8, 0x2D, 0x96, 0x8E },
            ["Led_Trailing_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x35, 0xFF, 0xD8, 0x2D, 0x96, 0x86 },
            ["Led_Trailing_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x3D, 0xFF, 0xD8, 0x2D, 0x96, 0x7E },
            ["Led_Trailing_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x25, 0xFF, 0xD8, 0x2D, 0x96, 0x76 },

            ["Led_CyclicTrailing_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x1D, 0xFF, 0xE0, 0x2D, 0x96, 0x96 },
            ["Led_CyclicTrailing_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x05, 0xFF, 0xE0, 0x2D, 0x96, 0x8E },
            ["Led_CyclicTrailing_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x0D, 0xFF, 0xE0, 0x2D, 0x96, 0x86 },
            ["Led_CyclicTrailing_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x35, 0xFF, 0xE0, 0x2D, 0x96, 0x7E },
            ["Led_CyclicTrailing_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x3D, 0xFF, 0xE0, 0x2D, 0x96, 0x76 },

            ["Led_Slide"] = new byte[] { 0x00, 0x27, 0x2B, 0x25, 0xFF, 0x28, 0x2D, 0x95, 0x6E },

            ["Led_YOYO_S0"] = new byte[] { 0x00, 0x27, 0x2D, 0x35, 0xFF, 0x30, 0x2F, 0x9D, 0x6E },
            ["Led_YOYO_S1"] = new byte[] { 0x00, 0x27, 0x2D, 0xB5, 0xFF, 0x30, 0x2C, 0x1D, 0x6E },
            ["Led_YOYO_S2"] = new byte[] { 0x00, 0x27, 0x2A, 0x35, 0xFF, 0x30, 0x2C, 0x9D, 0x6E },
            ["Led_YOYO_S3"] = new byte[] { 0x00, 0x27, 0x2A, 0xB5, 0xFF, 0x30, 0x2D, 0x1D, 0x6E },
            ["Led_YOYO_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x35, 0xFF, 0x30, 0x2D, 0x9D, 0x6E },

            ["Led_Marbles_S0"] = new byte[] { 0x00, 0x27, 0x2B, 0x1D, 0xFF, 0x38, 0x2D, 0x6D, 0x6E },
            ["Led_Marbles_S1"] = new byte[] { 0x00, 0x27, 0x2B, 0x05, 0xFF, 0x38, 0x2D, 0xA5, 0x6E },
            ["Led_Marbles_S2"] = new byte[] { 0x00, 0x27, 0x2B, 0x0D, 0xFF, 0x38, 0x2D, 0x9D, 0x6E },
            ["Led_Marbles_S3"] = new byte[] { 0x00, 0x27, 0x2B, 0x35, 0xFF, 0x38, 0x2D, 0x95, 0x6E },
            ["Led_Marbles_S4"] = new byte[] { 0x00, 0x27, 0x2B, 0x3D, 0xFF, 0x38, 0x2D, 0x8D, 0x6E },

            ["Led_FlyingStar"] = new byte[] { 0x00, 0x27, 0x2B, 0x05, 0xFF, 0x40, 0x2D, 0x9D, 0x6E },
        };

        /// <summary>
        /// Values run from Off = 0 to FlyingStar = 11 in declaration order, and styles are stored
        /// as plain ints, so inserting a member in the middle shifts the meaning of every stored
        /// value after it.
        /// </summary>
        internal enum enum_Style
        {
            Off = 0,
            Standard,
            Breathing,
            Neon,
            Wave,
            KeyReaction,
            Trailing,
            CyclicTrailing,
            Slide,
            YOYO,
            Marbles,
            FlyingStar,
        }

        internal class StyleParameterInfo
        {
            /// <summary>
            /// 是否支持亮度调节
            /// </summary>
            internal bool isSupport_Brightness;

            /// <summary>
            /// 是否支持速度调节
            /// </summary>
            internal bool isSupport_Speed;

            /// <summary>
            /// 是否支持颜色调节
            /// </summary>
            internal bool isSupport_Color;

            public StyleParameterInfo() { }

            public StyleParameterInfo(bool _Brightness, bool _Speed, bool _Color)
            {
                isSupport_Brightness = _Brightness;
                isSupport_Speed = _Speed;
                isSupport_Color = _Color;
            }
        }

        /// <summary>
        /// Has one entry for each of the twelve enum_Style members, keyed by the int value, so a
        /// style number outside 0 to 11 has no entry. Example: Neon and Wave allow only speed,
        /// while Standard allows brightness and colour but not speed.
        /// </summary>
        private readonly Dictionary<int, StyleParameterInfo> StyleInfo = new Dictionary<int, StyleParameterInfo>
        {
            //                        0 亮度、1 速度、2 颜色
            [(int)enum_Style.Off] = new StyleParameterInfo(false, false, false),
            [(int)enum_Style.Standard] = new StyleParameterInfo(true, false, true),
            [(int)enum_Style.Breathing] = new StyleParameterInfo(true, true, true),
            [(int)enum_Style.Neon] = new StyleParameterInfo(false, true, false),
            [(int)enum_Style.Wave] = new StyleParameterInfo(false, true, false),
            [(int)enum_Style.KeyReaction] = new StyleParameterInfo(true, false, true),
            [(int)enum_Style.Trailing] = new StyleParameterInfo(true, true, true),
            [(int)enum_Style.CyclicTrailing] = new StyleParameterInfo(true, true, true),
            [(int)enum_Style.Slide] = new StyleParameterInfo(true, false, true),
            [(int)enum_Style.YOYO] = new StyleParameterInfo(true, true, true),
            [(int)enum_Style.Marbles] = new StyleParameterInfo(true, true, true),
            [(int)enum_Style.FlyingStar] = new StyleParameterInfo(true, false, true)
        };

        /// <summary>
        /// This is Class_M99Pro.LedSettingData, not Class_Liberator.LedSettingData, because the
        /// nested type takes precedence over the using static import.
        /// </summary>
        internal LedSettingData ledSetting = new LedSettingData();

        /// <summary>
        /// RGB 开关切换
        /// </summary>
        public bool RGBToggle = false;

        /// <summary>
        /// 将所有RGB颜色拼接为字符串  "R,G,B,R,G,B"
        /// </summary>
        public string M99Pro_SetCust()
        {
            // Reads the palette of Multimedia.Device_M99Pro rather than this instance's palette,
            // so the result reflects that object even when the method is called on another
            // Class_M99Pro. With the default palette the loop builds
            // "255,0,0,0,255,0,...,255,255,255,", and the trailing comma is then removed, leaving
            // 24 numbers joined by 23 commas.
            string output = "";
            // The bound is fixed at 8, so a palette shorter than eight entries would throw
            // IndexOutOfRangeException.
            for (uint i = 0; i < 8; i++)
            {
                output += Multimedia.Device_M99Pro.ledSetting.rgbs[i].R.ToString() + ","
                            + Multimedia.Device_M99Pro.ledSetting.rgbs[i].G.ToString() + "," + Multimedia.Device_M99Pro.ledSetting.rgbs[i].B.ToString() + ",";
            }
            if (output.Length > 0)
            {
                output = output.Remove(output.Length - 1, 1);
            }
            return output;
        }

        /// <summary>
        /// 执行写入颜色
        /// </summary>
        public void SetCustColor(string info)
        {
            // Writes into this instance's palette and reads the same format M99Pro_SetCust
            // produces. Entry i takes fields 3i, 3i+1 and 3i+2, so entry 2 reads fields 6, 7 and
            // 8. At least 24 fields are needed, otherwise IndexOutOfRangeException is thrown;
            // fields after the 24th are ignored, and a null info throws NullReferenceException.
            string[] ColorInfo = info.Split(',');
            for (uint i = 0; i < 8; i++)
            {
                // Convert.ToByte throws FormatException for text that is not a number, including
                // an empty field from ",,", and OverflowException for values outside 0 to 255.
                // Entries written before the failing field keep their new values, so a bad string
                // can leave the palette partly updated.
                this.ledSetting.rgbs[i].R = Convert.ToByte(ColorInfo[i * 3]);
                this.ledSetting.rgbs[i].G = Convert.ToByte(ColorInfo[i * 3 + 1]);
                this.ledSetting.rgbs[i].B = Convert.ToByte(ColorInfo[i * 3 + 2]);
            }
        }
    }
}

/*
 * Gives every mappable controller input a numeric profile index and translates between those
 * indices and the string names used for them. The constants run from 0x01 to 0x23, with 0xFF
 * reserved for an input that has nothing assigned. KeyIndexMappings pairs one name with each
 * constant. The two static methods look names up in either direction, falling back to an empty
 * string or to the unassigned index when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Profiles
{
    public class KeyMapDefine
    {
        /// <summary>
        /// Every value fits in one byte, and no two of these constants share a value, which lets
        /// GetKey treat the table as one-to-one.
        /// </summary>
        public const int PROFILE_INDEX_UP = 0x01;
        public const int PROFILE_INDEX_DOWN = 0x02;
        public const int PROFILE_INDEX_LEFT = 0x03;
        public const int PROFILE_INDEX_RIGHT = 0x04;
        public const int PROFILE_INDEX_L1 = 0x05;
        public const int PROFILE_INDEX_R1 = 0x06;
        public const int PROFILE_INDEX_L3 = 0x07;
        public const int PROFILE_INDEX_R3 = 0x08;
        public const int PROFILE_INDEX_CRO = 0x09;
        public const int PROFILE_INDEX_CIR = 0x0A;
        public const int PROFILE_INDEX_SQU = 0x0B;
        public const int PROFILE_INDEX_TRI = 0x0C;
        public const int PROFILE_INDEX_PS = 0x0D;
        public const int PROFILE_INDEX_SEL = 0x0E;
        public const int PROFILE_INDEX_STA = 0x0F;
        public const int PROFILE_INDEX_CAMERA = 0x10;
        public const int PROFILE_INDEX_FL1 = 0x11;
        public const int PROFILE_INDEX_FR1 = 0x12;
        public const int PROFILE_INDEX_L2 = 0x13;
        public const int PROFILE_INDEX_R2 = 0x14;
        public const int PROFILE_INDEX_LSTICK_UP = 0x15;
        public const int PROFILE_INDEX_LSTICK_DOWN = 0x16;
        public const int PROFILE_INDEX_LSTICK_LEFT = 0x17;
        public const int PROFILE_INDEX_LSTICK_RIGHT = 0x18;
        public const int PROFILE_INDEX_RSTICK_UP = 0x19;
        public const int PROFILE_INDEX_RSTICK_DOWN = 0x1A;
        public const int PROFILE_INDEX_RSTICK_LEFT = 0x1B;
        public const int PROFILE_INDEX_RSTICK_RIGHT = 0x1C;
        public const int PROFILE_INDEX_DPAD_UP_LEFT = 0x1D;
        public const int PROFILE_INDEX_DPAD_UP_RIGHT = 0x1E;
        public const int PROFILE_INDEX_DPAD_DOWN_LEFT = 0x1F;
        public const int PROFILE_INDEX_DPAD_DOWN_RIGHT = 0x20;
        public const int PROFILE_INDEX_SCREEN_SHOT = 0x21;
        public const int PROFILE_INDEX_SCREEN_RECORDING = 0x22;
        public const int PROFILE_INDEX_LAUNCH_APP = 0x23;

        /// <summary>
        /// Marks an input with nothing assigned; it sits at 0xFF, outside the 0x01 to 0x23 range of
        /// real inputs, and GetKeyIndex returns it for any unknown name.
        /// </summary>
        public const int PROFILE_INDEX_NC = 0xFF;


        /// <summary>
        /// Keys are matched with the dictionary's default case-sensitive ordinal comparison, so
        /// "up" is not found while "Up" is. Some names differ from their constant: "Home" maps to
        /// PROFILE_INDEX_PS, so GetKeyIndex("PS") yields 0xFF.
        /// </summary>
        public static readonly Dictionary<string, int> KeyIndexMappings = new Dictionary<string, int>
        {
            { "Up", PROFILE_INDEX_UP },
            { "Left", PROFILE_INDEX_LEFT },
            { "Down", PROFILE_INDEX_DOWN },
            { "Right", PROFILE_INDEX_RIGHT },
            { "L1", PROFILE_INDEX_L1 },
            { "R1", PROFILE_INDEX_R1 },
            { "L3", PROFILE_INDEX_L3 },
            { "R3", PROFILE_INDEX_R3 },
            { "CRO", PROFILE_INDEX_CRO },
            { "CIR", PROFILE_INDEX_CIR },
            { "SQU", PROFILE_INDEX_SQU },
            { "TRI", PROFILE_INDEX_TRI },
            { "Home", PROFILE_INDEX_PS },
            { "SEL", PROFILE_INDEX_SEL },
            { "STA", PROFILE_INDEX_STA },
            { "Camera", PROFILE_INDEX_CAMERA },
            { "FL1", PROFILE_INDEX_FL1 },
            { "FR1", PROFILE_INDEX_FR1 },
            { "L2", PROFILE_INDEX_L2 },
            { "R2", PROFILE_INDEX_R2 },
            { "LSDown", PROFILE_INDEX_LSTICK_DOWN },
            { "LSUp", PROFILE_INDEX_LSTICK_UP },
            { "LSLeft", PROFILE_INDEX_LSTICK_LEFT },
            { "LSRight", PROFILE_INDEX_LSTICK_RIGHT },
            { "RSDown", PROFILE_INDEX_RSTICK_DOWN },
            { "RSUp", PROFILE_INDEX_RSTICK_UP },
            { "RSLeft", PROFILE_INDEX_RSTICK_LEFT },
            { "RSRight", PROFILE_INDEX_RSTICK_RIGHT },
            { "DPadUpLeft", PROFILE_INDEX_DPAD_UP_LEFT },
            { "DPadUpRight", PROFILE_INDEX_DPAD_UP_RIGHT },
            { "DPadDownLeft", PROFILE_INDEX_DPAD_DOWN_LEFT },
            { "DPadDownRight", PROFILE_INDEX_DPAD_DOWN_RIGHT },
            { "Screenshot", PROFILE_INDEX_SCREEN_SHOT },
            { "ScreenRecording", PROFILE_INDEX_SCREEN_RECORDING },
            { "LaunchApp", PROFILE_INDEX_LAUNCH_APP },

            { "NC",  PROFILE_INDEX_NC },
        };

        /// <summary>
        /// Reverse lookup done by scanning every entry, since the dictionary is keyed by name; an
        /// index with no entry, such as 0x24, gives an empty string rather than null. For example
        /// GetKey(0x0D) returns "Home".
        /// </summary>
        public static string GetKey(int keyData)
        {
            // The Any check guards First, which throws when nothing matches; because every value
            // is unique, First then finds the single matching name.
            if (!KeyIndexMappings.Any(x => x.Value == keyData))
            {
                return "";
            }
            return KeyIndexMappings.First(x => x.Value == keyData).Key;
        }

        /// <summary>
        /// A null key makes ContainsKey throw ArgumentNullException; any other name missing from
        /// the table, including one that differs only in case, maps to PROFILE_INDEX_NC.
        /// </summary>
        public static int GetKeyIndex(string key)
        {
            if (!KeyIndexMappings.ContainsKey(key))
            {
                return KeyMapDefine.PROFILE_INDEX_NC;
            }
            return KeyIndexMappings[key];
        }

    }
}

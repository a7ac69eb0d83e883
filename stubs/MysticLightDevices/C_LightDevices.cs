// Stand-in for the lighting devices that the Mystic Light back end drives for its page (039): the
// peripherals, the board's LED controller, the screen (04 04 08 03 commands) and the mice whose
// current lighting the page asks for. It finds each device for real, by the IDs the page's code
// names (HID "VID_xxxx&PID_yyyy"; a board "MS-xxxx" as the LED controller VID 1462, PID xxxx, as
// the page's own 7B10 class opens it), through HID_Basic. Their lighting and screen protocols are
// not in the repo: every apply, query and screen command is refused (logged once each) and sends
// nothing. Compiled into API_MysticLight, in its namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using CS_CommonAPI;
using Newtonsoft.Json.Linq;
using PelravelHid;

namespace API_Mystic_Light
{
    internal static class C_LightDevices
    {
        /// <summary>The board LED controller's vendor ID (the page's VID_MSI, 5218).</summary>
        internal const ushort VID_Board = 0x1462;

        private static readonly HashSet<string> Refused = new HashSet<string>();

        /// <summary>
        /// True when the device a part names is present: a HID ID on its interface 0, a board's LED
        /// controller by its model number. Parts named otherwise (graphics cards, memory) are not found.
        /// </summary>
        internal static bool IsPresent(string MainDevice)
        {
            ushort VID, PID;
            return MainDevice != null && ParseID(MainDevice, out VID, out PID) && HID_Basic.IsDeviceConnect(VID, PID, 0, 0) == 1;
        }

        private static bool ParseID(string MainDevice, out ushort VID, out ushort PID)
        {
            VID = PID = 0;
            int iBoard = MainDevice.IndexOf("MS-", StringComparison.Ordinal);
            if (iBoard >= 0)
            {
                VID = VID_Board;
                return MainDevice.Length >= iBoard + 7 && ushort.TryParse(MainDevice.Substring(iBoard + 3, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out PID);
            }
            int iVID = MainDevice.IndexOf("VID_", StringComparison.OrdinalIgnoreCase);
            int iPID = MainDevice.IndexOf("PID_", StringComparison.OrdinalIgnoreCase);
            return iVID >= 0 && iPID >= 0 && MainDevice.Length >= iVID + 8 && MainDevice.Length >= iPID + 8
                && ushort.TryParse(MainDevice.Substring(iVID + 4, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out VID)
                && ushort.TryParse(MainDevice.Substring(iPID + 4, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out PID);
        }

        /// <summary>Sets a part's style, colour, speed and brightness on its device: refused.</summary>
        internal static bool Apply(JObject Item, string How)
        {
            return Refuse(How + " of " + (string)Item["MainDevice"]);
        }

        /// <summary>Asks a device for a value: refused, null.</summary>
        internal static string Query(string What)
        {
            Refuse(What);
            return null;
        }

        /// <summary>Sends a screen command (04 04 08 03 05 xx): refused.</summary>
        internal static bool Screen(byte Command) => Refuse("screen command 05 " + Command.ToString("X2"));

        private static bool Refuse(string What)
        {
            lock (Refused)
            {
                if (Refused.Add(What))
                {
                    C_Log.Print("Mystic Light: " + What + ": the device's protocol is not known, nothing sent.");
                }
            }
            return false;
        }
    }
}

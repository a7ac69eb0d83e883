// Stand-in for the lighting devices that the Mystic Light back end drives for its page (039): the
// peripherals, the board's LED controller and the mice whose current lighting the page asks for
// (the screen is DashboardLCD's). It finds each device for real, by the IDs the page's code
// names (HID "VID_xxxx&PID_yyyy"; a board "MS-xxxx" as the LED controller VID 1462, PID xxxx, as
// the page's own 7B10 class opens it), through HID_Basic. Their lighting protocols are not in the
// repo: every apply and query is refused (logged once each) and sends nothing. Compiled into
// API_MysticLight, in its namespace.
using System;
using System.Globalization;
using DashboardLCD;
using Newtonsoft.Json.Linq;
using PelravelHid;
using StandIn;

namespace API_Mystic_Light
{
    internal static class C_LightDevices
    {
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
                VID = C_DashboardLCD.VID;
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

        private static bool Refuse(string What) => C_StandIn.Refuse("Mystic Light: " + What + ": the device's protocol is not known, nothing sent.");
    }
}

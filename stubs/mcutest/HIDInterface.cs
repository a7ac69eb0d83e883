// Stand-in for the keyboard MCU's HID access class mcutest.HIDInterface (connect to a device by
// vendor/product ID and serial, send an output report). No device is reached through it: the
// connect finds none and every send fails, so callers leave the MCU keyboard alone.
namespace mcutest
{
    public class HIDInterface
    {
        public struct HidDevice
        {
            public ushort vID;
            public ushort pID;
            public string serial;
        }

        /// <summary>True when the device is found and opened; the stand-in finds none.</summary>
        public bool AutoConnect(HidDevice device)
        {
            return false;
        }

        /// <summary>True when the report was written; the stand-in writes nothing.</summary>
        public bool Send(byte[] data)
        {
            return false;
        }
    }
}

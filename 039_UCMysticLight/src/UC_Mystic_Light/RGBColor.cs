namespace UC_Mystic_Light
{
    /// <summary>
    /// A colour in the ambient-link service's JSON (the DeviceEvent, StateBarInfo and VFXInfo
    /// messages of Function.cs): red, green and blue, 0-255.
    /// </summary>
    public class RGBColor
    {
        public byte r { get; set; }
        public byte g { get; set; }
        public byte b { get; set; }
    }

    /// <summary>
    /// One entry of a DeviceEvent's "keycolors" list. The page reads none of its fields.
    /// </summary>
    public class RGBKey
    {
    }

    /// <summary>
    /// One entry of an AllDeviceHotkey's "keycolors" list. The page reads none of its fields.
    /// </summary>
    public class AllDeviceRGBKey
    {
    }
}

namespace UC_Mystic_Light
{
    /// <summary>
    /// The GK50 low-profile keyboard (VID_0DB0&amp;PID_0B5A). It speaks the same HID protocol as the GK50
    /// Elite and keeps its per-key state in the same tables and lists (GK50LP_US/EU/JP,
    /// GK50_RadioButtonList_*), which the GK50 Elite class already names after this keyboard; only
    /// the product it opens differs.
    /// </summary>
    public class Class_GK50LP : Class_GK50ELITE
    {
        public const string DeviceID = "VID_0DB0&PID_0B5A";

        protected override ushort ProductID => 0x0B5A;
    }
}

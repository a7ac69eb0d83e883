namespace API_EZ_Display
{
    /// <summary>
    /// One attached display as the page (026) reads the device list (its DeviceViewModel).
    /// </summary>
    internal class C_DeviceInfo
    {
        public string OS { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public C_VersionInfo Version { get; set; }
        public int Brightness { get; set; }
        public int Degree { get; set; }
        public string SN { get; set; }

        internal class C_VersionInfo
        {
            public string App { get; set; }
            public string Firmware { get; set; }
            public string Hardware { get; set; }
        }
    }
}

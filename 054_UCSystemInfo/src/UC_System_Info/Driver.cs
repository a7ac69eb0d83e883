namespace UC_System_Info
{
    /// <summary>
    /// One installed store (UWP) app in the exported report: name, version and install date
    /// ("" when the date is not known).
    /// </summary>
    public class Driver
    {
        public string DisplayName { get; set; } = "";
        public string DisplayVersion { get; set; } = "";
        public string InstallDate { get; set; } = "";
    }
}

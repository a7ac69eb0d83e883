// Stand-in for the host SDK's InstallData: one live update item that the UI queues and the
// support plug-in downloads and installs (sent between them as JSON).
namespace CS_CommonAPI
{
    public class InstallData
    {
        public string Component { get; set; }
        public int iType { get; set; }
        public string DisplayStr { get; set; }
        public string LocalVer { get; set; }
        public string OnlineVer { get; set; }
        public long Size { get; set; }
        public string FileName { get; set; }
        public string Parameter { get; set; }
        public string WebPath { get; set; }
        public string HardwareId { get; set; }
        public string InstallPath { get; set; }
        public int InstallReboot { get; set; }
        public string CRC { get; set; }
        /// <summary>Progress code the installer writes back (0 = still to do).</summary>
        public int IsProcessed { get; set; }
    }
}

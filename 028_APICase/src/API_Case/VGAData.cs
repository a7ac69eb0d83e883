/*
 * Holds one graphics adapter's WMI name, PNP device ID and memory size, plus the four ID codes
 * parsed from that device ID.
 */
namespace API_Case
{
    public class VGAData
    {
        public string Name { get; set; }
        public string PNPDeviceID { get; set; }

        public string VID { get; set; }

        public string DID { get; set; }

        public string SSID { get; set; }

        public string SVID { get; set; }

        public long AdapterRAM { get; set; }
        
    }
}

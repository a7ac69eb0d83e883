/*
 * Property bag holding one graphics adapter's name, device ID, identifier strings and memory size.
 */
using CS_CommonAPI;
using CS_CommonAPI.ExtensionClass;
using System.Windows;
using System.IO.Ports;

namespace API_Dynamic
{
    public class VGAData
    {
        public string Name { set; get; }
        public string PNPDeviceID { set; get; }
        public string VID { set; get; }
        public string DID { set; get; }
        public string SSID { set; get; }
        public string SVID { set; get; }
        public long AdapterRAM { set; get; }
    }
}

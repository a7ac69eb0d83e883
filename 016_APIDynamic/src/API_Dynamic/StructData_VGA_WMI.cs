/*
 * Holds an adapter's name, PnP device ID and RAM size.
 */
namespace API_Dynamic
{
    public class StructData_VGA_WMI
    {
        public string Name;
        public string PNPDeviceID;
        public long AdapterRAM;
    }
}

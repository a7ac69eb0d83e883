/*
 * Holds a name, PNP device ID and adapter RAM as plain public fields.
 */
#region ?? Using Directives
#endregion

namespace API_Engine
{
    public class StructData_VGA_WMI
    {
        public string Name;
        public string PNPDeviceID;
        public long AdapterRAM;
    }
}

/*
 * Groups three integer voltage values, one per mode; unset fields default to zero.
 */
using API_Dynamic;
using CS_CommonAPI;

namespace API_Dynamic
{
    public struct VoltageSetting
    {
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
    }
}

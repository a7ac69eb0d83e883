/*
 * Holds one voltage value for each of the OC, Gaming and Silent modes.
 */
namespace API_Coreliquid
{
    public struct VoltageSetting
    {
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
    }
}

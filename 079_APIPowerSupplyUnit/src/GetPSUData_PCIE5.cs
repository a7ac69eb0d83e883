/*
 * Wraps one cPSU.PSU_All value as a settable PSU data property.
 */
namespace API_Power_Supply_Unit
{
    class GetPSUData_PCIE5
    {
        public API_PSUMonitor.cPSU.PSU_All _PSU_Data { get; set; }
    }
}

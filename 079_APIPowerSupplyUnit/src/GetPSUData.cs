/*
 * Carries one array of doubles as PSU data through a settable property.
 */
namespace API_Power_Supply_Unit
{
    class GetPSUData
    {
        public double[] _PSU_Data { get; set; }
    }
}

/*
 * Holds a voltage and a current; Power is their product, recomputed on each read.
 */
namespace UC_Super_Charger
{
    public class Class_SCP_Value
    {
        public double Voltage { get; set; }
        public double Current { get; set; }
        public double Power { get { return Voltage * Current; } }
    }
}

/*
 * Holds a voltage and current pair and derives power as their product on each read, so it never
 * goes stale.
 */
using CS_CommonAPI;

namespace UC_Super_Charger
{
    public class Class_SCP_Value
    {

        public double Voltage { get; set; }
        public double Current { get; set; }
        public double Power
        {
            get 
            {
                return Voltage * Current;
            }
        }

        public Class_SCP_Value()
        {

        }

    }
}

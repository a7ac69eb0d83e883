/*
 * Holds three integer clock values and an index, with no behaviour.
 */
namespace API_Case
{
    public class ClockSetting
    {
        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;

        public int Index = 0;
    }
}

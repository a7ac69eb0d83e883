/*
 * Holds three integer memory clock values and an index, with no behaviour.
 */
namespace API_Case
{
    public class MemoryClockSetting
    {
        public int MemoryClock_OC;
        public int MemoryClock_Gaming;
        public int MemoryClock_Silent;

        public int Index = 0;
    }
}

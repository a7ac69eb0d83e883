/*
 * Plain holder of OC, Gaming and Silent memory clock integers plus an index.
 */
using System;

namespace API_Coreliquid
{
    public class MemoryClockSetting
    {
        public int MemoryClock_OC;
        public int MemoryClock_Gaming;
        public int MemoryClock_Silent;
        public int Index;
    }
}

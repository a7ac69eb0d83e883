/*
 * Plain holder of OC, Gaming and Silent clock integers plus an index.
 */
using System;

namespace API_Coreliquid
{
    public class ClockSetting
    {
        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;
        public int Index;
    }
}

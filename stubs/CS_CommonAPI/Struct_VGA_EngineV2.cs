// Stand-in for the host SDK's Struct_VGA_EngineV2: one graphics card's live data (clocks in MHz,
// temperatures, usage, fans, VRAM in MB, extra data by type), exchanged as a JSON list.
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public class Struct_VGA_EngineV2
    {
        public int SDKIndex;

        public int Clock_Cur;
        public int Clock_Base;
        public int Clock_Min;
        public int Clock_Max;
        public int Clock_Offset;
        public int Clock_Set;

        public int MemClock_Cur;
        public int MemClock_Base;
        public int MemClock_Min;
        public int MemClock_Max;
        public int MemClock_Offset;
        public int MemClock_Set;

        public int Temp_C;
        public int Temp_F;
        public int Usage;

        public double VRAM;
        public double VRAM_Used;

        public int FanCounts;
        public List<int> FanRPMs;
        public List<int> FanDutys;

        // ArrExtData[i] is the value of the kind given by ArrExtDataType[i].
        public List<int> ArrExtDataType;
        public List<double> ArrExtData;
    }
}

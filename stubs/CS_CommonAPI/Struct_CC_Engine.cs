// Stand-in for the host SDK's Struct_CC_Engine: the board engine's data block (CPU, memory,
// voltages, temperatures, fans, Game Boost, status flags), exchanged as JSON between the engine
// SDK plug-ins and the UI plug-ins. Per-fan arrays are indexed by fan slot (CurFanID[i] is the
// fan's ID), per-sensor arrays by sensor slot (CurTempID[i] is the sensor's ID).
namespace CS_CommonAPI
{
    public class Struct_CC_Engine
    {
        // Status
        public ulong CurrentTick;
        public int MBSupport;
        public int ApplyStatus;
        public int[] OtherStatus;
        public int SyncCore;
        public int IGPSupport;
        public int With_M_2;
        public byte[] NBChip;
        public int NBChipLenth;

        // CPU
        public int[] CurCPUInfo;
        public int CoreNo;
        public int ThreadNo;
        public int RealBigCoreNo;
        public int RealAtomCoreNo;
        public float[] CPUusage;
        public float CurFreqency;
        public float HWCPUClock;
        public float MaxTruboRatio;
        public float CurCPURatioValue;
        public float[] CurCPURatio;
        public float[] CurCPURatioLimit;
        public float[] DefCPURatioLimit;
        public float CurTotalPower;
        public float IGPFrequency;
        public Struct_NPUInfo[] NPU_Info;

        // Frequencies (FrequencyItem is indexed by the IDs in FrequencyID)
        public int[] FrequencyID;
        public Struct_FrequencyItem[] FrequencyItem;

        // Voltages (VoltageItem is indexed by the IDs in VoltageID)
        public int VoltageItemCounts;
        public int[] VoltageID;
        public Struct_VoltageItem[] VoltageItem;

        // Memory
        public float DRAMFrequency;
        public Struct_MemoryInfo[] CurMemoryInfo;
        public int ChannelItemCounts;
        public Struct_ChannelItem[] ChannelItem;
        public Struct_TimingItem[] CurTimingItem;
        public int MemoryTryItItemCounts;
        public Struct_MemoryTryItItem[] MemoryTryItItem;
        public int MemoryTryItValue;

        // Temperatures
        public int TemperatureCounts;
        public int[] CurTempID;
        public int[] TemperatureValue;

        // Fans
        public int FanCounts;
        public int[] CurFanID;
        public Struct_FanName[] FanName;
        public int[] FanType;
        public int[] FanControl;
        public float[] CurFanSpeed;
        public int[] CurFanDuty;
        public int[] CurMode;
        public int[] DefMode;
        public int[] CurManualDuty;
        public int[] DefManualDuty;
        public Temperature_ID[] DefFan_TempID;
        public int SmartFAN_Level_Count;
        public Struct_Info_SmartFAN[] SmartFAN_Info;
        public Struct_Info_SmartFAN[] DefSmartFAN_Info;
        public Struct_Info_SmartFAN[] BIOSSmartFAN_Info;
        public int ChipsetFanMode;

        // Game Boost
        public Struct_GameBoostItem[] GAME_BOOST_Item;

        public class Struct_NPUInfo
        {
            public double[] ArrFrequency;
            public double[] ArrUtilization;
        }

        public class Struct_FrequencyItem
        {
            public float CurValue;
            public float DefValue;
            public float MinFreqValue;
            public float MaxFreqValue;
            public Struct_FrequencyOption[] FrequencyOption;
        }

        // A value range from StartValue up to EndValue in steps of ValueOffset.
        public class Struct_FrequencyOption
        {
            public float StartValue;
            public float EndValue;
            public float ValueOffset;
        }

        // Voltage = StartVol + index * VolOffset; CurIndex 0 with Auto > 0 means Auto.
        public class Struct_VoltageItem
        {
            public int Control;
            public int Auto;
            public float CurVol;
            public double StartVol;
            public double EndVol;
            public double VolOffset;
            public int CurIndex;
            public int DefIndex;
            public int RangeMinIndex;
            public int RangeMaxIndex;
            public int WarningMinIndex;
            public int WarningMaxIndex;
        }

        // One memory channel's timing values, indexed like CurTimingItem.
        public class Struct_ChannelItem
        {
            public int iChannel_ID;
            public int[] CurTimingValue;
            public int[] SetTimingValue;
        }

        // One memory timing: name bytes, page, and the value range.
        public class Struct_TimingItem
        {
            public int TypeID;
            public byte[] TypeStr;
            public int TypeStrLen;
            public int Page;
            public int HasAuto;
            public int StartRange;
            public int EndRange;
        }

        public class Struct_MemoryTryItItem
        {
            public byte[] DisplayName;
            public uint DisplayNameLenth;
            public int Value;
        }

        public class Struct_FanName
        {
            public byte[] byFan_Name;
            public int FanNameLenth;
        }

        public class Struct_GameBoostItem
        {
            public int ID;
            public int Status;
            public int BoardButton;
            public int Section;
            public int SW_Position;
            public int HW_Position;
            public int NPU_Position;
            public Struct_GameBoostInfo[] GAME_BOOST_Info;
        }

        // One Game Boost position and its description bytes.
        public class Struct_GameBoostInfo
        {
            public int Pos;
            public byte[] Info;
            public int InfoLenth;
        }
    }
}

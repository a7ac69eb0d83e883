/*
 * Describes one motherboard's LEDs as fixed data, filling the inherited LedDeviceData fields in
 * its constructor with four areas. One area reuses a hand-written list of 23 named LEDs held in a
 * field. The other three get fresh lists built by loops that number each LED from 1 in its name.
 * Field initializers run before the constructor body, so that field list is filled before the
 * constructor reads it.
 */
using System;
using System.Collections.Generic;

namespace DeviceData.MB
{
    /// <summary>
    /// Device:7B10
    /// MEG Z390 GODLIKEクラス
    /// </summary>
    class NuvotonMCU_7B10 : LedDeviceData
    {
        /// <summary>
        /// LED count for the two largest areas. The loops that build their lists use the same
        /// constant, so each area's LedCount equals its list length.
        /// </summary>
        private const int MaxPerLedNum = 240;

        /// <summary>
        /// Indices run from 0 to 22 with no gaps, which matches the count of 23 given for this area
        /// in the constructor.
        /// </summary>
        private List<LedData> LedDataList_JONBOARD = new List<LedData>()
        {
            new LedData(0,  "IOCOVER_1"),
            new LedData(1,  "IOCOVER_2"),
            new LedData(2,  "IOCOVER_3"),
            new LedData(3,  "IOCOVER_4"),
            new LedData(4,  "IOCOVER_5"),
            new LedData(5,  "IOCOVER_6"),
            new LedData(6,  "IOCOVER_7"),
            new LedData(7,  "IOCOVER_8"),
            new LedData(8,  "IOCOVER_9"),
            new LedData(9,  "IOCOVER_10"),
            new LedData(10, "IOCOVER_11"),
            new LedData(11, "IOCOVER_12"),
            new LedData(12, "IOCOVER_13"),
            new LedData(13, "IOCOVER_14"),
            new LedData(14, "IOCOVER_15"),
            new LedData(15, "IOCOVER_16"),
            new LedData(16, "IOCOVER_17"),
            new LedData(17, "PCH_1"),
            new LedData(18, "PCH_2"),
            new LedData(19, "PCH_3"),
            new LedData(20, "PCH_4"),
            new LedData(21, "PCH_5"),
            new LedData(22, "JRGB1")
        };

        public NuvotonMCU_7B10()
        {
            this.type = "MB";
            this.DeviceName = "MEG Z390 GODLIKE";
            // Set by hand to match the four Add calls below, because nothing derives it from
            // List_LedAreaData.
            this.LedAreaCount = 4;
            this.List_LedAreaData.Add(new LedAreaData("JONBOARD",   23,             true, true, GetLedDataList_JONBOARD()));
            this.List_LedAreaData.Add(new LedAreaData("JRAINBOW1",  200,            true, true, GetLedDataList_JRAINBOW1()));
            this.List_LedAreaData.Add(new LedAreaData("JRAINBOW2",  MaxPerLedNum,   true, true, GetLedDataList_JRAINBOW2()));
            this.List_LedAreaData.Add(new LedAreaData("JCORSAIR",   MaxPerLedNum,   true, true, GetLedDataList_JCORSAIR()));
        }

        /// <summary>
        /// Returns the field itself, so the area and this object share one list, and a change made
        /// through either one shows in the other.
        /// </summary>
        private List<LedData> GetLedDataList_JONBOARD()
        {
            return LedDataList_JONBOARD;
        }

        private List<LedData> GetLedDataList_JRAINBOW1()
        {
            List<LedData> LList = new List<LedData>();
            // The bound of 200 matches the count given for JRAINBOW1; index 0 is named JRAINBOW1_1
            // and index 199 is named JRAINBOW1_200.
            for (int i = 0; i < 200; i++)
            {
                LedData temp = new LedData();
                temp.Index = i;
                temp.LedName = "JRAINBOW1_" + (i + 1).ToString();
                LList.Add(temp);
            }
            return LList;
        }

        private List<LedData> GetLedDataList_JRAINBOW2()
        {
            List<LedData> LList = new List<LedData>();
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData temp = new LedData();
                temp.Index = i;
                temp.LedName = "JRAINBOW2_" + (i + 1).ToString();
                LList.Add(temp);
            }
            return LList;
        }

        private List<LedData> GetLedDataList_JCORSAIR()
        {
            List<LedData> LList = new List<LedData>();
            // Indices run from 0 to 239 while the names run from 1 to 240; for example, index 0
            // gives JCORSAIR_1.
            for (int i = 0; i < MaxPerLedNum; i++)
            {
                LedData temp = new LedData();
                temp.Index = i;
                temp.LedName = "JCORSAIR_" + (i + 1).ToString();
                LList.Add(temp);
            }
            return LList;
        }
    }
}

/*
 * Holds LED device descriptions as plain data. A device has a type string, a name, an area count
 * and a list of areas. Each area has a name, an LED count, two capability flags and a list of
 * indexed, named LEDs. Subclasses fill these fields in their constructors, and nothing here checks
 * that the counts match the list lengths.
 */
using System;
using System.Collections.Generic;

namespace DeviceData
{
    //***********************************************************************************
    //共通構造クラス
    //***********************************************************************************
    class LedDeviceData
    {
        internal string type = "";               //デバイス種別　MB、VGA、ARGB...
        internal string DeviceName = "";         //デバイス名
        internal int LedAreaCount = 0;           //LEDエリア数
        /// <summary>
        /// Starts empty; subclass constructors append their areas to it.
        /// </summary>
        internal List<LedAreaData> List_LedAreaData = new List<LedAreaData>();
    }

    class LedAreaData
    {
        internal string LedAreaName = "";        //LEDエリア名
        internal int LedCount = 0;               //LED数
        internal bool IsProgrammable = false;    //エリア単位でエフェクト設定可能？
        internal bool IsAutonomousControllable = false;  //LED個別の光効果をPCがコントロール可能か
        internal List<LedData> List_LedData = new List<LedData>();

        /// <summary>
        /// The given list is stored by reference, not copied, so an area built from a list held
        /// elsewhere shares that list. LedCount is kept as passed and is not taken from the list's
        /// length.
        /// </summary>
        internal LedAreaData(string _LedAreaName, int _LedCount, bool _IsProgrammable, bool _IsAutonomousControllable, List<LedData> _List_LedData)
        {
            LedAreaName = _LedAreaName;
            LedCount = _LedCount;
            IsProgrammable = _IsProgrammable;
            IsAutonomousControllable = _IsAutonomousControllable;
            List_LedData = _List_LedData;
        }
    }

    class LedData
    {
        internal int Index = 0;
        internal string LedName = "";
        internal LedData() { }
        internal LedData(int _Index, string _LedName)
        {
            Index = _Index;
            LedName = _LedName;
        }
    }

    class RGB
    {
        private byte r;
        private byte g;
        private byte b;
    }
}

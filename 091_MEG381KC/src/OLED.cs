/*
 * Declares the native calls into the OLED device library and the structs passed to them. Each call
 * takes a device index, as listed in Program.MEG381_Index, and returns an int status. Structs are
 * passed by reference in their default sequential layout, so their field order and types decide
 * the bytes the native side receives.
 */
using System.Runtime.InteropServices;

namespace MEG381_KC
{
    internal static class OLED
    {
        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _GetICNumber(ref int Number);


        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _GetOLEDFWInfo(int index, ref byte FW_Version, ref ushort FW_Checksum);


        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _GetOLEDKnob(int index, ref byte Knob_Counter, ref byte Knob_H1, ref byte Knob_H2, ref byte Knob_H3);

        /// <summary>
        /// GetKnob and GetKnobNew differ only in which counter field receives the knob count; both
        /// overwrite H1 to H3.
        /// </summary>
        public static int GetKnob(int index, ref Knob Knob)
        {
            return _GetOLEDKnob(index, ref Knob.Count, ref Knob.H1, ref Knob.H2, ref Knob.H3);
        }

        public static int GetKnobNew(int index, ref Knob Knob)
        {
            return _GetOLEDKnob(index, ref Knob.Count_New, ref Knob.H1, ref Knob.H2, ref Knob.H3);
        }


        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _SetOLEDLanguage(int index, ref byte Language);

        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _ShowMainMenu(int index, ref byte Setting);

        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _SetOLEDMysticLightSync(int index, ref byte Setting);

        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _ShowOLEDType(int index, byte Type, ref byte Setting);


        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _SetOLEDMonitorData(int index, ref Info_HWMonitor Monitor_Info);

        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _SetOLEDWeatherData(int index, ref Info_Weather Weather_Info);


        /// <summary>
        /// File_Data is passed as a reference to the buffer's first byte, with File_Size giving its
        /// length. File_Checksum is the 16-bit byte sum the caller computes.
        /// </summary>
        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _UploadShortcutGIF(ref System.IntPtr hWnd, int index, ref HierarchyNum Icon_Hierarchy, uint File_Size, ushort File_Checksum, ref byte File_Data);

        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _UploadOLEDIMAGE(ref System.IntPtr hWnd, int index, ref HierarchyNum Icon_Hierarchy, uint File_Size, ushort File_Checksum, ref byte File_Data);


        [DllImport("MSIOLEDDll.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int _SetOLEDDisplay(int index, ref byte Setting);


        public struct Knob
        {
            public byte Count;
            public byte Count_New;
            public byte H1;
            public byte H2;
            public byte H3;
        }


        /// <summary>
        /// The three bytes address an upload slot at three levels. The shortcut upload uses H1 = 2,
        /// a digit for H2, and 1 to 3 for H3.
        /// </summary>
        public struct HierarchyNum
        {
            public byte H1;
            public byte H2;
            public byte H3;
        }

        /// <summary>
        /// These ten 16-bit values are marshaled in declaration order, which is not grouped by
        /// component. Adding or reordering fields changes the bytes passed to the native call.
        /// </summary>
        public struct Info_HWMonitor
        {
            public ushort CPU_Freq;
            public ushort CPU_Temp;
            public ushort GPU_Clock;
            public ushort GPU_Usage;
            public ushort Mem_Freq;
            public ushort GPU_Temp;
            public ushort CPU_Usage;
            public ushort CPU_Fan;
            public ushort PUMP_Fan;
            public ushort GPU_Fan;
        }

        /// <summary>
        /// The weather update sets only Weather and Cur_Temp. Values are 16-bit unsigned, so a
        /// negative temperature arrives in two's complement form.
        /// </summary>
        public struct Info_Weather
        {
            public ushort Weather;
            public ushort Cur_Temp;
            public ushort Max_Temp;
            public ushort Min_Temp;
        }
    }
}

/*
 * A plain settings record, nested in MainWindow, holding one lighting entry's name, presence flag,
 * style, four RGB colour triples, direction, speed, brightness and LED count as settable
 * properties with no logic of its own.
 */
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        private class JARGB_V2_UIData
        {
            public string ShowName { get; set; }
            public int ShapeType { get; set; }
            public bool Exist { get; set; }
            public string Fixed_ID { get; set; }
            public int Style { get; set; }
            /// <summary>
            /// StyleShowName is the only property with an initializer; every other property starts
            /// at its type default (null, 0 or false) until set.
            /// </summary>
            public string StyleShowName { get; set; } = "Steady";
            /// <summary>
            /// Colours are separate integer channels in four numbered sets rather than an array;
            /// nothing here limits their range.
            /// </summary>
            public int Color_R1 { get; set; }
            public int Color_G1 { get; set; }
            public int Color_B1 { get; set; }
            public int Color_R2 { get; set; }
            public int Color_G2 { get; set; }
            public int Color_B2 { get; set; }
            public int Color_R3 { get; set; }
            public int Color_G3 { get; set; }
            public int Color_B3 { get; set; }
            public int Color_R4 { get; set; }
            public int Color_G4 { get; set; }
            public int Color_B4 { get; set; }
            public int ColorCount { get; set; }
            public bool SelectAll { get; set; }
            public int Direction { get; set; }
            public int ColorSelection { get; set; }
            public int Speed { get; set; }
            public int Brightness { get; set; }
            public int LED_Num { get; set; }
        }
    }
}

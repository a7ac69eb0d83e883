/*
 * Declares two small types nested in UC_VERSA5008K: a holder for one string and a byte-backed enum
 * that selects how a macro repeats.
 */
using GongSolutions.Wpf.DragDrop;
using HidSharp;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Xml.XPath;
using Microsoft.Win32;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA5008K : UserControl
    {

        

        /// <summary>
        /// Holds one settable string, which stays null until it is assigned.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Backed by a byte and numbered from 1, so the default value 0 matches no named mode.
        /// </summary>
        public enum MacroTriggerType : byte
        {
            RepeatByCount = 1, // 지정된 횟수만큼 반복
            RepeatUntilAnyKey = 2, // 다른 키 입력 전까지 반복
            RepeatUntilRelease = 3  // 버튼을 뗄 때까지 반복
        }
    }
}

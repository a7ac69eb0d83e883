/*
 * Nested data class holding one settable string Value, with a parameterless constructor, inside
 * the partial UC_GK7080 control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI.Component_API;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GK7080.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        public class ComboData
        {
            public String Value { get; set; }

            public ComboData() { }
        }
    }
}

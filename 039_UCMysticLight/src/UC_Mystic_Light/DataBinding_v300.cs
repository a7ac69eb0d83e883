/*
 * Declares two enums: a two-way rotation direction and a three-step light speed.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Win32;
using System.Management;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    #region Enums

    public enum Enum_Button_Direction
    {
        Clockwise,
        Counterclockwise
    }

    public enum Enumc_Button_LightSpeed
    {
        /// <summary>
        /// Underlying values default to 0, 1 and 2 in this order, so reordering changes them.
        /// </summary>
        Slow,
        Medium,
        Fast
    }

    #endregion
}

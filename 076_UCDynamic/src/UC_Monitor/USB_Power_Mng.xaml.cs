/*
 * Defines internal constant strings in ComDef, each equal to its own constant name.
 */
using System.Windows;
using System.Windows.Media.Animation;

using System.Collections.ObjectModel;      // ObservableCollection<T>


using System.Windows.Controls;

using System.Runtime.CompilerServices;

using CommonAPI;

namespace UC_Monitor
{
    internal static class ComDef
    {
        /// <summary>
        /// The four Set_KB_Led values differ only in their final digit, 0 to 3. Renaming a constant
        /// leaves its string value unchanged.
        /// </summary>
        internal const string Set_KB_Led_0 = "Set_KB_Led_0";
        internal const string Set_KB_Led_1 = "Set_KB_Led_1";
        internal const string Set_KB_Led_2 = "Set_KB_Led_2";
        internal const string Set_KB_Led_3 = "Set_KB_Led_3";

        /// <summary>
        /// Set_DCAdapter uses two separate strings, ON and OFF.
        /// </summary>
        internal const string Set_DCAdapter_ON = "Set_DCAdapter_ON";
        internal const string Set_DCAdapter_OFF = "Set_DCAdapter_OFF";

    }
}

/*
 * Carries one settable flag, bBUZZER_Mute, which defaults to false.
 */
using System.Windows;

namespace UC_Power_Supply_Unit
{
    class SetBUZZER_Mute_PCIE5
    {
        public bool bBUZZER_Mute { get; set; }
    }
}

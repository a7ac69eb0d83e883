// Stand-in for the vendor's GM08/DM07 mouse driver class Class_Mouse_GM08 (open the mouse's USB
// driver, select a DPI level, set the five DPI stage values). Only the members 083_APIDynamic calls;
// compiled into that part, in its namespace, where its callers name it. No mouse is reached: the
// calls do nothing.
namespace API_Dynamic
{
    internal static class Class_Mouse_GM08
    {
        internal static void _OpenUsbDriver()
        {
        }

        internal static void _SetDPILevel(int Level)
        {
        }

        internal static void _SetCPIStageValue(byte Stage1, byte Stage2, byte Stage3, byte Stage4, byte Stage5)
        {
        }
    }
}

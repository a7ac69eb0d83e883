// The gaming-gear plug-in's device protocol class Class_Mouse_GM41W_STALKER2, which no file of the repo holds:
// the GM41 Wireless special edition, the GM41 Wireless's protocol (039's first-commit Class_GM41W drives both
// with one set of commands) found by its own IDs, those the plug-in's detection list (MainWindow.Detect.cs)
// gives (PID 04E2 wired, 4518 through its dongle).
namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM41W_STALKER2 : Class_Mouse_GM41W
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static new readonly ushort[] DeviceIds = { 0x0DB0, 0x04E2, 0x0DB0, 0x4518 };

        protected override ushort[] Ids => DeviceIds;
    }
}

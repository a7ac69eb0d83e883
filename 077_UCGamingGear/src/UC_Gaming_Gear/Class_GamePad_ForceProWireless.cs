// The gaming-gear plug-in's device protocol class Class_GamePad_ForceProWireless, which no file of the repo holds, written from
// its pages' calls: the members they call (those both pads' pages call are in Class_GamePad_StandIn). The device is
// found for real among the HID devices (HID_Basic) by the IDs the plug-in's detection list (MainWindow.Detect.cs)
// gives: the Force Pro Wireless pad (PID DDD1 or E0F8). Its HID protocol is not known, so no command reaches it: each
// read or write reports failure through DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
namespace UC_Gaming_Gear
{
    public partial class Class_GamePad_ForceProWireless : Class_GamePad_StandIn
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0xDDD1, 0x0DB0, 0xE0F8 };

        public byte DeviceVersion;

        public void SetButtonsValue(int Button, int Value1, int Value2, int Value3)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetButtonsValue");
        }
        public void SetStickValue_Default(int p0, int p1)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickValue_Default");
        }
        public void SetStickmode_98_Single(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetStickmode_98_Single");
        }
        public void SetTriggerValue(int p0, int p1, int p2, int p3)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_ForceProWireless), "SetTriggerValue");
        }
    }
}

// The gaming-gear plug-in's device protocol class Class_GamePad_GC300, which no file of the repo holds, written from
// its pages' calls: the members they call (those both pads' pages call are in Class_GamePad_StandIn). The device is
// found for real among the HID devices (HID_Basic) by the IDs the plug-in's detection list (MainWindow.Detect.cs)
// gives: the GC300 (PID 0126 wired, C0F0 through its dongle). Its HID protocol is not known, so no command reaches it:
// each read or write reports failure through DeviceStandIn (trace, the plug-in's error log) and leaves the values as
// they are.
namespace UC_Gaming_Gear
{
    public partial class Class_GamePad_GC300 : Class_GamePad_StandIn
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0126, 0x0DB0, 0xC0F0 };

        public int DeviceVersion;

        /// <summary>Keeps the four back-button mappings in the active profile; sending them fails (no bytes in the repo).</summary>
        public void SetButtonsValue(byte m1, byte m2, byte m3, byte m4)
        {
            GamePad_Struct p = GamePad_Profile[Profile];
            p.Mapping_M1 = m1; p.Mapping_M2 = m2; p.Mapping_M3 = m3; p.Mapping_M4 = m4;
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetButtonsValue");
        }
        public void SetTriggerValue(string p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetTriggerValue");
        }

        /// <summary>Keeps the trigger ranges in the active profile; sending them fails (no bytes in the repo).</summary>
        public void SetTriggerValue(byte leftStart, byte leftEnd, byte rightStart, byte rightEnd)
        {
            GamePad_Struct p = GamePad_Profile[Profile];
            p.LeftTrigger.StartValue = leftStart; p.LeftTrigger.EndValue = leftEnd;
            p.RightTrigger.StartValue = rightStart; p.RightTrigger.EndValue = rightEnd;
            DeviceStandIn.Unsupported(nameof(Class_GamePad_GC300), "SetTriggerValue");
        }
    }
}

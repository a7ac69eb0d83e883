// The gaming-gear plug-in's device protocol class Class_Keyboard_GK50, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GK50 (PID 0B50).
// Its HID protocol is not known, so no command reaches it: each read or write reports failure through
// DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Keyboard_GK50
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0DB0, 0x0B50 };

        /// <summary>Whether IsDeviceConnect found the keyboard.</summary>
        public bool Connected;

        public void DeleteMacro(int p0)
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK50), "DeleteMacro");
        }
        public string GK50MacroData = "";
        public void GK50_MacroData()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK50), "GK50_MacroData");
        }
        public List<System.Windows.Shapes.Path> GK50_RadioButtonList_US = new List<System.Windows.Shapes.Path>();
        public byte[,] GK50_US = new byte[64,64];
        public void IsDeviceConnect()
        {
            Connected = DeviceStandIn.IsPresent(DeviceIds);
        }
        public int[] KeyMatrix = new int[64];
        public void LoadDataFromProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK50), "LoadDataFromProfile");
        }
        public byte[] MacroContent_0to7 = new byte[64];
        public byte[] MacroContent_8to15 = new byte[64];
        public byte MacroKeyIndex;
        public int MacroKeyIndexPre;
        public byte MacroKeyIndexPreTest;
        public byte MacroKeyIndexReal;
        public byte[] MacroKeyIndexReal_Array = new byte[64];
        public int MacroNumber;
        public void ReadFWVersion()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK50), "ReadFWVersion");
        }
        public byte[] SaveKeyMatrix = new byte[64];
        public byte[] SaveMacroContent = new byte[64];
        public void SetMacro()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK50), "SetMacro");
        }
        public string String_Press = "";
        public string String_Release = "";
        public int Version;
        public bool bImport;
        public bool bRename;
        public bool bSettingKey;
    }
}

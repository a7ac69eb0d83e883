// The gaming-gear plug-in's device protocol class Class_Keyboard_GK7080, which no file of the repo holds, written from
// its pages' calls: the members they call. The device is found for real among the HID devices (HID_Basic) by the
// IDs the plug-in's detection list (MainWindow.Detect.cs) gives: the GK80 or GK70 (VID 0D22, PID 0B80 or 0B70).
// The requests its page builds (macro key and macro reads) go to it through the keyboards' HID helper library
// (039's own `GK7080`, built in this part, GK7080.cs); the other commands' bytes are not known, so each of those reports failure
// through DeviceStandIn (trace, the plug-in's error log) and leaves the values as they are.
using System;
using System.Collections.Generic;
using System.Threading;
using PelravelHid;

namespace UC_Gaming_Gear
{
    public partial class Class_Keyboard_GK7080
    {
        /// <summary>The (VID, PID) pairs the detection list gives for this device.</summary>
        internal static readonly ushort[] DeviceIds = { 0x0D22, 0x0B80, 0x0D22, 0x0B70 };

        /// <summary>Whether IsDeviceConnect found the keyboard.</summary>
        public bool Connected;

        public UC_Gaming_Gear.Class_Keyboard_GK7080.EnumComboBox ComboBox;
        public void DeleteMacro(int p0, int p1)
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "DeleteMacro");
        }
        public enum EnumComboBox
        {
            Profile,
            Macro,
        }
        public enum EnumLanguage
        {
            GK70_US,
            GK70_EU,
            GK70_JP,
            GK80_US,
            GK80_EU,
            GK80_JP,
        }
        public string GK7080MacroData = "";
        public void GK7080_MacroData()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "GK7080_MacroData");
        }
        public byte[,] GK70_EU = new byte[128, 2];
        public byte[,] GK70_JP = new byte[128, 2];
        public List<System.Windows.Shapes.Path> GK70_RadioButtonList_EU = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK70_RadioButtonList_JP = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK70_RadioButtonList_US = new List<System.Windows.Shapes.Path>();
        public byte[,] GK70_US = new byte[128, 2];
        public byte[,] GK80_EU = new byte[128, 2];
        public byte[,] GK80_JP = new byte[128, 2];
        public List<System.Windows.Shapes.Path> GK80_RadioButtonList_EU = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK80_RadioButtonList_JP = new List<System.Windows.Shapes.Path>();
        public List<System.Windows.Shapes.Path> GK80_RadioButtonList_US = new List<System.Windows.Shapes.Path>();
        public byte[,] GK80_US = new byte[128, 2];
        public void GetProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "GetProfile");
        }
        /// <summary>
        /// Sends a request the page built to the GK80 or GK70 that is present, through the keyboards'
        /// HID helper library (the same one the lighting page uses), and reads the answer into
        /// ReceiveBuffer and FeatureReceiveBuffer; with no keyboard present they stay as they are.
        /// </summary>
        public static void HY_HidCommunicate(byte[] SendBuffer, byte SendLength, byte[] ReceiveBuffer, byte[] FeatureReceiveBuffer)
        {
            ushort[] ids = DeviceStandIn.FindFirst(DeviceIds);
            if (ids == null)
                return;
            UC_Mystic_Light.GK7080.HY_InitHID(ids[1]);
            UC_Mystic_Light.GK7080.HY_HidCommunicate(SendBuffer, SendLength, ReceiveBuffer, FeatureReceiveBuffer);
        }
        public void IsDeviceConnect()
        {
            Connected = DeviceStandIn.IsPresent(DeviceIds);
        }
        public UC_Gaming_Gear.Class_Keyboard_GK7080.EnumLanguage Language;
        public byte MacroKeyIndex;
        public byte MacroKeyIndexPre;
        public byte MacroKeyIndexReal;
        public byte[] MacroKeyIndexReal_Array = new byte[64];
        public int MacroKeyIndex_Temp;
        public byte MacroNumber;
        public int MacroNumber_Temp;
        public byte Profile;
        public void ReadFWVersion()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "ReadFWVersion");
        }
        public byte[] SavesentData = new byte[64];
        public void SetLED()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "SetLED");
        }
        public void SetMacro()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "SetMacro");
        }
        public void SetProfile()
        {
            DeviceStandIn.Unsupported(nameof(Class_Keyboard_GK7080), "SetProfile");
        }
        public int Version;
        public bool bImport;
        public bool bRename;
    }
}

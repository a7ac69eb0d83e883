// Stand-in for the gaming-gear plug-in's device protocol class Class_Keyboard_GK7080, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Keyboard_GK7080
    {
        public UC_Gaming_Gear.Class_Keyboard_GK7080.EnumComboBox ComboBox;
        public void DeleteMacro(int p0, int p1)
        {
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
        }
        public static void HY_HidCommunicate(byte[] p0, int p1, byte[] p2, byte[] p3)
        {
        }
        public void IsDeviceConnect()
        {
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
        }
        public byte[] SavesentData = new byte[64];
        public void SetLED()
        {
        }
        public void SetMacro()
        {
        }
        public void SetProfile()
        {
        }
        public int Version;
        public bool bImport;
        public bool bRename;
    }
}

// Stand-in for the gaming-gear plug-in's device protocol class Class_Keyboard_GK50, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Keyboard_GK50
    {
        public void DeleteMacro(int p0)
        {
        }
        public string GK50MacroData = "";
        public void GK50_MacroData()
        {
        }
        public List<System.Windows.Shapes.Path> GK50_RadioButtonList_US = new List<System.Windows.Shapes.Path>();
        public byte[,] GK50_US = new byte[64,64];
        public void IsDeviceConnect()
        {
        }
        public int[] KeyMatrix = new int[64];
        public void LoadDataFromProfile()
        {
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
        }
        public byte[] SaveKeyMatrix = new byte[64];
        public byte[] SaveMacroContent = new byte[64];
        public void SetMacro()
        {
        }
        public string String_Press = "";
        public string String_Release = "";
        public int Version;
        public bool bImport;
        public bool bRename;
        public bool bSettingKey;
    }
}

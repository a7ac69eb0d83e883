using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class KeyUnit
    {
        public System.Collections.Generic.List<string> DataGroups = new System.Collections.Generic.List<string>();
        public string HardwareID = "";
        public int KeyName;
        public string KeyStatus = "";
        public static int LocationID;
        public bool RTToggle;
    }
}

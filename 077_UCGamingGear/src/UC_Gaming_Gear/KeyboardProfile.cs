using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class KeyboardProfile
    {
        public static string CreatedAt = "";
        public static int KeyCount;
        public List<KeyUnit> Keys = new List<KeyUnit>();
        public int ProfileID;
        public string ProfileName = "";
    }
}

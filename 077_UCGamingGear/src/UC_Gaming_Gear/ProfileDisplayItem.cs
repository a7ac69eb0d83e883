using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class ProfileDisplayItem
    {
        public static int Index;
        public string Name = "";
    }
}

using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class MacroItem
    {
        public int FileID;
        public string Name = "";
    }
}

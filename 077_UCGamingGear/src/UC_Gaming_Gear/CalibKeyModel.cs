using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class CalibKeyModel
    {
        public string BgColor = "";
        public static int Height;
        public static int KeyName;
        public int RawId;
        public string TextColor = "";
        public static int Width;
        public static int X;
        public static int Y;
    }
}

// Stand-in for the gaming-gear plug-in's device protocol class Class_Mouse_GM08, which exists nowhere in the
// repo: the members its pages call. The device speaks a HID protocol that is not known, so no
// command reaches it: reads leave the values as they are and commands report failure.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UC_Gaming_Gear
{
    public partial class Class_Mouse_GM08
    {
        public bool HaveDriver;
        public bool _OpenUsbDriver()
        {
            return false;
        }
    }
}

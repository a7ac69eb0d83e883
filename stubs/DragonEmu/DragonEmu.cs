// Stand-in for the gamepad emulation library that the GC300W pages call (DragonEmu_API, the
// multi-touch data, the preview window and the controller report buffers); the library is not in
// the repo. Compiled into 077 in the pages' namespace, with the members they call. OpenXInput
// opens the system's XInput (xinput1_4.dll) when it is there; no pad is emulated.
using System;
using System.Runtime.InteropServices;

namespace UC_Gaming_Gear
{
    public static class DragonEmu_API
    {
        /// <summary>Set by the emulator when a lighting update has been sent.</summary>
        public static bool light_finish;

        /// <summary>True once XInput is loaded.</summary>
        public static bool XInputOpened { get; private set; }

        public static bool OpenXInput()
        {
            if (!XInputOpened)
                XInputOpened = LoadLibrary("xinput1_4.dll") != IntPtr.Zero;
            return XInputOpened;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LoadLibrary(string lpFileName);
    }

    public static class DragonEmu
    {
        /// <summary>One touch point of the pad's touch surface.</summary>
        public class MultiTouchData
        {
            public int Id;
            public int X;
            public int Y;
            public bool IsDown;
        }
    }

    /// <summary>The emulator's preview of the pad, named after the page that opened it.</summary>
    public class DragonPreview
    {
        public DragonPreview(string owner)
        {
            Owner = owner;
        }

        public string Owner { get; }
    }

    /// <summary>The last input reports the emulator keeps for the pad.</summary>
    public static class CommonAPI_Controller
    {
        public static byte[] hidReport_Input_Gamepad_Windows = new byte[64];
        public static byte[] hidReport_Input_Gamepad_Backup_Left = new byte[64];
        public static byte[] hidReport_Input_Gamepad_Backup_Right = new byte[64];
    }
}

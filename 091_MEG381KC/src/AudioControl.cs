/*
 * Simulates the keyboard's multimedia keys to change the system volume and control media playback.
 * Each public method hands a virtual-key code to KeybdEventControl, which sends one full press:
 * key down, then key up, both flagged as extended keys. The volume methods repeat that press, so
 * the size of the change is set by the number of presses.
 */
using System.Runtime.InteropServices;

namespace MEG381_KC
{
    internal static class AudioControl
    {
        ////Multimedia Control
        private const byte VK_VOLUME_DOWN = 0xAE;
        private const byte VK_VOLUME_UP = 0xAF;
        private const byte VK_MEDIA_NEXT_TRACK = 0xB0;
        private const byte VK_MEDIA_PREV_TRACK = 0xB1;
        private const byte VK_MEDIA_STOP = 0xB2;
        private const byte VK_MEDIA_PLAY_PAUSE = 0xB3;

        private const uint KEYEVENTF_EXTENDEDKEY = 1;
        private const uint KEYEVENTF_KEYUP = 0x0002;

        private const uint WM_APPCOMMAND = 0x319;
        private const uint APPCOMMAND_VOLUME_UP = 0xA0000;
        private const uint APPCOMMAND_VOLUME_DOWN = 0x90000;
        private const uint APPCOMMAND_MEDIA_NEXTTRACK = 0xB0000;
        private const uint APPCOMMAND_MEDIA_PREVIOUSTRACK = 0xC0000;
        private const uint APPCOMMAND_MEDIA_PLAY = 0x2E0000;
        private const uint APPCOMMAND_MEDIA_PAUSE = 0x2F0000;



        #region MultimediaControl
        [DllImport("user32.dll")]
        static extern byte MapVirtualKey(uint uCode, uint uMapType);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);


        /// <summary>
        /// Sends value_x2 volume-up presses, five by default. A count of zero or less sends
        /// nothing.
        /// </summary>
        public static void Vol_Up(int value_x2 = 5)
        {
            for (int i = 0; i < value_x2; i++)
            {
                KeybdEventControl(VK_VOLUME_UP);
            }
        }

        public static void Vol_Down(int value_x2 = 5)
        {
            for (int i = 0; i < value_x2; i++)
            {
                KeybdEventControl(VK_VOLUME_DOWN);
            }
        }

        /// <summary>
        /// Play and pause both send the same play/pause toggle, so calling either one flips the
        /// current playback state.
        /// </summary>
        public static void Media_Play()
        {
            KeybdEventControl(VK_MEDIA_PLAY_PAUSE);
        }

        public static void Media_Pause()
        {
            KeybdEventControl(VK_MEDIA_PLAY_PAUSE);
        }

        public static void Media_Next()
        {
            KeybdEventControl(VK_MEDIA_NEXT_TRACK);
        }

        public static void Media_Prev()
        {
            KeybdEventControl(VK_MEDIA_PREV_TRACK);
        }


        /// <summary>
        /// MapVirtualKey with map type 0 turns the virtual-key code into a scan code. The second,
        /// key-up call releases the key; without it the key would stay logically held down.
        /// </summary>
        private static void KeybdEventControl(byte KbEvent)
        {
            keybd_event(KbEvent, MapVirtualKey(KbEvent, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(KbEvent, MapVirtualKey(KbEvent, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
        #endregion
    }
}

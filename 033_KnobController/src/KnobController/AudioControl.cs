/*
 * Sends volume and media keys to the system by synthesizing key presses, so whatever handles those
 * keys reacts as if a keyboard had sent them. Every public method goes through KeybdEventControl,
 * which makes one full press and release per call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace KnobController
{
    class AudioControl
    {
        const Int32 APPCOMMAND_VOLUME_MUTE = 0x80000;
        const Int32 APPCOMMAND_VOLUME_UP = 0xA0000;
        const Int32 APPCOMMAND_VOLUME_DOWN = 0x90000;
        const Int32 WM_APPCOMMAND = 0x319;
        const byte VK_VOLUME_MUTE = 0xAD;
        const byte VK_VOLUME_DOWN = 0xAE;
        const byte VK_VOLUME_UP = 0xAF;
        const byte VK_MEDIA_NEXT_TRACK = 0xB0;
        const byte VK_MEDIA_PREV_TRACK = 0xB1;
        const byte VK_MEDIA_STOP = 0xB2;
        const byte VK_MEDIA_PLAY_PAUSE = 0xB3;
        const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
        const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        [DllImport("user32.dll")]
        static extern byte MapVirtualKey(uint uCode, uint uMapType);

        /// <summary>
        /// Presses volume-up value_x2 times in a row; with the default 3 that is three presses, and
        /// a count of zero or below sends nothing.
        /// </summary>
        public static void Volume_Up(int value_x2 = 3)
        {
            for(int i = 0; i < value_x2; i++)
            {
                KeybdEventControl(VK_VOLUME_UP);
            }
        }

        public static void Volume_Down(int value_x2 = 3)
        {
            for (int i = 0; i < value_x2; i++)
            {
                KeybdEventControl(VK_VOLUME_DOWN);
            }
        }

        public static void Volume_Mute()
        {
            KeybdEventControl(VK_VOLUME_MUTE);
        }

        public static void Media_Next()
        {
            KeybdEventControl(VK_MEDIA_NEXT_TRACK);
        }

        public static void Media_Prev()
        {
            KeybdEventControl(VK_MEDIA_PREV_TRACK);
        }

        public static void Media_PlayPause()
        {
            KeybdEventControl(VK_MEDIA_PLAY_PAUSE);
        }

        /// <summary>
        /// Emits a key-down and then a key-up for the given virtual key, both flagged as extended
        /// keys and carrying the scan code MapVirtualKey returns for map type 0; the second event
        /// completes the press that the first one starts.
        /// </summary>
        private static void KeybdEventControl(byte KbEvent)
        {
            keybd_event(KbEvent, MapVirtualKey(KbEvent, 0), KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(KbEvent, MapVirtualKey(KbEvent, 0), KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, 0);
        }
    }
}

/*
 * Static state for the M-VISION DASHBOARD component, kept in one place: identity strings, platform
 * info, a command handler, fixed eight-byte command arrays, the main window reference and status
 * flags. Every member is static and mutable.
 */
using CS_CommonAPI;
using System;

namespace UC_M_VISION_DASHBOARD
{
    public static class DataCenter
    {

        //Variables
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static String ComponentName = "M-VISION DASHBOARD";
        /// <summary>
        /// Both arrays hold the same single text as ComponentName, but each is its own array, so
        /// editing one leaves the others unchanged.
        /// </summary>
        internal static String[] FeatureName = new String[] { "M-VISION DASHBOARD" };
        internal static String[] DisplayName = new String[] { "M-VISION DASHBOARD" };
        internal static CommandHandler Transfer_ToUI = null;

        /// <summary>
        /// All seven commands are eight bytes long, and the three UI style commands differ only in
        /// their last byte. Arrays are mutable, so writing into one changes it for every later use.
        /// </summary>
        internal static Byte[] CMD_Change_UIStyle_Language = new Byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static Byte[] CMD_Change_UIStyle_Dark = new Byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static Byte[] CMD_Change_UIStyle_Light = new Byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static Byte[] CMD_Show_M_Vision = new Byte[] { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x21 };
        internal static Byte[] CMD_SendUWP_Version = new Byte[] { 0x05, 0x03, 0x01, 0x08,0x07,0x00,0x00,0x06 };
        internal static Byte[] CMD_Show_PopWindow_Mask = new Byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static Byte[] CMD_Hide_PopWindow_Mask = new Byte[] { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };

        internal static MainWIndow _MainWindow = null;

        internal static bool IsInstAndRun = false;
        internal static bool Is4483Connected = false;
        internal static bool Is4483Controllable = false;
        internal static bool IsWaitProcessRunning = false;

    }
}

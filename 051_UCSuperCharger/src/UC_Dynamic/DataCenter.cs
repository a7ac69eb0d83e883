/*
 * Holds the static state that PluginClass and UC_SC_MainWindow share. This covers the component ID
 * the host assigns, the names, the feedback handler, the single main panel, the platform info, the
 * cached language dictionary, and the command headers that Transfer_Command compares against.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;


namespace UC_Dynamic
{
    static class DataCenter
    {
        /// <summary>
        /// The host sets this through PluginClass.ComponentID, and the window passes it to
        /// C_Client.SendData when it sends charger commands.
        /// </summary>
        static internal int ComponentID = 0;

        static internal string ComponentName = @"Super Charger";
        static internal string[] FeatureName = new string[] { @"Super Charger" };
        static internal string[] DisplayName = new string[] { @"Super Charger" };

        static internal CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        static internal Boolean Running = true;

        /// <summary>
        /// This is created once by PluginClass.MainEntry and stays null until then.
        /// </summary>
        static internal UC_SC_MainWindow UC_SC_MainEntry = null;

        static internal CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Transfer_Command compares the first eight bytes of incoming data against these headers.
        /// </summary>
        static internal byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        static internal byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        static internal byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        static internal byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x3, 0x1, 0x08, 0x07, 0x00, 0x00, 0x06 };
        static internal ResourceDictionary res_SuperChargerDictionary = null;

        /// <summary>
        /// These values match the byte in PlatformInfo.UI_Platform. They choose which image
        /// dictionary is merged and whether the EVA title image is shown.
        /// </summary>
        internal enum Enum_UI_Platform
        {
            Dark = 1,
            Light = 2,
            EVA_Dark = 3,
            EVA_Light = 4
        }

        internal const int WM_SYSCOMMAND = 0x0112;
        internal const int SC_KEYMENU = 0xF100;

    }

}

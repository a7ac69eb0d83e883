/*
 * Static state shared across the plugin: PluginClass writes the component ID, platform info,
 * feedback handler, support checker and main view here, and Log, PluginClass and Window_EyeQ read
 * them back, so each value is only meaningful after the host has made the matching PluginClass
 * call.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.ServiceProcess;
using CS_CommonAPI;
using System.Globalization;

namespace UC_General_Settings
{
    static class DataCenter
    {
        internal static int ComponentID;

        internal static string ComponentName = "General Settings";

        internal static string[] FeatureName = new string[] { "General Settings" };

        internal static string[] DisplayName = new string[] { "General Settings" };

        internal static Struct_PlatformInfo PlatformInfo;

        internal static CommandHandler Transfer_ToUI = null;

        internal static UC_MainEntry MainEntry = null;

        internal static EX_Support _Support = null;

        /// <summary>
        /// Transfer_Command compares the first eight bytes of an incoming command with this header;
        /// the bytes after it carry a new display LCID.
        /// </summary>
        internal static readonly byte[] CMD_Change_UIStyle_Language = new byte[] { 0x9, 0x9, 0x9, 0x9, 0xFF, 0xFF, 0xFF, 0x7 };

        internal static byte[] CMD_ActionData = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x0, 0x0, 0x8, 0x1 };

        internal static byte[] CMD_CC_Engine_TransferCMD = new byte[] { 0x5, 0x3, 0x1, 0x8, 0x1, 0x0, 0x1, 0x1 };

        internal static CultureInfo TheCulture = CultureInfo.InvariantCulture;

    }
}

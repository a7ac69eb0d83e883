using System.Windows;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// This holds global state shared across the component. The fields are static and
    /// unsynchronized, so they are meant to be set from one place.
    /// </summary>
    internal static class DataCenter
    {
        internal static string ComponentName = "System Diagnosis";
        // Product supported feature name
        internal static string[] FeatureName = new string[] { "System Diagnosis" };
        // Display name
        internal static string[] DisplayName = new string[] { "Battery Master" };
        // For component common use data
        internal static int ComponentID;
        // For transfer data to UI from component
        internal static CommandHandler Transfer_ToUI = null;
        internal static System.EventHandler EventHandler_Command = null;
        internal static Struct_PlatformInfo PlatformInfo;

        // Component use data for unique feature
        internal static UIElement _battery = null;
        internal static bool Running = true;
    }
}

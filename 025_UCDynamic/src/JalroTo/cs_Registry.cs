using CS_CommonAPI;

namespace JalroTo
{
    /// <summary>
    /// The overlay component's own registry values, where its version is kept.
    /// </summary>
    internal static class cs_Registry
    {
        internal static string GetKeyValue(string KeyName)
        {
            return C_Registry.GetKeyValue(@"Component\" + UC_Dynamic.DataCenter.ComponentName, KeyName);
        }
    }
}

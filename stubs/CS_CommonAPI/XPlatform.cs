// Stand-in for the host SDK's command destinations: the engine's setting update goes through the
// central server (9999), which hands engine commands to the engine plug-in.
namespace CS_CommonAPI
{
    public static class XPlatform
    {
        public enum Enum_CMD
        {
            Update = 9999,
        }
    }
}

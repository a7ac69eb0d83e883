// Stand-in for the host SDK's light/dark mode IDs (UI platforms 1 and 2).
namespace CS_CommonAPI
{
    public enum UIPlatformID
    {
        DarkMode = 1,
        LightMode = 2,
    }
}

// Stand-in for the host SDK's theme versions: the UI platform numbers of the dark and light themes.
namespace CS_CommonAPI
{
    public enum UI_Version
    {
        PreDark = 1,
        PostLight = 2,
    }
}

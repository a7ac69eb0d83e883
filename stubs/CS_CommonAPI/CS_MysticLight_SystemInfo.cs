// Stand-in for the host SDK's lighting system-info holder: only its UI platform names are used
// (the lighting page's favourite-colour palette picks its grey tones by them). The code implies
// no numbers for these two flat styles, so they are numbered from 100 like the other unnamed ones.
namespace CS_CommonAPI
{
    public static class CS_MysticLight_SystemInfo
    {
        public enum Enum_UI_Platform : uint
        {
            MysticLightFlat = 100,
            WtkIntelack_Flat = 101,
        }
    }
}

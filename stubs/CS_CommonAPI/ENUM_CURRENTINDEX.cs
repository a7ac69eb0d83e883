// Stand-in for the host SDK's page indexes of the host window; the code implies no numbers.
namespace CS_CommonAPI
{
    public enum ENUM_CURRENTINDEX
    {
        COMPONENTS = 0,
    }
}

// Stand-in for the host SDK's product UI platform number; the code implies none, so it is one no other name uses.
namespace CS_CommonAPI
{
    public enum Velverix_Platform
    {
        DS1522PLUS = 100,
    }
}

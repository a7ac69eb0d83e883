// Stand-in for the host SDK's Enum_Manufacturer: the maker of a graphics card. Callers test
// "no known maker" both as (Enum_Manufacturer)0 and under several names, so those names are 0;
// NV is the older name of NVIDIA.
namespace CS_CommonAPI
{
    public enum Enum_Manufacturer
    {
        None = 0,
        NONE = 0,
        Non = 0,
        Unknow = 0,
        Unknown = 0,
        Manufacturer_Null = 0,
        Default = 0,
        Not_Supported = 0,
        NVIDIA = 1,
        NV = 1,
        AMD = 2,
        Intel = 3
    }
}

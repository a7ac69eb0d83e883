// Stand-in for the host SDK's Enum_DefineTypeID as the package data uses it (PackageDetailV1.TypeID):
// the callers name only Program and give it no number; 0 stays the value of a package without a
// type.
namespace CS_CommonAPI
{
    public enum Enum_DefineTypeID
    {
        Program = 1
    }
}

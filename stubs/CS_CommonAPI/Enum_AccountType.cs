// Stand-in for the host SDK's Enum_AccountType: the kind of vendor account signed in.
namespace CS_CommonAPI
{
    public enum Enum_AccountType
    {
        None = 0,
        Admin,
        Admin_UnVerified
    }
}

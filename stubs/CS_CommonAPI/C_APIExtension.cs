// Stand-in for the host SDK's byte helpers in their extension form: C_API's comparisons called on
// the command itself.
namespace CS_CommonAPI
{
    public static class C_APIExtension
    {
        public static int CompareBytes(this byte[] Source, byte[] Target, int Index, int Length)
        {
            return C_API.CompareBytes(Source, Target, Index, Length);
        }

        public static int CompareBytes(this byte[] Source, byte[] Target)
        {
            return C_API.CompareBytes(Source, Target);
        }
    }
}

// Stand-in for the host SDK's JSON extension methods: EX_JSON's calls on the value itself.
namespace CS_CommonAPI
{
    public static class EX_JSONExtension
    {
        public static string JSONSerializer<T>(this T Data)
        {
            return EX_JSON.JSONSerializer(Data);
        }

        public static T JSONDeSerializer<T>(this string Content)
        {
            return EX_JSON.JSONDeSerializer<T>(Content);
        }
    }
}

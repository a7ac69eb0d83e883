// Stand-in for the host SDK's JSON extension methods (namespace CS_CommonAPI.ExtensionMethod):
// obj.JSONSerializer() and text.JSONDeSerializer<T>(), the same as EX_JSON's.
namespace CS_CommonAPI.ExtensionMethod
{
    public static class JSONExtension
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

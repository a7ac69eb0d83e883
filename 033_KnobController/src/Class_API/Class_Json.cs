/*
 * Thin wrappers over Newtonsoft.Json that turn failures into logged errors and a default result.
 * Serialize writes compact JSON with null members left out. Deserialize returns default(T), which
 * is null for reference types, on blank input or a parse error.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace Class_API
{
    static public class Class_Json
    {
        public static string Serialize<T>(T obj)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
            }
            catch (Exception ex)
            {

                // The log line starts with the source file name from the current stack frame,
                // which can be null when no debug symbols are present.
                Class_Log.Print(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            return string.Empty;
        }

        public static T Deserialize<T>(string jsonObject)
        {
            // The IsNullOrWhiteSpace check alone covers null, "" and whitespace, so such input
            // skips parsing entirely.
            if (!string.IsNullOrEmpty(jsonObject) && !string.IsNullOrWhiteSpace(jsonObject))
            {
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonObject);
                }
                catch (Exception ex)
                {
                    Class_Log.Print(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
                }
            }
            return default(T);
        }
    }
}

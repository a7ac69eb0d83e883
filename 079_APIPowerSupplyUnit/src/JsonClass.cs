/*
 * Turns objects into JSON with JavaScriptSerializer and leaves out properties whose value is null
 * or that carry ScriptIgnore. It turns JSON back into objects with a plain serializer. The
 * converter is registered only for serializing, and it claims every type in its own assembly, so
 * all of those types pass through its Serialize.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Reflection;

namespace API_Power_Supply_Unit
{
    public class JsonClass
    {
        public class NullPropertiesConverter : JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Builds a map of each public property name to its value, and the serializer writes
            /// that map in place of the object. Value types always stay, so an int property of 0 is
            /// kept while a null reference is dropped.
            /// </summary>
            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                var jsonSerilizeClass = new Dictionary<string, object>() { };
                foreach (PropertyInfo propInfo in obj.GetType().GetProperties())
                {
                    bool atrClassAttArr = propInfo.IsDefined(typeof(System.Web.Script.Serialization.ScriptIgnoreAttribute), true);
                    var value = propInfo.GetValue(obj, BindingFlags.Public, null, null, null);
                    if (value != null && !atrClassAttArr)
                    {
                        jsonSerilizeClass.Add(propInfo.Name, value);
                    }
                }
                return jsonSerilizeClass;
            }

            public override IEnumerable<Type> SupportedTypes
            {
                get
                {
                    // Returns every type in the assembly that holds this converter, so objects of
                    // those types nested in property values are filtered the same way.
                    return GetType().Assembly.GetTypes();
                }
            }
        }
        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            jsonSerializer.RegisterConverters(new JavaScriptConverter[] { new NullPropertiesConverter() });
            return jsonSerializer.Serialize(t);
        }
        /// <summary>
        /// Uses no converter, so members missing from the JSON leave the matching properties at
        /// their defaults.
        /// </summary>
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            return jsonSerializer.Deserialize<T>(jsonString);
        }
    }
}

/*
 * Wraps JavaScriptSerializer for converting objects to and from JSON. Only serialization registers
 * NullPropertiesConverter, which writes each object of this assembly's types as its public
 * properties, minus null values and ScriptIgnore-marked ones. Types from other assemblies are
 * serialized the default way.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LanneRia
{
    public class JsonClass
    {
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            System.Web.Script.Serialization.JavaScriptSerializer j = new System.Web.Script.Serialization.JavaScriptSerializer();
            T result = j.Deserialize<T>(jsonString);

            return result;
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            System.Web.Script.Serialization.JavaScriptSerializer j = new System.Web.Script.Serialization.JavaScriptSerializer();
            // With the converter registered, properties that are null are left out of the JSON
            // instead of being written as null.
            j.RegisterConverters(new[] { new NullPropertiesConverter() });
            var result = j.Serialize(t);
            return result;

        }

        public class NullPropertiesConverter : System.Web.Script.Serialization.JavaScriptConverter
        {
            /// <summary>
            /// Never reached through JavaScriptDeserialize, because that method's serializer has no
            /// converters registered.
            /// </summary>
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
            {
                throw new NotSupportedException();
            }



            /// <summary>
            /// For a DataObj whose counters is null, the result holds only the "data" key, and the
            /// serializer then writes the dictionary's values in turn.
            /// </summary>
            public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
            {
                var result = new Dictionary<string, object>();

                var properties = obj.GetType().GetProperties();
                foreach (var property in properties)
                {
                    var attrs = property.IsDefined(typeof(System.Web.Script.Serialization.ScriptIgnoreAttribute), true);
                    var o = property.GetValue(obj, BindingFlags.Public, default, default, default);
                    if (o != null)
                    {
                        if (attrs == false)
                        {
                            result.Add(property.Name, o);
                        }
                    }

                }
                return result;
            }

            /// <summary>
            /// Every type in this assembly, so the serializer routes all of them through Serialize.
            /// </summary>
            public override IEnumerable<Type> SupportedTypes
            {
                get { return GetType().Assembly.GetTypes(); }
            }
        }
    }
}

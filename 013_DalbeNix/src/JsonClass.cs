/*
 * Thin helpers around JavaScriptSerializer. Deserializing uses the serializer unchanged.
 * Serializing registers NullPropertiesConverter, which turns objects of this assembly's types into
 * dictionaries that leave out null properties and properties marked ScriptIgnore.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;

namespace DalbeNix
{
    public class JsonClass
    {
        public static T JavaScriptDeserialize<T>(String jsonString)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            return json.Deserialize<T>(jsonString);
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            var json = new JavaScriptSerializer();
            // Without this converter, null properties would be written out as null values.
            json.RegisterConverters(new JavaScriptConverter[] { new NullPropertiesConverter() });
            return json.Serialize(t);
        }

        public class NullPropertiesConverter : JavaScriptConverter
        {
            /// <summary>
            /// The converter is only registered for serialization, so JavaScriptDeserialize never
            /// reaches this method.
            /// </summary>
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                var result = new Dictionary<string, object>();
                foreach (var property in obj.GetType().GetProperties())
                {
                    var ignore = property.IsDefined(typeof(ScriptIgnoreAttribute), true);
                    var value = property.GetValue(obj, BindingFlags.Public, null, null, null);
                    // Example: a ProfileData with only mode set to "Auto" serializes as
                    // {"mode":"Auto"}. Kept values are serialized by the same serializer, so
                    // nested objects of this assembly's types are filtered the same way.
                    if (value != null && !ignore)
                    {
                        result.Add(property.Name, value);
                    }
                }
                return result;
            }

            public override IEnumerable<Type> SupportedTypes
            {
                get
                {
                    // Claims every type declared in this assembly, so the converter handles all of
                    // them. Types from other assemblies, such as strings and lists, keep the
                    // default serialization.
                    return GetType().Assembly.GetTypes();
                }
            }
        }
    }
}

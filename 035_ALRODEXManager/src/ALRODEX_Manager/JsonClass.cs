/*
 * Wraps JavaScriptSerializer for generic JSON reading and writing. Serialization registers
 * NullPropertiesConverter, which writes each public property of types from this assembly except
 * those that are null or marked ScriptIgnore. Deserialization uses the plain serializer.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Reflection;

namespace ALRODEX_Manager
{
    public class JsonClass
    {

        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Deserialize<T>(jsonString);
        }
        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();   
            jss.RegisterConverters(new[] { new NullPropertiesConverter() });
            return jss.Serialize(t); 
        }

        /// <summary>
        /// SupportedTypes lists every type in this assembly, so the converter handles only those
        /// types; framework types such as strings, lists and dictionaries get the serializer's
        /// default handling. Example: a DataObj whose counters is null serializes with only its
        /// data member.
        /// </summary>
        public class NullPropertiesConverter : JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type,
                JavaScriptSerializer serializer)
            {
                // JavaScriptDeserialize never reaches this, because it does not register this
                // converter.
                throw new NotSupportedException();
            }
            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                Dictionary<string,object> dict = new Dictionary<string,object>();
                foreach (PropertyInfo info in obj.GetType().GetProperties()) {
                    bool ScriptIgnore = info.IsDefined(typeof(ScriptIgnoreAttribute), true);
                    // Reads each property through its getter; a getter that throws makes the whole
                    // Serialize call fail.
                    object v = info.GetValue(obj, BindingFlags.Public,null,null,null);
                    if (v != null && !ScriptIgnore) {
                        dict.Add(info.Name, v);
                    }
                }
                return dict;
            }
            public override IEnumerable<Type> SupportedTypes
            {
                get
                {
                    return this.GetType().Assembly.GetTypes();
                }
            }
        }
    }
}

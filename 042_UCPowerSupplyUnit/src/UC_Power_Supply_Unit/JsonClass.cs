/*
 * Wraps JavaScriptSerializer to turn objects such as the profile classes into JSON and back.
 * Serialization registers NullPropertiesConverter, which covers every type in this assembly, so
 * null properties and [ScriptIgnore] properties are left out. Deserialization uses a plain
 * serializer without that converter.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Reflection;

namespace UC_Power_Supply_Unit
{
    public class JsonClass
    {
        /// <summary>
        /// JSON Deserialize 
        /// </summary>
        /// <typeparam name="T"> return Type </typeparam>
        /// <param name="jsonString"> Deserialize string </param>
        /// <returns></returns>
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            // A fresh serializer without the custom converter, so the converter's unsupported
            // Deserialize is never reached from here.
            JavaScriptSerializer js = new JavaScriptSerializer();
            return js.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// JSON Serialize
        /// </summary>
        /// <typeparam name="T"> Define Json Style</typeparam>
        /// <param name="t"> Json</param>
        /// <returns></returns>
        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Because the converter claims every type in this assembly, objects of those types are
            // written through its Serialize instead of the default property walk.
            js.RegisterConverters(new JavaScriptConverter[] { new NullPropertiesConverter() }); //解決數值為null時的轉換問題
            return js.Serialize(t);
        }

        public class NullPropertiesConverter : JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                // Reading JSON back through this converter is not supported; JavaScriptDeserialize
                // avoids it by never registering the converter.
                throw new NotSupportedException();
            }

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                var result = new Dictionary<string, object>();
                // Reflection lists the public properties of the runtime type, so properties of a
                // derived class are included.
                var properties = obj.GetType().GetProperties();
                foreach (var p in properties)
                {
                    var attributes = p.IsDefined(typeof(ScriptIgnoreAttribute), true);
                    // Value-type properties come back boxed and are never null. For example, a
                    // ProfileData with mode 0 still writes "mode":0, while a Profile_CW_Obj whose
                    // currentObj is null writes only dic_profileData.
                    var val = p.GetValue(obj, BindingFlags.Public, null, null, null);
                    //解決唔能被轉換到Json內  ===> [ScriptIgnore]
                    //解決Json轉換時數值為Default ===> val != null
                    if (val != null && !attributes)
                    {
                        result.Add(p.Name, val);
                    }
                }
                return result;
            }
            public override IEnumerable<Type> SupportedTypes
            {
                // The converter's own assembly is this one, so the list covers every type declared
                // alongside it.
                get { return GetType().Assembly.GetTypes(); }
            }
        }

    }
}

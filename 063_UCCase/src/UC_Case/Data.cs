/*
 * Holds fan profile data as plain objects and converts them to and from JSON with
 * JavaScriptSerializer. ProfileData and CurrentObj each carry a mode and four fan values as
 * strings, and CurrentObj adds an integer index. ProfileObj bundles a string-keyed dictionary of
 * ProfileData, a CurrentObj or a single ProfileData. Serializing through JsonClass registers
 * NullPropertiesConverter, so unset properties drop out of the JSON, while deserializing uses the
 * serializer's default mapping with no converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Reflection;
using System.Web.Script.Serialization;

namespace UC_Case
{
    #region Properties
    /*------------------------------------------------------*/
    public class ProfileObj
    {
        public ProfileObj() { }

        /// <summary>
        /// Only the dictionary is set; currentObj and profileData stay null, so JavaScriptSerialize
        /// leaves them out.
        /// </summary>
        public ProfileObj(Dictionary<string, ProfileData> _dicProfileData)
        {
            dic_profileData = _dicProfileData;
        }

        public ProfileObj(CurrentObj _currentObj)
        {
            currentObj = _currentObj;
        }



        public Dictionary<string, ProfileData> dic_profileData { get; set; }
        public CurrentObj currentObj { get; set; }
        public ProfileData profileData { get; set; }


    }
    /*-----------------------------------------------------*/
    public class ProfileData
    {
        public ProfileData() { }

        public ProfileData(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;

        }

        public string mode { get; set; }
        public string fan0 { get; set; }
        public string fan1 { get; set; }
        public string fan2 { get; set; }
        public string fan3 { get; set; }


        public override string ToString()
        {
            // Null fields concatenate as empty text, so a ProfileData with only mode "A" gives
            // "mode: A, Fan0: , Fan1: , Fan2: , Fan3: ".
            string allinfo = "mode: " + mode + ", Fan0: " + fan0 + ", Fan1: " + fan1 + ", Fan2: " + fan2 + ", Fan3: " + fan3;

            return allinfo;
        }

    }
    /*------------------------------------------------------*/
    public class CurrentObj
    {
        public CurrentObj() { }

        public CurrentObj(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;

        }

        /// <summary>
        /// Every string field stays null, so JavaScriptSerialize of new CurrentObj(3) yields only
        /// {"index":3}; index is an int and is written even when 0.
        /// </summary>
        public CurrentObj(int _index)
        {
            index = _index;
        }

        public int index { get; set; }
        public string mode { get; set; }
        public string fan0 { get; set; }
        public string fan1 { get; set; }
        public string fan2 { get; set; }
        public string fan3 { get; set; }

        public override string ToString()
        {
            return string.Format("Index={0},Mode={1},Fan0={2},Fan1={3},Fan2={4},Fan3={5}", index, mode, fan0, fan1, fan2, fan3);
        }

    }
    /*------------------------------------------------------*/
    public class JsonClass
    {
        /// <summary>
        /// No converter is registered here, so NullPropertiesConverter.Deserialize, which throws,
        /// is not reached by this path.
        /// </summary>
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer JsonSerializer = new JavaScriptSerializer();
            return JsonSerializer.Deserialize<T>(jsonString);
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            JavaScriptSerializer JsonSerializer = new JavaScriptSerializer();
            JsonSerializer.RegisterConverters(new[] { new NullPropertiesConverter() });
            string jsonString = JsonSerializer.Serialize(t);
            return jsonString;
        }



        /// <summary>
        /// 簡化Json資料用
        /// </summary>
        public class NullPropertiesConverter : JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Reads each public property by reflection and keeps a name/value pair only when the
            /// value is non-null and the property lacks ScriptIgnore; the serializer then writes
            /// this dictionary as the object's JSON members.
            /// </summary>
            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                var properties = obj.GetType().GetProperties();

                foreach (var propInfo in properties)
                {
                    bool ignore = propInfo.IsDefined(typeof(ScriptIgnoreAttribute), true);
                    object val = propInfo.GetValue(obj, BindingFlags.Public, null, null, null);

                    //不為null且此屬性沒有被ignore,則加入要序列化的結果中
                    if (val != null && !ignore)
                        result.Add(propInfo.Name, val);
                }

                return result;
            }

            /// <summary>
            /// Lists every type in this assembly, so objects of those types reached during
            /// serialization, nested ones included, go through Serialize above.
            /// </summary>
            public override IEnumerable<Type> SupportedTypes
            {
                get { return GetType().Assembly.GetTypes(); }
            }
        }


    }
    #endregion Properties
}

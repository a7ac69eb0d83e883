/*
 * Groups three helpers. INI reads and writes key-value pairs in a named INI file under a fixed
 * profile folder in the common application data directory, using the Win32 private profile
 * functions. ProfileObj, ProfileData and CurrentObj are plain containers for fan profile settings.
 * JsonClass converts objects to and from JSON with JavaScriptSerializer. When serializing, it
 * registers NullPropertiesConverter so null properties are left out; a ProfileObj built with only
 * dic_profileData or only currentObj then yields JSON holding just that member.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Text;

namespace API_Case
{
    internal class INI
    {
        public string path;

        /// <summary>
        /// Computed once when the type is first used. It ends in a backslash, so a file name can be
        /// appended directly.
        /// </summary>
        private static string DirPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\\PELRAVEL\\PELRAVEL Center\\Case\\Profile\\";

        /// <summary>
        /// INI檔案初始化
        /// </summary>
        /// <param name="sFileName">檔案名稱</param>
        public INI(string sFileName)
        {
            if (!System.IO.Directory.Exists(DirPath))
            {
                // Creating the folder up front gives later writes a directory to land in.
                System.IO.Directory.CreateDirectory(DirPath);
            }
            // No separator is added, so "Fan.ini" becomes the profile folder followed by
            // "Fan.ini".
            path = DirPath + sFileName;
        }

        /// <summary>
        /// 寫入字符串
        /// </summary>
        /// <param name="section">欄位</param>
        /// <param name="key">鍵</param>
        /// <param name="val">字符</param>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// 讀取字符串
        /// </summary>
        /// <param name="section">欄位</param>
        /// <param name="key">鍵</param>
        /// <param name="def">預設值</param>
        /// <param name="size">大小</param>
        /// <param name="filePath">檔案路徑</param>
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);



        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool ReleaseMutex(IntPtr hMutex);


        public void IniWriteValue(string Section, string Key, string Value)
        {
            // The API's return value is dropped, so a failed write goes unreported.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }
        public string IniReadValue(string Section, string Key)
        {
            // The buffer holds 10240 characters, and a longer value comes back cut short.
            System.Text.StringBuilder temp = new System.Text.StringBuilder(10240);
            // A missing key yields the "" default, so the caller gets an empty string.
            GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
            return temp.ToString();

        }
        public string IniReadValue(string Section, string Key, string DefaultValue)
        {
            System.Text.StringBuilder temp = null;
            try
            {
                temp = new System.Text.StringBuilder(10240);
                GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
                // An empty result, whether from a missing key or a key set to nothing, falls back
                // to DefaultValue. For example, an absent key with DefaultValue "0" returns "0".
                return (temp.Length > 0) ? temp.ToString() : DefaultValue;
            }
            catch
            {
                // Any exception returns an empty string, not DefaultValue.
                return string.Empty;
            }

        }
    }

    #region JavaScriptObj
    /// <summary> 
    ///  ProfileObj
    /// </summary> 
    public class ProfileObj
    {
        /// <summary>
        /// Both members start null, so the null-dropping converter omits whichever one was not set.
        /// </summary>
        public Dictionary<string, ProfileData> dic_profileData { get; set; } = null;
        public CurrentObj currentObj { get; set; } = null;

        public ProfileObj() { }

        public ProfileObj(Dictionary<string, ProfileData> _dicProfileData)
        {
            dic_profileData = _dicProfileData;
        }

        public ProfileObj(CurrentObj _currentObj)
        {
            currentObj = _currentObj;
        }
    }
    public class ProfileData
    {
        public string mode { get; set; } = null;
        public string fan0 { get; set; } = null;
        public string fan1 { get; set; } = null;
        public string fan2 { get; set; } = null;
        public string fan3 { get; set; } = null;

        public ProfileData() { }

        public ProfileData(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;
        }

        public override string ToString()
        {
            return "mode: " + mode + ", Fan0: " + fan0 + ", Fan1: " + fan1 + ", Fan2: " + fan2 + ", Fan3: " + fan3 ;
        }
    }
    public class CurrentObj
    {
        /// <summary>
        /// Being an int, index is never null, so the converter always writes it, even as 0.
        /// </summary>
        public int index { get; set; } = 0;
        public string mode { get; set; } = null;
        public string fan0 { get; set; } = null;
        public string fan1 { get; set; } = null;
        public string fan2 { get; set; } = null;
        public string fan3 { get; set; } = null;

        /// <summary>  
        /// Current Profile
        /// </summary>  
        public CurrentObj() { }

        /// <summary>  
        /// Current Profile
        /// </summary>  
        public CurrentObj(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;
        }

        public CurrentObj(int _index)
        {
            index = _index;
        }

        public override string ToString()
        {
            return string.Format("Index={0},Mode={1},Fan0={2},Fan1={3},Fan2={4},Fan3={5}",index,mode,fan0,fan1,fan2,fan3);
        }
    }
    #endregion

    #region Json
    public class JsonClass
    {
        public static T JavaScriptDeserialize<T>(string jsonString)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // No converter is registered here, so NullPropertiesConverter.Deserialize is not
            // reached on this path.
            return jsonSerializer.Deserialize<T>(jsonString);
        }

        public static string JavaScriptSerialize<T>(T t)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Registering the converter makes serialization skip null and ScriptIgnore-marked
            // properties for the types it covers.
            jsonSerializer.RegisterConverters(new System.Web.Script.Serialization.JavaScriptConverter[]
            {
        new NullPropertiesConverter()
            });
            return jsonSerializer.Serialize(t);
        }

        public class NullPropertiesConverter : System.Web.Script.Serialization.JavaScriptConverter
        {
            public override object Deserialize(IDictionary<string, object> dictionary, Type type, System.Web.Script.Serialization.JavaScriptSerializer serializer)
            {
                // Any serializer that has this converter registered cannot deserialize those
                // types.
                throw new NotSupportedException();
            }

            public override IDictionary<string, object> Serialize(object obj, System.Web.Script.Serialization.JavaScriptSerializer serializer)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                // Only properties are read, so public fields of a type handled here are not
                // written.
                System.Reflection.PropertyInfo[] ps = obj.GetType().GetProperties();
                foreach (System.Reflection.PropertyInfo p in ps)
                {
                    // Inherited ScriptIgnore attributes count too, because the inherit argument is
                    // true.
                    bool isIgnored = p.IsDefined(typeof(System.Web.Script.Serialization.ScriptIgnoreAttribute), true);
                    object value = p.GetValue(obj, System.Reflection.BindingFlags.Public, null, null, null);
                    if (value != null && !isIgnored)
                    {
                        // Keys use the property name exactly as declared, for example "fan0" or
                        // "dic_profileData".
                        result.Add(p.Name, value);
                    }
                }
                return result;
            }

            public override IEnumerable<Type> SupportedTypes
            {
                // Covers every type in this assembly, including ProfileObj, ProfileData and
                // CurrentObj. Types from other assemblies, such as Dictionary and string, are
                // serialized by the default rules, though ProfileData values inside a dictionary
                // still pass through this converter.
                get { return GetType().Assembly.GetTypes(); }
            }
        }
    }
    #endregion
}

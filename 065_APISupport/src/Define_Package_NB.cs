/*
 * A smaller package entry whose version setters work as in Define_Package: OnlineVer and LocalVer
 * each fill a four-element int array and fall back to zeros for empty, missing or unparsable
 * parts. Unlike Define_Package, setting LocalVer here changes no status. InstallStatus is itself a
 * serialized member.
 */
using System;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_Package_NB
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }
        private string _OnlineVer = "";
        public int[] Array_OnlineVer { get; set; }
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get { return _OnlineVer; }
            set
            {
                _OnlineVer = value;
                // For example, "2.0" gives {2,0,0,0}; five parts such as "1.2.3.4.5" run past the
                // array, and the catch resets it to zeros.
                Array_OnlineVer = new int[4];
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        string[] Array_Version = value.Split('.');
                        for (int i = 0; i < Array_Version.Length; i++)
                        {
                            Array_OnlineVer[i] = Convert.ToInt32(Array_Version[i]);
                        }
                    }
                    catch
                    {
                        Array_OnlineVer = new int[4];
                    }
                }
            }
        }
        private string _LocalVer = "";
        public int[] Array_LocalVer { get; set; }
        [DataMember(Name = "LocalVer")]
        public string LocalVer
        {
            get { return _LocalVer; }
            set
            {
                _LocalVer = value;
                Array_LocalVer = new int[4];
                // Empty or null leaves the array at zeros and, unlike Define_Package, sets nothing
                // else.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        string[] Array_Version = value.Split('.');
                        for (int i = 0; i < Array_Version.Length; i++)
                        {
                            Array_LocalVer[i] = Convert.ToInt32(Array_Version[i]);
                        }
                    }
                    catch
                    {
                        Array_LocalVer = new int[4];
                    }
                }
            }
        }
        [DataMember(Name = "Size")]
        public long Size { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }
        /// <summary>
        /// The initializer gives -1 to objects created in code.
        /// </summary>
        [DataMember(Name = "InstallStatus")]
        public int InstallStatus { get; set; } = -1;
    }
}

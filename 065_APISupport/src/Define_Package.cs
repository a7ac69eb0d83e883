/*
 * One package entry from the JSON definitions. Besides the plain mapped properties, the setters of
 * the three version strings also fill an int[4] array each, so versions can be compared part by
 * part. The arrays, UpdateType, IsSupport, Installed and UpdateStatus have no DataMember and are
 * set only in code.
 */
using System;
using System.Runtime.Serialization;

namespace API_Support
{
    [DataContract]
    public class Define_Package
    {
        /// <summary>
        /// Starts at the enum's zero value until code assigns a type.
        /// </summary>
        public Enum_UpdateType UpdateType = 0;
        [DataMember(Name = "Modify")]
        public string Modify { get; set; }
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "TypeID")]
        public int TypeID { get; set; }
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }
        [DataMember(Name = "Level")]
        public int Level { get; set; }
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "CRC")]
        public string CRC { get; set; }
        [DataMember(Name = "Parameter")]
        public string Parameter { get; set; }
        /// <summary>
        /// The backing field starts as "", so the getter returns "" rather than null before any
        /// set.
        /// </summary>
        private string _OnlineVer = "";
        public int[] Array_OnlineVer { get; set; }
        [DataMember(Name = "OnlineVer")]
        public string OnlineVer
        {
            get { return _OnlineVer; }
            set
            {
                _OnlineVer = value;
                // A fresh array is made on every set, so no part of an earlier version survives.
                // For example, "1.2.30" gives {1,2,30,0}, and null or "" gives {0,0,0,0}.
                Array_OnlineVer = new int[4];
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // The whole array is replaced when any part fails, so "1.2.x" ends as
                        // {0,0,0,0}, not {1,2,0,0}.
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
                // An empty or null local version marks the package CanInstall. A non-empty one
                // leaves UpdateStatus at whatever it held before, since this setter does not reset
                // it.
                if (string.IsNullOrEmpty(value))
                {
                    UpdateStatus = Enum_UpdateStatus.CanInstall;
                }
                else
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
        private string _UpdateMinVer = "";
        public int[] Array_UpdateMinVer { get; set; }
        /// <summary>
        /// The JSON member name is "UpdateMminVer" as written, so the data must use that spelling
        /// for this value to be read.
        /// </summary>
        [DataMember(Name = "UpdateMminVer")]
        public string UpdateMinVer 
        {
            get { return _UpdateMinVer; }
            set
            {
                _UpdateMinVer = value;
                Array_UpdateMinVer = new int[4];
                if (!string.IsNullOrEmpty(value))
                {
                    // As in the other setters, a bad part or more than four parts falls back to
                    // all zeros.
                    try
                    {
                        string[] Array_Version = value.Split('.');
                        for (int i = 0; i < Array_Version.Length; i++)
                        {
                            Array_UpdateMinVer[i] = Convert.ToInt32(Array_Version[i]);
                        }
                    }
                    catch
                    {
                        Array_UpdateMinVer = new int[4];
                    }
                }
            }
        }
        [DataMember(Name = "Size")]
        public long Size { get; set; }
        [DataMember(Name = "Device")]
        public int Device { get; set; }
        [DataMember(Name = "WebPath")]
        public string WebPath { get; set; }
        [DataMember(Name = "LocalPath")]
        public string LocalPath { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "TimeOut")]
        public int TimeOut { get; set; }
        /// <summary>
        /// Not serialized; stays false until code sets it.
        /// </summary>
        public bool IsSupport { get; set; }
        [DataMember(Name = "HardwareId")]
        public string HardwareId { get; set; }
        public int Installed { get; set; }
        [DataMember(Name = "InstallReboot")]
        public int InstallReboot { get; set; }
        [DataMember(Name = "SetupFile")]
        public string SetupFile { get; set; }
        [DataMember(Name = "SetupParm")]
        public string SetupParm { get; set; }
        [DataMember(Name = "ShowUI")]
        public int ShowUI { get; set; }
        /// <summary>
        /// Holds the enum's zero value unless set by code or by an empty LocalVer.
        /// </summary>
        public Enum_UpdateStatus UpdateStatus { get; set; }
        /// <summary>
        /// The allow and deny rules for this package, as a SupportContent object.
        /// </summary>
        [DataMember(Name = "Support")]
        public SupportContent Support { get; set; }
    }

}

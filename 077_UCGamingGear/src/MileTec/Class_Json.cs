/*
 * Declares data contracts for two JSON-shaped lists, one of creator applications and one of games,
 * for use with the DataContract serializers. Each DataMember Name fixes the key used in the JSON,
 * so renaming a C# property is harmless but changing a Name string breaks existing data.
 * Online_GameDataV2.Clone builds a copy whose game entries and per-game arrays are independent of
 * the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.IO;
using static System.Environment;
using System.Runtime.Serialization;

namespace MileTec
{
    [DataContract(Name = "Online_CreatorDataV2")]
    public class Online_CreatorDataV2
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }
        [DataMember(Name = "Mode")]
        public int Mode { get; set; }
        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }
        /// <summary>
        /// When a key is absent, its list comes back null rather than empty, because the
        /// DataContract serializers do not run constructors.
        /// </summary>
        [DataMember(Name = "Data")]
        public List<CreatorDataV2> List_CreatorData { get; set; }
    }
    [DataContract(Name = "CreatorDataV2")]
    public class CreatorDataV2
    {
        [DataMember(Name = "RegRoot")]
        public string RegRoot { get; set; }
        [DataMember(Name = "RegPath")]
        public string RegPath { get; set; }
        [DataMember(Name = "Display")]
        public string Display { get; set; }
        [DataMember(Name = "FilePath")]
        public string FilePath { get; set; }
        [DataMember(Name = "File")]
        public string File { get; set; }
        [DataMember(Name = "Description")]
        public string Description { get; set; }
        [DataMember(Name = "DefIcon")]
        public int DefIcon { get; set; }
        [DataMember(Name = "Weighted")]
        public float Weighted { get; set; }
        [DataMember(Name = "AppType")]
        public int AppType { get; set; }
        [DataMember(Name = "AppIndex")]
        public int AppIndex { get; set; }
        [DataMember(Name = "Icon")]
        public string Icon { get; set; }
        [DataMember(Name = "Installed")]
        public bool Installed { get; set; }
        [DataMember(Name = "IsRunning")]
        public bool IsRunning { get; set; }
    }

    /// <summary>
    /// The contract name is "Online_GameData", not the class name, so data written under that name
    /// still matches.
    /// </summary>
    [DataContract(Name = "Online_GameData")]
    public class Online_GameDataV2
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }
        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }
        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option { get; set; }
        [DataMember(Name = "Data")]
        public List<GameData> List_GameData { get; set; }
        /// <summary>
        /// List_DefaultIcon, List_GameData, List_Option and every game's Option and SupportOption
        /// must be non-null; otherwise ToList, ToArray or the foreach loops throw.
        /// </summary>
        public Online_GameDataV2 Clone()
        {
            Online_GameDataV2 nr = new Online_GameDataV2();
            nr.Enabled = Enabled;
            // ToList makes a new list but shares the strings, which is enough because strings are
            // immutable.
            nr.List_DefaultIcon = List_DefaultIcon.ToList();
            nr.List_GameData = new List<GameData>();
            foreach (GameData gd in List_GameData)
            {
                // Every GameData property is copied by hand, so a property added to GameData must
                // also be added here or the clone will carry its default value.
                GameData nd = new GameData();
                nd.GUID = gd.GUID;
                nd.Enabled = gd.Enabled;
                nd.Display = gd.Display;
                nd.Description = gd.Description;
                nd.File = gd.File;
                nd.FullPath = gd.FullPath;
                nd.Icon = gd.Icon;
                nd.Installed = gd.Installed;
                // ToArray gives the clone its own arrays, so toggling an option on the clone
                // leaves the original's array untouched.
                nd.Option = gd.Option.ToArray();
                nd.Platform = gd.Platform;
                nd.RegName = gd.RegName;
                nd.Type = gd.Type;
                nd.SupportOption = gd.SupportOption.ToArray();
                nr.List_GameData.Add(nd);
            }
            // Unlike the games, the options are not cloned: the new list holds the same
            // CommonDefine instances, so editing a Title through either object shows in both.
            nr.List_Option = new List<CommonDefine>();
            foreach (CommonDefine cd in List_Option)
            {
                nr.List_Option.Add(cd);
            }
            return nr;
        }
        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {
            [DataMember(Name = "Title")]
            public string Title { get; set; }
            [DataMember(Name = "Description")]
            public string Description { get; set; }
            public CommonDefine Clone()
            {
                // MemberwiseClone copies the two string references, which amounts to a full copy
                // because strings are immutable.
                return (CommonDefine)this.MemberwiseClone();
            }
        }
        [DataContract(Name = "GameData")]
        public class GameData
        {
            [DataMember(Name = "GUID")]
            public string GUID { get; set; }
            [DataMember(Name = "Platform")]
            public int Platform { get; set; }
            [DataMember(Name = "RegName")]
            public string RegName { get; set; }
            [DataMember(Name = "FullPath")]
            public string FullPath { get; set; }
            [DataMember(Name = "File")]
            public string File { get; set; }
            [DataMember(Name = "Display")]
            public string Display { get; set; }
            [DataMember(Name = "Icon")]
            public string Icon { get; set; }
            [DataMember(Name = "Description")]
            public string Description { get; set; }
            [DataMember(Name = "Type")]
            public int Type { get; set; }
            /// <summary>
            /// Stored under the key "SOption", not under the property name.
            /// </summary>
            [DataMember(Name = "SOption")]
            public int[] SupportOption { get; set; }
            [DataMember(Name = "Enabled")]
            public bool Enabled { get; set; }
            [DataMember(Name = "Installed")]
            public bool Installed { get; set; }
            [DataMember(Name = "Option")]
            public bool[] Option { get; set; }
        }
    }
}

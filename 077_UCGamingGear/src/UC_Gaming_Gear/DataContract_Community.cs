/*
 * Defines data contracts for game and creator lists. Online_GameDataV2 holds an enabled flag,
 * default icons, shared option definitions and one GameData entry per game. Online_CreatorDataV2
 * holds a mode, default icons and one CreatorDataV2 entry per application. Members are serialized
 * under the names in their DataMember attributes, which often differ from the property names.
 * Online_GameDataV2.Clone returns a copy whose lists and per-game arrays can be edited without
 * changing the source.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GongSolutions.Wpf.DragDrop;
using System.Windows;

using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The contract name is "Online_GameData", so serialized data carries that name rather than the
    /// class name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Online_GameData")]
    public class Online_GameDataV2
    {
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Enabled")]
        public bool Enabled { set; get; }

        /// <summary>
        /// Serialized as "DefaultIcon"; Clone copies this into a new list of the same strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { set; get; }


        [System.Runtime.Serialization.DataMemberAttribute(Name = "Option")]
        public List<CommonDefine> List_Option { set; get; }


        /// <summary>
        /// Serialized as "Data"; each entry describes one game.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Data")]
        public List<GameData> List_GameData { set; get; }


        /// <summary>
        /// Builds new lists and copies each GameData field by field, with Option and SupportOption
        /// copied into new arrays. Strings are shared, which does no harm because strings are
        /// immutable. List_DefaultIcon, List_GameData, List_Option and every entry's Option and
        /// SupportOption must be non-null, or Clone throws.
        /// </summary>
        public Online_GameDataV2 Clone()
        {
            Online_GameDataV2 Cloned = new Online_GameDataV2();

            Cloned.Enabled = this.Enabled;

            Cloned.List_DefaultIcon = this.List_DefaultIcon.ToList();

            Cloned.List_GameData = new List<GameData>();
            foreach (GameData GD in this.List_GameData)
            {
                GameData New_GameData = new GameData();
                New_GameData.GUID = GD.GUID;
                New_GameData.Enabled = GD.Enabled;
                New_GameData.Display = GD.Display;
                New_GameData.Description = GD.Description;
                New_GameData.File = GD.File;
                New_GameData.FullPath = GD.FullPath;
                New_GameData.Icon = GD.Icon;
                New_GameData.Installed = GD.Installed;
                New_GameData.Option = GD.Option.ToArray();
                New_GameData.Platform = GD.Platform;
                New_GameData.RegName = GD.RegName;
                New_GameData.Type = GD.Type;
                New_GameData.SupportOption = GD.SupportOption.ToArray();
                Cloned.List_GameData.Add(New_GameData);
            }
            // The list is new but holds the same CommonDefine objects, so changing a Title through
            // the clone also changes it in the source.
            Cloned.List_Option = new List<CommonDefine>();
            foreach (CommonDefine CD in this.List_Option)
            {
                Cloned.List_Option.Add(CD);
            }
            return Cloned;
        }


        [System.Runtime.Serialization.DataContractAttribute(Name = "CommonDefine")]
        public class CommonDefine
        {
            [System.Runtime.Serialization.DataMemberAttribute(Name = "Title")]
            public string Title { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Description")]
            public string Description { set; get; }

            /// <summary>
            /// MemberwiseClone copies the two string references, which amounts to a full copy here
            /// because strings are immutable.
            /// </summary>
            public CommonDefine Clone()
            {
                return (CommonDefine)this.MemberwiseClone();
            }
        }

        [System.Runtime.Serialization.DataContractAttribute(Name = "GameData")]
        public class GameData
        {
            [System.Runtime.Serialization.DataMemberAttribute(Name = "GUID")]
            public string GUID { set; get; }


            [System.Runtime.Serialization.DataMemberAttribute(Name = "Platform")]
            public int Platform { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "RegName")]
            public string RegName { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "FullPath")]
            public string FullPath { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "File")]
            public string File { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Display")]
            public string Display { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Icon")]
            public string Icon { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Description")]
            public string Description { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Type")]
            public int Type { set; get; }

            /// <summary>
            /// Serialized as "SOption".
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "SOption")]
            public int[] SupportOption { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Enabled")]
            public bool Enabled { set; get; }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Installed")]
            public bool Installed { set; get; }

            /// <summary>
            /// Per-game flags; Clone copies this array, so each copy can change its own flags
            /// independently.
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "Option")]
            public bool[] Option { set; get; }
        }

    }

    /// <summary>
    /// Holds creator application entries under "Data". Unlike Online_GameDataV2, it carries Mode
    /// and has no shared option list and no Clone method.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Online_CreatorDataV2")]
    public class Online_CreatorDataV2
    {
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Enabled")]
        public bool Enabled { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mode")]
        public int Mode { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Data")]
        public List<CreatorDataV2> List_CreatorData { set; get; }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name = "CreatorDataV2")]
    public class CreatorDataV2
    {
        [System.Runtime.Serialization.DataMemberAttribute(Name = "RegRoot")]
        public string RegRoot { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "RegPath")]
        public string RegPath { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Display")]
        public string Display { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "FilePath")]
        public string FilePath { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "File")]
        public string File { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description")]
        public string Description { set; get; }

        /// <summary>
        /// Serialized as "DefIcon" and kept as an integer, separate from the Icon string below.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DefIcon")]
        public int DefIcon { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Weighted")]
        public float Weighted { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "AppType")]
        public int AppType { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "AppIndex")]
        public int AppIndex { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Icon")]
        public string Icon { set; get; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Installed")]
        public bool Installed { set; get; }

        /// <summary>
        /// Installed and IsRunning are serialized along with the other members, so a stored copy
        /// keeps the values they held when it was written.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsRunning")]
        public bool IsRunning { set; get; }
    }
}

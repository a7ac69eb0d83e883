/*
 * Data contracts describing a game list, with default icons, option titles and per-game entries;
 * some serialized names differ from the property names, such as Online_GameData for the class and
 * SOption for SupportOption. Clone builds a copy whose lists and per-game arrays are new, so
 * editing the copy's games does not touch the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UC_Dynamic
{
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
        /// Needs every list and per-game array to be non-null, because ToList, ToArray and foreach
        /// throw on null, and deserializing data that lacks a member leaves that member null.
        /// GameData items are copied field by field, but List_Option receives the same CommonDefine
        /// instances, so changing a Title through the copy also shows in the original.
        /// </summary>
        public Online_GameDataV2 Clone()
        {
            Online_GameDataV2 In_Data = new Online_GameDataV2();

            In_Data.Enabled = Enabled;
            In_Data.List_DefaultIcon = List_DefaultIcon.ToList();
            In_Data.List_GameData = new List<GameData>();

            foreach (GameData Item in List_GameData)
            {
                GameData NewItem = new GameData();
                NewItem.GUID = Item.GUID;
                NewItem.Enabled = Item.Enabled;
                NewItem.Display = Item.Display;
                NewItem.Description = Item.Description;
                NewItem.File = Item.File;
                NewItem.FullPath = Item.FullPath;
                NewItem.Icon = Item.Icon;
                NewItem.Installed = Item.Installed;
                // ToArray gives each copy its own Option and SupportOption arrays, so flipping a
                // flag in one leaves the other unchanged.
                NewItem.Option = Item.Option.ToArray();
                NewItem.Platform = Item.Platform;
                NewItem.RegName = Item.RegName;
                NewItem.Type = Item.Type;
                NewItem.SupportOption = Item.SupportOption.ToArray();
                In_Data.List_GameData.Add(NewItem);
            }

            In_Data.List_Option = new List<CommonDefine>(); ;

            foreach (var Item in List_Option)
            {
                In_Data.List_Option.Add(Item);
            }

            return In_Data;
        }

        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {
            [DataMember(Name = "Title")]
            public string Title { get; set; }

            [DataMember(Name = "Description")]
            public string Description { get; set; }

            /// <summary>
            /// MemberwiseClone makes a shallow copy, which is a full copy here because both members
            /// are strings.
            /// </summary>
            public CommonDefine Clone()
            {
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

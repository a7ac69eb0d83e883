/*
 * Plain data shapes for lighting parts and for game lists exchanged in serialized form. PartItem
 * groups one item's style choices, colour bytes, speed and brightness arrays and filter values.
 * Online_GameDataV2 is a data contract whose nested CommonDefine and GameData types map to the
 * member names given in each attribute. Its Clone builds a copy whose game entries are independent
 * of the original. Struct_4483 and OnlinePackage_4483 describe a list of entries, each with a file
 * name, two verify fields and two paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Markup;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Style, StyleID and StyleText are separate lists with StyleSelectIndex as a plain integer;
    /// nothing here keeps their lengths matched or the index in range, so callers must.
    /// </summary>
    public class PartItem
    {
        public int Index { get; set; }
        public string ItemType { get; set; }
        public bool LEDEffect { get; set; }

        public string MainDevice { get; set; }
        /// <summary>
        /// The list and array properties start as null and must be assigned before they are read.
        /// </summary>
        public List<EnumChipest> Chipest { get; set; }
        public string ShowName { get; set; }

        public List<EnumDeviceName> DeviceName { get; set; }
        public bool StyleIsEnabled { get; set; }
        public List<EnumStyle> Style { get; set; }
        public List<int> StyleID { get; set; }
        public List<string> StyleText { get; set; }
        public int StyleSelectIndex { get; set; }

        public object ExtendParameter1 { get; set; }
        public byte[] DefaultRGBValue { get; set; }
        public byte[] RGBValue { get; set; }
        public bool RGBMode { get; set; }
        public int[] Speed { get; set; }
        public int[] Brightness { get; set; }

        public int Filter_Device { get; set; }
        public List<int> Filter_Style { get; set; }
    }

    /// <summary>
    /// DataContractSerializer writes and expects the contract name Online_GameData, not the class
    /// name.
    /// </summary>
    [DataContract(Name = "Online_GameData")]
    public class Online_GameDataV2
    {
        #region [DataContract]

        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {
            [DataMember(Name = "Title")]
            public string Title { get; set; }
            [DataMember(Name = "Description")]
            public string Description { get; set; }

            /// <summary>
            /// MemberwiseClone copies Title and Description by reference, which gives an
            /// independent copy because strings are immutable.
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

            /// <summary>
            /// Serialized under the short name SOption, while the property is SupportOption; the
            /// serialized name is what existing data depends on.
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
        #endregion


        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }

        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option { get; set; }

        [DataMember(Name = "Data")]
        public List<GameData> List_GameData { get; set; }

        /// <summary>
        /// Every GameData in the copy is a new object with new Option and SupportOption arrays, so
        /// editing the copy's games leaves the original alone. All three lists and each game's two
        /// arrays must be non-null, or ToList, ToArray or foreach throws.
        /// </summary>
        public Online_GameDataV2 Clone()
        {
            Online_GameDataV2 copy = new Online_GameDataV2();
            copy.Enabled = this.Enabled;
            // ToList gives a new list holding the same strings.
            copy.List_DefaultIcon = this.List_DefaultIcon.ToList();
            copy.List_GameData = new List<GameData>();
            foreach (GameData item in this.List_GameData)
            {
                GameData Item = new GameData();
                Item.GUID = item.GUID;
                Item.Enabled = item.Enabled;
                Item.Display = item.Display;
                Item.Description = item.Description;
                Item.File = item.File;
                Item.FullPath = item.FullPath;
                Item.Icon = item.Icon;
                Item.Installed = item.Installed;
                Item.Option = item.Option.ToArray();
                Item.Platform = item.Platform;
                Item.RegName = item.RegName;
                Item.Type = item.Type;
                Item.SupportOption = item.SupportOption.ToArray();
                copy.List_GameData.Add(Item);
            }

            copy.List_Option = new List<CommonDefine>();
            // The copy's List_Option is a new list that holds the same CommonDefine instances, so
            // a Title changed through either object graph is seen by both.
            foreach (CommonDefine option in this.List_Option)
            {
                copy.List_Option.Add(option);
            }
            return copy;
        }
    }

    public class Struct_4483
    {
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }

        /// <summary>
        /// All five members are strings, VerifyDate included, so any date parsing is left to the
        /// reader.
        /// </summary>
        [DataMember(Name = "VerifyDate")]
        public string VerifyDate { get; set; }

        [DataMember(Name = "VerifyCode")]
        public string VerifyCode { get; set; }

        [DataMember(Name = "DownloadPath")]
        public string DownloadPath { get; set; }

        [DataMember(Name = "InstallPath")]
        public string InstallPath { get; set; }
    }

    public class OnlinePackage_4483
    {
        /// <summary>
        /// The list is the only member and starts as null.
        /// </summary>
        public List<Struct_4483> List_4483 { get; set; }
    }
}

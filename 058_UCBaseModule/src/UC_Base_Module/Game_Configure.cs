/*
 * Defines the data contracts for the game and application lists that are read from and written to
 * serialized data. They cover a versioned game list whose entries nest per-file records, flat
 * per-game records, and touch, category, creator and supported-game lists, plus GameData_Common, a
 * plain record with no contract attributes. Each DataMember pins the wire key, such as "Data" or
 * "SOption", so renaming a property leaves the key unchanged, but changing a Name breaks existing
 * data. Online_GameData.Clone is the only method here, and it copies a game list into fresh
 * collections. Online_GameData2 declares its own nested CommonDefine and GameData, which shadow
 * the top-level types inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.Windows;


namespace UC_Base_Module
{
    /// <summary>
    /// Top level of the versioned game list: "Data" holds the game entries, while "DefaultIcon" and
    /// "Option" hold lists shared by all of them; Option here uses the top-level CommonDefine
    /// because GameDataV4 declares no nested one.
    /// </summary>
    [DataContract(Name = "GameDataV4")]
    public class GameDataV4
    {
        /// <summary>
        /// Stored under key "Data"; each GameData_Main inside also has a "Data" key for its own
        /// sub-list, so the same key name appears at two nesting levels with different element
        /// types.
        /// </summary>
        [DataMember(Name = "Data")]
        public List<GameData_Main> List_GameData
        {
            get;
            set;
        }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon
        {
            get;
            set;
        }

        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option
        {
            get;
            set;
        }

        /// <summary>
        /// One game entry: identity and text live here, while file and registry details sit in
        /// List_GameData_Sub, so one entry can point to several files.
        /// </summary>
        [DataContract(Name = "GameData_Main")]
        public class GameData_Main
        {
            [DataMember(Name = "GUID")]
            public string GUID
            {
                get;
                set;
            }

            [DataMember(Name = "Display")]
            public string Display
            {
                get;
                set;
            }

            [DataMember(Name = "Type")]
            public int Type
            {
                get;
                set;
            }

            [DataMember(Name = "Description")]
            public string Description
            {
                get;
                set;
            }

            [DataMember(Name = "Data")]
            public List<GameData_Sub> List_GameData_Sub
            {
                get;
                set;
            }

            /// <summary>
            /// Stored under the short key "SOption"; an int array whose length is not fixed or
            /// checked here.
            /// </summary>
            [DataMember(Name = "SOption")]
            public int[] SupportOption
            {
                get;
                set;
            }

            /// <summary>
            /// One file and registry-name pairing tagged with an int Platform; a GameData_Main can
            /// list any number of these.
            /// </summary>
            [DataContract(Name = "GameData_Sub")]
            public class GameData_Sub
            {
                [DataMember(Name = "File")]
                public string File
                {
                    get;
                    set;
                }

                [DataMember(Name = "RegName")]
                public string RegName
                {
                    get;
                    set;
                }

                [DataMember(Name = "Platform")]
                public int Platform
                {
                    get;
                    set;
                }
            }
        }
    }

    /// <summary>
    /// Flat per-game record: it repeats the GUID, Display, Type, Description and SOption fields of
    /// GameData_Main and the File, RegName and Platform fields of GameData_Sub in one object, and
    /// adds FullPath, Icon, Enabled, Installed and Option; Online_GameData holds a list of these.
    /// </summary>
    [DataContract(Name = "GameData")]
    public class GameData
    {
        [DataMember(Name = "GUID")]
        public string GUID
        {
            get;
            set;
        }

        [DataMember(Name = "Platform")]
        public int Platform
        {
            get;
            set;
        }

        [DataMember(Name = "RegName")]
        public string RegName
        {
            get;
            set;
        }

        [DataMember(Name = "FullPath")]
        public string FullPath
        {
            get;
            set;
        }

        [DataMember(Name = "File")]
        public string File
        {
            get;
            set;
        }

        [DataMember(Name = "Display")]
        public string Display
        {
            get;
            set;
        }

        [DataMember(Name = "Icon")]
        public string Icon
        {
            get;
            set;
        }

        [DataMember(Name = "Description")]
        public string Description
        {
            get;
            set;
        }

        [DataMember(Name = "Type")]
        public int Type
        {
            get;
            set;
        }

        /// <summary>
        /// SupportOption is an int array while Option below is a bool array; Online_GameData.Clone
        /// copies both with ToArray, so each clone holds its own arrays.
        /// </summary>
        [DataMember(Name = "SOption")]
        public int[] SupportOption
        {
            get;
            set;
        }

        [DataMember(Name = "Enabled")]
        public bool Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "Installed")]
        public bool Installed
        {
            get;
            set;
        }

        /// <summary>
        /// A bool array with no fixed length here; the serialized list decides how many flags each
        /// game carries.
        /// </summary>
        [DataMember(Name = "Option")]
        public bool[] Option
        {
            get;
            set;
        }
    }
    

    /// <summary>
    /// Wraps a list of TouchValue entries under the key "TouchValue", each pairing a game name with
    /// an on/off flag.
    /// </summary>
    [DataContract(Name = "TouchPad")]
    public class TouchPad
    {
        [DataMember(Name = "TouchValue")]
        public List<TouchValue> List_TouchValue
        {
            get;
            set;
        }

      
    }

    [DataContract(Name = "TouchValue")]
    public class TouchValue
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled
        {
            get;
            set;
        }


        [DataMember(Name = "GameName")]
        public string GameName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// UpdateDate is kept as a plain string and is not parsed or validated in this class; the
    /// category list is stored under the key "Category".
    /// </summary>
    [DataContract(Name = "GeneralData")]
    public class GeneralData
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate
        {
            get;
            set;
        }

        [DataMember(Name = "Category")]
        public List<CategoryData> ArrCategoryData
        {
            get;
            set;
        }

        /// <summary>
        /// One named category; TargetIndex is an int with no range enforced here, and ObjectList
        /// holds plain strings.
        /// </summary>
        [DataContract(Name = "CategoryData")]
        public class CategoryData
        {
            [DataMember(Name = "Name")]
            public string Name
            {
                get;
                set;
            }

            [DataMember(Name = "TargetIndex")]
            public int TargetIndex
            {
                get;
                set;
            }

            [DataMember(Name = "ObjectList")]
            public List<string> ObjectList
            {
                get;
                set;
            }
        }
    }

    /// <summary>
    /// Uses the same "DefaultIcon", "Option" and "Data" keys as GameDataV4, plus "Enabled", but its
    /// "Data" holds flat GameData records instead of nested GameData_Main entries.
    /// </summary>
    [DataContract(Name = "Online_GameData")]
    public class Online_GameData
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon
        {
            get;
            set;
        }

        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option
        {
            get;
            set;
        }

        [DataMember(Name = "Data")]
        public List<GameData> List_GameData
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a copy whose lists and per-game arrays are new objects, so adding, removing or
        /// editing games in the copy leaves this instance unchanged; strings are shared, which is
        /// harmless because they are immutable. Requires List_DefaultIcon, List_GameData,
        /// List_Option and every game's Option and SupportOption to be non-null, since ToList,
        /// ToArray and foreach throw on null.
        /// </summary>
        public Online_GameData Clone()
        {
            Online_GameData Temp_Online_GameData = new Online_GameData();

            Temp_Online_GameData.Enabled = this.Enabled;

            // ToList gives a new list holding the same strings, so adding or removing icons on
            // either side does not affect the other.
            Temp_Online_GameData.List_DefaultIcon = this.List_DefaultIcon.ToList();

            Temp_Online_GameData.List_GameData = new List<GameData>();

            foreach (GameData Item in this.List_GameData)
            {
                // Every property is copied by hand, so a property later added to GameData must
                // also be copied here, or the clone keeps that property's default value.
                GameData GameData = new GameData();

                GameData.GUID = Item.GUID;

                GameData.Enabled = Item.Enabled;

                GameData.Display = Item.Display;

                GameData.Description = Item.Description;

                GameData.File = Item.File;

                GameData.FullPath = Item.FullPath;

                GameData.Icon = Item.Icon;

                GameData.Installed = Item.Installed;

                // ToArray makes a fresh array, so flipping an option flag in the copy, for example
                // Option[0] = true, leaves the original's Option[0] as it was.
                GameData.Option = Item.Option.ToArray();

                GameData.Platform = Item.Platform;

                GameData.RegName = Item.RegName;

                GameData.Type = Item.Type;

                GameData.SupportOption = Item.SupportOption.ToArray();

                Temp_Online_GameData.List_GameData.Add(GameData);
            }

            // A new list, so the copy can gain or lose options without changing this instance's
            // list.
            Temp_Online_GameData.List_Option = new List<CommonDefine>();

            foreach (CommonDefine Item in this.List_Option)
            {
                // Unlike the games, CommonDefine items are added as the same instances, not
                // through CommonDefine.Clone, so changing an item's Title or Description through
                // either list shows in both.
                Temp_Online_GameData.List_Option.Add(Item);
            }

            return Temp_Online_GameData;
        }
    }

    /// <summary>
    /// Creator-application list: an Enabled flag, an int Mode, shared default icons, and
    /// CreatorDataV2 entries under "Data".
    /// </summary>
    [DataContract(Name = "Online_CreatorDataV2")]
    public class Online_CreatorDataV2
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "Mode")]
        public int Mode
        {
            get;
            set;
        }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon
        {
            get;
            set;
        }

        [DataMember(Name = "Data")]
        public List<CreatorDataV2> List_CreatorData
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One application entry: where its registry data sits (RegRoot and RegPath), how it is shown,
    /// and the Installed and IsRunning flags, all held as plain values with no logic.
    /// </summary>
    [DataContract(Name = "CreatorDataV2")]
    public class CreatorDataV2
    {
        [DataMember(Name = "RegRoot")]
        public string RegRoot
        {
            get;
            set;
        }

        [DataMember(Name = "RegPath")]
        public string RegPath
        {
            get;
            set;
        }

        [DataMember(Name = "Display")]
        public string Display
        {
            get;
            set;
        }

        [DataMember(Name = "File")]
        public string File
        {
            get;
            set;
        }

        [DataMember(Name = "Description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// DefIcon is an int, while Icon below is a string; no lookup between them happens in this
        /// class.
        /// </summary>
        [DataMember(Name = "DefIcon")]
        public int DefIcon
        {
            get;
            set;
        }

        /// <summary>
        /// Weighted is a float, the only floating-point member in this file.
        /// </summary>
        [DataMember(Name = "Weighted")]
        public float Weighted
        {
            get;
            set;
        }

        [DataMember(Name = "AppType")]
        public int AppType
        {
            get;
            set;
        }

        [DataMember(Name = "AppIndex")]
        public int AppIndex
        {
            get;
            set;
        }

        [DataMember(Name = "Icon")]
        public string Icon
        {
            get;
            set;
        }

        [DataMember(Name = "Installed")]
        public bool Installed
        {
            get;
            set;
        }

        [DataMember(Name = "IsRunning")]
        public bool IsRunning
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Enabled is an int here and in GameDataList, not a bool as in the other lists, so serialized
    /// data must give a number for this key.
    /// </summary>
    [DataContract(Name = "CreatorDataList")]
    public class CreatorDataList
    {
        [DataMember(Name = "Enabled")]
        public int Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "Description")]
        public string Description
        {
            get;
            set;
        }

        [DataMember(Name = "Data")]
        public List<SupportISVList> List_ISVData
        {
            get;
            set;
        }

        /// <summary>
        /// Per-application record: registry location, display text, icon and install flag, plus
        /// CPU_Affinity and Application_Priority as ints and GPU_Performance and Memory_Performance
        /// as bools; no value is range-checked here.
        /// </summary>
        [DataContract(Name = "SupportISVList")]
        public class SupportISVList
        {
            [DataMember(Name = "Enabled")]
            public bool Enabled
            {
                get;
                set;
            }

            [DataMember(Name = "RegPath")]
            public string RegPath
            {
                get;
                set;
            }

            [DataMember(Name = "Display")]
            public string Display
            {
                get;
                set;
            }

            [DataMember(Name = "File")]
            public string File
            {
                get;
                set;
            }

            [DataMember(Name = "Description")]
            public string Description
            {
                get;
                set;
            }

            [DataMember(Name = "RegRoot")]
            public string RegRoot
            {
                get;
                set;
            }

            [DataMember(Name = "Icon")]
            public string Icon
            {
                get;
                set;
            }

            /// <summary>
            /// The key is "Install", unlike "Installed" in GameData and CreatorDataV2, so the two
            /// cannot share one serialized field.
            /// </summary>
            [DataMember(Name = "Install")]
            public bool Install
            {
                get;
                set;
            }

            [DataMember(Name = "CPU_Affinity")]
            public int CPU_Affinity
            {
                get;
                set;
            }

            [DataMember(Name = "Application_Priority")]
            public int Application_Priority
            {
                get;
                set;
            }

            [DataMember(Name = "GPU_Performance")]
            public bool GPU_Performance
            {
                get;
                set;
            }

            [DataMember(Name = "Memory_Performance")]
            public bool Memory_Performance
            {
                get;
                set;
            }
        }
    }

    /// <summary>
    /// Supported-game list with an int Enabled and SupportGameList entries under "Data".
    /// </summary>
    [DataContract(Name = "GameDataList")]
    public class GameDataList
    {
        [DataMember(Name = "Enabled")]
        public int Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "Data")]
        public List<SupportGameList> List_GameData
        {
            get;
            set;
        }

        /// <summary>
        /// One supported game with its names, paths, an int NahmicMode and a set of on/off
        /// switches; IsApplied and Light use backing fields with defaults, and every other member
        /// is an auto-property.
        /// </summary>
        [DataContract(Name = "SupportGameList")]
        public class SupportGameList
        {
            [DataMember(Name = "Name")]
            public string Name
            {
                get;
                set;
            }

            [DataMember(Name = "GameIcon")]
            public string GameIcon
            {
                get;
                set;
            }

            /// <summary>
            /// Both the key and the property are the lowercase "id".
            /// </summary>
            [DataMember(Name = "id")]
            public string id
            {
                get;
                set;
            }

            [DataMember(Name = "NahmicMode")]
            public int NahmicMode
            {
                get;
                set;
            }

            [DataMember(Name = "GameSense")]
            public bool GameSense
            {
                get;
                set;
            }

            [DataMember(Name = "ImagePath")]
            public string ImagePath
            {
                get;
                set;
            }

            [DataMember(Name = "GamePath")]
            public string GamePath
            {
                get;
                set;
            }

            [DataMember(Name = "OnOffSystemOption")]
            public bool OnOffSystemOption
            {
                get;
                set;
            }

            [DataMember(Name = "OnOffShiftMode")]
            public bool OnOffShiftMode
            {
                get;
                set;
            }

            [DataMember(Name = "OnOffRBGMode")]
            public bool OnOffRBGMode
            {
                get;
                set;
            }

            [DataMember(Name = "OnOffObnenexMode")]
            public bool OnOffObnenexMode
            {
                get;
                set;
            }

            [DataMember(Name = "OnOffFrameRateLimit")]
            public bool OnOffFrameRateLimit
            {
                get;
                set;
            }

            [DataMember(Name = "ProcessName")]
            public string ProcessName
            {
                get;
                set;
            }

            /// <summary>
            /// The backing field starts as true, so a SupportGameList made with new reports
            /// IsApplied true until it is set; a deserializer that skips constructors and field
            /// initializers, as DataContractSerializer does, leaves it false when the key is
            /// absent.
            /// </summary>
            bool isapplied = true;
            [DataMember(Name = "IsApplied")]
            public bool IsApplied
            {
                get
                {
                    return isapplied;
                }
                set
                {
                    this.isapplied = value;
                }
            }

            /// <summary>
            /// The key is the lowercase "install", which is a separate key from "Install" and
            /// "Installed" in the other classes; it defaults to false.
            /// </summary>
            [DataMember(Name = "install")]
            public bool install { get; set; }

            /// <summary>
            /// Same default-true pattern as isapplied: true after new, and false only once it is
            /// set or read back as false.
            /// </summary>
            bool light = true;
            [DataMember(Name = "Light")]
            public bool Light
            {
                get
                {
                    return light;
                }
                set
                {
                    light = value;
                }
            }
        }
    }

    /// <summary>
    /// Inside this class, CommonDefine and GameData resolve to the nested types declared below and
    /// not to the top-level types of the same names, so its lists cannot be assigned to or from
    /// Online_GameData's lists without converting each item.
    /// </summary>
    [DataContract(Name = "Online_GameData2")]
    public class Online_GameData2
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled
        {
            get;
            set;
        }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon
        {
            get;
            set;
        }

        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option
        {
            get;
            set;
        }

        [DataMember(Name = "Data")]
        public List<GameData> List_GameData
        {
            get;
            set;
        }

        /// <summary>
        /// Has the same contract name and keys as the top-level CommonDefine, so both read the same
        /// data, but this one has no Clone.
        /// </summary>
        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {
            [DataMember(Name = "Title")]
            public string Title { get; set; }

            [DataMember(Name = "Description")]
            public string Description { get; set; }
        }

        /// <summary>
        /// Mirrors the top-level GameData without GUID and SupportOption, so those two keys are
        /// ignored when read into this type.
        /// </summary>
        [DataContract(Name = "GameData")]
        public class GameData
        {
            [DataMember(Name = "Platform")]
            public int Platform
            {
                get;
                set;
            }

            [DataMember(Name = "RegName")]
            public string RegName
            {
                get;
                set;
            }

            [DataMember(Name = "FullPath")]
            public string FullPath
            {
                get;
                set;
            }

            [DataMember(Name = "File")]
            public string File
            {
                get;
                set;
            }

            [DataMember(Name = "Display")]
            public string Display
            {
                get;
                set;
            }

            [DataMember(Name = "Icon")]
            public string Icon
            {
                get;
                set;
            }

            [DataMember(Name = "Description")]
            public string Description
            {
                get;
                set;
            }

            [DataMember(Name = "Type")]
            public int Type
            {
                get;
                set;
            }

            [DataMember(Name = "Enabled")]
            public bool Enabled
            {
                get;
                set;
            }

            [DataMember(Name = "Installed")]
            public bool Installed
            {
                get;
                set;
            }

            [DataMember(Name = "Option")]
            public bool[] Option
            {
                get;
                set;
            }
        }
    }

    /// <summary>
    /// Four string fields, each bound to a key with the same name as its property.
    /// </summary>
    [DataContract(Name = "GameData_EPIC")]
    public class GameData_EPIC
    {
        [DataMember(Name = "AppName")]
        public string AppName
        {
            get;
            set;
        }

        [DataMember(Name = "DisplayName")]
        public string DisplayName
        {
            get;
            set;
        }

        [DataMember(Name = "InstallLocation")]
        public string InstallLocation
        {
            get;
            set;
        }

        [DataMember(Name = "LaunchExecutable")]
        public string LaunchExecutable
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The only type in this file without DataContract or DataMember attributes; it is a plain
    /// in-memory record with no key names fixed.
    /// </summary>
    public class GameData_Common
    {
        /// <summary>
        /// Bit is an int, and no range is checked here.
        /// </summary>
        public int Bit
        {
            get;
            set;
        }

        public string KeyPath
        {
            get;
            set;
        }

        public string DisplayIcon
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string InstallLocation
        {
            get;
            set;
        }

        public string Publisher
        {
            get;
            set;
        }
        
        public string CompareData
        {
            get;
            set;
        }
    }
}

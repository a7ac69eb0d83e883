using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace UC_Dynamic
{
    /// <summary>
    /// Defines the <see cref="Online_GameDataV2" />
    /// </summary>
    [DataContract(Name = "Online_GameData")]
    public class Online_GameDataV2
    {
        /// <summary>
        /// Gets or sets the Enabled
        /// </summary>
        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the DefaultIcon
        /// </summary>
        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }

        /// <summary>
        /// Gets or sets the Option
        /// </summary>
        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option { get; set; }

        /// <summary>
        /// Gets or sets the GameData
        /// </summary>
        [DataMember(Name = "Data")]
        public List<GameData> List_GameData { get; set; }

        /// <summary>
        /// The Clone
        /// </summary>
        /// <returns>The <see cref="Online_GameDataV2"/></returns>
        public Online_GameDataV2 Clone()
        {
            // Builds a copy that shares no list or array with the source, so edits to the copy's
            // lists never reach the original. The element objects in the option list are the one
            // exception.
            Online_GameDataV2 TempObj = new Online_GameDataV2();
            TempObj.Enabled = this.Enabled;
            // ToList gives a new list holding the same strings. Strings are immutable, so sharing
            // them is harmless. This throws if List_DefaultIcon is null, which can happen when the
            // JSON had no DefaultIcon member.
            TempObj.List_DefaultIcon = this.List_DefaultIcon.ToList();
            // Each GameData is rebuilt field by field rather than reused. That way, toggling
            // Enabled or Option on a clone leaves the source entry untouched.
            TempObj.List_GameData = new List<GameData>();

            // Throws if List_GameData is null, for example when the "Data" member was absent from
            // the deserialized JSON.
            foreach (var item in this.List_GameData)
            {
                GameData TempData = new GameData();

                TempData.GUID = item.GUID;
                TempData.Enabled = item.Enabled;
                TempData.Display = item.Display;
                TempData.Description = item.Description;
                TempData.File = item.File;
                TempData.FullPath = item.FullPath;
                TempData.Icon = item.Icon;
                TempData.Installed = item.Installed;
                // The arrays are copied with ToArray because sharing the array would let writes to
                // the clone's Option flags change the original. Item.Option and SupportOption must
                // be non-null, or this line and the one below throw.
                TempData.Option = item.Option.ToArray();
                TempData.Platform = item.Platform;
                TempData.RegName = item.RegName;
                TempData.Type = item.Type;
                // When a new DataMember is added to GameData, it must also be copied here, or
                // clones silently drop it.
                TempData.SupportOption = item.SupportOption.ToArray();
                TempObj.List_GameData.Add(TempData);
            }

            // Unlike GameData, the CommonDefine entries are added by reference, not through
            // CommonDefine.Clone. The clone and the source therefore share the same
            // Title/Description objects.
            TempObj.List_Option = new List<CommonDefine>();
            foreach (var item in this.List_Option)
            {
                TempObj.List_Option.Add(item);
            }

            return TempObj;
        }

        /// <summary>
        /// Defines the <see cref="CommonDefine" />
        /// </summary>
        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {
            /// <summary>
            /// Gets or sets the Title
            /// </summary>
            [DataMember(Name = "Title")]
            public string Title { get; set; }

            /// <summary>
            /// Gets or sets the Description
            /// </summary>
            [DataMember(Name = "Description")]
            public string Description { get; set; }

            /// <summary>
            /// The Clone
            /// </summary>
            /// <returns>The <see cref="CommonDefine"/></returns>
            public CommonDefine Clone()
            {
                // A shallow copy is enough because both members are strings.
                return (CommonDefine)this.MemberwiseClone();
            }
        }

        /// <summary>
        /// Defines the <see cref="GameData" />
        /// </summary>
        [DataContract(Name = "GameData")]
        public class GameData
        {
            /// <summary>
            /// Gets or sets the GUID
            /// </summary>
            [DataMember(Name = "GUID")]
            public string GUID { get; set; }

            /// <summary>
            /// Gets or sets the Platform
            /// </summary>
            [DataMember(Name = "Platform")]
            public int Platform { get; set; }

            /// <summary>
            /// Gets or sets the RegName
            /// </summary>
            [DataMember(Name = "RegName")]
            public string RegName { get; set; }

            /// <summary>
            /// Gets or sets the GameExePath
            /// </summary>
            [DataMember(Name = "FullPath")]
            public string FullPath { get; set; }

            /// <summary>
            /// Gets or sets the GameFile
            /// </summary>
            [DataMember(Name = "File")]
            public string File { get; set; }

            /// <summary>
            /// Gets or sets the GameDisplay
            /// </summary>
            [DataMember(Name = "Display")]
            public string Display { get; set; }

            /// <summary>
            /// Gets or sets the GameIcon
            /// </summary>
            [DataMember(Name = "Icon")]
            public string Icon { get; set; }

            /// <summary>
            /// Gets or sets the Description
            /// </summary>
            [DataMember(Name = "Description")]
            public string Description { get; set; }

            /// <summary>
            /// Gets or sets the Type
            /// </summary>
            [DataMember(Name = "Type")]
            public int Type { get; set; }

            /// <summary>
            /// Gets or sets the Scenario Option array
            /// </summary>
            [DataMember(Name = "SOption")]
            public int[] SupportOption { get; set; }

            /// <summary>
            /// Gets or sets the Enabled
            /// </summary>
            [DataMember(Name = "Enabled")]
            public bool Enabled { get; set; }

            /// <summary>
            /// Gets or sets the Installed
            /// </summary>
            [DataMember(Name = "Installed")]
            public bool Installed { get; set; }

            /// <summary>
            /// Gets or sets the Game Option array
            /// </summary>
            [DataMember(Name = "Option")]
            public bool[] Option { get; set; }
        }
    }
}

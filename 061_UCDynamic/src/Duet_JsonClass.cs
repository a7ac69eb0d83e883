/*
 * Declares the data shapes the program exchanges, with no logic of their own: every class here
 * only holds auto-properties that other code fills and reads. The DataContract types (DuetData,
 * Online_DuetData, DuetDataV1 with its nested types, GameData_EPIC) fix serialized key names
 * through their Name strings. DuetData_Common and Duet_InstallGame carry no serialization
 * attributes. The Settings group is an XmlSerializer tree: settings holds one hotkey and repeated
 * profile elements, each profile holds repeated section elements, and each section holds a copy
 * rectangle and a display rectangle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace UC_Dynamic {
    /// <summary>
    /// 向DuetCenter端讀取的JSON檔案的資料結構
    /// </summary>
    
    

    /// <summary>
    /// 遊戲結構單元
    /// </summary>
    ///
    [DataContract(Name = "DuetData")]
    public class DuetData {
        /// <summary>
        /// Stored as a bare int with no enum, so the meaning of each value is set by whatever
        /// writes the data.
        /// </summary>
        [DataMember(Name = "Platform")]
        public int Platform { get; set; }//遊戲平台類型記錄

        [DataMember(Name = "RegName")]
        public string RegName { get; set; }//註冊表名稱

        [DataMember(Name = "FullPath")]
        public string FullPath { get; set; }//遊戲執行檔完整路徑

        [DataMember(Name = "File")]
        public string File { get; set; }//遊戲執行檔檔名

        [DataMember(Name = "Display")]
        public string Display { get; set; }//遊戲檢視名稱

        /// <summary>
        /// Kept as a list separate from ProfileIndex, unlike DuetDataV1, which pairs a name and an
        /// index in one DuetProfile_Sub object; nothing here keeps the two lists the same length.
        /// </summary>
        [DataMember(Name = "ProfileName")]
        public List<string> ProfileName { get; set; }

        [DataMember(Name = "ProfileIndex")]
        public List<int> ProfileIndex { get; set; }

        [DataMember(Name = "Icon")]
        public string Icon { get; set; }//遊戲檢視Icon

        [DataMember(Name = "Type")]
        public int Type { get; set; }//遊戲類型記錄

        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }//啟用與否

        [DataMember(Name = "Installed")]
        public bool Installed { get; set; }//安裝與否
    }

    /// <summary>
    /// Wrapper whose contract keys differ from its property names ("DefaultIcon" becomes
    /// List_DefaultIcon, "Data" becomes List_GameData). Properties can be renamed freely, but
    /// changing a Name string stops existing data from mapping.
    /// </summary>
    [DataContract(Name= "Online_DuetData")]
    public class Online_DuetData
    {
        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }//default Icon

        /// <summary>
        /// Each element is a flat DuetData entry with one executable path per game.
        /// </summary>
        [DataMember(Name = "Data")]
        public List<DuetData> List_GameData { get; set; }
    }

    /// <summary>
    /// Nested layout: one GameData_Main groups several executables and profiles under a single
    /// display name and type, where DuetData repeats that information per executable.
    /// </summary>
    [DataContract(Name = "DuetDataV1")]
    public class DuetDataV1 {
        /// <summary>
        /// The key "Data" is reused one level down in GameData_Main for a different element type.
        /// Each level maps by its own contract, so the two do not clash.
        /// </summary>
        [DataMember(Name = "Data")]
        public List<GameData_Main> List_GameData { get; set; }//遊戲清單主資料

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }//default Icon

        [DataContract(Name = "GameData_Main")]
        public class GameData_Main {
            [DataMember(Name = "Display")]
            public string Display { get; set; }//遊戲檢視名稱

            [DataMember(Name = "Type")]
            public int Type { get; set; }//遊戲類型

            /// <summary>
            /// One display entry can map to several executables, for example the same game
            /// registered under different platforms, each as its own GameData_Sub.
            /// </summary>
            [DataMember(Name = "Data")]
            public List<GameData_Sub> List_GameData_Sub { get; set; }//細節資料

            [DataMember(Name = "DuetProfile")]
            public List<DuetProfile_Sub> List_DuetProfile_Sub { get; set; }//profile資料

            /// <summary>
            /// Carries File, RegName and Platform, the same fields DuetData has flat, so converting
            /// between the two layouts copies these one to one.
            /// </summary>
            [DataContract(Name = "GameData_Sub")]
            public class GameData_Sub {
                [DataMember(Name = "File")]
                public string File { get; set; }//遊戲執行檔名稱

                [DataMember(Name = "RegName")]
                public string RegName { get; set; }//註冊表名稱

                [DataMember(Name = "Platform")]
                public int Platform { get; set; }//平台類型
            }

            /// <summary>
            /// Holds one name and index together, so a profile's name and number cannot fall out of
            /// step as they can in DuetData's parallel lists.
            /// </summary>
            [DataContract(Name = "DuetProfile_Sub")]
            public class DuetProfile_Sub {
                [DataMember(Name = "ProfileName")]
                public string ProfileName { get; set; }//profile名稱

                [DataMember(Name = "ProfileIndex")]
                public int ProfileIndex { get; set; }//profile index
            }
        }
    }

    /// <summary>
    /// 向登錄檔讀取的資料類別
    /// </summary>
    public class DuetData_Common 
    {
        /// <summary>
        /// This class has no contract attributes, so no serialized key names are fixed here.
        /// Renaming these properties only affects code that uses them directly.
        /// </summary>
        public int Bit { get; set; }//位元紀錄

        public string KeyPath { get; set; }//登錄檔路徑

        public string DisplayIcon { get; set; }//Icon名稱

        public string DisplayName { get; set; }//顯示名稱
        
        public string InstallLocation { get; set; }//安裝位置
        
        public string Publisher { get; set; }//發行者
        
        public string CompareData { get; set; }//比較資料
    }

    /// <summary>
    /// Install game
    /// </summary>
    public class Duet_InstallGame
    {
        public int Index { get; set; }//index

        public string Icon { get; set; }//Icon名稱

        public string Name { get; set; }//顯示名稱
    }

    /// <summary>
    /// 讀取EPIC遊戲平台資料
    /// </summary>
    [DataContract(Name = "GameData_EPIC")]
    public class GameData_EPIC
    {
        /// <summary>
        /// Contract names equal the property names, so they must match the source keys exactly. A
        /// key that does not match leaves its property at null instead of raising an error.
        /// </summary>
        [DataMember(Name = "AppName")]
        public string AppName { get; set; }//遊戲路徑名稱

        [DataMember(Name = "DisplayName")]
        public string DisplayName { get; set; }//遊戲顯示名稱

        [DataMember(Name = "InstallLocation")]
        public string InstallLocation { get; set; }//安裝位置

        [DataMember(Name = "LaunchExecutable")]
        public string LaunchExecutable { get; set; }//遊戲執行檔名稱
    }

    /// <summary>
    /// DuetDLL與Program取得的資訊(設定檔用)
    /// </summary>
    #region Setting

    [System.Xml.Serialization.XmlRoot(ElementName = "hotkey")]
    public class Hotkey {
        /// <summary>
        /// win alt control + key 熱鍵的modifier
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "modifier")]
        public string Modifier { get; set; }

        /// <summary>
        /// 實際輸入按鍵名稱
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "key")]
        public string Key { get; set; }

        /// <summary>
        /// value 為 on/off 表示是否啟用該功能
        /// </summary>
        ///
        [System.Xml.Serialization.XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// All four edges are strings, so XmlSerializer does no numeric checks. Code that uses them
    /// must parse the text and handle empty or non-numeric values.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "copy")]
    public class Copy {
        /// <summary>
        /// 遊戲畫面top像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "top")]
        public string Top { get; set; }

        /// <summary>
        /// 遊戲畫面bottom像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "bottom")]
        public string Bottom { get; set; }

        /// <summary>
        /// 遊戲畫面left像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "left")]
        public string Left { get; set; }

        /// <summary>
        /// 遊戲畫面right像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "right")]
        public string Right { get; set; }
    }

    /// <summary>
    /// Same four string edges as Copy, but a separate type so each maps under its own element name
    /// inside section.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "display")]
    public class Display {
        /// <summary>
        /// 實體畫面top像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "top")]
        public string Top { get; set; }

        /// <summary>
        /// 實體畫面bottom像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "bottom")]
        public string Bottom { get; set; }

        /// <summary>
        /// 實體畫面left像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "left")]
        public string Left { get; set; }

        /// <summary>
        /// 實體畫面right像素
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "right")]
        public string Right { get; set; }
    }

    /// <summary>
    /// If either child element is missing from the XML, XmlSerializer leaves that property null, so
    /// readers should check before using it.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "section")]
    public class Section {
        /// <summary>
        /// Profile的copy區域的相關畫面大小
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "copy")]
        public Copy Copy { get; set; }

        /// <summary>
        /// Profile的display區域的相關畫面大小
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "display")]
        public Display Display { get; set; }
    }

    /// <summary>
    /// Section is a List marked XmlElement, so sections appear as repeated section children
    /// directly under profile with no wrapping element. The attributes stay strings and are not
    /// parsed. The attribute name "User" is capitalized unlike the others, and XML names are
    /// case-sensitive, so existing files rely on that exact spelling.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "profile")]
    public class Profile {
        /// <summary>
        /// 原frame區域資料
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "section")]
        public List<Section> Section { get; set; }

        /// <summary>
        /// Profile的編號
        /// </summary>
        ///
        [System.Xml.Serialization.XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Profile的名稱
        /// </summary>
        ///
        [System.Xml.Serialization.XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Profile是否為使用者自行新增的
        /// </summary>
        ///
        [System.Xml.Serialization.XmlAttribute(AttributeName = "User")]
        public string User { get; set; }
    }

    /// <summary>
    /// Root of the settings document, deserialized with XmlSerializer for this type. Inside it, the
    /// XmlElement names decide the element names, and the XmlRoot names on the nested classes only
    /// apply if those classes are serialized alone.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "settings")]
    public class Settings {
        /// <summary>
        /// win alt control + key 熱鍵編組
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "hotkey")]
        public Hotkey Hotkey { get; set; }

        /// <summary>
        /// Profile編組
        /// </summary>
        ///
        [System.Xml.Serialization.XmlElement(ElementName = "profile")]
        public List<Profile> Profile { get; set; }
    }
    #endregion

}

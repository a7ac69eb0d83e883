/*
 * Defines the data contracts for game and creator application lists, plus a helper that watches
 * one registry value through WMI. The DataMember names fix the keys in the serialized data, and
 * several of them differ from the C# property names. Online_GameData.Clone copies the game list
 * field by field. C_WatcherHandler keeps at most one live ManagementEventWatcher in a static
 * field. StartWatcher replaces that watcher, and StopWatcher disposes of it, based on the
 * callback's method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Security;
using System.IO;
using static API_User_Scenario.DataCenter;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Management;
using CS_CommonAPI;




namespace API_User_Scenario
{
    /// <summary>
    /// Title and description pair that fills the option lists of Online_GameData and GameDataV4.
    /// </summary>
    [DataContract(Name = "CommonDefine")]
    public class CommonDefine
    {

        [DataMember(Name = "Title")]
        public string Title { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// MemberwiseClone copies both string references, and since strings are immutable, setting
        /// a property on the copy leaves the original unchanged.
        /// </summary>
        public CommonDefine Clone()
        {
            return (CommonDefine)MemberwiseClone();
        }
    }

    /// <summary>
    /// One game entry. Renaming a C# property is harmless, but changing a DataMember Name stops
    /// existing data from binding to that property.
    /// </summary>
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
        /// Serialized under "SOption". Online_GameData.Clone calls ToArray on it, so it must be
        /// non-null there.
        /// </summary>
        [DataMember(Name = "SOption")]
        public int[] SupportOption { get; set; }

        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "Installed")]
        public bool Installed { get; set; }

        /// <summary>
        /// Also copied with ToArray by Online_GameData.Clone, so a null value makes that Clone
        /// throw.
        /// </summary>
        [DataMember(Name = "Option")]
        public bool[] Option { get; set; }

    }

    /// <summary>
    /// Root object for a flat game list. The "Data" key holds the GameData entries and
    /// "DefaultIcon" holds the icon strings.
    /// </summary>
    [DataContract(Name = "Online_GameData")]
    public class Online_GameData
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
        /// Gives the copy new lists, new GameData objects and new Option and SupportOption arrays,
        /// so edits to the copy's games don't reach the original. A null List_DefaultIcon,
        /// List_GameData, List_Option, or a null array in any entry makes the call throw
        /// NullReferenceException.
        /// </summary>
        public Online_GameData Clone()
        {
            Online_GameData After = new Online_GameData();
            After.Enabled = Enabled;
            After.List_DefaultIcon = List_DefaultIcon.ToList();

            // Copies each GameData property by hand. A property added to GameData must also be
            // added here, or the copy will hold its default value.
            After.List_GameData = new List<GameData>();

            foreach (var Item in List_GameData)
            {
                GameData GD = new GameData();
                GD.GUID = Item.GUID;
                GD.Enabled = Item.Enabled;
                GD.Display = Item.Display;
                GD.Description = Item.Description;
                GD.File = Item.File;
                GD.FullPath = Item.FullPath;
                GD.Icon = Item.Icon;
                GD.Installed = Item.Installed;
                GD.Option = Item.Option.ToArray();
                GD.Platform = Item.Platform;
                GD.RegName = Item.RegName;
                GD.Type = Item.Type;
                GD.SupportOption = Item.SupportOption.ToArray();

                After.List_GameData.Add(GD);
            }

            // The option list is new, but it holds the same CommonDefine instances. Changing an
            // option's Title through the copy also changes the original.
            After.List_Option = new List<CommonDefine>();

            foreach (var It in List_Option)
            {
                After.List_Option.Add(It);
            }
            return After;


        }
    }

    /// <summary>
    /// Nested layout: each main entry groups sub entries, and every sub entry carries its own file,
    /// registry name and platform.
    /// </summary>
    [DataContract(Name = "GameDataV4")]
    public class GameDataV4
    {
        [DataContract(Name = "GameData_Main")]
        public class GameData_Main
        {

            [DataMember(Name = "GUID")]
            public string GUID { get; set; }

            [DataMember(Name = "Display")]
            public string Display { get; set; }

            [DataMember(Name = "Type")]
            public int Type { get; set; }

            [DataMember(Name = "Description")]
            public string Description { get; set; }

            /// <summary>
            /// Uses the key "Data", as the outer List_GameData does. Keys are resolved per contract
            /// type, so the two don't clash.
            /// </summary>
            [DataMember(Name = "Data")]
            public List<GameData_Sub> List_GameData_Sub { get; set; }

            [DataMember(Name = "SOption")]
            public int[] SupportOption { get; set; }

            [DataContract(Name = "GameData_Sub")]
            public class GameData_Sub
            {


                [DataMember(Name = "File")]
                public string File { get; set; }


                [DataMember(Name = "RegName")]
                public string RegName { get; set; }

                [DataMember(Name = "Platform")]
                public int Platform { get; set; }

            }

        }





        [DataMember(Name = "Data")]
        public List<GameData_Main> List_GameData { get; set; }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }

        [DataMember(Name = "Option")]
        public List<CommonDefine> List_Option { get; set; }
    }

    [DataContract(Name = "Online_CreatorData")]
    public class Online_CreatorData
    {

        /// <summary>
        /// Adds Flag. Inside Online_CreatorData the name CommonDefine resolves to this nested
        /// class, so List_Affinity, List_Performance and List_Priority hold these objects, not the
        /// top-level CommonDefine.
        /// </summary>
        [DataContract(Name = "CommonDefine")]
        public class CommonDefine
        {

            [DataMember(Name = "Title")]
            public string Title { get; set; }

            [DataMember(Name = "Description")]
            public string Description { get; set; }

            [DataMember(Name = "Flag")]
            public int Flag { get; set; }
        }


        [DataContract(Name = "CreatorData")]
        public class CreatorData
        {
            [DataMember(Name = "RegRoot")]
            public string RegRoot { get; set; }

            [DataMember(Name = "RegPath")]
            public string RegPath { get; set; }

            [DataMember(Name = "Display")]
            public string Display { get; set; }

            [DataMember(Name = "Icon")]
            public string Icon { get; set; }


            [DataMember(Name = "File")]
            public string File { get; set; }

            [DataMember(Name = "Description")]
            public string Description { get; set; }

            [DataMember(Name = "Flag")]
            public int Flag { get; set; }

            [DataMember(Name = "Enabled")]
            public bool Enabled { get; set; }

            [DataMember(Name = "Installed")]
            public bool Installed { get; set; }

            [DataMember(Name = "IsRunning")]
            public bool IsRunning { get; set; }


            /// <summary>
            /// Serialized key "Affinity" maps to iAffinity. In the same way, "Performance" maps to
            /// bPerformance and "Priority" to iPriority.
            /// </summary>
            [DataMember(Name = "Affinity")]
            public int iAffinity { get; set; }

            [DataMember(Name = "Performance")]
            public bool[] bPerformance { get; set; }

            [DataMember(Name = "Priority")]
            public int iPriority { get; set; }

        }

        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "Description")]
        public string Description { get; set; }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }

        [DataMember(Name = "Affinity")]
        public List<CommonDefine> List_Affinity { get; set; }

        [DataMember(Name = "Performance")]
        public List<CommonDefine> List_Performance { get; set; }

        [DataMember(Name = "Priority")]
        public List<CommonDefine> List_Priority { get; set; }

        [DataMember(Name = "Data")]
        public List<CreatorData> List_CreatorData { get; set; }

    }

    [DataContract(Name = "GameData_EPIC")]
    public class GameData_EPIC
    {
        [DataMember(Name = "AppName")]
        public string AppName { get; set; }


        [DataMember(Name = "DisplayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "InstallLocation")]
        public string InstallLocation { get; set; }

        [DataMember(Name = "LaunchExecutable")]
        public string LaunchExecutable { get; set; }
    }

    /// <summary>
    /// Has no data contract attributes, so none of its properties is tied to a named serialized
    /// key.
    /// </summary>
    public class GameData_Common
    {
        public int Bit { get; set; }
        public string KeyPath { get; set; }
        public string DisplayIcon { get; set; }
        public string DisplayName { get; set; }
        public string InstallLocation { get; set; }


        public string Publisher { get; set; }

        public string CompareData { get; set; }


    }

    /// <summary>
    /// Unlike Online_CreatorData, its entry type CreatorDataV2 is declared at namespace level, and
    /// it adds a Mode value to the root.
    /// </summary>
    [DataContract(Name = "Online_CreatorDataV2")]
    public class Online_CreatorDataV2
    {

        [DataMember(Name = "Enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "Mode")]
        public int Mode { get; set; }

        [DataMember(Name = "DefaultIcon")]
        public List<string> List_DefaultIcon { get; set; }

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
    /// Plain public fields with no initializers, so a new instance has null lists until the caller
    /// assigns them.
    /// </summary>
    public class Struct_ProcessData
    {
        public string PName;

        public List<int> List_PID;
        public List<Int64> List_StartTime;
        public List<Int64> List_ActiveTime;
        public List<int> List_ActiveID;
        public int ActiveCounts;

        public int IsPromote;
    };




    static class C_WatcherHandler
    {




        /// <summary>
        /// Registry key path under HKEY_LOCAL_MACHINE that the WQL query watches. It is public and
        /// writable, and a change takes effect on the next StartWatcher call.
        /// </summary>
        public static string PELRAVEL_Reg_Root = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\SyncData\";



        /// <summary>
        /// The single live watcher. It is null when none is running.
        /// </summary>
        static private ManagementEventWatcher Reg_Mode_Watcher = null;




        /// <summary>
        /// Has the same shape as EventArrivedEventHandler, so StartWatcher can wrap it directly
        /// when subscribing.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// MethodInfo.ToString gives the return type, name and parameter types, e.g. "Void
        /// Mode_EventWatcher_EventArrived(System.Object, System.Management.EventArrivedEventArgs)".
        /// Only a name containing "Mode_EventWatcher" starts anything. Any other callback just
        /// passes through StopWatcher.
        /// </summary>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // Any exception, for example WMI being unavailable, is swallowed, so the caller can't
            // tell whether the watcher is running.
            try
            {
                string MethodName = Convert.ToString(In_CallbackFun.Method);
                // Stops first, so a second start with the same callback disposes of the old
                // watcher instead of leaving two subscribed.
                StopWatcher(MethodName);


                if (MethodName.IndexOf("Mode_EventWatcher") > -1)
                {
                    // WQL string literals treat a backslash as an escape, so each backslash in the
                    // path is doubled. The query fires when the Mode_Scenario value under that key
                    // changes.
                    Reg_Mode_Watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' AND KeyPath = '" + PELRAVEL_Reg_Root.Replace("\\", "\\\\") + "' AND ValueName = 'Mode_Scenario'"));
                    Reg_Mode_Watcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                    Reg_Mode_Watcher.Start();
                }


            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same name match as StartWatcher. It does nothing when no watcher exists, and it
        /// clears the field after Dispose so the next start builds a new one.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            try
            {

                if (MethodName.IndexOf("Mode_EventWatcher") > -1)
                {
                    if (Reg_Mode_Watcher != null)
                    {
                        Reg_Mode_Watcher.Stop();
                        Reg_Mode_Watcher.Dispose();
                        Reg_Mode_Watcher = null;
                    }
                }



            }
            catch
            {

            }

        }



    }



}

/*
 * Defines the data kept for a Liberator device: the device record, the macro steps, and a profile
 * that gives each of three buttons (left, middle, right) a name, a macro list and an icon.
 * Liberator_DeviceData holds one Liberator_Profile, and the profile holds three
 * List<Liberator_MacroItem> and three Liberator_Icon values. Building a profile calls
 * SetDefaultIcon three times through the property initializers. That call reads the shared
 * DataCenter icon folder list and may load it first. The SetProfile_ methods are guarded setters
 * that catch their exceptions and log them through EX_Log.Print.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace UC_Liberator
{
    /// <summary>
    /// Device Data
    /// </summary>
    public class Liberator_DeviceData
    {
        [DataMember(Name = "DeviceNumber")] public int DeviceNumber { get; set; }
        [DataMember(Name = "UUID")] public string UUID { get; set; }
        public MainUI.EnumLiberatorType DeviceType { get; set; }
        public bool IsDataInit { get; set; }
        public string FWVersion { get; set; }
        /// <summary>
        /// Set when the object is built, to the local date at midnight, so the time part is zero
        /// until something overwrites it.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.Now.Date;    
        [DataMember(Name = "FolderUsedID")] public Guid FolderUsedID { get; set; }
        [DataMember(Name = "profileData")] public Liberator_Profile profileData { get; set; }    
    }
    /// <summary>
    /// 巨集命令集
    /// </summary>
    public class Liberator_MacroItem 
    { 
        [DataMember(Name = "Page")] public byte Page { get; set; }
        [DataMember(Name = "Key_1")] public byte Key_1 { get; set; }
        [DataMember(Name = "Key_2")] public byte Key_2 { get; set; }
        [DataMember(Name = "KeyString")] public string KeyString { get; set; }
        [DataMember(Name = "KeyType")] public byte KeyType { get; set; }
        [DataMember(Name = "Index")] public byte Index { get; set; }
        [DataMember(Name = "Step")] public byte Step { get; set; }
        /// <summary>
        /// Duration and Delay are int, so they can hold values above the 0–255 range of the byte
        /// members.
        /// </summary>
        [DataMember(Name = "Duration")] public int Duration { get; set; }
        [DataMember(Name = "Execution")] public byte Execution { get; set; }
        [DataMember(Name = "Delay")] public int Delay { get; set; }
    }

    /// <summary>
    /// 設置文件
    /// </summary>
    public class Liberator_Profile : INotifyPropertyChanged
    {
        [DataMember(Name = "ProfileID")] public Guid ProfileID { get; set; }
        [DataMember(Name = "ProfileName")] public string ProfileName { get; set; }

        /// <summary>
        /// This is a public backing field. Writing it directly changes the value without raising
        /// PropertyChanged; only the DeviceApply setter sends the notification.
        /// </summary>
        public bool _DeviceApply = false;

        public bool DeviceApply
        {
            get { return _DeviceApply; }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one, so bound views refresh each time.
            set
            {
                _DeviceApply = value;
                OnPropertyChanged("DeviceApply");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When a property setter calls this without an argument, CallerMemberName fills in that
        /// property's name; DeviceApply passes its name explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The event sender is this profile, so handlers can identify the changed profile
            // from the sender.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        [DataMember(Name = "LeftButtonName")] public string LeftButtonName { get; set; } = "Left Button";
        /// <summary>
        /// Has no initializer, so it stays null until SetProfile_LeftMacroList or a deserializer
        /// assigns it.
        /// </summary>
        [DataMember(Name = "LeftButtonMacro")] public List<Liberator_MacroItem> LeftButtonMacro { get; set; }
        /// <summary>
        /// This initializer runs on every construction, so each new profile calls SetDefaultIcon
        /// and may trigger the icon folder load. If the folder list is still unavailable, the icon
        /// starts as null.
        /// </summary>
        [DataMember(Name = "LeftButtonIcon")] public Liberator_Icon LeftButtonIcon { get; set; } = SetDefaultIcon("Left");

        [DataMember(Name = "MiddleButtonName")] public string MiddleButtonName { get; set; } = "Middle Button";
        [DataMember(Name = "MiddleButtonMacro")] public List<Liberator_MacroItem> MiddleButtonMacro { get; set; }
        [DataMember(Name = "MiddleButtonIcon")] public Liberator_Icon MiddleButtonIcon { get; set; } = SetDefaultIcon("Middle");

        [DataMember(Name = "RightButtonName")] public string RightButtonName { get; set; } = "Right Button";
        [DataMember(Name = "RightButtonMacro")] public List<Liberator_MacroItem> RightButtonMacro { get; set; }
        [DataMember(Name = "RightButtonIcon")] public Liberator_Icon RightButtonIcon { get; set; } = SetDefaultIcon("Right");

        [DataMember(Name = "Content")] public string Content { get; set; }
        /// <summary>
        /// buildtime and Modifiedtime both start as today's date at midnight; nothing in this class
        /// updates Modifiedtime afterwards.
        /// </summary>
        [DataMember(Name = "buildtime")] public DateTime buildtime { get; set; } = DateTime.Now.Date;
        [DataMember(Name = "Modifiedtime")] public DateTime Modifiedtime { get; set; } = DateTime.Now.Date;
        /// <summary>
        /// Set Profile new ID
        /// </summary>
        /// <returns></returns>
        public Guid SetProfile_NewID() 
        {
            // Replaces ProfileID with a new random GUID and returns it, so the caller can use the
            // result directly. If an exception occurs, ProfileID stays as it was and Guid.Empty is
            // returned.
            try
            {
                ProfileID = Guid.NewGuid();
                return ProfileID;
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetProfile_NewID", ex);
                return Guid.Empty;
            }
        }
        public void SetProfile_ProfileName(string Newname)
        {
            try
            {
                // Rejects null, "" and whitespace-only names such as "   ". In those cases
                // ProfileName keeps its old value and only a log line is written.
                if (!String.IsNullOrEmpty(Newname) && !String.IsNullOrWhiteSpace(Newname))
                {
                    ProfileName = Newname;
                }
                else 
                    EX_Log.Print("SetProfile_ProfileName\nNew name is empty or whitespace");
                
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetProfile_ProfileName", ex);
                
            }
        }
        public void SetProfile_LeftMacroList(List<Liberator_MacroItem> liberator_MacroItems)
        {
            try
            {
                // Makes sure the list is not null. With a null argument, an existing list is left
                // as it is and a null one becomes an empty list.
                if (LeftButtonMacro == null) LeftButtonMacro = new List<Liberator_MacroItem>();
                // Stores the caller's list object itself, not a copy, so later changes the caller
                // makes to that list show up in the profile.
                if (liberator_MacroItems != null) LeftButtonMacro = liberator_MacroItems;
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_LeftMacroList", ex);
            }
        }
        public void SetProfile_MiddleMacroList(List<Liberator_MacroItem> liberator_MacroItems)
        {
            try
            {
                // Follows the same null rule as the left list: a null argument keeps the current
                // list, or creates an empty one if there is none.
                if (MiddleButtonMacro == null) MiddleButtonMacro = new List<Liberator_MacroItem>();
                // Like the left list, the caller's list object is stored by reference.
                if (liberator_MacroItems != null) MiddleButtonMacro = liberator_MacroItems;
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_MiddleMacroList", ex);
            }
        }
        public void SetProfile_RightMacroList(List<Liberator_MacroItem> liberator_MacroItems)
        {
            try
            {
                if (RightButtonMacro == null) RightButtonMacro = new List<Liberator_MacroItem>();
                if (liberator_MacroItems != null) RightButtonMacro = liberator_MacroItems;
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_RightMacroList", ex);
            }
        }
        public void SetProfile_LeftMacroIcon(Liberator_Icon IconPath)
        {
            try
            {
                // File.Exists returns false for null or empty paths, so those icons are rejected
                // and logged. A null IconPath throws when .path is read and ends up in the catch
                // block. In both cases the current icon is kept.
                if (System.IO.File.Exists(IconPath.path))
                {
                    LeftButtonIcon = IconPath;
                }
                else
                    EX_Log.Print("FolderManagement.SetProfile_LeftMacroIcon\nIcon file not exists");
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_LeftMacroIcon", ex);
            }
        }
        public void SetProfile_MiddleMacroIcon(Liberator_Icon IconPath)
        {
            try
            {
                // Follows the same existence check and null handling as the left icon setter.
                if (System.IO.File.Exists(IconPath.path))
                {
                    MiddleButtonIcon = IconPath;
                }
                else
                    EX_Log.Print("FolderManagement.SetProfile_MiddleMacroIcon\nIcon file not exists");
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_MiddleMacroIcon", ex);
            }
        }
        public void SetProfile_RightMacroIcon(Liberator_Icon IconPath)
        {
            try
            {
                // Follows the same existence check and null handling as the left icon setter.
                if (System.IO.File.Exists(IconPath.path))
                {
                    RightButtonIcon = IconPath;
                }
                else
                    EX_Log.Print("FolderManagement.SetProfile_RightMacroIcon\nIcon file not exists");
            }
            catch (Exception ex)
            {
                EX_Log.Print("ProfileManagement.SetProfile_RightMacroIcon", ex);
            }
        }
        /// <summary>
        /// Maps a button name to a built-in icon in the "General" folder. It matches each icon's
        /// full path against DataCenter.BuildinIconsListPath["General"] joined with a fixed file
        /// name.
        /// </summary>
        public static Liberator_Icon SetDefaultIcon(string Button)
        {
            try
            {
                // Loads the icon folders on first use. If the list is still null after the load,
                // the method returns null.
                if (DataCenter.Liberator_IconFolder_List == null)
                {
                    FolderFileData.GetAllIconFolderData();
                }
                if (DataCenter.Liberator_IconFolder_List != null)
                {
                    Liberator_Icon Icon = new Liberator_Icon();

                    // A Button value other than "Left", "Middle" or "Right" matches no case, and
                    // the method returns a new icon whose fields it never set.
                    switch (Button)
                    {
                        case "Left":
                            foreach (var item in DataCenter.Liberator_IconFolder_List)
                            {
                                if (item.Name == "General")
                                { 
                                    // When the path matches, ID, FolderID, path and tag are copied
                                    // into a new object. The profile therefore gets its own
                                    // Liberator_Icon object, separate from the catalog entry.
                                    foreach (var iconitem in item.Icons)
                                    {
                                        if (iconitem.path == DataCenter.BuildinIconsListPath["General"] + "\\29_ic_general_mouse.png")
                                        {
                                            Icon.ID = iconitem.ID;
                                            Icon.FolderID = iconitem.FolderID;
                                            Icon.path = iconitem.path;
                                            Icon.tag = iconitem.tag;
                                            break;
                                        }
                                    }
                                    // Stops after the first folder named "General", so later
                                    // folders with the same name are never searched. If the file
                                    // is not in that folder, Icon keeps its unset fields.
                                    break;
                                }
                            }
                            break;
                        case "Middle":
                            foreach (var item in DataCenter.Liberator_IconFolder_List)
                            {
                                if (item.Name == "General")
                                {
                                    foreach (var iconitem in item.Icons)
                                    {
                                        if (iconitem.path == DataCenter.BuildinIconsListPath["General"] + "\\21_ic_general_adjustment.png")
                                        {
                                            Icon.ID = iconitem.ID;
                                            Icon.FolderID = iconitem.FolderID;
                                            Icon.path = iconitem.path;
                                            Icon.tag = iconitem.tag;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        case "Right":
                            foreach (var item in DataCenter.Liberator_IconFolder_List)
                            {
                                if (item.Name == "General")
                                {
                                    foreach (var iconitem in item.Icons)
                                    {
                                        if (iconitem.path == DataCenter.BuildinIconsListPath["General"] + "\\22_ic_general_menu.png")
                                        {
                                            Icon.ID = iconitem.ID;
                                            Icon.FolderID = iconitem.FolderID;
                                            Icon.path = iconitem.path;
                                            Icon.tag = iconitem.tag;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                    }

                    return Icon;
                }
                else 
                    return null;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the folder load, is logged and turned into
                // null, so the profile's property initializers get null instead of an exception.
                EX_Log.Print("SetDefaultIcon", ex);
                return null;
            }
        }
    }
}

/*
 * Keeps the Liberator folder, icon-folder and device data in the shared DataCenter lists in step
 * with JSON files on disk, and builds the default folder and profile used when nothing has been
 * saved. New folders are added to Liberator_Folder_List_D1, and then SaveAllFolder rewrites the
 * whole list and notifies the client through CS_CommonAPI. Loading works the other way, merging
 * files into the lists and skipping IDs already present. Single folders are exported as Base64
 * Triple DES text and read back by ReadJsonFromFile, while device files are keyed by UUID and
 * device number, and each device save also sends a profile-change message. Directories and files
 * created here get a full-control access rule for the current Windows user, and CryptoUtils offers
 * a separate AES path for JSON objects and files.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;

namespace UC_Liberator
{
    /// <summary>
    /// 資料夾資料處理程式
    /// </summary>
    public class FolderFileData
    {
        /// <summary>
        /// 深度複製
        /// </summary>
        public static T DeepCopy<T>(T item)
        {
            // Deep copy by JSON round trip: only what Json.NET serializes survives, and a null
            // item becomes the text null, which deserializes back to default(T).
            string serialized = JsonConvert.SerializeObject(item);
            var deepcopiedItem = JsonConvert.DeserializeObject<T>(serialized);
            return deepcopiedItem;
        }
        /// <summary>
        /// Builds a new folder member by member. Value and string members are assigned directly,
        /// while ProfileList is copied through DeepCopy rather than assigned, so the copy does not
        /// share the list or its profiles. Members not named here keep whatever the
        /// Liberator_Folder constructor gives them.
        /// </summary>
        public static Liberator_Folder DeepCopy(Liberator_Folder item)
        {
            Liberator_Folder newItem = new Liberator_Folder()
            {
                FolderID = item.FolderID,
                FolderName = item.FolderName,
                FolderLink = item.FolderLink,
                founder = item.founder,
                buildtime = item.buildtime,
                Modifiedtime = item.Modifiedtime,
                ProfileList = DeepCopy(item.ProfileList),
                IsDefault = item.IsDefault,
            };
            return newItem;
        }
        /// <summary>
        /// 深度複製
        /// </summary>
        public static Liberator_Profile DeepCopy(Liberator_Profile item)
        {
            // Same pattern for a profile: the three button macro lists are copied through
            // DeepCopy, so edits to the copy's macros leave the source untouched, while names,
            // icons, Content and times are assigned as they stand.
            Liberator_Profile newItem = new Liberator_Profile()
            {
                ProfileID = item.ProfileID,
                ProfileName = item.ProfileName,
                DeviceApply = item.DeviceApply,
                LeftButtonMacro = DeepCopy(item.LeftButtonMacro),
                LeftButtonName = item.LeftButtonName,
                LeftButtonIcon = item.LeftButtonIcon,
                MiddleButtonMacro = DeepCopy(item.MiddleButtonMacro),
                MiddleButtonName = item.MiddleButtonName,
                MiddleButtonIcon = item.MiddleButtonIcon,
                RightButtonMacro = DeepCopy(item.RightButtonMacro),
                RightButtonName = item.RightButtonName,
                RightButtonIcon = item.RightButtonIcon,
                Content = item.Content,
                buildtime = item.buildtime,
                Modifiedtime = item.Modifiedtime,
            };
            return newItem;
        }


        /// <summary>
        /// 讀取檔案資訊
        /// </summary>
        public static Liberator_Folder ReadJsonFromFile(string path)
        {
            // Any failure, from a missing file to malformed JSON, is logged and turns into a null
            // result, so callers must check for null.
            try
            {
                using (FileStream fs = System.IO.File.OpenRead(path))
                {
                    // The whole file is read into memory; these bytes are used only on the
                    // .liberator branch.
                    byte[] bs = new byte[fs.Length];
                    fs.Read(bs, 0, bs.Length);
                    string json = "";
                    // The test is a substring match on the whole path, so any path containing
                    // .liberator, not just one ending in that extension, takes the decrypt branch.
                    // That branch expects the Base64 text written by SaveFolder, and Decrypt
                    // returns an empty string instead of throwing when the text does not decrypt.
                    if (path.Contains(".liberator"))
                    {
                        json = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(bs, 0, bs.Length), true);
                    }
                    else
                    {
                        // Plain JSON files are read again as text by path while the stream above
                        // is still open for reading.
                        json = File.ReadAllText(path);
                    }
                    Liberator_Folder list = JsonConvert.DeserializeObject<Liberator_Folder>(json);
                    return list;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("ReadJsonFromFile", ex);
                return null;
            }

        }
        /// <summary>
        /// 新增資料夾資料（設定完資料夾基本資訊）
        /// </summary>
        public static Liberator_Folder AddnewFolder(string Foldername, bool IsDefault = false)
        {
            // Exceptions raised while building the folder give null. SaveAllFolder logs its own
            // errors, so once the folder is in the list it is returned even if writing failed.
            try
            {
                Liberator_Folder folder = new Liberator_Folder();
                folder.IsDefault = IsDefault;
                folder.SetFolder_NewID(System.Guid.Empty);
                // Build time is stored in UTC, and the profile below reuses the folder's times, so
                // the folder and its first profile start with identical timestamps.
                folder.UpdateFolder_Buildtime(DateTime.Now.ToUniversalTime());
                folder.UpdateFolder_Modifiedtime();

                // Null, empty and whitespace-only names are all passed on as an empty string, so
                // the name handed over is never null.
                if (String.IsNullOrEmpty(Foldername) || String.IsNullOrWhiteSpace(Foldername))
                {
                    folder.SetFolder_FolderName("");
                }
                else
                {
                    folder.SetFolder_FolderName(Foldername);
                }

                //創造預設設定檔案
                Liberator_Profile profile = new Liberator_Profile();
                profile.SetProfile_NewID();
                // TryFindResource looks the key up in the main window's resources and returns null
                // when it is missing, so the profile name is null if the key is absent.
                profile.ProfileName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_Profile");
                profile.buildtime = folder.buildtime;
                profile.Modifiedtime = folder.Modifiedtime;
                folder.Add_Folder_ProfileListItem(profile);
                // The folder joins the shared list before saving because SaveAllFolder writes
                // every folder in that list, this one included.
                DataCenter.Liberator_Folder_List_D1.Add(folder);

                //儲存新的資料夾
                SaveAllFolder();
                return folder;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 新增資料夾資料（設定完資料夾基本資訊）
        /// </summary>
        public static Liberator_Folder AddnewFolder(string Foldername, string Linkpath, bool IsDefault = false)
        {
            // Same steps as the overload above, with the link path stored through SetFolder_Link
            // after the times are set.
            try
            {
                Liberator_Folder folder = new Liberator_Folder();
                folder.IsDefault = IsDefault;
                folder.SetFolder_NewID(System.Guid.Empty);
                if (String.IsNullOrEmpty(Foldername) || String.IsNullOrWhiteSpace(Foldername))
                {
                    folder.SetFolder_FolderName("");
                }
                else
                {
                    folder.SetFolder_FolderName(Foldername);
                }
                folder.UpdateFolder_Buildtime(DateTime.Now.ToUniversalTime());
                folder.UpdateFolder_Modifiedtime();
                folder.SetFolder_Link(Linkpath);

                //創造預設設定檔案
                Liberator_Profile profile = new Liberator_Profile();
                profile.SetProfile_NewID();
                profile.ProfileName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_Profile");
                profile.buildtime = folder.buildtime;
                profile.Modifiedtime = folder.Modifiedtime;
                folder.Add_Folder_ProfileListItem(profile);
                DataCenter.Liberator_Folder_List_D1.Add(folder);

                //儲存新的資料夾
                SaveAllFolder();
                return folder;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 新增預設資料夾資料
        /// </summary>
        public static Liberator_Folder GetDefaultFolder()
        {
            // Unlike AddnewFolder, this only builds the folder: it is neither added to
            // Liberator_Folder_List_D1 nor written to disk, and its IDs come straight from
            // Guid.NewGuid. GetAllFolderData later overwrites these IDs with the saved default
            // folder's IDs when one exists on disk.
            Liberator_Folder folder = new Liberator_Folder();
            folder.IsDefault = true;
            folder.FolderID = System.Guid.NewGuid();
            folder.UpdateFolder_Buildtime(DateTime.Now.ToUniversalTime());
            folder.UpdateFolder_Modifiedtime();
            folder.SetFolder_FolderName((string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_DefaultFolder"));

            //創造預設設定檔案
            Liberator_Profile profile = new Liberator_Profile();
            profile.ProfileID = System.Guid.NewGuid();
            profile.ProfileName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_DefaultProfile");
            profile.buildtime = folder.buildtime;
            profile.Modifiedtime = folder.Modifiedtime;
            // Each button gets a fresh list holding one default macro from AddDefaultMacro and a
            // default icon keyed by the button's name. The label comes from the same resource key
            // that AddDefaultMacro uses for KeyString.
            profile.LeftButtonMacro = new List<Liberator_MacroItem>();
            profile.LeftButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Left));
            profile.LeftButtonIcon = Liberator_Profile.SetDefaultIcon("Left");

            profile.LeftButtonName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_LButton");

            profile.MiddleButtonMacro = new List<Liberator_MacroItem>();
            profile.MiddleButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Middle));
            profile.MiddleButtonIcon = Liberator_Profile.SetDefaultIcon("Middle");

            profile.MiddleButtonName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_MButton");

            profile.RightButtonMacro = new List<Liberator_MacroItem>();
            profile.RightButtonMacro.Add(AddDefaultMacro(DataCenter.EnumButtonType.Right));
            profile.RightButtonIcon = Liberator_Profile.SetDefaultIcon("Right");

            profile.RightButtonName = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_RButton");
            folder.Add_Folder_ProfileListItem(profile);
            return folder;
        }
        /// <summary>
        /// 添加預設按鍵宏（當初始化資料時，自動添加）
        /// </summary>
        /// <param name="enumButtonType">滑鼠按鍵類型</param>
        private static Liberator_MacroItem AddDefaultMacro(DataCenter.EnumButtonType enumButtonType)
        {
            // The object is created outside the try so that a value is returned even if setting a
            // field throws; the error is only logged.
            Liberator_MacroItem obj = new Liberator_MacroItem();
            try
            {
                // Base values shared by every button; the cases below set most of them again and
                // add Page, Key_1, Key_2 and KeyString.
                obj.Index = 0;
                obj.Step = 1;
                obj.KeyType = 1;
                obj.Delay = 1;
                obj.Duration = 1;
                obj.Execution = 1;

                switch (enumButtonType)
                {
                    // Left, Middle and Right differ only in Key_2 (1, 3 and 2 in that order) and
                    // in the resource key for KeyString; each also raises Delay from 1 to 100.
                    case DataCenter.EnumButtonType.Left:
                        obj.Page = 2;
                        obj.Key_1 = 9;
                        obj.Key_2 = 1;
                        obj.Index = 0;
                        obj.Step = 1;
                        obj.Delay = 100;
                        obj.Duration = 1;
                        obj.Execution = 1;
                        obj.KeyString = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_LButton");
                        break;
                    case DataCenter.EnumButtonType.Middle:
                        obj.Page = 2;
                        obj.Key_1 = 9;
                        obj.Key_2 = 3;
                        obj.Index = 0;
                        obj.Step = 1;
                        obj.Delay = 100;
                        obj.Duration = 1;
                        obj.Execution = 1;
                        obj.KeyString = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_MButton");
                        break;
                    case DataCenter.EnumButtonType.Right:
                        obj.Page = 2;
                        obj.Key_1 = 9;
                        obj.Key_2 = 2;
                        obj.Index = 0;
                        obj.Step = 1;
                        obj.Delay = 100;
                        obj.Duration = 1;
                        obj.Execution = 1;
                        obj.KeyString = (string)DataCenter._MainUI.TryFindResource(resourceKey: "T_Liberator_RButton");
                        break;
                    // Any other button type keeps the base values with Delay 1, gets no Page or
                    // key codes from this method and has no KeyString.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("AddDefaultMacro", ex);
            }
            return obj;
        }
        /// <summary>
        /// 讀取資料夾資料
        /// </summary>
        public static void GetAllFolderData()
        {
            try
            {
                // On first run the folder directory is created and given access rights, and
                // nothing is loaded because it cannot hold files yet.
                if (Directory.Exists(DataCenter.FolderListFilePath) == false)
                {
                    Directory.CreateDirectory(DataCenter.FolderListFilePath);
                    SetDirEveryoneAccess(DataCenter.FolderListFilePath);
                    return;
                }
                // Subdirectories are searched too, so a JSON file anywhere under the folder
                // directory is treated as a folder record.
                string[] FileList = Directory.GetFiles(DataCenter.FolderListFilePath, "*.json", SearchOption.AllDirectories);

                foreach (string file in FileList)
                {
                    // Each file has its own try, so one unreadable or malformed file is logged and
                    // the loop moves on to the next.
                    try
                    {
                        string StrData = File.ReadAllText(file);
                        Liberator_Folder data = JsonConvert.DeserializeObject<Liberator_Folder>(StrData);
                        // A folder whose ID is already in the list is skipped, so the in-memory
                        // entry wins over a file on disk with the same ID.
                        if (DataCenter.Liberator_Folder_List_D1.Where(w => w.FolderID == data.FolderID).Any())
                        {
                            continue;
                        }
                        else if (data.IsDefault == false)
                        {
                            DataCenter.Liberator_Folder_List_D1.Add(data);
                        }
                        else if (data.IsDefault == true)
                        {
                            // A saved default folder is not added. Instead, its folder ID and
                            // first profile ID are copied into the first default folder already in
                            // the list, such as one built by GetDefaultFolder. If no default
                            // folder is in the list the saved one is dropped, and an empty
                            // ProfileList on either side makes First() throw, which the per-file
                            // catch logs.
                            foreach (var item in DataCenter.Liberator_Folder_List_D1)
                            {
                                if (item.IsDefault == true)
                                {
                                    item.FolderID = data.FolderID;
                                    item.ProfileList.First().ProfileID = data.ProfileList.First().ProfileID;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EX_Log.Print("Read Folder File", ex);
                    }
                }

            }
            catch (Exception ex)
            {
                EX_Log.Print("GetAllFolderData", ex);
            }
        }
        /// <summary>
        /// 儲存資料夾資料，保留原始建立時間和修改時間
        /// </summary>
        public static void SaveAllFolder()
        {
            try
            {
                // Each folder is written to FolderID.json, so saving again overwrites the same
                // file, and GetAllFolderData reads these files back. One try wraps the loop, so a
                // failure on one file stops the remaining writes and the notification below.
                foreach (Liberator_Folder folder in DataCenter.Liberator_Folder_List_D1)
                {
                    string json = JsonConvert.SerializeObject(folder, Formatting.Indented);
                    File.WriteAllText(DataCenter.FolderListFilePath + "\\" + folder.FolderID.ToString() + ".json", json);
                    SetAccessRights(DataCenter.FolderListFilePath + "\\" + folder.FolderID.ToString() + ".json");

                }
                // The flag is set before the update command is sent and held through 100 ms of
                // blocking sleep on the calling thread before it is cleared.
                DataCenter.SyncDataChangeByLiberator = true;
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Liberator_UpdateProgramMonitorList);
                System.Threading.Thread.Sleep(100);
                DataCenter.SyncDataChangeByLiberator = false;
            }
            catch (Exception ex)
            {
                EX_Log.Print("SaveAllFolder", ex);
            }
        }
        /// <summary>
        /// 匯出單一的資料夾資料
        /// </summary>
        public static void SaveFolder(string path, Liberator_Folder folder)
        {
            try
            {
                // Exports to path\FolderName.liberator as Base64 Triple DES text from
                // CryptorEngine with hashing on, the form ReadJsonFromFile decrypts. The file is
                // named after FolderName, so two folders with the same name overwrite each other,
                // and an empty name yields a file called .liberator.
                string json = JsonConvert.SerializeObject(folder, Formatting.Indented);
                File.WriteAllText(path + "\\" + folder.FolderName + ".liberator", CryptorEngine.Encrypt(json, true));
                SetAccessRights(path + "\\" + folder.FolderName + ".liberator");
            }
            catch (Exception ex)
            {
                EX_Log.Print("SaveFolder", ex);
            }
        }
        /// <summary>
        /// 讀取圖標庫資料夾資料
        /// </summary>
        public static void GetAllIconFolderData()
        {
            try
            {
                // The directory is created only when its path is set, and both paths must be
                // non-empty before anything is read.
                if (Directory.Exists(DataCenter.IconsListFilePath) == false && !String.IsNullOrEmpty(DataCenter.IconsListFilePath))
                {
                    Directory.CreateDirectory(DataCenter.IconsListFilePath);
                    SetDirEveryoneAccess(DataCenter.IconsListFilePath);
                }
                if (!String.IsNullOrEmpty(DataCenter.BuildinIconsFolderListPath) && !String.IsNullOrEmpty(DataCenter.IconsListFilePath))
                {
                    // Built-in icon folders are loaded first and user files second, and an entry
                    // is added only if its ID is not in the list yet, so a built-in entry wins
                    // over a user file with the same ID. There is no per-file try here: one bad
                    // file stops the rest of the loading, and the outer catch logs it.
                    string[] BuildinFileList = Directory.GetFiles(DataCenter.BuildinIconsFolderListPath, "*.json", SearchOption.AllDirectories);
                    foreach (string file in BuildinFileList)
                    {
                        string StrData = File.ReadAllText(file);
                        Liberator_IconFolder data = JsonConvert.DeserializeObject<Liberator_IconFolder>(StrData);
                        if (DataCenter.Liberator_IconFolder_List.Where(w => w.ID == data.ID).Any() == false)
                        {
                            DataCenter.Liberator_IconFolder_List.Add(data);
                        }
                    }
                    string[] FileList = Directory.GetFiles(DataCenter.IconsListFilePath, "*.json", SearchOption.AllDirectories);
                    foreach (string file in FileList)
                    {
                        string StrData = File.ReadAllText(file);
                        Liberator_IconFolder data = JsonConvert.DeserializeObject<Liberator_IconFolder>(StrData);
                        if (DataCenter.Liberator_IconFolder_List.Where(w => w.ID == data.ID).Any() == false)
                        {
                            DataCenter.Liberator_IconFolder_List.Add(data);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("GetAllIconFolderData", ex);
            }
        }
        /// <summary>
        /// 儲存圖標資料夾
        /// </summary>
        public static void SaveAllIconFolder()
        {
            try
            {
                // Every JSON file under the icon directory is deleted first, in its own try, so
                // the directory ends up mirroring the list. A failed delete is logged, and the
                // writes below still run.
                string[] FileList = Directory.GetFiles(DataCenter.IconsListFilePath, "*.json", SearchOption.AllDirectories);
                foreach (string file in FileList)
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SaveAllIconFolder", ex);
            }
            try
            {
                foreach (Liberator_IconFolder folder in DataCenter.Liberator_IconFolder_List)
                {
                    // Entries whose Name is a key of BuildinIconsListPath are not written, so
                    // built-in icon folders stay out of the user directory. This check goes by
                    // Name, whereas loading merges by ID.
                    if (DataCenter.BuildinIconsListPath.Keys.Contains(folder.Name) == true)
                    {
                        continue;
                    }
                    string json = JsonConvert.SerializeObject(folder, Formatting.Indented);
                    File.WriteAllText(DataCenter.IconsListFilePath + "\\" + folder.ID.ToString() + ".json", json);
                    SetAccessRights(DataCenter.IconsListFilePath + "\\" + folder.ID.ToString() + ".json");
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SaveAllIconFolder", ex);
            }
        }
        /// <summary>
        /// Saves one of four device slots and tells the client which folder and profile that device
        /// uses; any number other than 1 to 4 does nothing. The four branches differ only in which
        /// DataCenter.Device_N and which D1 to D4 name they use.
        /// </summary>
        public static void SaveDevice(byte Devicenumber)
        {
            try
            {
                if (Devicenumber == 1)
                {
                    if (Directory.Exists(DataCenter.DeviceListFilePath) == false)
                    {
                        Directory.CreateDirectory(DataCenter.DeviceListFilePath);
                        SetDirEveryoneAccess(DataCenter.DeviceListFilePath);
                    }
                    string json = JsonConvert.SerializeObject(DataCenter.Device_1, Formatting.Indented);
                    // The file name is the UUID with the device number appended and no separator;
                    // for example, UUID ABC and device 1 give ABC1.json. GetDeviceData looks up
                    // the same name.
                    File.WriteAllText(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_1.UUID + Devicenumber.ToString() + ".json", json);
                    SetAccessRights(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_1.UUID + Devicenumber.ToString() + ".json");
                    // The payload is the UTF-8 text D1_<FolderUsedID>_<ProfileID>: the enum member
                    // name followed by the two IDs, joined with underscores.
                    byte[] Data_D1 = Encoding.UTF8.GetBytes(MainUI.EnumLiberatorNumber.D1.ToString() + "_" + DataCenter.Device_1.FolderUsedID.ToString() + "_" + DataCenter.Device_1.profileData.ProfileID.ToString());
                    byte[] combinedInit = new byte[DataCenter.CMD_Liberator_CurrentProfileChange.Length + Data_D1.Length];
                    // Builds the command bytes followed by the payload bytes. With a 4-byte
                    // command and a 10-byte payload the array holds 14 bytes, and index 6 takes
                    // payload byte 6 - 4 = 2.
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = (i < DataCenter.CMD_Liberator_CurrentProfileChange.Length) ? DataCenter.CMD_Liberator_CurrentProfileChange[i] : Data_D1[i - DataCenter.CMD_Liberator_CurrentProfileChange.Length];
                    }
                    // The send runs on the thread pool without being awaited, so SaveDevice
                    // returns before it finishes, and an exception thrown in SendData is not
                    // caught by the catch below.
                    _ = Task.Run(() =>
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });
                }
                else if (Devicenumber == 2)
                {
                    if (Directory.Exists(DataCenter.DeviceListFilePath) == false)
                    {
                        Directory.CreateDirectory(DataCenter.DeviceListFilePath);
                        SetDirEveryoneAccess(DataCenter.DeviceListFilePath);
                    }
                    string json = JsonConvert.SerializeObject(DataCenter.Device_2, Formatting.Indented);
                    File.WriteAllText(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_2.UUID + Devicenumber.ToString() + ".json", json);
                    SetAccessRights(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_2.UUID + Devicenumber.ToString() + ".json");
                    byte[] Data_D2 = Encoding.UTF8.GetBytes(MainUI.EnumLiberatorNumber.D2.ToString() + "_" + DataCenter.Device_2.FolderUsedID.ToString() + "_" + DataCenter.Device_2.profileData.ProfileID.ToString());
                    byte[] combinedInit = new byte[DataCenter.CMD_Liberator_CurrentProfileChange.Length + Data_D2.Length];
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = (i < DataCenter.CMD_Liberator_CurrentProfileChange.Length) ? DataCenter.CMD_Liberator_CurrentProfileChange[i] : Data_D2[i - DataCenter.CMD_Liberator_CurrentProfileChange.Length];
                    }
                    _ = Task.Run(() =>
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });
                }
                else if (Devicenumber == 3)
                {
                    if (Directory.Exists(DataCenter.DeviceListFilePath) == false)
                    {
                        Directory.CreateDirectory(DataCenter.DeviceListFilePath);
                        SetDirEveryoneAccess(DataCenter.DeviceListFilePath);
                    }
                    string json = JsonConvert.SerializeObject(DataCenter.Device_3, Formatting.Indented);
                    File.WriteAllText(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_3.UUID + Devicenumber.ToString() + ".json", json);
                    SetAccessRights(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_3.UUID + Devicenumber.ToString() + ".json");
                    byte[] Data_D3 = Encoding.UTF8.GetBytes(MainUI.EnumLiberatorNumber.D3.ToString() + "_" + DataCenter.Device_3.FolderUsedID.ToString() + "_" + DataCenter.Device_3.profileData.ProfileID.ToString());
                    byte[] combinedInit = new byte[DataCenter.CMD_Liberator_CurrentProfileChange.Length + Data_D3.Length];
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = (i < DataCenter.CMD_Liberator_CurrentProfileChange.Length) ? DataCenter.CMD_Liberator_CurrentProfileChange[i] : Data_D3[i - DataCenter.CMD_Liberator_CurrentProfileChange.Length];
                    }
                    _ = Task.Run(() =>
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });
                }
                else if (Devicenumber == 4)
                {
                    if (Directory.Exists(DataCenter.DeviceListFilePath) == false)
                    {
                        Directory.CreateDirectory(DataCenter.DeviceListFilePath);
                        SetDirEveryoneAccess(DataCenter.DeviceListFilePath);
                    }
                    string json = JsonConvert.SerializeObject(DataCenter.Device_4, Formatting.Indented);
                    File.WriteAllText(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_4.UUID + Devicenumber.ToString() + ".json", json);
                    SetAccessRights(DataCenter.DeviceListFilePath + "\\" + DataCenter.Device_4.UUID + Devicenumber.ToString() + ".json");
                    byte[] Data_D4 = Encoding.UTF8.GetBytes(MainUI.EnumLiberatorNumber.D4.ToString() + "_" + DataCenter.Device_4.FolderUsedID.ToString() + "_" + DataCenter.Device_4.profileData.ProfileID.ToString());
                    byte[] combinedInit = new byte[DataCenter.CMD_Liberator_CurrentProfileChange.Length + Data_D4.Length];
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = (i < DataCenter.CMD_Liberator_CurrentProfileChange.Length) ? DataCenter.CMD_Liberator_CurrentProfileChange[i] : Data_D4[i - DataCenter.CMD_Liberator_CurrentProfileChange.Length];
                    }
                    _ = Task.Run(() =>
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SaveDevice", ex);
            }
        }

        /// <summary>
        /// 取得裝置資料
        /// </summary>
        /// <param name="UUID">裝置UUID</param>
        /// <param name="Devicenumber">裝置序號</param>
        public static Liberator_DeviceData GetDeviceData(string UUID, byte Devicenumber)
        {
            try
            {
                // A missing directory is created and null is returned, since there can be no saved
                // device yet.
                if (Directory.Exists(DataCenter.DeviceListFilePath) == false)
                {
                    Directory.CreateDirectory(DataCenter.DeviceListFilePath);
                    SetDirEveryoneAccess(DataCenter.DeviceListFilePath);
                    return null;
                }

                // The exact file must exist directly in the directory. The search below then
                // repeats the name as a pattern across subdirectories, and only the first match is
                // deserialized and returned.
                if (File.Exists(DataCenter.DeviceListFilePath + "\\" + UUID + Devicenumber.ToString() + ".json"))
                {
                    string[] FileList = Directory.GetFiles(DataCenter.DeviceListFilePath, UUID + Devicenumber.ToString() + ".json", SearchOption.AllDirectories);
                    if (FileList != null && FileList.Count() > 0)
                    {
                        foreach (string file in FileList)
                        {
                            string StrData = File.ReadAllText(file);
                            Liberator_DeviceData data = JsonConvert.DeserializeObject<Liberator_DeviceData>(StrData);
                            return data;
                        }
                    }
                }

                // No file for this UUID and number gives null, the same result as a failure.
                return null;
            }
            catch (Exception ex)
            {
                EX_Log.Print("GetDeviceData", ex);
                return null;
            }
        }
        /// <summary>
        /// 設定資料夾權限
        /// </summary>
        public static bool SetDirEveryoneAccess(string dirName)
        {
            try
            {
                // Adds one allow rule granting the current Windows user full control, inherited by
                // files and subfolders; NoPropagateInherit limits that inheritance to direct
                // children. A missing directory is left alone and still reports true, while an
                // error is written to the console and reports false.
                if (Directory.Exists(dirName))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(dirName);
                    DirectorySecurity dirSecurity = dirInfo.GetAccessControl();
                    dirSecurity.AddAccessRule(
                        new FileSystemAccessRule(
                            WindowsIdentity.GetCurrent().User,
                            FileSystemRights.FullControl,
                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                            PropagationFlags.NoPropagateInherit,
                            AccessControlType.Allow));

                    dirInfo.SetAccessControl(dirSecurity);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
                return false;
            }
        }
        /// <summary>
        /// Reads the file's explicit and inherited rules. If any rule is not exactly FullControl,
        /// one allow rule giving the current user full control is added and the loop stops. If
        /// every rule is FullControl nothing changes, and any error is swallowed without logging.
        /// </summary>
        private static void SetAccessRights(string fileName)
        {
            try
            {
                FileSecurity fSecurity = File.GetAccessControl(fileName);
                AuthorizationRuleCollection collection = fSecurity.GetAccessRules(true, true, typeof(NTAccount));

                foreach (FileSystemAccessRule accessRule in collection)
                {
                    if (accessRule.FileSystemRights != FileSystemRights.FullControl)
                    {
                        FileSecurity security = File.GetAccessControl(fileName);
                        FileSystemAccessRule fAccessRule = new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, AccessControlType.Allow);
                        security.AddAccessRule(fAccessRule);
                        File.SetAccessControl(fileName, security);
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
    /// <summary>
    /// Turns strings into Base64 Triple DES text and back with a key fixed in code; SaveFolder and
    /// ReadJsonFromFile call it with hashing on.
    /// </summary>
    public class CryptorEngine
    {
        /// <summary>
        /// Encrypts the UTF-8 bytes of toEncrypt and returns Base64. There is no try here, so
        /// failures propagate to the caller, which in SaveFolder is its own catch.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            AppSettingsReader settingsReader = new AppSettingsReader();
            string key = "<CRYPTOR_ENGINE_KEY>";

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                // With hashing, the key is the 16-byte MD5 digest of the key text, a length Triple
                // DES accepts. Without hashing, the UTF-8 bytes are used as they are and must be
                // 16 or 24 bytes, or the Key setter throws.
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
                keyArray = Encoding.UTF8.GetBytes(key);

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB with PKCS7 padding and no IV; Decrypt must use the same mode, padding and
            // useHashing value to reverse the result.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            var cTransform = tdes.CreateEncryptor();
            var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            tdes.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        /// Reverses Encrypt, turning Base64 text back into UTF-8. Bad Base64, a wrong key or broken
        /// padding all end in the catch, which returns an empty string.
        /// </summary>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            try
            {
                byte[] keyArray;
                byte[] toEncryptArray = Convert.FromBase64String(cipherString);
                AppSettingsReader settingsReader = new AppSettingsReader();
                string key = "<CRYPTOR_ENGINE_KEY>";

                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                    keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    hashmd5.Clear();
                }
                else
                    keyArray = Encoding.UTF8.GetBytes(key);

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = keyArray;
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;

                var cTransform = tdes.CreateDecryptor();
                var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                tdes.Clear();
                return Encoding.UTF8.GetString(resultArray);
            }
            catch
            { return ""; }
        }
    }

    /// <summary>
    /// AES helpers with a key and IV fixed in code. The UTF-8 bytes of each string are used
    /// directly, so the key must be 16, 24 or 32 bytes and the IV 16 bytes, or the setters throw.
    /// </summary>
    public static class CryptoUtils
    {
        // 定義一個密鑰和初始化向量
        private static readonly string Key = "<AES_KEY>"; // 密鑰
        private static readonly string IV = "<AES_IV>"; // 初始化向量


        /// <summary>
        /// Both file methods hand only the path and Key to CS_CommonAPI.C_Encrypt; IV is not
        /// passed.
        /// </summary>
        public static void lockJsonFile(string filepath)
        {
            CS_CommonAPI.C_Encrypt.EncryptBase64(filepath, Key);
        }

        public static void UnlockJsonFile(string filepath)
        {
            CS_CommonAPI.C_Encrypt.DecryptBase64(filepath, Key);
        }

        /// <summary>
        /// Serializes data with Json.NET, encrypts it with AES under the default mode and padding
        /// of Aes.Create, and returns Base64.
        /// </summary>
        public static string EncryptJson<T>(T data)
        {
            // 將 JSON 資料轉換為字串
            string jsonData = JsonConvert.SerializeObject(data);
            // 加密 JSON 字串
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(jsonData);
                        }
                    }
                    // Disposing the StreamWriter flushes it and closes the CryptoStream, which
                    // writes the final padded block. Only then is the MemoryStream complete, which
                    // is why ToArray comes after the inner using blocks.
                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses EncryptJson with the same key and IV: Base64 to bytes, decrypt, read as text,
        /// then deserialize to T. Nothing is caught, so bad Base64 or a wrong key throws to the
        /// caller.
        /// </summary>
        public static T DecryptJson<T>(string cipherText)
        {
            // 解密字串
            string jsonData = null;
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                using (MemoryStream msDecrypt = new MemoryStream(cipherBytes))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            jsonData = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            // 解析 JSON 字串
            return JsonConvert.DeserializeObject<T>(jsonData);
        }
    }
}

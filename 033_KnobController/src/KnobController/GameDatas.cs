/*
 * Finds installed Steam, Uplay and Epic games, builds a launch URI for each, renders their icons
 * to JPEG files, and publishes the per-store lists as JSON strings in the registry. Parse_GameData
 * first clears the instance lists. It then walks the two Uninstall registry keys and the Epic
 * manifest folder. Next it calls GetAllGamesIcon, which fills DisplayIcon_KnobController on each
 * store entry. After that it calls WriteGameDatasToRegedit, which stores the three store lists.
 * Because these methods share the list fields, the icon and registry steps must run after parsing
 * and on the same instance. Finally RescanGameData is set to 2 so that readers of that value can
 * see the scan has finished.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;

namespace KnobController
{
    class GameDatas
    {
        /// <summary>
        /// Collects every Uninstall entry from both keys that has both an icon and a display name,
        /// whether or not it belongs to a known store.
        /// </summary>
        private List<GameData_Common> List_GameData_Common = new List<GameData_Common>();
        /// <summary>
        /// Collects only the recognised store entries: Steam, Uplay and Epic together.
        /// </summary>
        private List<GameData_Common> List_GameDatas = new List<GameData_Common>();
        /// <summary>
        /// The three per-store lists are the ones that get icons and are serialized to the
        /// registry, each under its own value name.
        /// </summary>
        private List<GameData_Common> List_SteamData = new List<GameData_Common>();
        private List<GameData_Common> List_UPlayData = new List<GameData_Common>();
        private List<GameData_Common> List_EpicData = new List<GameData_Common>();

        internal int Parse_GameData()
        {
            int result = 1002;

            // Clearing first makes a repeated scan rebuild the lists instead of appending
            // duplicate entries.
            List_GameData_Common.Clear();
            List_GameDatas.Clear();
            List_SteamData.Clear();
            List_UPlayData.Clear();
            List_EpicData.Clear();

            string ValueSub = "";
            // Entries under WOW6432Node are tagged with Bit 86; entries from the native Uninstall
            // key below are tagged with Bit 64.
            string KeyPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            // 讀取登錄 libary/32bit
            string[] subRegeditKey_64 = CRegistry.GetSubKeyNames(KeyPath);
            foreach (string ValueName in subRegeditKey_64)
            {
                GameData_Common Data_Common = new GameData_Common();
                ValueSub = KeyPath + @"\" + ValueName;
                Data_Common.Bit = 86;
                Data_Common.KeyPath = ValueName;
                Data_Common.DisplayIcon = Common_API.GetRegKey_String(ValueSub, "DisplayIcon");
                Data_Common.DisplayName = Common_API.GetRegKey_String(ValueSub, "DisplayName");
                Data_Common.InstallLocation = Common_API.GetRegKey_String(ValueSub, "InstallLocation");
                // Gives a non-blank install path a trailing backslash, so "C:\Games\X" becomes
                // "C:\Games\X\"; a path that already ends in one, or a blank value, is left as is.
                if (!string.IsNullOrWhiteSpace(Data_Common.InstallLocation) && Data_Common.InstallLocation.LastIndexOf("\\") != Data_Common.InstallLocation.Length - 1)
                {
                    Data_Common.InstallLocation = Data_Common.InstallLocation + "\\";
                }
                Data_Common.Publisher = Common_API.GetRegKey_String(ValueSub, "Publisher");

                // An entry missing either DisplayIcon or DisplayName is dropped here and reaches
                // no list at all.
                if (!string.IsNullOrWhiteSpace(Data_Common.DisplayIcon) && !string.IsNullOrWhiteSpace(Data_Common.DisplayName))
                {
                    // 補齊共通遊戲介面/捷徑清單
                    Data_Common.CompareData = Data_Common.KeyPath;

                    //--------------------------------------
                    // 找尋特定資料
                    //--------------------------------------
                    // 特例取 Uplay
                    if (ValueName.IndexOf("Uplay Install", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Data_Common.Execution = "uplay://launch/" + Data_Common.KeyPath.Replace("Uplay Install ", "") + "/0";
                        List_UPlayData.Add(Data_Common);
                        List_GameDatas.Add(Data_Common);
                        Class_API.Class_Log.Print(" Uplay : " + Data_Common.DisplayName);
                    }
                    // 其他搜尋進來
                    List_GameData_Common.Add(Data_Common);
                }
            }

            // Only Steam entries are recognised in this native-key loop.
            KeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            // 讀取登錄 libary/64bit
            string[] subRegeditKey_32 = CRegistry.GetSubKeyNames(KeyPath);
            foreach (string ValueName in subRegeditKey_32)
            {
                GameData_Common Data_Common = new GameData_Common();
                ValueSub = KeyPath + @"\" + ValueName;
                Data_Common.Bit = 64;
                Data_Common.KeyPath = ValueName;
                Data_Common.DisplayIcon = Common_API.GetRegKey_String(ValueSub, "DisplayIcon");
                Data_Common.DisplayName = Common_API.GetRegKey_String(ValueSub, "DisplayName");
                Data_Common.InstallLocation = Common_API.GetRegKey_String(ValueSub, "InstallLocation");
                if (!string.IsNullOrWhiteSpace(Data_Common.InstallLocation) && Data_Common.InstallLocation.LastIndexOf("\\") != Data_Common.InstallLocation.Length - 1)
                {
                    Data_Common.InstallLocation = Data_Common.InstallLocation + "\\";
                }
                Data_Common.Publisher = Common_API.GetRegKey_String(ValueSub, "Publisher");

                if (!string.IsNullOrWhiteSpace(Data_Common.DisplayIcon) && !string.IsNullOrWhiteSpace(Data_Common.DisplayName))
                {
                    // 補齊共通遊戲介面/捷徑清單
                    Data_Common.CompareData = Data_Common.KeyPath;

                    //--------------------------------------
                    // 找尋特定資料
                    //--------------------------------------
                    // 特例取 steam
                    if (ValueName.IndexOf("Steam App", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Data_Common.Execution = "steam://rungameid/" + Data_Common.KeyPath.Replace("Steam App ", "");
                        List_SteamData.Add(Data_Common);
                        List_GameDatas.Add(Data_Common);
                        Class_API.Class_Log.Print(" Steam : " + Data_Common.DisplayName);
                    }

                    // 其他搜尋進來
                    List_GameData_Common.Add(Data_Common);
                }
            }

            // 讀取登錄 libary/Epic
            try
            {
                // The value is joined to "Manifests\" with no separator, so it must already end in
                // a backslash for the folder path to be correct.
                string DataPath = Common_API.GetRegKey_String(@"SOFTWARE\WOW6432Node\Epic Games\EpicGamesLauncher", "AppDataPath");
                if (!string.IsNullOrWhiteSpace(DataPath))
                {
                    DirectoryInfo Folder = new DirectoryInfo(DataPath + @"Manifests\");
                    // Every file in the folder is parsed as a manifest. A missing folder, or a
                    // file that fails to parse, throws into the empty catch below. That ends the
                    // Epic scan but keeps the Epic entries already added.
                    FileInfo[] Files = Folder.GetFiles();

                    GameData_EPIC Data_Epic = null;

                    for (int i = 0; i < Files.Length; i++)
                    {
                        Data_Epic = Class_API.Class_Json.Deserialize<GameData_EPIC>(Class_API.Class_File.GetFileContent(Files[i].FullName).Replace("\t", "    "));
                        // An Epic manifest is used only when it has an app name, a display name
                        // and an install location.
                        if (!string.IsNullOrWhiteSpace(Data_Epic.AppName) && !string.IsNullOrWhiteSpace(Data_Epic.DisplayName) && !string.IsNullOrWhiteSpace(Data_Epic.InstallLocation))
                        {
                            GameData_Common Data_Common = new GameData_Common();
                            Data_Common.Bit = 86;
                            Data_Common.KeyPath = "";
                            Data_Common.DisplayName = Data_Epic.DisplayName;
                            Data_Common.InstallLocation = Data_Epic.InstallLocation;
                            if (!string.IsNullOrWhiteSpace(Data_Common.InstallLocation) && Data_Common.InstallLocation.LastIndexOf("\\") != Data_Common.InstallLocation.Length - 1)
                            {
                                Data_Common.InstallLocation = Data_Common.InstallLocation + "\\";
                            }
                            // The icon source becomes the install folder plus the launch
                            // executable; the Epic branch of GetAllGamesIcon later reads this
                            // path.
                            Data_Common.DisplayIcon = Data_Common.InstallLocation + Data_Epic.LaunchExecutable;
                            Data_Common.Publisher = "";

                            // 補齊共通遊戲介面/捷徑清單
                            Data_Common.CompareData = Data_Epic.AppName;
                            Data_Common.Execution = "com.epicgames.launcher://apps/" + Data_Epic.MainGameCatalogNamespace + "%3A" + Data_Epic.MainGameCatalogItemId + "%3A" + Data_Epic.MainGameAppName + "?action=launch&silent=true";

                            List_EpicData.Add(Data_Common);
                            List_GameDatas.Add(Data_Common);
                            Class_API.Class_Log.Print(" EPIC : " + Data_Common.DisplayName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // 取得 icon
            GetAllGamesIcon();

            // 寫入 regedit
            WriteGameDatasToRegedit();

            // 寫入掃描訊號finish
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "RescanGameData", 2, Microsoft.Win32.RegistryValueKind.DWord);

            // This is the only return, and it follows the icon and registry steps.
            result = 1001;
            return result;
        }

        /// <summary>
        /// Serializes each store list as a whole and overwrites the previous registry value. It
        /// runs after GetAllGamesIcon, so the stored JSON includes the JPEG paths set there.
        /// </summary>
        private void WriteGameDatasToRegedit()
        {
            string data_Steam = Class_API.Class_Json.Serialize(List_SteamData);
            string data_UPlay = Class_API.Class_Json.Serialize(List_UPlayData);
            string data_Epic = Class_API.Class_Json.Serialize(List_EpicData);

            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "SteamData", data_Steam, Microsoft.Win32.RegistryValueKind.String);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "UPlayData", data_UPlay, Microsoft.Win32.RegistryValueKind.String);
            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "EpicData", data_Epic, Microsoft.Win32.RegistryValueKind.String);
        }

        /// <summary>
        /// Always returns true. Failures are handled per entry by pointing
        /// DisplayIcon_KnobController at a fixed per-store image in the same folder; this method
        /// does not create those images.
        /// </summary>
        internal bool GetAllGamesIcon()
        {
            bool result = true;

            if (!Directory.Exists(Class_KC013.MainMenu.ImageFloderPath_GameDatas))
            {
                Directory.CreateDirectory(Class_KC013.MainMenu.ImageFloderPath_GameDatas);
            }

            // Steam//////////////////////////////////////////////////////////////
            foreach (GameData_Common tref in List_SteamData)
            {
                var isDone = false;
                try
                {
                    // Any exception here, for example when DisplayIcon is not a loadable icon
                    // file, is swallowed and leaves isDone false.
                    System.Drawing.Icon tmpIcon = new System.Drawing.Icon(tref.DisplayIcon, 114, 114);
                    // The JPEG name comes from the sanitized display name, so two games whose
                    // names sanitize to the same string share one file, and the later one
                    // overwrites it.
                    tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\" + ToSafeFileName(tref.DisplayName) + ".jpg";
                    isDone = SaveIconToJpg(tmpIcon, tref.DisplayIcon_KnobController, 114, 114);
                }
                catch
                {
                }
                // The fallback image is used only when the save failed and no file exists at the
                // target path, so a JPEG left from an earlier scan is kept.
                if (!isDone && !File.Exists(tref.DisplayIcon_KnobController))
                {
                    tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\Steam.jpg";
                }
            }
            // Steam//////////////////////////////////////////////////////////////
            // Uplay//////////////////////////////////////////////////////////////
            foreach (GameData_Common tref in List_UPlayData)
            {
                var isDone = false;
                try
                {
                    System.Drawing.Icon tmpIcon = new System.Drawing.Icon(tref.DisplayIcon, 114, 114);
                    tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\" + ToSafeFileName(tref.DisplayName) + ".jpg";
                    isDone = SaveIconToJpg(tmpIcon, tref.DisplayIcon_KnobController, 114, 114);
                }
                catch
                {
                }
                if (!isDone && !File.Exists(tref.DisplayIcon_KnobController))
                {
                    tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\Uplay.jpg";
                }
            }
            // Uplay//////////////////////////////////////////////////////////////
            // Epic//////////////////////////////////////////////////////////////
            foreach (GameData_Common tref in List_EpicData)
            {
                try
                {
                    // Epic icons are pulled from the executable through AppIcon.GetIcon. A false
                    // result or any exception falls back to EpicGames.jpg.
                    if (AppIcon.GetIcon(tref.DisplayIcon, 114, 114, out var tIcon))
                    {
                        tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\" + ToSafeFileName(tref.DisplayName) + ".jpg";
                        // As with the other stores, a failed save keeps an existing JPEG at that
                        // path and otherwise switches to the fallback image.
                        if (!SaveIconToJpg(tIcon, tref.DisplayIcon_KnobController, 114, 114) && !File.Exists(tref.DisplayIcon_KnobController))
                        {
                            tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\EpicGames.jpg";
                        }
                    }
                    else
                    {
                        tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\EpicGames.jpg";
                    }
                }
                catch
                {
                    tref.DisplayIcon_KnobController = Class_KC013.MainMenu.ImageFloderPath_GameDatas + "\\EpicGames.jpg";
                }
            }
            // Epic//////////////////////////////////////////////////////////////

            return result;
        }

        /// <summary>
        /// Re-encodes any image file as a JPEG at quality 50. It has no try block, so load or save
        /// errors reach the caller, and it returns true only when nothing threw.
        /// </summary>
        internal bool GetSourceImageAndSaveToJpg(string SourceName, string SaveName)
        {
            bool result = true;

            // The JPEG quality parameter runs from 0 to 100; 50 trades detail for smaller files.
            EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);
            EncoderParameters encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = qualityParam;
            ImageCodecInfo imgeEncoder = GetEncoderInfo("image/jpeg");
            Bitmap image = new Bitmap(SourceName);
            image.Save(SaveName, imgeEncoder, encoderParameters);

            return result;
        }

        /// <summary>
        /// Draws the icon scaled onto a white x-by-y canvas, so transparent areas come out white in
        /// the JPEG, which has no alpha channel. Any failure returns false instead of throwing.
        /// </summary>
        internal bool SaveIconToJpg(System.Drawing.Icon icon, string fileName, int x = 114, int y = 114)
        {
            bool result = true;

            try
            {
                EncoderParameter qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);
                EncoderParameters encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = qualityParam;
                ImageCodecInfo imgeEncoder = GetEncoderInfo("image/jpeg");
                Bitmap image = new Bitmap(x, y);
                Graphics graph = Graphics.FromImage(image);
                graph.Clear(Color.White);
                graph.DrawImage(new Bitmap(icon.ToBitmap()), 0, 0, x, y);
                image.Save(fileName, imgeEncoder, encoderParameters);
            }
            catch
            {
                return false;
            }
            return result;
        }

        /// <summary>
        /// Finds the first installed encoder whose MIME type matches exactly, comparing
        /// case-sensitively, and returns null when none matches.
        /// </summary>
        internal static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name with '_', so "Game: Part 2"
        /// becomes "Game_ Part 2".
        /// </summary>
        private static string ToSafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}

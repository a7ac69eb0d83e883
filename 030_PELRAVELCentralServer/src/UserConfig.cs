/*
 * Loads a per-user user.config XML file, converts it to JSON with Json.NET, and binds it to the
 * UserConfig classes. EX_UserConfig then picks the OS_LCID, UI_Style and PID settings out of the
 * Setting list into int fields. The file path depends on DataCenter.PlatformInfo.CurUserSID, so
 * that SID must be set before an EX_UserConfig is created.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Configuration;
using System.Xml;
using Newtonsoft.Json;

namespace PELRAVEL.CentralServer
{
    public class UserConfig
    {
        [JsonProperty(PropertyName = "configuration")]
        public Configuration configuration { get; set; }

        public class Configuration
        {
            [JsonProperty(PropertyName = "userSettings")]
            public UserSettings userSettings { get; set; }

            public class UserSettings
            {
                [JsonProperty(PropertyName = "DCv2.Properties.Settings")]
                public Settings _Settings { get; set; }

                [DataContract(Name = "Settings")]
                public class Settings
                {
                    [JsonProperty(PropertyName = "Setting")]
                    public List<SettingData> _SettingData { get; set; }

                    public class SettingData
                    {
                        [JsonProperty(PropertyName = "@name")]
                        public string Name { get; set; }

                        [JsonProperty(PropertyName = "@serializeAs")]
                        public string SerializeAs { get; set; }

                        [JsonProperty(PropertyName = "value")]
                        public string Value { get; set; }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts from the defaults 1033, 2 and 0; a missing file or any error leaves them unchanged.
    /// </summary>
    class EX_UserConfig
    {
        internal UserConfig _UserConfig = null;

        internal int OS_LCID = 1033;
        internal int UI_Style = 2;
        internal int UI_RunningPID = 0;

        internal EX_UserConfig()
        {
            // Refresh runs during construction, so the SID has to be known before new
            // EX_UserConfig().
            Refresh();
        }

        internal void Refresh()
        {
            try
            {
                // The folder is named by the user's SID; an empty SID points to a folder without
                // that part.
                string UserConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + DataCenter.PlatformInfo.CurUserSID + "\\user.config";
                if (File.Exists(UserConfigPath))
                {
                    System.Configuration.ConfigXmlDocument xmlDocument = new System.Configuration.ConfigXmlDocument();
                    xmlDocument.Load(UserConfigPath);

                    XmlNode xmlnode = xmlDocument.SelectSingleNode("configuration");

                    string json = JsonConvert.SerializeXmlNode(xmlnode);
                    _UserConfig = JsonConvert.DeserializeObject<UserConfig>(json);

                    // If any section in this chain is missing, a NullReferenceException is thrown
                    // and swallowed below.
                    foreach (UserConfig.Configuration.UserSettings.Settings.SettingData data in _UserConfig.configuration.userSettings._Settings._SettingData)
                    {
                        switch ( data.Name)
                        {
                            case "OS_LCID":
                                // A value that fails to parse sets the field to 0 and does not
                                // keep the default; the same holds for the two cases below.
                                int.TryParse(data.Value, out OS_LCID);

                                break;
                            case "UI_Style":
                                int.TryParse(data.Value, out UI_Style);

                                break;
                            case "PID":
                                int.TryParse(data.Value, out UI_RunningPID);

                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

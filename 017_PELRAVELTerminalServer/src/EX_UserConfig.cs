using System;
using System.IO;
using System.Xml;

namespace PELRAVEL.TerminalServer
{
    /// <summary>
    /// The desktop UI's per-user settings (user.config under ProgramData, in a folder named after the
    /// user's SID), read as 030's EX_UserConfig reads them, with this program's PlatformInfo. Each value
    /// keeps its default when the file or the setting is missing.
    /// </summary>
    internal class EX_UserConfig
    {
        internal int OS_LCID = 1033;
        internal int UI_Style = 2;
        internal int UI_RunningPID = 0;

        internal EX_UserConfig()
        {
            try
            {
                string UserConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\DCv2\\" + DataCenter.PlatformInfo.CurUserSID + "\\user.config";
                if (File.Exists(UserConfigPath))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(UserConfigPath);
                    foreach (XmlNode data in xmlDocument.SelectNodes("configuration/userSettings/*/setting"))
                    {
                        string Value = data.SelectSingleNode("value")?.InnerText;
                        switch (data.Attributes?["name"]?.Value)
                        {
                            case "OS_LCID":
                                int.TryParse(Value, out OS_LCID);
                                break;
                            case "UI_Style":
                                int.TryParse(Value, out UI_Style);
                                break;
                            case "PID":
                                int.TryParse(Value, out UI_RunningPID);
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

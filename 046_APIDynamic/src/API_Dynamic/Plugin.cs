/*
 * Implements a host plugin that answers text commands by exporting system information to files,
 * uploading it once per token, and switching crash minidump output on or off. The host hands over
 * an ID, platform data and a feedback callback through the setter methods, and must call MainEntry
 * before any command that reads the dataset. Transfer_Command and Transfer_CommandNew decode the
 * request as UTF-8, split it on '@', dispatch on the first field, and reply with UTF-8 text.
 * Export progress is published to other processes through the ExportInfoState registry value: "1"
 * while writing, "2" when finished, "3" after a UWP append.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Win32;

using CS_CommonAPI;

namespace API_Dynamic
{
    /// <summary>
    /// Static state shared by every PluginClass call; it holds what the host passes in through the
    /// setter methods.
    /// </summary>
    static class DataCenter
    {
        /// <summary>
        /// Set only by PluginClass.ComponentID(int), so it keeps its default of 0 until the host
        /// calls that method.
        /// </summary>
        internal static int ComponentID;
        internal static string ComponentName = "System Info";
        internal static string[] DisplayName = { "System Info" };

        /// <summary>
        /// Replaced as a whole on each Transfer_StructData call, so it always holds the last value
        /// the host sent.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;


        internal static bool Running = true;

        /// <summary>
        /// Stays null until the host registers a callback through PluginClass.Transfer_ToAPI.
        /// </summary>
        internal static CommandHandler Transfer_ToAPI = null;

        //package 5.3.1.8.7.0.0.6
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
    }

    /// <summary>
    /// Most host event hooks below are empty. The real work is in the two command methods, which
    /// share the dataset that MainEntry creates.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        //Data
        API_NB_System_Info.DataSet m_dataset_InSettings;

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Creates the dataset that ExportInfo, SendInfoToCallCenter and GetInfo read. If one of
        /// those commands arrives before this runs, the field is null: ExportInfo and
        /// SendInfoToCallCenter catch the resulting exception and reply with its message, but
        /// GetInfo has no catch, so the exception goes back to the caller.
        /// </summary>
        public int MainEntry()
        {
            m_dataset_InSettings = new API_NB_System_Info.DataSet();
            return 1005;
        }

        public void Release()
        {
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// The request is the text "Command@arg1@arg2". For example, "ExportInfo@C:\out\info.txt"
        /// splits into ["ExportInfo", "C:\out\info.txt"]. Unknown commands, and cases that end in
        /// break, fall through to the binary version check below and finally return a one-byte zero
        /// array.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if ((SourceData != null) && (SourceData.Length != 0))
            {
                // Any '@' inside an argument also splits it. In ExportUWPInfo only strFlag[2] is
                // appended, so for "ExportUWPInfo@p@a@b" the text "b" is dropped.
                string[] strFlag = System.Text.Encoding.UTF8.GetString(SourceData).Split('@');
                switch (strFlag[0])
                {
                    case "ExportInfo":
                        // A missing or empty path skips the whole export and replies "false"
                        // without touching ExportInfoState.
                        if (strFlag.Length > 1)
                        {
                            string str_savePath = strFlag[1];

                            if (str_savePath != "")
                            {
                                try
                                {
                                    // The state goes to "1" before any file work. It reaches "2"
                                    // only if every step below succeeds; after an exception it
                                    // stays at "1".
                                    Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "1");  //開始產生
                                    API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 1");
                                    API_NB_System_Info.Cfunction.WriteLog("str_savePath = " + str_savePath);
                                    // exportInfo(true, ...) produces the full report, which
                                    // overwrites any existing file at the path in UTF-8.
                                    File.WriteAllText(str_savePath, API_NB_System_Info.Cfunction.exportInfo(true, m_dataset_InSettings), Encoding.UTF8);
                                    API_NB_System_Info.Cfunction.WriteLog("minidump?");

                                    // Minidumps are collected only when the OutputMinidump value
                                    // exists and converts to true. SetMinidumpFile stores it as
                                    // the string "True" or "False".
                                    if (Microsoft.Win32.Registry.GetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, API_NB_System_Info.Cfunction.reg_value_OutputMinidump, null) != null)
                                    {
                                        API_NB_System_Info.Cfunction.WriteLog("minidump Checked");
                                        if (Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, API_NB_System_Info.Cfunction.reg_value_OutputMinidump, false)))
                                        {
                                            API_NB_System_Info.Cfunction.WriteLog("minidump GetValue");
                                            // A missing MinidumpDir value gives "", so
                                            // Directory.Exists fails and the zip step is skipped.
                                            // If the whole CrashControl key is absent, GetValue
                                            // returns null and ToString throws, which lands in the
                                            // catch below.
                                            string str_sourcePath = Microsoft.Win32.Registry.GetValue(API_NB_System_Info.Cfunction.reg_path_CrashControl, API_NB_System_Info.Cfunction.reg_value_MinidumpDir, "").ToString();
                                            if (Directory.Exists(str_sourcePath))
                                            {
                                                // This replaces every "txt" in the path, so
                                                // "C:\out\info.txt" becomes "C:\out\info.zip".
                                                string str_filename = str_savePath.Replace("txt", "zip");
                                                string[] str_files = Directory.GetFiles(str_sourcePath);
                                                if (str_files.Length > 0)
                                                {
                                                    using (Ionic.Zip.ZipFile ZipFile = new Ionic.Zip.ZipFile(Encoding.Default))
                                                    {
                                                        foreach (string fileloc in str_files)
                                                        {
                                                            //限制檔案大小以免匯出時間過久
                                                            FileInfo fileInfo = new FileInfo(fileloc);

                                                            // Integer division rounds the size down to whole
                                                            // MiB, so files up to just under 2 MiB pass. A
                                                            // 2,000,000-byte file gives 1 and is added;
                                                            // 2,097,152 bytes gives 2 and is skipped. Files are
                                                            // stored under a "Minidump" folder inside the
                                                            // archive.
                                                            if ((fileInfo.Length) / 1024 / 1024 <= 1)
                                                                ZipFile.AddFile(fileloc, "Minidump");
                                                        }

                                                        // If no file passed the size filter, no zip is
                                                        // written at all.
                                                        if (ZipFile.Count >= 1)
                                                        {
                                                            ZipFile.Save(str_filename);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "2"); //完成
                                    API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 2");

                                    return System.Text.Encoding.UTF8.GetBytes("true");
                                }
                                catch (Exception ex)
                                {
                                    // On failure the exception message replaces the report file,
                                    // and the same text is returned instead of "true" or "false".
                                    File.WriteAllText(str_savePath, ex.Message.ToString());

                                    return System.Text.Encoding.UTF8.GetBytes(ex.Message.ToString());
                                }
                            }
                        }


                        return System.Text.Encoding.UTF8.GetBytes("false");

                    // strFlag[1] is the token supplied by the calling executable. The same value
                    // is later stored in the registry to prevent a repeat upload.
                    case "SendInfoToCallCenter":
                        if (strFlag.Length > 1)
                        {
                            try
                            {
                                string str_crcToken = strFlag[1];
                                string str_RegPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB";
                                string str_regValue = "SystemInfo_OldCRCValue";

                                //因為不知道目前GodName是誰，所以從真正執行的exe那邊抓註冊碼即將註冊碼傳進來

                                if ((Microsoft.Win32.Registry.GetValue(str_RegPath, str_regValue, null) != null) && (Microsoft.Win32.Registry.GetValue(str_RegPath, str_regValue, null).ToString() == str_crcToken))
                                {
                                    // The token matches the one stored after the last successful
                                    // upload, so nothing is sent and the reply is "false".
                                    return System.Text.Encoding.UTF8.GetBytes("false");
                                }


                                // A JSON object with token, barcode and otherInfo fields is built
                                // by string concatenation, then gzipped, Base64-encoded and
                                // posted. exportInfo(false, ...) supplies the short form of the
                                // report.
                                string str_PostData = API_NB_System_Info.Cfunction.PostData(API_NB_System_Info.Cfunction.ToBase64((API_NB_System_Info.Cfunction.Gzip("{\"token\":\"" + str_crcToken + "\",\"barcode\":\"" + m_dataset_InSettings.ProductSerialNumber + "\",\"otherInfo\":\"" + API_NB_System_Info.Cfunction.exportInfo(false, m_dataset_InSettings) + "\"}"))));

                                if (str_PostData == "ok")
                                {
                                    // The token is recorded only after an "ok" reply, so a failed
                                    // or unrecognised post can be retried with the same token.
                                    Microsoft.Win32.Registry.SetValue(str_RegPath, str_regValue, str_crcToken);

                                    return System.Text.Encoding.UTF8.GetBytes("true");
                                }
                                else
                                {
                                    // Any reply other than "ok" or "error" leaves the try block
                                    // and hits the break below, so the caller gets a one-byte zero
                                    // array.
                                    if (str_PostData == "error")
                                    {
                                        return System.Text.Encoding.UTF8.GetBytes("false");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                return System.Text.Encoding.UTF8.GetBytes(ex.Message.ToString());
                            }
                            break;
                        }

                        return System.Text.Encoding.UTF8.GetBytes("false");

                    case "GetInfo":
                        // The serial number is refreshed first, so the serialised JSON carries the
                        // current value rather than the one read when MainEntry ran.
                        m_dataset_InSettings.RefreshProductSerialNumber();

                        string token3 = EX_JSON.JSONSerializer<API_NB_System_Info.DataSet>(m_dataset_InSettings);

                        return System.Text.Encoding.UTF8.GetBytes(token3);

                    case "SetMinidumpFile":
                        if (strFlag.Length > 1)
                        {
                            // The argument must be "true" or "false" in any letter case. Anything
                            // else makes Convert.ToBoolean throw, and this case has no catch
                            // around it.
                            bool bReturn = Convert.ToBoolean(strFlag[1]);
                            // The value is stored as the string "True" or "False", which
                            // ExportInfo later reads back with Convert.ToBoolean.
                            Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, API_NB_System_Info.Cfunction.reg_value_OutputMinidump, bReturn.ToString(), RegistryValueKind.String);

                            if (bReturn)
                            {
                                // CrashDumpEnabled is written only when enabling. Disabling leaves
                                // the crash-dump setting as it was.
                                Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_CrashControl, API_NB_System_Info.Cfunction.reg_value_CrashDumpEnabled, 3, RegistryValueKind.DWord);
                            }

                            // The reply echoes bool.ToString(), so it is "True" or "False" with a
                            // capital letter, unlike the lowercase replies of the other commands.
                            return System.Text.Encoding.UTF8.GetBytes(bReturn.ToString());
                        }

                        // Without an argument nothing is changed, and control falls through to the
                        // version check below.
                        break;
                    case "ExportUWPInfo":
                        API_NB_System_Info.Cfunction.WriteLog("ExportUWPInfo");


                        if (strFlag.Length > 1)
                        {
                            string str_savePath = strFlag[1];
                            API_NB_System_Info.Cfunction.WriteLog("str_savePath = " + str_savePath);
                            if (str_savePath != "")
                            {
                                // The text is optional. With no third field an empty string is
                                // appended, which still creates the file if it is absent.
                                string SystemInfo = strFlag.Length > 2 ? strFlag[2] : "";
                                File.AppendAllText(str_savePath, SystemInfo);
                            }

                            // State "3" is written whenever a path field is present, even when it
                            // is empty and nothing was appended.
                            Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "3"); //完成
                            API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 3");

                            return System.Text.Encoding.UTF8.GetBytes("true");
                        }

                        return System.Text.Encoding.UTF8.GetBytes("false");

                    default:
                        break;
                }
            }
            //CMD：5.3.1.8.7.0.0.6<VERSION>
            if ((SourceData != null) && (SourceData.Length != 0))
            {
                try
                {
                    // This path treats the request as raw bytes rather than text: the first 8
                    // bytes must equal DataCenter.CMD_SendUWP_Version.
                    if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                    {
                        byte[] data = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, data, 0, data.Length);
                        Version v = Version.Parse(System.Text.Encoding.UTF8.GetString(data));
                        return new byte[1];
                    }
                }
                catch { }
            }
            return new byte[1];
        }

        /// <summary>
        /// This uses the same '@' protocol as Transfer_Command, with three differences: ExportInfo
        /// skips the minidump zip, SetMinidumpFile and the binary version command are not handled,
        /// and StartExportSystemInfo is added.
        /// </summary>
        public byte[] Transfer_CommandNew(byte[] SourceData)
        {
            if ((SourceData != null) && (SourceData.Length != 0))
            {
                string[] strFlag = System.Text.Encoding.UTF8.GetString(SourceData).Split('@');
                switch (strFlag[0])
                {
                    case "ExportInfo":
                        if (strFlag.Length > 1)
                        {
                            string str_savePath = strFlag[1];

                            if (str_savePath != "")
                            {
                                try
                                {
                                    // The state changes to "1" before and "2" after writing, as in
                                    // Transfer_Command. After an exception it stays at "1".
                                    Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "1");  //開始產生
                                    API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 1");
                                    API_NB_System_Info.Cfunction.WriteLog("str_savePath = " + str_savePath);
                                    File.WriteAllText(str_savePath, API_NB_System_Info.Cfunction.exportInfo(true, m_dataset_InSettings), Encoding.UTF8);

                                    Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "2"); //完成
                                    API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 2");

                                    return System.Text.Encoding.UTF8.GetBytes("true");
                                }
                                catch (Exception ex)
                                {
                                    File.WriteAllText(str_savePath, ex.Message.ToString());

                                    return System.Text.Encoding.UTF8.GetBytes(ex.Message.ToString());
                                }
                            }
                        }


                        return System.Text.Encoding.UTF8.GetBytes("false");

                    case "SendInfoToCallCenter":
                        if (strFlag.Length > 1)
                        {
                            try
                            {
                                // The duplicate-token check and the "ok"/"error" handling match
                                // Transfer_Command. Any other reply ends in the one-byte zero
                                // array at the end of the method.
                                string str_crcToken = strFlag[1];
                                string str_RegPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\NB";
                                string str_regValue = "SystemInfo_OldCRCValue";

                                //因為不知道目前GodName是誰，所以從真正執行的exe那邊抓註冊碼即將註冊碼傳進來

                                if ((Microsoft.Win32.Registry.GetValue(str_RegPath, str_regValue, null) != null) && (Microsoft.Win32.Registry.GetValue(str_RegPath, str_regValue, null).ToString() == str_crcToken))
                                {
                                    return System.Text.Encoding.UTF8.GetBytes("false");
                                }

                                string str_PostData = API_NB_System_Info.Cfunction.PostData(API_NB_System_Info.Cfunction.ToBase64((API_NB_System_Info.Cfunction.Gzip("{\"token\":\"" + str_crcToken + "\",\"barcode\":\"" + m_dataset_InSettings.ProductSerialNumber + "\",\"otherInfo\":\"" + API_NB_System_Info.Cfunction.exportInfo(false, m_dataset_InSettings) + "\"}"))));

                                if (str_PostData == "ok")
                                {
                                    Microsoft.Win32.Registry.SetValue(str_RegPath, str_regValue, str_crcToken);

                                    return System.Text.Encoding.UTF8.GetBytes("true");
                                }
                                else
                                {
                                    if (str_PostData == "error")
                                    {
                                        return System.Text.Encoding.UTF8.GetBytes("false");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                return System.Text.Encoding.UTF8.GetBytes(ex.Message.ToString());
                            }
                            break;
                        }

                        return System.Text.Encoding.UTF8.GetBytes("false");

                    case "GetInfo":
                        // The serial number is refreshed before serialising, as in
                        // Transfer_Command.
                        m_dataset_InSettings.RefreshProductSerialNumber();

                        string token3 = EX_JSON.JSONSerializer<API_NB_System_Info.DataSet>(m_dataset_InSettings);

                        return System.Text.Encoding.UTF8.GetBytes(token3);

                    case "ExportUWPInfo":
                        API_NB_System_Info.Cfunction.WriteLog("ExportUWPInfo");


                        if (strFlag.Length > 1)
                        {
                            string str_savePath = strFlag[1];
                            API_NB_System_Info.Cfunction.WriteLog("str_savePath = " + str_savePath);
                            if (str_savePath != "")
                            {
                                string SystemInfo = strFlag.Length > 2 ? strFlag[2] : "";
                                File.AppendAllText(str_savePath, SystemInfo);
                            }

                            Microsoft.Win32.Registry.SetValue(API_NB_System_Info.Cfunction.reg_path_FoundationService, "ExportInfoState", "3"); //完成
                            API_NB_System_Info.Cfunction.WriteLog("SetValue SetValue 3");

                            return System.Text.Encoding.UTF8.GetBytes("true");
                        }

                        return System.Text.Encoding.UTF8.GetBytes("false");

                    case "StartExportSystemInfo":
                        // The executable is expected next to the host's startup directory. The
                        // call blocks until that process exits, and the reply is always the
                        // command name, whether or not the process started.
                        string exePath = System.Windows.Forms.Application.StartupPath + "\\ExportSystemInfo.exe";
                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.FileName = exePath;
                        startInfo.UseShellExecute = true;

                        using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(startInfo))
                        {
                            // With UseShellExecute, Process.Start can return null when no new
                            // process is created. A missing file instead throws, and nothing here
                            // catches that exception.
                            if (p != null)
                            {
                                p.WaitForExit();
                                API_NB_System_Info.Cfunction.WriteLog("ExportSystemInfo.exe 執行完畢");
                                API_NB_System_Info.Cfunction.WriteLog("Export_context 已重設為 0");
                            }
                            else
                            {
                                API_NB_System_Info.Cfunction.WriteLog("無法啟動 ExportSystemInfo.exe");
                            }
                        }
                        return System.Text.Encoding.UTF8.GetBytes("StartExportSystemInfo");

                    default:
                        break;
                }
            }

            // Empty input, unknown commands and fall-through cases all end here with a one-byte
            // zero array.
            return new byte[1];
        }

        /*Others*/
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // The host's callback is stored for later use; this method does not call it.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }
    }
}

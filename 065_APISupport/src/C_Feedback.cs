/*
 * DataResponse dispatches the byte commands that PluginClass.Transfer_Command passes in. It
 * matches the start of each request against the eight-byte command arrays below, then either calls
 * into the shared DataCenter objects or serializes their lists to UTF-8 JSON for the reply.
 * Commands that carry a payload after the eight-byte prefix (a version string, a path, install
 * JSON, an output target) are matched with CompareBytes(…, 0, 8), and the rest use the
 * two-argument form. An empty request, an unmatched one, or a command with no reply of its own
 * gets a single 0x00 byte. The two data queries answer 2 while IsParsing is 1, and 255 while
 * NetworkAvailable is false.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Support
{
    internal static class C_Feedback
    {
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Each command is an eight-byte array matched against the start of a request, so a new
        /// command needs an array distinct from all the others here and its own branch in
        /// DataResponse.
        /// </summary>
        private static byte[] CMD_Common_ParseData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };
        private static byte[] CMD_Common_ParseBaseData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x02 };
        private static byte[] CMD_Common_RunAMDVbFlashSetup = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x03 };
        private static byte[] CMD_Common_RunAMDVbFlashStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x04 };
        private static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        private static byte[] CMD_LU_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };
        private static byte[] CMD_LU_InstallData_Delete = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x02 };
        private static byte[] CMD_LU_InstallData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x01 };
        private static byte[] CMD_LU_RunInstall = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x02 };
        private static byte[] CMD_LU_UpdateStatus = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x03 };
        private static byte[] CMD_LU_UnInstallData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x04 };
        private static byte[] CMD_LU_RunUnInstall = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x05 };
        private static byte[] CMD_LU_UpdateFinish = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x06 };
        private static byte[] CMD_LU_ExecuteTask = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x07 };
        private static byte[] CMD_LU_GC_Popup = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x02, 0x08 };
        private static byte[] CMD_SystemInfo_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x01 };
        private static byte[] CMD_SystemInfo_OutToFile = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01, 0x01, 0x02 };
        private static byte[] CMD_Store_Data_Get = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x01, 0x01 };
        /// <summary>
        /// Takes the raw request from the host and always returns a non-null reply. It is a JSON
        /// payload, a one-byte status, the "OK" bytes, the update-finish command array, or 0x00 by
        /// default.
        /// </summary>
        internal static byte[] DataResponse(byte[] RequestData)
        {
            // An empty request skips every branch and falls through to the 0x00 reply.
            if (RequestData.Length != 0)
            {
                // Common.cs

                if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    byte[] Bytes_Version = new byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, Bytes_Version, 0, Bytes_Version.Length);
                    // Text that is no version leaves UWP_Version as it was; the reply is the 0x00 below.
                    if (System.Version.TryParse(Encoding.UTF8.GetString(Bytes_Version), out System.Version ParsedVersion))
                        DataCenter.UWP_Version = ParsedVersion;
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Common_ParseBaseData) == 0)
                {
                    // The base-data command passes false and the full parse passes true; in both
                    // cases the reply is 0x00 once ParseData returns.
                    DataCenter._Common.ParseData(false);
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Common_ParseData) == 0)
                {
                    DataCenter._Common.ParseData(true);
                }
                // The support page's flash-tool setup (its path after the command) and its state.
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Common_RunAMDVbFlashSetup, 0, 8) == 0)
                {
                    // An exactly eight-byte request passes an empty string as the path; the reply
                    // is the one byte RunAMDVbFlashSetup returns.
                    return new byte[] { DataCenter._Common.RunAMDVbFlashSetup(Encoding.UTF8.GetString(RequestData, 8, RequestData.Length - 8)) };
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_Common_RunAMDVbFlashStatus) == 0)
                {
                    return new byte[] { DataCenter._Common.RunAMDVbFlashStatus() };
                }
                // Live_Update.cs
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_Data_Get) == 0)
                {
                    // Only the value 1 counts as busy; any other IsParsing value lets the network
                    // check decide.
                    if (DataCenter.IsParsing == 1)
                    {
                        return new byte[1] { 2 };
                    }
                    else if (DataCenter.NetworkAvailable)
                    {
                        // The whole List_Package_LU is serialized as it stands at the moment of
                        // the call.
                        return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<Define_Package>>(DataCenter.List_Package_LU));
                    }
                    else
                    {
                        return new byte[1] { 255 };
                    }
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_InstallData_Delete) == 0)
                {
                    // Builds a folder path from the drive root of PlatformInfo.Path_Root plus a
                    // fixed relative Support folder, so a Path_Root on D: targets a folder under
                    // D:\.
                    string Path = System.IO.Path.GetPathRoot(DataCenter.PlatformInfo.Path_Root);
                    Path = Path + @"PELRAVEL\PELRAVEL Center\Support\";
                    // The data file is deleted first and the folder then recursively. Each step
                    // has its own try, so a failure in the first still lets the second run, and
                    // the reply is 0x00 whatever happens.
                    try
                    {
                        if (System.IO.File.Exists(Path + @"InstallData.dat"))
                        {
                            System.IO.File.Delete(Path + @"InstallData.dat");
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (Directory.Exists(Path))
                        {
                            if (Directory.Exists(Path))
                            {
                                Directory.Delete(Path, true);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_InstallData, 0, 8) == 0)
                {
                    // The payload after the prefix is UTF-8 JSON for a list of InstallData, handed
                    // to C_Live_Update.InstallData once deserialized.
                    byte[] NewData = new byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, NewData, 0, NewData.Length);
                    DataCenter._Live_Update.InstallData(EX_JSON.JSONDeSerializer<List<InstallData>>(Encoding.UTF8.GetString(NewData)));
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_RunInstall) == 0)
                {
                    // Starts the install and replies 0x00 once RunInstall returns.
                    DataCenter._Live_Update.RunInstall();
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_ExecuteTask) == 0)
                {
                    // Replies 0x00 once ExecuteTask returns.
                    DataCenter._Live_Update.ExecuteTask();
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_GC_Popup) == 0)
                {
                    C_Registry.SetKeyValue("Component\\Support", "LastGCPopupVersion", DataCenter.UWP_Version.ToString(), Microsoft.Win32.RegistryValueKind.String);
                }
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_LU_UpdateStatus) == 0)
                {
                    // While IsUpdating is true the reply is the JSON of NewEventStatus. Otherwise
                    // the CMD_LU_UpdateFinish array itself is returned, so the caller sees that
                    // eight-byte command as the finished marker.
                    return DataCenter.IsUpdating ? Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<EventStatus>(DataCenter.NewEventStatus)) : C_Feedback.CMD_LU_UpdateFinish;
                }
                // System_Info.cs
                else if (C_API.CompareBytes(RequestData, C_Feedback.CMD_SystemInfo_Data_Get) == 0)
                {
                    // Same three-way reply as the Live Update data query, but for
                    // List_Package_SysInfo.
                    if (DataCenter.IsParsing == 1)
                    {
                        return new byte[1] { 2 };
                    }
                    else if (DataCenter.NetworkAvailable)
                    {
                        return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<Define_Package>>(DataCenter.List_Package_SysInfo));
                    }
                    else
                    {
                        return new byte[1] { 255 };
                    }
                }
                else if (C_API.CompareBytes(RequestData, CMD_SystemInfo_OutToFile, 0, 8) == 0)
                {
                    // The payload after the prefix is decoded as UTF-8 and passed to OutToFile.
                    // "OK" is sent only once that call returns.
                    byte[] NewData = new byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 8, NewData, 0, NewData.Length);
                    DataCenter._System_Info.OutToFile(Encoding.UTF8.GetString(NewData));
                    return Encoding.UTF8.GetBytes("OK");
                }
                // Microsoft_APP.cs
                else if (C_API.CompareBytes(RequestData, CMD_Store_Data_Get) == 0)
                {
                    // Unlike the two other data queries, this reply checks neither IsParsing nor
                    // NetworkAvailable.
                    return Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<List<Define_Store>>(DataCenter._Microsoft_APP.List_StoreData));
                }
            }

            // Reached by unmatched or empty requests and by every matched branch that does not
            // return its own reply.
            return new byte[1] { 0x00 };
        }
    }
}

/*
 * Answers command packets from the host. DataResponse reads the first two bytes of a request as a
 * command code. It then either returns a UTF-8 reply, built from the VGA serial number, the
 * motherboard fields in DataCenter or the country state in C_WebPost, or stores the bytes after
 * the code in the registry. Store-only commands, unknown codes and empty requests get the single
 * byte 0. PluginClass.Transfer_Command passes each request it receives here.
 */
using CS_CommonAPI;
using System;
using System.Text;
using Microsoft.Win32;

namespace API_Dynamic
{
    public static class C_Feedback
    {
        /// <summary>
        /// RequestData must not be null, because its Length is read first; an empty array skips all
        /// matching and returns {0}.
        /// </summary>
        public static Byte[] DataResponse(Byte[] RequestData)
        {
            var Send_Str = "";
            if (RequestData.Length != 0)
            {
                // CompareBytes returning 0 counts as a match on the first two bytes. The release
                // code takes no action and falls through to the checks below, so it ends with the
                // {0} reply.
                if (C_API.CompareBytes(RequestData, CMD_Release, 0, 2) == 0)
                {

                }
                else if (C_API.CompareBytes(RequestData, CMD_GetVGAData, 0, 2) == 0)
                {
                    var VGA_SN = Define_Dll.Get_VGA_SerialNumber();
                    try
                    {
                        // IsVGA is set to 1 only for a non-empty serial other than "UNKNOWN"; a
                        // failed registry write is swallowed so the serial is still returned.
                        if (!string.IsNullOrEmpty(VGA_SN) && VGA_SN != "UNKNOWN")
                        {
                            C_Registry.SetKeyValue("\\Component\\My Device", "IsVGA", 1, RegistryValueKind.DWord);
                        }
                        else
                        {
                            C_Registry.SetKeyValue("\\Component\\My Device", "IsVGA", 0, RegistryValueKind.DWord);
                        }
                    }
                    catch
                    {

                    }
                    return Encoding.UTF8.GetBytes(VGA_SN);
                }
                else if (C_API.CompareBytes(RequestData, CMD_Get_MB_Info_Step1, 0, 2) == 0)
                {

                    return Encoding.UTF8.GetBytes(DataCenter.sProductName + ";" + DataCenter.sMB_SerialNumber);
                }
                else if (C_API.CompareBytes(RequestData, CMD_GetTest, 0, 2) == 0)
                {
                    return Encoding.UTF8.GetBytes("SDFsdf123123456");
                }
                else if (C_API.CompareBytes(RequestData, CMD_InitCountry, 0, 2) == 0)
                {
                    // Replies "NoInternet" without a connection and "Ready" when C_WebPost.Country
                    // is already filled. Otherwise it calls Get_Countries and sends the string
                    // form of its result.
                    if (C_WebPost.Check_Internet_Conn())
                    {
                        if (string.IsNullOrEmpty(C_WebPost.Country))
                        {
                            var bResult = C_WebPost.Get_Countries();
                            return System.Text.Encoding.UTF8.GetBytes(bResult.ToString());
                        }
                        else
                        {
                            return System.Text.Encoding.UTF8.GetBytes("Ready");
                        }
                    }
                    else
                    {
                        return System.Text.Encoding.UTF8.GetBytes("NoInternet");
                    }

                }
                else if (C_API.CompareBytes(RequestData, CMD_GetCountry, 0, 2) == 0)
                {
                    return Encoding.UTF8.GetBytes(C_WebPost.Country);
                }

                // This command code is the 8-byte sequence in DataCenter, so it is matched on
                // eight bytes and the text after them is parsed. Version.Parse throws
                // FormatException on text such as "1.a", and that exception leaves DataResponse.
                if (C_API.CompareBytes(RequestData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    var copyByte = new Byte[RequestData.Length - 8];
                    Array.Copy(RequestData, 0x08, copyByte, 0, copyByte.Length);
                    Send_Str = Encoding.UTF8.GetString(copyByte);

                    Version download_version = Version.Parse(Send_Str);
                }

                // The payload is everything after the two-byte code. For example, {0x00, 0x06,
                // 0x41, 0x42} stores "AB" as device_list in the 32-bit registry view, the same
                // value PluginClass.MainEntry fills from its encrypted file at start-up.
                if (C_API.CompareBytes(RequestData, CMD_RouterList, 0, 2) == 0)
                {
                    var copyByte = new Byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 0x02, copyByte, 0, copyByte.Length);
                    Send_Str = Encoding.UTF8.GetString(copyByte);
                    JalroTo.C_Registry.RegistryWriteValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device\", "device_list", Send_Str, RegistryView.Registry32);
                }
                // Same payload layout; the text is stored as the string IsSupport_Router under
                // Component\SDK.
                if (C_API.CompareBytes(RequestData, CMD_RouterName, 0, 2) == 0)
                {
                    var copyByte = new Byte[RequestData.Length - 2];
                    Array.Copy(RequestData, 0x02, copyByte, 0, copyByte.Length);
                    Send_Str = Encoding.UTF8.GetString(copyByte);
                    C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_Router", Send_Str, RegistryValueKind.String);
                }

                if (RequestData.Length >= 8)
                    Send_Str = System.Text.Encoding.ASCII.GetString(RequestData, 0x08, RequestData.Length - 8);
            }

            // Every path that did not return above ends with the one-byte reply 0.
            return new Byte[1] { 0 };
        }
        static Byte[] CMD_Release = new byte[2] { 0xff, 0xff };
        static Byte[] CMD_GetVGAData = new byte[2] { 0x00, 0x01 };
        static Byte[] CMD_Get_MB_Info_Step1 = new byte[2] { 0x00, 0x02 };
        static Byte[] CMD_GetTest = new byte[2] { 0x00, 0x03 };
        static Byte[] CMD_InitCountry = new byte[2] { 0x00, 0x04 };
        static Byte[] CMD_GetCountry = new byte[2] { 0x00, 0x05 };
        static Byte[] CMD_RouterList = new byte[2] { 0x00, 0x06 };
        static Byte[] CMD_RouterName = new byte[2] { 0x00, 0x07 };
    }
}

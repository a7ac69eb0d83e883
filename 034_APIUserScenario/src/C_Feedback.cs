/*
 * Handles commands sent to this component. Each request is checked against fixed byte prefixes in
 * order. A match does one of three things: it switches the scenario mode through
 * C_User_Scenario.SetMode; it stores a UTF-8 text payload in the registry and notifies the AI
 * Engine component; or it deletes the component's registry subtree. The DataCenter flags
 * IsAutoMode, IsGamingON and IsCreatorON are set before SetMode is called, and the AI Engine ID
 * found here is cached in DataCenter.iAPI_Engine_ID for later requests. Every request, matched or
 * not, gets the same one-byte reply.
 */
using CS_CommonAPI;
using System;
using System.Text;

namespace API_User_Scenario
{
    static class C_Feedback
    {
        static byte[] CMD_Release = new byte[] { 0xFF, 0xFF };

        #region 載具命令
        /// <summary>
        /// DataResponse compares these five commands with offset 0 and length 2, which is the full
        /// length of each array.
        /// </summary>
        static byte[] CMD_SetCancelMode = new byte[] {0x01, 0x00};
        static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 };
        static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 };
        static byte[] CMD_SetSilentMode = new byte[] { 0x01, 0x03 };
        static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        /// <summary>
        /// The six-byte commands below are compared with the two-argument CompareBytes. The
        /// exceptions are the profile and display-string commands, which use offset 0 and length 6
        /// so that text can follow the sixth byte.
        /// </summary>
        static byte[] CMD_SetGameMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x01 };
        static byte[] CMD_SetUnGameMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02 };
        static byte[] CMD_SetCreatorMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x01 };
        static byte[] CMD_SetUnCreatorMode = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x02, 0x02 };
        static byte[] CMD_Delete_UserScenario_Reg = new byte[] { 0x05, 0x03, 0x02, 0x00, 0x00, 0x00 };
        static byte[] CMD_Set_UserScenario_StrProfile = new byte[] { 0x05, 0x03, 0x03, 0x00, 0x00, 0x01 };
        static byte[] CMD_Set_UserScenario_DisplayString = new byte[] { 0x05, 0x03, 0x03, 0x00, 0x00, 0x02 };
        #endregion

        #region 內部命令
        /// <summary>
        /// Sent to the AI Engine component after either stored text value changes; no incoming
        /// request is compared against it.
        /// </summary>
        static byte[] CMD_UpdateLanguage = new byte[] { 0x01, 0x00, 0x01, 0x03 };
        #endregion

        internal static byte[] DataResponse(byte[] RequestData)
        {
            // An empty request skips every check and still gets the 0x00 reply.
            if (RequestData.Length > 0)
            {
                // The checks run top to bottom and stop at the first match, so each request
                // triggers at most one action.
                if (C_API.CompareBytes(RequestData, CMD_SetCancelMode, 0, 2) == 0)
                {
                    C_User_Scenario.SetMode("None");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetExtremeMode, 0, 2) == 0)
                {
                    C_User_Scenario.SetMode("Performance");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetBalancedMode, 0, 2) == 0)
                {
                    C_User_Scenario.SetMode("Balanced");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetSilentMode, 0, 2) == 0)
                {
                    C_User_Scenario.SetMode("Silent");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetUserMode, 0, 2) == 0)
                {
                    C_User_Scenario.SetMode("Customize");
                }
                else if (C_API.CompareBytes(RequestData, CMD_Set_UserScenario_StrProfile, 0, 6) == 0)//20230504 Modify
                {                                                                                 //Add huge data feed from Electron
                    // The text is everything after the six-byte header, decoded as UTF-8; for a
                    // 10-byte request it is bytes 6 to 9.
                    string StrSettings = Encoding.UTF8.GetString(RequestData, 6, RequestData.Length - 6);
                    C_Registry.SetKeyValue(@"Component\User Scenario\", @"AI Engine_StrProfile", StrSettings);

                    // The ID is looked up only while the cached value is still 0. The first module
                    // named AI Engine ends the search, and an ID of 0 or less leaves the cache at
                    // 0, so the lookup is repeated on the next request.
                    if (DataCenter.iAPI_Engine_ID == 0)
                    {
                        foreach (Struct_ModuleInfo mInfo in DataCenter.PlatformInfo.ModuleInfo)
                        {
                            if (mInfo.Component.Equals("AI Engine"))
                            {
                                if (mInfo.ID <= 0)
                                    break;

                                DataCenter.iAPI_Engine_ID = mInfo.ID;
                                break;
                            }
                        }
                    }

                    // Without a usable ID the text is still stored, but no component is told to
                    // reload it.
                    if (DataCenter.iAPI_Engine_ID > 0)
                    {
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.iAPI_Engine_ID, CMD_UpdateLanguage);
                    }
                }
                else if (C_API.CompareBytes(RequestData, CMD_Set_UserScenario_DisplayString, 0, 6) == 0)//20230504 Modify
                {                                                                                       //Add UI language feed from Electron
                    // Same steps as the profile branch, but the text goes to the DisplayString
                    // value.
                    string StrSettings = Encoding.UTF8.GetString(RequestData, 6, RequestData.Length - 6);
                    C_Registry.SetKeyValue(@"Component\User Scenario\", @"DisplayString", StrSettings);

                    if (DataCenter.iAPI_Engine_ID == 0)
                    {
                        foreach (Struct_ModuleInfo mInfo in DataCenter.PlatformInfo.ModuleInfo)
                        {
                            if (mInfo.Component.Equals("AI Engine"))
                            {
                                if (mInfo.ID <= 0)
                                    break;

                                DataCenter.iAPI_Engine_ID = mInfo.ID;
                                break;
                            }
                        }
                    }

                    if (DataCenter.iAPI_Engine_ID > 0)
                    {
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.iAPI_Engine_ID, CMD_UpdateLanguage);
                    }
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetGameMode) == 0)
                {
                    // Both flags are updated before SetMode runs, so the mode change already sees
                    // gaming as on and the command as automatic.
                    DataCenter.IsAutoMode = true;
                    DataCenter.IsGamingON = true;
                    // Counts today's game mode switch-ons in the usage data.
                    EX_DataEngine.IncreaseGameModeOnData();
                    C_User_Scenario.SetMode("Gaming Mode");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetUnGameMode) == 0)
                {
                    DataCenter.IsAutoMode = true;
                    // Gaming is marked off before SetMode handles UnGaming Mode, so SetMode sees
                    // the cleared flag.
                    DataCenter.IsGamingON = false;
                    C_User_Scenario.SetMode("UnGaming Mode");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetCreatorMode) == 0)
                {
                    DataCenter.IsAutoMode = true;
                    // Creator works like gaming; the flag is updated first, then SetMode is
                    // called.
                    DataCenter.IsCreatorON = true;
                    C_User_Scenario.SetMode("Creator Mode");
                }
                else if (C_API.CompareBytes(RequestData, CMD_SetUnCreatorMode) == 0)
                {
                    DataCenter.IsAutoMode = true;
                    DataCenter.IsCreatorON = false;
                    C_User_Scenario.SetMode("UnCreator Mode");
                }
                else if (C_API.CompareBytes(RequestData, CMD_Delete_UserScenario_Reg) == 0)//20230511 Add to delete user scenario cc register key
                {
                    // Removes the whole User Scenario subtree under Component, including the AI
                    // Engine_StrProfile and DisplayString values written by the branches above.
                    C_Registry.DeleteSubKeyTree("Component", "User Scenario");
                }
            }
            // The reply is the same single 0x00 byte whether or not a command matched.
            return new byte[] { 0x00 };
        }
    }
}

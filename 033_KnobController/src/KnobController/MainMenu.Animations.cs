/*
 * Uploads animations to the KC013 device and drives the count-down timer menu screens.
 * UploadAnimation reads registry values and sets which animation the device shows at start. It
 * then runs up to three upload blocks in a fixed order (default, user, festival), each writing a
 * registry value once it succeeds so the block is skipped on later calls. CleanAnimation clears a
 * customized-animation slot before each upload, and RecordActionData keeps per-action counters in
 * the registry. The string tables and folder fields supply folder roots and suffixes for frame
 * sequences, while the count-down timer items share the static SettingTime_Minute value that they
 * adjust, draw, store and start.
 */
using CorpImageLogic;
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using System.Device.Location;
using System.Runtime.CompilerServices;
using Class_API;
using System.Windows.Media.Animation;
using Microsoft.Win32;
namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            /// <summary>
            /// Returns false as soon as any checked device call reports an error, or when the user
            /// block finds no download folder. A false return skips every block after the failing
            /// one. Returns true otherwise, including when no block runs. The menu is cleared and
            /// the device thread stopped before any upload, and neither is restarted here, so the
            /// caller must restore the display afterwards.
            /// </summary>
            public bool UploadAnimation()
            {
                // Used only by the user block, to process a downloaded GIF or to convert copied
                // JPEG files before upload.
                CorpImage corpImage = new CorpImage();
                // The "Animation_Onboard" values handled below are 0, 1 and 2. Any other value is
                // passed through unchanged by the byte cast below.
                int start = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard");
                int task = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Task");
                // True only when the value is exactly 1. The user block writes 2 after it
                // succeeds, so it runs again only once the value is set back to 1.
                bool isUpdateUser = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser") == 1;
                // The default animation is uploaded whenever this value is anything other than 2,
                // including when the key is absent. The block below writes 2 only after every upload step
                // has succeeded, so a failed attempt is retried on the next call.
                bool IsUpdateDefault = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationDefault") == 2 ? false : true;
                // The literal "None" means no festival. Any other string selects a festival folder
                // and can trigger the festival block.
                string festival = DataCenter.CurrentFestival;

                SwitchToMenu(Menu_None);
                Device_KC013.StopThread();
                // Worked cases: start 2 with festival "Winter" gives 2; start 2 with "None" gives
                // 0; start 1 gives 1 and start 0 gives 0, whatever the festival is.
                if (festival != "None" && start == 2)
                {
                    Device_KC013.ShowBootingOrCustomizedAnimation = 2;
                }
                else if (start == 2)
                {
                    Device_KC013.ShowBootingOrCustomizedAnimation = 0;
                }
                else
                {
                    Device_KC013.ShowBootingOrCustomizedAnimation = (byte)start;
                }
                // Uploads the power-on folder both as the booting-up animation and into customized
                // slot 0, then plays the booting-up animation.
                if (IsUpdateDefault)
                {
                    Class_KC013_Control.iD_ret iD_Ret = Class_KC013_Control.iD_ret.NO_ERR;

                    // Shows the loading frames on the device while the upload runs. The status
                    // assigned here is folded into the checks that follow.
                    iD_Ret = Class_KC013_Control.PlayAnimateByImages(ImageFloderPath + "\\Loading", 20, false);
                    string AnimatePath_Dynamic = "";

                    AnimatePath_Dynamic = DataCenter.AppPath + "\\animation\\animation_PowerOn";
                    // Slot 0 is cleared first because the same folder is written into customized
                    // slot 0 two calls later.
                    CleanAnimation(1);

                    iD_Ret &= Class_KC013_Control.iD_USB_update_booting_up_animation(AnimatePath_Dynamic);
                    // Each step is checked before the next one starts. An early return leaves the
                    // registry value unchanged, so the whole block is retried on the next call.
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;

                    iD_Ret &= Class_KC013_Control.iD_USB_update_customized_animation(AnimatePath_Dynamic, 0);
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    iD_Ret &= Class_KC013_Control.iD_USB_play_booting_up_animation(true);
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationDefault", 2, RegistryValueKind.DWord);
                    // Gives the booting-up animation two seconds on the device before the user or
                    // festival block replaces the display.
                    Thread.Sleep(2000);
                }
                // Replaces the contents of customized slot 0 with files taken from the download
                // folder under the system temp path.
                if (isUpdateUser)
                {
                    Class_KC013_Control.iD_ret iD_Ret = Class_KC013_Control.iD_ret.NO_ERR;

                    iD_Ret = Class_KC013_Control.PlayAnimateByImages(ImageFloderPath + "\\Loading", 20, false);
                    string AnimatePath_Dynamic = DataCenter.AppPath + "\\animation\\animation_User";
                    // Path.GetTempPath returns a path ending in a separator, so plain
                    // concatenation yields a folder named KnobController inside the temp folder.
                    string AnimatePath_Doanload = Path.GetTempPath() + "KnobController";
                    // With no download folder, the method returns false here. The user value stays
                    // 1 and the festival block does not run on this call.
                    if (!Directory.Exists(AnimatePath_Doanload))
                    {
                        return false;
                    }
                    // Only files directly in the download folder are considered, and subfolders
                    // are ignored.
                    string[] user_gifs_test = Directory.GetFiles(AnimatePath_Doanload, "*.jpg", SearchOption.TopDirectoryOnly);
                    string[] user_gifs = Directory.GetFiles(AnimatePath_Doanload, "*.gif", SearchOption.TopDirectoryOnly);
                    // Deleting and recreating the folder empties it, so nothing from an earlier
                    // user upload is sent along with the new files.
                    if (Directory.Exists(AnimatePath_Dynamic))
                        Directory.Delete(AnimatePath_Dynamic, true);
                    Directory.CreateDirectory(AnimatePath_Dynamic);
                    if (Directory.Exists(AnimatePath_Doanload))
                    {
                        // A GIF takes priority: only the first entry returned is processed and any
                        // JPEG files are ignored. If neither kind is present, the emptied folder
                        // is still uploaded below.
                        if (user_gifs.Length >= 1)
                        {
                            // Wait blocks until the returned task completes, so the upload below
                            // starts only after processing has finished.
                            corpImage.ProcessGif(user_gifs[0]).Wait();
                        }
                        else if (user_gifs_test.Length >= 1)
                        {
                            foreach (string medie_url in user_gifs_test)
                            {
                                // File.Copy without overwrite would throw if the file already
                                // existed. The target folder was emptied above, so that
                                // cannot happen here.
                                File.Copy(medie_url, $@"{AnimatePath_Dynamic}\{Path.GetFileName(medie_url)}");
                            }
                            // Runs once after all JPEG files have been copied, and blocks until
                            // the conversion task completes.
                            corpImage.JpegFormatToBaseline().Wait();
                        }
                        // The download folder is removed after processing. A later call with no
                        // new download therefore returns false at the existence check above.
                        Directory.Delete(AnimatePath_Doanload, true);
                    }
                    // Clears slot 0 again. This overwrites what the default block wrote there if
                    // both blocks run in the same call.
                    CleanAnimation(1);

                    iD_Ret &= Class_KC013_Control.iD_USB_update_customized_animation(AnimatePath_Dynamic, 0);
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    iD_Ret &= Class_KC013_Control.iD_USB_play_customized_animation(0, true);
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    // Writing 2 means the user block stays skipped until the value is set back to
                    // 1.
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser", 2, RegistryValueKind.DWord);
                    // The condition never becomes true, so this simply waits the full 2000 ms
                    // before the festival block or the return.
                    SpinWait.SpinUntil(() => false, 2000);
                }
                // Stored after a successful upload at the end of this block, so each festival's animation is
                // sent once. It is sent again only when the current festival differs from the
                // stored one.
                if (festival != "None" && festival != Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "Animation_Festival"))
                {
                    // Uploads the festival folder into customized slot 1 and then plays the
                    // animation chosen by the "Animation_Onboard" value.
                    Class_KC013_Control.iD_ret iD_Ret = Class_KC013_Control.iD_ret.NO_ERR;

                    iD_Ret = Class_KC013_Control.PlayAnimateByImages(ImageFloderPath + "\\Loading", 20, false);
                    // The festival name forms part of the folder name: festival "Winter" gives
                    // AppPath\animation\animation_Winter.
                    string AnimatePath_Dynamic = DataCenter.AppPath + "\\animation\\animation_" + festival;

                    // Clears slot 1, which is the slot the festival folder is written into next.
                    CleanAnimation(2);
                    iD_Ret &= Class_KC013_Control.iD_USB_update_customized_animation(AnimatePath_Dynamic, 1);
                    if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    // The byte casts widen back to int, so these are plain integer comparisons.
                    // Start 2 plays slot 1 (the festival), start 1 plays slot 0 and start 0 plays
                    // the booting-up animation. Any other value plays nothing, but the festival
                    // name is still stored.
                    if (start == (byte)2)
                    {
                        // This repeats the assignment made before the uploads for the case where the festival
                        // block runs.
                        Device_KC013.ShowBootingOrCustomizedAnimation = 2;
                        iD_Ret &= Class_KC013_Control.iD_USB_play_customized_animation(1, true);
                        if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    }
                    else if (start == (byte)1)
                    {
                        iD_Ret &= Class_KC013_Control.iD_USB_play_customized_animation(0, true);
                        if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    }
                    else if (start == (byte)0)
                    {
                        iD_Ret &= Class_KC013_Control.iD_USB_play_booting_up_animation(true);
                        if (iD_Ret != Class_KC013_Control.iD_ret.NO_ERR) return false;
                    }
                    // The festival name is saved only after every preceding call in this block has
                    // succeeded. A failed upload is therefore retried on the next call.
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Festival", festival, RegistryValueKind.String);
                    SpinWait.SpinUntil(() => false, 2000);

                }
                return true;
            }
            /// <summary>
            /// Clears customized slot 0 for argument 1 and slot 1 for argument 2, each followed by
            /// a 10 ms wait. Any other argument clears nothing. Every call ends with a 500 ms wait,
            /// so a clear takes at least 510 ms. The result of the clear call is not checked.
            /// </summary>
            void CleanAnimation(int animationNumber)
            {
                if (animationNumber == 1)
                {
                    Class_KC013_Control.iD_USB_clean_image_file(Class_KC013_Control.file_type.FT_CUSTOMIZED_ANIMATION, 0);
                    SpinWait.SpinUntil(() => false, 10);
                }
                else if (animationNumber == 2)
                {
                    Class_KC013_Control.iD_USB_clean_image_file(Class_KC013_Control.file_type.FT_CUSTOMIZED_ANIMATION, 1);
                    SpinWait.SpinUntil(() => false, 10);
                }
                SpinWait.SpinUntil(() => false, 500);
            }
            /// <summary>
            /// Adds one to a usage counter stored under the given name in the ActionData registry
            /// path. A missing name starts from 0, so the first call writes 1. Any exception is
            /// logged with this method's name and is not rethrown, so callers are never interrupted
            /// by a registry failure.
            /// </summary>
            public static void RecordActionData(string ActionData_KeyName)
            {
                try
                {
                    int Record = 0;
                    if (CRegistry.IsKeyNameExist(DataCenter.Path_Reg_ActionData, ActionData_KeyName))
                    {
                        Record = Common_API.GetRegKey_Int(DataCenter.Path_Reg_ActionData, ActionData_KeyName);
                    }
                    Record++;
                    Common_API.SetRegKey(DataCenter.Path_Reg_ActionData, ActionData_KeyName, Record, RegistryValueKind.DWord);
                }
                catch (Exception e)
                {
                    Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + e.ToString());
                }
            }
            /// <summary>
            /// Shared by every count-down timer item. Plus and Minus keep it between 0 and 99, it
            /// starts at 5, and Start passes it to the device timer.
            /// </summary>
            static int SettingTime_Minute = 5;

            static bool IsAIEngineOn = false;
            static bool IsGameModeOn = false;
            /// <summary>
            /// Registry path of the GameData subkey under the gaming-mode key.
            /// </summary>
            static string Path_Reg_GamingMode_GameData = DataCenter.Path_Reg_GamingMode + @"\GameData";
            /// <summary>
            /// Folder-name suffixes with 21 entries. AnimatePaths_Apply lists the same 21 names in
            /// the same order, each with an _Apply suffix, so one index selects matching entries in
            /// both arrays.
            /// </summary>
            static readonly string[] AnimatePaths = {
                "\\81-1-0_MysticLight_Off",
                "\\81-2-0_MysticLight_Default",
                "\\81-3-0_MysticLight_Steady",
                "\\81-4-0_MysticLight_Breathing",
                "\\81-5-0_MysticLight_Flashing",
                "\\81-6-0_MysticLight_DoubleFlashing",
                "\\81-7-0_MysticLight_Visor",
                "\\81-8-0_MysticLight_Stack",
                "\\81-9-0_MysticLight_Marquee",
                "\\81-10-0_MysticLight_CPUTemperature",
                "\\81-11-0_MysticLight_Meteor",
                "\\81-12-0_MysticLight_Lightning",
                "\\81-13-0_MysticLight_Rainbow",
                "\\81-14-0_MysticLight_ColorRing",
                "\\81-15-0_MysticLight_ColorShift",
                "\\81-16-0_MysticLight_Random",
                "\\81-17-0_MysticLight_POP",
                "\\81-18-0_MysticLight_RAP",
                "\\81-19-0_MysticLight_JAZZ",
                "\\81-20-0_MysticLight_Play",
                "\\81-21-0_MysticLight_Movie"
            };
            static readonly string[] AnimatePaths_Apply = {
                "\\81-1-1_MysticLight_Off_Apply",
                "\\81-2-1_MysticLight_Default_Apply",
                "\\81-3-1_MysticLight_Steady_Apply",
                "\\81-4-1_MysticLight_Breathing_Apply",
                "\\81-5-1_MysticLight_Flashing_Apply",
                "\\81-6-1_MysticLight_DoubleFlashing_Apply",
                "\\81-7-1_MysticLight_Visor_Apply",
                "\\81-8-1_MysticLight_Stack_Apply",
                "\\81-9-1_MysticLight_Marquee_Apply",
                "\\81-10-1_MysticLight_CPUTemperature_Apply",
                "\\81-11-1_MysticLight_Meteor_Apply",
                "\\81-12-1_MysticLight_Lightning_Apply",
                "\\81-13-1_MysticLight_Rainbow_Apply",
                "\\81-14-1_MysticLight_ColorRing_Apply",
                "\\81-15-1_MysticLight_ColorShift_Apply",
                "\\81-16-1_MysticLight_Random_Apply",
                "\\81-17-1_MysticLight_POP_Apply",
                "\\81-18-1_MysticLight_RAP_Apply",
                "\\81-19-1_MysticLight_JAZZ_Apply",
                "\\81-20-1_MysticLight_Play_Apply",
                "\\81-21-1_MysticLight_Movie_Apply"
            };
            /// <summary>
            /// Twelve suffixes, paired by index with the 12 entries of AnimatePaths_Sync_Apply in
            /// the same way as the two arrays above.
            /// </summary>
            static readonly string[] AnimatePaths_Sync = {
                "\\91-1-0_MysticLight_Off",
                "\\91-2-0_MysticLight_Rainbow",
                "\\91-3-0_MysticLight_ColorShift",
                "\\91-4-0_MysticLight_Lapped",
                "\\91-5-0_MysticLight_Sequence",
                "\\91-6-0_MysticLight_Movie",
                "\\91-7-0_MysticLight_Music",
                "\\91-8-0_MysticLight_Marquee",
                "\\91-9-0_MysticLight_Breathing",
                "\\91-10-0_MysticLight_Flashing",
                "\\91-11-0_MysticLight_Steady",
                "\\91-12-0_MysticLight_CPUTemperature"
            };
            static readonly string[] AnimatePaths_Sync_Apply = {
                "\\91-1-1_MysticLight_Off_Apply",
                "\\91-2-1_MysticLight_Rainbow_Apply",
                "\\91-3-1_MysticLight_ColorShift_Apply",
                "\\91-4-1_MysticLight_Lapped_Apply",
                "\\91-5-1_MysticLight_Sequence_Apply",
                "\\91-6-1_MysticLight_Movie_Apply",
                "\\91-7-1_MysticLight_Music_Apply",
                "\\91-8-1_MysticLight_Marquee_Apply",
                "\\91-9-1_MysticLight_Breathing_Apply",
                "\\91-10-1_MysticLight_Flashing_Apply",
                "\\91-11-1_MysticLight_Steady_Apply",
                "\\91-12-1_MysticLight_CPUTemperature_Apply"
            };
            /// <summary>
            /// Static list shared by all code in the class. It starts empty.
            /// </summary>
            public static List<MonitorItem> List_MonitorItem = new List<MonitorItem>();
            /// <summary>
            /// Ten folder-name suffixes for the OSD control modes. The mode-item tables below come
            /// in pairs, a list and its _Apply twin, with equal lengths and the same order.
            /// </summary>
            static readonly string[] AnimatePaths_OSDControl_Mode = {
                "\\11_1_1_0_Brightness",
                "\\11_1_2_0_GameMode",
                "\\11_1_3_0_ProMode",
                "\\11_1_4_0_InputSource",
                "\\11_1_5_0_ScreenAssistance",
                "\\11_1_6_0_SmartCrosshair",
                "\\11_1_7_0_NightVersion",
                "\\11_1_8_0_ResponseTime",
                "\\11_1_9_0_OptixScope",
                "\\11_1_10_0_PIPPBP"
            };
            static readonly string[] AnimatePaths_OSDControl_GameMode_ModeItem = {
                "\\11_1_2_1_GameMode_PremiumColor",
                "\\11_1_2_2_GameMode_User",
                "\\11_1_2_3_GameMode_FPS",
                "\\11_1_2_4_GameMode_RTS",
                "\\11_1_2_5_GameMode_RPG",
                "\\11_1_2_6_GameMode_Racing"
            };
            static readonly string[] AnimatePaths_OSDControl_GameMode_ModeItem_Apply = {
                "\\11_1_2_11_GameMode_PremiumColor_Apply",
                "\\11_1_2_21_GameMode_User_Apply",
                "\\11_1_2_31_GameMode_FPS_Apply",
                "\\11_1_2_41_GameMode_RTS_Apply",
                "\\11_1_2_51_GameMode_RPG_Apply",
                "\\11_1_2_61_GameMode_Racing_Apply"
            };
            static readonly string[] AnimatePaths_OSDControl_ProMode_ModeItem = {
                "\\11_1_3_1_ProMode_User",
                "\\11_1_3_2_ProMode_AntiBlue",
                "\\11_1_3_3_ProMode_Movie",
                "\\11_1_3_4_ProMode_Office",
                "\\11_1_3_5_ProMode_sRGB",
                "\\11_1_3_6_ProMode_AdobeRGB",
                "\\11_1_3_7_ProMode_DisplayP3",
                "\\11_1_3_8_ProMode_Reader",
                "\\11_1_3_9_ProMode_Cinema",
                "\\11_1_3_10_ProMode_Designer"
            };
            static readonly string[] AnimatePaths_OSDControl_ProMode_ModeItem_Apply = {
                "\\11_1_3_11_ProMode_User_Apply",
                "\\11_1_3_21_ProMode_AntiBlue_Apply",
                "\\11_1_3_31_ProMode_Movie_Apply",
                "\\11_1_3_41_ProMode_Office_Apply",
                "\\11_1_3_51_ProMode_sRGB_Apply",
                "\\11_1_3_61_ProMode_AdobeRGB_Apply",
                "\\11_1_3_71_ProMode_DisplayP3_Apply",
                "\\11_1_3_81_ProMode_Reader_Apply",
                "\\11_1_3_91_ProMode_Cinema_Apply",
                "\\11_1_3_101_ProMode_Designer_Apply"
            };
            /// <summary>
            /// Type0 and Type1 hold 13 entries each with the same numbering. They differ only by
            /// the _Old suffix on every Type0 name.
            /// </summary>
            static readonly string[] AnimatePaths_OSDControl_ScreenAssistance_Type0_ModeItem = {
                "\\11_1_5_1_ScreenAssistance_Off_Old",
                "\\11_1_5_2_ScreenAssistance_TypeWhite1_Old",
                "\\11_1_5_3_ScreenAssistance_TypeWhite2_Old",
                "\\11_1_5_4_ScreenAssistance_TypeWhite3_Old",
                "\\11_1_5_5_ScreenAssistance_TypeWhite4_Old",
                "\\11_1_5_6_ScreenAssistance_TypeWhite5_Old",
                "\\11_1_5_7_ScreenAssistance_TypeWhite6_Old",
                "\\11_1_5_8_ScreenAssistance_TypeRed1_Old",
                "\\11_1_5_9_ScreenAssistance_TypeRed2_Old",
                "\\11_1_5_10_ScreenAssistance_TypeRed3_Old",
                "\\11_1_5_11_ScreenAssistance_TypeRed4_Old",
                "\\11_1_5_12_ScreenAssistance_TypeRed5_Old",
                "\\11_1_5_13_ScreenAssistance_TypeRed6_Old"
            };
            static readonly string[] AnimatePaths_OSDControl_ScreenAssistance_Type0_ModeItem_Apply = {
                "\\11_1_5_19_ScreenAssistance_Off_Apply_Old",
                "\\11_1_5_29_ScreenAssistance_TypeWhite1_Apply_Old",
                "\\11_1_5_39_ScreenAssistance_TypeWhite2_Apply_Old",
                "\\11_1_5_49_ScreenAssistance_TypeWhite3_Apply_Old",
                "\\11_1_5_59_ScreenAssistance_TypeWhite4_Apply_Old",
                "\\11_1_5_69_ScreenAssistance_TypeWhite5_Apply_Old",
                "\\11_1_5_79_ScreenAssistance_TypeWhite6_Apply_Old",
                "\\11_1_5_89_ScreenAssistance_TypeRed1_Apply_Old",
                "\\11_1_5_99_ScreenAssistance_TypeRed2_Apply_Old",
                "\\11_1_5_109_ScreenAssistance_TypeRed3_Apply_Old",
                "\\11_1_5_119_ScreenAssistance_TypeRed4_Apply_Old",
                "\\11_1_5_129_ScreenAssistance_TypeRed5_Apply_Old",
                "\\11_1_5_139_ScreenAssistance_TypeRed6_Apply_Old"
            };
            static readonly string[] AnimatePaths_OSDControl_ScreenAssistance_Type1_ModeItem = {
                "\\11_1_5_1_ScreenAssistance_Off",
                "\\11_1_5_2_ScreenAssistance_TypeWhite1",
                "\\11_1_5_3_ScreenAssistance_TypeWhite2",
                "\\11_1_5_4_ScreenAssistance_TypeWhite3",
                "\\11_1_5_5_ScreenAssistance_TypeWhite4",
                "\\11_1_5_6_ScreenAssistance_TypeWhite5",
                "\\11_1_5_7_ScreenAssistance_TypeWhite6",
                "\\11_1_5_8_ScreenAssistance_TypeRed1",
                "\\11_1_5_9_ScreenAssistance_TypeRed2",
                "\\11_1_5_10_ScreenAssistance_TypeRed3",
                "\\11_1_5_11_ScreenAssistance_TypeRed4",
                "\\11_1_5_12_ScreenAssistance_TypeRed5",
                "\\11_1_5_13_ScreenAssistance_TypeRed6"
            };
            static readonly string[] AnimatePaths_OSDControl_ScreenAssistance_Type1_ModeItem_Apply = {
                "\\11_1_5_19_ScreenAssistance_Off_Apply",
                "\\11_1_5_29_ScreenAssistance_TypeWhite1_Apply",
                "\\11_1_5_39_ScreenAssistance_TypeWhite2_Apply",
                "\\11_1_5_49_ScreenAssistance_TypeWhite3_Apply",
                "\\11_1_5_59_ScreenAssistance_TypeWhite4_Apply",
                "\\11_1_5_69_ScreenAssistance_TypeWhite5_Apply",
                "\\11_1_5_79_ScreenAssistance_TypeWhite6_Apply",
                "\\11_1_5_89_ScreenAssistance_TypeRed1_Apply",
                "\\11_1_5_99_ScreenAssistance_TypeRed2_Apply",
                "\\11_1_5_109_ScreenAssistance_TypeRed3_Apply",
                "\\11_1_5_119_ScreenAssistance_TypeRed4_Apply",
                "\\11_1_5_129_ScreenAssistance_TypeRed5_Apply",
                "\\11_1_5_139_ScreenAssistance_TypeRed6_Apply"
            };
            static readonly string[] AnimatePaths_OSDControl_SmartCrosshair_ModeItem = {
                "\\11_1_6_1_SmartCrosshair_Off",
                "\\11_1_6_2_SmartCrosshair_Type1",
                "\\11_1_6_3_SmartCrosshair_Type2",
                "\\11_1_6_4_SmartCrosshair_Type3",
                "\\11_1_6_5_SmartCrosshair_Type4",
                "\\11_1_6_6_SmartCrosshair_Type5",
                "\\11_1_6_7_SmartCrosshair_Type6",
                "\\11_1_6_8_SmartCrosshair_Color_Auto"
            };
            static readonly string[] AnimatePaths_OSDControl_SmartCrosshair_ModeItem_Apply = {
                "\\11_1_6_11_SmartCrosshair_Off_Apply",
                "\\11_1_6_21_SmartCrosshair_Type1_Apply",
                "\\11_1_6_31_SmartCrosshair_Type2_Apply",
                "\\11_1_6_41_SmartCrosshair_Type3_Apply",
                "\\11_1_6_51_SmartCrosshair_Type4_Apply",
                "\\11_1_6_61_SmartCrosshair_Type5_Apply",
                "\\11_1_6_71_SmartCrosshair_Type6_Apply",
                "\\11_1_6_81_SmartCrosshair_Color_Auto_Apply"
            };
            static readonly string[] AnimatePaths_OSDControl_InputSource_ModeItem = {
                "\\11_1_4_1_InputSource_HDMI1",
                "\\11_1_4_2_InputSource_HDMI2",
                "\\11_1_4_3_InputSource_DP",
                "\\11_1_4_4_InputSource_TypeC"
            };
            static readonly string[] AnimatePaths_OSDControl_InputSource_ModeItem_Apply = {
                "\\11_1_4_11_InputSource_HDMI1_Apply",
                "\\11_1_4_21_InputSource_HDMI2_Apply",
                "\\11_1_4_31_InputSource_DP_Apply",
                "\\11_1_4_41_InputSource_TypeC_Apply"
            };
            static readonly string[] AnimatePaths_OSDControl_NightVersion_ModeItem = {
                "\\11_1_7_1_NightVersion_Off",
                "\\11_1_7_2_NightVersion_Normal",
                "\\11_1_7_3_NightVersion_Strong",
                "\\11_1_7_4_NightVersion_Strongest",
                "\\11_1_7_5_NightVersion_AI"
            };
            static readonly string[] AnimatePaths_OSDControl_NightVersion_ModeItem_Apply = {
                "\\11_1_7_11_NightVersion_Off_Apply",
                "\\11_1_7_21_NightVersion_Normal_Apply",
                "\\11_1_7_31_NightVersion_Strong_Apply",
                "\\11_1_7_41_NightVersion_Strongest_Apply",
                "\\11_1_7_51_NightVersion_AI_Apply"
            };
            static readonly string[] AnimatePaths_OSDControl_ResponseTime_ModeItem = {
                "\\11_1_8_1_ResponseTime_Normal",
                "\\11_1_8_2_ResponseTime_Fast",
                "\\11_1_8_3_ResponseTime_Fastest"
            };
            static readonly string[] AnimatePaths_OSDControl_ResponseTime_ModeItem_Apply = {
                "\\11_1_8_11_ResponseTime_Normal_Apply",
                "\\11_1_8_21_ResponseTime_Fast_Apply",
                "\\11_1_8_31_ResponseTime_Fastest_Apply"
            };
            /// <summary>
            /// The menu containers nest one level deeper at each level: a list at level 2, lists of
            /// lists at level 3 and a third level of nesting at level 4. All of them start empty.
            /// </summary>
            public static List<MenuItem> Menus_Level2_OSDControl_Monitor = new List<MenuItem>();

            public static List<List<MenuItem>> List_Menus_Level3_OSDControl_Modes = new List<List<MenuItem>>();
            public static List<List<MenuItem>> List_Menus_Level3_OSDControl_Modes_Transition = new List<List<MenuItem>>();
            public static List<List<List<MenuItem>>> List_Menus_Level4_OSDControl_ModeItems = new List<List<List<MenuItem>>>();
            public static List<List<List<MenuItem>>> List_Menus_Level4_OSDControl_ModeItems_Apply = new List<List<List<MenuItem>>>();
            /// <summary>
            /// Menu items looked up by string key. It starts empty.
            /// </summary>
            public static Dictionary<string, MenuItem> MenuItem_AllMenus = new Dictionary<string, MenuItem>();
            /// <summary>
            /// Root folder for the menu images. The folder fields below are built from it when the
            /// class is initialized, and they come after it in this file, so they see its full
            /// value. Declared after them, it would still be null and a field such as the GameMode
            /// folder would become just "\GameMode".
            /// </summary>
            internal static string ImageFloderPath = DataCenter.AppPath + "\\image\\1033" ;
            static string ImageFloderPath_GameMode = ImageFloderPath + "\\GameMode";
            static string ImageFloderPath_AIEngine = ImageFloderPath + "\\AIEngine";
            internal static string ImageFloderPath_MacroKey = ImageFloderPath + "\\MacroKey";
            /// <summary>
            /// Disabled entry for the timer menu, with first index 10. Its index is held in an
            /// internal static field, so code in the same assembly can read it without an instance.
            /// </summary>
            public class MenuItem_CountDownTimer : MenuItem
            {
                internal static MenuItem_Index _menuIndex = new MenuItem_Index(10, 0, 0, 0);
                public MenuItem_CountDownTimer()
                {
                    menuIndex = _menuIndex;
                    IsEnabled = false;
                }
                /// <summary>
                /// Stops the device thread before playing the timer entry animation, so the two do
                /// not write to the display together.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_CountDownTimer + "\\10-0-0_CountDownTimer", delayMsPerFrame, false);
                }
            }
            /// <summary>
            /// Sets no menu index and moves straight on to the next menu. Each run plays the
            /// transition frames and adds one to the "MainMenu_CountDownTimer" usage counter.
            /// </summary>
            public class MenuItem_CountDownTimer_Transition : MenuItem
            {
                public MenuItem_CountDownTimer_Transition()
                {
                    isGoToNextMenu = true;
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_Origin + "\\Transition", delayMsPerFrame, false);
                    RecordActionData("MainMenu_CountDownTimer");
                }
            }
            public class MenuItem_CountDownTimer_SettingTime_Center : MenuItem
            {
                public MenuItem_CountDownTimer_SettingTime_Center()
                {
                    menuIndex = new MenuItem_Index(10, 1, 0, 0);
                }
                /// <summary>
                /// The order matters. The value is drawn into the file first, the setting animation
                /// plays, and the drawn file is then shown as a still image that replaces the last
                /// frame. Showing it before drawing would display the previous value.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    // The minute value is formatted with two digits, so 7 becomes "07". It is
                    // drawn onto SettingTime_B.jpg and saved as SettingTime_BF.jpg, which the last
                    // line then shows.
                    Device.DrawString(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_B.jpg", ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg", SettingTime_Minute.ToString("00"), 87, 80, 255, 255, 255, 48);
                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_CountDownTimer + "\\10-1-0_CountDownTimer_SettingTime", delayMsPerFrame, false);
                    Class_KC013_Control.iD_USB_show_full_screen_image(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg");
                }
            }
            /// <summary>
            /// Index (10, 2, 0, 0). Each run adds one minute and redraws the value without
            /// replaying the setting animation.
            /// </summary>
            public class MenuItem_CountDownTimer_SettingTime_Plus : MenuItem
            {
                public MenuItem_CountDownTimer_SettingTime_Plus()
                {
                    menuIndex = new MenuItem_Index(10, 2, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    SettingTime_Minute++;
                    // Wraps at the top: 99 plus 1 gives 100, which is reset to 0 and shown as
                    // "00".
                    if (SettingTime_Minute > 99)
                    {
                        SettingTime_Minute = 0;
                    }
                    Device.DrawString(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_B.jpg", ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg", SettingTime_Minute.ToString("00"), 87, 80, 255, 255, 255, 48);
                    Class_KC013_Control.iD_USB_show_full_screen_image(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg");
                }
            }
            /// <summary>
            /// Index (10, 3, 0, 0). Each run takes one minute away and redraws the value like Plus
            /// does.
            /// </summary>
            public class MenuItem_CountDownTimer_SettingTime_Minus : MenuItem
            {
                public MenuItem_CountDownTimer_SettingTime_Minus()
                {
                    menuIndex = new MenuItem_Index(10, 3, 0, 0);
                }
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    SettingTime_Minute--;
                    // Wraps at the bottom: 0 minus 1 gives -1, which becomes 99.
                    if (SettingTime_Minute < 0)
                    {
                        SettingTime_Minute = 99;
                    }
                    Device.DrawString(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_B.jpg", ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg", SettingTime_Minute.ToString("00"), 87, 80, 255, 255, 255, 48);
                    Class_KC013_Control.iD_USB_show_full_screen_image(MainMenu.ImageFloderPath_CountDownTimer + "\\SettingTime_BF.jpg");
                }
            }
            public class MenuItem_CountDownTimer_Start : MenuItem
            {
                public MenuItem_CountDownTimer_Start()
                {
                    menuIndex = new MenuItem_Index(10, 4, 0, 0);
                    // With this flag off, the display does not return to the screen saver after
                    // starting, because the timer mode that MenuTask switches to takes over the display.
                    isBackToScreenSaver = false;
                }
                /// <summary>
                /// The minute value is written to the registry before the timer starts, then passed
                /// as the middle of the three arguments to the device timer. The device is then
                /// switched into its timer mode.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.StopThread();
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "CountDownTimer_Minute", SettingTime_Minute, RegistryValueKind.DWord);
                    Device.countDownTimer.Start(0, SettingTime_Minute, 0);
                    Device.SwitchMode_CountDownTimer();
                }
            }
            public class MenuItem_CountDownTimer_Stop : MenuItem
            {
                public MenuItem_CountDownTimer_Stop()
                {
                    menuIndex = new MenuItem_Index(10, 5, 0, 0);
                    isGoToNextMenu = true;
                }

                /// <summary>
                /// Stops the timer before the display thread, then plays the stop animation and
                /// waits 1800 ms so it can finish before the next menu is shown.
                /// </summary>
                public override void MenuTask(Class_KC013_Control Device)
                {
                    Device.countDownTimer.Stop();
                    Device.StopThread();
                    Class_KC013_Control.PlayAnimateByImages(MainMenu.ImageFloderPath_CountDownTimer + "\\10-5-0_CountDownTimer_Stop", delayMsPerFrame, false);
                    SpinWait.SpinUntil(() => false, 1800);
                }
            }
            public partial class MenuItem_CountDownTimer_Pause : MenuItem
            {
                /// <summary>
                /// Index (10, 6, 0, 0), the last of the timer items. Like Start, it turns off the
                /// return to the screen saver.
                /// </summary>
                public MenuItem_CountDownTimer_Pause()
                {
                    menuIndex = new MenuItem_Index(10, 6, 0, 0);
                    isBackToScreenSaver = false;
                }
            }
            static string ImageFloderPath_MusicSwitch = ImageFloderPath + "\\MusicSwitch";
            static string ImageFloderPath_Origin = ImageFloderPath + "\\Origin";
            static string ImageFloderPath_MysticLight = ImageFloderPath + "\\MysticLight";
            static string ImageFloderPath_Obnenex = ImageFloderPath + "\\Obnenex";
            static string ImageFloderPath_Volume = ImageFloderPath + "\\Volume";
            static string ImageFloderPath_Scenario = ImageFloderPath + "\\Scenario";
            static string ImageFloderPath_FreeUpMemory = ImageFloderPath + "\\FreeUpMemory";
            /// <summary>
            /// Folder holding the timer animations and the SettingTime_B.jpg background, which the
            /// timer items draw the minute value onto.
            /// </summary>
            internal static string ImageFloderPath_CountDownTimer = ImageFloderPath + "\\CountDownTimer";
            internal static string ImageFloderPath_HWMonitor = ImageFloderPath + "\\HWMonitor";
            internal static string ImageFloderPath_OSDControl = ImageFloderPath + "\\OSDControl";
            /// <summary>
            /// Built from AppPath directly rather than from ImageFloderPath, so this folder sits
            /// beside the "1033" image folder instead of inside it.
            /// </summary>
            internal static string ImageFloderPath_GameDatas = DataCenter.AppPath + "\\image\\GameDatas";
        }
    }
}

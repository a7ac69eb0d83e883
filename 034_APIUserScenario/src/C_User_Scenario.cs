/*
 * Applies a user scenario mode by sending byte commands through DataCenter.Transfer_ToAPI, and
 * keeps the registry and a local companion service in sync. Process_Main first asks the engine
 * whether game boost is on, then reapplies the saved Mode and starts the registry watcher. The
 * watcher's handler feeds registry changes back into SetMode. SetMode is the single place that
 * changes RealMode, and its guard turns repeat requests into no-ops. ResumeMode reapplies RealMode
 * and restores the fan tool. RealMode, IsGameBoostOn and the resizable transfer command are static
 * state shared by all of these calls.
 */
using Microsoft.Win32;
using System;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Management;
using CS_CommonAPI;


namespace API_User_Scenario
{
    static class C_User_Scenario
    {
        /// <summary>
        /// SetMode resizes this array in place and writes the mode name after its first eight
        /// bytes, so its length changes from call to call.
        /// </summary>
        private static Byte[] CMD_CC_Engine_TransferCMD = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x01, 0x01 };

        private static Byte[] CMD_CC_Engine_SyncEffect = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x03, 0x01 };

        private static Byte[] CMD_VGA_Engine_EXCard = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x01, 0x01 };

        private static Byte[] CMD_VGA_Engine_None_Mode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x00 };

        private static Byte[] CMD_VGA_Engine_GamingMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x01 };

        private static Byte[] CMD_VGA_Engine_UltraMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x02 };

        private static Byte[] CMD_VGA_Engine_BalancedMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x03 };

        private static Byte[] CMD_VGA_Engine_SilentMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x04 };

        private static Byte[] CMD_VGA_Engine_UserMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x05 };

        private static Byte[] CMD_VGA_Engine_CreatorMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x06 };

        private static Byte[] CMD_VGA_Engine_UnGamingMode = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x02, 0x07 };

        private static Byte[] CMD_GraphicsFanTool_RestoreZeroFrozr = { 0x00, 0x03 };

        /// <summary>
        /// Sent to "Speed Up" after each of the five named modes in SetMode's switch.
        /// </summary>
        private static Byte[] CMD_Scenario_ModeChange = new Byte[] { 0x05, 0x03, 0x01, 0x08, 0x03, 0x01 };

        /// <summary>
        /// The last mode the switch in SetMode applied. It starts as "None", is compared in
        /// SetMode's guard and is reapplied by ResumeMode.
        /// </summary>
        internal static string RealMode = "None";

        /// <summary>
        /// Set only in Process_Main. While true, None, Performance, Balanced and Silent skip their
        /// engine commands, but Customize does not.
        /// </summary>
        private static bool IsGameBoostOn = false;

        internal static void Process_Main()
        {
            {
                Byte[] CMD_CC_Engine_QueryGameBoost = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

                var Return = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_QueryGameBoost);

                // An empty, null or one-byte reply is skipped, and IsGameBoostOn keeps its
                // previous value.
                if (Return != null && Return.Length > 1)
                {
                    var Return_GAME_BOOST = System.Text.Encoding.Default.GetString(Return);

                    try
                    {
                        var Result_GAME_BOOST = CS_CommonAPI.EX_JSON.JSONDeSerializer<CS_CommonAPI.Struct_CC_Engine>(Return_GAME_BOOST);
                        if (Result_GAME_BOOST != null && Result_GAME_BOOST.GAME_BOOST_Item != null && Result_GAME_BOOST.GAME_BOOST_Item.Length > 0)
                        {



                            // Only the first item is read. With Status 0, the result depends on
                            // Section and SW_Position. Otherwise HW_Position greater than zero
                            // means on.
                            if (Result_GAME_BOOST.GAME_BOOST_Item[0].Status == 0)
                            {
                                // Example: Section 2 with SW_Position 4 sets it on, while Section
                                // 5 with SW_Position 4 falls to the default branch and leaves it
                                // unchanged. Section 5 with SW_Position 3 sets it on. In both
                                // inner switches an unmatched position leaves the earlier value,
                                // which starts false.
                                switch (Result_GAME_BOOST.GAME_BOOST_Item[0].Section)
                                {
                                    case 1:
                                    case 8:
                                        IsGameBoostOn = (Result_GAME_BOOST.GAME_BOOST_Item[0].SW_Position > 0);
                                        break;
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 6:
                                    case 7:
                                        switch (Result_GAME_BOOST.GAME_BOOST_Item[0].SW_Position)
                                        {
                                            case 1:
                                            case 4:
                                            case 5:
                                                IsGameBoostOn = true;
                                                break;
                                        }

                                        break;
                                    default:
                                        switch (Result_GAME_BOOST.GAME_BOOST_Item[0].SW_Position)
                                        {
                                            case 1:
                                            case 3:
                                            case 5:
                                            case 7:
                                            case 9:
                                            case 11:
                                                IsGameBoostOn = true;
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                IsGameBoostOn = (Result_GAME_BOOST.GAME_BOOST_Item[0].HW_Position > 0);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A parse failure is only logged, and startup goes on to the saved mode.
                        C_Log.Print(e.Message);
                    }
                }



            }

            // A missing or blank saved Mode applies nothing, but the watcher is still started
            // below.
            var Scenario_Mode = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");

            if (!string.IsNullOrWhiteSpace(Scenario_Mode))
            {
                // With game boost on, saved Performance, Balanced and Silent are not reapplied.
                // None, Customize and any other value still go through SetMode.
                if(IsGameBoostOn)
                {
                    if (!Scenario_Mode.Equals("Performance") 
                        && !Scenario_Mode.Equals("Balanced") 
                        && !Scenario_Mode.Equals("Silent"))
                    {
                        SetMode(Scenario_Mode);
                    }
                }
                else
                {
                    SetMode(Scenario_Mode);
                }
            }
            // StartWatcher matches on "Mode_EventWatcher" in this method's name. If the handler is
            // renamed so the name no longer contains it, no watcher is created.
            C_WatcherHandler.StartWatcher(Mode_EventWatcher_EventArrived);
        }

        internal static void ResumeMode()//復原Engine的Mode
        {
            // IsResume true makes SetMode's guard send commands even when Mode equals RealMode, as
            // long as RealMode isn't "None". It also keeps the saved Mode from being overwritten.
            if (!string.IsNullOrWhiteSpace(RealMode))
            {
                SetMode(RealMode, true);
                var LibreHWMonitorAppZeroFrozrError = DataCenter.Transfer_ToAPI("Graphics Fan Tool", CMD_GraphicsFanTool_RestoreZeroFrozr);
                // BitConverter.ToString formats the reply as dash-separated hex pairs.
                C_Log.Print("Resume Zero Frozr restore response : " + (LibreHWMonitorAppZeroFrozrError == null ? "null" : BitConverter.ToString(LibreHWMonitorAppZeroFrozrError)));
            }
        }

        internal static void Mode_EventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {

            // While IsAutoMode is set, the event is ignored. The flag is then cleared, so only
            // that one event is skipped.
            if (!DataCenter.IsAutoMode)
            {
                var Value = Convert.ToString(C_Registry.GetKeyValue("SyncData", "Mode_Scenario"));
                if (!string.IsNullOrWhiteSpace(Value))
                {
                    // SetMode writes "Extreme Performance" for Performance and Gaming Mode.
                    // Mapping it back makes that echo arrive as "Performance", which matches
                    // RealMode after a Performance switch.
                    if(Value.Equals("Extreme Performance"))
                    {
                        SetMode("Performance",false,true);
                    }
                    else
                    {
                        // IsWatcher changes the outcome only for Balanced, which then sends
                        // "Balance;1".
                        SetMode(Value, false, true);
                    }
                }
            }
            DataCenter.IsAutoMode = false;

        }



        internal static void SetMode(string Mode, bool IsResume = false, bool IsWatcher = false)
        {
            C_Log.Print("SetMode : " + Mode);
            // The process's first SetMode call is treated as a resume so the engine gets commands
            // even if Mode already equals RealMode. Clearing the flag limits this to one call.
            if (DataCenter.IsFirstTime)
            {
                DataCenter.IsFirstTime = false;
                IsResume = true;
            }

            C_Log.Print("RealMode : " + RealMode);
            C_Log.Print("IsAutoMode : " + DataCenter.IsAutoMode.ToString());
            C_Log.Print("IsResume : " + IsResume.ToString());

            // Example: with RealMode "Balanced", SetMode("Balanced") does nothing, but
            // SetMode("Balanced", true) or IsAutoMode set sends again. With RealMode "None",
            // SetMode("None", true) does nothing.
            if (Mode != RealMode
                || DataCenter.IsAutoMode
                || (IsResume && !RealMode.Equals("None", StringComparison.OrdinalIgnoreCase)))
            {
                
                // Copies the saved Mode to EngineerMode before the writes below may overwrite it.
                string oldMode = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");
                C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "EngineerMode", oldMode,  RegistryValueKind.String);

                Byte[] bMode = null;

                switch (Mode)
                {
                    case "None":
                        RealMode = "None";

                        if (!IsGameBoostOn)
                        {
                            //將回復到無模式
                            DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_None_Mode);
                            bMode = System.Text.Encoding.UTF8.GetBytes("None");
                            // Example: "None" is 4 UTF-8 bytes, so the array becomes 12 bytes with
                            // the name at offset 8. Resizing to exactly 8 plus the name length
                            // drops any tail left by a longer earlier name such as "Performance"
                            // (19 bytes).
                            Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + bMode.Length);
                            Array.Copy(bMode, 0, CMD_CC_Engine_TransferCMD, 8, bMode.Length);
                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                        }


                        DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        break;
                    case "Performance":
                        RealMode = "Performance";

                        if (!IsGameBoostOn)
                        {
                            DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_UltraMode);
                            bMode = System.Text.Encoding.UTF8.GetBytes("Performance");
                            Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + bMode.Length);
                            Array.Copy(bMode, 0, CMD_CC_Engine_TransferCMD, 8, bMode.Length);
                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                        }


                        DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        break;
                    case "Balanced":

                        RealMode = "Balanced";

                        if (!IsGameBoostOn)
                        {
                            DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_BalancedMode);

                            // From the watcher the payload is "Balance;1" (9 bytes, array length
                            // 17). Otherwise it is "Balance" (7 bytes, length 15).
                            if (IsWatcher)
                                bMode = System.Text.Encoding.UTF8.GetBytes("Balance;1");
                            else
                                bMode = System.Text.Encoding.UTF8.GetBytes("Balance");

                            Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + bMode.Length);
                            Array.Copy(bMode, 0, CMD_CC_Engine_TransferCMD, 8, bMode.Length);
                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                        }




                        DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        break;
                    case "Silent":

                        RealMode = "Silent";
                        if (!IsGameBoostOn)
                        {
                            DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_SilentMode);
                            bMode = System.Text.Encoding.UTF8.GetBytes("Silent");
                            Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + bMode.Length);
                            Array.Copy(bMode, 0, CMD_CC_Engine_TransferCMD, 8, bMode.Length);
                            DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                        }


                        DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);
                        break;
                    case "Customize":

                        RealMode = "Customize";
                        // Customize is not gated by IsGameBoostOn, and it also sends the
                        // SyncEffect command after the transfer.
                        DataCenter.Transfer_ToAPI("Engine", CMD_VGA_Engine_UserMode);
                        bMode = System.Text.Encoding.UTF8.GetBytes("Customize");
                        Array.Resize(ref CMD_CC_Engine_TransferCMD, 8 + bMode.Length);
                        Array.Copy(bMode, 0, CMD_CC_Engine_TransferCMD, 8, bMode.Length);
                        DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_TransferCMD);
                        DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_SyncEffect);

                        DataCenter.Transfer_ToAPI("Speed Up", CMD_Scenario_ModeChange);


                        break;

                    // Other values, such as "Gaming Mode", "Creator Mode", "UnGaming Mode" and
                    // "UnCreator Mode", send nothing and leave RealMode unchanged. They only drive
                    // the registry writes below.
                    default:
                        break;

                }

                // Gaming Mode saves Performance and Creator Mode saves Balanced, while RealMode
                // keeps its earlier value.
                if (Mode.Equals("Gaming Mode", StringComparison.OrdinalIgnoreCase))
                {
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", "Performance", RegistryValueKind.String);
                }
                else if (Mode.Equals("Creator Mode", StringComparison.OrdinalIgnoreCase))
                {
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", "Balanced", RegistryValueKind.String);
                }
                else if (Mode.Equals("UnGaming Mode", StringComparison.OrdinalIgnoreCase))
                {
                    // Restores the saved Mode to RealMode only when neither the gaming flag nor
                    // the creator flag is still on.
                    if (!DataCenter.IsGamingON && !DataCenter.IsCreatorON)
                    {
                        C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);
                    }
                }
                else if (Mode.Equals("UnCreator Mode", StringComparison.OrdinalIgnoreCase))
                {
                    if (!DataCenter.IsGamingON && !DataCenter.IsCreatorON)
                    {
                        C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);
                    }
                }
                else if (!IsResume)
                    C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "Mode", RealMode, RegistryValueKind.String);

                // RealMode is recorded on every pass through the guard, resume included.
                C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "RealMode", RealMode, RegistryValueKind.String);



                // Fire-and-forget: SetMode returns before SyncData is written and the companion is
                // notified. SendCommandAsync reports HTTP failures as a returned string, which is
                // discarded here, so only exceptions are logged.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        string notifyMode = (Mode == "Performance" || Mode == "Gaming Mode") ? "Extreme Performance" : Mode;
                        // If this write raises the watcher, the handler's SetMode call for the
                        // five named modes finds Mode equal to RealMode and does nothing, unless
                        // IsAutoMode is set or this is the first call.
                        C_Registry.SetKeyValue("SyncData", "Mode_Scenario", notifyMode, RegistryValueKind.String);

                        await EX_Companion.SendCommandAsync("/userscenario/modechange");
                    }
                    catch (Exception e)
                    {
                        C_Log.Print("SetMode 發生錯誤: " + e.Message);
                    }
                });

            }
        }

    }
}

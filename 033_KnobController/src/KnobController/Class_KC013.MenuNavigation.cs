/*
 * Drives the knob device's menu tree. It seeds default settings in the registry, turns menus on or
 * off from a stored JSON map keyed by each menu's string index, and moves between menus when the
 * knob is pressed short, pressed long or turned left or right. Every move goes through
 * SwitchToMenu. That method makes the target current and runs its MenuTask on Device_KC013. It
 * then follows the target's go-to-previous, go-to-next or go-to-special flag recursively, or
 * starts StartTimer_5S when none of them is set. MenuItem_AllMenus is the shared lookup from
 * string index to menu: AddMenusToDictionary fills it, SwitchMenusOnOff updates and rebuilds
 * entries in it, and special-menu jumps read it. Init_MenuItems first calls SyncSettingData, which
 * sets the image folders, applies the enable map and loads the five macro keys, and then calls
 * each MenuInit_ method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Timers;
using Class_API;
using Microsoft.Win32;

namespace KnobController
{
    public partial class Class_KC013
    {
        public partial class MainMenu
        {
            #region Functions
            /// <summary>
            /// 確認Registrykey是否存在
            /// </summary>
            private void Check_Registrykey_Existed()
            {
                // Each setting is written only when it is absent, so values that are already
                // stored are left as they are. Any exception is logged, and the defaults after the
                // failing step are skipped.
                try
                {
                    // The enable map is written as a whole only when the EnableData value is
                    // missing. If the value already exists, no new entries are merged into it, and
                    // SwitchMenusOnOff then leaves menus without an entry at whatever IsEnabled
                    // they already had.
                    if (!CRegistry.IsKeyNameExist(DataCenter.Path_Reg_KC013, "EnableData"))
                    {
                        // Keys are menu StringIndex strings, the same keys MenuItem_AllMenus uses,
                        // so SwitchMenusOnOff can match them directly. The bool is the default
                        // on/off state.
                        Dictionary<string, bool> EnableData = new Dictionary<string, bool>();
                        EnableData.Add(MenuItem_MysticLight._menuIndex.StringIndex, true);
                        EnableData.Add(MenuItem_MacroKey._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_HWMonitor._menuIndex.StringIndex, true);
                        EnableData.Add(MenuItem_Obnenex._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_Volume._menuIndex.StringIndex, true);
                        EnableData.Add(MenuItem_AIEngine._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_GameMode._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_Scenario._menuIndex.StringIndex, true);
                        EnableData.Add(MenuItem_MusicSwitch._menuIndex.StringIndex, true);
                        EnableData.Add(MenuItem_FreeUpMemory._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_CountDownTimer._menuIndex.StringIndex, false);
                        EnableData.Add(MenuItem_OSDControl._menuIndex.StringIndex, false);
                        // The Level1 81 and 91 entries, with Level2 1 to 5, have no registered
                        // menu object. SwitchMenusOnOff builds a MenuItem_MysticLight_LedStyle for
                        // each one whose flag is true, and Level2 picks the path from AnimatePaths
                        // or AnimatePaths_Sync.
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 81, index_level2: 1, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 81, index_level2: 2, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 81, index_level2: 3, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 81, index_level2: 4, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 81, index_level2: 5, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 91, index_level2: 1, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 91, index_level2: 2, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 91, index_level2: 3, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 91, index_level2: 4, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 91, index_level2: 5, index_level3: 0, index_level4: 0), true);
                        // These Level1 3 strings are built directly rather than read from menu
                        // objects. SwitchMenusOnOff ignores keys that are not found in
                        // MenuItem_AllMenus, so these flags take effect only if the strings equal
                        // the StringIndex of a registered menu.
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 1, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 2, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 3, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 4, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 5, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 6, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 7, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 8, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 9, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 10, index_level3: 0, index_level4: 0), true);
                        EnableData.Add(
                            MenuItem_Index.GetIndexString(index_level1: 3, index_level2: 11, index_level3: 0, index_level4: 0), true);
                        // The map is serialized to a JSON object of index string to bool and
                        // stored as a REG_SZ string value under the same key as the other
                        // settings.
                        string jsonEnableData = Class_Json.Serialize(obj: EnableData);
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "EnableData",
                            value: jsonEnableData,
                            registryValueKind: RegistryValueKind.String);
                    }
                    // A return of -1 from GetRegKey_Int is treated as "value not present". The
                    // integer animation settings are then stored as DWORDs with their defaults.
                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Disable") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Disable",
                            value: 1,
                            registryValueKind: RegistryValueKind.DWord);
                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Onboard") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Onboard",
                            value: 0,
                            registryValueKind: RegistryValueKind.DWord);
                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_UploadAnimationDefault") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_UploadAnimationDefault",
                            value: 1,
                            registryValueKind: RegistryValueKind.DWord);
                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_UploadAnimationUser") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_UploadAnimationUser",
                            value: 2,
                            registryValueKind: RegistryValueKind.DWord);
                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Task") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Task",
                            value: 1,
                            registryValueKind: RegistryValueKind.DWord);
                    // Animation_Festival is a string, so its presence is checked with
                    // IsKeyNameExist instead of the -1 test. Its default is the text None.
                    if (!CRegistry.IsKeyNameExist(DataCenter.Path_Reg_KC013, "Animation_Festival"))
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Animation_Festival",
                            value: "None",
                            registryValueKind: RegistryValueKind.String);

                    // One default MacroKey is serialized once, and the same JSON is reused for
                    // every missing slot.
                    string jsonMacroKey = Class_Json.Serialize(obj: new MacroKey());
                    // Slots 1 to 5 are the MacroKeyPath1 to MacroKeyPath5 values that
                    // Shortcut_Init reads back. Only missing slots are written, so a slot that
                    // already holds JSON keeps it.
                    for (int i = 1; i <= 5; i++)
                    {
                        if (!CRegistry.IsKeyNameExist(DataCenter.Path_Reg_KC013, $"MacroKeyPath{i}"))
                            Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                                registryKeyName: $"MacroKeyPath{i}",
                                value: jsonMacroKey,
                                registryValueKind: RegistryValueKind.String);
                    }

                    if (Common_API.GetRegKey_Int(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Apply") == -1)
                        Common_API.SetRegKey(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "Apply",
                            value: 0,
                            registryValueKind: RegistryValueKind.DWord);
                }
                catch (Exception e)
                {
                    // The log line holds the source file name of the current stack frame, the
                    // method name and the full exception text. The other catch blocks here use the
                    // same pattern.
                    Class_Log.Print(message: Path.GetFileName(path: new StackTrace(fNeedFileInfo: true).GetFrame(index: 0).GetFileName()) +
                                             " " + MethodBase.GetCurrentMethod().Name + " Error : " + e);
                }
            }

            /// <summary>
            /// 初始化所有菜單
            /// </summary>
            public void Init_MenuItems()
            {
                // SyncSettingData runs first, so the image folders, enable flags and macro key
                // paths are already set when the MenuInit_ calls below run.
                SyncSettingData();
                MenuInit_Origin();
                MenuInit_MysticLight();
                MenuInit_MacroKey();
                MenuInit_HWMonitor();
                MenuInit_Obnenex();
                MenuInit_Volume();
                MenuInit_AIEngine();
                MenuInit_GameMode();
                MenuInit_Scenario();
                MenuInit_MusicSwitch();
                MenuInit_FreeUpMemory();
                MenuInit_CountDownTimer();
                MenuInit_OSDControl();
            }

            /// <summary>
            /// 選單切換，若無相符合的選單出現則不動作
            /// </summary>
            /// <param name="nextMenu">欲切換到的選單</param>
            public void SwitchToMenu(MenuItem nextMenu)
            {
                // A null target, such as an unlinked neighbour, makes the call do nothing, and the
                // current menu stays as it is.
                if (nextMenu == null) return;
                // While OSDControl.isODSControlInit is true, every short press, long press and
                // turn is ignored, because all of them come through here.
                if (OSDControl.isODSControlInit) return;
                // CurrentMenu is updated before MenuTask runs, and each recursive step below
                // overwrites it, so it ends on the last menu reached.
                CurrentMenu = nextMenu;
                // MenuTask runs on every menu entered, including menus that redirect at once to
                // another menu.
                nextMenu.MenuTask(Device: Device_KC013);
                // The record is kept for each menu passed through, not only for the menu where
                // navigation settles.
                RecordLastLevel1Menu(nextMenu: nextMenu);
                // The flags are read after MenuTask. Only the first true flag, in the order
                // previous, next, special, is acted on, and a redirecting menu never starts the
                // timer itself.
                if (nextMenu.isGoToPreviousMenu)
                {
                    // Recursion continues through each redirecting menu until it reaches one
                    // without a flag, and each step runs that menu's task.
                    SwitchToMenu(nextMenu: nextMenu.previousMenu);
                }
                else if (nextMenu.isGoToNextMenu)
                {
                    SwitchToMenu(nextMenu: nextMenu.NextMenu);
                }
                else if (nextMenu.isGoToSpecialMenu)
                {
                    // A special jump succeeds only when the target index is registered in
                    // MenuItem_AllMenus and that menu is enabled. Otherwise the fallback below
                    // picks a neighbour.
                    bool isSuccessToSpecialMenu = false;
                    if (MenuItem_AllMenus.ContainsKey(key: nextMenu.SpecialMenuIndex.StringIndex) &&
                        MenuItem_AllMenus[key: nextMenu.SpecialMenuIndex.StringIndex].IsEnabled)
                    {
                        // The special target goes through the full sequence again, including its
                        // own redirect flags.
                        SwitchToMenu(nextMenu: MenuItem_AllMenus[key: nextMenu.SpecialMenuIndex.StringIndex]);
                        isSuccessToSpecialMenu = true;
                    }
                    // This is the fallback when the special target is missing or disabled. The
                    // index string is JSON, so the Level1 1, Level2 0, Level3 1, Level4 0 menu is
                    // matched by its full text. The Level1 11, Level2 0 prefix excludes those
                    // menus from any fallback, so they get no further move and no timer.
                    if (!isSuccessToSpecialMenu)
                    {
                        /*(1,0,1,0):Mystic Light */
                        if (nextMenu.menuIndex.StringIndex.Contains(value: $"{{\"Level1\":1,\"Level2\":0,\"Level3\":1,\"Level4\":0}}"))
                        {
                            /*
                             1.檢查是否有打開Mystic Light軟體
                             */
                            bool isMysticLightRun;
                            int MysticLightLockState;

                            // Only the IsAllSync result, kept in isMysticLightRun, steers the
                            // branch below.
                            GetDataFromMysticLight(IsAllSync: out isMysticLightRun,
                                LedStyle: out MysticLightLockState);
                            // A true result leads to the left neighbour and a false result to the
                            // right neighbour; neither branch checks IsEnabled.
                            if (isMysticLightRun)
                            {
                                SwitchToMenu(nextMenu: nextMenu.LeftMenu);
                            }
                            else
                            {
                                SwitchToMenu(nextMenu: nextMenu.RightMenu);
                            }
                        }
                        else if (!nextMenu.menuIndex.StringIndex.Contains(value: $"{{\"Level1\":11,\"Level2\":0"))
                        {
                            // Neighbours are tried in the fixed order next, right, left, previous,
                            // and the first enabled one is entered. If none is enabled, the switch
                            // stops on this menu and no timer is started.
                            if (nextMenu.NextMenu.IsEnabled)
                            {
                                SwitchToMenu(nextMenu: nextMenu.NextMenu);
                            }
                            else if (nextMenu.RightMenu.IsEnabled)
                            {
                                SwitchToMenu(nextMenu: nextMenu.RightMenu);
                            }
                            else if (nextMenu.LeftMenu.IsEnabled)
                            {
                                SwitchToMenu(nextMenu: nextMenu.LeftMenu);
                            }
                            else if (nextMenu.previousMenu.IsEnabled)
                            {
                                SwitchToMenu(nextMenu: nextMenu.previousMenu);
                            }
                        }
                    }
                }
                else
                {
                    // A menu with no redirect flag is where navigation settles, so StartTimer_5S
                    // is started for that menu.
                    StartTimer_5S(Menu: nextMenu);
                }
            }

            /// <summary>
            /// 感應短按事件
            /// </summary>
            public void Handler_ShortPress(object sender, EventArgs e)
            {
                // A short press moves to NextMenu. Nothing happens while KnobEventOnOff is false.
                if (KnobEventOnOff)
                    SwitchToMenu(nextMenu: CurrentMenu.NextMenu);
            }

            /// <summary>
            /// 感應長按事件
            /// </summary>
            public void Handler_LongPress(object sender, EventArgs e)
            {
                // A long press moves to previousMenu, under the same KnobEventOnOff gate as the
                // short press.
                if (KnobEventOnOff)
                    SwitchToMenu(nextMenu: CurrentMenu.previousMenu);
            }

            /// <summary>
            /// 感應旋轉事件
            /// </summary>
            public void Handler_Knob(object sender, EventArgs e)
            {
                try
                {
                    // sender carries the turn direction as a boxed byte: 0 goes to LeftMenu, 1
                    // goes to RightMenu, and any other value is ignored. A sender of another type
                    // fails the unboxing cast, and the exception is logged below.
                    switch ((byte)sender)
                    {
                        case 0:
                            if (KnobEventOnOff) SwitchToMenu(nextMenu: CurrentMenu.LeftMenu);
                            break;
                        case 1:
                            if (KnobEventOnOff) SwitchToMenu(nextMenu: CurrentMenu.RightMenu);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Class_Log.Print(message: Path.GetFileName(path: new StackTrace(fNeedFileInfo: true).GetFrame(index: 0).GetFileName()) +
                                             " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex);
                }
            }

            /// <summary>
            /// 紀錄lastLevel 1 menu
            /// </summary>
            /// <param name="nextMenu"></param>
            public void RecordLastLevel1Menu(MenuItem nextMenu)
            {
                // Only top-level indexes qualify, meaning Level1 is non-zero and the other three
                // levels are zero. For example (5,0,0,0) is recorded, while (5,1,0,0) and
                // (0,0,0,0) are not.
                if (nextMenu.menuIndex.Level1 != 0 && nextMenu.menuIndex.Level2 == 0 && nextMenu.menuIndex.Level3 == 0 &&
                    nextMenu.menuIndex.Level4 == 0)
                {
                    LastLevel1Menu = nextMenu;
                    // The origin menu and both volume origin menus have their NextMenu pointed at
                    // the last top-level menu, so a short press from any of them goes back there.
                    Menu_Origin.NextMenu = LastLevel1Menu;
                    Menu_Volume_Plus_Origin.NextMenu = LastLevel1Menu;
                    Menu_Volume_Minus_Origin.NextMenu = LastLevel1Menu;
                }
            }

            /// <summary>
            /// 同步記錄在AP中的設定
            /// </summary>
            public void SyncSettingData()
            {
                try
                {
                    // Image folders are per UI language, under AppPath\image\<LCID_UI> with one
                    // subfolder per feature. Shortcut_Init reads ImageFloderPath_MacroKey, so
                    // these paths must be set before it runs.
                    ImageFloderPath = DataCenter.AppPath + "\\image\\" + DataCenter.LCID_UI;
                    ImageFloderPath_AIEngine = ImageFloderPath + "\\AIEngine";
                    ImageFloderPath_GameMode = ImageFloderPath + "\\GameMode";
                    ImageFloderPath_MacroKey = ImageFloderPath + "\\MacroKey";
                    ImageFloderPath_HWMonitor = ImageFloderPath + "\\HWMonitor";
                    ImageFloderPath_MusicSwitch = ImageFloderPath + "\\MusicSwitch";
                    ImageFloderPath_Origin = ImageFloderPath + "\\Origin";
                    ImageFloderPath_MysticLight = ImageFloderPath + "\\MysticLight";
                    ImageFloderPath_Obnenex = ImageFloderPath + "\\Obnenex";
                    ImageFloderPath_Volume = ImageFloderPath + "\\Volume";
                    ImageFloderPath_Scenario = ImageFloderPath + "\\Scenario";
                    ImageFloderPath_FreeUpMemory = ImageFloderPath + "\\FreeUpMemory";
                    ImageFloderPath_CountDownTimer = ImageFloderPath + "\\CountDownTimer";
                    ImageFloderPath_OSDControl = ImageFloderPath + "\\OSDControl";
                    // If SwitchMenusOnOff throws, the catch below logs the exception and
                    // Shortcut_Init is not reached.
                    SwitchMenusOnOff(jsonString: Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "EnableData"));
                    Shortcut_Init();
                }
                catch (Exception e)
                {
                    Class_Log.Print(message: Path.GetFileName(path: new StackTrace(fNeedFileInfo: true).GetFrame(index: 0).GetFileName()) +
                                             " " + MethodBase.GetCurrentMethod().Name + " Error : " + e);
                }
            }

            /// <summary>
            /// 根據紀錄的設定開關選單
            /// </summary>
            /// <param name="jsonString">選單開關的設定</param>
            private void SwitchMenusOnOff(string jsonString)
            {
                Dictionary<string, bool> dictionaryFromJson;
                // When deserialization yields null, the whole update below is skipped. Menu flags
                // keep their current values, and neither Dictionary_HWMonitorSwitch nor the OSD
                // device count is refreshed.
                dictionaryFromJson = Class_Json.Deserialize<Dictionary<string, bool>>(jsonObject: jsonString);

                // A component counts as installed when its Version registry value reads as a
                // non-empty string. Scenario is checked under its own registry path.
                bool isInstalledMysticLight = Common_API.GetRegKey_String(
                    registryPath: DataCenter.Path_Reg_MC + "\\Component\\Mystic Light", registryKeyName: "Version") != "";
                bool isInstalledAIEngine = Common_API.GetRegKey_String(
                    registryPath: DataCenter.Path_Reg_MC + "\\Component\\AI Engine", registryKeyName: "Version") != "";
                bool isInstalledGameMode = Common_API.GetRegKey_String(
                    registryPath: DataCenter.Path_Reg_MC + "\\Component\\Gaming Mode", registryKeyName: "Version") != "";
                bool isInstalledScenario = Common_API.GetRegKey_String(
                    registryPath: DataCenter.Path_Reg_UserScenario, registryKeyName: "Version") != "";

                if (dictionaryFromJson != null)
                {
                    // The loop runs over the stored map, so menus absent from it keep their
                    // IsEnabled. Keys that name no registered menu are skipped, except the Level1
                    // 81 and 91 keys handled further down.
                    foreach (var menuIndex in dictionaryFromJson.Keys)
                    {
                        if (MenuItem_AllMenus.ContainsKey(key: menuIndex))
                        {
                            // The stored flag is applied first, and the checks below may then
                            // force it to false.
                            MenuItem_AllMenus[key: menuIndex].IsEnabled = dictionaryFromJson[key: menuIndex];
                            // The trailing comma makes the Level1 match exact. "\"Level1\":1,"
                            // matches index 1 but not 11 or 12, because in those the 1 is followed
                            // by another digit.
                            if (!isInstalledMysticLight && menuIndex.Contains($"\"Level1\":1,"))
                                MenuItem_AllMenus[key: menuIndex].IsEnabled = false;
                            if (!isInstalledAIEngine && menuIndex.Contains($"\"Level1\":12,"))
                                MenuItem_AllMenus[key: menuIndex].IsEnabled = false;
                            if (!isInstalledGameMode && menuIndex.Contains($"\"Level1\":6,"))
                                MenuItem_AllMenus[key: menuIndex].IsEnabled = false;
                            if (!isInstalledScenario && menuIndex.Contains($"\"Level1\":7,"))
                                MenuItem_AllMenus[key: menuIndex].IsEnabled = false;
                            // Level1 11 menus are disabled when DetectDeviceNum reports zero or
                            // fewer devices. The detection is run again for every key in the map.
                            if (OSDControl.DetectDeviceNum() <= 0 && menuIndex.Contains($"\"Level1\":11,"))
                                MenuItem_AllMenus[key: menuIndex].IsEnabled = false;

                            /*
                             1.移除用不到的選單
                             */
                            if (menuIndex.Contains($"\"Level1\":91,"))
                                MenuItem_AllMenus.Remove(key: menuIndex);
                            // Any registered Level1 81 or 91 entry is dropped so the blocks below
                            // can add a fresh one. If the stored flag is false, the entry stays
                            // removed.
                            if (menuIndex.Contains($"\"Level1\":81,"))
                                MenuItem_AllMenus.Remove(key: menuIndex);
                        }

                        // A menu is built for every Level1 91 key whose flag is true, whether or
                        // not it was registered before. Level2 1 to 5 maps to AnimatePaths_Sync[0]
                        // to [4], so (91,2,0,0) uses AnimatePaths_Sync[1].
                        if (menuIndex.Contains($"\"Level1\":91,") && dictionaryFromJson[key: menuIndex])
                        {
                            /*
                             1.呼吸燈燈效選單
                             */
                            var menuItem_MysticLight_LedStyle_index = new MenuItem_Index(str: menuIndex);
                            var menuItem_MysticLight_LedStyle = new MenuItem_MysticLight_LedStyle(
                                menuItem_MysticLight_LedStyle_index,
                                shortPath: AnimatePaths_Sync[menuItem_MysticLight_LedStyle_index.Level2 - 1]);
                            // Add does not collide here, because any earlier entry with this key
                            // was removed just above.
                            MenuItem_AllMenus.Add(key: menuIndex, value: menuItem_MysticLight_LedStyle);
                            MenuItem_AllMenus[key: menuIndex].IsEnabled = dictionaryFromJson[key: menuIndex];
                        }

                        // Level1 81 keys get the same rebuild, but take their path from
                        // AnimatePaths instead of AnimatePaths_Sync.
                        if (menuIndex.Contains($"\"Level1\":81,") && dictionaryFromJson[key: menuIndex])
                        {
                            /*
                             1.燈異按鈕選單
                             */
                            var menuItem_MysticLight_LedStyle_index = new MenuItem_Index(str: menuIndex);
                            var menuItem_MysticLight_LedStyle = new MenuItem_MysticLight_LedStyle(
                                menuItem_MysticLight_LedStyle_index,
                                shortPath: AnimatePaths[menuItem_MysticLight_LedStyle_index.Level2 - 1]);
                            MenuItem_AllMenus.Add(key: menuIndex, value: menuItem_MysticLight_LedStyle);
                            MenuItem_AllMenus[key: menuIndex].IsEnabled = dictionaryFromJson[key: menuIndex];
                        }
                    }

                    // Dictionary_HWMonitorSwitch is copied from the matching menus after all
                    // overrides, so it agrees with their final IsEnabled values.
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "CPUFrequency"] =
                        Menu_HWMonitor_CPUFrequency.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "CPUTemperature"] =
                        Menu_HWMonitor_CPUTemperature.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "MEMFrequency"] =
                        Menu_HWMonitor_MEMFrequency.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "GPUClock"] = Menu_HWMonitor_GPUClock.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "GPUUsage"] = Menu_HWMonitor_GPUUsage.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "Weather"] = Menu_HWMonitor_Weather.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "GPUTemperature"] =
                        Menu_HWMonitor_GPUTemperature.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "CPUUsage"] = Menu_HWMonitor_CPUUsage.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "CPUFan"] = Menu_HWMonitor_CPUFan.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "PUMPFan"] = Menu_HWMonitor_PUMPFan.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "GPUFan"] = Menu_HWMonitor_GPUFan.IsEnabled;
                    Device_KC013.Dictionary_HWMonitorSwitch[key: "Clock"] = Menu_HWMonitor_Clock.IsEnabled;

                    // The device list is rebuilt only when at least one device is detected and the
                    // count differs from the stored DevNum. A drop to zero leaves DevNum and the
                    // list unchanged.
                    OSDControl.DevNum_New = OSDControl.DetectDeviceNum();
                    if (OSDControl.DevNum_New > 0 && OSDControl.DevNum_New != OSDControl.DevNum)
                    {
                        OSDControl.DevNum = OSDControl.DevNum_New;
                        OSDControl.DeviceListInit();
                    }
                }
            }

            /// <summary>
            /// 初始化快捷按鈕路徑與執行串
            /// </summary>
            private void Shortcut_Init()
            {
                try
                {
                    // Each slot holds the JSON stored under MacroKeyPathN. If a value deserializes
                    // to null, reading its Execution below throws and the exception is logged. The
                    // remaining paths, icons and image paths in this method are then not set.
                    MacroKeyPath1 = Class_Json.Deserialize<MacroKey>(
                        jsonObject: Common_API.GetRegKey_String(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "MacroKeyPath1"));
                    MacroKeyPath2 = Class_Json.Deserialize<MacroKey>(
                        jsonObject: Common_API.GetRegKey_String(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "MacroKeyPath2"));
                    MacroKeyPath3 = Class_Json.Deserialize<MacroKey>(
                        jsonObject: Common_API.GetRegKey_String(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "MacroKeyPath3"));
                    MacroKeyPath4 = Class_Json.Deserialize<MacroKey>(
                        jsonObject: Common_API.GetRegKey_String(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "MacroKeyPath4"));
                    MacroKeyPath5 = Class_Json.Deserialize<MacroKey>(
                        jsonObject: Common_API.GetRegKey_String(registryPath: DataCenter.Path_Reg_KC013,
                            registryKeyName: "MacroKeyPath5"));

                    // Each Apply menu takes its key's Execution string as its Path.
                    Menu_MacroKey_Key1_Apply.Path = MacroKeyPath1.Execution;
                    Menu_MacroKey_Key2_Apply.Path = MacroKeyPath2.Execution;
                    Menu_MacroKey_Key3_Apply.Path = MacroKeyPath3.Execution;
                    Menu_MacroKey_Key4_Apply.Path = MacroKeyPath4.Execution;
                    Menu_MacroKey_Key5_Apply.Path = MacroKeyPath5.Execution;

                    // The index argument 1 to 5 matches the macro key slot number and the image
                    // name passed with it.
                    AppIcon.GetAppAnimate(macroKeyPath: MacroKeyPath1, AppLogoFilePath: ImageName_MacroKey1, index: 1);
                    AppIcon.GetAppAnimate(macroKeyPath: MacroKeyPath2, AppLogoFilePath: ImageName_MacroKey2, index: 2);
                    AppIcon.GetAppAnimate(macroKeyPath: MacroKeyPath3, AppLogoFilePath: ImageName_MacroKey3, index: 3);
                    AppIcon.GetAppAnimate(macroKeyPath: MacroKeyPath4, AppLogoFilePath: ImageName_MacroKey4, index: 4);
                    AppIcon.GetAppAnimate(macroKeyPath: MacroKeyPath5, AppLogoFilePath: ImageName_MacroKey5, index: 5);

                    // Image paths are built from ImageFloderPath_MacroKey, so SyncSettingData must
                    // set it first. Each key gets a plain image and an _Apply image.
                    Menu_MacroKey_Key1.ImagePath = ImageFloderPath_MacroKey + "\\210_MacroKey_Key1";
                    Menu_MacroKey_Key2.ImagePath = ImageFloderPath_MacroKey + "\\220_MacroKey_Key2";
                    Menu_MacroKey_Key3.ImagePath = ImageFloderPath_MacroKey + "\\230_MacroKey_Key3";
                    Menu_MacroKey_Key4.ImagePath = ImageFloderPath_MacroKey + "\\240_MacroKey_Key4";
                    Menu_MacroKey_Key5.ImagePath = ImageFloderPath_MacroKey + "\\250_MacroKey_Key5";

                    Menu_MacroKey_Key1_Apply.ImagePath = ImageFloderPath_MacroKey + "\\210_MacroKey_Key1_Apply";
                    Menu_MacroKey_Key2_Apply.ImagePath = ImageFloderPath_MacroKey + "\\220_MacroKey_Key2_Apply";
                    Menu_MacroKey_Key3_Apply.ImagePath = ImageFloderPath_MacroKey + "\\230_MacroKey_Key3_Apply";
                    Menu_MacroKey_Key4_Apply.ImagePath = ImageFloderPath_MacroKey + "\\240_MacroKey_Key4_Apply";
                    Menu_MacroKey_Key5_Apply.ImagePath = ImageFloderPath_MacroKey + "\\250_MacroKey_Key5_Apply";
                }
                catch (Exception e)
                {
                    Class_Log.Print(message: Path.GetFileName(path: new StackTrace(fNeedFileInfo: true).GetFrame(index: 0).GetFileName()) +
                                             " " + MethodBase.GetCurrentMethod().Name + " Error : " + e);
                }
            }

            /// <summary>
            /// 將選單全部加入Dictionary中
            /// </summary>
            private void AddMenusToDictionary()
            {
                // Each menu is keyed by its StringIndex, and Dictionary.Add throws on a duplicate
                // key. So every index must be unique, and this method can fill the dictionary only
                // once. It must run before SwitchMenusOnOff, which updates only keys already
                // present. Level1 81 and 91 menus are not registered here; SwitchMenusOnOff
                // creates them.
                MenuItem_AllMenus.Add(key: Menu_Origin.menuIndex.StringIndex, value: Menu_Origin);
                MenuItem_AllMenus.Add(key: Menu_MysticLight.menuIndex.StringIndex, value: Menu_MysticLight);
                MenuItem_AllMenus.Add(key: Menu_MacroKey.menuIndex.StringIndex, value: Menu_MacroKey);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor.menuIndex.StringIndex, value: Menu_HWMonitor);
                MenuItem_AllMenus.Add(key: Menu_Obnenex.menuIndex.StringIndex, value: Menu_Obnenex);
                MenuItem_AllMenus.Add(key: Menu_Volume.menuIndex.StringIndex, value: Menu_Volume);
                MenuItem_AllMenus.Add(key: Menu_AIEngine.menuIndex.StringIndex, value: Menu_AIEngine);
                MenuItem_AllMenus.Add(key: Menu_GameMode.menuIndex.StringIndex, value: Menu_GameMode);
                MenuItem_AllMenus.Add(key: Menu_Scenario.menuIndex.StringIndex, value: Menu_Scenario);
                MenuItem_AllMenus.Add(key: Menu_MusicSwitch.menuIndex.StringIndex, value: Menu_MusicSwitch);
                MenuItem_AllMenus.Add(key: Menu_FreeUpMemory.menuIndex.StringIndex, value: Menu_FreeUpMemory);
                MenuItem_AllMenus.Add(key: Menu_CountDownTimer.menuIndex.StringIndex, value: Menu_CountDownTimer);
                MenuItem_AllMenus.Add(key: Menu_OSDControl.menuIndex.StringIndex, value: Menu_OSDControl);

                // Sub-menus are registered as well, so special-menu jumps and the stored enable
                // map can reach them by index.
                MenuItem_AllMenus.Add(key: Menu_MusicSwitch_PlayPause.menuIndex.StringIndex,
                    value: Menu_MusicSwitch_PlayPause);

                MenuItem_AllMenus.Add(key: Menu_Scenario_None.menuIndex.StringIndex, value: Menu_Scenario_None);
                MenuItem_AllMenus.Add(key: Menu_Scenario_Extreme.menuIndex.StringIndex, value: Menu_Scenario_Extreme);
                MenuItem_AllMenus.Add(key: Menu_Scenario_Balanced.menuIndex.StringIndex, value: Menu_Scenario_Balanced);
                MenuItem_AllMenus.Add(key: Menu_Scenario_Silent.menuIndex.StringIndex, value: Menu_Scenario_Silent);
                MenuItem_AllMenus.Add(key: Menu_Scenario_Customize.menuIndex.StringIndex, value: Menu_Scenario_Customize);
                MenuItem_AllMenus.Add(key: Menu_Obnenex_Music.menuIndex.StringIndex, value: Menu_Obnenex_Music);
                MenuItem_AllMenus.Add(key: Menu_Obnenex_Gaming.menuIndex.StringIndex, value: Menu_Obnenex_Gaming);
                MenuItem_AllMenus.Add(key: Menu_Obnenex_Movie.menuIndex.StringIndex, value: Menu_Obnenex_Movie);
                MenuItem_AllMenus.Add(key: Menu_Obnenex_Communication.menuIndex.StringIndex,
                    value: Menu_Obnenex_Communication);
                MenuItem_AllMenus.Add(key: Menu_Obnenex_Smart.menuIndex.StringIndex, value: Menu_Obnenex_Smart);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_CPUFrequency.menuIndex.StringIndex,
                    value: Menu_HWMonitor_CPUFrequency);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_CPUTemperature.menuIndex.StringIndex,
                    value: Menu_HWMonitor_CPUTemperature);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_MEMFrequency.menuIndex.StringIndex,
                    value: Menu_HWMonitor_MEMFrequency);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_GPUClock.menuIndex.StringIndex,
                    value: Menu_HWMonitor_GPUClock);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_GPUUsage.menuIndex.StringIndex,
                    value: Menu_HWMonitor_GPUUsage);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_Weather.menuIndex.StringIndex, value: Menu_HWMonitor_Weather);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_GPUTemperature.menuIndex.StringIndex,
                    Menu_HWMonitor_GPUTemperature);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_CPUUsage.menuIndex.StringIndex, Menu_HWMonitor_CPUUsage);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_CPUFan.menuIndex.StringIndex, Menu_HWMonitor_CPUFan);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_PUMPFan.menuIndex.StringIndex, Menu_HWMonitor_PUMPFan);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_GPUFan.menuIndex.StringIndex, Menu_HWMonitor_GPUFan);
                MenuItem_AllMenus.Add(key: Menu_HWMonitor_Clock.menuIndex.StringIndex, Menu_HWMonitor_Clock);
            }
            #endregion
        }
    }
}

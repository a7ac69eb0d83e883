/*
 * Keeps MainData.List_PartItem, the device buttons and the status string sent to the main UI
 * matched to USB arrivals and removals. Each event is screened on the calling thread: paired
 * product IDs fold onto one key, device counts are refreshed, firmware versions are checked, and
 * the call may return early. Arrivals take an index from MainData.VerifySupportDevice in mode 0
 * and queue dispatcher actions that pick a button style, append the part item and add the button.
 * Removals take the position from mode 1 or a button tag, shrink and renumber the list, clear
 * sync-panel paths and reselect a button; both paths then publish the status.
 */
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.Tool;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using static CS_CommonAPI.DeBounce;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Handles one device event. action is a WMI intrinsic event class name, and only the
        /// creation and deletion classes are matched; ID is a "VID_xxxx&amp;PID_yyyy" key. Work
        /// before the first BeginInvoke runs on the calling thread and can block for seconds:
        /// device Init calls, firmware reads, a 2000 ms sleep for one ID and, on removal of the
        /// 18A5 keys, up to ten 1000 ms sleeps. ID is reassigned for paired product IDs, and the
        /// queued actions capture that variable, so they all see the folded key.
        /// </summary>
        internal void PELRAVEL_USBEventWatcher_EventArrived(string action, string ID)
        {
            // While bSuspend is set the event is dropped before any check: nothing is queued, no
            // list or registry value changes, and this method keeps no record of the device, so an
            // arrival or removal during that time is not replayed here once the flag clears.
            if (bSuspend)
                return;
            // The outer switch has no default branch, so an action other than the two class names
            // below leaves the method with no effect at all.
            switch (action)
            {
                // Arrival path. The screening switch below either returns, which drops the event
                // with no lookup, no queued work and no button, or breaks, which continues to the
                // VerifySupportDevice lookup with ID possibly rewritten. IDs that have no case
                // here fall straight through with ID unchanged and no device check on this thread.
                case "__InstanceCreationEvent":
                    switch (ID)
                    {
                        case "VID_1038&PID_1126":
                            // Init runs on every arrival, before DeviceCount_MPG27 is read, so the
                            // count is refreshed for this event; with a count below 1 the event
                            // ends here and List_PartItem, the buttons and the status string stay
                            // as they were.
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG27 < 1)
                                return;
                            break;

                        case "VID_1038&PID_1128":
                            // Same gate as the case above, with DeviceCount_MPG34 read after a
                            // fresh Init; a count of 0 drops the event.
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG34 < 1)
                                return;
                            break;

                        case "VID_1038&PID_1136": //MEG381CQR
                        case "VID_1038&PID_1142": //MEG342C
                            // Both product IDs are folded onto the 1136 key before anything else,
                            // so the monitor-style case, VerifySupportDevice, the button tag and
                            // the removal path all treat them as one entry. Example: a 1142
                            // arrival continues as "VID_1038&PID_1136". The arrival is kept when
                            // either DeviceCount_MEG38 or DeviceCount_MEG38_2 is at least 1 and
                            // dropped only when both are 0.
                            ID = "VID_1038&PID_1136";
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38 < 1 && MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38_2 < 1)
                                return;
                            //Watcher
                            try
                            {
                                // With a unit present, the external DWORD value Apply is written
                                // with 2 first; this and the two steps after it share one try, so
                                // if an earlier step throws, the later ones are skipped.
                                MainData.SetExternalKeyIntValue(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\MEG381CQR_Knob\MysticLightSync\", "Apply", (Object)2, RegistryValueKind.DWord);
                                // C_Watcher is started with MEG38_OLEDBTNEventWatcher_EventArrived
                                // as its handler on every kept arrival of this key; the removal
                                // path stops it by passing that handler's name as a string.
                                C_Watcher.StartWatcher(MEG38_OLEDBTNEventWatcher_EventArrived);
                                // LED\MEG38_UI is set to the string "1" last. The empty catch
                                // below swallows any exception from these three steps, so a
                                // registry or watcher failure never keeps the arrival from
                                // reaching the lookup.
                                MainData.SetRegKey("LED", "MEG38_UI", "1", RegistryValueKind.String);
                            }
                            catch
                            {
                            }

                            break;

                        case "VID_18A5&PID_0448":
                        case "VID_18A5&PID_0449":
                            // Both 18A5 product IDs are folded onto the 0449 key with no device
                            // check on this thread. Whether that key gets a button is decided
                            // later on the UI thread by DataCenter.bPELRAVEL; without it, the
                            // entry found by mode 1 is removed from the list instead.
                            ID = "VID_18A5&PID_0449";
                            break;
                        case "VID_1462&PID_3FA4":
                            // This ID is dropped on arrival before any lookup, so it never reaches
                            // VerifySupportDevice from this method; the removal path returns for
                            // it as well.
                            return;
                        case "VID_0DB0&PID_0750":
                            // A fixed 2000 ms sleep on the calling thread, after which the event
                            // continues with ID unchanged. The device object Multimedia.gh50 is
                            // only initialised later, inside the queued UI action, so this wait
                            // always comes before that Init call.
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case "VID_0DB0&PID_0D3B":
                        case "VID_0DB0&PID_0D3C":
                            // Either product ID of this pair runs the same check on the calling
                            // thread. Init must succeed before GetVersion is called, and
                            // GetVersion must run before Class_GM31W.Version is read; a failed
                            // Init drops the event with no lookup and nothing queued.
                            if (Multimedia.Device_GM31W.Init())
                            {
                                // GetVersion is called before the try below, so only the version
                                // tests and the list search sit under its catch.
                                Multimedia.Device_GM31W.GetVersion();
                                try
                                {

                                    // The version passes when SupportGearVersion accepts it under
                                    // either the "GM31W_Mouse" or the "GM31W_Dongle" name; the
                                    // second call is only made when the first returns false. A
                                    // rejected version drops the event, and so does any exception
                                    // raised inside this try.
                                    if (SupportGearVersion("GM31W_Mouse", Class_GM31W.Version) || SupportGearVersion("GM31W_Dongle", Class_GM31W.Version))
                                    {
                                        // If an item whose MainDevice is the folded 0D3B key is
                                        // already listed, for example because the other product ID
                                        // of the pair arrived first, no second item or button is
                                        // made. LED\GM31W_GetVer is set to "True" instead and the
                                        // event ends with no queued work.
                                        if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D3B") > -1)
                                        {
                                            MainData.SetRegKey("LED", "GM31W_GetVer", "True", RegistryValueKind.String);
                                            return;
                                        }
                                        // Folding onto 0D3B makes both product IDs share one part
                                        // item and one button tag. The UI-stage case for 0D3B then
                                        // only assigns the mouse style, because the version was
                                        // already accepted here.
                                        ID = "VID_0DB0&PID_0D3B";
                                        break;
                                    }
                                    else
                                        return;
                                }
                                catch
                                {
                                    // Any exception from the version tests or the list search ends
                                    // the event, so this pair never reaches the lookup without an
                                    // accepted version.
                                    return;
                                }
                            }
                            else
                                return;

                        case "VID_0DB0&PID_0D4B":
                        case "VID_0DB0&PID_0D4C":
                            // This pair is gated on Init like the GM31W pair, but its version must
                            // equal a text field taken from DataCenter.List_FileContent instead of
                            // passing SupportGearVersion.
                            if (Multimedia.Device_GM41W.Init())
                            {
                                Multimedia.Device_GM41W.GetVersion();
                                try
                                {
                                    // VersionSet starts empty and stays empty when no line names
                                    // GM41W, so the comparison below can then only succeed for an
                                    // empty Version.
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        // Each line is split on commas into the shared
                                        // DataCenter.Array_StrValue, which every pass overwrites,
                                        // and the field after the first comma is taken as the
                                        // version. A line whose first field matches but that has
                                        // no comma throws on index 1, and the catch below turns
                                        // that into a dropped event.
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM41W")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    // The loop does not stop at a hit, so the last matching line
                                    // decides: lines "GM41W,1.02" then "GM41W,1.03" leave
                                    // VersionSet as "1.03". The match must be exact, so "1.3" in
                                    // the file would not accept a device reporting "1.03".
                                    if (Class_GM41W.Version == VersionSet)
                                    {
                                        // When the folded 0D4B key is already listed, the event
                                        // simply ends; unlike the GM31W and GM51W pairs, no
                                        // registry flag is written in this case.
                                        if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D4B") > -1)
                                        {
                                            return;
                                        }
                                        // Folding onto 0D4B gives both product IDs one part item
                                        // and one button, and the UI-stage case for 0D4B only
                                        // assigns the mouse style.
                                        ID = "VID_0DB0&PID_0D4B";
                                        break;
                                    }
                                    else
                                        return;
                                }
                                catch
                                {
                                    // Any exception from the file scan or the comparison drops the
                                    // event with nothing queued.
                                    return;
                                }
                            }
                            else
                                return;

                        case "VID_0DB0&PID_0D5B":
                        case "VID_0DB0&PID_0D5C":
                            // Mirrors the GM31W pair step for step: Init, then GetVersion, then
                            // SupportGearVersion under "GM51W_Mouse" or "GM51W_Dongle"; a failed
                            // Init, a rejected version or an exception drops the event.
                            if (Multimedia.Device_GM51W.Init())
                            {
                                Multimedia.Device_GM51W.GetVersion();
                                try
                                {
                                    if (SupportGearVersion("GM51W_Mouse", Class_GM51W.Version) || SupportGearVersion("GM51W_Dongle", Class_GM51W.Version))
                                    {
                                        if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D5B") > -1)
                                        {
                                            // An existing 0D5B item sets LED\GM51W_GetVer to
                                            // "True" and ends the event instead of adding a second
                                            // item; otherwise ID is folded onto 0D5B below.
                                            MainData.SetRegKey("LED", "GM51W_GetVer", "True", RegistryValueKind.String);
                                            return;
                                        }
                                        ID = "VID_0DB0&PID_0D5B";
                                        break;
                                    }
                                    else
                                        return;
                                }
                                catch
                                {
                                    return;
                                }
                            }
                            else
                                return;
                    }

                    // From here ID is the folded key. UIndex is declared outside the queued
                    // actions because the second one captures it and, in the B130 branch,
                    // reassigns it; the initial -1 is overwritten by the lookup straight away.
                    int UIndex = -1;

                    // Mode 0 is the lookup used for arrivals. A result of -1 or below ends the
                    // event before anything is queued, so every queued arrival starts with UIndex
                    // of at least 0, and that value is later used both as a List_PartItem index
                    // and as the argument to GetPartItemByID.
                    UIndex = MainData.VerifySupportDevice(0, ID);
                    if (UIndex <= -1)
                        return;

                    // Both actions are queued on the application dispatcher and run on the UI
                    // thread. This first one sets iUSB_Flag to 1 only when no existing button's
                    // Tag contains ID. Its return ends only this action: the second action is
                    // queued regardless and runs after it, since both are posted at the default
                    // priority to the same dispatcher, which runs them in posting order.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // bAdd here means a button for ID already exists; it is a separate local
                        // from the bAdd in the second action, which has the opposite sense.
                        bool bAdd = false;
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            // null slots in StackButtonArray are skipped; the test is a substring
                            // match on the Tag text, so it finds the "ID|position|count" tags that
                            // the second action builds for this key.
                            if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString().IndexOf(ID) > -1)
                            {
                                bAdd = true;
                                break;
                            }
                        }
                        if (bAdd)
                            return;
                        // Set only when the device has no button yet; when one exists the flag
                        // keeps whatever value it had before.
                        iUSB_Flag = 1;
                    }));

                    // The second action chooses a style name for the button, runs the UI-thread
                    // device checks, appends the part item, adds the button and publishes the
                    // status. It runs even when the first action found an existing button, since
                    // nothing links the two beyond their order on the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // CheckSupportAmbientLink runs before the device switch, so it runs on
                        // every queued arrival, including those that a case below ends early
                        // through mode 1.
                        CheckSupportAmbientLink();
                        // s1_Name carries the style resource name to ModifyButtonArray and stays
                        // empty for cases that create no button; bAdd here decides whether a
                        // button is created at all.
                        string s1_Name = string.Empty;
                        bool bAdd = false; //添加
                        // GM08_Style is scratch space for the saved-style value read by two of the
                        // mouse cases.
                        string GM08_Style;

                        // Each case ends in one of three ways: it sets s1_Name and bAdd; it breaks
                        // with bAdd false, which skips the button but still appends the part item
                        // below; or it calls VerifySupportDevice in mode 1, the mode the removal
                        // path uses, and returns, so no item, no button and no status message
                        // result from this arrival.
                        switch (ID)
                        {
                            case "VID_0D22&PID_0D60":
                                // While the external LED_FWUpdateSync value, read under
                                // MultiDeviceKey, contains "0D60", this device is set aside
                                // through mode 1 and the action ends; the substring test matches
                                // anywhere in the value.
                                if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D60") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                // activatingDevice(0) selects the device before getFirmwareVersion
                                // is read, and ToString turns the result into text for comparison
                                // with the field taken from the file content.
                                GM70.activatingDevice(0);
                                string strDataDB = GM70.getFirmwareVersion().ToString();
                                string strDataReg = "";
                                // The continue only moves on to the next line, so a later "GM60"
                                // line overwrites an earlier one and the last match is the one
                                // compared; a matching line needs at least two comma-separated
                                // fields.
                                foreach (string tmpCont in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = tmpCont.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM60")
                                    {
                                        strDataReg = DataCenter.Array_StrValue[1];
                                        continue;
                                    }
                                }
                                // Only an exact text match gives a mouse-style button. Any other
                                // version, including an empty strDataReg when no line matched,
                                // sends the device through mode 1 and ends the action before the
                                // append and the status message.
                                if (strDataDB == strDataReg)
                                {
                                    s1_Name = "Style_Button_Mouse";
                                    bAdd = true;
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0D22&PID_0D7A":
                                // 0D7A is held back while LED_FWUpdateSync contains either "0D70"
                                // or "0D7A", so an entry for either ID of this pair blocks both;
                                // the value is read up to twice, once per substring.
                                if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D70") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7A") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                GM70.activatingDevice(0);
                                // Same activate-then-read order as the 0D60 case, compared with
                                // the "GM70_ND" entry under the same last-match rule.
                                string strDataDB1 = GM70.getFirmwareVersion().ToString();
                                string strDataReg1 = "";
                                foreach (string tmpCont in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = tmpCont.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM70_ND")
                                    {
                                        strDataReg1 = DataCenter.Array_StrValue[1];
                                        continue;
                                    }
                                }
                                if (strDataDB1 == strDataReg1)
                                {
                                    s1_Name = "Style_Button_Mouse";
                                    bAdd = true;
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0D22&PID_0D70":
                                // 0D70 uses the same two-ID block test as 0D7A, so an entry for
                                // 0D7A also holds back 0D70; its version is compared with the
                                // "GM70_NDWL" entry.
                                if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D70") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7A") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                GM70.activatingDevice(0);
                                string strDataDB2 = GM70.getFirmwareVersion().ToString();
                                string strDataReg2 = "";
                                foreach (string tmpCont in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = tmpCont.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM70_NDWL")
                                    {
                                        strDataReg2 = DataCenter.Array_StrValue[1];
                                        continue;
                                    }
                                }
                                if (strDataDB2 == strDataReg2)
                                {
                                    s1_Name = "Style_Button_Mouse";
                                    bAdd = true;
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0D22&PID_0D7B":
                                // 0D7B is blocked while LED_FWUpdateSync contains "0D7B" or
                                // "0D7C"; its version is compared with "GM70_TIWL".
                                if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7B") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7C") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                GM70.activatingDevice(0);
                                string strDataDB3 = GM70.getFirmwareVersion().ToString();
                                string strDataReg3 = "";
                                foreach (string tmpCont in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = tmpCont.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM70_TIWL")
                                    {
                                        strDataReg3 = DataCenter.Array_StrValue[1];
                                        continue;
                                    }
                                }
                                if (strDataDB3 == strDataReg3)
                                {
                                    s1_Name = "Style_Button_Mouse";
                                    bAdd = true;
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0D22&PID_0D7C":
                                // 0D7C shares the 0D7B/0D7C block test; its version is compared
                                // with "GM70_TI". All five cases that use the GM70 object call
                                // activatingDevice(0), so each reads from the device selected by
                                // index 0.
                                if (MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7B") > -1 || MainData.GetExternalKeyValue(MultiDeviceKey, "LED_FWUpdateSync").IndexOf("0D7C") > -1)
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                GM70.activatingDevice(0);
                                string strDataDB4 = GM70.getFirmwareVersion().ToString();
                                string strDataReg4 = "";
                                foreach (string tmpCont in DataCenter.List_FileContent)
                                {
                                    DataCenter.Array_StrValue = tmpCont.Split(',');
                                    if (DataCenter.Array_StrValue[0] == "GM70_TI")
                                    {
                                        strDataReg4 = DataCenter.Array_StrValue[1];
                                        continue;
                                    }
                                }
                                if (strDataDB4 == strDataReg4)
                                {
                                    s1_Name = "Style_Button_Mouse";
                                    bAdd = true;
                                }
                                else
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // 0D20 gets a mouse-style button with no further check on either
                            // thread.
                            case "VID_0DB0&PID_0D20":
                                s1_Name = "Style_Button_Mouse";
                                bAdd = true;
                                break;
                            case "VID_0DB0&PID_0D08":
                                s1_Name = "Style_Button_Mouse";
                                bAdd = true;
                                // When LED\GM08_SaveStyle reads exactly "Off", StyleSelectIndex of
                                // the List_PartItem entry at UIndex is set to 0; an empty, missing
                                // or different value leaves it unchanged. The write happens before
                                // this arrival's own part item is appended below.
                                GM08_Style = MainData.GetRegKey("LED", "GM08_SaveStyle");
                                if (!string.IsNullOrEmpty(GM08_Style) && GM08_Style == "Off")
                                    MainData.List_PartItem[UIndex].StyleSelectIndex = 0;
                                break;
                            case "VID_0DB0&PID_CD07":
                                s1_Name = "Style_Button_Mouse";
                                bAdd = true;
                                // CD07 applies the same rule with LED\DM07_SaveStyle; GM08_Style
                                // is reused to hold that value, and the comparison is
                                // case-sensitive, so "off" has no effect.
                                GM08_Style = MainData.GetRegKey("LED", "DM07_SaveStyle");
                                if (!string.IsNullOrEmpty(GM08_Style) && GM08_Style == "Off")
                                    MainData.List_PartItem[UIndex].StyleSelectIndex = 0;
                                break;
                            case "VID_0DB0&PID_0D2E":
                                // ReadFWVersion is called before the try, so only the file scan
                                // and the comparison sit under its catch.
                                Multimedia.Device_GM20Elite.ReadFWVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM20Elite")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    // The numeric version is formatted with "X4", at least four
                                    // uppercase hex digits padded with zeros, and must equal the
                                    // "GM20Elite" entry: 0x105 becomes "0105" and 26 becomes
                                    // "001A", so the file must hold the version in that form.
                                    if (Class_Mouse_GM20Elite.Version.ToString("X4") == VersionSet)
                                    {
                                        // On a match isHIDOpened and isInit are cleared on
                                        // Device_GM20Elite after the version read, so the object
                                        // is marked as neither opened nor initialised when the
                                        // button is created.
                                        Multimedia.Device_GM20Elite.isHIDOpened = false;
                                        Multimedia.Device_GM20Elite.isInit = false;
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        // A mismatch, or any exception during the scan or
                                        // comparison, sends the device through mode 1 and ends the
                                        // action, as in the other version-checked cases.
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;

                            case "VID_0DB0&PID_0D50":
                                // GM50_UILoadDataFromProfile_LED runs before Device_GM50.Version
                                // is read, and this case has no Init gate; the version must equal
                                // the "GM50" entry.
                                Multimedia.GM50_UILoadDataFromProfile_LED();
                                try
                                {

                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM50")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Multimedia.Device_GM50.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;

                            case "VID_0DB0&PID_0D11":
                                // A failed Init breaks with bAdd false: no button is created, yet
                                // the part item is still appended below because UIndex is valid.
                                // On success GetFirmwareVersion runs before Class_GM11.Version is
                                // compared with the "GM11" entry.
                                if (!Multimedia.Device_GM11.Init())
                                    break;
                                Multimedia.Device_GM11.GetFirmwareVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM11")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GM11.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0D30":
                                // Same Init-gated pattern with Device_GM30 and the "GM30" entry;
                                // this ID also has its own selection steps further down when it
                                // ends up as the only button.
                                if (!Multimedia.Device_GM30.Init())
                                    break;
                                Multimedia.Device_GM30.GetVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM30")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GM30.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0D31":
                                // Same pattern with Device_GM31 and the "GM31" entry.
                                if (!Multimedia.Device_GM31.Init())
                                    break;
                                Multimedia.Device_GM31.GetVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM31")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GM31.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0D51":
                                // Same pattern with Device_GM51 and the "GM51" entry.
                                if (!Multimedia.Device_GM51.Init())
                                    break;
                                Multimedia.Device_GM51.GetVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM51")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GM51.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // The folded keys of the GM31W and GM51W pairs were version-checked
                            // before queuing, so here they only receive the mouse style.
                            case "VID_0DB0&PID_0D3B":
                            case "VID_0DB0&PID_0D5B":
                                s1_Name = "Style_Button_Mouse";
                                bAdd = true;
                                break;
                            case "VID_0DB0&PID_0D41":
                                // Same Init-gated pattern with Device_GM41 and the "GM41" entry.
                                if (!Multimedia.Device_GM41.Init())
                                    break;
                                Multimedia.Device_GM41.GetVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GM41")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GM41.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_Mouse";
                                        bAdd = true;

                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // 0D4B is the folded key of the GM41W pair, checked before queuing, so
                            // it only receives the mouse style.
                            case "VID_0DB0&PID_0D4B":
                                s1_Name = "Style_Button_Mouse";
                                bAdd = true;
                                break;
                            case "VID_0DB0&PID_0750":
                                // gh50 is initialised here on the UI thread, after the 2000 ms
                                // wait taken before queuing; a failed Init skips the button but
                                // keeps the appended item.
                                if (!Multimedia.gh50.Init())
                                    break;
                                Multimedia.gh50.Read_FW_Version();
                                try
                                {
                                    // The version read by Read_FW_Version is accepted through
                                    // SupportGearVersion under "GH50" rather than a file entry,
                                    // and the button uses the earphone style.
                                    if (SupportGearVersion("GH50", Class_GH50.Version))
                                    {
                                        s1_Name = "Style_Button_Earphone";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // 2871 gets an earphone-style button with no check.
                            case "VID_0D22&PID_2871":
                                s1_Name = "Style_Button_Earphone";
                                bAdd = true;
                                break;
                            case "VID_0D22&PID_0B70":
                            case "VID_0D22&PID_0B80":
                            case "VID_0DB0&PID_0B40":
                            case "VID_0DB0&PID_0B50":
                            case "VID_0DB0&PID_0B60":
                            case "VID_0DB0&PID_0B30":
                                // These six IDs get a keyboard-style button with no device check.
                                s1_Name = "Style_Button_KeyBoard";
                                bAdd = true;
                                break;

                            case "VID_0DB0&PID_0B5A":
                                // Keyboard cases from here follow the mouse pattern: Init gates
                                // the version read, a failed Init skips only the button, and the
                                // version must equal the named file entry, here "GK50_LP".
                                if (!Multimedia.Device_GK50LP.Init())
                                {
                                    break;
                                }
                                //GK50_LP
                                Multimedia.Device_GK50LP.ReadFWVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GK50_LP")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GK50LP.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_KeyBoard";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0B41":
                                //GK41
                                if (!Multimedia.Device_GK41.Init())
                                    break;
                                // 0B41 is compared with the "GK41" entry; it is the one ID that is
                                // appended as two part items and whose button tag carries a count
                                // of 2, both handled after this switch.
                                Multimedia.Device_GK41.ReadFWVersion();
                                try
                                {
                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GK41")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GK41.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_KeyBoard";
                                        bAdd = true;

                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0B5B":
                                //GK50_Elite
                                if (!Multimedia.Device_GK50ELITE.Init())
                                {
                                    break;
                                }
                                // Device_GK50ELITE is compared with the "GK50_Elite" entry.
                                Multimedia.Device_GK50ELITE.ReadFWVersion();
                                try
                                {

                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GK50_Elite")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GK50ELITE.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_KeyBoard";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0B5C":
                                //GK50_LPTKL
                                if (!Multimedia.Device_GK50LP_TKL.Init())
                                    break;
                                // Device_GK50LP_TKL is compared with the "GK50_LPTKL" entry.
                                Multimedia.Device_GK50LP_TKL.ReadFWVersion();
                                try
                                {

                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GK50_LPTKL")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GK50LP_TKL.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_KeyBoard";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_0B7A":
                                //GK71_SONIC
                                if (!Multimedia.Device_GK71.Init())
                                    break;
                                // Device_GK71 is compared with the "GK71_Sonic" entry.
                                Multimedia.Device_GK71.ReadFWVersion();
                                try
                                {

                                    string VersionSet = "";
                                    foreach (string tmpCont in DataCenter.List_FileContent)
                                    {
                                        DataCenter.Array_StrValue = tmpCont.Split(',');
                                        if (DataCenter.Array_StrValue[0] == "GK71_Sonic")
                                        {
                                            VersionSet = DataCenter.Array_StrValue[1];
                                        }
                                    }
                                    if (Class_GK71.Version == VersionSet)
                                    {
                                        s1_Name = "Style_Button_KeyBoard";
                                        bAdd = true;
                                    }
                                    else
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                }
                                catch
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // Monitor keys, including the folded 1136 key, get a monitor-style
                            // button; their device counts were already checked before queuing.
                            case "VID_1038&PID_1126":
                            case "VID_1038&PID_1128":
                            case "VID_1038&PID_1136":
                            case "VID_1462&PID_3FA4":
                                s1_Name = "Style_Button_Monitor";
                                bAdd = true;
                                break;
                            case "VID_0DB0&PID_B130":
                                // IsDeviceConnect must report the device before anything is
                                // opened; if it does not, the device is set aside through mode 1
                                // in the final else.
                                if (PELRAVEL_7ZW0Led.IsDeviceConnect(45360))
                                {
                                    // If a B130 or B13X item is already listed, this arrival is
                                    // set aside through mode 1 and no second item is added.
                                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_B130") > -1 || MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_B13X") > -1) //有其它裝置
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                    // A new controller object is created for every arrival, and
                                    // its PID is set before Init is called with that same value; a
                                    // failed Init also sets the device aside.
                                    PELRAVEL_7ZW0Led a30 = new PELRAVEL_7ZW0Led();
                                    a30.PID = 45360;

                                    if (a30.Init(a30.PID))
                                    {
                                        a30.GetCurrentModelIndex();
                                        // The model index picks the outcome: 48 or 49 keep the
                                        // B130 entry with the fan-cooling style, 50 switches to
                                        // the B13X entry, and any other value sets the device
                                        // aside through mode 1.
                                        if (a30.GetCurrentModelIndex() == 48 || a30.GetCurrentModelIndex() == 49)
                                        {
                                            s1_Name = "Style_Button_Fan_Cooling";
                                            bAdd = true;
                                        }
                                        else if (a30.GetCurrentModelIndex() == 50)
                                        {
                                            // For index 50 the B130 lookup is undone through mode
                                            // 1 and UIndex is replaced by the mode-0 result for
                                            // the B13X key, which the append below then uses. The
                                            // button tag is still built from ID, so it names B130.
                                            MainData.VerifySupportDevice(1, ID);
                                            UIndex = MainData.VerifySupportDevice(0, "VID_0DB0&PID_B13X");
                                            s1_Name = "Style_Button_Fan_Cooling";
                                            bAdd = true;
                                        }
                                        else
                                        {
                                            MainData.VerifySupportDevice(1, ID);
                                            return;
                                        }
                                    }
                                    else//連線失敗
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }

                                }
                                else//連線失敗
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            case "VID_0DB0&PID_EAC8":
                                // Same structure as B130 with PELRAVEL_EAC8Led and its own PID
                                // value, but only an existing EAC8 item blocks the arrival.
                                if (PELRAVEL_EAC8Led.IsDeviceConnect(60104))
                                {
                                    if (MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_EAC8") > -1) //有其它裝置
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }
                                    PELRAVEL_EAC8Led a30 = new PELRAVEL_EAC8Led();
                                    a30.PID = 60104;

                                    if (a30.Init(a30.PID))
                                    {
                                        a30.GetCurrentModelIndex();
                                        // 48 or 49 give the SPB style; 50 breaks with bAdd false,
                                        // so the item is still appended but no button is made;
                                        // other values go through mode 1 and return.
                                        if (a30.GetCurrentModelIndex() == 48 || a30.GetCurrentModelIndex() == 49)
                                        {
                                            s1_Name = "Style_Button_SPB";
                                            bAdd = true;
                                        }
                                        else if (a30.GetCurrentModelIndex() == 50)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            MainData.VerifySupportDevice(1, ID);
                                            return;
                                        }
                                    }
                                    else//連線失敗
                                    {
                                        MainData.VerifySupportDevice(1, ID);
                                        return;
                                    }

                                }
                                else//連線失敗
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    return;
                                }
                                break;
                            // 905D gets the hub style with no check.
                            case "VID_1462&PID_905D":
                                s1_Name = "Style_Button_HUB";
                                bAdd = true;
                                break;
                            // These three IDs get the fan style with no check.
                            case "VID_0DB0&PID_0537":
                            case "VID_0DB0&PID_48D1":
                            case "VID_1FC9&PID_000B":
                                s1_Name = "Style_Button_Fan";
                                bAdd = true;
                                break;
                            case "VID_1058&PID_2664":
                            case "VID_1058&PID_266F":
                            case "VID_18A5&PID_0449":
                                // These keys get a USB device button only while
                                // DataCenter.bPELRAVEL is set. Otherwise the index from the mode-1
                                // call is removed from List_PartItem and the remaining items are
                                // renumbered.
                                if (DataCenter.bPELRAVEL)
                                {
                                    s1_Name = "Style_Button_USBDevice";
                                    bAdd = true;
                                    break;
                                }
                                // Beyond that removal, bAdd stays false here, so no button is
                                // created, while the UIndex block below still appends
                                // GetPartItemByID(UIndex) to the shortened list.
                                int tindex = MainData.VerifySupportDevice(1, ID);
                                if (tindex > -1)
                                {
                                    MainData.List_PartItem.RemoveAt(tindex);
                                    for (int i = 0; i < MainData.List_PartItem.Count; i++)
                                        MainData.List_PartItem[i].Index = i;
                                }
                                break;
                            default:
                                // Any ID without a case of its own is handled like the 18A5 keys
                                // without bPELRAVEL: the mode-1 index, if not -1, is removed, each
                                // remaining item's Index is set to its position, and
                                // GetPartItemByID(UIndex) is appended below with no button.
                                // Example: four items and a mode-1 result of 1 leave three items
                                // renumbered 0 to 2, and the appended item becomes the fourth.
                                int i1 = MainData.VerifySupportDevice(1, ID);
                                if (i1 > -1)
                                {
                                    MainData.List_PartItem.RemoveAt(i1);
                                    for (int i = 0; i < MainData.List_PartItem.Count; i++)
                                        MainData.List_PartItem[i].Index = i;
                                }
                                break;
                        }
                        // When bMouseHotkey_Device is set, the class_F24 hook is removed and
                        // installed again after each arrival that reaches this point, UnHook
                        // always before SetHook; the removal paths for the wireless pairs clear
                        // that flag.
                        if (bMouseHotkey_Device)
                        {
                            MainData.class_F24.UnHook();
                            MainData.class_F24.SetHook();
                        }
                        // UIndex passed the check before queuing, so this block runs unless the
                        // B130 index-50 branch replaced it with a lookup that returned -1.
                        // ChangeAllLists() runs before the item is appended.
                        if (UIndex > -1)
                        {
                            ChangeAllLists();
                            // 0B41 appends a pair: when the item at UIndex has "Top" in its
                            // ShowName it goes first, followed by UIndex + 1; otherwise the item
                            // at UIndex - 1 goes first and the item at UIndex second. Either way
                            // the pair lands adjacent at the end of the list, which the Count - 2
                            // tag below and the double RemoveAt on removal rely on.
                            if (ID.Equals("VID_0DB0&PID_0B41"))
                            {
                                //GK41
                                PartItem temp = MainData.GetPartItemByID(UIndex);
                                if (temp.ShowName.Contains("Top"))
                                {
                                    MainData.List_PartItem.Add(temp);
                                    MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex + 1));
                                }
                                else
                                {
                                    MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex - 1));
                                    MainData.List_PartItem.Add(temp);
                                }
                            }
                            else
                                MainData.List_PartItem.Add(MainData.GetPartItemByID(UIndex));
                        }

                        // Only cases that set bAdd get a button. ModifyButtonArray receives mode
                        // 0, the tag "ID|position|count" and the style name, where position is
                        // where the device's first item sits after the append. Example: with 3
                        // items beforehand a single-item device makes Count 4 and the tag
                        // "ID|3|1"; 0B41 makes Count 5 and the tag "VID_0DB0&PID_0B41|3|2".
                        if (bAdd)//鍵盤、滑鼠、耳機
                        {
                            if (ID.Equals("VID_0DB0&PID_0B41"))
                                ModifyButtonArray(0, ID + "|" + (MainData.List_PartItem.Count - 2).ToString() + "|2", s1_Name);
                            else
                                ModifyButtonArray(0, ID + "|" + (MainData.List_PartItem.Count - 1).ToString() + "|1", s1_Name);
                            // IconCount counts buttons, and ChangeZone receives the new count with
                            // the button array; the removal paths decrement it by one per button,
                            // including the single 0B41 button.
                            IconCount++;

                            ChangeZone(IconCount, StackButtonArray);
                            // Adding any button switches the mode selector to device profiles: the
                            // three profile radio buttons are shown and the ambient-mode button is
                            // hidden.
                            RadioButton_MainDevicesProfile1.Visibility = Visibility.Visible;
                            RadioButton_MainDevicesProfile2.Visibility = Visibility.Visible;
                            RadioButton_MainDevicesProfile3.Visibility = Visibility.Visible;
                            RadioButton_MainAmbientMode.Visibility = Visibility.Hidden;

                            // If ambient mode was the checked option, profile 1 becomes the
                            // checked one instead; if a profile was already checked, the main
                            // canvas and the device area are made visible; with none checked,
                            // nothing further changes.
                            if (RadioButton_MainAmbientMode.IsChecked == true)
                                RadioButton_MainDevicesProfile1.IsChecked = true;
                            else if (RadioButton_MainDevicesProfile1.IsChecked == true ||
                                     RadioButton_MainDevicesProfile2.IsChecked == true ||
                                     RadioButton_MainDevicesProfile3.IsChecked == true)
                            {
                                CanvasMain.Visibility = Visibility.Visible;
                                Main_ML_Devices.Visibility = Visibility.Visible;
                            }


                            // With exactly one button after the increment, that button is selected
                            // automatically; with more, the current selection is left alone.
                            if (IconCount == 1)
                            {
                                // For 0D30 the selection is done step by step with IsStackBtn held
                                // true: animations are turned off if tempList has entries,
                                // CurrentTbtn is set to the first button, the profile named by the
                                // split tag is loaded with true as the second argument, and
                                // SetSyncState is applied before IsStackBtn is cleared. Every
                                // other ID goes through stack_button_Click with a null event
                                // argument.
                                if (ID == "VID_0DB0&PID_0D30")
                                {
                                    IsStackBtn = true;
                                    if (tempList.Count > 0)
                                        SetAnimationOff();
                                    System.Windows.Controls.Primitives.ToggleButton a30TBtn = StackButtonArray[0].stack_button;
                                    CurrentTbtn = a30TBtn;
                                    Multimedia.LoadProfile(a30TBtn.Tag.ToString().Split('|'), true);
                                    SetSyncState(a30TBtn);
                                    IsStackBtn = false;
                                }
                                else
                                    stack_button_Click(StackButtonArray[0].stack_button, null);
                            }
                        }

                        // The status string starts with "ML_1;" and the StringLabelMysticLight
                        // resource. The as-cast applies to the whole concatenation, since + binds
                        // tighter than as, so a missing resource yields "ML_1;" rather than null.
                        // CheckAmbientLinkList then adds ";AB_1" or ";AB_0", giving for example
                        // "ML_1;<label>;AB_0".
                        DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelMysticLight") as string;
                        DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";

                        // DisplayName is replaced by a one-element array holding the same label; a
                        // missing resource leaves that element null.
                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                        // The message is an 8-byte fixed header followed by the UTF-8 bytes of
                        // str_device: the array grows to 8 plus the byte length and the text is
                        // copied from offset 8. Example: an 11-byte string gives a 19-byte buffer
                        // with the text in bytes 8 through 18.
                        byte[] buffer = new byte[] { 3, 0x00, 0x00, 1, (byte)(255), (byte)(255), (byte)(255), 1 };
                        byte[] strInfo = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                        Array.Resize(ref buffer, 8 + strInfo.Length);
                        Array.Copy(strInfo, 0, buffer, 8, strInfo.Length);
                        // The same text goes to "MainUI" and into LED\Show_ML_AB, so both hold the
                        // status after every arrival that reaches this point; cases that returned
                        // early above send nothing.
                        DataCenter.Transfer_ToUI("MainUI", buffer);
                        MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);

                    }));
                    break;
                // Removal path. The screening switch folds paired IDs as on arrival and returns
                // when another unit of the same kind is still reported, so only the last unit's
                // removal reaches the list update.
                case "__InstanceDeletionEvent":
                    switch (ID)
                    {
                        case "VID_1038&PID_1126":
                            // Init refreshes the counts first; while DeviceCount_MPG27 is still
                            // above 0 the removal is ignored.
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG27 > 0)
                                return;
                            break;
                        case "VID_1038&PID_1128":
                            // Same rule with DeviceCount_MPG34.
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MPG34 > 0)
                                return;
                            break;
                        case "VID_1038&PID_1136": //MEG381CQR
                        case "VID_1038&PID_1142": //MEG342C
                            ID = "VID_1038&PID_1136";
                            // The folded 1136 key is removed only when both DeviceCount_MEG38 and
                            // DeviceCount_MEG38_2 are 0; a remaining unit of either kind keeps the
                            // entry.
                            MainData.Device_PELRAVEL_MLC.Init();
                            if (MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38 > 0 || MainData.Device_PELRAVEL_MLC.DeviceCount_MEG38_2 > 0)
                                return;
                            try
                            {
                                // StopWatcher is given the handler name as text, matching the
                                // handler passed to StartWatcher on arrival; the empty catch means
                                // a stop failure never blocks the removal.
                                C_Watcher.StopWatcher("MEG38_OLEDBTNEventWatcher_EventArrived");
                            }
                            catch
                            {
                            }
                            break;
                        case "VID_18A5&PID_0448":
                        case "VID_18A5&PID_0449":
                            // The removal waits for LED\SSimulationData to stop mentioning the
                            // 0449 key: up to 10 checks, with a 1000 ms sleep on the calling
                            // thread after each check that still finds it. Once the text is gone,
                            // ID becomes the 0449 key and the loop ends. Example: gone at the
                            // third check, so two sleeps pass before the removal continues.
                            int j = 0;
                            for (; j < 10; j++)
                            {
                                // The registry value is read afresh on every pass, so a change
                                // written during a sleep is seen at the next check.
                                if (MainData.GetRegKey("LED", "SSimulationData").IndexOf("VID_18A5&PID_0449") > -1)
                                {
                                    ID = string.Empty;
                                }
                                else
                                {
                                    ID = "VID_18A5&PID_0449";
                                    break;
                                }
                                Thread.Sleep(1000);
                            }
                            // An empty ID means all ten checks still found the entry, about 10 s
                            // in total, and the event is dropped with no change.
                            if (ID.Equals(string.Empty)) return;
                            break;
                        case "VID_1462&PID_3FA4":
                            return;

                        case "VID_0DB0&PID_0D11":
                            // Device_GM11's device field is reset to IntPtr.Zero when the object
                            // exists, before the shared removal below runs; the null check skips
                            // the reset when there is no object.
                            if (Multimedia.Device_GM11 != null)
                                Multimedia.Device_GM11.device = IntPtr.Zero;
                            break;
                        case "VID_0DB0&PID_0D30":
                            // Same reset for Device_GM30.
                            if (Multimedia.Device_GM30 != null)
                                Multimedia.Device_GM30.device = IntPtr.Zero;
                            break;
                        case "VID_0DB0&PID_0D3B":
                        case "VID_0DB0&PID_0D3C":
                            // Either ID of the pair leads here, and the removal goes ahead only
                            // when IsDeviceConnect no longer reports the device; otherwise the
                            // event is ignored.
                            if (!Multimedia.Device_GM31W.IsDeviceConnect())
                            {
                                // The message grid is hidden through this control's own
                                // dispatcher, while the hook and flag below change immediately on
                                // the calling thread.
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    if (grid_Message_Style2.Visibility == Visibility.Visible)
                                        grid_Message_Style2.Visibility = Visibility.Hidden;
                                }));
                                // The class_F24 hook is removed and bMouseHotkey_Device cleared,
                                // so the re-hook step on arrival is skipped until the flag is set
                                // again; ID is folded to 0D3B to match the key used on arrival.
                                MainData.class_F24.UnHook();
                                bMouseHotkey_Device = false;
                                ID = "VID_0DB0&PID_0D3B";
                                break;
                            }
                            else
                                return;
                        case "VID_0DB0&PID_0D4B":
                        case "VID_0DB0&PID_0D4C":
                            // Same as the GM31W pair for Device_GM41W, without the message grid;
                            // ID folds to 0D4B.
                            if (!Multimedia.Device_GM41W.IsDeviceConnect())
                            {
                                MainData.class_F24.UnHook();
                                bMouseHotkey_Device = false;
                                ID = "VID_0DB0&PID_0D4B";
                                break;
                            }
                            else
                                return;
                        case "VID_0DB0&PID_0D5B":
                        case "VID_0DB0&PID_0D5C":
                            // Same for Device_GM51W; ID folds to 0D5B.
                            if (!Multimedia.Device_GM51W.IsDeviceConnect())
                            {
                                MainData.class_F24.UnHook();
                                bMouseHotkey_Device = false;
                                ID = "VID_0DB0&PID_0D5B";
                                break;
                            }
                            else
                                return;
                    }

                    // Uindex is captured by the queued actions below, and indexs is filled with it
                    // before ChangeAllLists(indexs, -1).
                    int Uindex = -1;
                    List<int> indexs = new List<int>();
                    // Mode 1 gives the List_PartItem position to remove; -1 sends the search to
                    // the button tags further down.
                    Uindex = MainData.VerifySupportDevice(1, ID);
                    if (Uindex > -1)
                    {
                        // A position at or past Count ends the whole method with no change and
                        // nothing queued, not even the tag search.
                        if (Uindex >= MainData.List_PartItem.Count)
                            return;

                        // 0B41 occupies two adjacent items. Only when the item at Uindex has "Top"
                        // in its ShowName are both removed; when it is not, nothing is removed
                        // from the list, while the renumbering and the queued update below still
                        // run.
                        if (ID.Equals("VID_0DB0&PID_0B41"))
                        {
                            //GK41
                            if (MainData.List_PartItem[Uindex].ShowName.Contains("Top"))
                            {
                                // This second mode-1 call comes before the two removals and does
                                // not change Uindex.
                                MainData.VerifySupportDevice(1, ID);
                                MainData.List_PartItem.RemoveAt(Uindex);
                                // The second RemoveAt at the same position takes the item that
                                // shifted down into it, which is the partner appended after the
                                // Top item on arrival.
                                MainData.List_PartItem.RemoveAt(Uindex);
                            }
                        }
                        else
                            MainData.List_PartItem.RemoveAt(Uindex);
                        // The removal and renumbering happen here on the calling thread, before
                        // the UI work is queued. Example: removing position 1 of four items leaves
                        // Index values 0, 2, 3, which this loop turns into 0, 1, 2.
                        for (int i = 0; i < MainData.List_PartItem.Count; i++)
                            MainData.List_PartItem[i].Index = i;
                        // iUSB_Flag is set once the list has changed.
                        iUSB_Flag = 1;

                        // The queued update captures ID and Uindex, so it works with the folded
                        // key and the removed position; the list it sees is already shortened.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // CheckSupportAmbientLink runs first on every removal update, before
                            // the branch on the item count.
                            CheckSupportAmbientLink();
                            // When items remain, the cleanup may choose a new current button; the
                            // else branch does the same cleanup for an empty list and ends with
                            // Button_Close_Click.
                            if (MainData.List_PartItem.Count > 0)
                            {
                                // StopAllSyncThread and StartAllSyncThread bracket the list and
                                // panel changes in both branches.
                                StopAllSyncThread();
                                // indexs is cleared and refilled with the single removed position
                                // for ChangeAllLists(indexs, -1); ChangeAllLists(Uindex) then runs
                                // once per removed item.
                                indexs.Clear();
                                indexs.Add(Uindex);
                                ChangeAllLists(indexs, -1);

                                if (ID == "VID_0DB0&PID_0B41")
                                {
                                    // ChangeAllLists(Uindex) is called twice for 0B41, once for
                                    // each of the two removed items.
                                    ChangeAllLists(Uindex);
                                    ChangeAllLists(Uindex);
                                }
                                else
                                    ChangeAllLists(Uindex);

                                // MainStyle selects which sync panel's paths are touched. For
                                // styles 0 to 15, the path that matches the type code from
                                // CheckSupportDevice(ID) gets a Transparent fill; a null panel, an
                                // unlisted code or a style outside that range leaves every path as
                                // it was.
                                switch (MainStyle)
                                {
                                    case 0:
                                        // Style 0 is the only one that also clears the fan path
                                        // for T09 and the mb path for T10 or T11.
                                        if (Panel_Sync0 != null)
                                        {
                                            // CheckSupportDevice(ID) is evaluated inside the panel
                                            // check, so it is only called when the panel exists.
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync0.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T09":
                                                    Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                                    break;
                                                // T0A maps to the mousepad path and T0B to the
                                                // headset-stand path.
                                                case "T0A":
                                                    Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                // T0C and T0E share the monitor path in every style
                                                // that lists them.
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                                // T10 and T11 share the mb path, which only style 0
                                                // has.
                                                case "T10":
                                                case "T11":
                                                    Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 1:
                                        if (Panel_Sync1 != null)
                                        {
                                            // Styles 1 to 10 and 12 to 14 list the same eight
                                            // codes on seven paths: keyboard, mouse, headset,
                                            // mousepad, headset stand, monitor and hub.
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync1.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync1.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 2:
                                        // When Panel_Sync2 is null this style changes nothing, and
                                        // the type code is not fetched.
                                        if (Panel_Sync2 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync2.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync2.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 3:
                                        if (Panel_Sync3 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync3.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync3.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 4:
                                        if (Panel_Sync4 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync4.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync4.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 5:
                                        if (Panel_Sync5 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync5.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync5.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 6:
                                        if (Panel_Sync6 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync6.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync6.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 7:
                                        if (Panel_Sync7 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync7.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync7.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 8:
                                        if (Panel_Sync8 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync8.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync8.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 9:
                                        if (Panel_Sync9 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync9.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync9.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 10:
                                        if (Panel_Sync10 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync10.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync10.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 11:
                                        if (Panel_Sync11 != null)
                                        {
                                            // Style 11 clears only the mouse and headset paths; a
                                            // removed keyboard or any other type leaves this panel
                                            // unchanged.
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T07":
                                                    Panel_Sync11.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync11.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 12:
                                        if (Panel_Sync12 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync12.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync12.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 13:
                                        if (Panel_Sync13 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync13.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync13.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 14:
                                        if (Panel_Sync14 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync14.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync14.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 15:
                                        if (Panel_Sync15 != null)
                                        {
                                            // Style 15 clears the keyboard, mouse and headset
                                            // paths only.
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync15.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync15.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                }

                                // Sync threads restart once the list and panel changes are done.
                                // ModifyButtonArray is then called in mode 1 with a tag rebuilt
                                // from the removed position and a count of 2 for 0B41 or 1
                                // otherwise.
                                StartAllSyncThread();
                                if (ID.Equals("VID_0DB0&PID_0B41"))
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                                else
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                                // IconCount drops by one whether one or two items were removed,
                                // because the device had one button; ChangeZone then receives the
                                // new count.
                                IconCount--;
                                ChangeZone(IconCount, StackButtonArray);

                                // Positions after the removed one shift down by the number of
                                // removed items: with CurrentPartIndex 4 and Uindex 2 it becomes
                                // 3, or 2 for 0B41. A value at or below Uindex is left as is.
                                if (CurrentPartIndex > Uindex)
                                {
                                    if (ID == "VID_0DB0&PID_0B41")
                                        CurrentPartIndex -= 2;
                                    else
                                        CurrentPartIndex -= 1;
                                }

                                // When CurrentPartTag contains the removed ID and AllSync is
                                // unchecked, a new button is chosen if the first slot is filled,
                                // and Button_Close_Click runs if it is empty.
                                if (CurrentPartTag.IndexOf(ID) > -1)
                                {
                                    if ((bool)AllSync.IsChecked == false)
                                    {
                                        if (StackButtonArray[0] != null)
                                        {
                                            // The new selection is position 0, or 1 when more than
                                            // one item remains, LED\PerKey_AllSync is "1" and the
                                            // first item's MainDevice is one of the two 1462 IDs
                                            // listed, so that first item is passed over.
                                            CurrentPartIndex = 0;
                                            if (MainData.List_PartItem.Count > 1 &&
                                                    MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                            {
                                                if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" ||
                                                    MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                                {
                                                    CurrentPartIndex += 1;
                                                }
                                            }
                                            // Any exception from the simulated click, for instance
                                            // a null slot at the chosen position, is swallowed and
                                            // CurrentPartIndex keeps the value set above.
                                            try
                                            {
                                                // The click goes through stack_button_Click with a
                                                // null event argument, like the automatic selection
                                                // on arrival.
                                                stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                            }
                                            catch { }
                                        }
                                        else
                                            Button_Close_Click();
                                    }
                                }
                                // This block and the one above are exclusive, one needing AllSync
                                // unchecked and this one checked; this one does not depend on
                                // whether the removed device was the current one.
                                if ((AllSync.Visibility == Visibility.Hidden) && ((bool)AllSync.IsChecked))
                                {
                                    if (StackButtonArray[0] != null)
                                    {
                                        // With AllSync hidden but checked, the selection is redone
                                        // on every removal where items remain, using the same
                                        // PerKey_AllSync rule for the first item.
                                        CurrentPartIndex = 0;
                                        if (MainData.List_PartItem.Count > 1 &&
                                                MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                        {
                                            if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" ||
                                                MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                            {
                                                CurrentPartIndex += 1;
                                            }
                                        }
                                        try
                                        {
                                            stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                        }
                                        catch { }
                                    }
                                    else
                                        Button_Close_Click();
                                }

                            }
                            else
                            {
                                // No items remain: the same list, panel and button cleanup runs
                                // without choosing a new current button, and Button_Close_Click
                                // runs at the end.
                                StopAllSyncThread();
                                indexs.Clear();
                                indexs.Add(Uindex);
                                ChangeAllLists(indexs, -1);
                                if (ID == "VID_0DB0&PID_0B41")
                                {
                                    ChangeAllLists(Uindex);
                                    ChangeAllLists(Uindex);
                                }
                                else
                                    ChangeAllLists(Uindex);

                                // Panel clearing follows the same per-style rules as in the branch
                                // with items left.
                                switch (MainStyle)
                                {
                                    case 0:
                                        if (Panel_Sync0 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync0.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T09":
                                                    Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                                case "T10":
                                                case "T11":
                                                    Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 1:
                                        if (Panel_Sync1 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync1.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync1.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 2:
                                        if (Panel_Sync2 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync2.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync2.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 3:
                                        if (Panel_Sync3 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync3.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync3.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 4:
                                        if (Panel_Sync4 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync4.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync4.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 5:
                                        if (Panel_Sync5 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync5.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync5.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 6:
                                        if (Panel_Sync6 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync6.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync6.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 7:
                                        if (Panel_Sync7 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync7.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync7.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 8:
                                        if (Panel_Sync8 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync8.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync8.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 9:
                                        if (Panel_Sync9 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync9.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync9.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 10:
                                        if (Panel_Sync10 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync10.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync10.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 11:
                                        // Style 11 here also clears only the mouse and headset
                                        // paths.
                                        if (Panel_Sync11 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T07":
                                                    Panel_Sync11.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync11.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 12:
                                        if (Panel_Sync12 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync12.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync12.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 13:
                                        if (Panel_Sync13 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync13.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync13.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 14:
                                        if (Panel_Sync14 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync14.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync14.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0A":
                                                    Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0B":
                                                    Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0C":
                                                case "T0E":
                                                    Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                                    break;
                                                case "T0D":
                                                    Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                    case 15:
                                        // Style 15 here also covers only keyboard, mouse and
                                        // headset.
                                        if (Panel_Sync15 != null)
                                        {
                                            switch (MainData.CheckSupportDevice(ID))
                                            {
                                                case "T06":
                                                    Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent;
                                                    break;
                                                case "T07":
                                                    Panel_Sync15.Path_mouse.Fill = Brushes.Transparent;
                                                    break;
                                                case "T08":
                                                    Panel_Sync15.Path_headset.Fill = Brushes.Transparent;
                                                    break;
                                            }
                                        }
                                        break;
                                }
                                // Sync threads restart and the button is handed to
                                // ModifyButtonArray in mode 1 even though no items remain;
                                // IconCount still drops by one.
                                StartAllSyncThread();
                                if (ID.Equals("VID_0DB0&PID_0B41"))
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                                else
                                    ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                                IconCount--;
                                ChangeZone(IconCount, StackButtonArray);
                                // Button_Close_Click ends the empty-list case in place of a
                                // reselection.
                                Button_Close_Click();
                            }
                            // The status is rebuilt from scratch: "ML_" plus "1" while items
                            // remain or "0" when none do.
                            DataCenter.str_device = "ML_";
                            DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";
                            // Only an empty list on the TP platform consults CheckAmbientLinkList
                            // here; every other case takes the final else.
                            if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.TP)
                            {
                                if (MainData.CheckAmbientLinkList())
                                {
                                    // With ambient-link devices present, the selector switches to
                                    // ambient mode: the profile buttons are hidden, the
                                    // ambient-mode button is shown, and a checked profile passes
                                    // its checked state to it.
                                    RadioButton_MainDevicesProfile1.Visibility = Visibility.Hidden;
                                    RadioButton_MainDevicesProfile2.Visibility = Visibility.Hidden;
                                    RadioButton_MainDevicesProfile3.Visibility = Visibility.Hidden;
                                    RadioButton_MainAmbientMode.Visibility = Visibility.Visible;

                                    if (RadioButton_MainDevicesProfile1.IsChecked == true ||
                                        RadioButton_MainDevicesProfile2.IsChecked == true ||
                                        RadioButton_MainDevicesProfile3.IsChecked == true)
                                        RadioButton_MainAmbientMode.IsChecked = true;

                                    // The ambient-link tag, the game-sync image, text, check
                                    // control and radio button, and the ambient-link radio button
                                    // are all made visible.
                                    Img_AmbientLinkTag.Visibility = Visibility.Visible;

                                    Img_GameSync.Visibility = Visibility.Visible;
                                    tbx_GameSync.Visibility = Visibility.Visible;
                                    GameSyncCheck.Visibility = Visibility.Visible;

                                    RadioButton_MainGameSync.Visibility = Visibility.Visible;

                                    RadioButton_MainAmbientLink.Visibility = Visibility.Visible;

                                    // str_device is replaced, not appended to, so the "ML_0"
                                    // prefix built above does not survive: the result is "ML_1;"
                                    // plus the StringLabelAmbientLink resource, before the AB
                                    // suffix.
                                    DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink") as string;

                                    DataCenter.DisplayName = new string[] { TryFindResource("StringLabelAmbientLink") as string };
                                }
                                else
                                {
                                    // Without ambient-link devices, the StringLabelMysticLight
                                    // resource is appended to "ML_0", the ambient light option is
                                    // unchecked and closed, and test is hidden.
                                    DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight") as string;
                                    DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                    AmbientLight.IsChecked = false;
                                    AmbientLight_Close();
                                    test.Visibility = Visibility.Hidden;
                                }
                            }
                            else
                            {
                                // In every other case a fixed literal is appended and used for
                                // DisplayName, and the ambient light option is unchecked and
                                // closed as well. Example: two items left on any platform gives
                                // "ML_1;" plus the literal, then the AB suffix.
                                DataCenter.str_device += ";Mystic Light";
                                DataCenter.DisplayName = new string[] { "Mystic Light" };
                                AmbientLight.IsChecked = false;
                                AmbientLight_Close();
                                test.Visibility = Visibility.Hidden;
                            }

                            // The AB suffix is appended after the label in every branch, so an
                            // empty list on TP with ambient-link devices sends
                            // "ML_1;<label>;AB_1".
                            DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";

                            // Same 8-byte header and UTF-8 payload layout as on arrival.
                            byte[] buffer = new byte[] { 3, 0x00, 0x00, 1, (byte)(255), (byte)(255), (byte)(255), 1 };
                            byte[] strInfo = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                            Array.Resize(ref buffer, 8 + strInfo.Length);
                            Array.Copy(strInfo, 0, buffer, 8, strInfo.Length);
                            DataCenter.Transfer_ToUI("MainUI", buffer);
                            // LED\Show_ML_AB receives the same text that was sent to "MainUI".
                            MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                        }));
                        // This route ends here; the tag search below runs only when mode 1
                        // returned -1.
                        return;
                    }
                    // Search when mode 1 found no item: on the UI thread, the first stack button
                    // whose Tag contains ID supplies the position, read with Convert.ToInt32 from
                    // the third '|'-separated field of its tag, whose format is set by
                    // ModifyButtonArray.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        bool bAdd = false; //移除
                        for (int i = 0; i < StackButtonArray.Length; i++)
                        {
                            if (StackButtonArray[i] != null && StackButtonArray[i].stack_button.Tag.ToString().IndexOf(ID) > -1)
                            {
                                bAdd = true;
                                string[] tmptags = StackButtonArray[i].stack_button.Tag.ToString().Split('|');
                                Uindex = Convert.ToInt32(tmptags[2]);
                                break;
                            }
                        }
                        // The position is used only when a button matched and it lies inside
                        // List_PartItem; otherwise this action ends with no change and no status
                        // message.
                        if (bAdd && Uindex > -1 && Uindex < MainData.List_PartItem.Count)
                        {
                            // Same Top rule for 0B41 as in the first route, but here the list is
                            // changed on the UI thread inside the queued action.
                            if (ID.Equals("VID_0DB0&PID_0B41"))
                            {
                                //GK41
                                if (MainData.List_PartItem[Uindex].ShowName.Contains("Top"))
                                {
                                    MainData.VerifySupportDevice(1, ID);
                                    MainData.List_PartItem.RemoveAt(Uindex);
                                    MainData.List_PartItem.RemoveAt(Uindex);
                                }
                            }
                            else
                                MainData.List_PartItem.RemoveAt(Uindex);
                            for (int i = 0; i < MainData.List_PartItem.Count; i++)
                                MainData.List_PartItem[i].Index = i;
                            // iUSB_Flag is set and a second action is queued from inside the
                            // first; it runs after the current one finishes, with the list already
                            // shortened.
                            iUSB_Flag = 1;
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                CheckSupportAmbientLink();
                                // From here the body mirrors the first route: cleanup with
                                // reselection when items remain, cleanup ending in
                                // Button_Close_Click when none do, then the status message.
                                if (MainData.List_PartItem.Count > 0)
                                {
                                    StopAllSyncThread();
                                    indexs.Clear();
                                    indexs.Add(Uindex);
                                    // ChangeAllLists receives the removed position in a list with
                                    // -1 as second argument, then once more per removed item.
                                    ChangeAllLists(indexs, -1);
                                    if (ID == "VID_0DB0&PID_0B41")
                                    {
                                        ChangeAllLists(Uindex);
                                        ChangeAllLists(Uindex);
                                    }
                                    else
                                        ChangeAllLists(Uindex);

                                    // The panel rules are the same as in the first route: style 0
                                    // also clears the fan and mb paths, style 11 only mouse and
                                    // headset, style 15 keyboard, mouse and headset.
                                    switch (MainStyle)
                                    {
                                        case 0:
                                            if (Panel_Sync0 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync0.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T09":
                                                        Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T10":
                                                    case "T11":
                                                        Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 1:
                                            if (Panel_Sync1 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync1.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync1.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 2:
                                            if (Panel_Sync2 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync2.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync2.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 3:
                                            if (Panel_Sync3 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync3.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync3.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 4:
                                            if (Panel_Sync4 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync4.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync4.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 5:
                                            if (Panel_Sync5 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync5.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync5.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 6:
                                            if (Panel_Sync6 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync6.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync6.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 7:
                                            if (Panel_Sync7 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync7.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync7.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 8:
                                            if (Panel_Sync8 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync8.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync8.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 9:
                                            if (Panel_Sync9 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync9.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync9.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 10:
                                            if (Panel_Sync10 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync10.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync10.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 11:
                                            // Style 11 again clears only mouse and headset.
                                            if (Panel_Sync11 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T07":
                                                        Panel_Sync11.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync11.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 12:
                                            if (Panel_Sync12 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync12.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync12.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 13:
                                            if (Panel_Sync13 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync13.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync13.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 14:
                                            if (Panel_Sync14 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync14.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync14.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 15:
                                            if (Panel_Sync15 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync15.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync15.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                    // Sync threads restart, and the button tag for
                                    // ModifyButtonArray in mode 1 is rebuilt from Uindex and the
                                    // count of 2 or 1.
                                    StartAllSyncThread();
                                    if (ID.Equals("VID_0DB0&PID_0B41"))
                                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                                    else
                                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                                    IconCount--;
                                    ChangeZone(IconCount, StackButtonArray);

                                    // Selection indexes after the removed position shift down by
                                    // 1, or by 2 for 0B41; for example CurrentPartIndex 5 with
                                    // Uindex 3 becomes 4.
                                    if (CurrentPartIndex > Uindex)
                                    {
                                        if (ID == "VID_0DB0&PID_0B41")
                                            CurrentPartIndex -= 2;
                                        else
                                            CurrentPartIndex -= 1;
                                    }

                                    // A removed device that was current triggers reselection when
                                    // AllSync is unchecked, using the same PerKey_AllSync rule for
                                    // the first item as the first route.
                                    if (CurrentPartTag.IndexOf(ID) > -1)
                                    {
                                        if ((bool)AllSync.IsChecked == false)
                                        {
                                            if (StackButtonArray[0] != null)
                                            {
                                                CurrentPartIndex = 0;
                                                if (MainData.List_PartItem.Count > 1 &&
                                                        MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                                {
                                                    if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" ||
                                                        MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                                    {
                                                        CurrentPartIndex += 1;
                                                    }
                                                }
                                                // Any exception from the click is swallowed, as in
                                                // the first route.
                                                try
                                                {
                                                    stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                                }
                                                catch (Exception ex) { }
                                            }
                                            else
                                                Button_Close_Click();
                                        }
                                    }
                                    // With AllSync hidden but checked, the first slot, or the one
                                    // after a listed first item, is clicked, or Button_Close_Click
                                    // runs when the first slot is empty.
                                    if ((AllSync.Visibility == Visibility.Hidden) && ((bool)AllSync.IsChecked))
                                    {
                                        if (StackButtonArray[0] != null)
                                        {
                                            CurrentPartIndex = 0;
                                            if (MainData.List_PartItem.Count > 1 &&
                                                    MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                            {
                                                if (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" ||
                                                    MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601")
                                                {
                                                    CurrentPartIndex += 1;
                                                }
                                            }
                                            try
                                            {
                                                stack_button_Click(StackButtonArray[CurrentPartIndex].stack_button, null);
                                            }
                                            catch (Exception ex) { }
                                        }
                                        else
                                            Button_Close_Click();
                                    }
                                }
                                else
                                {
                                    // Empty list after the removal: cleanup without reselection.
                                    StopAllSyncThread();
                                    indexs.Clear();
                                    indexs.Add(Uindex);
                                    ChangeAllLists(indexs, -1);
                                    if (ID == "VID_0DB0&PID_0B41")
                                    {
                                        ChangeAllLists(Uindex);
                                        ChangeAllLists(Uindex);
                                    }
                                    else
                                        ChangeAllLists(Uindex);

                                    // The per-style panel clearing is unchanged in this branch.
                                    switch (MainStyle)
                                    {
                                        case 0:
                                            if (Panel_Sync0 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync0.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync0.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync0.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T09":
                                                        Panel_Sync0.Path_fan.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync0.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync0.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync0.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync0.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T10":
                                                    case "T11":
                                                        Panel_Sync0.Path_mb.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 1:
                                            if (Panel_Sync1 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync1.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync1.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync1.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync1.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync1.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync1.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync1.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 2:
                                            if (Panel_Sync2 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync2.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync2.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync2.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync2.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync2.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync2.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync2.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 3:
                                            if (Panel_Sync3 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync3.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync3.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync3.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync3.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync3.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync3.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync3.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 4:
                                            if (Panel_Sync4 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync4.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync4.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync4.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync4.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync4.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync4.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync4.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 5:
                                            if (Panel_Sync5 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync5.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync5.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync5.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync5.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync5.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync5.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync5.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 6:
                                            if (Panel_Sync6 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync6.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync6.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync6.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync6.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync6.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync6.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync6.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 7:
                                            if (Panel_Sync7 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync7.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync7.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync7.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync7.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync7.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync7.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync7.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 8:
                                            if (Panel_Sync8 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync8.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync8.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync8.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync8.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync8.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync8.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync8.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 9:
                                            if (Panel_Sync9 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync9.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync9.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync9.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync9.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync9.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync9.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync9.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 10:
                                            if (Panel_Sync10 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync10.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync10.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync10.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync10.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync10.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync10.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync10.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 11:
                                            if (Panel_Sync11 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T07":
                                                        Panel_Sync11.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync11.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 12:
                                            if (Panel_Sync12 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync12.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync12.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync12.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync12.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync12.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync12.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync12.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 13:
                                            if (Panel_Sync13 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync13.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync13.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync13.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync13.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync13.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync13.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync13.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 14:
                                            if (Panel_Sync14 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync14.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync14.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync14.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0A":
                                                        Panel_Sync14.Path_mousepad.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0B":
                                                        Panel_Sync14.Path_headset_stand.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0C":
                                                    case "T0E":
                                                        Panel_Sync14.Path_monitor.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T0D":
                                                        Panel_Sync14.Path_hub.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                        case 15:
                                            if (Panel_Sync15 != null)
                                            {
                                                switch (MainData.CheckSupportDevice(ID))
                                                {
                                                    case "T06":
                                                        Panel_Sync15.Path_keyboard.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T07":
                                                        Panel_Sync15.Path_mouse.Fill = Brushes.Transparent;
                                                        break;
                                                    case "T08":
                                                        Panel_Sync15.Path_headset.Fill = Brushes.Transparent;
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                    // The steps after the panel switch match the empty-list branch
                                    // of the first route: restart sync threads, remove the button
                                    // in mode 1, decrement IconCount, update the zone and call
                                    // Button_Close_Click.
                                    StartAllSyncThread();
                                    if (ID.Equals("VID_0DB0&PID_0B41"))
                                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|2", "");
                                    else
                                        ModifyButtonArray(1, ID + "|" + Uindex.ToString() + "|1", "");
                                    IconCount--;
                                    ChangeZone(IconCount, StackButtonArray);
                                    Button_Close_Click();

                                }

                                // The status string is rebuilt as in the first route except for
                                // its last branch.
                                DataCenter.str_device = "ML_";
                                DataCenter.str_device += MainData.List_PartItem.Count > 0 ? "1" : "0";
                                // On TP with an empty list the ambient-link check decides between
                                // the ambient-mode switch and the StringLabelMysticLight label, as
                                // before.
                                if (MainData.List_PartItem.Count <= 0 && DataCenter.PlatformInfo.PlatformType == Enum_Platform.TP)
                                {
                                    if (MainData.CheckAmbientLinkList())
                                    {
                                        RadioButton_MainDevicesProfile1.Visibility = Visibility.Hidden;
                                        RadioButton_MainDevicesProfile2.Visibility = Visibility.Hidden;
                                        RadioButton_MainDevicesProfile3.Visibility = Visibility.Hidden;
                                        RadioButton_MainAmbientMode.Visibility = Visibility.Visible;

                                        if (RadioButton_MainDevicesProfile1.IsChecked == true ||
                                            RadioButton_MainDevicesProfile2.IsChecked == true ||
                                            RadioButton_MainDevicesProfile3.IsChecked == true)
                                            RadioButton_MainAmbientMode.IsChecked = true;

                                        Img_AmbientLinkTag.Visibility = Visibility.Visible;

                                        Img_GameSync.Visibility = Visibility.Visible;
                                        tbx_GameSync.Visibility = Visibility.Visible;
                                        GameSyncCheck.Visibility = Visibility.Visible;

                                        RadioButton_MainGameSync.Visibility = Visibility.Visible;

                                        RadioButton_MainAmbientLink.Visibility = Visibility.Visible;

                                        // Replacing str_device here also discards the "ML_0"
                                        // prefix, so the message reports "ML_1" with the
                                        // ambient-link label.
                                        DataCenter.str_device = "ML_1;" + TryFindResource("StringLabelAmbientLink") as string;

                                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelAmbientLink") as string };
                                    }
                                    else
                                    {
                                        DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight") as string;
                                        DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                        AmbientLight.IsChecked = false;
                                        AmbientLight_Close();
                                        test.Visibility = Visibility.Hidden;
                                    }
                                }
                                else
                                {
                                    // In this route the final branch appends the
                                    // StringLabelMysticLight resource and uses it for DisplayName.
                                    DataCenter.str_device += ";" + TryFindResource("StringLabelMysticLight") as string;
                                    DataCenter.DisplayName = new string[] { TryFindResource("StringLabelMysticLight") as string };
                                    AmbientLight.IsChecked = false;
                                    AmbientLight_Close();
                                    test.Visibility = Visibility.Hidden;
                                }

                                // The AB suffix reflects CheckAmbientLinkList at the time this
                                // action runs.
                                DataCenter.str_device += MainData.CheckAmbientLinkList() ? ";AB_1" : ";AB_0";

                                // The header and payload are built as in the other two places,
                                // then sent to "MainUI" and stored in LED\Show_ML_AB.
                                byte[] buffer = new byte[] { 3, 0x00, 0x00, 1, (byte)(255), (byte)(255), (byte)(255), 1 };
                                byte[] strInfo = System.Text.Encoding.UTF8.GetBytes(DataCenter.str_device);
                                Array.Resize(ref buffer, 8 + strInfo.Length);
                                Array.Copy(strInfo, 0, buffer, 8, strInfo.Length);
                                DataCenter.Transfer_ToUI("MainUI", buffer);

                                MainData.SetRegKey("LED", "Show_ML_AB", DataCenter.str_device, RegistryValueKind.String);
                            }));
                        }
                    }));
                    // The removal event is complete once the tag-search action is queued; the
                    // outcome depends entirely on what that action finds on the UI thread.
                    break;
            }
        }
    }
}

/*
 * Builds the device-card panel from the detected-device lists and the single-device type fields,
 * and opens a headset's settings page, with a firmware version check for one model.
 * NewDeviceCards_Multiple clears UC_DeviceCardPanel and adds one card per distinct headset, mouse,
 * keyboard and gamepad type. It then adds one card for each single-device field not set to NULL.
 * Every card goes through AddDeviceCard_New, and gets a battery reading from the matching device
 * object where one exists. Headset_Click picks, or creates on first use, the device object and
 * page for HeadsetType and places that page on Canvas_Main. The version helpers read
 * comma-separated lines from DataCenter.List_FileContent and share results through fields such as
 * OldVersion, NewVersion and NeedUpdate, so OldVersion must be set before DevectNewVersion or
 * CheckVersionSupport runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


using System.Diagnostics;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using System.Management;

using System.Windows.Threading;
using System.Threading;
using System.Windows.Interop;
using System.Windows.Controls;
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace UC_Gaming_Gear
{
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Rebuilds every card from scratch and fills the panel in a fixed order: headsets, mice,
        /// keyboards, gamepads, then B905D, KC013, MEG381, G_Key, B922 and AIHMI. An exception
        /// outside the per-item handlers stops the build with only the cards added so far. The
        /// outer catch does not rethrow, so the loading popup is still hidden at the end.
        /// </summary>
        public void NewDeviceCards_Multiple()
        {
            // The loading popup is shown through the Dispatcher, so this call works whichever
            // thread runs the method. It stays up until the matching Invoke after the build.
            Dispatcher.Invoke(new Action(() =>
            {
                UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }));

            try
            {
                // Clearing first means the existence checks below only see cards added earlier in
                // this same run. Each list therefore gives at most one card per distinct type
                // value, and a type listed twice yields a single card.
                UC_DeviceCardPanel.Children.Clear();
                UC_DeviceCard _t;
                Boolean _isExist;

                if (HeadsetList.Count() != 0)
                {
                    foreach (var _s in HeadsetList)
                    {
                        // Unlike the other lists, a headset card is created, initialized and given
                        // its battery before the duplicate check. A repeated headset type still
                        // builds a card, which is then not added.
                        _t = new UC_DeviceCard();
                        _t.DeviceType = EnumDeviceType.Headset;
                        _t.HeadsetType = _s;
                        AddDeviceCard_New(ref _t, EnumDeviceType.Headset.ToString(), _t.HeadsetType.ToString());

                        // Only the GH50W card shows a battery, read from the GH50W device object's
                        // Battery_Cur with charging passed as false. Every other headset hides the
                        // battery panel.
                        if (_s == EnumHeadsetType.GH50W)
                        {
                            _t.UI_Battery_Panel.Visibility = Visibility.Visible;
                            _t.SetBattery(Device_Headset_GH50W.Battery_Cur, false);
                        }
                        else
                        {
                            _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                        }

                        _isExist = false;
                        // Linear scan over the panel that compares only UC_DeviceCard children,
                        // and only by HeadsetType.
                        foreach (var _card in UC_DeviceCardPanel.Children)
                        {
                            if (_card is UC_DeviceCard)
                            {
                                if (((UC_DeviceCard)_card).HeadsetType == _s)
                                {
                                    _isExist = true;
                                    break;
                                }
                            }
                        }

                        if (!_isExist) UC_DeviceCardPanel.Children.Add(_t);
                    }
                    ProgramLogMessagePrint($" Add Headset - {HeadsetType.ToString()}");
                }

                if (MouseList.Count() != 0)
                {
                    foreach (var _m in MouseList)
                    {
                        // Mice are checked for an existing card before anything is created, so a
                        // repeated MouseType costs no card construction or Init call.
                        _isExist = false;
                        foreach (var _card in UC_DeviceCardPanel.Children)
                        {
                            if (_card is UC_DeviceCard)
                            {
                                if (((UC_DeviceCard)_card).MouseType == _m)
                                {
                                    _isExist = true;
                                    break;
                                }
                            }
                        }

                        if (!_isExist)
                        {
                            _t = new UC_DeviceCard();
                            _t.DeviceType = EnumDeviceType.Mouse;
                            _t.MouseType = _m;
                            AddDeviceCard_New(ref _t, EnumDeviceType.Mouse.ToString(), _t.MouseType.ToString());

                            WriteLog(_m.ToString());

                            // Battery errors stay local to this card: a failing device object only
                            // logs "DeviceCard Set Battery", and the card is still added and
                            // logged below.
                            try
                            {
                                // Each mouse type reads its battery from the device object for its
                                // model family and skips silently when that object is null. Dongle
                                // entries pass the device's own charging flag, while the matching
                                // _Mouse or wired entries always pass true. Types not listed fall
                                // to default and get no battery call.
                                switch (_m)
                                {
                                    case EnumMouseType.VERSA3008K_Dongle:
                                        if (Device_Mouse_VERSA3008K != null)
                                        {
                                            // A VERSA3008K dongle reading above 100 is not shown,
                                            // so the card keeps whatever battery state Init gave
                                            // it. For example, Battery_cur 101 skips SetBattery,
                                            // while 100 is shown.
                                            if (Device_Mouse_VERSA3008K.Battery_cur <= 100)
                                            {
                                                _t.SetBattery(Device_Mouse_VERSA3008K.Battery_cur, Device_Mouse_VERSA3008K.IsCharging);
                                            }
                                        }

                                        // Both VERSA3008K variants make sure the shared
                                        // UC_VERSA3008K page exists. It is created once and reused
                                        // on later rebuilds.
                                        if (DataCenter._VERSA300_8K == null)
                                        {
                                            DataCenter._VERSA300_8K = new UC_VERSA3008K();
                                        }
                                        break;
                                    case EnumMouseType.VERSA3008K_Mouse:
                                        if (Device_Mouse_VERSA3008K != null)
                                        {
                                            _t.SetBattery(Device_Mouse_VERSA3008K.Battery_cur, true);
                                        }

                                        if (DataCenter._VERSA300_8K == null)
                                        {
                                            DataCenter._VERSA300_8K = new UC_VERSA3008K();
                                        }
                                        break;
                                    // Same pattern as VERSA3008K: the dongle reading is capped at
                                    // 100, and a shared UC_VERSA5008K page is created if it is
                                    // missing.
                                    case EnumMouseType.VERSA5008K_Dongle:
                                        if (Device_Mouse_VERSA5008K != null)
                                        {
                                            if (Device_Mouse_VERSA5008K.Battery_cur <= 100)
                                            {
                                                _t.SetBattery(Device_Mouse_VERSA5008K.Battery_cur, Device_Mouse_VERSA5008K.IsCharging);
                                            }
                                        }

                                        if (DataCenter._VERSA500_8K == null)
                                        {
                                            DataCenter._VERSA500_8K = new UC_VERSA5008K();
                                        }
                                        break;
                                    case EnumMouseType.VERSA5008K_Mouse:
                                        if (Device_Mouse_VERSA5008K != null)
                                        {
                                            _t.SetBattery(Device_Mouse_VERSA5008K.Battery_cur, true);
                                        }

                                        if (DataCenter._VERSA500_8K == null)
                                        {
                                            DataCenter._VERSA500_8K = new UC_VERSA5008K();
                                        }
                                        break;
                                    // From here on, dongle readings are passed without the 100
                                    // cap, and no settings page is created ahead of time.
                                    case EnumMouseType.VERSAPRO_WIRELESS_Dongle:
                                        if (Device_Mouse_VERSAPROW != null)
                                        {
                                            _t.SetBattery(Device_Mouse_VERSAPROW.Battery_cur, Device_Mouse_VERSAPROW.IsCharging);
                                        }
                                        break;
                                    case EnumMouseType.VERSAPRO_WIRELESS_Mouse:
                                        if (Device_Mouse_VERSAPROW != null)
                                        {
                                            _t.SetBattery(Device_Mouse_VERSAPROW.Battery_cur, true);
                                        }
                                        break;
                                    case EnumMouseType.VERSA300Elite_Dongle:
                                        if (Device_Mouse_VERSA300Elite != null)
                                        {
                                            _t.SetBattery(Device_Mouse_VERSA300Elite.Battery_cur, Device_Mouse_VERSA300Elite.IsCharging);
                                        }
                                        break;
                                    case EnumMouseType.GM51W_Dongle:
                                        if (Device_Mouse_GM51W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM51W.Battery_cur, Device_Mouse_GM51W.IsCharging);
                                        }
                                        break;
                                    case EnumMouseType.GM51W_Mouse:
                                        if (Device_Mouse_GM51W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM51W.Battery_cur, true);
                                        }
                                        break;
                                    // GM41 models read Battrey and bCharging, and GM31W reads
                                    // battery and bCharging, instead of Battery_cur and
                                    // IsCharging.
                                    case EnumMouseType.GM41Wireless:
                                        if (Device_Mouse_GM41W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM41W.Battrey, Device_Mouse_GM41W.bCharging);
                                        }
                                        break;
                                    case EnumMouseType.GM41Wired:
                                        if (Device_Mouse_GM41W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM41W.Battrey, true);
                                        }
                                        break;
                                    case EnumMouseType.GM41Wireless_STALKER2:
                                        if (Device_Mouse_GM41W_STALKER2 != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM41W_STALKER2.Battrey, Device_Mouse_GM41W_STALKER2.bCharging);
                                        }
                                        break;
                                    case EnumMouseType.GM41Wired_STALKER2:
                                        if (Device_Mouse_GM41W_STALKER2 != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM41W_STALKER2.Battrey, true);
                                        }
                                        break;
                                    case EnumMouseType.GM31W_Dongle:
                                        if (Device_Mouse_GM31_GM31W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM31_GM31W.battery, Device_Mouse_GM31_GM31W.bCharging);
                                        }
                                        break;
                                    case EnumMouseType.GM31W_Mouse:
                                        if (Device_Mouse_GM31_GM31W != null)
                                        {
                                            _t.SetBattery(Device_Mouse_GM31_GM31W.battery, true);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogMessagePrint($"DeviceCard Set Battery", ex);
                            }

                            UC_DeviceCardPanel.Children.Add(_t);
                            ProgramLogMessagePrint($" Add Mouse - {_m.ToString()}");
                        }
                    }
                }

                if (KeyboardList.Count() != 0)
                {
                    foreach (var _k in KeyboardList)
                    {
                        // Keyboards follow the mouse pattern: a duplicate KeyboardType is detected
                        // before any card is built.
                        _isExist = false;
                        foreach (var _card in UC_DeviceCardPanel.Children)
                        {
                            if (_card is UC_DeviceCard)
                            {
                                if (((UC_DeviceCard)_card).KeyboardType == _k)
                                {
                                    _isExist = true; break;
                                }
                            }
                        }

                        if (!_isExist)
                        {
                            ProgramLogMessagePrint(_k.ToString());

                            _t = new UC_DeviceCard();
                            _t.DeviceType = EnumDeviceType.Keyboard;
                            _t.KeyboardType = _k;
                            AddDeviceCard_New(ref _t, EnumDeviceType.Keyboard.ToString(), _t.KeyboardType.ToString());

                            // STRIKEPRO cards leave battery panel visibility as Init set it,
                            // STRIKE700 cards force it visible, and any other keyboard hides it.
                            switch (_k)
                            {
                                case EnumKeyboardType.STRIKEPRO_Keyboard:
                                    if (Device_Keyboard_Strike != null) _t.SetBattery(Device_Keyboard_Strike.Battery, true);
                                    break;
                                case EnumKeyboardType.STRIKEPRO_Dongle:
                                    if (Device_Keyboard_Strike != null) _t.SetBattery(Device_Keyboard_Strike.Battery, Device_Keyboard_Strike.IsCharge);
                                    break;
                                case EnumKeyboardType.STRIKE700_Keyboard:

                                    // For STRIKE700, OpenDevice and GetBattery are called before
                                    // CurrentBattery and _is_Charge are read. Building this card
                                    // therefore performs device calls on the current thread.
                                    if (Device_Keyboard_Strike700 != null)
                                    {
                                        _t.UI_Battery_Panel.Visibility = Visibility.Visible;
                                        DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                                        _t.SetBattery(Device_Keyboard_Strike700.CurrentBattery, DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge);
                                    }

                                    break;
                                case EnumKeyboardType.STRIKE700_Dongle:
                                    if (Device_Keyboard_Strike700 != null)
                                    {
                                        _t.UI_Battery_Panel.Visibility = Visibility.Visible;
                                        DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                                        DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();
                                        _t.SetBattery(Device_Keyboard_Strike700.CurrentBattery, DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge);
                                    }
                                    break;
                                default:
                                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                                    break;
                            }

                            UC_DeviceCardPanel.Children.Add(_t);
                            ProgramLogMessagePrint($" Add Keyboard - {_k.ToString()}");
                        }
                    }
                }

                if (GamePadList.Count() != 0)
                {
                    foreach (var _k in GamePadList)
                    {
                        // Each gamepad has its own try. A failure for one type is logged with that
                        // type in the message, and the loop moves on to the next gamepad.
                        try
                        {
                            _isExist = false;
                            foreach (var _card in UC_DeviceCardPanel.Children)
                            {
                                if (_card is UC_DeviceCard)
                                {
                                    if (((UC_DeviceCard)_card).GamePadType == _k)
                                    {
                                        _isExist = true;
                                        break;
                                    }
                                }
                            }

                            if (!_isExist)
                            {
                                _t = new UC_DeviceCard
                                {
                                    DeviceType = EnumDeviceType.GamePad,
                                    GamePadType = _k
                                };
                                AddDeviceCard_New(ref _t, EnumDeviceType.GamePad.ToString(), _t.GamePadType.ToString());

                                // Wired gamepads always show 100 and charging. GC300W wireless
                                // shows the entry's Battery when DataCenter._GC300W and its entry
                                // exist, otherwise 100, never charging, and falls back to 100 if
                                // reading throws. Other gamepad types get no battery call.
                                switch (_k)
                                {
                                    case EnumGamePadType.Force_Pro_wired:
                                        _t.SetBattery(100, true);
                                        break;
                                    case EnumGamePadType.GC300W_wired:
                                        _t.SetBattery(100, true);
                                        break;
                                    case EnumGamePadType.GC300W_wireless:
                                        try
                                        {
                                            int battery = 100;
                                            if (DataCenter._GC300W?.entry != null)
                                            {
                                                battery = DataCenter._GC300W.entry.Battery;
                                            }
                                            _t.SetBattery(battery, false);
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorLogMessagePrint($"GC300W_wireless_Card_Battery", ex);
                                            _t.SetBattery(100, false);
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                UC_DeviceCardPanel.Children.Add(_t);
                                // UpdateLayout forces an immediate measure and arrange after each
                                // gamepad card is added, instead of waiting for the next layout
                                // pass.
                                UC_DeviceCardPanel.UpdateLayout();
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLogMessagePrint($"GamePadList_{_k}", ex);
                        }
                    }
                }
                else
                {
                    // GamePadList is empty, remove all GamePad cards
                    ProgramLogMessagePrint("GamePadList is empty, removing all GamePad cards");
                    // ToList takes a snapshot, so removing from Children inside the loop does not
                    // change the sequence being enumerated.
                    var gamePadCardsToRemove = UC_DeviceCardPanel.Children.OfType<UC_DeviceCard>()
                        .Where(card => card.DeviceType == EnumDeviceType.GamePad)
                        .ToList();

                    foreach (var card in gamePadCardsToRemove)
                    {
                        ProgramLogMessagePrint($"  Removing GamePad card: {card.GamePadType}");
                        UC_DeviceCardPanel.Children.Remove(card);
                        // The card is detached from the panel first, then Release is called on it.
                        card.Release();
                    }
                    
                    // Layout is refreshed only when at least one card was actually removed.
                    if (gamePadCardsToRemove.Count > 0)
                    {
                        UC_DeviceCardPanel.UpdateLayout();
                    }
                }

                // The single-device fields use NULL to mean no device. There is no duplicate check
                // here: each non-NULL field adds exactly one card, with its battery panel
                // collapsed.
                if (B905DType != EnumB905DType.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.B905D;
                    _t.B905DType = B905DType;
                    AddDeviceCard_New(ref _t, EnumDeviceType.B905D.ToString(), _t.B905DType.ToString());
                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {B905DType.ToString()}");
                }

                if (KC013Type != EnumKC013Type.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.KC013;
                    _t.KC013Type = KC013Type;
                    AddDeviceCard_New(ref _t, EnumDeviceType.KC013.ToString(), _t.KC013Type.ToString());
                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {KC013Type.ToString()}");
                }

                if (MEG381Type != EnumMEG381Type.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.MEG381;
                    _t.MEG381Type = MEG381Type;
                    AddDeviceCard_New(ref _t, EnumDeviceType.MEG381.ToString(), _t.MEG381Type.ToString());
                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {MEG381Type.ToString()}");
                }


                if (G_Key_Type != Enum_G_Key_Type.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.G_Key;
                    _t.G_Key_Type = G_Key_Type;
                    AddDeviceCard_New(ref _t, EnumDeviceType.G_Key.ToString(), _t.G_Key_Type.ToString());
                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {G_Key_Type.ToString()}");
                }

                if (B922_Type != EnumB922Type.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.B922;

                    // The computer model is read through WMI to choose the card variant. This
                    // reading, not B922_Type, decides between B922_14 and B922.
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT Model FROM Win32_ComputerSystem");
                    string strModelName = "";
                    string strDeviceModel = "B922";
                    if (searcher != null)
                    {
                        try
                        {
                            // If several rows come back, the last row's Model wins. A missing or
                            // unconvertible value becomes empty through the helper's default and
                            // the ?? fallback.
                            foreach (ManagementObject _o in searcher.Get())
                            {
                                strModelName = GetValueFromWMIManagementObject<string>("Model", _o) ?? "";
                            }
                        }
                        catch (Exception ex)
                        {
                            // On a WMI failure the error is logged and the thread pauses for 500
                            // ms. strModelName stays empty, so the plain B922 card is used.
                            ErrorLogMessagePrint($"WMI ComputerSystem failed.", ex);
                            Thread.Sleep(500);
                        }
                    }

                    _t.B922_Type = B922_Type;
                    // Contains matches "14" anywhere in the model text. For example, "X14" and
                    // "X140" both pick B922_14, while "X16" picks B922. B922_14 is passed as both
                    // the type and the name, which is why AddDeviceCard_New lists it as its own
                    // case.
                    if (strModelName.Contains("14"))
                    {
                        strDeviceModel = "B922_14";
                        AddDeviceCard_New(ref _t, strDeviceModel, strDeviceModel);
                    }
                    else
                    {
                        strDeviceModel = "B922";
                        // The plain path uses the enum names, so Init receives B922_Type's name
                        // rather than the fixed string.
                        AddDeviceCard_New(ref _t, EnumDeviceType.B922.ToString(), _t.B922_Type.ToString());
                    }

                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {B922_Type.ToString()}");
                }

                if (AIHMI_Type != EnumAIHMIType.NULL)
                {
                    _t = new UC_DeviceCard();
                    _t.DeviceType = EnumDeviceType.AIHMI;
                    _t.AIHMI_Type = AIHMI_Type;
                    // AIHMI passes the field's name directly, so the card's Init name always
                    // matches the AIHMI_Type just stored on it.
                    AddDeviceCard_New(ref _t, EnumDeviceType.AIHMI.ToString(), AIHMI_Type.ToString());
                    _t.UI_Battery_Panel.Visibility = Visibility.Collapsed;
                    UC_DeviceCardPanel.Children.Add(_t);
                    ProgramLogMessagePrint($" Add Device - {AIHMI_Type.ToString()}");
                }
            }
            catch (Exception ex) { ErrorLogMessagePrint("DetectDevice", ex); }

            Dispatcher.Invoke(new Action(() =>
            {
                // Runs after both normal completion and a caught exception, so the popup never
                // stays visible once the build ends.
                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// Reads a named WMI property and converts it with Convert.ChangeType. Any exception, such
        /// as an unknown property name or a value that cannot become T, is logged with the property
        /// name and returns default(T). For reference types that is null, which callers must
        /// handle.
        /// </summary>
        public T GetValueFromWMIManagementObject<T>(string sName, ManagementObject _o)
        {
            try
            {
                return (T)Convert.ChangeType(_o.Properties[sName].Value, typeof(T));
            }
            catch (Exception ex)
            {
                ProgramLogMessagePrint($"WMI Object convert error [{sName}] : {ex.Message}");
                return default(T);
            }
        }

        /// <summary>
        /// Makes the card visible and calls Init with DeviceName when DevType is one of the listed
        /// names; every listed case does the same thing. A DevType outside the list leaves the card
        /// visible but not initialized. DevType must match an EnumDeviceType name or "B922_14". The
        /// card is passed by ref, but the reference is never replaced, so callers keep using the
        /// same object.
        /// </summary>
        private void AddDeviceCard_New(ref UC_DeviceCard bt, string DevType, string DeviceName)
        {
            bt.Visibility = Visibility.Visible;

            switch (DevType)
            {
                case "Headset":
                    bt.Init(DeviceName);
                    break;
                case "Mouse":
                    bt.Init(DeviceName);
                    break;
                case "Keyboard":
                    bt.Init(DeviceName);
                    break;
                case "GamePad":
                    bt.Init(DeviceName);
                    break;
                case "B905D":
                    bt.Init(DeviceName);
                    break;
                case "KC013":
                    bt.Init(DeviceName);
                    break;
                case "MEG381":
                    bt.Init(DeviceName);
                    break;
                case "G_Key":
                    bt.Init(DeviceName);
                    break;
                case "B922":
                    bt.Init(DeviceName);
                    break;
                case "B922_14":
                    bt.Init(DeviceName);
                    break;
                case "AIHMI":
                    bt.Init(DeviceName);
                    break;
            }
        }

        //create click event handlers
        public void Headset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // bShow starts true, and each branch with no page to show turns it off. The page
                // is placed on Canvas_Main only if bShow is still true at the end.
                bShow = true;

                // DeviceType is set before the switch, so even a branch that shows nothing leaves
                // DeviceType as Headset.
                DeviceType = EnumDeviceType.Headset;
                // HeadsetType decides the page, and HeadsetType_temp records which type opened it.
                // Device objects and pages are created on first use and reused on later clicks,
                // with GH50W as the one exception.
                switch (HeadsetType)
                {
                    case EnumHeadsetType.GH70:

                        if (Device_Headset_GH5070 == null) Device_Headset_GH5070 = new Class_Headset_GH5070();
                        if (DataCenter._GH5070 == null) DataCenter._GH5070 = new UC_GH5070();
                        UserControl_DevicePage = DataCenter._GH5070;
                        HeadsetType_temp = EnumHeadsetType.GH70;

                        break;
                    case EnumHeadsetType.GH50:

                        if (Device_Headset_GH5070 == null) Device_Headset_GH5070 = new Class_Headset_GH5070();
                        // OldVersion is read from the device first because DevectNewVersion
                        // compares against it. GH50 uses a single whole-number version, hence
                        // Amount 1.
                        OldVersion = Device_Headset_GH5070.Read_FW_Version();
                        DevectNewVersion("GH50", 1);

                        // When an update is needed, the update runs first and FWUpdate clears
                        // bShow. The settings page is opened only if the installed version is
                        // listed as supported.
                        if (NeedUpdate)
                        {
                            FWUpdate(HeadsetType.ToString());
                            if (CheckVersionSupport("GH50"))
                            {
                                bShow = true;
                                if (DataCenter._GH5070 == null) DataCenter._GH5070 = new UC_GH5070();
                                UserControl_DevicePage = DataCenter._GH5070;
                                HeadsetType_temp = EnumHeadsetType.GH50;

                            }
                        }
                        else
                        {
                            if (DataCenter._GH5070 == null) DataCenter._GH5070 = new UC_GH5070();
                            UserControl_DevicePage = DataCenter._GH5070;
                            HeadsetType_temp = EnumHeadsetType.GH50;

                        }

                        break;
                    case EnumHeadsetType.GH61:

                        if (Device_Headset_GH61 == null) Device_Headset_GH61 = new Class_Headset_GH61();
                        if (DataCenter._GH61 == null) DataCenter._GH61 = new UC_GH61();
                        UserControl_DevicePage = DataCenter._GH61;
                        HeadsetType_temp = EnumHeadsetType.GH61;

                        break;
                    case EnumHeadsetType.GH40ENC:

                        if (Device_Headset_GH40ENC == null) Device_Headset_GH40ENC = new Class_Headset_GH40_ENC();
                        if (DataCenter._GH40ENC == null) DataCenter._GH40ENC = new UC_GH40_ENC();
                        UserControl_DevicePage = DataCenter._GH40ENC;
                        HeadsetType_temp = EnumHeadsetType.GH40ENC;

                        break;
                    case EnumHeadsetType.GH50W:
                        if (Device_Headset_GH50W == null) Device_Headset_GH50W = new Class_Headset_GH50W();
                        // GH50W builds a new UC_GH50W on every click instead of reusing an
                        // existing page. Its device object is still created only once.
                        DataCenter._GH50W = new UC_GH50W();
                        UserControl_DevicePage = DataCenter._GH50W;
                        HeadsetType_temp = EnumHeadsetType.GH50W;
                        break;

                    case EnumHeadsetType.MAESTRO300:
                        if (Device_Headset_Maestro300 == null) Device_Headset_Maestro300 = new Class_Headset_Maestro300();
                        if (DataCenter._Maestro300 == null) DataCenter._Maestro300 = new UC_Maestro300();
                        UserControl_DevicePage = DataCenter._Maestro300;
                        HeadsetType_temp = EnumHeadsetType.MAESTRO300;
                        break;

                    // MAESTRO500 has no in-app page. It opens the support site in the default
                    // browser, and no page is shown.
                    case EnumHeadsetType.MAESTRO500:
                        // UseShellExecute is set so the shell opens the address with its default
                        // handler instead of trying to run it as an executable.
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = "https://www.vendor.example/Gaming-Gear/MAESTRO-500-WIRELESS/support",
                            UseShellExecute = true
                        });
                        bShow = false;
                        break;
                    default:
                        // Unlisted headset types show nothing and leave the canvas untouched.
                        bShow = false;
                        break;
                }

                if (bShow)
                {
                    // Canvas_Main holds one page at a time: it is cleared before the chosen page
                    // is added, and then the popup grid is made visible.
                    Canvas_Main.Children.Clear();
                    Canvas_Main.Children.Add(this.UserControl_DevicePage);
                    grid_pop_window.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from the version check or FWUpdate, is logged. The canvas
                // is not changed after the point where the failure happened.
                ErrorLogMessagePrint("Headset_Click", ex);
            }
        }

        #region [ToolMethod]
        /// <summary>
        /// Finds the latest version for Device in DataCenter.List_FileContent and compares it with
        /// OldVersion. The results go into the shared fields NewVersion, Old0..Old3, New0..New3 and
        /// NeedUpdate. Amount is how many dot-separated numeric parts the versions have; 1 means
        /// the whole string is one integer.
        /// </summary>
        private void DevectNewVersion(string Device, int Amount)
        {
            // All results are reset first. A device with no matching line ends with an empty
            // NewVersion and NeedUpdate false, and skips the comparison.
            NewVersion = ""; Old0 = 0; Old1 = 0; Old2 = 0; Old3 = 0;
            New0 = 0; New1 = 0; New2 = 0; New3 = 0;
            NeedUpdate = false;

            // Each line is split on commas: field 0 is the device name and field 1 its version. If
            // several lines match, the last one's version is used. DataCenter.Array_StrValue is
            // overwritten for every line.
            foreach (string _STR in DataCenter.List_FileContent)
            {
                DataCenter.Array_StrValue = _STR.Split(',');
                if (DataCenter.Array_StrValue[0] == Device) NewVersion = DataCenter.Array_StrValue[1];
            }

            if (!string.IsNullOrEmpty(NewVersion))
            {
                try
                {
                    // Example for Amount 1: OldVersion "7" and NewVersion "9" give 7 < 9, so
                    // NeedUpdate becomes true. An equal or higher installed version leaves it
                    // false.
                    if (Amount == 1)
                    {
                        Old0 = Convert.ToInt32(OldVersion);
                        New0 = Convert.ToInt32(NewVersion);

                        if (NewVersion != "" && Old0 < New0)
                            NeedUpdate = true;
                    }

                    // Amount 2 compares the major part, then the minor part only when the major
                    // parts are equal.
                    if (Amount == 2)
                    {
                        string[] Temp_Old = new string[3];
                        string[] Temp_New = new string[3];

                        Temp_Old = OldVersion.Split('.');
                        Temp_New = NewVersion.Split('.');

                        Old0 = Convert.ToInt32(Temp_Old[0]);
                        Old1 = Convert.ToInt32(Temp_Old[1]);

                        New0 = Convert.ToInt32(Temp_New[0]);
                        New1 = Convert.ToInt32(Temp_New[1]);

                        if (NewVersion != "" && (Old0 < New0 || (Old0 == New0 && Old1 < New1)))
                            NeedUpdate = true;
                    }

                    else if (Amount == 3)
                    {
                        string[] Temp_Old = new string[3];
                        string[] Temp_New = new string[3];

                        Temp_Old = OldVersion.Split('.');
                        Temp_New = NewVersion.Split('.');

                        Old0 = Convert.ToInt32(Temp_Old[0]);
                        Old1 = Convert.ToInt32(Temp_Old[1]);
                        Old2 = Convert.ToInt32(Temp_Old[2]);

                        New0 = Convert.ToInt32(Temp_New[0]);
                        New1 = Convert.ToInt32(Temp_New[1]);
                        New2 = Convert.ToInt32(Temp_New[2]);

                        // Parts are compared left to right, and a later part counts only when all
                        // earlier ones are equal. Example: "1.2.9" against "1.3.0" gives Old0 =
                        // New0 = 1 and Old1 2 < New1 3, so NeedUpdate is true even though 9 > 0.
                        if (NewVersion != "" && (Old0 < New0 || (Old0 == New0 && Old1 < New1) || (Old0 == New0 && Old1 == New1 && Old2 < New2)))
                            NeedUpdate = true;
                    }

                    else if (Amount == 4)
                    {
                        string[] Temp_Old = new string[4];
                        string[] Temp_New = new string[4];

                        // Parts beyond the count are ignored, while too few parts or non-numeric
                        // text throws. The catch logs both versions, and NeedUpdate stays false
                        // because it is set only after every conversion succeeds.
                        Temp_Old = OldVersion.Split('.');
                        Temp_New = NewVersion.Split('.');

                        Old0 = Convert.ToInt32(Temp_Old[0]);
                        Old1 = Convert.ToInt32(Temp_Old[1]);
                        Old2 = Convert.ToInt32(Temp_Old[2]);
                        Old3 = Convert.ToInt32(Temp_Old[3]);

                        New0 = Convert.ToInt32(Temp_New[0]);
                        New1 = Convert.ToInt32(Temp_New[1]);
                        New2 = Convert.ToInt32(Temp_New[2]);
                        New3 = Convert.ToInt32(Temp_New[3]);

                        if (NewVersion != "" && (Old0 < New0 || (Old0 == New0 && Old1 < New1) || (Old0 == New0 && Old1 == New1 && Old2 < New2) || (Old0 == New0 && Old1 == New1 && Old2 == New2 && Old3 < New3)))
                            NeedUpdate = true;
                    }

                    // The comparison summary is logged only when the comparison finished without
                    // an exception.
                    WriteLog("\n========================================================\n" +
                        $"\n\tDevice : {Device}" +
                        $"\n\tCurrent Version : {OldVersion}" +
                        $"\n\tOnline  Version : {NewVersion}" +
                        $"\n\tNeed Update : {NeedUpdate.ToString()}" +
                        "\n\n========================================================");
                }
                catch (Exception ex) {
                    ErrorLogMessagePrint("DevectNewVersion", ex);
                    ProgramLogMessagePrint("DevectNewVersion", $"\tCurrent Version : {OldVersion}\n\tOnline  Version : {NewVersion}");
                }
            }
        }

        /// <summary>
        /// Works like DevectNewVersion but checks two versions, firmware and flash. Only lines with
        /// more than three fields count. A line matching Device in field 0 and Lang in field 1
        /// supplies the online firmware version (field 2) and flash version (field 3), and the last
        /// match wins. The caller must set OldVersion and FlashOldVersion first.
        /// </summary>
        private void DevectNewVersion_B922(string Device, string Lang)
        {
            NewVersion = "";
            NeedUpdate = false;

            try
            {
                foreach (string _STR in DataCenter.List_FileContent)
                {
                    DataCenter.Array_StrValue = _STR.Split(',');
                    if (DataCenter.Array_StrValue.Count() > 3)
                    {
                        if (DataCenter.Array_StrValue[0] == Device && DataCenter.Array_StrValue[1] == Lang)
                        {
                            NewVersion = DataCenter.Array_StrValue[2];
                            FlashNewVersion = DataCenter.Array_StrValue[3];
                        }
                    }
                }
            }
            catch (Exception ex) { ErrorLogMessagePrint("DevectNewVersion_B922 - Get New Version", ex); }

            try
            {
                // If any version string is empty, the comparison is skipped and NeedUpdate stays
                // false.
                if (!string.IsNullOrEmpty(OldVersion) && !string.IsNullOrEmpty(FlashOldVersion) && !string.IsNullOrEmpty(NewVersion) && !string.IsNullOrEmpty(FlashOldVersion) && !string.IsNullOrEmpty(FlashNewVersion))
                {
                    // A current flash version at or below 22050000 forces an update regardless of
                    // the online versions, and is logged as a flash version error.
                    if (Convert.ToInt32(FlashOldVersion) <= 22050000)
                    {
                        NeedUpdate = true;
                        ProgramLogMessagePrint($" | [Flash Version ERROR]\n\tCurrent Version: {FlashOldVersion}");
                    }
                    else
                    {
                        // Otherwise either part being older is enough. For example, equal firmware
                        // with flash 22060000 against an online 22070000 sets NeedUpdate.
                        // Non-numeric text throws and is logged by the catch below.
                        if (Convert.ToInt32(OldVersion) < Convert.ToInt32(NewVersion) || Convert.ToInt32(FlashOldVersion) < Convert.ToInt32(FlashNewVersion))
                            NeedUpdate = true;
                    }
                }

                // Logged whether or not the comparison ran, so empty online values in the log mean
                // no matching line was found.
                ProgramLogMessagePrint("", $"\tDevice: {Device}\n\tCurrent Version : {OldVersion}\n\tCurrent Flash Version : {FlashOldVersion}" +
                    $"\n\tOnline  Version : {NewVersion}\n\tOnline  Flash Version : {FlashNewVersion}" +
                    $"\n\tNeed Update : {NeedUpdate.ToString()}\n");
            }
            catch (Exception ex) { ErrorLogMessagePrint("DevectNewVersion_B922 - Compare B922 Version", ex); }
        }

        /// <summary>
        /// Returns true when OldVersion exactly equals any field after the first, on a line whose
        /// first field is Device. Example: OldVersion "5" with the line "GH50,7,5,6" matches field
        /// 2 and returns true, while "05" would not, since this is a string comparison. Field 1 is
        /// also the online version read by DevectNewVersion, so a device already at that version
        /// counts as supported.
        /// </summary>
        private bool CheckVersionSupport(string Device)
        {
            bool IsSuit = false;

            foreach (string _STR in DataCenter.List_FileContent)
            {
                DataCenter.Array_StrValue = _STR.Split(',');
                if (DataCenter.Array_StrValue[0] == Device)
                {
                    try
                    {
                        for (int i = 1; i < DataCenter.Array_StrValue.Count(); i++)
                        {
                            if (DataCenter.Array_StrValue[i] == OldVersion)
                                IsSuit = true;
                        }
                    }
                    catch (Exception ex) { ErrorLogMessagePrint("ChrckVersionSupport", ex); }
                }
            }

            // The result is logged on every call, including when no line for Device exists and the
            // answer is false.
            ProgramLogMessagePrint($" Is Support   : {IsSuit.ToString()}");

            return IsSuit;
        }
        #endregion
    }
}

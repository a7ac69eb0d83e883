using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using RawInput_dll;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Button;
using System.Runtime.Remoting.Messaging;
using Windows.Networking.NetworkOperators;
using Windows.ApplicationModel.AppExtensions;
using Windows.Storage;
using Windows.Networking.Sockets;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Win32;
using System.Drawing.Imaging;
using CommonAPI;
using System.CodeDom;
using GongSolutions.Wpf.DragDrop;
using HidSharp;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
#if OTHER_VERSION
        public System.Windows.Controls.UserControl UserControl_DevicePage;
        private const int WM_INPUT = 0x00FF;
#endif

#if OTHER_VERSION
        /// <summary>
        /// Member names are used as strings in FWUpdate and DevectNewVersion calls, so they must
        /// keep their exact spelling.
        /// </summary>
        public enum EnumMouseType
        {
            none,
            GM51W_Dongle,
            VERSA300Elite_Mouse,
            VERSA300Elite_Dongle
        }
        public EnumMouseType MouseType;
        /// <summary>
        /// MouseType_temp is set to MouseType only when a settings page is opened.
        /// </summary>
        public EnumMouseType MouseType_temp;
        public Class_Mouse_GM51W Device_Mouse_GM51W;
        public Class_Mouse_VERSA300Elite Device_Mouse_VERSA300Elite;
        /// <summary>
        /// NeedUpdate is shared across the checks. Each DevectNewVersion call replaces it, so read
        /// it right after the call it belongs to.
        /// </summary>
        bool NeedUpdate = false;
#endif

#if OTHER_VERSION
        public Thread Thread_Mouse;
#endif
        private void Mouse_Click_event_GM51W_Dongle()
        {
            try
            {
                //[1] Device connect check
                if (HID_Basic.IsDeviceConnect(Device_Mouse_GM51W.VID_GM51WD_1, Device_Mouse_GM51W.PID_GM51WD_1, 0, 0) == 1)
                {
                    bShow = false;
                    // This method runs off the UI thread, so every change to a control goes
                    // through Dispatcher.Invoke. Invoke is synchronous, so the UI is updated
                    // before the HID steps that follow.
                    Dispatcher.Invoke(() => {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        _content_FWUpdate.Text = TryFindResource("T_String_GM51WConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                    });
                }
                else
                {
                    int i;
                    IntPtr pDevice = HID_Basic.openMyDevice_Read(Device_Mouse_GM51W.VID_GM51WD, Device_Mouse_GM51W.PID_GM51WD, 1, 0, 1);

                    //[2] Check Device done flag done
                    byte[] Buf1 = new byte[65];
                    byte[] Buf0 = new byte[65];
                    Array.Clear(Buf1, 0, 65);
                    Array.Clear(Buf0, 0, 65);
                    Buf1[1] = 0xF;
                    Buf1[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                    HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                    // A 10 ms gap is kept between command pairs before the next request is sent.
                    Thread.Sleep(10);

                    //[3] Get Device FW
                    Array.Clear(Buf1, 0, 65);
                    Array.Clear(Buf0, 0, 65);

                    Buf1[1] = 0x12;
                    Buf1[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                    HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                    Thread.Sleep(10);
                    // The version is built from ASCII bytes of the reply at offsets 11, 15, 17, 21
                    // and 23. Replies '1','0','2','0','3' give "1.02.03". A zero byte becomes a
                    // '\0' char in the string, not an empty one.
                    OldVersion = Convert.ToChar(Buf0[11]) + "." + Convert.ToChar(Buf0[15]) + Convert.ToChar(Buf0[17]) + "." + Convert.ToChar(Buf0[21]) + Convert.ToChar(Buf0[23]);

                    //[4] Check FW
                    if (Buf0[0] == 0xFF && Buf0[1] == 0xAA)
                    {
                        Dispatcher.Invoke(() => {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("GM51W DisConnect");
                        });
                    }
                    else
                    {
                        // The version string read above is the input to this check, so step 3 must
                        // run before it.
                        DevectNewVersion("GM51W_Dongle", 3);

                        // NeedUpdate is read as DevectNewVersion left it. When it is true, the
                        // settings page is never opened and only the replug prompt is shown.
                        if (NeedUpdate == true)
                        {
                            Dispatcher.Invoke(() => {
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                _content_FWUpdate.Text = TryFindResource("T_String_GM51WConnectMouseIncludeCable") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                bShow = false;
                            });
                        }
                        else
                        {

                            //[5] Get Device Status
                            Array.Clear(Buf1, 0, 65);
                            Array.Clear(Buf0, 0, 65);
                            Buf1[1] = 0xF;
                            Buf1[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);

                            i = 0;
                            // The status request is resent until the reply echoes command bytes
                            // 0x0F/0x20. It is tried at most 100 times with 10 ms sleeps, about
                            // one second plus I/O time. After the break, bytes 5-8 come from the
                            // last reply even if it never matched.
                            while (Buf0[1] != 0xf || Buf0[2] != 0x20)
                            {
                                Array.Clear(Buf1, 0, 65);
                                Buf1[1] = 0xf;
                                Buf1[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                                HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                                Thread.Sleep(10);

                                i = i + 1;
                                if (i >= 100)
                                    break;
                            }

                            byte TempB5 = Buf0[5];
                            byte TempB6 = Buf0[6];
                            byte TempB7 = Buf0[7];
                            byte TempB8 = Buf0[8];

                            // Four zero status bytes are treated as the mouse being disconnected
                            // from the dongle. The user is asked to replug instead of opening the
                            // page.
                            if (TempB5 == 0 && TempB6 == 0 && TempB7 == 0 && TempB8 == 0)
                            {
                                Dispatcher.Invoke(() => {
                                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                    _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                    bShow = false;
                                    DataCenter._MainWindow.ProgramLogMessagePrint("GM51W DisConnect");
                                });
                            }
                            else
                            {
                                //[6] Report basic setting
                                Array.Clear(Buf1, 0, 65);
                                Array.Clear(Buf0, 0, 65);
                                Buf1[1] = 0x0F;
                                Buf1[2] = 0x29;
                                // Status bytes 5-8 read in step 5 are written back unchanged with
                                // command 0x0F/0x29. The same order of steps is kept in the dongle
                                // path.
                                Buf1[5] = TempB5;
                                Buf1[6] = TempB6;
                                Buf1[7] = TempB7;
                                Buf1[8] = TempB8;
                                HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                                Thread.Sleep(10);
                                HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);

                                // bShow decides whether the page is shown once all the branches
                                // have finished.
                                bShow = true;

                                Device_Mouse_GM51W.Version = OldVersion;
                                Dispatcher.Invoke(() => {
                                    // The page control is created once and reused on later clicks,
                                    // so its state outlives a single check.
                                    if (DataCenter._GM51W == null)
                                    { DataCenter._GM51W = new UC_GM51W_New(); }
                                    UserControl_DevicePage = DataCenter._GM51W;
                                    MouseType_temp = MouseType;
                                });
                            }
                        }
                    }
                }

                if (bShow == true)
                {
                    Dispatcher.Invoke(() => {
                        // The canvas is cleared first, so only the chosen device page is ever
                        // hosted.
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Mouse_Click_event_GM51W_Dongle", ex);
            }
            // Aborting Thread_Mouse ends the worker after every path, including a caught
            // exception.
            Thread_Mouse.Abort();
        }

        private void Mouse_Click_event_VERSA300ELITE_Mouse()
        {
            try
            {
                int i;

                if (Device_Mouse_VERSA300Elite == null)
                {
                    Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                }

                bool Dongle_And_MouseBoth = false;
                // bShow is reset here, so a page from an earlier click is not shown when this
                // check fails.
                bShow = false;

                //[1] Device Connect Check
                if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300Elite_1, Device_Mouse_VERSA300Elite.PID_VERSA300Elite_1, 0, 0) == 1)
                {
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD_1, 0, 0) == 1)
                    {
                        // The enum name is passed as text, so renaming an EnumMouseType member
                        // changes the string FWUpdate receives.
                        FWUpdate(MouseType.ToString());
                        DataCenter.PowerSavingMode_VERSA300ELITE = false;
                    }
                    else if(HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 0, 0) == 1)
                    {
                        FWUpdate(MouseType.ToString());
                        DataCenter.PowerSavingMode_VERSA300ELITE = false;
                    }
                    else
                    {
                        Dispatcher.Invoke(() => {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            bShow = false;
                        });
                    }
                }
                else
                {
                    IntPtr pDevice;
                    pDevice = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300Elite, Device_Mouse_VERSA300Elite.PID_VERSA300Elite, 1, 0, 1);

                    //[2] Check mouse done flag done
                    byte[] Buf1 = new byte[65];
                    byte[] Buf0 = new byte[65];
                    Array.Clear(Buf1, 0, 65);
                    Array.Clear(Buf0, 0, 65);
                    Buf1[1] = 0x12;
                    Buf1[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                    Thread.Sleep(5);
                    HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                    Thread.Sleep(5);

                    i = 0;
                    // A reply that does not echo 0x12/0x20 in bytes 1-2 means the command was not
                    // taken, so it is sent again.
                    while (Buf0[1] != 0x12 || Buf0[2] != 0x20)      // 判斷指令是否寫入成功
                    {
                        Array.Clear(Buf1, 0, 65);
                        Buf1[1] = 0x12;
                        Buf1[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                        HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                        Thread.Sleep(5);
                        // The limit is tested before the increment, so this loop can resend up to
                        // 101 times before giving up.
                        if (i >= 100)
                            break;
                        i = i + 1;
                    }

                    //[4] Get Device FW
                    OldVersion = Convert.ToChar(Buf0[11]) + "." + Convert.ToChar(Buf0[15]) + Convert.ToChar(Buf0[23]); // 讀換回來的 FW
                    DevectNewVersion("VERSA300Elite_Mouse", 2);

                    //[3] check Dongle have connect?
                    if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 0, 0) == 1)
                    {
                        // NeedUpdate here is the mouse result from the DevectNewVersion call
                        // above. It is copied into Dongle_And_MouseBoth because the dongle check
                        // below overwrites NeedUpdate.
                        if (NeedUpdate == true) { Dongle_And_MouseBoth = true; }

                        pDevice = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 1, 0, 1);
                        //Mouse direct FW update
                        if (pDevice != IntPtr.Zero)
                        {
                            //[6] Report Busy State
                            Array.Clear(Buf1, 0, 65);
                            Array.Clear(Buf0, 0, 65);
                            Buf1[1] = 0xf;
                            Buf1[2] = 0x29;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            Thread.Sleep(5);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                            Thread.Sleep(10);

                            //[7] Check Device done flag done
                            Array.Clear(Buf1, 0, 65);
                            Array.Clear(Buf0, 0, 65);
                            Buf1[1] = 0x12;
                            Buf1[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            Thread.Sleep(5);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                            Thread.Sleep(5);

                            i = 0;
                            while (Buf0[1] != 0x12 || Buf0[2] != 0x20)      // 判斷指令是否寫入成功
                            {
                                Array.Clear(Buf1, 0, 65);
                                Buf1[1] = 0x12;
                                Buf1[2] = 0x20;
                                HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                                Thread.Sleep(5);
                                HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                                Thread.Sleep(5);
                                if (i >= 100)
                                    break;
                                i = i + 1;
                            }
                            // The mouse firmware string is saved before OldVersion is overwritten
                            // with the dongle reading. The device page is given this saved mouse
                            // version, not the dongle one.
                            string MouseOldVersion_Temp = OldVersion;

                            OldVersion = Convert.ToChar(Buf0[11]) + "." + Convert.ToChar(Buf0[15]) + Convert.ToChar(Buf0[23]); // 讀換回來的 FW
                            DevectNewVersion("VERSA300Elite_Dongle", 2);
                            // The update target depends on two results. Both stale gives
                            // "mouse/dongle". Only the mouse stale gives the mouse type. Only the
                            // dongle stale gives the dongle name. Neither stale opens the settings
                            // page.
                            if (NeedUpdate == true && Dongle_And_MouseBoth != false)
                            {
                                // Two targets are joined with "/" into a single FWUpdate argument.
                                FWUpdate(MouseType.ToString() + "/" + EnumMouseType.VERSA300Elite_Dongle.ToString());
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else if (NeedUpdate == false && Dongle_And_MouseBoth != false)
                            {
                                FWUpdate(MouseType.ToString());
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else if (NeedUpdate == true && Dongle_And_MouseBoth == false)
                            {
                                FWUpdate(EnumMouseType.VERSA300Elite_Dongle.ToString());
                                DataCenter.PowerSavingMode_VERSA300ELITE = false;
                                bShow = false;
                            }
                            else
                            {
                                Dispatcher.Invoke(() => {
                                    if (DataCenter._VERSA300Elite == null)
                                    { DataCenter._VERSA300Elite = new UC_VERSA300Elite(); }
                                    Device_Mouse_VERSA300Elite.Version = MouseOldVersion_Temp;
                                    UserControl_DevicePage = DataCenter._VERSA300Elite;
                                    MouseType_temp = MouseType;
                                    bShow = true;
                                });
                            }
                        }
                        else if (Dongle_And_MouseBoth == true)      //線材頭方式，滑鼠端 FW update
                        {
                            FWUpdate(MouseType.ToString() + "/" + EnumMouseType.VERSA300Elite_Dongle.ToString());
                            DataCenter.PowerSavingMode_VERSA300ELITE = false;
                            bShow = false;
                        }
                        else if (Dongle_And_MouseBoth == false)      //線材頭方式，滑鼠dongle 端 FW update
                        {
                            FWUpdate(EnumMouseType.VERSA300Elite_Dongle.ToString());
                            DataCenter.PowerSavingMode_VERSA300ELITE = false;
                            bShow = false;
                        }
                    }
                    else if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD_1, 0, 0) == 1)
                    {
                        FWUpdate(EnumMouseType.VERSA300Elite_Dongle.ToString());
                    }
                    else if (NeedUpdate == true)
                    {
                        Dispatcher.Invoke(() => {
                            _content_FWUpdate.Text = TryFindResource("T_String_DevicePlugDongle") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            bShow = false;
                        });
                    }
                    else
                    {
                        Dispatcher.Invoke(() => {
                            if (DataCenter._VERSA300Elite == null)
                            { DataCenter._VERSA300Elite = new UC_VERSA300Elite(); }
                            Device_Mouse_VERSA300Elite.Version = OldVersion;
                            UserControl_DevicePage = DataCenter._VERSA300Elite;
                            MouseType_temp = MouseType;
                            bShow = true;
                        });
                    }
                }

                // The bShow test runs inside the dispatcher call, after any Invoke above has set
                // it.
                Dispatcher.Invoke(() => {
                    if (bShow == true)
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                });
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Mouse_Click_event_VERSA300Elite_Mouse", ex);
            }
            Thread_Mouse.Abort();
            Thread_Mouse = null;
        }

        private void Mouse_Click_event_VERSA300Elite_Dongle()
        {
            try
            {
                //[1] Dongle Connect Check
                if (HID_Basic.IsDeviceConnect(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD_1, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD_1, 0, 0) == 1)
                {
                    Dispatcher.Invoke(() => {
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                        grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                        Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                        bShow = false;
                    });
                }
                else
                {
                    int i;
                    bShow = false;

                    IntPtr pDevice = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD, Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD, 1, 0, 1);

                    //[2] Check Device done flag done
                    byte[] Buf1 = new byte[65];
                    byte[] Buf0 = new byte[65];
                    Array.Clear(Buf1, 0, 65);
                    Array.Clear(Buf0, 0, 65);
                    Buf1[1] = 0xF;
                    Buf1[2] = 0x29;
                    HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                    HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                    Thread.Sleep(10);

                    //[3] Get Device FW
                    Array.Clear(Buf1, 0, 65);
                    Array.Clear(Buf0, 0, 65);
                    Buf1[1] = 0x12;
                    Buf1[2] = 0x20;
                    HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                    HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                    Thread.Sleep(10);
                    OldVersion = Convert.ToChar(Buf0[11]) + "." + Convert.ToChar(Buf0[15]) + Convert.ToChar(Buf0[23]);     // 讀換回來的 FW
                    string MouseOldVersion_Temp = OldVersion;

                    //[4] Check FW
                    if (Buf0[0] == 0xFF && Buf0[1] == 0xAA)
                    {
                        Dispatcher.Invoke(() => {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            bShow = false;
                            DataCenter._MainWindow.ProgramLogMessagePrint("GM51W DisConnect");
                        });
                    }
                    else if (Buf0[0] == 0 && Buf0[1] == 0 && Buf0[11] == 0 && Buf0[15] == 0 && Buf0[23] == 0)
                    {
                        Dispatcher.Invoke(() => {
                            UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                            _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                            grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                            Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                            Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                            Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                            bShow = false;
                        });
                    }
                    else
                    {
                        DevectNewVersion("VERSA300Elite_Dongle", 2);
                        // The dongle result is kept here because the mouse check in step 8 runs
                        // DevectNewVersion again and replaces NeedUpdate. Either result alone is
                        // enough to block the settings page.
                        bool Temp_NeedUpdate = false;
                        Temp_NeedUpdate = NeedUpdate;


                        //[5] Get Device Status
                        Array.Clear(Buf1, 0, 65);
                        Array.Clear(Buf0, 0, 65);
                        Buf1[1] = 0x0F;
                        Buf1[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                        HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                        Thread.Sleep(10);

                        i = 0;
                        while (Buf0[1] != 0x0F || Buf0[2] != 0x20)
                        {
                            Array.Clear(Buf1, 0, 65);
                            Buf1[1] = 0x0F;
                            Buf1[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                            Thread.Sleep(10);
                            i = i + 1;
                            if (i >= 100)
                                break;
                        }

                        byte TempB5 = Buf0[5];
                        byte TempB6 = Buf0[6];
                        byte TempB7 = Buf0[7];
                        byte TempB8 = Buf0[8];

                        if (TempB5 == 0 && TempB6 == 0 && TempB7 == 0 && TempB8 == 0)
                        {
                            Dispatcher.Invoke(() => {
                                UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                _content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                                grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                bShow = false;
                                DataCenter._MainWindow.ProgramLogMessagePrint("V300E DisConnect");
                            });
                        }
                        else
                        {
                            //[6] Report Busy State
                            Array.Clear(Buf1, 0, 65);
                            Array.Clear(Buf0, 0, 65);
                            Buf1[1] = 0x0F;
                            Buf1[2] = 0x29;
                            // Bytes 5-8 from the status reply are echoed back with 0x0F/0x29, as
                            // in the GM51W path.
                            Buf1[5] = TempB5;
                            Buf1[6] = TempB6;
                            Buf1[7] = TempB7;
                            Buf1[8] = TempB8;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);

                            //[7] Check Device done flag done
                            Array.Clear(Buf1, 0, 65);
                            Buf1[1] = 0x12;
                            Buf1[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(pDevice, Buf1, (uint)65);
                            HID_Basic.ReadDeviceInput(pDevice, Buf0, (uint)65);
                            OldVersion = Convert.ToChar(Buf0[11]) + "." + Convert.ToChar(Buf0[15]) + Convert.ToChar(Buf0[23]); // 讀換回來的 FW
                            DevectNewVersion("VERSA300Elite_Mouse", 2);

                            //[8]判斷是不是要更新
                            if (NeedUpdate == true || Temp_NeedUpdate == true)
                            {
                                Dispatcher.Invoke(() => {
                                    UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                                    _content_FWUpdate.Text = TryFindResource("T_String_DeviceWConnectMouseIncludeCable") as string;
                                    grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Close_FWUpdate.Visibility = Visibility.Collapsed;
                                    Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                                    Button_Install_LiveUpdate.Visibility = Visibility.Collapsed;
                                    bShow = false;
                                });
                            }
                            else
                            {
                                bShow = true;
                                // MouseOldVersion_Temp holds the string read in step 3 over the
                                // dongle handle. The step 7 reading is used only for the update
                                // check.
                                Device_Mouse_VERSA300Elite.Version = MouseOldVersion_Temp;
                                Dispatcher.Invoke(() => {
                                    if (DataCenter._VERSA300Elite == null)
                                    { DataCenter._VERSA300Elite = new UC_VERSA300Elite(); }
                                    UserControl_DevicePage = DataCenter._VERSA300Elite;
                                    MouseType_temp = MouseType;
                                });
                            }
                        }
                    }
                }

                if (bShow == true)
                {
                    Dispatcher.Invoke(() =>
                    {
                        Canvas_Main.Children.Clear();
                        Canvas_Main.Children.Add(UserControl_DevicePage);
                        grid_pop_window.Visibility = Visibility.Visible;
                        UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorLogMessagePrint("Mouse_Click_event_VERSA300Elite_Dongle", ex);
            }
            Thread_Mouse.Abort();
        }

#if OTHER_VERSION
        /// <summary>
        /// bShow is shared by all three check methods and is set from worker threads and dispatcher
        /// calls alike.
        /// </summary>
        bool bShow = false;
        /// <summary>
        /// OldVersion is overwritten by every firmware read. Copy it before a second read if the
        /// first value is still needed.
        /// </summary>
        string OldVersion = null;
#endif
    }
}

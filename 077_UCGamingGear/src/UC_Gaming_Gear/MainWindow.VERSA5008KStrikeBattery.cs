/*
 * Runs endless background polling loops that read battery levels from a wireless mouse and two
 * keyboards and push the readings onto the WPF UI through the Dispatcher. The two VERSA5008K loops
 * share one device object and refresh a detail-page icon and the device cards every ten minutes.
 * The STRIKEPRO and STRIKE700 loops poll every few seconds. For the VERSA5008K dongle and the
 * STRIKEPRO keyboard, a low reading can also show an on-screen display (OSD). Whether it shows,
 * for how long and with what transparency comes from per-profile registry values. Fields in
 * DataCenter (IntLoop_VERSA500_8K, IntLoop_STRIKEPRO) remember the last level shown, so each
 * 30/20/10 % level fires once per discharge until a reading of 45 % or more re-arms them.
 */
using SharpDX.DXGI;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using static UC_Gaming_Gear.MainWindow;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Endless poll for the VERSA5008K dongle, one pass every ten minutes. Each pass makes sure
        /// the device object and read handle exist and reads the battery with
        /// GetBatteryandFWVersion(true). It then refreshes the detail-page icon and the device
        /// cards, and decides whether to show the low-battery OSD. An exception anywhere in a pass
        /// is logged by the outer catch, and the loop sleeps and tries again.
        /// </summary>
        private void VERSA5008KBatteryOSD(Object obj)
        {
            // The thread argument must be a boxed IntPtr; any other object makes this cast throw
            // before the loop starts, ending the thread.
            IntPtr hwnd = (IntPtr)obj;
            while (true)
            {
                try
                {
                    // The device object and its handle are created lazily inside the loop. A
                    // handle left at IntPtr.Zero after a failed open is therefore opened again on
                    // the next pass, ten minutes later.
                    if (Device_Mouse_VERSA5008K == null)
                    {
                        Device_Mouse_VERSA5008K = new Class_Mouse_VERSA5008K();
                    }
                    if (Device_Mouse_VERSA5008K.device == IntPtr.Zero)
                    {
                        Device_Mouse_VERSA5008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA5008K.VID_VERSA500_8K, Device_Mouse_VERSA5008K.PID_VERSA500_8K, 0x02, 0x0001, 0x01);
                    }
                    // Battery_cur and IsCharging are read after this call, and every later step of
                    // the pass uses those fields. This call must stay ahead of both the UI updates
                    // and the OSD decision.
                    Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true);

                    // The empty catch keeps a logging failure from aborting the pass before the UI
                    // is updated.
                    try { ProgramLogMessagePrint("Get Battery Reply " + Device_Mouse_VERSA5008K.Battery_cur.ToString() + " % "); } catch { }

                    // Per-pass results of the level decision. SpecColor stays Transparent and
                    // ShowTime stays 0 unless one of the three levels fires in this pass.
                    // time10/20/30 hold the profile durations read from the registry, later
                    // multiplied by 1000. batteryshow is the level (10, 20 or 30) handed to the
                    // OSD.
                    System.Drawing.Color SpecColor = System.Drawing.Color.Transparent;
                    Int32 ShowTime = 0;
                    Int32 time10 = 0;
                    Int32 time20 = 0;
                    Int32 time30 = 0;

                    int batteryshow = 0;

                    // Opens the settings key under HKEY_LOCAL_MACHINE with the 64-bit view;
                    // Replace doubles every backslash in the path before OpenSubKey sees it. If
                    // OpenSubKey returns null, any GetValue call below throws into the outer
                    // catch. The key is reopened on every pass.
                    Microsoft.Win32.RegistryKey HKCU_MAIN_Registry = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                                      .OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0xE77E_500".Replace(@"\", @"\\"));
                    string showOSD = "";

                    // The icon is touched only when the detail page object exists. InvokeAsync
                    // queues the update, so the polling thread does not wait for the UI.
                    if (DataCenter._VERSA500_8K != null)
                    {
                        this.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            // The queued operation reads the live fields through
                            // DataCenter._MainWindow when it runs, not values captured at queue
                            // time.
                            if (!(DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging))
                            {
                                //正常不是在充電的Battery
                                DataCenter._VERSA500_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
                                // Icon buckets: 0 gives the empty image, 81 and up the 100 image,
                                // 61–80 the 80 image, 41–60 the 60 image, 21–40 the 40 image, and
                                // 1–20 the 20 image. For example, 45 fails >80 and >60 but passes
                                // >40, so the 60 image is shown. A value matching none of these
                                // leaves the previous image in place.
                                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur == 0)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 80)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 60)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 40)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 20)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur >= 1)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                // This queues a further dispatcher operation from inside the UI
                                // thread, so the charging icon is swapped in only after the
                                // current operation returns. The battery image source is left
                                // unchanged.
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                }));
                            }

                        }));
                    }

                    // Invoke, unlike the icon update, blocks this thread until the cards are
                    // updated. Only cards of type VERSA5008K_Dongle change, and every matching
                    // card gets the same reading and charging flag.
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (UC_DeviceCardPanel.Children.Count != 0)
                        {
                            foreach (UC_DeviceCard card in UC_DeviceCardPanel.Children)
                            {
                                if (card.DeviceType == EnumDeviceType.Mouse && card.MouseType == EnumMouseType.VERSA5008K_Dongle)
                                {
                                    card.SetBattery(Device_Mouse_VERSA5008K.Battery_cur, Device_Mouse_VERSA5008K.IsCharging);
                                }
                            }
                        }
                    }));

                    // The OSD logic runs only for readings above 0. A 0 % reading still updates
                    // the icon and cards, but it neither shows the OSD nor resets
                    // IntLoop_VERSA500_8K.
                    if (Device_Mouse_VERSA5008K.Battery_cur > 0)
                    {
                        // Bands are tested from the lowest up, so 8 % takes only this branch.
                        // DataCenter.IntLoop_VERSA500_8K holds 0 when armed, or else the level
                        // already shown (30, 20 or 10). A level fires only from 0 or from the band
                        // just above it, so each fires at most once until a reading of 45 % or
                        // more resets it.
                        if (Device_Mouse_VERSA5008K.Battery_cur <= 10)
                        {
                            // The profile text "1", "2" or "3" selects which OSDOnOff_n, Time_10_n
                            // and Alpha_n values apply. Any other text leaves showOSD empty, so
                            // nothing is shown for this pass.
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();

                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            // This is an ordinal, case-sensitive comparison against the stored
                            // text, so only exactly "True" enables the OSD.
                            if (showOSD == "True")
                            {
                                // The 10 % picture is loaded from disk on first use and cached in
                                // DataCenter.image_M_10 for every later pass and level change.
                                if (DataCenter.image_M_10 == null)
                                {
                                    DataCenter.image_M_10 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_10.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    // Convert.ToInt32 throws on non-numeric text, and
                                    // Convert.ToByte also throws outside 0–255. Either one ends
                                    // the pass through the outer catch before any OSD state
                                    // changes.
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }

                                // Fires when nothing has been shown yet (0) or when 20 % was the
                                // last level shown. Trace: 18 % stores 20, then 9 % finds 20 and
                                // moves to 10, and a later 7 % finds 10 and is skipped. If 30 is
                                // still stored when the first reading of 10 or less arrives, this
                                // level does not fire.
                                if (DataCenter.IntLoop_VERSA500_8K == 0 || DataCenter.IntLoop_VERSA500_8K == 20)
                                {
                                    DataCenter.IntLoop_VERSA500_8K = 10;
                                    ShowTime = time10;
                                    batteryshow = 10;
                                    // SpecColor is compared only against Transparent at the final
                                    // check; the colours themselves serve as the "a level fired"
                                    // signal.
                                    SpecColor = System.Drawing.Color.Red;

                                    // DataCenter.image is shared across passes and keeps the
                                    // picture of whichever level fired last.
                                    DataCenter.image = DataCenter.image_M_10;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Only this band logs the case where the profile has the OSD
                                    // switched off.
                                    ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + currentProfile + " NOT Show");
                                }
                                catch { }
                            }
                        }
                        else if (Device_Mouse_VERSA5008K.Battery_cur <= 20)
                        {
                            // Same steps as the 10 % band, using the Time_20_n duration, the
                            // cached mouse_20 picture and the orange marker.
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();
                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            if (showOSD == "True")
                            {
                                if (DataCenter.image_M_20 == null)
                                {
                                    DataCenter.image_M_20 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_20.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }

                                // Fires from 0 or after the 30 % level. For example, 28 % stores
                                // 30, then 19 % finds 30 and moves to 20. Once 20 or 10 is stored,
                                // this level stays quiet until a reset.
                                if (DataCenter.IntLoop_VERSA500_8K == 0 || DataCenter.IntLoop_VERSA500_8K == 30)
                                {
                                    DataCenter.IntLoop_VERSA500_8K = 20;
                                    ShowTime = time20;
                                    batteryshow = 20;
                                    SpecColor = System.Drawing.Color.Orange;

                                    DataCenter.image = DataCenter.image_M_20;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 20 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }
                                }

                            }
                        }
                        else if (Device_Mouse_VERSA5008K.Battery_cur <= 30)
                        {
                            // Same steps again for the 30 % band, using Time_30_n and the mouse_30
                            // picture.
                            string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();
                            if (currentProfile == "1")
                            {

                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (currentProfile == "2")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (currentProfile == "3")
                            {
                                showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                            }
                            if (showOSD == "True")
                            {
                                if (DataCenter.image_M_30 == null)
                                {
                                    DataCenter.image_M_30 = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_30.png"));
                                }
                                if (currentProfile == "1")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_1").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                }
                                else if (currentProfile == "2")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_2").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                }
                                else if (currentProfile == "3")
                                {
                                    time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_3").ToString());
                                    DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                }


                                // The 30 % level fires only from the armed state 0, so it shows
                                // once per discharge. Later readings of 21–30 % find 30 stored and
                                // do nothing.
                                if (DataCenter.IntLoop_VERSA500_8K == 0)
                                {
                                    DataCenter.IntLoop_VERSA500_8K = 30;
                                    ShowTime = time30;
                                    batteryshow = 30;
                                    SpecColor = System.Drawing.Color.Yellow;

                                    DataCenter.image = DataCenter.image_M_30;

                                    try
                                    {
                                        ProgramLogMessagePrint("Battery under 30 %, OSD Profile " + currentProfile + "Show");
                                    }
                                    catch { }

                                }
                            }
                        }
                        else if (Device_Mouse_VERSA5008K.Battery_cur >= 45)
                        {
                            // Readings of 45 % or more re-arm all three levels. Readings of 31–44
                            // % change nothing, so a battery wavering just above 30 % does not
                            // re-trigger the OSD.
                            DataCenter.IntLoop_VERSA500_8K = 0;

                            ProgramLogMessagePrint("Battery Over 45 %, OSD Reset");
                        }

                        // Both conditions are needed: showOSD can be "True" for a band whose level
                        // was already shown in an earlier pass, and then SpecColor stays
                        // Transparent.
                        if ((showOSD == "True") && SpecColor!=System.Drawing.Color.Transparent)
                        {
                            // This runs on the UI thread and blocks the poller until it returns.
                            // ShowTime is the registry value times 1000. For example, Time_20_1 =
                            // 5 passes 5000 to Show_New and starts ListTimer with
                            // "VERSA5008K_Dongle |5000", then LoopFunction runs for the same
                            // device name.
                            this.Dispatcher.Invoke(new System.Action(async () =>
                            {
                                _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "VERSA5008K_Dongle", batteryshow);
                                // Thread_ListTimer is a shared field overwritten on each OSD
                                // start, so afterwards it refers only to the most recent timer
                                // thread.
                                Thread_ListTimer = new System.Threading.Thread(ListTimer);
                                Thread_ListTimer.Start("VERSA5008K_Dongle |" + (ShowTime * 1000).ToString());

                                LoopFunction("VERSA5008K_Dongle");
                            }));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("VERSA5008KBatteryOSD", ex);
                }
                // Ten-minute interval (600000 ms). The sleep also follows a failed pass, so errors
                // are retried at the same pace.
                System.Threading.Thread.Sleep(600000);

            }
        }

        /// <summary>
        /// Same ten-minute poll as VERSA5008KBatteryOSD, but it calls
        /// GetBatteryandFWVersion(false), has no registry or OSD handling, and updates cards of
        /// type VERSA5008K_Mouse. Both loops share Device_Mouse_VERSA5008K, so whichever runs first
        /// creates the object and opens its handle.
        /// </summary>
        private void VERSA5008KBattery(Object obj)
        {
            IntPtr hwnd = (IntPtr)obj;
            while (true)
            {
                try
                {
                    if (Device_Mouse_VERSA5008K == null)
                    {
                        Device_Mouse_VERSA5008K = new Class_Mouse_VERSA5008K();
                    }
                    if (Device_Mouse_VERSA5008K.device == IntPtr.Zero)
                    {
                        // The handle is opened with the same arguments as in the OSD loop, so
                        // either loop can supply the handle the other one uses.
                        Device_Mouse_VERSA5008K.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA5008K.VID_VERSA500_8K, Device_Mouse_VERSA5008K.PID_VERSA500_8K, 0x02, 0x0001, 0x01);
                    }
                    Device_Mouse_VERSA5008K.GetBatteryandFWVersion(false);

                    try { ProgramLogMessagePrint("Get Battery Reply " + Device_Mouse_VERSA5008K.Battery_cur.ToString() + " % "); } catch { }

                    if (DataCenter._VERSA500_8K != null)
                    {
                        this.Dispatcher.InvokeAsync(new Action(() =>
                        {
                            if (!(DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging))
                            {
                                //正常不是在充電的Battery
                                DataCenter._VERSA500_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Hidden;
                                DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Visibility = Visibility.Visible;
 
                                // Same icon buckets as the OSD loop: 0, 81+, 61–80, 41–60, 21–40
                                // and 1–20.
                                if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur == 0)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 80)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 60)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 40)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur > 20)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                }
                                else if (DataCenter._MainWindow.Device_Mouse_VERSA5008K.Battery_cur >= 1)
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                }
                            }
                            else
                            {
                                this.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
                                    DataCenter._VERSA500_8K.UI_Button_Battery_Icon.Visibility = Visibility.Hidden;
                                }));
                            }

                        }));
                    }

                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (UC_DeviceCardPanel.Children.Count != 0)
                        {
                            foreach (UC_DeviceCard card in UC_DeviceCardPanel.Children)
                            {
                                // Cards of type VERSA5008K_Mouse receive true as the charging flag
                                // whatever IsCharging holds.
                                if (card.DeviceType == EnumDeviceType.Mouse && card.MouseType == EnumMouseType.VERSA5008K_Mouse)
                                {
                                    card.SetBattery(Device_Mouse_VERSA5008K.Battery_cur, true);
                                }
                            }
                        }
                    }));

                }

                catch (Exception ex)
                {
                    ErrorLogMessagePrint("VERSA5008KBattery", ex);
                }
                // Ten-minute interval, also after an exception.
                System.Threading.Thread.Sleep(600000);
            }
        }
        /// <summary>
        /// Three-second poll for the STRIKEPRO dongle keyboard. The device object is created and
        /// Init is called once before the loop, outside any try, so an exception there ends the
        /// method before polling starts. Each pass updates the device card. When the battery is at
        /// most 30 % and not charging, a pass may also show a low-battery OSD, using profile values
        /// under its own registry key.
        /// </summary>
        private void STRIKEPRO_Dongle_BatteryOSD()
        {
            if (Device_Keyboard_Strike == null)
            {
                Device_Keyboard_Strike = new Class_Keyboard_PELRAVELProtocol();
            }
            if (Device_Keyboard_Strike.device == IntPtr.Zero)
            {
                Device_Keyboard_Strike.Init();
            }
            while (true)
            {
                try
                {
                    // While WritingCom is true, the pass skips the read and the UI work and just
                    // waits another three seconds.
                    if (Device_Keyboard_Strike.WritingCom == false)
                    {
                        Device_Keyboard_Strike.GetBattery(false);
                        // Clamps the reading into 0–100 before it is shown or compared; for
                        // example, a reply of 120 is stored back as 100.
                        if (Device_Keyboard_Strike.Battery >= 100)
                        {
                            Device_Keyboard_Strike.Battery = 100;
                        }
                        else if (Device_Keyboard_Strike.Battery <= 0)
                        {
                            Device_Keyboard_Strike.Battery = 0;
                        }
                        try { ProgramLogMessagePrint("Get Battery Reply " + Device_Keyboard_Strike.Battery.ToString() + " % "); } catch { }
                        // Blocking Invoke. Because of the break, only the first STRIKEPRO_Dongle
                        // card is updated.
                        this.Dispatcher.Invoke(new System.Action(() =>
                        {
                            if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                {
                                    if (card.DeviceType == EnumDeviceType.Keyboard && card.KeyboardType == EnumKeyboardType.STRIKEPRO_Dongle)
                                    {
                                        if (DataCenter._MainWindow.Device_Keyboard_Strike.IsCharge == true)
                                        {
                                            card.SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike.Battery, true);
                                        }
                                        else
                                        {
                                            card.SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike.Battery, false);
                                        }
                                        break;
                                    }
                                }
                            }
                        }));
                        // Copies battery and charge state into locals so every threshold check
                        // below uses one reading, even if the device fields change meanwhile.
                        byte batterystatus = Device_Keyboard_Strike.Battery;
                        bool ischarge = Device_Keyboard_Strike.IsCharge;

                        // Registry and OSD work happen only at 30 % or lower while discharging.
                        // 31–44 % does nothing, and 45 % or more re-arms the levels through the
                        // outer else branch.
                        if ((batterystatus <= 30) && (ischarge == false))
                        {
                            Microsoft.Win32.RegistryKey HKCU_MAIN_Registry = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                                              .OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x1620".Replace(@"\", @"\\"));

                            string showOSD = "";
                            // A missing CurrentProfile value skips the OSD for this pass without
                            // raising an error.
                            if (HKCU_MAIN_Registry.GetValue("CurrentProfile") != null)
                            {
                                string currentProfile = HKCU_MAIN_Registry.GetValue("CurrentProfile").ToString();
                                if (currentProfile == "1")
                                {

                                    showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_1").ToString();
                                }
                                else if (currentProfile == "2")
                                {
                                    showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_2").ToString();
                                }
                                else if (currentProfile == "3")
                                {
                                    showOSD = HKCU_MAIN_Registry.GetValue("OSDOnOff_3").ToString();
                                }
                                if (showOSD == "True")
                                {
                                    Int32 ShowTime;
                                    Int32 time10 = 0;
                                    Int32 time20 = 0;
                                    Int32 time30 = 0;
                                    // All three durations and the alpha for the profile are read
                                    // up front, unlike the mouse loop, which reads only the
                                    // duration of the band it is in.
                                    DataCenter.Alpha = 0;

                                    int Currentbatteryrange = 0;


                                    if (currentProfile == "1")
                                    {
                                        time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_1").ToString());
                                        time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_1").ToString());
                                        time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_1").ToString());
                                        DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_1").ToString());
                                    }
                                    else if (currentProfile == "2")
                                    {
                                        time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_2").ToString());
                                        time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_2").ToString());
                                        time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_2").ToString());
                                        DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_2").ToString());
                                    }
                                    else if (currentProfile == "3")
                                    {
                                        time10 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_10_3").ToString());
                                        time20 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_20_3").ToString());
                                        time30 = Convert.ToInt32(HKCU_MAIN_Registry.GetValue("Time_30_3").ToString());
                                        DataCenter.Alpha = Convert.ToByte(HKCU_MAIN_Registry.GetValue("Alpha_3").ToString());
                                    }

                                    // A 0 reading never shows the OSD and leaves IntLoop_STRIKEPRO
                                    // unchanged.
                                    if (batterystatus != 0)
                                    {

                                        ShowTime = 0;
                                        // Same once-per-discharge scheme as the mouse, stored in
                                        // DataCenter.IntLoop_STRIKEPRO: 30 fires from 0, 20 from 0
                                        // or 30, and 10 from 0 or 20. Trace: 27 % shows 30, 24 %
                                        // is skipped, 15 % shows 20, and 6 % shows 10.
                                        if ((batterystatus <= 10) && (ischarge == false))
                                        {
                                            if (DataCenter.IntLoop_STRIKEPRO == 0 || DataCenter.IntLoop_STRIKEPRO == 20)
                                            {
                                                DataCenter.IntLoop_STRIKEPRO = 10;
                                                ShowTime = time10;
                                                Currentbatteryrange = 10;
                                            }
                                        }
                                        else if ((batterystatus <= 20) && (ischarge == false))
                                        {
                                            if (DataCenter.IntLoop_STRIKEPRO == 0 || DataCenter.IntLoop_STRIKEPRO == 30)
                                            {
                                                DataCenter.IntLoop_STRIKEPRO = 20;
                                                ShowTime = time20;
                                                Currentbatteryrange = 20;
                                            }
                                        }
                                        else if ((batterystatus <= 30) && (ischarge == false))
                                        {
                                            if (DataCenter.IntLoop_STRIKEPRO == 0)
                                            {
                                                DataCenter.IntLoop_STRIKEPRO = 30;
                                                ShowTime = time30;
                                                Currentbatteryrange = 30;
                                            }
                                        }
                                        else if (batterystatus >= 45)
                                        {
                                            DataCenter.IntLoop_STRIKEPRO = 0;

                                        }
                                        // ShowTime stays 0 when no level fired. A profile duration
                                        // of 0 also suppresses the OSD, even though the level has
                                        // then already been marked as shown.
                                        if (ShowTime != 0)
                                        {
                                            // Runs on a thread-pool thread so the three-second
                                            // poll does not wait for the display.
                                            // DataCenter.LowBatteryOSDShow queues OSD display: the
                                            // task checks it once a second until it is false, then
                                            // sets it. This code only ever sets it, so while it
                                            // stays true, later tasks keep waiting.
                                            Task.Run(new System.Action(() =>
                                            {
                                                while (DataCenter.LowBatteryOSDShow == true)
                                                {
                                                    System.Threading.Thread.Sleep(1000);
                                                }
                                                DataCenter.LowBatteryOSDShow = true;

                                                // On the UI thread, Show_New gets the alpha, the
                                                // duration in milliseconds and the range (10/20/30).
                                                // ListTimer is then started with "STRIKEPRO|<ms>",
                                                // and LoopFunction runs for the same device name.
                                                this.Dispatcher.Invoke(new System.Action(async () =>
                                                {
                                                    _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "STRIKEPRO", Currentbatteryrange);

                                                    Thread_ListTimer = new System.Threading.Thread(ListTimer);
                                                    Thread_ListTimer.Start("STRIKEPRO" + "|" + (ShowTime * 1000).ToString());

                                                    LoopFunction("STRIKEPRO");
                                                }));
                                            }));
                                        }
                                    }

                                }

                            }

                        }
                        else if (batterystatus >= 45)
                        {
                            DataCenter.IntLoop_STRIKEPRO = 0;
                        }

                    }
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("GM31BatteryOSD", ex);
                }
                // Polls every three seconds, including after an exception or a skipped pass.
                System.Threading.Thread.Sleep(3000);

            }
        }

        /// <summary>
        /// Endless battery poll for the STRIKE700 keyboard. After OpenDevice, the battery is read
        /// only when the device is a dongle, is connected and bIsSTRIKE700_BatteryPolling is set;
        /// the loop then waits 30 s. In every other state it waits 3 s before checking again, so
        /// connecting, disconnecting or switching polling on takes effect within about three
        /// seconds.
        /// </summary>
        private void STRIKE700_BatteryReadInput(object obj)
        {

            try
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.OpenDevice();
                if (DataCenter._MainWindow.Device_Keyboard_Strike700 == null)
                {
                    return;
                }

                while (true)
                {
                    // The flags are read afresh on every pass, and nothing in this method changes
                    // them.
                    if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_dongle)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700._is_connected)
                        {
                            try
                            {
                                if (DataCenter._MainWindow.bIsSTRIKE700_BatteryPolling)
                                {
                                    // The card below reads CurrentBattery and _is_Charge only
                                    // after GetBattery has returned.
                                    DataCenter._MainWindow.Device_Keyboard_Strike700.GetBattery();

                                    this.Dispatcher.Invoke(new System.Action(() =>
                                    {
                                        if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count != 0)
                                        {
                                            foreach (UC_DeviceCard card in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                                            {
                                                if (card.DeviceType == EnumDeviceType.Keyboard && card.KeyboardType == EnumKeyboardType.STRIKE700_Keyboard)
                                                {
                                                    // The break limits the update to the first
                                                    // STRIKE700_Keyboard card in the panel.
                                                    card.SetBattery(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentBattery, DataCenter._MainWindow.Device_Keyboard_Strike700._is_Charge);
                                                    break;
                                                }
                                            }
                                        }
                                    }));

                                    // The 30-second wait follows only a successful read and card
                                    // update; an exception skips it.
                                    System.Threading.Thread.Sleep(30000);
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(3000);
                                }
                            }
                            catch (IOException e)
                            {
                                // After an IOException the device resets its handle, and the loop
                                // tries again at once with no sleep.
                                DataCenter._MainWindow.Device_Keyboard_Strike700.ResetDeviceHandle();
                            }
                            catch (Exception e)
                            {
                                // Other exceptions are logged, and the loop also continues without
                                // delay.
                                DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700_BatteryRead", e);
                            }


                        }
                        else
                        {
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(3000);
                    }
                }
            }
            catch (Exception e)
            {
                // Only exceptions outside the inner try reach this catch, such as one from
                // OpenDevice or from the flag checks. After logging, the method returns and
                // STRIKE700 polling stops.
                DataCenter._MainWindow.ErrorLogMessagePrint("STRIKE700_BatteryReadInput", e);

            }

        }
    }
}

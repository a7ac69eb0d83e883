/*
 * Background polling loops that read the battery level of two wireless mice over HID, store it on
 * the device objects, refresh the battery icon and the device cards on the UI thread, and, for low
 * levels, show an on-screen display. Each loop expects its object argument to be a boxed IntPtr
 * device handle and never returns. GM31BatteryOSD and GM31Battery each send a two-byte query,
 * retry until the reply echoes it, and repeat every ten minutes. GM41WBattery only reads input
 * reports and turns a 16-bit reading into a percentage. The OSD step takes per-profile settings
 * from the registry and uses the shared DataCenter.IntLoop to remember the last band shown, so one
 * level does not trigger the display twice.
 */
using RawInput_dll;
using Microsoft.Win32;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using MessageBox = System.Windows.MessageBox;
using Color = System.Drawing.Color;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Polling loop for the GM31 wireless dongle: queries the battery byte, records the level
        /// and charging state, updates the GM31W_Dongle device cards and the GM31 page icon, then
        /// decides whether to show the low-battery OSD from the GM31W registry settings.
        /// </summary>
        private void GM31BatteryOSD(object obj)
        {
            // The cast runs before the try block, so an argument that is not a boxed IntPtr throws
            // InvalidCastException and ends the thread instead of being logged.
            IntPtr ptr = (IntPtr)obj;

            // Each pass ends with the ten-minute sleep at the bottom, including passes that threw
            // and were logged, so the loop keeps polling after any failure.
            while (true)
            {
                try
                {
                    #region HID Report : Wireless SendCommand
                    // Both buffers are 65 bytes. Byte 0 stays zero, the query goes in bytes 1 and
                    // 2, and the reply is recognised by the same two bytes echoed back at indexes
                    // 1 and 2.
                    byte[] GetReply = new byte[65];
                    byte[] ReceiveData = new byte[65];
                    Array.Clear(GetReply, 0, 65);
                    Array.Clear(ReceiveData, 0, 65);
                    GetReply[1] = 0x0f;
                    GetReply[2] = 0x20;
                    // One write followed by one read. The loop below handles replies that do not
                    // carry the query header.
                    HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                    HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                    // TimeOut counts retries. The break is checked after each retry's read and
                    // sleep, so at most 101 extra exchanges are made, each followed by a 10 ms
                    // pause, before the method goes on with whatever the last read left in
                    // ReceiveData.
                    int TimeOut = 0;
                    // The loop ends as soon as both header bytes match, so a reply with only one
                    // matching byte still counts as a mismatch and is retried.
                    while (ReceiveData[1] != 0x0f || ReceiveData[2] != 0x20)
                    {
                        // The outgoing buffer is cleared and rebuilt on each retry, so every write
                        // sends the same query with all other bytes zero.
                        Array.Clear(GetReply, 0, 65);
                        GetReply[1] = 0x0f;
                        GetReply[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                        HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                        Thread.Sleep(10);
                        if (TimeOut >= 100)
                            break;
                        TimeOut += 1;
                    }
                    // A zero battery byte is treated as doubtful, and the whole exchange,
                    // including the up-to-101 retry loop, is run once more before the value is
                    // used.
                    if (ReceiveData[15] == 0) // recheck , some device may over 0x80
                    {
                        Array.Clear(GetReply, 0, 65);
                        GetReply[1] = 0x0f;
                        GetReply[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                        HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                        Thread.Sleep(10);
                        // The retry counter is reset so the second exchange gets its own full
                        // budget of retries.
                        TimeOut = 0;
                        while (ReceiveData[1] != 0x0f || ReceiveData[2] != 0x20)
                        {
                            Array.Clear(GetReply, 0, 65);
                            GetReply[1] = 0x0f;
                            GetReply[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                            HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                            Thread.Sleep(10);
                            if (TimeOut >= 100)
                                break;
                            TimeOut += 1;
                        }
                    }
                    // Byte 15 of the reply carries the level. The top bit is a charging flag and
                    // the low seven bits are the percentage.
                    int Battery_cur = ReceiveData[15];
                    // Example: a byte of 0x85 (133) is at least 0x80, so the mouse is marked
                    // charging and the level becomes 133 - 128 = 5.
                    if (Battery_cur >= 0x80) //æœ‰å……é›»
                    {
                        Battery_cur = Battery_cur - 0x80;

                        // The charging flag is written here before the header check below, so it
                        // is updated even when the retry loop gave up.
                        if (Device_Mouse_GM31_GM31W != null)
                            Device_Mouse_GM31_GM31W.bCharging = true;
                    }
                    else
                    {
                        if (Device_Mouse_GM31_GM31W != null)
                            Device_Mouse_GM31_GM31W.bCharging = false;
                    }
                    // Clamps the level to 0 to 100. A stripped value can still reach 127, and 0x7F
                    // (127) becomes 100. Because the source is a byte, the lower branch only ever
                    // sees exactly 0.
                    if (Battery_cur >= 100) //é¿å…é›»å£“è§£è®€éŒ¯èª¤
                        Battery_cur = 100;
                    else if (Battery_cur <= 0)
                        Battery_cur = 0;
                    // Logging failures are swallowed so they cannot abort the poll.
                    try { ProgramLogMessagePrint("Get Battery Reply " + Battery_cur.ToString() + " % "); }
                    catch { }
                    // Per-pass OSD state. Level stays Transparent unless a band below actually
                    // decides to show the OSD, and that is what the final check tests. ShowTime is
                    // the number of seconds chosen for the band that fired.
                    Color Level = Color.Transparent;
                    int ShowTime = 0;
                    int ShowTime_10 = 0;
                    int ShowTime_20 = 0;
                    int ShowTime_30 = 0;
                    int batteryshow = 0;
                    // Opens the GM31W settings key in the 64-bit view of HKLM. If the key is
                    // missing, Dpi_RK is null, and the first GetValue call in a band branch throws
                    // a NullReferenceException that the outer catch logs.
                    RegistryKey Dpi_RK = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM31W".Replace(@"\", @"\\"));
                    // lb_Switch is filled only inside the 10, 20 and 30 bands. At other levels it
                    // stays empty, so the final OSD check fails.
                    string lb_Switch = "";
                    //è®€å–é›»é‡åˆ° RecheckBattery event
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W != null)
                        if (ReceiveData[15] != 0)
                            if (ReceiveData[1] == 0x0f)
                                if (ReceiveData[2] == 0x20)
                                {
                                    #region Object
                                    // Runs only when the device object exists, the battery byte is
                                    // nonzero, and the header bytes match, so a timed-out or zero
                                    // reply leaves the stored level and the cards unchanged. The
                                    // byte is decoded again here with the same top-bit and clamp
                                    // rules as Battery_cur.
                                    bool ischarge = false;
                                    Byte Battery_cur_B = ReceiveData[15];
                                    if (Battery_cur_B >= 0x80)
                                    {
                                        // The cast back to byte is safe because the value is at
                                        // least 0x80 before the subtraction, so the result is
                                        // between 0 and 127.
                                        Battery_cur_B = (byte)(Battery_cur_B - 0x80);
                                        ischarge = true;
                                    }
                                    if (Battery_cur_B >= 100) //é¿å…é›»å£“è§£è®€éŒ¯èª¤
                                        Battery_cur_B = 100;
                                    else if (Battery_cur_B <= 0)
                                        Battery_cur_B = 0;
                                    // MouseData is indexed by the current Profile value, so only
                                    // the active profile's entry gets the new Battery_cur. A null
                                    // entry is skipped rather than created.
                                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile] != null)
                                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur = Battery_cur_B;
                                    // The same decoded level and flag also go on this window's own
                                    // device object, which is the one the icon code and
                                    // GM31Battery read back.
                                    if (Device_Mouse_GM31_GM31W != null)
                                    {
                                        Device_Mouse_GM31_GM31W.battery = Battery_cur_B;
                                        Device_Mouse_GM31_GM31W.bCharging = ischarge;
                                    }
                                    #endregion
                                    #region UIç«¯
                                    // The icon is refreshed only when the GM31 page object exists.
                                    // InvokeAsync queues the work on the UI thread and does not
                                    // wait, so this thread goes on to the card update at once.
                                    if (DataCenter._GM31_GM31W != null)
                                    {
                                        Dispatcher.InvokeAsync(() =>
                                        {
                                            // Reads the charging flag back from the device object
                                            // on the UI thread, so the icon reflects whatever
                                            // value the object holds when the queued work runs.
                                            if (!(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.bCharging))
                                            {
                                                DataCenter._GM31_GM31W.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Hidden;
                                                DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;

                                                // Icon bands, checked top down with early returns: 0
                                                // gives the empty icon, above 80 gives 100, above 60
                                                // gives 80, above 40 gives 60, above 20 gives 40,
                                                // and 1 to 20 gives 20. For example, a level of 55
                                                // fails the 80 and 60 tests and gets the 60 icon.
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery == 0)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 80)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 60)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 40)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 20)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery >= 1)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // While charging, the numeric icon is left alone. A
                                                // second queued operation shows the charging icon
                                                // and hides the normal one.
                                                Dispatcher.InvokeAsync(() =>
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Hidden;
                                                });
                                            }
                                        });
                                    }
                                    // Dispatcher.Invoke blocks this polling thread until every
                                    // GM31W_Dongle card on the panel has received the level and
                                    // charging flag. Other mouse types and other devices are
                                    // skipped.
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        if (UC_DeviceCardPanel.Children.Count != 0)
                                        {
                                            foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                            {
                                                if (DeviceCard.DeviceType == EnumDeviceType.Mouse)
                                                {
                                                    if (DeviceCard.MouseType == EnumMouseType.GM31W_Dongle)
                                                    {
                                                        DeviceCard.SetBattery(Battery_cur_B, ischarge);
                                                    }
                                                }
                                            }
                                        }
                                    }));
                                    #endregion
                                }
                    // OSD bands use the clamped Battery_cur. A level of 0 does nothing, 1 to 10,
                    // 11 to 20 and 21 to 30 each have a band, 31 to 44 leave everything as it is,
                    // and 45 or more resets IntLoop. This step is not gated by the header check,
                    // so a timed-out reply still reaches it.
                    if (Battery_cur <= 0)
                    {
                    }
                    else if (Battery_cur <= 10)
                    {
                        // A missing CurrentProfile value makes GetValue return null, and ToString
                        // then throws into the outer catch. By this point the device objects and
                        // cards have already been updated.
                        string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                        if (!string.IsNullOrEmpty(CurrentProfile))
                        {
                            // Only profiles "1", "2" and "3" are recognised. Any other value
                            // leaves lb_Switch empty, so no OSD is shown.
                            if (CurrentProfile == "1")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                            else if (CurrentProfile == "2")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                            else if (CurrentProfile == "3")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                        }

                        // The stored switch must be exactly the string "True", compared
                        // case-sensitively.
                        if (lb_Switch == "True")
                        {
                            // The 10 % bitmap is loaded from the GM41W device folder only once and
                            // cached in DataCenter. Later passes, including those of GM41WBattery,
                            // reuse it.
                            if (DataCenter.image_M_10 == null)
                                DataCenter.image_M_10 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_10.png"));
                            // Display time and alpha come from the active profile. Convert.ToByte
                            // throws OverflowException for alpha values above 255, and that
                            // exception is caught by the outer handler.
                            if (CurrentProfile == "1")
                            {
                                ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_1").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                            }
                            else if (CurrentProfile == "2")
                            {
                                ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_2").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                            }
                            else if (CurrentProfile == "3")
                            {
                                ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_3").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                            }
                            // IntLoop records the band last shown. The 10 band fires from the idle
                            // state (0) or when dropping from the 20 band, then stores 10 so that
                            // later passes at 10 % or less stay quiet. For example, 15 % then 8 %
                            // shows twice, while 8 % on every later pass shows nothing more.
                            if (DataCenter.IntLoop == 0)
                            {
                                DataCenter.IntLoop = 10;
                                ShowTime = ShowTime_10;
                                batteryshow = 10;
                                Level = Color.Red;
                                DataCenter.image = DataCenter.image_M_10;
                                try { ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + CurrentProfile + "Show"); }
                                catch { }
                            }
                            else if (DataCenter.IntLoop == 20)
                            {
                                // Dropping from the 20 band to the 10 band fires again. A drop
                                // straight from the 30 band does not match either test, so no 10 %
                                // OSD appears until IntLoop is reset.
                                DataCenter.IntLoop = 10;
                                ShowTime = ShowTime_10;
                                batteryshow = 10;
                                Level = Color.Red;
                                DataCenter.image = DataCenter.image_M_10;
                                try { ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + CurrentProfile + "Show"); }
                                catch { }
                            }
                        }
                        else
                        {
                            // Only the 10 band logs the case where the profile switch is off.
                            try { ProgramLogMessagePrint("Battery under 10 %, OSD Profile " + CurrentProfile + " NOT Show"); }
                            catch { }
                        }
                    }
                    else if (Battery_cur <= 20)
                    {
                        // The 20 band follows the same pattern: profile lookup, switch check,
                        // cached bitmap, then the IntLoop transition.
                        string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                        if (!string.IsNullOrEmpty(CurrentProfile))
                        {
                            if (CurrentProfile == "1")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                            else if (CurrentProfile == "2")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                            else if (CurrentProfile == "3")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                        }
                        if (lb_Switch == "True")
                        {
                            if (DataCenter.image_M_20 == null)
                                DataCenter.image_M_20 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_20.png"));
                            if (CurrentProfile == "1")
                            {
                                ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_1").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                            }
                            else if (CurrentProfile == "2")
                            {
                                ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_2").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                            }
                            else if (CurrentProfile == "3")
                            {
                                ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_3").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                            }
                            // The 20 band fires from idle or when dropping from the 30 band, then
                            // stores 20.
                            if (DataCenter.IntLoop == 0)
                            {
                                DataCenter.IntLoop = 20;
                                ShowTime = ShowTime_20;
                                batteryshow = 20;
                                Level = Color.Orange;
                                DataCenter.image = DataCenter.image_M_20;
                                try { ProgramLogMessagePrint("Battery under 20 %, OSD Profile " + CurrentProfile + "Show"); }
                                catch { }
                            }
                            else if (DataCenter.IntLoop == 30)
                            {
                                DataCenter.IntLoop = 20;
                                ShowTime = ShowTime_20;
                                batteryshow = 20;
                                Level = Color.Orange;
                                DataCenter.image = DataCenter.image_M_20;
                                try { ProgramLogMessagePrint("Battery under 20 %, OSD Profile " + CurrentProfile + "Show"); }
                                catch { }
                            }
                        }
                    }
                    else if (Battery_cur <= 30)
                    {
                        // The 30 band fires only from idle (IntLoop 0). After it has fired once,
                        // nothing happens until the level climbs back to 45 % or more.
                        string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                        if (!string.IsNullOrEmpty(CurrentProfile))
                        {
                            if (CurrentProfile == "1")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                            else if (CurrentProfile == "2")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                            else if (CurrentProfile == "3")
                                lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                        }
                        if (lb_Switch == "True")
                        {
                            if (DataCenter.image_M_30 == null)
                                DataCenter.image_M_30 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_30.png"));
                            if (CurrentProfile == "1")
                            {
                                ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_1").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                            }
                            else if (CurrentProfile == "2")
                            {
                                ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_2").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                            }
                            else if (CurrentProfile == "3")
                            {
                                ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_3").ToString());
                                DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                            }
                            if (DataCenter.IntLoop == 0)
                            {
                                DataCenter.IntLoop = 30;
                                ShowTime = ShowTime_30;
                                batteryshow = 30;
                                Level = Color.Yellow;
                                DataCenter.image = DataCenter.image_M_30;
                                try { ProgramLogMessagePrint("Battery under 30 %, OSD Profile " + CurrentProfile + "Show"); }
                                catch { }
                            }
                        }
                    }
                    else if (Battery_cur >= 45)
                    {
                        // Reaching 45 % rearms every band. Levels from 31 to 44 leave IntLoop
                        // untouched, which keeps the display from firing again when a reading
                        // wobbles around 30.
                        DataCenter.IntLoop = 0;
                        ProgramLogMessagePrint("Battery Over 45 %, OSD Reset");
                    }
                    // Both tests must pass: the profile switch was on, and a band actually changed
                    // IntLoop on this pass. Either test alone is not enough.
                    if (lb_Switch == "True")
                    {
                        if (Level != Color.Transparent)
                        {
                            byte Alpha = DataCenter.Alpha;
                            //é¡¯ç¤ºOSD
                            this.Dispatcher.Invoke(async () =>
                            {
                                // Runs synchronously on the UI thread. The registry time is
                                // multiplied by 1000 before it is passed, so a stored value of 5
                                // becomes 5000.
                                _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "GM31W_Dongle", batteryshow);

                                // A new ListTimer thread is started on each display, with an
                                // argument such as "GM31 Wireless |5000" that joins the device
                                // name and the time in milliseconds with a bar.
                                Thread_ListTimer = new System.Threading.Thread(ListTimer);
                                Thread_ListTimer.Start("GM31 Wireless |" + (ShowTime * 1000).ToString());

                                LoopFunction("");
                            });
                        }
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    // Any failure in the pass is logged under this method's name, and the loop
                    // then sleeps and polls again.
                    ErrorLogMessagePrint("GM31BatteryOSD", e);
                }
                // 600000 ms is ten minutes between polls.
                Thread.Sleep(600000);
            }
        }

        /// <summary>
        /// Second GM31 polling loop, for the mouse itself: it uses a different query and reads the
        /// level from byte 5. It updates the stored level, the GM31 page icon and the GM31W_Mouse
        /// cards, but shows no OSD and does not change the charging flag.
        /// </summary>
        private void GM31Battery(object obj)
        {
            // The cast sits outside the try block, so a wrong argument type ends the thread
            // unlogged.
            IntPtr ptr = (IntPtr)obj;

            while (true)
            {
                try
                {
                    // The HID query runs only while the GM31 page object exists. Otherwise the
                    // pass does nothing but sleep for ten minutes.
                    if (DataCenter._GM31_GM31W != null)
                    {
                        #region HID Report : Wireless SendCommand
                        // Same 65-byte layout as the dongle query, with a different two-byte
                        // command that must be echoed in bytes 1 and 2.
                        byte[] GetReply = new byte[65];
                        byte[] ReceiveData = new byte[65];
                        Array.Clear(GetReply, 0, 65);
                        Array.Clear(ReceiveData, 0, 65);
                        GetReply[1] = 0x52;
                        GetReply[2] = 0x97;
                        HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                        HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                        // The same retry scheme as the dongle loop applies: up to 101 retries with
                        // 10 ms pauses, and then the last read is used.
                        int TimeOut = 0;
                        while (ReceiveData[1] != 0x52 || ReceiveData[2] != 0x97)
                        {
                            Array.Clear(GetReply, 0, 65);
                            GetReply[1] = 0x52;
                            GetReply[2] = 0x97;
                            HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                            HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                            Thread.Sleep(10);
                            if (TimeOut >= 100)
                                break;
                            TimeOut += 1;
                        }
                        // A zero level byte triggers one more full exchange. Here ReceiveData is
                        // cleared first, so the stale reply cannot satisfy the header check of the
                        // second retry loop.
                        if (ReceiveData[5] == 0) // recheck , some device may over 0x80
                        {
                            Array.Clear(GetReply, 0, 65);
                            Array.Clear(ReceiveData, 0, 65);
                            GetReply[1] = 0x52;
                            GetReply[2] = 0x97;
                            HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                            HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                            Thread.Sleep(10);
                            TimeOut = 0;
                            while (ReceiveData[1] != 0x52 || ReceiveData[2] != 0x97)
                            {
                                Array.Clear(GetReply, 0, 65);
                                GetReply[1] = 0x52;
                                GetReply[2] = 0x97;
                                HID_Basic.WriteDeviceOutput(ptr, GetReply, 65);
                                HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                                Thread.Sleep(10);
                                if (TimeOut >= 100)
                                    break;
                                TimeOut += 1;
                            }
                        }
                        //è®€å–é›»é‡åˆ° RecheckBattery event
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W != null)
                            if (ReceiveData[5] != 0)
                                if (ReceiveData[1] == 0x52)
                                    if (ReceiveData[2] == 0x97)
                                    {
                                        #region Object

                                        // Byte 5 holds the level. The top bit is stripped but,
                                        // unlike byte 15 in the dongle loop, it is not recorded as
                                        // a charging flag.
                                        Byte Battery_cur_B = ReceiveData[5];
                                        if (Battery_cur_B >= 0x80)
                                            Battery_cur_B = (byte)(Battery_cur_B - 0x80);
                                        // Clamps to 0 to 100. For example, 0xE4 (228) becomes 100
                                        // after the strip, and 0x6E (110) is capped to 100.
                                        if (Battery_cur_B >= 100) //é¿å…é›»å£“è§£è®€éŒ¯èª¤
                                            Battery_cur_B = 100;
                                        else if (Battery_cur_B <= 0)
                                            Battery_cur_B = 0;
                                        // Only the active profile's MouseData entry is updated,
                                        // and only when that entry already exists.
                                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile] != null)
                                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur = Battery_cur_B;
                                        // Only the level is written here. bCharging keeps the
                                        // value last set elsewhere, such as by GM31BatteryOSD.
                                        if (Device_Mouse_GM31_GM31W != null)
                                        {
                                            Device_Mouse_GM31_GM31W.battery = Battery_cur_B;
                                        }
                                        #endregion
                                        #region UIç«¯
                                        // The icon logic matches GM31BatteryOSD: it is queued on
                                        // the UI thread and picks the charging icon or one of the
                                        // six level icons from the stored battery value.
                                        Dispatcher.InvokeAsync(() =>
                                        {
                                            if (!(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.bCharging))
                                            {
                                                DataCenter._GM31_GM31W.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Hidden;
                                                DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Visible;

                                                // The thresholds are the same: 0 gives the empty
                                                // icon, then above 80, 60, 40 and 20, and finally 1
                                                // or more. A level of 21 shows the 40 icon.
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery == 0)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_0.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 80)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_100.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 60)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_80.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 40)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_60.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery > 20)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_40.png"));
                                                    return;
                                                }
                                                if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.battery >= 1)
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/Battery/ic_EP_battery_20.png"));
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // The charging branch again queues a second
                                                // operation that swaps which icon is visible.
                                                Dispatcher.InvokeAsync(() =>
                                                {
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Chargeing_Icon.Visibility = System.Windows.Visibility.Visible;
                                                    DataCenter._GM31_GM31W.UI_Button_Battery_Icon.Visibility = System.Windows.Visibility.Hidden;
                                                });
                                            }
                                        });

                                        // Blocks until every GM31W_Mouse card has been updated.
                                        // The charging argument passed here is always true.
                                        this.Dispatcher.Invoke(new Action(() =>
                                        {
                                            if (UC_DeviceCardPanel.Children.Count != 0)
                                            {
                                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                                {
                                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse)
                                                    {
                                                        if (DeviceCard.MouseType == EnumMouseType.GM31W_Mouse)
                                                        {
                                                            DeviceCard.SetBattery(Battery_cur_B, true);
                                                        }
                                                    }
                                                }
                                            }
                                        }));
                                        #endregion
                                        // Logged only when the reply passed the gate above, so
                                        // failed or zero readings leave no recheck entry.
                                        ProgramLogMessagePrint("Battery recheck : " + Battery_cur_B.ToString() + "%");
                                    }
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged under this method's name, and polling then resumes after
                    // the sleep.
                    ErrorLogMessagePrint("GM31Battery", e);
                }
                // The wait between polls is ten minutes, the same as the dongle loop.
                Thread.Sleep(600000);
            }
        }

        /// <summary>
        /// GM41 wireless loop: it sends no query and keeps reading input reports, acting only on
        /// reports whose byte 1 is 0xA0. Each such report is converted to a percentage, stored,
        /// pushed to the GM41Wireless cards, and run through the same IntLoop OSD bands using the
        /// GM41W registry settings.
        /// </summary>
        private void GM41WBattery(object obj)
        {
            #region First Get Battery
            // The handle cast and the receive buffer sit outside the loop. The buffer is reused
            // and cleared before every read, so bytes from an earlier report cannot carry over.
            IntPtr ptr = (IntPtr)obj;
            byte[] ReceiveData = new byte[65];
            #endregion

            // Logged once, when the thread starts.
            ProgramLogMessagePrint("GM41W Low Battery Start!");
            // The loop has no sleep of its own. Each pass is a single ReadDeviceInput call, so the
            // polling rate depends on how that call returns.
            while (true)
            {
                try
                {
                    #region BatterySend
                    Array.Clear(ReceiveData, 0, 65);
                    // Only reads are made here, with no command written first. Reports whose byte
                    // 1 is not 0xA0 fall through and the next pass reads again.
                    HID_Basic.ReadDeviceInput(ptr, ReceiveData, 65);
                    #endregion
                    if (ReceiveData[1] == 0xA0)
                    {
                        #region Calculation Data
                        // Bytes 2 and 3 form a little-endian 16-bit reading. For example, byte 2 =
                        // 0x08 and byte 3 = 0x07 give 0x0708 = 1800.
                        int SetValue = (ReceiveData[3] << 8) + ReceiveData[2];
                        // The reading is offset by 1693 and divided by 3.14, and the cast to int
                        // drops the fraction. For 1800 that is 107 / 3.14 = 34.07, so the level is
                        // 34. A reading of 1600 gives -29.6, which truncates to -29 and is then
                        // raised by the clamp below.
                        SetValue = (int)((SetValue - 1693) / 3.14);
                        // Any nonzero byte 4 counts as charging.
                        Boolean IsCharge = (ReceiveData[4] > 0);

                        #region electricity check
                        // The level is clamped to 1 to 100, so a valid report never yields 0 and
                        // the empty-battery case cannot occur for this mouse.
                        if (SetValue > 100)
                            SetValue = 100;
                        else if (SetValue < 1)
                            SetValue = 1;
                        #endregion
                        #endregion

                        #region Object
                        // The level and charging flag go on the GM41W device object only if it
                        // exists. The cards below are updated either way.
                        if (Device_Mouse_GM41W != null)
                        {
                            Device_Mouse_GM41W.bCharging = IsCharge;
                            Device_Mouse_GM41W.Battrey = (byte)SetValue;
                        }
                        #endregion
                        #region UIç«¯
                        // Blocks this thread until each GM41Wireless mouse card has the new level
                        // and charging flag. Cards for other devices are left untouched.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse)
                                    {
                                        if (DeviceCard.MouseType == EnumMouseType.GM41Wireless)
                                        {
                                            DeviceCard.SetBattery(SetValue, IsCharge);
                                        }
                                    }
                                }
                            }
                        }));
                        #endregion
                        #region åˆ¤æ–·é›»æ± å€¼æ˜¯å¦éœ€è¦OSDåŠŸèƒ½
                        // Per-report OSD state. Level stays Transparent unless a band transition
                        // fires on this report.
                        Color Level = Color.Transparent;
                        int ShowTime = 0;
                        int ShowTime_10 = 0;
                        int ShowTime_20 = 0;
                        int ShowTime_30 = 0;
                        int batteryshow = 0;
                        // Opens the GM41W settings key in the 64-bit HKLM view. A missing key
                        // leaves Dpi_RK null, and the first band lookup then throws into the outer
                        // catch.
                        RegistryKey Dpi_RK = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\GM41W".Replace(@"\", @"\\"));

                        string lb_Switch = "";
                        // After the clamp, SetValue is at least 1, so this test always passes for
                        // a decoded report.
                        if (SetValue > 0)
                        {
                            if (SetValue <= 10)
                            {
                                // A missing CurrentProfile value throws through ToString on null,
                                // and the outer catch logs it. The cards have already been updated
                                // by then.
                                string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                                if (!string.IsNullOrEmpty(CurrentProfile))
                                {
                                    if (CurrentProfile == "1")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                                    else if (CurrentProfile == "2")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                                    else if (CurrentProfile == "3")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                                }

                                // The switch must be exactly "True" for the active profile.
                                // Profiles other than 1 to 3 leave it empty.
                                if (lb_Switch == "True")
                                {
                                    // Uses the same cached 10 % bitmap field as the GM31 loop, so
                                    // whichever loop runs first loads the file.
                                    if (DataCenter.image_M_10 == null)
                                        DataCenter.image_M_10 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_10.png"));
                                    if (CurrentProfile == "1")
                                    {
                                        ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_1").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                                    }
                                    else if (CurrentProfile == "2")
                                    {
                                        ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_2").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                                    }
                                    else if (CurrentProfile == "3")
                                    {
                                        ShowTime_10 = Convert.ToInt32(Dpi_RK.GetValue("Time_10_3").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                                    }
                                    // IntLoop is the same DataCenter field the GM31 loop uses, so
                                    // the bands shown and the reset at 45 % are shared by both
                                    // mice. The 10 band fires from idle or from the 20 band.
                                    if (DataCenter.IntLoop == 0)
                                    {
                                        DataCenter.IntLoop = 10;
                                        ShowTime = ShowTime_10;
                                        batteryshow = 10;
                                        Level = Color.Red;
                                        DataCenter.image = DataCenter.image_M_10;
                                        try { ProgramLogMessagePrint("GM41W Battery under 10 %, OSD Profile " + CurrentProfile + "Show"); }
                                        catch { }
                                    }
                                    else if (DataCenter.IntLoop == 20)
                                    {
                                        // Dropping from the 20 band re-shows the OSD. Coming
                                        // straight from the 30 band does not.
                                        DataCenter.IntLoop = 10;
                                        ShowTime = ShowTime_10;
                                        batteryshow = 10;
                                        Level = Color.Red;
                                        DataCenter.image = DataCenter.image_M_10;
                                        try { ProgramLogMessagePrint("GM41W Battery under 10 %, OSD Profile " + CurrentProfile + "Show"); }
                                        catch { }
                                    }
                                }
                            }
                            else if (SetValue <= 20)
                            {
                                // The 20 band uses the same profile lookup and switch test as the
                                // other bands.
                                string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                                if (!string.IsNullOrEmpty(CurrentProfile))
                                {
                                    if (CurrentProfile == "1")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                                    else if (CurrentProfile == "2")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                                    else if (CurrentProfile == "3")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                                }
                                if (lb_Switch == "True")
                                {
                                    if (DataCenter.image_M_20 == null)
                                        DataCenter.image_M_20 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_20.png"));
                                    if (CurrentProfile == "1")
                                    {
                                        ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_1").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                                    }
                                    else if (CurrentProfile == "2")
                                    {
                                        ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_2").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                                    }
                                    else if (CurrentProfile == "3")
                                    {
                                        ShowTime_20 = Convert.ToInt32(Dpi_RK.GetValue("Time_20_3").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                                    }
                                    // Fires from idle or when dropping from the 30 band, then
                                    // records 20.
                                    if (DataCenter.IntLoop == 0)
                                    {
                                        DataCenter.IntLoop = 20;
                                        ShowTime = ShowTime_20;
                                        batteryshow = 20;
                                        Level = Color.Orange;
                                        DataCenter.image = DataCenter.image_M_20;
                                        try { ProgramLogMessagePrint("GM41W Battery under 20 %, OSD Profile " + CurrentProfile + "Show"); }
                                        catch { }
                                    }
                                    else if (DataCenter.IntLoop == 30)
                                    {
                                        DataCenter.IntLoop = 20;
                                        ShowTime = ShowTime_20;
                                        batteryshow = 20;
                                        Level = Color.Orange;
                                        DataCenter.image = DataCenter.image_M_20;
                                        try { ProgramLogMessagePrint("GM41W Battery under 20 %, OSD Profile " + CurrentProfile + "Show"); }
                                        catch { }
                                    }
                                }
                            }
                            else if (SetValue <= 30)
                            {
                                // The 30 band uses the same profile, switch and cached-image
                                // steps.
                                string CurrentProfile = Dpi_RK.GetValue("CurrentProfile").ToString();
                                if (!string.IsNullOrEmpty(CurrentProfile))
                                {
                                    if (CurrentProfile == "1")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_1").ToString();
                                    else if (CurrentProfile == "2")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_2").ToString();
                                    else if (CurrentProfile == "3")
                                        lb_Switch = Dpi_RK.GetValue("OSDOnOff_3").ToString();
                                }
                                if (lb_Switch == "True")
                                {
                                    if (DataCenter.image_M_30 == null)
                                        DataCenter.image_M_30 = new System.Drawing.Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Device/GM41W/mouse_30.png"));
                                    if (CurrentProfile == "1")
                                    {
                                        ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_1").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_1").ToString());
                                    }
                                    else if (CurrentProfile == "2")
                                    {
                                        ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_2").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_2").ToString());
                                    }
                                    else if (CurrentProfile == "3")
                                    {
                                        ShowTime_30 = Convert.ToInt32(Dpi_RK.GetValue("Time_30_3").ToString());
                                        DataCenter.Alpha = Convert.ToByte(Dpi_RK.GetValue("Alpha_3").ToString());
                                    }
                                    // Fires only from idle, then records 30 until a reading of 45
                                    // % or more clears it.
                                    if (DataCenter.IntLoop == 0)
                                    {
                                        DataCenter.IntLoop = 30;
                                        ShowTime = ShowTime_30;
                                        batteryshow = 30;
                                        Level = Color.Yellow;
                                        DataCenter.image = DataCenter.image_M_30;
                                        try { ProgramLogMessagePrint("GM41W Battery under 30 %, OSD Profile " + CurrentProfile + "Show"); }
                                        catch { }
                                    }
                                }
                            }
                            else if (SetValue >= 45)
                            {
                                // A reading of 45 % or more clears IntLoop for both mice. Readings
                                // of 31 to 44 change nothing.
                                DataCenter.IntLoop = 0;
                                ProgramLogMessagePrint("GM41W Battery Over 45 %, OSD Reset");
                            }
                            // The OSD is shown only when the switch was on and a band actually
                            // fired on this report.
                            if (lb_Switch == "True")
                            {
                                //ç´€éŒ„é¡è‰²
                                if (Level != Color.Transparent)
                                {
                                    byte Alpha = DataCenter.Alpha;
                                    // This inner try logs display failures under the same name as
                                    // the outer handler, and the loop goes on reading.
                                    try
                                    {
                                        //é¡¯ç¤ºOSD
                                        this.Dispatcher.Invoke(async () =>
                                        {
                                            // Runs synchronously on the UI thread with the
                                            // profile's alpha, the band's seconds multiplied by
                                            // 1000, the device name and the band value (10, 20 or
                                            // 30).
                                            _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "GM41Wireless", batteryshow);

                                            // Starts a fresh ListTimer thread with an argument
                                            // such as "GM41Wireless |5000", then calls
                                            // LoopFunction with the device name. The GM31 path
                                            // passes an empty string to LoopFunction instead.
                                            Thread_ListTimer = new System.Threading.Thread(ListTimer);
                                            Thread_ListTimer.Start("GM41Wireless |" + (ShowTime * 1000).ToString());

                                            LoopFunction("GM41Wireless");
                                        });
                                    }
                                    catch (Exception e)
                                    {
                                        ErrorLogMessagePrint("GM41BatteryOSD", e);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    // Any failure in a pass, such as a registry or conversion error, is logged,
                    // and the next read follows at once because this loop has no sleep.
                    ErrorLogMessagePrint("GM41BatteryOSD", e);
                }
            }
        }
    }
}

/*
 * Background loops read battery reports from several gaming mice and a headset over HID, turn the
 * raw bytes into a 0 to 100 charge and a charging flag, and push the result onto the matching
 * device cards through the WPF dispatcher. Each method is a thread entry that takes an object
 * parameter. The GM41 and GM51 loops cast it to an already-open IntPtr handle and read
 * continuously. The VERSA300 Elite and GH50W loops instead open the device themselves on each
 * poll, send a request report, read the reply and close the handle. The GM41 wireless STALKER2 and
 * GH50W loops also read low-battery OSD settings from the registry and use an IntLoop value as a
 * latch, so each warning band shows once as the charge falls and is rearmed only after the charge
 * climbs back to 45 or more.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RawInput_dll;
using SharpDX.XInput;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        #region GM41 Wireless STALKER2
        /// <summary>
        /// Thread entry for the GM41 wireless STALKER2 reader. obj must be a boxed IntPtr handle:
        /// the cast runs before any try block, so an InvalidCastException would end the thread at
        /// once. Each accepted report updates Device_Mouse_GM41W_STALKER2 and the matching device
        /// cards, and may raise a low-battery OSD.
        /// </summary>
        private void GM41WBattery_STALKER2(object obj)
        {
            byte[] HIDBuffer = new byte[65];
            IntPtr TempHandle = (IntPtr)obj;

            // The loop never exits and has no delay of its own, so its pace is set by how long
            // ReadDeviceInput takes to return.
            while (true)
            {
                try
                {
                    // The buffer is zeroed before each read so that bytes left over from the
                    // previous report cannot be decoded a second time.
                    Array.Clear(HIDBuffer, 0, 65);
                    // Step.1 Read battery level
                    HID_Basic.ReadDeviceInput(TempHandle, HIDBuffer, 65);
                    // Only reports whose byte 1 is 0xa0 carry the battery fields; any other report
                    // is ignored and the loop reads again.
                    if (HIDBuffer[1] == (byte)0xa0)
                    {
                        // Step.6 Get/Transform battery level        
                        int battery = ((HIDBuffer[3] << 8) + HIDBuffer[2]);

                        // Bytes 2 and 3 form a little-endian 16-bit raw value, which is offset by
                        // 1693 and divided by 3.14, and the int cast truncates toward zero. For
                        // example, bytes 0xD7, 0x07 give 2007, and (2007 - 1693) / 3.14 = 100. A
                        // raw value of 1700 gives 7 / 3.14 = 2.23, which is stored as 2.
                        battery = (int)((battery - 1693) / 3.14);
                        // Any nonzero byte 4 counts as charging.
                        bool IsCharge = HIDBuffer[4] > 0 ? true : false;
                        // Clamping keeps the value between 1 and 100. A raw value of 1695 gives
                        // 0.63, truncated to 0, and is reported as 1; anything below 1693 goes
                        // negative and is also reported as 1. Because the floor is 1, the battery
                        // > 0 test further down always passes.
                        if (battery > 100)
                        {
                            battery = 100;
                        }
                        else if (battery < 1)
                        {
                            battery = 1;
                        }

                        // The device object is optional here; when it exists, it receives the
                        // charging flag and the percentage before the UI is updated.
                        if (Device_Mouse_GM41W_STALKER2 != null)
                        {
                            Device_Mouse_GM41W_STALKER2.bCharging = IsCharge;
                            Device_Mouse_GM41W_STALKER2.Battrey = (byte)battery;
                        }
                        // Dispatcher.Invoke runs the card update on the UI thread, which owns
                        // UC_DeviceCardPanel, and blocks this reader thread until it finishes. The
                        // foreach casts every child to UC_DeviceCard, so a child of any other type
                        // would throw InvalidCastException, which the catch at the end of the pass
                        // logs.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    // Only mouse cards of type GM41Wireless_STALKER2 are updated;
                                    // if there are several such cards, all of them receive the
                                    // same value.
                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse && DeviceCard.MouseType == EnumMouseType.GM41Wireless_STALKER2)
                                    {
                                        DeviceCard.SetBattery(battery, IsCharge);
                                    }
                                }
                            }
                        }));

                        // Transparent marks that no warning was chosen on this pass. Only a band
                        // that fires below replaces it, and the show step at the end tests for it.
                        System.Drawing.Color _color = System.Drawing.Color.Transparent;
                        // ShowTime and batteryshow stay 0 unless a band fires; the Time_ variables
                        // hold the per-band duration read from the registry.
                        int ShowTime = 0;
                        int Time_10 = 0;
                        int Time_20 = 0;
                        int Time_30 = 0;
                        int batteryshow = 0;

                        // The settings key is opened from the 64-bit view of HKEY_LOCAL_MACHINE on
                        // every pass that carries a battery report, so a changed OSD setting takes
                        // effect on the next report.
                        RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x4518".Replace("\\", "\\\\"));
                        // osd stays empty unless a band at or below 30 reads an OSDOnOff value, so
                        // the branch for 45 or more can never trigger a display.
                        string osd = "";
                        if (battery > 0)
                        {
                            // Bands are tested from lowest to highest, so a reading of 8 enters
                            // only the 10 band, 15 only the 20 band and 25 only the 30 band.
                            // Readings of 31 to 44 match no branch and leave the latch unchanged.
                            if (battery <= 10)
                            {
                                // CurrentProfile selects which of the three value sets, with
                                // suffix _1, _2 or _3, is read. An empty profile skips the band,
                                // and any other value leaves osd empty, so nothing is shown.
                                string temp = key.GetValue("CurrentProfile").ToString();
                                if (!String.IsNullOrEmpty(temp))
                                {
                                    if (temp == "1")
                                    {
                                        osd = key.GetValue("OSDOnOff_1").ToString();
                                    }
                                    else if (temp == "2")
                                    {
                                        osd = key.GetValue("OSDOnOff_2").ToString();
                                    }
                                    else if (temp == "3")
                                    {
                                        osd = key.GetValue("OSDOnOff_3").ToString();
                                    }

                                    // Only the exact string "True" enables the warning; the string
                                    // comparison is ordinal and case-sensitive.
                                    if (osd == "True")
                                    {

                                        // The warning image is loaded from the application folder
                                        // once and cached in DataCenter.image_M_10, so later
                                        // passes reuse the same Bitmap.
                                        if (DataCenter.image_M_10 == null)
                                            DataCenter.image_M_10 = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_10.png"));

                                        // Duration and alpha use the same profile suffix as the
                                        // on/off value. Convert.ToByte throws OverflowException
                                        // for an alpha outside 0 to 255, and the loop's catch logs
                                        // that exception.
                                        if (temp == "1")
                                        {
                                            Time_10 = Convert.ToInt32(key.GetValue("Time_10_1").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_1").ToString());
                                        }
                                        else if (temp == "2")
                                        {
                                            Time_10 = Convert.ToInt32(key.GetValue("Time_10_2").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_2").ToString());
                                        }
                                        else if (temp == "3")
                                        {
                                            Time_10 = Convert.ToInt32(key.GetValue("Time_10_3").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_3").ToString());
                                        }

                                        // DataCenter.IntLoop records the last band shown. The 10
                                        // band fires from the reset value 0 or after the 20 band,
                                        // sets the latch to 10, and then stays quiet until a
                                        // reading of 45 or more resets it. For example, with a
                                        // latch of 20 a reading of 9 shows the 10 warning; with a
                                        // latch of 10 the same reading shows nothing.
                                        if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 20)
                                        {
                                            DataCenter.IntLoop = 10;
                                            ShowTime = Time_10;
                                            batteryshow = 10;
                                            // In this method the color only decides whether a
                                            // display happens; red, orange and yellow tag the 10,
                                            // 20 and 30 bands.
                                            _color = System.Drawing.Color.Red;
                                            // DataCenter.image is pointed at the cached bitmap of
                                            // the band being shown.
                                            DataCenter.image = DataCenter.image_M_10;
                                            // Logging is wrapped so that a failure to log cannot
                                            // stop the warning from being prepared.
                                            try
                                            {
                                                ProgramLogMessagePrint("GM41W_STALKER2 Battery under 10 %, OSD Profile " + temp + "Show");
                                            }
                                            catch { }
                                        }
                                    }
                                }


                            }
                            else if (battery <= 20)
                            {
                                // Same profile lookup as the 10 band, applied to readings of 11 to
                                // 20.
                                string temp = key.GetValue("CurrentProfile").ToString();
                                if (!String.IsNullOrEmpty(temp))
                                {
                                    if (temp == "1")
                                    {
                                        osd = key.GetValue("OSDOnOff_1").ToString();
                                    }
                                    else if (temp == "2")
                                    {
                                        osd = key.GetValue("OSDOnOff_2").ToString();
                                    }
                                    else if (temp == "3")
                                    {
                                        osd = key.GetValue("OSDOnOff_3").ToString();
                                    }

                                    if (osd == "True")
                                    {
                                        // The 20-band image is cached the same way, in
                                        // DataCenter.image_M_20.
                                        if (DataCenter.image_M_20 == null)
                                            DataCenter.image_M_20 = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_20.png"));

                                        if (temp == "1")
                                        {
                                            Time_20 = Convert.ToInt32(key.GetValue("Time_20_1").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_1").ToString());
                                        }
                                        else if (temp == "2")
                                        {
                                            Time_20 = Convert.ToInt32(key.GetValue("Time_20_2").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_2").ToString());
                                        }
                                        else if (temp == "3")
                                        {
                                            Time_20 = Convert.ToInt32(key.GetValue("Time_20_3").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_3").ToString());
                                        }

                                        // The 20 band fires from the reset latch or after the 30
                                        // band. A latch of 10 blocks it, so a charge that rises
                                        // from 9 to 15 does not show the 20 warning again. For
                                        // example, with a latch of 30 a reading of 18 sets the
                                        // latch to 20 and shows the orange warning.
                                        if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 30)
                                        {
                                            DataCenter.IntLoop = 20;
                                            ShowTime = Time_20;
                                            batteryshow = 20;
                                            _color = System.Drawing.Color.Orange;
                                            DataCenter.image = DataCenter.image_M_20;
                                            try
                                            {
                                                ProgramLogMessagePrint("GM41W_STALKER2 Battery under 20 %, OSD Profile " + temp + "Show");
                                            }
                                            catch { }
                                        }
                                    }

                                }

                            }
                            else if (battery <= 30)
                            {
                                // Readings of 21 to 30 use the same lookup with the _30 time
                                // values.
                                string temp = key.GetValue("CurrentProfile").ToString();
                                if (!String.IsNullOrEmpty(temp))
                                {
                                    if (temp == "1")
                                    {
                                        osd = key.GetValue("OSDOnOff_1").ToString();
                                    }
                                    else if (temp == "2")
                                    {
                                        osd = key.GetValue("OSDOnOff_2").ToString();
                                    }
                                    else if (temp == "3")
                                    {
                                        osd = key.GetValue("OSDOnOff_3").ToString();
                                    }

                                    if (osd == "True")
                                    {

                                        // The 30-band image is cached in DataCenter.image_M_30.
                                        if (DataCenter.image_M_30 == null)
                                            DataCenter.image_M_30 = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_30.png"));

                                        if (temp == "1")
                                        {
                                            Time_30 = Convert.ToInt32(key.GetValue("Time_30_1").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_1").ToString());
                                        }
                                        else if (temp == "2")
                                        {
                                            Time_30 = Convert.ToInt32(key.GetValue("Time_30_2").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_2").ToString());
                                        }
                                        else if (temp == "3")
                                        {
                                            Time_30 = Convert.ToInt32(key.GetValue("Time_30_3").ToString());
                                            DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_3").ToString());
                                        }

                                        // The 30 band fires only from the reset latch of 0. Once
                                        // any warning has been shown, it stays silent until the
                                        // charge has passed 45.
                                        if (DataCenter.IntLoop == 0)
                                        {
                                            DataCenter.IntLoop = 30;
                                            ShowTime = Time_30;
                                            batteryshow = 30;
                                            _color = System.Drawing.Color.Yellow;
                                            DataCenter.image = DataCenter.image_M_30;
                                            try
                                            {
                                                ProgramLogMessagePrint("GM41W_STALKER2 Battery under 30 %, OSD Profile " + temp + "Show");
                                            }
                                            catch { }
                                        }
                                    }

                                }
                            }
                            else if (battery >= 45)
                            {
                                // A reading of 45 or more rearms all three bands. This runs and
                                // logs on every such report, while readings of 31 to 44 neither
                                // rearm nor show.
                                DataCenter.IntLoop = 0;
                                ProgramLogMessagePrint("GM41W_STALKER2 Battery Over 45 %, OSD Reset");
                            }

                            // A display happens only when a band fired on this pass: osd must be
                            // "True" and the color must have moved off Transparent. A band whose
                            // latch check fails keeps osd as "True" but leaves the color
                            // Transparent, so nothing is shown.
                            if ((osd == "True") && (_color != System.Drawing.Color.Transparent))
                            {
                                // The OSD call and the timer thread start on the UI thread. The
                                // registry time is multiplied by 1000 for both, so a stored 5
                                // becomes 5000. The timer thread receives one string of the form
                                // "name |value", and Thread_ListTimer is replaced by a new thread
                                // every time a warning is shown.
                                this.Dispatcher.Invoke(new Action(async () =>
                                {
                                    _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "GM41Wireless_STALKER2", batteryshow);
                                    Thread_ListTimer = new Thread(ListTimer);
                                    Thread_ListTimer.Start("GM41Wireless_STALKER2 |" + (ShowTime * 1000).ToString());
                                    LoopFunction("GM41Wireless_STALKER2");
                                }));
                            }

                        }
                    }



                }
                catch (Exception ex)
                {
                    // Any exception in a pass, whether from the read, the registry lookup, parsing
                    // or the UI update, is logged under this tag, and the loop continues with the
                    // next read.
                    ErrorLogMessagePrint("GM41BatteryOSD", ex);
                }
            }
        }

        /// <summary>
        /// Thread entry for the wired GM41 reader; obj must be a boxed IntPtr handle. It decodes
        /// the same 0xa0 report as the wireless STALKER2 loop but only refreshes GM41Wired cards,
        /// and it touches no device object, registry key or OSD.
        /// </summary>
        private void GM41WWiredBattery(object obj)
        {
            ProgramLogMessagePrint("GM41W Low Battery Start!");

            byte[] HIDBuffer = new byte[65];
            IntPtr TempHandle = (IntPtr)obj;


            // Runs for the life of the thread with no delay between reads.
            while (true)
            {
                try
                {


                    // Zeroing before each read keeps a stale 0xa0 header from being decoded again.
                    Array.Clear(HIDBuffer, 0, 65);
                    // Step.1 Read battery level
                    HID_Basic.ReadDeviceInput(TempHandle, HIDBuffer, 65);
                    if (HIDBuffer[1] == (byte)0xa0)
                    {
                        // Same decoding as the wireless loop: bytes 2 and 3 read little-endian,
                        // minus 1693, divided by 3.14, truncated and clamped to 1 to 100, with any
                        // nonzero byte 4 meaning charging.
                        int battery = ((HIDBuffer[3] << 8) + HIDBuffer[2]);

                        battery = (int)((battery - 1693) / 3.14);
                        bool IsCharge = HIDBuffer[4] > 0 ? true : false;
                        if (battery > 100)
                        {
                            battery = 100;
                        }
                        else if (battery < 1)
                        {
                            battery = 1;
                        }

                        // Invoke waits for the UI thread to apply the value to each GM41Wired
                        // mouse card before the next read starts.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse && DeviceCard.MouseType == EnumMouseType.GM41Wired)
                                    {
                                        DeviceCard.SetBattery(battery, IsCharge);
                                    }
                                }
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged under the same tag as the wireless STALKER2 loop, and
                    // reading continues.
                    ErrorLogMessagePrint("GM41BatteryOSD", ex);
                }

            }
        }

        /// <summary>
        /// Wired STALKER2 variant: it has the same decode and update path as GM41WWiredBattery and
        /// differs only in the card type it targets and its error log tag.
        /// </summary>
        private void GM41WWiredBattery_STALKER2(object obj)
        {
            ProgramLogMessagePrint("GM41W_STALKER2 Low Battery Start!");

            byte[] HIDBuffer = new byte[65];
            IntPtr TempHandle = (IntPtr)obj;


            while (true)
            {
                try
                {
                    Array.Clear(HIDBuffer, 0, 65);
                    // Step.1 Read battery level
                    HID_Basic.ReadDeviceInput(TempHandle, HIDBuffer, 65);
                    // Reports without 0xa0 in byte 1 are skipped.
                    if (HIDBuffer[1] == (byte)0xa0)
                    {
                        int battery = ((HIDBuffer[3] << 8) + HIDBuffer[2]);

                        // For example, a raw value of 1850 gives (1850 - 1693) / 3.14 = 50.
                        battery = (int)((battery - 1693) / 3.14);
                        bool IsCharge = HIDBuffer[4] > 0 ? true : false;
                        if (battery > 100)
                        {
                            battery = 100;
                        }
                        else if (battery < 1)
                        {
                            battery = 1;
                        }

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    // Only GM41Wired_STALKER2 mouse cards receive the value.
                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse && DeviceCard.MouseType == EnumMouseType.GM41Wired_STALKER2)
                                    {
                                        DeviceCard.SetBattery(battery, IsCharge);
                                    }
                                }
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogMessagePrint("GM41_STALKER2BatteryOSD", ex);
                }

            }
        }
        #endregion

        #region GM51 Wireless
        /// <summary>
        /// Thread entry for the GM51 wireless dongle; obj must be a boxed IntPtr handle, which is
        /// read continuously with no delay. The charge is taken directly from byte 15 rather than
        /// computed from a raw value.
        /// </summary>
        private void GM51W_BatteryReadInput(object obj)
        {
            ProgramLogMessagePrint("\n\n\t[ Notice ] GM51W_BatteryReadInput In ");

            byte[] HIDBuffer = new byte[65];
            IntPtr TempHandle = (IntPtr)obj;


            while (true)
            { 
                try
                {
                    // The buffer is cleared so that a header left from an earlier report cannot be
                    // accepted again.
                    Array.Clear(HIDBuffer, 0, 65);
                    // Step.1 Read battery level
                    HID_Basic.ReadDeviceInput(TempHandle, HIDBuffer, 65);
                    // Since && binds tighter than ||, a report is accepted when bytes 1 and 2 are
                    // either 0x0F, 0x20 or 0x52, 0x97; any other report is ignored.
                    if (HIDBuffer[1] == 0x0F && HIDBuffer[2] == 0x20 || HIDBuffer[1] == 0x52 && HIDBuffer[2] == 0x97)
                    {
                        // Byte 15 holds the charge in its low seven bits and the charging flag in
                        // bit 7. For example, 0xD5 (213) becomes 85 with IsCharge true, while 0x55
                        // (85) stays 85 and is not charging.
                        int battery = HIDBuffer[15];
                        Boolean IsCharge;
                        IsCharge = false;
                        if (battery >= 128)
                        {
                            battery -= 128;
                            IsCharge = true;
                        }

                        // After the flag is removed the value is 0 to 127, so 110 is reported as
                        // 100 and 0 stays 0.
                        if (battery >= 100)
                        {
                            battery = 100;
                        }
                        else if (battery <= 0)
                        {
                            battery = 0;
                        }

                        // Every accepted report is logged, so one log line is written per battery
                        // report.
                        ProgramLogMessagePrint("\n\n\t[ Notice ] Get GM51W Battery : " + battery.ToString()+"\t IsCharge : " + IsCharge.ToString());

                        // Invoke blocks until every GM51W_Dongle mouse card has the new value.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    if (DeviceCard.DeviceType == EnumDeviceType.Mouse && DeviceCard.MouseType == EnumMouseType.GM51W_Dongle)
                                    {
                                        DeviceCard.SetBattery(battery, IsCharge);
                                    }
                                }
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop keeps reading.
                    ErrorLogMessagePrint("GM51W_BatteryReadInput", ex);
                }

            }
        }
        #endregion

        #region VERSA300 Elite Wireless
        /// <summary>
        /// Thread entry for the VERSA300 Elite MLG poller; obj is not used. It creates the device
        /// object if needed, then every 3 seconds requests the battery state and raises the
        /// object's battery event. Because the only catch is outside the loop, an exception ends
        /// the thread, and the catch logs nothing.
        /// </summary>
        private void VERSA300ELITE_MLG_BatteryReadInput(object obj)
        {
            try
            {

                // Creating the object here gives the flag checks and fields below a target even if
                // nothing else has created it yet.
                if (Device_Mouse_VERSA300Elite_MLG == null)
                {
                    Device_Mouse_VERSA300Elite_MLG = new Class_Mouse_VERSA300Elite_MLG();
                }

                while (true)
                {
                    //check is read
                    if (Device_Mouse_VERSA300Elite_MLG.bProfile_R || Device_Mouse_VERSA300Elite_MLG.bButton_R || Device_Mouse_VERSA300Elite_MLG.bMacroIndex_R || Device_Mouse_VERSA300Elite_MLG.bMacro_R
                        || Device_Mouse_VERSA300Elite_MLG.bPollingRate_R || Device_Mouse_VERSA300Elite_MLG.bPollingRate_D_R || Device_Mouse_VERSA300Elite_MLG.bSensor_R || Device_Mouse_VERSA300Elite_MLG.bLEDSleepMode_R
                        || Device_Mouse_VERSA300Elite_MLG.bGearMode_R || Device_Mouse_VERSA300Elite_MLG.bDPIValue_R || Device_Mouse_VERSA300Elite_MLG.bDPILevel_R)
                    {
                        // While any of the eleven _R flags is set, the pass is skipped for one
                        // second and the flags are checked again; the battery request runs only
                        // when all of them are clear.
                        Task.Delay(1000).Wait();
                        continue;
                    }

                    // Step.1 Read battery level
                    if (Device_Mouse_VERSA300Elite_MLG.device == IntPtr.Zero)
                    {
                        // If the object's device handle is unset, it is opened and stored on the
                        // object. The battery request below does not use it.
                        Device_Mouse_VERSA300Elite_MLG.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD,
                                                                                                Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD,
                                                                                                1, //usage
                                                                                                0, //usagePage
                                                                                                1);//output report size
                    }

                    // The request is a fresh 65-byte report with bytes 1 and 2 set to 0x0F and
                    // 0x20, the same header the GM51 loop accepts. The reply goes into its own new
                    // buffer.
                    byte[] databoxread_tw = new byte[65];
                    byte[] databoxwrite_tw = new byte[65];
                    databoxread_tw[1] = 0xF;
                    databoxread_tw[2] = 0x20;
                    // This loop opens its own handle on every pass and closes it after the reply,
                    // so the device handle that the page's reader thread blocks on is left alone.
                    // If the open fails, the pass is skipped until the next poll.
                    IntPtr BatteryHandle;
                    if ((BatteryHandle = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite_MLG.VID_VERSA300EliteWD,
                                                                            Device_Mouse_VERSA300Elite_MLG.PID_VERSA300EliteWD,
                                                                            1, //usage
                                                                            0, //usagePage
                                                                            1)) != IntPtr.Zero)//output report size
                    {
                        // The reply is read on the same handle that carried the request, and that
                        // handle is closed before the reply is decoded.
                        HID_Basic.WriteDeviceOutput(BatteryHandle, databoxread_tw, 65);
                        HID_Basic.ReadDeviceInput(BatteryHandle, databoxwrite_tw, 65);
                        HID_Basic.CloseDevice(BatteryHandle);
                        // Byte 15 holds the charge in its low seven bits and the charging flag in
                        // bit 7; 0x9E (158) becomes 30 with IsCharging true, and 0x1E stays 30
                        // with IsCharging false.
                        Device_Mouse_VERSA300Elite_MLG.Battery_cur = databoxwrite_tw[15];

                        if (Device_Mouse_VERSA300Elite_MLG.Battery_cur >= 128)
                        {
                            Device_Mouse_VERSA300Elite_MLG.Battery_cur -= 128;
                            Device_Mouse_VERSA300Elite_MLG.IsCharging = true;
                        }
                        else
                        {
                            Device_Mouse_VERSA300Elite_MLG.IsCharging = false;
                        }

                        // Step.2 Raise event to trigger sync battery UI display
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.RaiseBatteryEvent();

                    }
                    // Polls every 3 seconds, including after a failed open.
                    Task.Delay(3000).Wait();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Thread entry for the VERSA300 Elite poller; obj is unused. An exception ends the loop
        /// and the thread without being logged.
        /// </summary>
        private void VERSA300ELITE_BatteryReadInput(object obj)
        {
            try
            {

                if (Device_Mouse_VERSA300Elite == null)
                {
                    Device_Mouse_VERSA300Elite = new Class_Mouse_VERSA300Elite();
                }

                while (true)
                {
                    //check is read
                    if (Device_Mouse_VERSA300Elite.bProfile_R || Device_Mouse_VERSA300Elite.bButton_R || Device_Mouse_VERSA300Elite.bMacroIndex_R || Device_Mouse_VERSA300Elite.bMacro_R
                        || Device_Mouse_VERSA300Elite.bPollingRate_R || Device_Mouse_VERSA300Elite.bPollingRate_D_R || Device_Mouse_VERSA300Elite.bSensor_R || Device_Mouse_VERSA300Elite.bLEDSleepMode_R
                        || Device_Mouse_VERSA300Elite.bGearMode_R || Device_Mouse_VERSA300Elite.bDPIValue_R || Device_Mouse_VERSA300Elite.bDPILevel_R)
                    {
                        // The battery request waits until none of the eleven _R flags on
                        // Device_Mouse_VERSA300Elite is set, checking once a second.
                        Task.Delay(1000).Wait();
                        continue;
                    }

                    // Step.1 Read battery level
                    if (Device_Mouse_VERSA300Elite.device == IntPtr.Zero)
                    {
                        Device_Mouse_VERSA300Elite.device = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD,
                                                                                                Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD,
                                                                                                1, //usage
                                                                                                0, //usagePage
                                                                                                1);//output report size
                    }

                    byte[] databoxread_tw = new byte[65];
                    byte[] databoxwrite_tw = new byte[65];
                    databoxread_tw[1] = 0xF;
                    databoxread_tw[2] = 0x20;
                    // This follows the same open, write, read, close sequence as the MLG variant,
                    // for the Class_Mouse_VERSA300Elite object.
                    IntPtr BatteryHandle;
                    if ((BatteryHandle = HID_Basic.openMyDevice_Read(Device_Mouse_VERSA300Elite.VID_VERSA300EliteWD,
                                                                            Device_Mouse_VERSA300Elite.PID_VERSA300EliteWD,
                                                                            1, //usage
                                                                            0, //usagePage
                                                                            1)) != IntPtr.Zero)//output report size
                    {
                        HID_Basic.WriteDeviceOutput(BatteryHandle, databoxread_tw, 65);
                        HID_Basic.ReadDeviceInput(BatteryHandle, databoxwrite_tw, 65);
                        HID_Basic.CloseDevice(BatteryHandle);
                        // Reply byte 15 is split into the charge (low seven bits) and the charging
                        // flag (bit 7) before the event is raised.
                        Device_Mouse_VERSA300Elite.Battery_cur = databoxwrite_tw[15];

                        if (Device_Mouse_VERSA300Elite.Battery_cur >= 128)
                        {
                            Device_Mouse_VERSA300Elite.Battery_cur -= 128;
                            Device_Mouse_VERSA300Elite.IsCharging = true;
                        }
                        else
                        {
                            Device_Mouse_VERSA300Elite.IsCharging = false;
                        }

                        // Step.2 Raise event to trigger sync battery UI display
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.RaiseBatteryEvent();

                    }
                    // Polls every 3 seconds, including after a failed open.
                    Task.Delay(3000).Wait();
                }
            }
            catch (Exception ex)
            {
             
            }
        }
        #endregion

        #region Headset GH50W
        /// <summary>
        /// Thread entry for the GH50W headset. It sends 9-byte requests for the charge and the
        /// charging state, writing each on one handle and reading the reply on a second, and then
        /// updates the headset object, the GH50W page icon and the device cards, and may show a
        /// low-battery OSD. It waits 10 minutes between polls; an exception is logged and ends the
        /// thread.
        /// </summary>
        private void GH50WBatteryOSD(object obj)
        {
            try
            {
                // The headset object is created here if needed, because the latch and charging
                // fields below are read from it.
                if (Device_Headset_GH50W == null)
                {
                    Device_Headset_GH50W = new Class_Headset_GH50W();

                }
                IntPtr TempHandle = (IntPtr)obj;
                // battery keeps the most recently decoded charge and is only replaced when a reply
                // is decoded.
                int battery = 0;

                while (true)
                {
                    // Step.1 Read battery level
                    byte[] databoxread_tw = new byte[9];
                    byte[] databoxwrite_tw = new byte[9];
                    byte[] databoxcharging = new byte[9];


                    Array.Clear(databoxread_tw, 0, 9);
                    Array.Clear(databoxwrite_tw, 0, 9);
                    // The charge request is the three bytes 0xa2, 0x08, 0x01; a matching reply
                    // starts with 0xa2, 0x08.
                    databoxread_tw[0] = 0xa2;
                    databoxread_tw[1] = 0x08;
                    databoxread_tw[2] = 0x01;
                    // The write uses a handle from openMyDevice and the reply is read through a
                    // second handle from openMyDevice_Read, each closed right after use. If this
                    // first open fails, the whole pass is skipped until the next poll.
                    if ((TempHandle = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1)) != IntPtr.Zero)
                    {
                        HID_Basic.WriteDeviceOutput(TempHandle, databoxread_tw, 9);
                        HID_Basic.CloseDevice(TempHandle);
                        TempHandle = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                        HID_Basic.ReadDeviceInput(TempHandle, databoxwrite_tw, 9);
                        HID_Basic.CloseDevice(TempHandle);
                        Task.Delay(10).Wait();
                        int j = 0;
                        // Until the reply starts with 0xa2, 0x08, the request is resent after a 10
                        // ms pause. The j check runs after each retry's read, so at most 101
                        // retries are made, and after the last one the buffer is used whatever it
                        // holds.
                        while (!(databoxwrite_tw[0] == 0xa2 && databoxwrite_tw[1] == 0x08))
                        {
                            Array.Clear(databoxread_tw, 0, 9);
                            Array.Clear(databoxwrite_tw, 0, 9);
                            databoxread_tw[0] = 0xa2;
                            databoxread_tw[1] = 0x08;
                            databoxread_tw[2] = 0x01;
                            TempHandle = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                            HID_Basic.WriteDeviceOutput(TempHandle, databoxread_tw, 9);
                            HID_Basic.CloseDevice(TempHandle);
                            TempHandle = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                            HID_Basic.ReadDeviceInput(TempHandle, databoxwrite_tw, 9);
                            HID_Basic.CloseDevice(TempHandle);
                            Task.Delay(10).Wait();
                            if (j >= 100)
                                break;
                            j++;
                        }
                        // Byte 4 of the reply is the charge, clamped to 0 to 100; unlike the mouse
                        // loops, a zero reading stays 0.
                        battery = databoxwrite_tw[4];
                        if (battery > 100)
                        {
                            battery = 100;
                        }
                        else if (battery < 1)
                        {
                            battery = 0;
                        }
                        try
                        {
                            byte GH50WBattery = (byte)battery;

                            if (GH50WBattery > 100)
                            {
                                GH50WBattery = 100;
                            }
                            else if (GH50WBattery < 1)
                            {
                                GH50WBattery = 0;

                            }

                            // The charge is stored as a byte on the headset object only when that
                            // object exists.
                            if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            {
                                DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur = GH50WBattery;
                            }

                            // The page icon is updated only when the GH50W page exists.
                            // InvokeAsync queues the change without waiting, so the switch reads
                            // Battery_Cur at the time the UI thread runs it.
                            if (DataCenter._GH50W != null)
                            {
                                this.Dispatcher.InvokeAsync(new System.Action(() =>
                                {
                                    // Only the exact values 100, 80, 60, 40, 20 and 0 pick a
                                    // specific image, and 0 reuses the 20 image. Any other value,
                                    // such as 55, takes the default branch and the 100 image.
                                    switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                                    {
                                        case 100:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                                            break;
                                        case 80:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery80");
                                            break;
                                        case 60:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery60");
                                            break;
                                        case 40:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery40");
                                            break;
                                        case 20:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery20");
                                            break;
                                        case 0:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery20");
                                            break;
                                        default:
                                            DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)(BitmapImage)this.TryFindResource("Gaming_PNG_Gear_battery100");
                                            break;
                                    }
                                }));
                            }

                        }
                        catch
                        {

                        }

                        // Step.3 Read charging status
                        Array.Clear(databoxcharging, 0, 4);
                        Array.Clear(databoxcharging, 0, 4);
                        // The charging request is 0xa2, 0x07, 0x01, sent once through the same
                        // two-handle sequence with no header check. Its reply overwrites
                        // databoxwrite_tw.
                        databoxcharging[0] = 0xa2;
                        databoxcharging[1] = 0x07;
                        databoxcharging[2] = 0x01;



                        TempHandle = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                        HID_Basic.WriteDeviceOutput(TempHandle, databoxcharging, 9);
                        HID_Basic.CloseDevice(TempHandle);
                        TempHandle = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                        HID_Basic.ReadDeviceInput(TempHandle, databoxwrite_tw, 9);
                        HID_Basic.CloseDevice(TempHandle);
                        Task.Delay(10).Wait();


                        // Charging is reported when reply byte 4 is 2 or, failing that, when byte
                        // 5 is 1. Only the branch where the headset is not charging considers a
                        // low-battery OSD.
                        if (databoxwrite_tw[4] == 2)
                        {
                            if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            {
                                DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = true;
                            }
                        }
                        else if (databoxwrite_tw[5] == 1)
                        {
                            if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            {
                                DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = true;
                            }
                        }
                        else
                        {
                            if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            {
                                DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = false;
                            }


                            int ShowTime = 0;
                            int Currentbatteryrange = 0;
                            int Time_20 = 0;
                            int Time_30 = 0;
                            // This key differs from the one the GM41 loop reads, and only the _1
                            // value set is used; no CurrentProfile lookup is made.
                            RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x075A".Replace("\\", "\\\\"));
                            string osd = "";
                            if (battery > 0)
                            {
                                // Headset bands are 1 to 20 and 21 to 40, latched in
                                // Device_Headset_GH50W.IntLoop instead of DataCenter.IntLoop, so
                                // the mouse latch has no effect on them.
                                if (battery <= 20)
                                {
                                    // The ?. operators turn a missing key or value into a null
                                    // osd, which fails the "True" test.
                                    osd = key?.GetValue("OSDOnOff_1")?.ToString();


                                    if (osd == "True")
                                    {

                                        // The headset warning image is loaded once and cached in
                                        // DataCenter.Headset_image_M_20.
                                        if (DataCenter.Headset_image_M_20 == null)
                                            DataCenter.Headset_image_M_20 = new Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset_20.png"));

                                        // Convert.ToInt32 and Convert.ToByte return 0 for a null
                                        // string, so a missing time value yields a ShowTime of 0,
                                        // and the display below is suppressed.
                                        Time_20 = Convert.ToInt32(key.GetValue("Time_20_1")?.ToString());
                                        DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_1")?.ToString());

                                        // The 20 band fires from the reset latch or after the 40
                                        // band and sets the latch to 20; the 40 band fires only
                                        // from 0. Example: with a latch of 0, a reading of 35 sets
                                        // the latch to 40 and shows the 40 warning. A later
                                        // reading of 18 sets it to 20 and shows the 20 warning,
                                        // and further readings at or below 20 show nothing until
                                        // 45 resets it.
                                        if (Device_Headset_GH50W.IntLoop == 0 || Device_Headset_GH50W.IntLoop == 40)
                                        {
                                            Device_Headset_GH50W.IntLoop = 20;
                                            ShowTime = Time_20;
                                            Currentbatteryrange = 20;
                                        }
                                    }


                                }
                                else if (battery <= 40)
                                {
                                    osd = key?.GetValue("OSDOnOff_1")?.ToString();


                                    if (osd == "True")
                                    {

                                        // No image is loaded for this band; only the duration and
                                        // the alpha are read.
                                        Time_30 = Convert.ToInt32(key.GetValue("Time_30_1")?.ToString());
                                        DataCenter.Alpha = Convert.ToByte(key.GetValue("Alpha_1")?.ToString());

                                        if (Device_Headset_GH50W.IntLoop == 0)
                                        {
                                            Device_Headset_GH50W.IntLoop = 40;
                                            ShowTime = Time_30;
                                            Currentbatteryrange = 40;
                                        }
                                    }

                                }
                                else if (battery >= 45)
                                {
                                    // A reading of 45 or more rearms both bands; 41 to 44 leaves
                                    // the latch as it is.
                                    Device_Headset_GH50W.IntLoop = 0;
                                }
                                // A display needs both an enabled OSD and a nonzero duration. A
                                // band whose latch check fails leaves ShowTime at 0.
                                if ((osd == "True") && (ShowTime != 0))
                                {
                                    // DataCenter.LowBatteryOSDShow lets one warning wait for
                                    // another: this thread blocks, polling once a second, while
                                    // the flag is set, and then sets it itself before showing. The
                                    // flag is not cleared anywhere in this method.
                                    while (DataCenter.LowBatteryOSDShow)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                    DataCenter.LowBatteryOSDShow = true;
                                    // As in the mouse loop, the stored time is multiplied by 1000
                                    // for both the OSD and the timer thread; here the timer
                                    // argument carries the name "GH50 Wireless".
                                    this.Dispatcher.Invoke(new Action(async () =>
                                    {
                                        _osd.Show_New(DataCenter.Alpha, ShowTime * 1000, "GH50W", Currentbatteryrange);
                                        Thread_ListTimer = new Thread(ListTimer);
                                        Thread_ListTimer.Start("GH50 Wireless |" + (ShowTime * 1000).ToString());
                                        LoopFunction("GH50W");

                                    }));

                                }
                            }
                        }
                        // Step.4 Raise event to trigger sync UI display
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Cards take Battery_Cur and Battery_Charging from the headset object,
                            // so this runs on both charging and non-charging passes.
                            if (UC_DeviceCardPanel.Children.Count != 0)
                            {
                                foreach (UC_DeviceCard DeviceCard in UC_DeviceCardPanel.Children)
                                {
                                    if (DeviceCard.DeviceType == EnumDeviceType.Headset && DeviceCard.HeadsetType == EnumHeadsetType.GH50W)
                                    {
                                        DeviceCard.SetBattery(DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur, DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging);
                                    }
                                }
                            }
                        }));
                    }
                    // Ten minutes (600000 ms) pass between polls, including after a failed open.
                    Task.Delay(600000).Wait();
                }
            }
            catch (Exception ex)
            {
                // The catch sits outside the loop, so once an exception is logged no further polls
                // happen on this thread.
                ErrorLogMessagePrint("GH50WBatteryOSD", ex);
            }
        }
        #endregion
    }
}

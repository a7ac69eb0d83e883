/*
 * Polls wireless devices over HID on endless background loops, one pass every ten minutes. Each
 * pass sends a fixed command and retries until the reply echoes the command bytes. It then reads
 * one battery byte, clamps it, stores it in the device model and pushes it to the device page
 * through the dispatcher. The OSD loops also compare the level with thresholds and registry
 * settings and may show a low-battery on-screen display. A stage counter (DataCenter.IntLoop, or
 * the headset model's IntLoop) lets each threshold show once as the level falls. The counter
 * resets when the level reaches 45 or more, or when a three-hour timer started by LoopFunction
 * fires. ListTimer keeps a device label in DataCenter._ListDevice while a display lasts. A WMI
 * handler, gated by registry values and a version check, sets up B922 or shows a not-found
 * message.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Drawing.Drawing2D;
using System.Windows.Threading;
using System.Management;
using System.Windows.Input;
using System.Windows.Forms;
using System.ComponentModel;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using Path = System.IO.Path;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region " GM31 Battery OSD "

        /// <summary>
        /// Thread body for the GM31 low-battery OSD; obj must be an open HID handle boxed as
        /// IntPtr. The loop never returns, and one pass runs roughly every ten minutes plus the
        /// time the HID retries take.
        /// </summary>
        private void GM31BatteryOSD(object obj)
        {
            // The handle is reused for every pass and is never closed or reopened here.
            IntPtr pHandle_GM41_BT = (IntPtr)obj;
            while (true)
            {
                // Any exception in a pass, including a missing registry key or value, is logged by
                // the catch below, and the loop goes on after the usual sleep.
                try
                {
                    // Both buffers are 65 bytes: index 0 stays zero and bytes 1 and 2 carry the
                    // command, and the reply is checked at the same indexes.
                    byte[] ReportBytes = new byte[65];
                    byte[] m_outPutBuffer = new byte[65];
                    Array.Clear(ReportBytes, 0, 65);
                    Array.Clear(m_outPutBuffer, 0, 65);
                    ReportBytes[1] = 0xF;
                    ReportBytes[2] = 0x20;



                    // The write and read are paired; the reply is accepted only when bytes 1 and 2
                    // echo the command sent.
                    HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                    HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                    Int32 GetData_t = 0;
                    // Resends until the echo matches, with 10 ms between tries; GetData_t runs
                    // from 0 to 100 before the break, so at most 101 extra rounds (about a second
                    // plus I/O). If the echo still differs, the buffer keeps the last reply and
                    // the checks below filter it out.
                    while ((m_outPutBuffer[1] != 0xF) || (m_outPutBuffer[2] != 0x20))
                    {
                        Array.Clear(ReportBytes, 0, 65);
                        ReportBytes[1] = 0xF;
                        ReportBytes[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                        HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                        Thread.Sleep(10);
                        if (GetData_t >= 100)
                        {
                            break;
                        }
                        GetData_t++;
                    }
                    // A zero battery byte is taken as no reading yet, and the whole
                    // query-and-retry sequence is repeated once; a second zero is not retried
                    // again in this pass.
                    if (m_outPutBuffer[15] == 0)
                    {
                        Array.Clear(ReportBytes, 0, 65);
                        ReportBytes[1] = 0xF;
                        ReportBytes[2] = 0x20;
                        HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                        HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                        Thread.Sleep(10);
                        GetData_t = 0;
                        while ((m_outPutBuffer[1] != 0xF) || (m_outPutBuffer[2] != 0x20))
                        {
                            Array.Clear(ReportBytes, 0, 65);
                            ReportBytes[1] = 0xF;
                            ReportBytes[2] = 0x20;
                            HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                            HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                            Thread.Sleep(10);
                            if (GetData_t >= 100)
                            {
                                break;
                            }
                            GetData_t++;
                        }
                    }

                    // The top bit of byte 15 is cleared by subtracting 128, then the value is
                    // capped at 100. For example 0xD5 (213) gives 85, 0x8A (138) gives 10, and
                    // 0x7F (127) stays 127 and is capped to 100.
                    int Battery_Value = m_outPutBuffer[15];
                    if (Battery_Value >= 128)
                    {
                        Battery_Value = Battery_Value - 128;
                    }
                    if (Battery_Value >= 100)
                    {
                        Battery_Value = 100;
                    }
                    else if (Battery_Value <= 0)
                        Battery_Value = 0;

                    // A transparent _Color marks that no threshold stage was entered in this pass;
                    // the display at the end runs only when a stage sets a real colour.
                    string StringBattery = "";
                    Color _Color = Color.Transparent;
                    int ShowTime = 0;
                    double DelayTime = 0;
                    int ColorTime_10 = 0;
                    int ColorTime_20 = 0;
                    int ColorTime_30 = 0;
                    // Reads the GM31W settings key from HKLM through the 64-bit view; OpenSubKey
                    // returns null when the key is absent, and the later GetValue calls then throw
                    // into the outer catch.
                    Microsoft.Win32.RegistryKey Device_RegistryKey1 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\" + "GM31W").Replace("\\", "\\\\"));
                    string OSDOnOff = "";

                    // The model and page are updated only when the mouse model exists and the
                    // reply is a valid non-zero echo of the command. A failed query therefore
                    // leaves the last stored value in place.
                    if ((DataCenter._MainWindow.Device_Mouse_GM31_GM31W != null) && (m_outPutBuffer[15] != 0) && (m_outPutBuffer[1] == 0xF) && (m_outPutBuffer[2] == 0x20))
                    {
                        // Repeats the same 128 offset and cap-at-100 on a byte copy, because
                        // Battery_cur is assigned a byte here.
                        byte Battery_Value2 = m_outPutBuffer[15];
                        if (Battery_Value2 >= 128)
                        {
                            Battery_Value2 = (byte)(Battery_Value2 - 128);
                        }
                        if (Battery_Value2 >= 100)
                        {
                            Battery_Value2 = 100;
                        }
                        else if (Battery_Value2 <= 0)
                            Battery_Value2 = 0;
                        // The value is stored on the MouseData entry of the active Profile, and
                        // only if that entry exists.
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile] != null)
                            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur = Battery_Value2;
                       
                        if (DataCenter._GM31_GM31W != null)
                        {
                            // InvokeAsync queues the update on the UI thread without waiting. The
                            // lambda reads Battery_cur when it runs, not when it is queued, and it
                            // indexes MouseData without the null check used above.
                            this.Dispatcher.InvokeAsync((System.Action)(() =>
                            {
                                DataCenter._GM31_GM31W.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + "";
                                DataCenter._GM31_GM31W.Bar_Battery_ButtonPage.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;

                                DataCenter._GM31_GM31W.Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;
                                DataCenter._GM31_GM31W.TextBlock_Battery.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + "%";
                            }));
                        }
                    }

                    // A level of 0 (no reading) skips every OSD decision. Bands: 1–10 red, 11–20
                    // orange, 21–30 yellow, 31–44 no change, 45 and above reset the stage.
                    if (Battery_Value > 0)
                    {
                        if (Battery_Value <= 10)
                        {
                            // CurrentProfile selects which of the _1/_2/_3 suffixed values apply;
                            // any other value leaves OSDOnOff empty, and no display follows.
                            string getCurrentPro_BT = Device_RegistryKey1.GetValue("CurrentProfile").ToString();
                            if (getCurrentPro_BT == "1")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (getCurrentPro_BT == "2")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (getCurrentPro_BT == "3")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_3").ToString();
                            }

                            if (OSDOnOff == "True")
                            {
                                // The bitmap is loaded from the application folder on first use
                                // and cached in DataCenter for later passes.
                                if (DataCenter.image_M_10 == null)
                                {
                                    DataCenter.image_M_10 = new System.Drawing.Bitmap(
                                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_10.png"));
                                }
                                // Time_10_n is the display time in seconds and Alpha_n the display
                                // opacity for profile n. Convert.ToByte throws for values outside
                                // 0–255, which the outer catch logs.
                                if (getCurrentPro_BT == "1")
                                {
                                    string Time_10 = Device_RegistryKey1.GetValue("Time_10_1").ToString();
                                    ColorTime_10 = Convert.ToInt32(Time_10);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_1").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                else if (getCurrentPro_BT == "2")
                                {
                                    string Time_10 = Device_RegistryKey1.GetValue("Time_10_2").ToString();
                                    ColorTime_10 = Convert.ToInt32(Time_10);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_2").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                else if (getCurrentPro_BT == "3")
                                {
                                    string Time_10 = Device_RegistryKey1.GetValue("Time_10_3").ToString();
                                    ColorTime_10 = Convert.ToInt32(Time_10);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_3").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }

                                // Stage rule: the 10% display fires only from stage 0 (fresh) or
                                // 20. Trace: 28% at stage 0 shows "< 30%" (stage 30), 18% shows "<
                                // 20%" (stage 20), 9% shows "< 10%" (stage 10), and 8% shows
                                // nothing. A drop straight from stage 30 to ≤10 shows nothing
                                // until the stage is reset.
                                if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 20)
                                {
                                    DataCenter.IntLoop = 10;
                                    ShowTime = ColorTime_10;
                                    StringBattery = "< 10%";
                                    _Color = Color.Red;
                                    DataCenter.image = DataCenter.image_M_10;
                                    // DelayTime is passed to Show as DelayTime × 0.5 × 1000 ms, so
                                    // 0.3 gives 150 ms, 0.6 gives 300 ms and 1 gives 500 ms.
                                    DelayTime = 0.3;
                                    // A logging failure is swallowed so that it cannot stop the
                                    // display set up just above.
                                    try
                                    {
                                        WriteLog("Battery under 10 %, OSD Profile " + getCurrentPro_BT + "Show");
                                    }
                                    catch { }

                                }
                            }

                        }
                        else if (Battery_Value <= 20)
                        {
                            // Same profile lookup as the ≤10 band, repeated for 11–20.
                            string getCurrentPro_BT = Device_RegistryKey1.GetValue("CurrentProfile").ToString();
                            if (getCurrentPro_BT == "1")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (getCurrentPro_BT == "2")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (getCurrentPro_BT == "3")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_3").ToString();
                            }
                            if (OSDOnOff == "True")
                            {
                                // The 20% bitmap is cached separately in image_M_20.
                                if (DataCenter.image_M_20 == null)
                                {
                                    DataCenter.image_M_20 = new System.Drawing.Bitmap(
                                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_20.png"));
                                }
                                if (getCurrentPro_BT == "1")
                                {
                                    string Time_20 = Device_RegistryKey1.GetValue("Time_20_1").ToString();
                                    ColorTime_20 = Convert.ToInt32(Time_20);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_1").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                else if (getCurrentPro_BT == "2")
                                {
                                    string Time_20 = Device_RegistryKey1.GetValue("Time_20_2").ToString();
                                    ColorTime_20 = Convert.ToInt32(Time_20);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_2").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                else if (getCurrentPro_BT == "3")
                                {
                                    string Time_20 = Device_RegistryKey1.GetValue("Time_20_3").ToString();
                                    ColorTime_20 = Convert.ToInt32(Time_20);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_3").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                    
                                // The 20% display fires only from stage 0 or 30, so after a 30%
                                // display it fires on the first pass at 11–20, and it does not
                                // fire again while the stage is already 20 or 10.
                                if (DataCenter.IntLoop == 0 || DataCenter.IntLoop == 30)
                                {
                                    DataCenter.IntLoop = 20;
                                    ShowTime = ColorTime_20;
                                    StringBattery = "< 20%";
                                    _Color = Color.Orange;
                                    DataCenter.image = DataCenter.image_M_20;
                                    // 0.6 here becomes a 300 ms value in the Show call.
                                    DelayTime = 0.6;
                                    try
                                    {
                                        WriteLog("Battery under 20 %, OSD Profile " + getCurrentPro_BT + "Show");
                                    }
                                    catch { }
                                }
                            }

                        }
                        else if (Battery_Value <= 30)
                        {
                            // Same profile lookup for the 21–30 band.
                            string getCurrentPro_BT = Device_RegistryKey1.GetValue("CurrentProfile").ToString();
                            if (getCurrentPro_BT == "1")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_1").ToString();
                            }
                            else if (getCurrentPro_BT == "2")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_2").ToString();
                            }
                            else if (getCurrentPro_BT == "3")
                            {
                                OSDOnOff = Device_RegistryKey1.GetValue("OSDOnOff_3").ToString();
                            }
                            if (OSDOnOff == "True")
                            {
                                // The 30% bitmap is cached in image_M_30.
                                if (DataCenter.image_M_30 == null)
                                {
                                    DataCenter.image_M_30 = new System.Drawing.Bitmap(
                                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/GM41W/mouse_30.png"));
                                }
                                if (getCurrentPro_BT == "1")
                                {

                                    string Time_30 = Device_RegistryKey1.GetValue("Time_30_1").ToString();
                                    ColorTime_30 = Convert.ToInt32(Time_30);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_1").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);

                                }
                                else if (getCurrentPro_BT == "2")
                                {
                                    string Time_30 = Device_RegistryKey1.GetValue("Time_30_2").ToString();
                                    ColorTime_30 = Convert.ToInt32(Time_30);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_2").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                else if (getCurrentPro_BT == "3")
                                {
                                    string Time_30 = Device_RegistryKey1.GetValue("Time_30_3").ToString();
                                    ColorTime_30 = Convert.ToInt32(Time_30);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_3").ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                }
                                // The 30% display fires only from stage 0, so it shows once per
                                // discharge until a reset; stages 10 and 20 block it.
                                if (DataCenter.IntLoop == 0)
                                {
                                    DataCenter.IntLoop = 30;
                                    ShowTime = ColorTime_30;
                                    StringBattery = "< 30%";
                                    _Color = Color.Yellow;
                                    DataCenter.image = DataCenter.image_M_30;
                                    // 1 here becomes a 500 ms value in the Show call.
                                    DelayTime = 1;
                                    try
                                    {
                                        WriteLog("Battery under 30 %, OSD Profile " + getCurrentPro_BT + "Show");
                                    }
                                    catch { }

                                }
                            }

                        }
                        else if (Battery_Value >= 45)
                        {
                            // Reaching 45% resets the stage to 0 so the thresholds can fire again
                            // on the next discharge. Levels 31–44 leave the stage as it is, which
                            // keeps a display from repeating while the level hovers near 30.
                            DataCenter.IntLoop = 0;
                            // This log call is not wrapped, so a logging failure here is caught by
                            // the outer catch.
                            WriteLog("Battery Over 45 %, OSD Reset");
                        }

                        // OSDOnOff keeps the value read in the band branch; above 30% it stays
                        // empty and nothing is shown.
                        if (OSDOnOff == "True")
                        {
                            if (_Color != Color.Transparent)
                            {
                                byte Alpha = DataCenter.Alpha;
                                // Dispatcher.Invoke blocks this polling thread while the lambda
                                // runs on the UI thread. The lambda has no await, so it finishes
                                // before Invoke returns.
                                this.Dispatcher.Invoke((System.Action)(async () =>
                                {
                                    // Arguments: device tag, cached image, primary-screen width
                                    // and height, opacity, text colour, a bold 22-point Arial
                                    // font, display time in ms (seconds × 1000), the delay in ms
                                    // computed from DelayTime, title and level text.
                                    _osd.Show("GM31W", DataCenter.image, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, DataCenter.Alpha,
                                     _Color, new Font("Arial", 22, System.Drawing.FontStyle.Bold), ShowTime * 1000, Convert.ToInt32(DelayTime * 0.5 * 1000), "GM31 Wireless", StringBattery);
                                    // Starts a thread that keeps the label in
                                    // DataCenter._ListDevice for the display time; the string must
                                    // keep the "label|milliseconds" form that ListTimer splits.
                                    Thread_ListTimer = new Thread(ListTimer);
                                    Thread_ListTimer.Start("GM31 Wireless |" + (ShowTime * 1000).ToString());
                                    // Restarts the three-hour timer that clears
                                    // DataCenter.IntLoop. It is created here on the UI thread, so
                                    // its Tick runs there.
                                    LoopFunction();
                                }));
                            }
                        }
                        
                    }
                }
                catch (Exception a)
                {
                    // Only the message and source are logged; the stack trace is dropped.
                    WriteLog(a.Message + "\n" + a.Source);
                }

                // 1000 × 60 × 10 = 600,000 ms, ten minutes between passes, including after an
                // exception.
                System.Threading.Thread.Sleep(1000 * 60 * 10);
            }
        }
        #endregion

        #region " GM31 Check Battery On Mainwindow "

        /// <summary>
        /// Thread body that only refreshes the GM31 battery shown on its page, with no OSD. It uses
        /// a different command pair and reads the level from byte 5, and it sends nothing while the
        /// page (DataCenter._GM31_GM31W) is null.
        /// </summary>
        private void GM31Battery(object obj)
        {
            // The same handle is reused on every pass and is not closed here.
            IntPtr pHandle_GM41_BT = (IntPtr)obj;
            while (true)
            {
                try
                {
                    if (DataCenter._GM31_GM31W != null)
                    {
                        byte[] ReportBytes = new byte[65];
                        byte[] m_outPutBuffer = new byte[65];
                        Array.Clear(ReportBytes, 0, 65);
                        Array.Clear(m_outPutBuffer, 0, 65);
                        // Bytes 1 and 2 carry this query's command; the reply must echo them at
                        // the same indexes to count.
                        ReportBytes[1] = 0x52;
                        ReportBytes[2] = 0x97;
                        HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                        HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                        Int32 GetData_t = 0;
                        // Same bounded retry as the OSD loop: up to 101 resends about 10 ms apart,
                        // then the last reply is kept as it is.
                        while ((m_outPutBuffer[1] != 0x52) || (m_outPutBuffer[2] != 0x97))
                        {
                            Array.Clear(ReportBytes, 0, 65);
                            ReportBytes[1] = 0x52;
                            ReportBytes[2] = 0x97;
                            HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                            HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                            Thread.Sleep(10);
                            if (GetData_t >= 100)
                            {
                                break;
                            }
                            GetData_t++;
                        }

                        // A zero level byte triggers one full repeat of the query. The response
                        // buffer is cleared first, so a failed repeat leaves zeros and the update
                        // below is skipped.
                        if (m_outPutBuffer[5] == 0)
                        {
                            Array.Clear(ReportBytes, 0, 65);
                            Array.Clear(m_outPutBuffer, 0, 65);
                            ReportBytes[1] = 0x52;
                            ReportBytes[2] = 0x97;
                            HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                            HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                            Thread.Sleep(10);
                            GetData_t = 0;
                            while ((m_outPutBuffer[1] != 0x52) || (m_outPutBuffer[2] != 0x97))
                            {
                                Array.Clear(ReportBytes, 0, 65);
                                ReportBytes[1] = 0x52;
                                ReportBytes[2] = 0x97;
                                HID_Basic.WriteDeviceOutput(pHandle_GM41_BT, ReportBytes, 65);
                                HID_Basic.ReadDeviceInput(pHandle_GM41_BT, m_outPutBuffer, 65);
                                Thread.Sleep(10);
                                if (GetData_t >= 100)
                                {
                                    break;
                                }
                                GetData_t++;
                            }
                        }

                        // The update runs only with a mouse model, a non-zero level and a matching
                        // echo, so a bad pass leaves the previous value on screen.
                        if ((DataCenter._MainWindow.Device_Mouse_GM31_GM31W != null) && (m_outPutBuffer[5] != 0) && (m_outPutBuffer[1] == 0x52) && (m_outPutBuffer[2] == 0x97))
                        {
                            // Same decoding as the OSD loop: subtract 128 when the top bit is set,
                            // then cap at 100; for example 0xE4 (228) gives 100.
                            byte Battery_Value = m_outPutBuffer[5];
                            if (Battery_Value >= 128)
                            {
                                Battery_Value = (byte)(Battery_Value - 128);
                            }
                            if (Battery_Value >= 100)
                            {
                                Battery_Value = 100;
                            }
                            else if (Battery_Value <= 0)
                                Battery_Value = 0;
                            if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile] != null)
                                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur = Battery_Value;
                            // Queued without waiting. The lambda rereads Battery_cur from the
                            // active profile when it runs, so a later write shows the newer value.
                            this.Dispatcher.InvokeAsync((System.Action)(() =>
                            {
                                DataCenter._GM31_GM31W.Textblock_Battery_ButtonPage.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + "";
                                DataCenter._GM31_GM31W.Bar_Battery_ButtonPage.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;
                                DataCenter._GM31_GM31W.Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur;
                                DataCenter._GM31_GM31W.TextBlock_Battery.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].Battery_cur + "%";
                            }));
                            // Logs the decoded level on each successful pass.
                            WriteLog("Battery recheck : " + Battery_Value + "%");
                        }
                    }

                }
                catch (Exception a)
                {
                    // Errors are logged, and the loop waits the full ten minutes before the next
                    // try.
                    WriteLog(a.Message + "\n" + a.Source);
                }

                System.Threading.Thread.Sleep(1000 * 60 * 10);
            }
        }


        #endregion

        #region " GH50W Battery OSD "

        /// <summary>
        /// Thread body for the GH50W headset. Each pass reads the level, updates the battery icon,
        /// then reads the charging state and runs the OSD logic only while the headset is not
        /// charging. The headset model is created on first use if it is not already set.
        /// </summary>
        private void GH50WBatteryOSD(object obj)
        {
            if (Device_Headset_GH50W == null)
                Device_Headset_GH50W = new Class_Headset_GH50W();
            // The handle passed in is replaced at each pass by the open call below, so obj only
            // needs to be a boxed IntPtr.
            IntPtr pHandle_Gaming_HM = (IntPtr)obj;

            while (true)
            {
                // Headset reports are 9 bytes with the command in bytes 0–2, and the reply is
                // checked at bytes 0 and 1.
                byte[] ReportBytes = new byte[9];
                byte[] m_outPutBuffer = new byte[9];
                byte[] ReportBytes2 = new byte[4];
                Array.Clear(ReportBytes, 0, 9);
                Array.Clear(m_outPutBuffer, 0, 9);

                ReportBytes[0] = 0xa2;
                ReportBytes[1] = 0x08;
                ReportBytes[2] = 0x01;
           
                // Each exchange opens a write handle, writes, closes it, then opens a separate
                // read handle and reads. If the first open returns IntPtr.Zero, the whole pass is
                // skipped until the next ten-minute sleep.
                if ((pHandle_Gaming_HM = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1)) != System.IntPtr.Zero)
                {
                    HID_Basic.WriteDeviceOutput(pHandle_Gaming_HM, ReportBytes, 9);
                    HID_Basic.CloseDevice(pHandle_Gaming_HM);
                    pHandle_Gaming_HM = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                    HID_Basic.ReadDeviceInput(pHandle_Gaming_HM, m_outPutBuffer, 9);
                    Thread.Sleep(10);
                    Int32 GetData_t = 0;
                    // Retries with a full reopen each time, up to 101 rounds about 10 ms apart,
                    // until the reply echoes bytes 0 and 1.
                    while ((m_outPutBuffer[0] != 0xa2) || (m_outPutBuffer[1] != 0x08))
                    {
                        Array.Clear(ReportBytes, 0, 9);
                        Array.Clear(m_outPutBuffer, 0, 9);
                        
                        ReportBytes[0] = 0xa2;
                        ReportBytes[1] = 0x08;
                        ReportBytes[2] = 0x01;

                        pHandle_Gaming_HM = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                        HID_Basic.WriteDeviceOutput(pHandle_Gaming_HM, ReportBytes, 9);
                        HID_Basic.CloseDevice(pHandle_Gaming_HM);
                        pHandle_Gaming_HM = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                        HID_Basic.ReadDeviceInput(pHandle_Gaming_HM, m_outPutBuffer, 9);
                        Thread.Sleep(10);
                        if (GetData_t >= 100)
                        {
                            break;
                        }
                        GetData_t++;
                    }

                    // The level in byte 4 is clamped to 1–100, so a zero reading becomes 1 and the
                    // OSD check for a level above 0 below always passes.
                    int Battery_Value = m_outPutBuffer[4];
                    if (Battery_Value > 100)
                        Battery_Value = 100;
                    else if (Battery_Value < 1)
                        Battery_Value = 1;

                    try
                    {
                        // Byte copy kept for the model; after the clamp above it already lies in
                        // 1–100.
                        byte Battery_Value2 = (byte)(Battery_Value);
                        if (Battery_Value2 > 100)
                            Battery_Value2 = 100;
                        else if (Battery_Value2 < 1)
                            Battery_Value2 = 0;
                        // The level is stored on the MainWindow's headset model, which the icon
                        // switch below reads back.
                        if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur = Battery_Value2;
                        if (DataCenter._GH50W != null)
                        {
                            // Queued on the UI thread without waiting; errors from the update,
                            // including those raised while queuing, are swallowed by the empty
                            // catch.
                            this.Dispatcher.InvokeAsync((System.Action)(() =>
                            {
                                // Only exact values 100, 80, 60, 40 and 20 pick their own icon;
                                // every other level, for example 57, falls to the default 100%
                                // icon.
                                switch (DataCenter._MainWindow.Device_Headset_GH50W.Battery_Cur)
                                {
                                    case 100:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery100");
                                        break;
                                    case 80:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery80");
                                        break;
                                    case 60:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery60");
                                        break;
                                    case 40:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery40");
                                        break;
                                    case 20:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery20");
                                        break;
                                    default:
                                        DataCenter._GH50W.UI_Button_Battery_Icon.Source = (ImageSource)TryFindResource("Gaming_PNG_Gear_battery100");
                                        break;
                                }
                            }));
                        }
                    }
                    catch { }

                    // Second query, for charging state, using the reopen-write-close-read pattern;
                    // its reply lands in the same m_outPutBuffer.
                    Array.Clear(ReportBytes2, 0, 4);
                    Array.Clear(ReportBytes2, 0, 4);
                    ReportBytes2[0] = 0xa2;
                    ReportBytes2[1] = 0x07;
                    ReportBytes2[2] = 0x01;
                    pHandle_Gaming_HM = HID_Basic.openMyDevice(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                    HID_Basic.WriteDeviceOutput(pHandle_Gaming_HM, ReportBytes2, 9);
                    HID_Basic.CloseDevice(pHandle_Gaming_HM);
                    pHandle_Gaming_HM = HID_Basic.openMyDevice_Read(Device_Headset_GH50W.VID_GH50W, Device_Headset_GH50W.PID_GH50W, 3, 3, 1);
                    HID_Basic.ReadDeviceInput(pHandle_Gaming_HM, m_outPutBuffer, 9);
                    Thread.Sleep(10);

                    // Charging is true when byte 4 equals 0x02 or byte 5 equals 0x01. While
                    // charging, only the flag is set and the low-battery display is skipped.
                    if (m_outPutBuffer[4] == 0x02)
                    {
                        if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = true;

              
                    }
                    else if (m_outPutBuffer[5] == 0x01)
                    {
                        if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = true;
                    }
                    else
                    {
                        if (DataCenter._MainWindow.Device_Headset_GH50W != null)
                            DataCenter._MainWindow.Device_Headset_GH50W.Battery_Charging = false;
                        // Same locals as the GM31 loop: a transparent colour means no stage was
                        // entered in this pass.
                        string StringBattery = "";
                        Color _Color = Color.Transparent;
                        int ShowTime = 0;
                        double DelayTime = 0;
                        int ColorTime_10 = 0;
                        int ColorTime_30 = 0;
                        // Headset settings come from their own subkey. Null-conditional reads
                        // below make a missing key or value leave OSDOnOff null, so no display
                        // follows.
                        Microsoft.Win32.RegistryKey Device_RegistryKey1 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\" + "0x075A").Replace("\\", "\\\\"));
                        string OSDOnOff = "";
                        if (Battery_Value > 0)
                        {
                            // Bands for the headset: 1–20 uses the red stage, 21–40 the yellow
                            // stage, 41–44 no change, and 45 and above reset the headset stage.
                            if (Battery_Value <= 20)
                            {
                                
                                // Only the _1 profile values are read for the headset; there is no
                                // CurrentProfile lookup.
                                OSDOnOff = Device_RegistryKey1?.GetValue("OSDOnOff_1")?.ToString();
                                if (OSDOnOff == "True")
                                {
                                    // The 20 image is loaded once from the OSD folder and cached
                                    // in DataCenter.
                                    if (DataCenter.Headset_image_M_20 == null)
                                    {
                                        DataCenter.Headset_image_M_20 = new System.Drawing.Bitmap(
                                            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset_20.png"));
                                    }
                                    
                                    // Time_20_1 holds the seconds and Alpha_1 the opacity;
                                    // Convert.ToInt32 and Convert.ToByte return 0 for a null
                                    // string.
                                    string Time_10 = Device_RegistryKey1.GetValue("Time_20_1")?.ToString();
                                    ColorTime_10 = Convert.ToInt32(Time_10);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_1")?.ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                    // The stage here is the headset model's own IntLoop, and it
                                    // follows the GM31 rule: the red stage fires from stage 0 or
                                    // 20.
                                    if (Device_Headset_GH50W.IntLoop == 0 || Device_Headset_GH50W.IntLoop == 20)
                                    {
                                        Device_Headset_GH50W.IntLoop = 10;
                                        ShowTime = ColorTime_10;
                                        StringBattery = "< 10%";
                                        _Color = Color.Red;
                                        DataCenter.Headset_image = DataCenter.Headset_image_M_20;
                                        DelayTime = 0.3;
                                    }
                                }
                            }
                            else if (Battery_Value <= 40)
                            {

                                OSDOnOff = Device_RegistryKey1?.GetValue("OSDOnOff_1")?.ToString();
                                if (OSDOnOff == "True")
                                {
                                    // The 40 image is cached the same way in Headset_image_M_40.
                                    if (DataCenter.Headset_image_M_40 == null)
                                    {
                                        DataCenter.Headset_image_M_40 = new System.Drawing.Bitmap(
                                            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset_40.png"));
                                    }

                                    // Time_30_1 gives the display seconds for this band.
                                    string Time_30 = Device_RegistryKey1.GetValue("Time_30_1")?.ToString();
                                    ColorTime_30 = Convert.ToInt32(Time_30);
                                    string Alpha = Device_RegistryKey1.GetValue("Alpha_1")?.ToString();
                                    DataCenter.Alpha = Convert.ToByte(Alpha);
                                    // The yellow stage fires only from stage 0, so once per
                                    // discharge until a reset.
                                    if (Device_Headset_GH50W.IntLoop == 0)
                                    {
                                        Device_Headset_GH50W.IntLoop = 30;
                                        ShowTime = ColorTime_30;
                                        StringBattery = "< 30%";
                                        _Color = Color.Yellow;
                                        DataCenter.Headset_image = DataCenter.Headset_image_M_40;
                                        DelayTime = 1;
                                    }
                                }
                            }
                            else if (Battery_Value >= 45)
                            {
                                // 45% and above clears the headset stage so the thresholds can
                                // fire on the next discharge.
                                Device_Headset_GH50W.IntLoop = 0;
                            }

                            // Display only when enabled and a stage was entered in this pass,
                            // shown by a non-transparent colour.
                            if (OSDOnOff == "True")
                            {
                                if (_Color != Color.Transparent)
                                {
                                    byte Alpha = DataCenter.Alpha;
                                    // Runs synchronously on the UI thread, as in the GM31 path,
                                    // with the headset image and "GH50W" as tag and title.
                                    this.Dispatcher.Invoke((System.Action)(async () =>
                                    {
                                        _osd.Show("GH50W", DataCenter.Headset_image, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, DataCenter.Alpha,
                                            _Color, new Font("Arial", 22, System.Drawing.FontStyle.Bold), ShowTime * 1000, Convert.ToInt32(DelayTime * 0.5 * 1000), "GH50W", StringBattery);
                                        // Keeps "GH50 Wireless " in the device list for the
                                        // display duration.
                                        Thread_ListTimer = new Thread(ListTimer);
                                        Thread_ListTimer.Start("GH50 Wireless |" + (ShowTime * 1000).ToString());
                                        // This path restarts the same timer as the GM31 path, the
                                        // one whose tick clears DataCenter.IntLoop.
                                        LoopFunction();
                                    }));
                                }
                            }
                        }
                    }
                }

                // Ten-minute wait between passes, including passes where the device could not be
                // opened.
                System.Threading.Thread.Sleep(1000 * 60 * 10);
            }
        }
        #endregion

        #region " GH50W Check Battery On Mainwindow "
        /// <summary>
        /// Thread body that takes a "label|milliseconds" string, adds the label to
        /// DataCenter._ListDevice, sleeps that long, then removes it. For "GM31 Wireless |5000" the
        /// label is "GM31 Wireless " (with trailing space) and the sleep is 5 s. A missing '|' or a
        /// non-numeric duration throws on this thread.
        /// </summary>
        private void ListTimer(object obj)
        {
            string[] TimeParameter = Convert.ToString(obj).Split('|');
            DataCenter._ListDevice.Add(TimeParameter[0]);
            System.Threading.Thread.Sleep(Convert.ToInt32(TimeParameter[1]));
            // Removes the label by value, so overlapping displays of one device each remove one
            // copy in turn.
            DataCenter._ListDevice.Remove(TimeParameter[0]);
        }

        /// <summary>
        /// Starts a one-shot timer of 3 × 3,600,000 = 10,800,000 ms (three hours); any earlier
        /// timer is stopped and disposed first so only one is pending.
        /// </summary>
        private void LoopFunction()
        {
            if (_viewClock_LOOP != null)
            {
                _viewClock_LOOP.Stop();
                _viewClock_LOOP.Dispose();
            }
            _viewClock_LOOP = new System.Windows.Forms.Timer();
            _viewClock_LOOP.Tick += new EventHandler(viewTimer_LOOP);
            _viewClock_LOOP.Interval = 3 * 3600000;
            _viewClock_LOOP.Start();
        }

        /// <summary>
        /// Tick clears DataCenter.IntLoop, which re-arms every GM31 threshold even if the level
        /// never reached 45%, then stops and disposes the timer so it fires once.
        /// </summary>
        private void viewTimer_LOOP(object sender, EventArgs e)
        {
            DataCenter.IntLoop = 0;
            _viewClock_LOOP.Stop();
            _viewClock_LOOP.Dispose();
        }

        /// <summary>
        /// Same three-hour one-shot pattern as LoopFunction, kept in its own field so it does not
        /// replace the mouse timer.
        /// </summary>
        private void LoopFunction_Headset()
        {
            if (_viewClock_LOOP_Headset != null)
            {
                _viewClock_LOOP_Headset.Stop();
                _viewClock_LOOP_Headset.Dispose();
            }
            _viewClock_LOOP_Headset = new System.Windows.Forms.Timer();
            _viewClock_LOOP_Headset.Tick += new EventHandler(viewTimer_LOOP_Headset);
            _viewClock_LOOP_Headset.Interval = 3 * 3600000;
            _viewClock_LOOP_Headset.Start();
        }

        /// <summary>
        /// Clears DataCenter.IntLoop_Headset rather than DataCenter.IntLoop, then stops and
        /// disposes its own timer.
        /// </summary>
        private void viewTimer_LOOP_Headset(object sender, EventArgs e)
        {
            DataCenter.IntLoop_Headset = 0;
            _viewClock_LOOP_Headset.Stop();
            _viewClock_LOOP_Headset.Dispose();
        }
        #endregion

        #region B922 Touch pad on PELRAVEL Center//UC_Gaming Gear
        /// <summary>
        /// WMI event handler. Setup opens only when a B922 type is known and the registry flag
        /// TouchPELRAVELCenter is "1". A missing key or value throws out of the handler.
        /// </summary>
        public void B922TouchPanel_GG_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            if (B922_Type != EnumB922Type.None)
            {
                // Reads the flag key from HKLM through the 64-bit view; a null key makes the
                // GetValue below throw.
                RegistryKey B922Regist = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(("SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\MEG_HMI\\MEG Trident X2 HMI").Replace("\\", "\\\\"));
               
                string b922_TouchPELRAVELCenter = B922Regist.GetValue("TouchPELRAVELCenter").ToString();
                // The whole setup runs on the UI thread through Dispatcher.Invoke; with any value
                // other than "1", nothing happens.
                if ((b922_TouchPELRAVELCenter).Equals("1"))
                    this.Dispatcher.Invoke((System.Action)(async () =>
                    {
                        string ProductName = DataCenter.userMGR.getProductName();
                        string boardVendor = DataCenter.userMGR.getBoardVendor();
                        // Only the first display name is compared; an empty array would throw on
                        // index 0.
                        string[] dspName = DataCenter.GetInfoMgr().getDisplayName();
                        // With auto-update "1" and a non-matching first display, the B922 button
                        // is removed and a not-found message is shown. Non-English dictionaries
                        // get a literal string; "en-us.xaml" uses resource strings.
                        if (DataCenter.b_AutoUpdate == "1")
                        {
                            if (dspName[0] != "PELRAVEL MEG Trident X 2 HMI(Dual Mode)")
                            {
                                if (DataCenter._ResourceDictionaryName != "en-us.xaml")
                                {
                                    Button_DeleteB922();
                                    new PopMessageBox(DataCenter._MainWindow, "^ Device not found, please check cable", str_Location_Title).ShowDialog();
                                    return;
                                }
                                else
                                {
                                    Button_DeleteB922();
                                    new PopMessageBox(DataCenter._MainWindow, (string)TryFindResource("str_MsgCon2"), (string)TryFindResource("str_Title")).ShowDialog();
                                    return;
                                }

                            }
                        }
                        // GetVersion("3") fills SystemInf._nVersion, which is read on the next
                        // line as the version to compare against.
                        DataCenter.SystemInf.GetVersion("3");
                        string MEG_Trident_X2_HMI_MSIAC_version = DataCenter.SystemInf._nVersion;
                        // OS 6.1 reads the firmware key through the 64-bit view with the
                        // WOW6432Node path, while 10.0 reads it through the 32-bit view without
                        // it; other OS versions skip the check.
                        if (DataCenter.SystemInf._oSMajorVersion == 6 && DataCenter.SystemInf._oSMinorVersion == 1)
                        {
                            RegistryKey FW_Regist = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(("SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\FW\\2136").Replace("\\", "\\\\"));
                            string FWRegist = FW_Regist.GetValue("Install_ver").ToString();
                            if (!string.IsNullOrEmpty(FWRegist))
                            {
                                // Setup stops when the installed version is newer, for example
                                // "1.0.5" against "1.0.3" gives CompareTo 1. Equal or older
                                // continues. System.Version throws on a malformed string.
                                if ((int)(new System.Version(FWRegist)).CompareTo(new System.Version(MEG_Trident_X2_HMI_MSIAC_version)) > 0)
                                {
                                    return;
                                }
                            }

                        }
                        else if (DataCenter.SystemInf._oSMajorVersion == 10 && DataCenter.SystemInf._oSMinorVersion == 0)
                        {
                            RegistryKey FW_Regist = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(("SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\FW\\2136").Replace("\\", "\\\\"));
                            string FWRegist = FW_Regist.GetValue("Install_ver").ToString();
                            if (!string.IsNullOrEmpty(FWRegist))
                            {
                                if ((int)(new System.Version(FWRegist)).CompareTo(new System.Version(MEG_Trident_X2_HMI_MSIAC_version)) > 0)
                                {
                                    return;
                                }
                            }
                        }
                        // Setup proceeds when the first display matches or the support flag is
                        // set; otherwise the not-found message is shown.
                        if ((dspName[0] == "PELRAVEL MEG Trident X 2 HMI(Dual Mode)") || (DataCenter.CheckB922Support == true))
                        {
                            // Clears pending intervals before initialising the device object.
                            DataCenter.ClearAllInterval();
                            if (DataCenter._B922 == null)
                            {
                                // The B922 object is created once and reused, but Init runs on
                                // every qualifying event.
                                DataCenter._B922 = new ExDevice_B922();
                            }
                            DataCenter._B922.Init();
                            if (DataCenter._ResourceDictionaryName != "en-us.xaml")
                            {
                                // Runs DownloadTasksAsync on a pool task. The await resumes on the
                                // UI thread because the lambda started there.
                                await Task.Factory.StartNew(DownloadTasksAsync);
                            }
                            else
                            {
                                await Task.Factory.StartNew(DownloadTasksAsync);
                            }

                            // Shows the B922 settings button and persists the black-list flag,
                            // both on the UI thread.
                            this.Dispatcher.Invoke((System.Action)(async () =>
                            {
                                if (DataCenter._MainWindow != null)
                                {
                                    DataCenter._MainWindow.Button_ExecB922Setting.Visibility = Visibility.Visible;
                                }
                                // bool2str turns IsBlackListDevice into its string form, stored
                                // under key_IsBlackListDevice inside strSetTag.
                                DataCenter.RegWrite(DataCenter._mgConfig_SUB.strSetTag, new Dictionary<string, string>() {
                                {DataCenter._mgConfig_SUB.key_IsBlackListDevice,CS_RegeditIO.bool2str(DataCenter.IsBlackListDevice)}
                                });

                            }));
                        }
                        else
                        {
                            // Not-found path: a literal message for non-English dictionaries and
                            // resource strings for "en-us.xaml".
                            if (DataCenter._ResourceDictionaryName != "en-us.xaml")
                            {
                                new PopMessageBox(DataCenter._MainWindow, "^Device not found, please check cable", str_Location_Title).ShowDialog();
                                return;
                            }
                            else
                            {
                                new PopMessageBox(DataCenter._MainWindow, (string)TryFindResource("str_MsgCon1"), (string)TryFindResource("str_Title")).ShowDialog();
                                return;
                            }
                        }
                    }));
            }
        }
        #endregion
    }
}

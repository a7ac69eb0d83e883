/*
 * Shows a battery on-screen display on the primary screen. It has a device picture and an optional
 * battery-level layer, painted in one color whose per-pixel opacity comes from the images' alpha
 * channels. Show_New picks the pictures, brush color and blink interval from the device name and
 * battery value, then sizes, centers and shows the window. It then starts an optional blink worker
 * thread and a one-shot Windows Forms timer. The worker toggles visibility by sending steps to the
 * UI thread through the captured SynchronizationContext, and PerformPaint rebuilds per-alpha pixel
 * paths on every paint. When the timer fires, viewTimer stops both, clears
 * DataCenter.LowBatteryOSDShow and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.IO;
using System.Management;

namespace RalleRix
{
    /// <summary>
    /// State set by Show_New (images, brush, size) is read later by PerformPaint on the UI thread.
    /// mThread is shared with the blink worker, which compares it with itself to learn whether it
    /// is still the current worker.
    /// </summary>
    public class FloatingOSDWindow : FloatingWindow
    {
        //Timer 기능을 위한 쓰레드 추가
        Thread mThread;
        /// <summary>
        /// Taken from SynchronizationContext.Current in Show_New, so Show_New has to run on the UI
        /// thread. If it is null there, the first Send in Illumination throws, and the worker logs
        /// the error and ends.
        /// </summary>
        private SynchronizationContext _uiContext;

        /// <summary>
        /// Only its RGB reaches the screen; the alpha of each fill comes from the image pixels.
        /// Each matched case sets it to yellow, orange or red according to the battery level.
        /// </summary>
        private SolidBrush _brush = null;
        /// <summary>
        /// Created on the first Show_New and reused afterwards: near alignment on both axes, and
        /// text wider than the layout width is cut at a word with an ellipsis.
        /// </summary>
        private StringFormat _stringFormat = null;
        private string _DeviceName;
        /// <summary>
        /// Built as "&lt; " + value + "%", so a battery value of 20 gives "&lt; 20%". In this class
        /// it is only passed to MeasureString, where its height enlarges the window.
        /// </summary>
        private string _DeviceBattery;

        /// <summary>
        /// selected screen
        /// </summary>
        private Rectangle _rScreen;
        /// <summary>
        /// One-shot hide timer: its interval is showTimeMSec, and viewTimer stops it on the first
        /// Tick. Each Show_New stops and disposes the previous instance, so a repeated call
        /// restarts the display period instead of letting the old timer close the new OSD.
        /// </summary>
        private System.Windows.Forms.Timer _viewClock;

        /// <summary>
        /// Recreated as 22-point bold Arial on every Show_New; here it is only used to measure
        /// _DeviceBattery.
        /// </summary>
        private Font _textFont;
        private AnimateMode _mode;
        private uint _time;

        /// <summary>
        /// For paint background image of OSD window
        /// </summary>
        private GraphicsPath _gp = null;
        private GraphicsPath _gp_black = null;
        /// <summary>
        /// Top layer, the device picture. While it is null, PerformPaint returns without drawing.
        /// </summary>
        private Bitmap image = null;
        /// <summary>
        /// Bottom layer, the battery-level picture. It stays null in the default branches of GH50W
        /// and of the mouse dongle group, so only the device picture is painted there.
        /// </summary>
        private Bitmap image_Back = null;

        /// <summary>
        /// Refilled on each paint with one path per alpha value; the paths are disposed and the map
        /// is emptied after the fills.
        /// </summary>
        private Dictionary<byte, GraphicsPath> D_gp = null;
        private Dictionary<byte, GraphicsPath> D_gp_black = null;

        /// <summary>
        /// Last measured size of _DeviceBattery. Its height is added under the image height when
        /// sizing the window; each branch measures twice, so the value taken with the bottom layer
        /// wins.
        /// </summary>
        private SizeF textArea;

        public bool IsHeadset = false;
        public bool IsMouse = false;
        public bool IsKeyboard = false;

        /// <summary>
        /// show OSD
        /// </summary>
        /// <param name="alpha">Alpha of OSD</param>
        /// <param name="showTimeMSec">time for showing OSD</param>
        /// <param name="DeviceName">device to show the OSD for</param>
        /// <param name="batteryvalue">battery level in percent</param>
        public void Show_New(byte alpha, int showTimeMSec, string DeviceName, int batteryvalue)
        {
            // One outer try covers the whole call, so an exception not caught by an inner handler
            // skips Show and the new hide timer and is only logged. The order is: stop the old
            // timer, record screen metrics, choose images, color and blink rate, position, show,
            // start blinking, start the hide timer.
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("Battery OSD Show : " + DeviceName);
                // A pending Tick from an earlier call would otherwise close this OSD before its
                // own showTimeMSec has passed.
                if (_viewClock != null)
                {
                    _viewClock.Stop();
                    _viewClock.Dispose();
                }

                //main working code
                DataCenter.WorkAreaWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                // These hold the full primary screen bounds, taskbar included. They are written
                // here and read below to place the window.
                DataCenter.WorkAreaHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                // Blink half-period in milliseconds handed to Illumination. The branches set 150,
                // 300 or 500 for low levels and 0 for a steady display. The initial 1 stays only
                // if no branch reaches an assignment, for example an unmatched device name.
                int _timer = 1;
                _textFont = new Font("Arial", 22, System.Drawing.FontStyle.Bold);
                _DeviceName = DeviceName;
                _DeviceBattery = "< " + batteryvalue.ToString() + "%";

                //main working code
                _rScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                // Built lazily once; the same StringFormat is used for every later measurement.
                if (_stringFormat == null)
                {
                    _stringFormat = new StringFormat();
                    _stringFormat.Alignment = StringAlignment.Near;
                    _stringFormat.LineAlignment = StringAlignment.Near;
                    _stringFormat.Trimming = StringTrimming.EllipsisWord;
                }
                // Both layers are cleared so pictures from a previous call never carry over. A
                // device name that matches no case leaves image null, and PerformPaint then draws
                // nothing.
                image = null;
                image_Back = null;
                // Choice by device name and exact battery value. For mouse dongles and STRIKEPRO,
                // 20 gives orange at 300 ms, 10 gives red at 150 ms and 30 gives yellow at 500 ms.
                // GH50W gives yellow at 20 (150 ms) and 40 (500 ms). Other values and the *_OSD
                // names show steady red, so a value of 25 falls to the default branch.
                switch (DeviceName)
                {
                    // GH50W has no inner try, so a failed picture load goes straight to the outer
                    // catch, and neither the window nor the hide timer is started.
                    case "GH50W":
                        switch (batteryvalue)
                        {
                            case 20:
                                image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset.png"));
                                // Measuring goes through a throwaway copy, so no Graphics is
                                // created on the loaded bitmap itself. The wrap width is the
                                // screen width, so the short battery text normally fits on one
                                // line.
                                using (var bitmap = new Bitmap(image))
                                {
                                    using (var g = Graphics.FromImage(bitmap))
                                    {
                                        textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                    }
                                }
                                // Worked size: a 200x120 picture and a measured text height of
                                // 35.6 give 200x155, because the int cast drops the fraction.
                                this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _timer = 150;
                                image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_20.png"));
                                using (var bitmap = new Bitmap(image_Back))
                                {
                                    using (var g = Graphics.FromImage(bitmap))
                                    {
                                        textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                    }
                                }
                                // This replaces the size set from the device picture above, so the
                                // window takes the battery picture's width and height plus the
                                // text height.
                                this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _timer = 150;
                                break;
                            case 40:
                                image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset.png"));
                                using (var bitmap = new Bitmap(image))
                                {
                                    using (var g = Graphics.FromImage(bitmap))
                                    {
                                        textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                    }
                                }
                                this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _timer = 500;
                                image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_40.png"));
                                using (var bitmap = new Bitmap(image_Back))
                                {
                                    using (var g = Graphics.FromImage(bitmap))
                                    {
                                        textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                    }
                                }
                                this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                _timer = 500;
                                break;
                            default:
                                // The default GH50W branch uses a different headset picture from a
                                // subfolder and no bottom layer. _timer 0 means the window is
                                // shown without blinking.
                                image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Headset/OSD_headset_OSD.png"));
                                using (var bitmap = new Bitmap(image))
                                {
                                    using (var g = Graphics.FromImage(bitmap))
                                    {
                                        textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                    }
                                }
                                this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                _brush = new SolidBrush(System.Drawing.Color.Red);
                                _timer = 0;
                                _brush = new SolidBrush(System.Drawing.Color.Red);
                                break;
                        }
                        break;
                    // Steady red display with the generic OSD_OSD picture as the bottom layer. A
                    // load failure is caught and logged here, and the code below still positions
                    // and shows the window with whatever state was set before the failure.
                    case "Headset_OSD":
                        try
                        {

                            image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_headset.png"));
                            using (var bitmap = new Bitmap(image))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_OSD.png"));
                            using (var bitmap = new Bitmap(image_Back))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                        }
                        break;
                    // Eight device names share the mouse picture and the same battery thresholds.
                    case "VERSAPRO_WIRELESS_Dongle":
                    case "GM41Wireless":
                    case "GM31W_Dongle":
                    case "GM51W_Dongle":
                    case "GM41Wireless_STALKER2":
                    case "VERSA3008K_Dongle":
                    case "VERSA300ELITE_MLG":
                    case "VERSA300ELITE":
                        try
                        {
                            // Only 10, 20 and 30 blink here; every other value, 40 included, shows
                            // the steady mouse picture.
                            switch (batteryvalue)
                            {
                                case 20:
                                    image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_Mouse.png"));
                                    using (var bitmap = new Bitmap(image))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Orange);
                                    _timer = 300;
                                    image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_20.png"));
                                    using (var bitmap = new Bitmap(image_Back))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Orange);
                                    _timer = 300;
                                    break;
                                case 10:
                                    image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_Mouse.png"));
                                    using (var bitmap = new Bitmap(image))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    _timer = 150;
                                    image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_10.png"));
                                    using (var bitmap = new Bitmap(image_Back))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    _timer = 150;
                                    break;
                                case 30:
                                    image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_Mouse.png"));
                                    using (var bitmap = new Bitmap(image))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                    _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                    _timer = 500;
                                    image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_30.png"));
                                    using (var bitmap = new Bitmap(image_Back))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                    _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                    _timer = 500;
                                    break;
                                default:
                                    // This default uses the picture from the Mouse subfolder with
                                    // no bottom layer, shown steady in red.
                                    image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/Mouse/mouse_OSD.png"));
                                    using (var bitmap = new Bitmap(image))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                    _timer = 0;
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    break;
                            }

                        }
                        catch (Exception ex)
                        {
                            // This handler logs only the message, unlike the longer error blocks
                            // of the other cases.
                            DataCenter._MainWindow.WriteLog("Battery Error" + ex.Message);
                        }

                        break;
                    // Same steady red layout as Headset_OSD, with the mouse picture on top.
                    case "Mouse_OSD":
                        try
                        {

                            image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_Mouse.png"));
                            using (var bitmap = new Bitmap(image))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_OSD.png"));
                            using (var bitmap = new Bitmap(image_Back))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                        }
                        break;
                    // STRIKEPRO uses the keyboard picture. The 20, 10 and 30 branches each catch
                    // their own failures and log the device name, while a failure in the default
                    // branch reaches this case's outer handler.
                    case "STRIKEPRO":
                        try
                        {
                            switch (batteryvalue)
                            {
                                case 20:
                                    try
                                    {
                                        image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_keyboard.png"));
                                        using (var bitmap = new Bitmap(image))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Orange);
                                        _timer = 300;
                                        image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_20.png"));
                                        using (var bitmap = new Bitmap(image_Back))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Orange);
                                        _timer = 300;
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                    }
                                    break;
                                case 10:
                                    try
                                    {
                                        image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_keyboard.png"));
                                        using (var bitmap = new Bitmap(image))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Red);
                                        _timer = 150;
                                        image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_10.png"));
                                        using (var bitmap = new Bitmap(image_Back))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Red);
                                        _timer = 150;
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                    }
                                    break;
                                case 30:
                                    try
                                    {
                                        image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_keyboard.png"));
                                        using (var bitmap = new Bitmap(image))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                        _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                        _timer = 500;
                                        image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_30.png"));
                                        using (var bitmap = new Bitmap(image_Back))
                                        {
                                            using (var g = Graphics.FromImage(bitmap))
                                            {
                                                textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                            }
                                        }
                                        this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                        _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                        _brush = new SolidBrush(System.Drawing.Color.Yellow);
                                        _timer = 500;
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                                    }
                                    break;
                                default:
                                    // Unlike the default branches of GH50W and the mouse group,
                                    // this one keeps the OSD_OSD picture as a bottom layer.
                                    image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_keyboard.png"));
                                    using (var bitmap = new Bitmap(image))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    _timer = 0;
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_OSD.png"));
                                    using (var bitmap = new Bitmap(image_Back))
                                    {
                                        using (var g = Graphics.FromImage(bitmap))
                                        {
                                            textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                        }
                                    }
                                    this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    _timer = 0;
                                    _brush = new SolidBrush(System.Drawing.Color.Red);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("Battery Error" + ex.Message);
                        }
                        break;

                    // Steady red display with the keyboard picture over OSD_OSD.
                    case "Keyboard_OSD":
                        try
                        {

                            image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_keyboard.png"));
                            using (var bitmap = new Bitmap(image))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_OSD.png"));
                            using (var bitmap = new Bitmap(image_Back))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                        }
                        break;
                    // Gamepads reuse the mouse picture over OSD_OSD, steady red.
                    case "GamePad_OSD":
                        try
                        {

                            image = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_Mouse.png"));
                            using (var bitmap = new Bitmap(image))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image.Width, (int)(image.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            image_Back = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device/OSD/OSD_OSD.png"));
                            using (var bitmap = new Bitmap(image_Back))
                            {
                                using (var g = Graphics.FromImage(bitmap))
                                {
                                    textArea = g.MeasureString(_DeviceBattery, _textFont, (int)_rScreen.Width, _stringFormat);
                                }
                            }
                            this.Size = new System.Drawing.Size(image_Back.Width, (int)(image_Back.Height + textArea.Height));
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                            _timer = 0;
                            _brush = new SolidBrush(System.Drawing.Color.Red);
                        }
                        catch (Exception ex)
                        {
                            DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                        }
                        break;
                }
                // The caller's opacity byte is applied before the window is shown.
                Alpha = alpha;
                // Worked placement: a 1920x1080 screen and a 200-wide window give x = 960 - 100 =
                // 860 and y = 810. The window is centered horizontally with its top edge three
                // quarters of the way down. Size.Width / 2 is integer division, so an odd width
                // rounds down.
                this.Location = new System.Drawing.Point((int)(DataCenter.WorkAreaWidth / 2.0 - this.Size.Width / 2), (int)(DataCenter.WorkAreaHeight * 3 / 4.0));
                this.Show();

                // Only blinking branches start the worker; a steady OSD relies on the Show call
                // above.
                if (_timer != 0)
                {
                    // The worker thread has no UI context of its own, so this context is what lets
                    // it marshal Show and hide back onto the UI thread.
                    _uiContext = SynchronizationContext.Current;
                    // Aborting the previous worker before replacing mThread keeps two loops from
                    // toggling the same window. Any step the old worker already queued is also
                    // skipped by its mThread check.
                    if (mThread != null)
                        mThread.Abort();
                    mThread = new Thread(new ParameterizedThreadStart(Illumination));
                    // _timer is boxed as the thread argument and read back with Convert.ToInt32 on
                    // each sleep.
                    mThread.Start(_timer);
                }

                // A fresh timer is made on every call. Its Tick is raised on the UI thread, so
                // viewTimer can close the window directly.
                _viewClock = new System.Windows.Forms.Timer();
                _viewClock.Tick += new EventHandler(viewTimer);
                _viewClock.Interval = showTimeMSec;
                _viewClock.Start();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tDevice : " + DeviceName + "\n\tFunction : " + "Show_New" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// 킬 전원관련 OSD 반짝이는 Feature
        /// </summary>
        /// <param name="_delayTime">delay 타임</param>
        private void Illumination(object _delayTime)
        {
            // Loops until the thread is aborted. Each pass sends either Show or a Win32 hide to
            // the UI thread and then sleeps the delay, so 150 gives 150 ms visible and 150 ms
            // hidden. Send blocks this thread until the UI thread has run the step. An Abort from
            // Stop or Show_New raises ThreadAbortException inside the loop, and the catch below
            // logs it.
            try
            {
                // False means the next step shows the window; it starts false so the first step
                // makes the window visible.
                bool _tmpCheck = false;
                // A step queued on the UI thread just before viewTimer or a later Show_New replaces
                // this thread runs after it; it is skipped then, so a closed window is not shown
                // again.
                Thread self = Thread.CurrentThread;
                while (true)
                {
                    if (_tmpCheck == false)
                    {
                        _uiContext.Send(delegate { if (mThread == self) Show(); }, null);
                        _tmpCheck = true;

                    }
                    else
                    {
                        _uiContext.Send(delegate
                        {
                            if (mThread == self)
                            {
                                User32.ShowWindow(
                                this.Handle, // The Window Handle
                                0 // SW_HIDE (Hides the window)
                                );
                            }
                        }, null);
                        _tmpCheck = false;
                    }
                    // The same delay follows both steps, so the visible and hidden phases are
                    // equal in length.
                    Thread.Sleep(Convert.ToInt32(_delayTime));
                }
            }
            catch (Exception ex)
            {
                // This is also reached when the thread is aborted, so each stopped blink writes a
                // log entry.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + "OSD_Illumination" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Stop Show
        /// </summary>
        public void Stop()
        {
            // Stops the hide timer and aborts the blink worker, whichever exist; with neither
            // started it does nothing. It does not null either field; viewTimer nulls mThread
            // afterwards. The window keeps whatever visibility the last blink step left until it
            // is closed.
            if (_viewClock != null)
            {
                _viewClock.Stop();
                _viewClock.Dispose();
            }

            if (mThread != null)
            {
                mThread.Abort();
            }
        }


        /// <summary>
        /// Override PerformPaint for paint OSD.
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void PerformPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Every paint rebuilds the pixel paths from both bitmaps, fills each alpha group with
            // _brush's color at that alpha, and adds every group to _gp. The work grows with pixel
            // count: two 200x120 layers mean 48,000 pixels read with GetPixel on every repaint.
            try
            {
                // Exits before any path work when no picture was loaded, which covers an unmatched
                // device name or a failed load.
                if (image == null) return;

                // Don't paint if the form has been closed.
                if (this.Handle == IntPtr.Zero) return;

                var g = e.Graphics;

                #region REAL RENDERING

                // The previous paint's union path is released before a new one is started.
                if (_gp != null) _gp.Dispose();
                _gp = new GraphicsPath();
                _gp_black = new GraphicsPath();

                #region Render OSD background image
                try
                {
                    // Failures here are logged. A_CalculateControlGraphicsPath also returns null
                    // after logging its own errors, and then no group is filled.
                    D_gp = A_CalculateControlGraphicsPath(image, image_Back);
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + "Calculate Control Graphics Path Error" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                }
                if (D_gp != null)
                {
                    // Each key is an alpha value from 0 to 255. Pixels with A = 128 under a yellow
                    // brush are filled with ARGB(128, 255, 255, 0), and alpha-0 pixels form a
                    // group that draws nothing visible. The pictures' own RGB is never used, so
                    // the OSD appears as a one-color silhouette.
                    foreach (byte value in D_gp.Keys)
                    {
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.FillPath(new SolidBrush(Color.FromArgb(value, (int)_brush.Color.R, (int)_brush.Color.G, (int)_brush.Color.B)), D_gp[value]);
                        _gp.AddPath(D_gp[value], true);
                        // Each group path is disposed right after it is drawn and added to _gp,
                        // and the map is cleared afterwards, so no path from this paint stays in
                        // D_gp.
                        D_gp[value].Dispose();
                    }
                }
                D_gp.Clear();
                #endregion
                #endregion

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + "PerformPaint" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Calculate Graphics Path for entire control, one path per alpha value
        /// </summary>
        /// <param name="bitmap">Top Layer</param>
        /// <param name="bitmap_back">Bottom Layer</param>
        private static Dictionary<byte, GraphicsPath> A_CalculateControlGraphicsPath(Bitmap bitmap, Bitmap bitmap_back)
        {
            // Builds a map from alpha value to a path of 1x1 rectangles, one per pixel. The bottom
            // layer is scanned first, then the top layer, into the same map, so equal alphas from
            // both layers share one path. Both layers are anchored at (0,0) of the paint surface.
            // Returns an empty map when both bitmaps are null, and null after logging when any
            // exception occurs.
            try
            {
                Dictionary<byte, GraphicsPath> D = new Dictionary<byte, GraphicsPath>();
                if (bitmap_back != null)
                {
                    for (int y = 0; y < bitmap_back.Height; y++)
                    {
                        for (int x = 0; x < bitmap_back.Width; x++)
                        {
                            // The first pixel with, say, A = 255 creates the 255 entry; every
                            // later A = 255 pixel appends its rectangle to that path.
                            if (D.ContainsKey(bitmap_back.GetPixel(x, y).A))
                            {
                                D[bitmap_back.GetPixel(x, y).A].AddRectangle(new Rectangle(x, y, 1, 1));
                            }
                            else
                            {
                                GraphicsPath _tmp = new GraphicsPath();
                                _tmp.AddRectangle(new Rectangle(x, y, 1, 1));
                                D.Add(bitmap_back.GetPixel(x, y).A, _tmp);
                            }
                        }
                    }
                }

                if (bitmap != null)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        for (int x = 0; x < bitmap.Width; x++)
                        {
                            if (D.ContainsKey(bitmap.GetPixel(x, y).A))
                            {
                                D[bitmap.GetPixel(x, y).A].AddRectangle(new Rectangle(x, y, 1, 1));
                            }
                            else
                            {
                                GraphicsPath _tmp = new GraphicsPath();
                                _tmp.AddRectangle(new Rectangle(x, y, 1, 1));
                                D.Add(bitmap.GetPixel(x, y).A, _tmp);
                            }
                        }
                    }
                }

                // The caller owns the returned paths and has to dispose them; PerformPaint does so
                // after filling.
                return D;

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : " + "PerformPaint" + "\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
                return null;
            }
        }

        /// <summary>
        /// Tick handler of _viewClock, run once on the UI thread. Stop ends the timer and the
        /// worker. Setting mThread to null makes any blink step already queued skip itself.
        /// DataCenter.LowBatteryOSDShow is cleared before the window closes.
        /// </summary>
        protected void viewTimer(object sender, EventArgs e)
        {
            Stop();
            mThread = null;
            DataCenter.LowBatteryOSDShow = false;
            Close();
        }
    }
}

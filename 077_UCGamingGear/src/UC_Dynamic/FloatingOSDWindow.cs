/*
 * Shows a borderless on-screen window for a wireless device's battery state. The window takes the
 * size of a per-model device image plus the height of the measured battery text, and sits centred
 * across the work area at three-quarters of its height. Each Show variant does the same things in
 * order: it stops the previous close timer, stores the brush, font and strings, picks an image by
 * device type, shows the window, optionally starts a thread that blinks it, and starts a timer
 * whose tick calls Stop and closes the window. IsHeadset and IsMouse, set by Show, tell
 * PerformPaint which image to read. PerformPaint fills that image's pixels in the brush colour at
 * each pixel's own alpha.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace UC_Dynamic
{
    /// <summary>
    /// A WinForms window built on FloatingWindow; the blink thread, the UI context and the close
    /// timer are shared between the Show methods, Illumination and Stop.
    /// </summary>
    public class FloatingOSDWindow : FloatingWindow
    {
        /// <summary>
        /// The blink thread started by Show when delayTime is nonzero; Illumination compares itself
        /// with this field, so replacing or nulling it turns changes queued by an older thread into
        /// no-ops.
        /// </summary>
        private Thread mThread;
        /// <summary>
        /// Taken from SynchronizationContext.Current on the thread that calls Show, so the shows
        /// and hides sent by Illumination run on that thread.
        /// </summary>
        private SynchronizationContext _uiContext;
        /// <summary>
        /// A new brush is made on each Show; painting reads only its R, G and B and supplies its
        /// own alpha per pixel group.
        /// </summary>
        private SolidBrush _brush;
        private StringFormat _stringFormat;
        /// <summary>
        /// The primary screen bounds; only the width is used, as the layout width limit when the
        /// battery text is measured.
        /// </summary>
        private Rectangle _rScreen;
        /// <summary>
        /// The close timer; each Show disposes the old one and starts a new one, so only the latest
        /// call decides when the window closes.
        /// </summary>
        private Timer _viewClock;
        private Font _textFont;
        private string _DeviceName;
        private string _DeviceBattery;
        private AnimateMode _mode;

        private UInt32 _time;
        /// <summary>
        /// Every path filled in the last paint is appended here; it is disposed and recreated at
        /// the start of each paint.
        /// </summary>
        private GraphicsPath _gp;
        private GraphicsPath _gp_black;
        /// <summary>
        /// Maps an alpha value to a path of all image pixels with that alpha; it is rebuilt in each
        /// paint and emptied after filling.
        /// </summary>
        private Dictionary<byte, GraphicsPath> D_gp;
        private Dictionary<byte, GraphicsPath> D_gp_black;
        /// <summary>
        /// The measured size of the battery text; only its height is used, added below the image
        /// height to give the window height.
        /// </summary>
        private SizeF textArea;

        /// <summary>
        /// Each Show sets these two flags; PerformPaint tests IsHeadset first and then IsMouse to
        /// choose which image enum to switch on.
        /// </summary>
        public bool IsHeadset = false;
        public bool IsMouse = false;

        /// <summary>
        /// Chooses the image from DataCenter._MainWindow.MouseType. If no case matches, the window
        /// is neither resized nor shown here, yet the timer still starts and the blink thread, if
        /// any, can still show it.
        /// </summary>
        public void Show(Byte alpha, Color textColor, Font textFont, int showTimeMSec, int delayTime, string DeviceName, string DeviceBattery)
        {
            // Stopping and disposing the earlier timer keeps a tick from a previous call from
            // closing the window this call shows.
            if (_viewClock != null)
            {
                _viewClock.Stop();
                _viewClock.Dispose();
            }

            this._brush = new SolidBrush(textColor);
            this._textFont = textFont;
            this._DeviceName = DeviceName;
            this._DeviceBattery = DeviceBattery;

            _rScreen = Screen.PrimaryScreen.Bounds;

            // Created once and reused by later calls; EllipsisWord trimming only takes effect if
            // the text overflows its layout box.
            if (_stringFormat == null)
            {
                _stringFormat = new StringFormat();
                _stringFormat.Alignment = StringAlignment.Near;
                _stringFormat.LineAlignment = StringAlignment.Near;
                _stringFormat.Trimming = StringTrimming.EllipsisWord;
            }

            IsHeadset = false;
            IsMouse = true;

            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31W:
                case MainWindow.EnumMouseType.GM31W_Changed:
                    // The temporary bitmap copy exists only to provide a Graphics for
                    // MeasureString; only DeviceBattery is measured, not DeviceName.
                    using (Bitmap bitmap = new Bitmap(DataCenter._GM31_GM31W.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter._GM31_GM31W.image.Width, (int)(DataCenter._GM31_GM31W.image.Height + textArea.Height));
                    // Worked example: a 100 px wide image and a work area of 1920 by 1080 give x =
                    // 960 - 50 = 910 and y = 1080 * 3 / 4 = 810.
                    this.Location = new Point((int)(DataCenter._GM31_GM31W.WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(DataCenter._GM31_GM31W.WorkAreaHeight * 3 / 4));
                    // Calls the parameterless Form.Show inherited by this window, not one of the
                    // overloads declared here.
                    this.Show();
                    break;

                case MainWindow.EnumMouseType.GM51W:
                case MainWindow.EnumMouseType.GM51W_Changed:
                    using (Bitmap bitmap = new Bitmap(DataCenter._GM51W.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter._GM51W.image.Width, (int)(DataCenter._GM51W.image.Height + textArea.Height));
                    this.Location = new Point((int)(DataCenter._GM51W.WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(DataCenter._GM51W.WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;

                case MainWindow.EnumMouseType.GM41W:
                case MainWindow.EnumMouseType.GM41W_Changed:
                    using (Bitmap bitmap = new Bitmap(DataCenter._GM41W.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter._GM41W.image.Width, (int)(DataCenter._GM41W.image.Height + textArea.Height));
                    this.Location = new Point((int)(DataCenter._GM41W.WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(DataCenter._GM41W.WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;
            }

            // 延遲時間設定
            if (delayTime != 0)
            {
                // The context is captured before the thread starts, so the thread's first Send
                // already has a target.
                _uiContext = SynchronizationContext.Current;
                // Any earlier blink thread is aborted before it is replaced, so only one thread
                // toggles the window at a time.
                if (mThread != null)
                    mThread.Abort();
                mThread = new Thread(new ParameterizedThreadStart(Illumination));
                // The delay is boxed as the thread argument and is both the visible and the hidden
                // span; for example, 500 gives 500 ms shown and then 500 ms hidden, repeated.
                mThread.Start(delayTime);
            }

            // One tick of this timer ends the notice, because viewTimer stops the timer and closes
            // the window. showTimeMSec must be at least 1, since Timer.Interval rejects smaller
            // values. When delayTime is 0 the window stays visible until that tick.
            _viewClock = new Timer();
            _viewClock.Tick += new EventHandler(viewTimer);
            _viewClock.Interval = showTimeMSec;
            _viewClock.Start();
        }

        /// <summary>
        /// Follows the same flow as Show, but chooses the image from
        /// DataCenter._MainWindow.HeadsetType and marks the window as a headset so that
        /// PerformPaint reads the headset image.
        /// </summary>
        public void Show_Headset(Byte alpha, Color textColor, Font textFont, int showTimeMSec, int delayTime, string DeviceName, string DeviceBattery)
        {
            if (_viewClock != null)
            {
                _viewClock.Stop();
                _viewClock.Dispose();
            }

            this._brush = new SolidBrush(textColor);
            this._textFont = textFont;
            this._DeviceName = DeviceName;
            this._DeviceBattery = DeviceBattery;

            _rScreen = Screen.PrimaryScreen.Bounds;

            if (_stringFormat == null)
            {
                _stringFormat = new StringFormat();
                _stringFormat.Alignment = StringAlignment.Near;
                _stringFormat.LineAlignment = StringAlignment.Near;
                _stringFormat.Trimming = StringTrimming.EllipsisWord;
            }

            IsHeadset = true;
            IsMouse = false;
            switch (DataCenter._MainWindow.HeadsetType)
            {
                case MainWindow.EnumHeadsetType.GH50W:
                    using (Bitmap bitmap = new Bitmap(DataCenter._GH50W.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter._GH50W.image.Width, (int)(DataCenter._GH50W.image.Height + textArea.Height));
                    this.Location = new Point((int)(DataCenter._GH50W.WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(DataCenter._GH50W.WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;
            }

            // 延遲時間設定
            if (delayTime != 0)
            {
                _uiContext = SynchronizationContext.Current;
                if (mThread != null)
                    mThread.Abort();
                mThread = new Thread(new ParameterizedThreadStart(Illumination));
                mThread.Start(delayTime);
            }

            _viewClock = new Timer();
            _viewClock.Tick += new EventHandler(viewTimer);
            _viewClock.Interval = showTimeMSec;
            _viewClock.Start();
        }

        /// <summary>
        /// The device is chosen by the DeviceType string, and the caller supplies the work-area
        /// size used for placement; in the third case the image and work area come from DataCenter
        /// instead of the arguments. A string that matches no case leaves both flags false and the
        /// window unshown by the switch.
        /// </summary>
        public void Show(string DeviceType, Bitmap image, double WorkAreaWidth, double WorkAreaHeight, Byte alpha, Color textColor, Font textFont, int showTimeMSec, int delayTime, string DeviceName, string DeviceBattery)
        {
            if (_viewClock != null)
            {
                _viewClock.Stop();
                _viewClock.Dispose();
            }

            this._brush = new SolidBrush(textColor);
            this._textFont = textFont;
            this._DeviceName = DeviceName;
            this._DeviceBattery = DeviceBattery;

            _rScreen = Screen.PrimaryScreen.Bounds;

            if (_stringFormat == null)
            {
                _stringFormat = new StringFormat();
                _stringFormat.Alignment = StringAlignment.Near;
                _stringFormat.LineAlignment = StringAlignment.Near;
                _stringFormat.Trimming = StringTrimming.EllipsisWord;
            }

            // Both flags are cleared first so that only the matching case sets one; without this,
            // a flag from an earlier call would steer PerformPaint to the wrong image.
            IsHeadset = false;
            IsMouse = false;

            switch (DeviceType)
            {
                case "GM31W":
                    this.IsMouse = true;
                    using (Bitmap bitmap = new Bitmap(DataCenter.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter.image.Width, (int)(DataCenter.image.Height + textArea.Height));
                    this.Location = new Point((int)(WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;

                case "GM51W":
                    this.IsMouse = true;
                    using (Bitmap bitmap = new Bitmap(DataCenter.Headset_image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);
                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter.image.Width, (int)(DataCenter.image.Height + textArea.Height));
                    this.Location = new Point((int)(WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;

                case "GM41W":
                    this.IsMouse = true;
                    using (Bitmap bitmap = new Bitmap(DataCenter._GM41W.image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter._GM41W.image.Width, (int)(DataCenter._GM41W.image.Height + textArea.Height));
                    this.Location = new Point((int)(DataCenter._GM41W.WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(DataCenter._GM41W.WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;

                case "GH50W":
                    this.IsHeadset = true;
                    using (Bitmap bitmap = new Bitmap(DataCenter.Headset_image))
                        using (Graphics g = Graphics.FromImage(bitmap))
                            textArea = g.MeasureString(DeviceBattery, textFont, _rScreen.Width, _stringFormat);

                    this.Alpha = alpha;
                    this.Size = new Size(DataCenter.Headset_image.Width, (int)(DataCenter.Headset_image.Height + textArea.Height));
                    this.Location = new Point((int)(WorkAreaWidth / 2 - (this.Size.Width / 2)), (int)(WorkAreaHeight * 3 / 4));
                    this.Show();
                    break;
            }

            // 延遲時間設定
            if (delayTime != 0)
            {
                _uiContext = SynchronizationContext.Current;
                if (mThread != null)
                    mThread.Abort();
                mThread = new Thread(new ParameterizedThreadStart(Illumination));
                mThread.Start(delayTime);
            }

            _viewClock = new Timer();
            _viewClock.Tick += new EventHandler(viewTimer);
            _viewClock.Interval = showTimeMSec;
            _viewClock.Start();
        }

        /// <summary>
        /// Runs on its own thread. The window is shown first, then hidden and shown in turn, with a
        /// sleep of the delay between each change; each change is made on the UI thread that
        /// called Show. The loop has no exit, so it lasts until the thread is stopped from
        /// outside. The delay arrives boxed and is read with Convert.ToInt32.
        /// </summary>
        private void Illumination(object _delayTime)
        {
            // Starting at false makes the first pass a show, so the window is visible for the
            // first delay span.
            Boolean flag = false;
            // A change queued on the UI thread just before Stop or a later Show replaces this
            // thread runs after it; it is skipped then, so a closed window is not shown again.
            Thread self = Thread.CurrentThread;
            while (true)
            {
                if (!flag)
                {
                    // Send blocks this thread until the UI thread runs the delegate, so each
                    // toggle finishes before the sleep starts.
                    _uiContext.Send(delegate { if (mThread == self) Show(); }, null);
                    flag = true;
                }
                else
                {
                    // The native window is hidden by handle through User32 rather than with
                    // Form.Hide; the next pass shows it again with Show.
                    _uiContext.Send(delegate { if (mThread == self) User32.ShowWindow(Handle, (Int32)User32.ShowWindowCommand.HIDE); }, null);
                    flag = false;
                }
                Thread.Sleep(Convert.ToInt32(_delayTime));
            }
        }

        /// <summary>
        /// Ends both the close timer and the blink thread; it does not hide or close the window,
        /// which viewTimer does right after calling it.
        /// </summary>
        public void Stop()
        {
            if (_viewClock != null)
            {
                _viewClock.Stop();
                _viewClock.Dispose();
            }

            if (mThread != null)
            {
                mThread.Abort();
                // Setting the field to null makes any change the aborted thread has already queued
                // fail its mThread == self check and do nothing.
                mThread = null;
            }
        }

        // 使用Png,若產生背黑狀況
        protected override void PerformPaint(PaintEventArgs e)
        {
            // Without a native handle there is nothing to draw on, so painting is skipped.
            if (Handle == IntPtr.Zero)
                return;

            Graphics g = e.Graphics;
            // The previous paint's path is disposed before a new one is made, while _gp_black is
            // simply replaced each paint.
            if (_gp != null) _gp.Dispose();
            _gp = new GraphicsPath();
            _gp_black = new GraphicsPath();
            if (this.IsHeadset)
            {
                switch (DataCenter._MainWindow.HeadsetType)
                {
                    case MainWindow.EnumHeadsetType.GH50W:
                        try
                        {
                            // If building paths from the headset image throws, the catch rebuilds
                            // them from DataCenter.image so that something is still painted.
                            D_gp = A_CalculateControlGraphicsPath(DataCenter.Headset_image);
                        }
                        catch
                        {
                            // 放錯圖片型號
                            D_gp = A_CalculateControlGraphicsPath(DataCenter.image);
                        }
                        break;
                }
            }
            else if (this.IsMouse)
            {
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM31W:
                    case MainWindow.EnumMouseType.GM31W_Changed:
                        try
                        {
                            D_gp = A_CalculateControlGraphicsPath(DataCenter._GM31_GM31W.image);
                        }
                        catch
                        {
                            // 放錯圖片型號
                            D_gp = A_CalculateControlGraphicsPath(DataCenter.image);
                        }
                        break;

                    case MainWindow.EnumMouseType.GM51W:
                    case MainWindow.EnumMouseType.GM51W_Changed:
                        try
                        {
                            D_gp = A_CalculateControlGraphicsPath(DataCenter._GM51W.image);
                        }
                        catch
                        {
                            // 放錯圖片型號
                            D_gp = A_CalculateControlGraphicsPath(DataCenter.image);
                        }
                        break;

                    case MainWindow.EnumMouseType.GM41W:
                    case MainWindow.EnumMouseType.GM41W_Changed:
                        try
                        {
                            D_gp = A_CalculateControlGraphicsPath(DataCenter._GM41W.image);
                        }
                        catch
                        {
                            // 放錯圖片型號
                            D_gp = A_CalculateControlGraphicsPath(DataCenter.image);
                        }
                        break;
                }
            }

            // D_gp is null until the first paint that reaches a matching case; if neither flag is
            // set, it still holds the dictionary cleared by the last paint, so nothing is filled.
            if (D_gp != null)
            {
                foreach (byte b in D_gp.Keys)
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    // Each alpha group is filled with the brush RGB at that alpha; for example,
                    // pixels of alpha 128 with a red brush are filled with ARGB(128, 255, 0, 0),
                    // and fully transparent pixels are filled with alpha 0, which leaves them
                    // invisible.
                    g.FillPath(new SolidBrush(Color.FromArgb(b, _brush.Color.R, _brush.Color.G, _brush.Color.B)), D_gp[b]);

                    _gp.AddPath(D_gp[b], true);
                    // Each per-alpha path is disposed once it is drawn and appended, and the
                    // dictionary is then cleared, so the next paint rebuilds everything from the
                    // image.
                    D_gp[b].Dispose();
                }
                D_gp.Clear();
            }
        }

        /// <summary>
        /// Scans each row for runs of pixels with nonzero alpha and adds one rectangle one pixel
        /// high per run. Example row alphas 0, 255, 255, 0, 10 give rectangles (1, y, 2, 1) and (4,
        /// y, 1, 1).
        /// </summary>
        private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            int currentX = 0;

            for (int currentY = 0; currentY < bitmap.Height; currentY++)
            {
                currentX = 0;
                for (; currentX < bitmap.Width; currentX++)
                {
                    #region Version1

                    // Count colour
                    if (bitmap.GetPixel(currentX, currentY).A != 0)
                    {
                        // Determine slash end X
                        int startX = currentX;
                        // The inner scan stops on the first transparent pixel or at the row end;
                        // setting currentX to it lets the outer increment step past that
                        // transparent pixel without losing any opaque one.
                        startX = currentX;
                        for (; startX < bitmap.Width; startX++)
                            if (bitmap.GetPixel(startX, currentY).A == 0) break;
                        // Add slash
                        graphicsPath.AddRectangle(new Rectangle(currentX, currentY, startX - currentX, 1));
                        // Skip slash
                        currentX = startX;
                    }

                    #endregion Version1
                }
            }

            return graphicsPath;
        }

        /// <summary>
        /// Groups every pixel by its exact alpha, adding a 1 by 1 rectangle to one path per
        /// distinct alpha value, so alpha 0 pixels form a group too. A 2 by 1 image with both
        /// alphas 255 yields one key, 255, holding two rectangles.
        /// </summary>
        private static Dictionary<byte, GraphicsPath> A_CalculateControlGraphicsPath(Bitmap bitmap)
        {
            Dictionary<byte, GraphicsPath> B_graphicsPath = new Dictionary<byte, GraphicsPath>();

            for (int Height = 0; Height < bitmap.Height; Height++)
            {
                for (int Width = 0; Width < bitmap.Width; Width++)
                {
                    // GetPixel is called again for the key in each branch, so each pixel is read
                    // twice; ContainsKey decides whether to extend an existing path or add a new
                    // one.
                    if (B_graphicsPath.ContainsKey(bitmap.GetPixel(Width, Height).A))
                    {
                        B_graphicsPath[bitmap.GetPixel(Width, Height).A].AddRectangle(new Rectangle(Width, Height, 1, 1));
                    }
                    else
                    {
                        GraphicsPath gp = new GraphicsPath();
                        gp.AddRectangle(new Rectangle(Width, Height, 1, 1));
                        B_graphicsPath.Add(bitmap.GetPixel(Width, Height).A, gp);
                    }
                }
            }
            return B_graphicsPath;
        }

        // 使用Bmp
        private static GraphicsPath CalculateControlGraphicsPath_black(Bitmap bitmap)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            int currentX = 0;
            for (int currentY = 0; currentY < bitmap.Height; currentY++)
                graphicsPath.AddRectangle(new Rectangle(currentX, currentY, bitmap.Width, 1));
            return graphicsPath;
        }

        /// <summary>
        /// Tick handler for the close timer: Stop ends the timer and the blink thread first, so no
        /// further tick or toggle follows the Close.
        /// </summary>
        protected void viewTimer(object sender, System.EventArgs e)
        {
            Stop();
            this.Close();
        }
    }
}

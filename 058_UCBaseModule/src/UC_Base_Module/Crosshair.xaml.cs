/*
 * Drives a small window that the user can drag by its main grid, that can switch into a
 * click-through mode, and that shows one of several colored children picked by ColorIndex. The
 * window size is recomputed from the primary screen at construction and on every system
 * user-preference change. SourceInitialized captures the native handle and both extended-style
 * variants, then reapplies MouseMove so that the current value takes effect on the real window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace UC_Base_Module
{
    /// <summary>
    /// Crosshair.xaml 的互動邏輯
    /// </summary>
    public partial class Crosshair : Window
    {
        private bool mouseMove = true;
        private int colorIndex = 0;
        private double leftCrosshair = 0, topCrosshair = 0;
        private const int WS_EX_TRANSPARENT = 0x00000020;
        private const int GWL_EXSTYLE = (-20);
        IntPtr hwnd;
        /// <summary>
        /// Index 1 holds the window's original extended style, and index 0 holds the same style
        /// plus WS_EX_TRANSPARENT, which lets mouse input pass through to the windows beneath.
        /// </summary>
        private uint[] extendedStyle = new uint[2];
        [DllImport("user32", EntryPoint = "SetWindowLong")]
        private static extern uint SetWindowLong(IntPtr hwnd, int nIndex, uint dwNewLong);
        [DllImport("user32", EntryPoint = "GetWindowLong")]
        private static extern uint GetWindowLong(IntPtr hwnd, int nIndex);
        public Crosshair()
        {
            InitializeComponent();
            uxMainGrid.MouseLeftButtonDown += UxMainGrid_MouseLeftButtonDown;
            sizeChange();
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            SourceInitialized += Crosshair_SourceInitialized;
        }

        private void Crosshair_SourceInitialized(object sender, System.EventArgs e)
        {
            hwnd = new WindowInteropHelper(this).Handle;
            extendedStyle[1] = GetWindowLong(hwnd, GWL_EXSTYLE);
            extendedStyle[0] = extendedStyle[1] | WS_EX_TRANSPARENT;
            MouseMove = MouseMove;
        }

        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            sizeChange();
        }

        /// <summary>
        /// dpiX and dpiY take the screen Bounds, and pixelsX and pixelsY take the SystemParameters
        /// size; their ratio is used as the scale. For example, with Bounds 1920 wide and
        /// PrimaryScreenWidth 1280, dpiHorizontal is 1.5 and Width is 240 × 0.5 / 1.5 = 80.
        /// </summary>
        private void sizeChange()
        {
            double dpiX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double dpiY = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            var pixelsX = System.Windows.SystemParameters.PrimaryScreenWidth;
            var pixelsY = System.Windows.SystemParameters.PrimaryScreenHeight;

            double dpiHorizontal = dpiX / pixelsX;
            double dpiVertical = dpiY / pixelsY;

            var width = 240 * (dpiX / 3840) / dpiHorizontal;
            var height = 240 * (dpiY / 2160) / dpiVertical;

            Width = width;
            Height = height;
        }

        /// <summary>
        /// Hides every child of uxColorGrid, then shows each child whose Tag text equals the new
        /// value, so every child needs a Tag.
        /// </summary>
        public int ColorIndex
        {
            get { return colorIndex; }
            set {
                colorIndex = value;
                for (int i = 0; i < uxColorGrid.Children.Count; i++)
                {
                    ((FrameworkElement)uxColorGrid.Children[i]).Visibility = Visibility.Hidden;
                    if (((FrameworkElement)uxColorGrid.Children[i]).Tag.ToString() == value.ToString())
                        ((FrameworkElement)uxColorGrid.Children[i]).Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// False applies the click-through style and hides uxMainGrid, and true restores the
        /// original style and shows the grid. Before SourceInitialized, hwnd is zero, so the style
        /// only reaches the window when that handler reapplies the value.
        /// </summary>
        public bool MouseMove
        {
            get { return mouseMove; }
            set
            {
                mouseMove = value;
                if (value)
                {
                    SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle[1]);
                    uxMainGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle[0]);
                    uxMainGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// DragMove throws if the left button is no longer pressed, and the empty catch absorbs
        /// that.
        /// </summary>
        private void UxMainGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            try
            {
                this.DragMove();
            }
            catch
            {
            }
        }
    }
}

/*
 * Scales windows from a 2160-pixel-high layout to the current work area, places them, and keeps up
 * to two WMI watchers on one registry key. The sizing methods take height as work-area height over
 * 2160 times 0.95, derive width from the requested aspect ratio, and shrink both if the width
 * overflows the work area. TransferWindowPostion can then center a window using the size already
 * set on it. StartWatcher picks one of two static watcher slots from the callback's method name
 * and replaces any watcher in that slot, and StopWatcher releases a slot.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace QuavaZa
{
    public static class C_ScreenView
    {
        /// <summary>
        /// Device scale factor, 1.0 until InitScreenDPI runs.
        /// </summary>
        internal static double ScreenDPI = 1.0;
        /// <summary>
        /// Each sizing call overwrites this with 0.95, so this starting value only holds before the
        /// first call.
        /// </summary>
        internal static double DisplayMulti = 0.80 - 0.002;
        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is the horizontal device-pixel scale, such as 1.5 at 144 DPI. The window must
            // already have a presentation source, because before that FromVisual returns null and
            // this line throws.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        /// <summary>
        /// With a work area 1040 high and a 1920x1080 request, height is 1040/2160*1080*0.95 = 494
        /// and width is 494*1920/1080 ≈ 878.2.
        /// </summary>
        public static System.Windows.Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            double New_Height = (double)((SystemParameters.WorkArea.Height / 2160.0 * Height * DisplayMulti));
            double New_Width = (double)((New_Height * (Width / Height)));
            // Fits the width into the work area and recomputes height from the same ratio, keeping
            // the aspect. A 4000x1000 request gives 1976x494, so on a work area 1920 wide it
            // becomes 1920x480.
            if (New_Width > SystemParameters.WorkArea.Width)
            {
                double Ratio = (double)((SystemParameters.WorkArea.Width / New_Width));
                New_Width *= Ratio;
                New_Height = (double)(New_Width / (Width / Height));
            }
            // With a null window the size is only computed and returned.
            if (!object.Equals(In_Window, null))
            {
                In_Window.Width = New_Width;
                In_Window.Height = New_Height;
            }
            return (new System.Windows.Size(New_Width, New_Height));
        }
        /// <summary>
        /// Same calculation as TransferWindowSize, for a NavigationWindow.
        /// </summary>
        public static System.Windows.Size TransferWindowSizeN(System.Windows.Navigation.NavigationWindow In_Window, double Width, double Height)
        {
            DisplayMulti = 0.95;
            double New_Height = (double)((SystemParameters.WorkArea.Height / 2160.0 * Height * DisplayMulti));
            double New_Width = (double)((New_Height * (Width / Height)));
            if (New_Width > SystemParameters.WorkArea.Width)
            {
                double Ratio = (double)((SystemParameters.WorkArea.Width / New_Width));
                New_Width *= Ratio;
                New_Height = (double)(New_Width / (Width / Height));
            }
            if (!object.Equals(In_Window, null))
            {
                In_Window.Width = New_Width;
                In_Window.Height = New_Height;
            }
            return (new System.Windows.Size(New_Width, New_Height));
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (!object.Equals(In_Window, null))
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // A position of (0, 0) is taken as a request to center, and any other pair is
                // applied as given.
                if (In_Left == 0.0 && In_Top == 0.0)
                {
                    // ActualWidth and ActualHeight stay 0 until the window has been laid out, so the
                    // set Width and Height are used before that.
                    double Temp_Width = In_Window.ActualWidth > 0 ? In_Window.ActualWidth : In_Window.Width;
                    double Temp_Height = In_Window.ActualHeight > 0 ? In_Window.ActualHeight : In_Window.Height;
                    // Width and Height are NaN when never set, so an unsized and unlaid window
                    // keeps its position.
                    if ((!double.IsNaN(Temp_Width) && !double.IsNaN(Temp_Height)))
                    {
                        // On a 1920x1040 work area, an 878x494 window gets Left 521 and Top 273.
                        In_Window.Left = (double)((SystemParameters.WorkArea.Width - (double)(Temp_Width)) / 2);
                        In_Window.Top = (double)((SystemParameters.WorkArea.Height - (double)(Temp_Height)) / 2);
                    }
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }
    /// <summary>
    /// Each static field holds at most one running watcher, and every watcher listens on the same
    /// registry key for the value name passed in.
    /// </summary>
    internal static class C_WatcherHandler
    {
        static System.Management.ManagementEventWatcher Reg_Mode_SIF_Watcher;
        static System.Management.ManagementEventWatcher Reg_File_SIF_Watcher;

        public delegate void Delegate_EventWatcher(object sender, System.Management.EventArrivedEventArgs e);

        /// <summary>
        /// Doubles backslashes and escapes single quotes so the value stays inside a quoted WQL
        /// string. Null returns null, which the string concatenation turns into empty text.
        /// </summary>
        private static string EscapeWql(string Value)
        {
            if (Value == null)
            {
                return null;
            }
            return Value.Replace(@"\", @"\\").Replace("'", @"\'");
        }

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun, string ValueName)
        {
            // MethodInfo.ToString gives the full signature, starting with the return type, so the
            // checks below search for the name anywhere in that text.
            string Target_Mehod = Convert.ToString(In_CallbackFun.Method);

            // The two checks are independent, so a name containing both strings would fill both
            // slots.
            if (Target_Mehod.IndexOf("Analyze_Sataus_SIF_EventWatcher") > -1)
            {
                if (Reg_Mode_SIF_Watcher == null)
                {
                    string Path3 = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data";
                    // The key path's backslashes are doubled for the WQL string literal.
                    string NewPath = Path3.Replace(@"\", @"\\");
                    Reg_Mode_SIF_Watcher = new System.Management.ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent " +
                                    "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                    @"AND KeyPath = '" + NewPath + "' " +
                                    "AND ValueName = '" + EscapeWql(ValueName) + "'");
                    Reg_Mode_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun);
                    // EventArrived is raised on a background thread, so a callback that touches
                    // WPF elements has to go through the Dispatcher.
                    Reg_Mode_SIF_Watcher.Start();
                }
                else
                {
                    // The old watcher is stopped and disposed before the new one is made, so only
                    // the latest callback and value name stay attached.
                    Reg_Mode_SIF_Watcher.Stop();
                    Reg_Mode_SIF_Watcher.Dispose();
                    Reg_Mode_SIF_Watcher = null;
                    string Path3 = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data";
                    string NewPath = Path3.Replace(@"\", @"\\");
                    Reg_Mode_SIF_Watcher = new System.Management.ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent " +
                                    "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                    @"AND KeyPath = '" + NewPath + "' " +
                                    "AND ValueName = '" + EscapeWql(ValueName) + "'");
                    Reg_Mode_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun);
                    Reg_Mode_SIF_Watcher.Start();
                }
            }
            // Same create-or-replace steps as above, for the second slot.
            if (Target_Mehod.IndexOf("Current_File_EventWatcher") > -1)
            {
                if (Reg_File_SIF_Watcher == null)
                {
                    string Path3 = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data";
                    string NewPath = Path3.Replace(@"\", @"\\");
                    Reg_File_SIF_Watcher = new System.Management.ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent " +
                                    "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                    @"AND KeyPath = '" + NewPath + "' " +
                                    "AND ValueName = '" + EscapeWql(ValueName) + "'");
                    Reg_File_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun);
                    Reg_File_SIF_Watcher.Start();
                }
                else
                {
                    Reg_File_SIF_Watcher.Stop();
                    Reg_File_SIF_Watcher.Dispose();
                    Reg_File_SIF_Watcher = null;
                    string Path3 = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Smart Image Finder\Data";
                    string NewPath = Path3.Replace(@"\", @"\\");
                    Reg_File_SIF_Watcher = new System.Management.ManagementEventWatcher("SELECT * FROM RegistryValueChangeEvent " +
                                    "WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                    @"AND KeyPath = '" + NewPath + "' " +
                                    "AND ValueName = '" + EscapeWql(ValueName) + "'");
                    Reg_File_SIF_Watcher.EventArrived += new System.Management.EventArrivedEventHandler(In_CallbackFun);
                    Reg_File_SIF_Watcher.Start();
                }
            }
        }
        /// <summary>
        /// Matching uses IndexOf == 0, so MethodName must start with the method name, for example
        /// the bare method name. A MethodInfo.ToString text begins with the return type and would
        /// match neither branch.
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            // Only one slot is released per call, and an empty slot makes the call do nothing.
            if (MethodName.IndexOf("Analyze_Sataus_SIF_EventWatcher") == 0)
            {
                if (Reg_Mode_SIF_Watcher != null)
                {
                    Reg_Mode_SIF_Watcher.Stop();
                    Reg_Mode_SIF_Watcher.Dispose();
                    Reg_Mode_SIF_Watcher = null;
                }
            }
            else if (MethodName.IndexOf("Current_File_EventWatcher") == 0)
            {
                if (Reg_File_SIF_Watcher != null)
                {
                    Reg_File_SIF_Watcher.Stop();
                    Reg_File_SIF_Watcher.Dispose();
                    Reg_File_SIF_Watcher = null;
                }
            }
        }
    }
}

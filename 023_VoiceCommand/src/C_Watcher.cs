/*
 * Starts and stops WMI event subscriptions for process start, process stop, USB device changes and
 * power events, holding at most one ManagementEventWatcher of each kind in static fields.
 * StartWatcher picks the subscription from the callback method's name, and StopWatcher uses the
 * same name matching to dispose the watcher of that kind. Two helpers read event payloads: one
 * pulls a VID/PID string out of a USB event, the other maps a power event's EventType to
 * PowerEventType.
 */
using System;
using System.Management;

namespace VoiceCommand
{
    public static class C_Watcher
    {
        /// <summary> USB Guid </summary>
        private static readonly Guid GUID_DEVCLASS_USB = new Guid("{36fc9e60-c465-11cf-8056-444553540000}");
        /// <summary> 委派的 Application 啟動監控 </summary>
        private static ManagementEventWatcher Watcher_ProcessStartTrace = null;
        /// <summary> 委派的 Application 關閉監控 </summary>
        private static ManagementEventWatcher Watcher_ProcessStopTrace = null;
        /// <summary> 委派的 USB 監控 </summary>
        private static ManagementEventWatcher USBEventWatcher = null;
        /// <summary> 委派的 Power 監控 </summary>
        private static ManagementEventWatcher PowerEventWatcher = null;

        /// <summary>
        /// 監控事件回呼
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        /// <summary>
        /// 啟動監控
        /// </summary>
        /// <param name="In_CallbackFun"></param>
        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            // MethodInfo.ToString gives the signature, such as "Void
            // OnUSBEventWatcher(System.Object, ...)". The method name must therefore contain one
            // of the four keywords below, and a name with none starts nothing. Stopping first
            // means a second start of the same kind disposes the earlier watcher instead of
            // leaving it running.
            string fName = Convert.ToString(In_CallbackFun.Method);
            StopWatcher(fName);
            if (fName.IndexOf("ProcessStartTrace") > -1)
            {
                Watcher_ProcessStartTrace = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_ProcessStartTrace"));
                Watcher_ProcessStartTrace.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                Watcher_ProcessStartTrace.Start();
            }
            else if (fName.IndexOf("ProcessStopTrace") > -1)
            {
                Watcher_ProcessStopTrace = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_ProcessStopTrace"));
                Watcher_ProcessStopTrace.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                Watcher_ProcessStopTrace.Start();
            }
            else if (fName.IndexOf("USBEventWatcher") > -1)
            {
                // WITHIN 1 asks WMI to poll every second, so USB changes can arrive up to about a
                // second late; __InstanceOperationEvent covers creation, deletion and modification
                // alike.
                USBEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'"));
                USBEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                USBEventWatcher.Start();
            }
            else if (fName.IndexOf("PowerEventWatcher") > -1)
            {
                PowerEventWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_PowerManagementEvent"));
                PowerEventWatcher.EventArrived += new EventArrivedEventHandler(In_CallbackFun);
                PowerEventWatcher.Start();
            }
        }

        /// <summary>
        /// 關閉監控
        /// </summary>
        public static void StopWatcher(string MethodName)
        {
            // At most one watcher is disposed per call; when the named kind's watcher is already
            // null, nothing is stopped.
            if (MethodName.IndexOf("ProcessStartTrace") > -1 && Watcher_ProcessStartTrace != null)
            {
                Watcher_ProcessStartTrace.Stop();
                Watcher_ProcessStartTrace.Dispose();
                Watcher_ProcessStartTrace = null;
            }
            else if (MethodName.IndexOf("ProcessStopTrace") > -1 && Watcher_ProcessStopTrace != null)
            {
                Watcher_ProcessStopTrace.Stop();
                Watcher_ProcessStopTrace.Dispose();
                Watcher_ProcessStopTrace = null;
            }
            else if (MethodName.IndexOf("USBEventWatcher") > -1 && USBEventWatcher != null)
            {
                USBEventWatcher.Stop();
                USBEventWatcher.Dispose();
                USBEventWatcher = null;
            }
            else if (MethodName.IndexOf("PowerEventWatcher") > -1 && PowerEventWatcher != null)
            {
                PowerEventWatcher.Stop();
                PowerEventWatcher.Dispose();
                PowerEventWatcher = null;
            }
        }

        /// <summary>
        /// 取得USB PNP 設備 文字
        /// </summary>
        /// <param name="In_EventArrivedEventArgs"></param>
        /// <returns>USB裝置的唯一ID(完整)</returns>
        public static string GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            using (ManagementBaseObject mo = In_EventArrivedEventArgs.NewEvent["TargetInstance"] as ManagementBaseObject)
            {
                // Dependent holds the device's object path as text, and the code takes the device
                // ID that follows a doubled backslash in it.
                object _Dependent = mo["Dependent"];
                if (_Dependent != null)
                {
                    string _Dependent_Str = _Dependent.ToString();
                    int InStar = -1;
                    InStar = _Dependent_Str.IndexOf(@"\\VID");
                    if (InStar > -1)
                    {
                        // Example trace. Text ending in USB\\VID_1234&PID_5678\\ABC" keeps
                        // VID_1234&PID_5678\\ABC" from VID onward, and Trim drops the closing
                        // quote. The & search starts at 9, so it passes the & at index 8 and finds
                        // no other. The backslash search stops at index 17, leaving
                        // VID_1234&PID_5678.
                        _Dependent_Str = _Dependent_Str.Remove(0, InStar + 2);
                        _Dependent_Str = _Dependent_Str.Trim('"');
                        InStar = _Dependent_Str.IndexOf("&", 9);
                        if (InStar > -1) { _Dependent_Str = _Dependent_Str.Remove(InStar); }
                        InStar = _Dependent_Str.IndexOf(@"\", 9);
                        if (InStar > -1) { _Dependent_Str = _Dependent_Str.Remove(InStar); }
                    }
                    // With no \\VID marker the whole Dependent text comes back unchanged; an empty
                    // result means Dependent was missing or only white space.
                    if (!String.IsNullOrWhiteSpace(_Dependent_Str))
                    {
                        return _Dependent_Str;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 取得電源管理事件類型
        /// </summary>
        /// <param name="In_EventArrivedEventArgs"></param>
        /// <returns></returns>
        public static PowerEventType GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEventType PowerType = PowerEventType.Unknow;
            using (ManagementBaseObject mo = In_EventArrivedEventArgs.NewEvent)
            {
                // The result is whatever TryParse writes to its out parameter: the parsed value,
                // or the enum's zero value when parsing fails. A numeric string parses even when
                // no named member has that number.
                Enum.TryParse(Convert.ToString(mo["EventType"]), true, out PowerType);
            }
            return PowerType;
        }
    }
}

/*
 * Reads WMI event data that arrives through EventArrivedEventArgs handlers. GetUSBPNPDeviceID
 * takes the Dependent path of an event's target instance and pulls a VID/PID identifier out of it.
 * GetPowerEventType maps a power event's numeric EventType onto PowerEvent, whose values are those
 * codes. The delegate type has the handler shape these readers work with.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime;
using System.Windows.Interop;

namespace UC_Coreliquid
{
    public enum PowerEvent
    {
        Unknow=0,
        // 系統進入暫停 Power Saving or Sleep Mode
        EnteringSuspend= 4,
        // Power saving or Sleep Mode exit
        ResumeFromSuspend =7,
        //  regular power status change, including power plug or unplug of the computer. Subscribers follow this system event to detect the power status change of the computer such as changing GUI icons to show it
        PowerStatusChange = 16,
        OEMEvent=17,

        // 有系統排程自行退出Sleep
        ResumeAutomatic=24,
    }

    public enum ShutdownEvent
    {
        Unknow = 39321,
        LogOff =0, // 登出
        ShutdownOrReboot=1 // 系統關機 或 Reboot
    }

    public static class C_Watcher
    {
        /// <summary>
        /// It has the same shape as the WMI EventArrivedEventHandler, so a handler can receive
        /// events and pass their arguments to the readers below.
        /// </summary>
        public delegate void Delegate_EventWatcher(Object sender, EventArrivedEventArgs e);

        public static void StartWatcher(Delegate_EventWatcher In_CallbackFun)
        {
            StopWatcher(Convert.ToString(In_CallbackFun.Method));
        }

        public static void StopWatcher(String MethodName)
        {
        }

        public static String GetUSBPNPDeviceID(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            using (ManagementBaseObject targetInstance = (In_EventArrivedEventArgs.NewEvent["TargetInstance"]) as ManagementBaseObject)
            {
                if (targetInstance["Dependent"] != null)
                {
                    String tmpStr = targetInstance["Dependent"].ToString();
                    // Cutting through the two backslashes before VID leaves the identifier at the
                    // start of the string. With no match, the whole Dependent text is returned if
                    // it is not blank. An empty string is returned when Dependent is null.
                    int Findpos = tmpStr.IndexOf(@"\\VID");
                    if (Findpos > -1)
                    {
                        tmpStr = tmpStr.Remove(0, Findpos + 2);
                        tmpStr = tmpStr.Trim('\"');
                        // Searching from index 9 skips the separator right after VID_xxxx, so
                        // VID_1234&PID_5678&MI_00 is cut to VID_1234&PID_5678. The backslash cut
                        // then drops any trailing instance part.
                        Findpos = tmpStr.IndexOf(value: @"&", startIndex: 9);
                        if (Findpos > -1)
                        {
                            tmpStr = tmpStr.Remove(Findpos);
                        }
                        Findpos = tmpStr.IndexOf(value: @"\", startIndex: 9);
                        if (Findpos > -1)
                        {
                            tmpStr = tmpStr.Remove(Findpos);
                        }
                    }
                    if (!String.IsNullOrWhiteSpace(tmpStr))
                    {
                        return tmpStr;
                    }
                }
            }
            return "";
        }
        public static PowerEvent GetPowerEventType(EventArrivedEventArgs In_EventArrivedEventArgs)
        {
            PowerEvent tmpPowerEvent = PowerEvent.Unknow;
            using (ManagementBaseObject targetInstance_P = In_EventArrivedEventArgs.NewEvent)
            {
                // Enum.TryParse also accepts numeric strings, so "7" gives ResumeFromSuspend, and
                // numbers the enum does not define come through as raw values. A missing or
                // unparsable value leaves Unknow, the zero default.
                Enum.TryParse(Convert.ToString(targetInstance_P["EventType"]), true, out tmpPowerEvent);
            }

            return tmpPowerEvent;
        }


    }
}

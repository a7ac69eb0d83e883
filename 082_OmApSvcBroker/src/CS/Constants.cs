/*
 * Shared window-message and power-broadcast values. The close-window id comes from registering the
 * name "CloseWindow", and every process that registers that name gets the same id.
 */
using System.Security.Policy;

namespace OmApSvcBroker.CS
{
    public class Constants
    {
         public static uint __WM_SENDER_CloseWindow__ = NativeMethods.RegisterWindowMessage("CloseWindow");
         public static uint __WM_POWERBROADCAST__ = 0x218;
         public static int PBT_APMSUSPEND = 4;
         public static int PBT_APMRESUMEAUTOMATIC = 18; //喚醒
        public static int PBT_APMRESUMESUSPEND = 7; 
        public static int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
    }
}

/*
 * Exchanges short ANSI text requests with a local named pipe to read and write firmware settings.
 * A query has the form root\\WMI:Q:<class>:<instance>:<index> and its reply is an integer in text.
 * A set request appends :<value> after the index, and its reply is not read. LoadDevicePowerState
 * combines two device queries into one number, LoadWMIValue reads one index from one of three
 * classes, and SetWMIValue reads, alters and writes back selected bits. Each call allocates its
 * own unmanaged buffers, and these methods share no state.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace API_Base_Module
{
    class SCM
    {
        public enum ControlType
        {
            TurboBattery = 0,
            TouchPad,
            WebCam,
            WLAN,
            BlueTooth,
            DeviceKey,
            SCM_Install,
            Graphics_switch,
            S5_Wakeup_time,
            Keyboard_Lock,
            ECO_switch,
            Set_Volume,
        }
        #region Control Device Power
        static IMediaRadioManager WLanIMediaRadioManager;
        static IMediaRadioManager BluetoothIMediaRadioManager;
        /// <summary>
        /// Sends one request and receives one reply in a single call. The timeout of 0 passed
        /// everywhere in this class means the pipe's default wait.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CallNamedPipe(
        String lpNamedPipeName,   // 命名管道名称
        IntPtr lpInBuffer,        // 写入输出缓存
        UInt32 nInBufferSize,     // 写入缓存长度
        IntPtr lpOutBuffer,       // 输出缓存
        UInt32 nOutBufferSize,    // 输出缓存长度
        out UInt32 lpBytesRead,   // 实际读取的字节数
        UInt32 nTimeOut
        );

        // 读电源控制位
        internal static int LoadDevicePowerState() //切換開關狀態
        {
            // Queries the Device class at index 0 and then at index 2, and returns the first value
            // plus the second shifted left by 8. For example, replies "3" and "5" give 3 + (5 <<
            // 8) = 1283. If the first reply is missing or is not an integer, the result is -1. If
            // only the second fails, TryParse sets res to 0 and the first value is returned alone.
            int idx = 0;
            int sp = 0;
            try
            {

                uint bytesRead = 0;

                idx = 0;
                
                bool result = false;

                string tmpInstance = "root\\WMI:Q:MSI_Device:Device:" + idx.ToString();
                // StringToHGlobalAnsi adds a terminating null, which is why the length sent is the
                // string length plus one. Both buffers are unmanaged and must be released with
                // FreeHGlobal.
                IntPtr classname = Marshal.StringToHGlobalAnsi(tmpInstance);
                // The same 360-byte size is passed as the output buffer length on every pipe call,
                // so the allocation and that argument must change together.
                IntPtr readBuffer = Marshal.AllocHGlobal(360);
                int doFlag = 0;
                // Up to 10 attempts with no delay between them. The reply buffer is read only if
                // an attempt succeeded.
                while (!result && doFlag < 10)
                {
                    doFlag++;
                    result = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(tmpInstance.Length + 1), readBuffer, 360, out bytesRead, 0);
                }
              
                string str = result ? Marshal.PtrToStringAnsi(readBuffer) : null;
                Marshal.FreeHGlobal(classname);
                Marshal.FreeHGlobal(readBuffer);

                int res = 0;
                if (int.TryParse(str, out res))
                {
                    // support
                    sp = (int)res;

                    // value

                    idx = 2;

                    tmpInstance = "root\\WMI:Q:MSI_Device:Device:" + idx.ToString();
                    classname = Marshal.StringToHGlobalAnsi(tmpInstance);
                    readBuffer = Marshal.AllocHGlobal(360);
                    doFlag = 0;
                    result = false;
                    while (!result && doFlag < 10)
                    {
                        doFlag++;
                        result = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(tmpInstance.Length + 1), readBuffer, 360, out bytesRead, 0);
                    }
                    string str2 = result ? Marshal.PtrToStringAnsi(readBuffer) : null;
                    Marshal.FreeHGlobal(classname);
                    Marshal.FreeHGlobal(readBuffer);

                    int.TryParse(str2, out res);

                    sp += res << 8;
                }
                else
                {
                    return -1;
                }
            }
            catch (ManagementException e)
            {
                return -1;
            }
            return sp;
        }

        // 读取控制位

        public static int LoadWMIValue(string WMIClass, int index)
        {
            // Returns the integer reply for one index of the Device, System or Software class. It
            // returns -1 when the pipe never answers or the reply is not an integer. Any other
            // class name leaves the request empty, so only the terminating byte is sent.
            int value = -1;
            try
            {
                uint bytesRead = 0;

                string instanceClass = "";
                if (WMIClass == "MSI_Device")
                {
                    instanceClass = "root\\WMI:Q:MSI_Device:Device:" + index.ToString();
                }
                else if (WMIClass == "MSI_System")
                {
                    instanceClass = "root\\WMI:Q:MSI_System:System:" + index.ToString();
                }
                else if (WMIClass == "MSI_Software")
                {
                    instanceClass = "root\\WMI:Q:MSI_Software:Software:" + index.ToString();
                }
                
                IntPtr classname = Marshal.StringToHGlobalAnsi(instanceClass);
                IntPtr readBuffer = Marshal.AllocHGlobal(360);
                bool result = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(instanceClass.Length + 1), readBuffer, 360, out bytesRead, 0);
                // One attempt plus up to six retries 500 ms apart, so an absent pipe costs about 3
                // seconds before -1 is returned.
                for (int i = 0; !result && i < 6; i++)
                {
                    Thread.Sleep(500);
                    result = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(instanceClass.Length + 1), readBuffer, 360, out bytesRead, 0);
                }
                if (result)
                {
                    string str = Marshal.PtrToStringAnsi(readBuffer);
                    Marshal.FreeHGlobal(classname);
                    Marshal.FreeHGlobal(readBuffer);

                    int res = 0;
                    if (int.TryParse(str, out res))
                    {
                        value = res;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (ManagementException e)
            {
            }
            return value;
        }

        /// <summary>
        /// Builds a set request from CT and sends it once, ignoring the reply. Webcam reads Device
        /// index 0, then sets bit 1 when OnOff is true and clears it otherwise. Graphics_switch
        /// reads System index 4, clears bits 0-1 and sets bit 0, whatever OnOff is. S5_Wakeup_time
        /// writes 2 to System index 2 without reading first. Any other CT leaves deviceClass empty,
        /// so nothing is sent, and a failed read returns before any write.
        /// </summary>
        internal static void SetWMIValue(string CT, bool OnOff, int int_Volume = 0)
        {
            int OriValue = 0;
            int index = -1;
            int cmdType = -1;
            
            string deviceClass = "";
            switch (CT)
            {
                case "Webcam":
                    index = 0;
                    deviceClass = "Device";
                    OriValue = LoadWMIValue("MSI_Device", index);
                    if (OriValue == -1)
                    {
                        return;
                    }
                    if(OnOff)
                    {
                        OriValue |= 0x02;
                    }
                    else
                    {
                        // Masking with 0xFD clears bit 1 and also drops everything above bit 7:
                        // 0x07 becomes 0x05, and 0x107 also becomes 0x05.
                        OriValue &= 0xFD;
                    }
                    break;

                case "Graphics_switch":
                    index = 4;
                    deviceClass = "System";
                    OriValue = LoadWMIValue("MSI_System", index);
                    if (OriValue == -1)
                    {
                        return;
                    }
                    // Example: 0x0E becomes 0x0C after the mask and 0x0D after the OR.
                    OriValue &= 0xFC;
                    OriValue |= 0x01;
                    break;

                case "S5_Wakeup_time":
                    index = 2;
                    deviceClass = "System";
                    OriValue = 2;
                    break;               
            }            

            try
            {
                if (deviceClass != "")
                {
                    uint bytesRead = 0;
                    // For Webcam switched on with a read value of 5, the request ends in
                    // Device:0:7.
                    string instance = "root\\WMI:S:MSI_" + deviceClass + ":" + deviceClass + ":" + index.ToString() + ":"  + OriValue.ToString();
                    IntPtr classnamePtr = Marshal.StringToHGlobalAnsi(instance);
                    IntPtr readBuffer = Marshal.AllocHGlobal(360);

                    CallNamedPipe("\\\\.\\pipe\\simple", classnamePtr,
                        (uint)(instance.Length + 1), readBuffer, 360, out bytesRead, 0);
                    Marshal.FreeHGlobal(classnamePtr);
                    Marshal.FreeHGlobal(readBuffer);
                }
            }
            catch
            {

            }
        }


        #endregion Control Device Power
    }
}

/*
 * Talks to a HID device found by its fixed VID and PID through HID_Basic, keeping two handles that
 * Init opens. GetDeviceName reads the device's product string, and CloseDevice releases both
 * handles, resetting them to zero. Both need a successful Init first.
 */
using PelravelHid;

using System;
using System.Text;

namespace API_Coreliquid
{
    //P13 透過HID通訊
    internal class Class_P13_Coreliquid
    {
        public const ushort VID = 13251;
        public const ushort PID = 3586;
        // ── 控制命令間隔 ──────────────────────
        private const int DelayEachCommand = 10;
        //初始化
        public bool Init(ushort idevicenum = 1)
        {
            // The second handle is opened only if the first succeeded, and Init reports success
            // only when both are non-zero.
            device = HID_Basic.openMyDevice_Read(VID, PID, 1, 0, idevicenum);
            if (device != IntPtr.Zero)
            {
                device_Input = HID_Basic.openMyDevice_Read(VID, PID, 1, 0, idevicenum);
            }
            return (device != IntPtr.Zero) && (device_Input != IntPtr.Zero);
        }
        //取得裝置名稱
        public string GetDeviceName()
        {
            //確認裝置
            if (device != IntPtr.Zero && device != null)
            {
                byte[] PW = new byte[255];
                // The product string is read as UTF-16 into a NUL-filled buffer, whose trailing
                // NULs are trimmed; a missing handle or a zero result gives an empty string.
                if (HID_Basic.GetProductString(device, PW, 255) > 0)
                    return Encoding.Unicode.GetString(PW).TrimEnd('\0');
            }
            return string.Empty;
        }
        //關閉裝置
        public bool CloseDevice()
        {
            int value = 0;
            if (device_Input != IntPtr.Zero && device_Input != null)
            {
                value = HID_Basic.CloseDevice(device_Input);
                device_Input = IntPtr.Zero;
            }
            if (device != IntPtr.Zero && device != null)
            {
                value = HID_Basic.CloseDevice(device);
                device = IntPtr.Zero;
            }
            // value holds the result of the last close performed, so with no open handle the
            // method returns false.
            return value == 1;
        }

        private IntPtr device = IntPtr.Zero;
        private IntPtr device_Input = IntPtr.Zero;
        public string jsontext = string.Empty;
    }
}

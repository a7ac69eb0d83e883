/*
 * Drives a USB knob device with a small screen through two channels: imported native calls for
 * most commands, and a raw HID feature report for text overlays. Init opens the device and starts
 * a listener thread that waits on device events, records a registry value, and raises the static
 * press and knob events on a separate handler thread. An interlocked gate lets only one handler
 * run at a time. The SwitchMode methods abort whatever display loop is in Thread_Main and start
 * another: screen saver, animation, countdown timer or hardware monitor. The display loops draw
 * numbers onto JPEG backgrounds with GDI+, save the result as a new JPEG file, then read that file
 * back and push its bytes to the screen. CurrentHWMonitor, CurrentWeather and
 * Dictionary_HWMonitorSwitch are public and are read again on every pass of the monitor loop, so
 * changes to them show up on the next page that uses them.
 */
namespace KnobController
{
    using CorpImageLogic;
    using PelravelHid;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Management;
    using System.Media;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// One instance owns three threads: the display loop in Thread_Main, the event listener in
    /// Thread_InputEvent and the latest event handler. Its native and HID helpers are static, so
    /// they can be called without an instance but share the one device handle that the native
    /// library keeps.
    /// </summary>
    public class Class_KC013_Control
    {
        /// <summary>
        /// The same vendor and product ID pair feeds the native open call and the HID lookups in
        /// iD_USB_show_info and the reconnect check. Changing one without the others would make the
        /// two channels look for different devices.
        /// </summary>
        private const ushort VID_KC013 = 0x1462;
        private const ushort PID_KC013 = 0xB931;


        /// <summary>
        /// Holds the one running display loop. Each SwitchMode method calls StopThread to abort it
        /// before storing a new thread here, so only one loop draws to the screen at a time.
        /// </summary>
        private Thread Thread_Main;
        /// <summary>
        /// Thread running Monitor_InputEventHandler. StartInputEventHandler aborts and replaces it,
        /// and StopInputEventHandler and the finalizer abort it.
        /// </summary>
        private Thread Thread_InputEvent;
        private ThreadStart ThreadStart_InputEvent;

        // 事件點擊處理
        Thread Thread_EventTaskExecutor = null;

        /// <summary>
        /// Raised on a handler thread with the boxed int 0 as sender and null arguments, while
        /// Lock_SwitchToMenu is held.
        /// </summary>
        public static event EventHandler Event_ShortPress;

        /// <summary>
        /// Raised like Event_ShortPress, but with the boxed int 1 as sender.
        /// </summary>
        public static event EventHandler Event_LongPress;

        /// <summary>
        /// Raised with the boxed byte at offset 4 of the event buffer as sender, so subscribers
        /// read the encoder value by unboxing a byte, not an int.
        /// </summary>
        public static event EventHandler Event_Knob;


        /// <summary>
        /// Result codes returned by every imported call and by the managed wrappers. The members
        /// count up from 0 in declaration order, so inserting or reordering one would shift every
        /// numeric value the native library returns.
        /// </summary>
        public enum iD_ret
        {
            NO_ERR = 0,      //!< No error
            ERR_NO_MEM,      //!< No memory in the system or device
            ERR_DEVICE_NOT_FOUND,//!< Device cannot be found
            ERR_DEVICE_NOT_OPEN, //!< Device is not opened yet
            ERR_DEVICE_ALREADY_OPENED,//!< Device has already been opened
            ERR_DEVICE_NOT_EXIST,//!< Device is no longer exist
            ERR_INVALID_PARAMETER,//!< Invalid parameter is used
            ERR_TIMEOUT,     //!< Operation timeout
            ERR_TRANSFER_FAILED,//!< Data transfer failed
            ERR_INCORRECT_CHECKSUM,//!< check sum is not correct
        };


        public enum update_firmware_t
        {
            FW_LD = 0,       //!< Loader
            FW_AP1,          //!< Application 1
            FW_AP2           //!< Application 2
        };

        /// <summary>
        /// Passed as-is to iD_USB_clean_image_file to choose which stored files to erase. FT_ALL
        /// has the value 3.
        /// </summary>
        public enum file_type
        {
            FT_BOOTING_UP_ANIMATION = 0,  //!< booting up animation
            FT_INFO_IMAGE,                //!< information image
            FT_CUSTOMIZED_ANIMATION,      //!< customized animation
            FT_ALL,                       //!< all files
        };

        public enum color_order_t
        {
            CO_RGB565 = 0,   //!< rgb 16-bit
            CO_RGB888,       //!< rgb 24-bit
        };

        /// <summary>
        /// Compared with byte 0 of a wait-event buffer. The values are 0x00, 0x03 and 0x04, not
        /// consecutive, so each must stay equal to what the device sends. EVT_UPLOAD_PERCENTAGE is
        /// also written as byte 0 of the iD_USB_show_info report.
        /// </summary>
        public enum USB_EVT_t
        {
            EVT_BUTTON = 0x00,         //!< button pressed event
            EVT_UPLOAD_PERCENTAGE = 0x03,    //!< screen update get finished
            EVT_ENCODER = 0x04,              //!< rotary event
        };


        [StructLayout(LayoutKind.Sequential)]
        public struct USB_event_button
        {
            byte[] pressed_type;
        }

        //按健類型
        public enum btn_pressed_t
        {
            BTNPR_SHORT = 0,
            BTNPR_LONG = 1
        };

        public enum enc_dir_t
        {
            ENCDIR_CCW = 0,
            ENCDIR_CW = 1
        };

        /// <summary>
        /// BTNST_UNCHANGED is set to -1, so BTNST_RELEASED and BTNST_PRESSED become 0 and 1.
        /// </summary>
        public enum btn_state_t
        {
            BTNST_UNCHANGED = -1,
            BTNST_RELEASED,
            BTNST_PRESSED,
        };


        [StructLayout(LayoutKind.Sequential)]
        public struct USB_event_encoder
        {
            private byte direction;

            private sbyte[] button_state;
        };


        [StructLayout(LayoutKind.Sequential)]
        public struct USB_event_upload_percentage
        {
            private byte percentage;
        };


        [StructLayout(LayoutKind.Sequential)]
        public struct USB_event_user
        {
            byte event_type;
            private ushort data_len;

            private byte[] data_ptr;
        };

        /// <summary>
        /// One text element for iD_USB_show_info: its position, font index and RGB colour are
        /// copied byte for byte into the report, followed by str encoded as ASCII.
        /// </summary>
        public struct info_string
        {
            public byte x;
            public byte y;
            public byte font_idx;
            public byte r;
            public byte g;
            public byte b;

            public String str;  // This is now a pointer, so no size constraint here.
        }

        /// <summary>
        /// Read only by the weather page of Monitor_HWMonitor. Its Status picks the background
        /// image and its temperatures are drawn as numbers.
        /// </summary>
        public Weather_Data CurrentWeather = new Weather_Data();

        /// <summary>
        /// Read on every page of Monitor_HWMonitor. Nothing in this class writes to it, so values
        /// written to it from outside appear on the next pass.
        /// </summary>
        public HWMonitor_Data CurrentHWMonitor = new HWMonitor_Data();

        public byte ShowBootingOrCustomizedAnimation = 0x00;  // 0:booting up animation 1:customized animation

        //---------Use dll file to create method--------------

        // Constants
        const string DllPath = @"Lib\iD_BD_x86.dll";
        /// <summary>
        /// Every import shares the relative DLL path and the cdecl convention. The iD_ret returns
        /// are marshalled as the enum's underlying int.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_open_device(ushort VID, ushort PID, bool a);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_close_device();


        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_set_screen_brightness(byte percentage);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_set_led_strip_mode(byte[] cfg_ptr);


        /// <summary>
        /// Private. It is reached through the parameterless public iD_get_SDK_version, which
        /// supplies a 9-byte buffer.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        static extern void iD_get_SDK_version(byte[] out_ver);

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public static string SDK_version = "";


        /// <summary>
        /// Private. It is reached through the parameterless public overload, which supplies a
        /// 128-byte buffer and its length.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        static extern iD_ret iD_USB_get_USB_manufacturer_string(byte[] out_string, uint buf_len);


        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_get_USB_product_string(byte[] out_string, uint buf_len);

        /// <summary>
        /// Takes a whole encoded image file in memory plus its byte count. The string overload
        /// further down loads such a file from disk first.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_show_full_screen_image(byte[] fileBuffer, uint img_size);


        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_fill_color_on_screen(byte r, byte g, byte b);

        /// <summary>
        /// Private. Reached through the string overload, which encodes the folder path with
        /// Encoding.Default.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        static extern iD_ret iD_USB_update_booting_up_animation(byte[] folder_path);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_play_booting_up_animation(bool is_repeat);

        /// <summary>
        /// Private. Reached through the string overload, which encodes the path with
        /// Encoding.Default and passes the index unchanged.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        static extern iD_ret iD_USB_update_customized_animation(byte[] folder_path, byte index);

        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_play_customized_animation(byte index, bool is_repeat);


        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_clean_image_file(file_type type, uint info_img_idx);


        /// <summary>
        /// Blocks for up to timeout_ms and fills out_event. The listener reads byte 0 as the event
        /// type and byte 4 as the press type or encoder value.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern iD_ret iD_USB_wait_event(byte[] out_event, int timeout_ms);



        // Method to show info with string parameters
        public static iD_ret iD_USB_show_info(ushort img_idx, info_string[] info_str, byte info_str_num)
        {
            // info_str_num is a byte, so the "<= 0" test only catches 0. A count above the array
            // length is not rejected here; the later blocks check both the count and the length
            // before reading entries 1 and 2.
            if (info_str.Length == 0 || info_str_num <= 0)
                return iD_ret.ERR_INVALID_PARAMETER;
            // The 64-byte feature report is laid out as: byte 0 report type, byte 1 command, bytes
            // 2 and 3 the image index, byte 4 the count, then for each entry x, y, font, r, g, b
            // followed by its ASCII text and a zero byte. At most three entries are packed, and
            // the whole report must fit in 64 bytes.
            byte[] out_request = new byte[64];
            out_request[0] = (byte)USB_EVT_t.EVT_UPLOAD_PERCENTAGE;      //報告id
            out_request[1] = 0x10;                                          //錯誤id
            // The image index is split low byte first. For example, img_idx 0x0102 puts 0x02 in
            // byte 2 and 0x01 in byte 3.
            out_request[2] = (byte)(img_idx & 0xFF);
            out_request[3] = (byte)(img_idx >> 8 & 0xFF);
            out_request[4] = info_str_num;

            //第一組參數
            out_request[5] = info_str[0].x;
            out_request[6] = info_str[0].y;
            out_request[7] = info_str[0].font_idx;
            out_request[8] = info_str[0].r;
            out_request[9] = info_str[0].g;
            out_request[10] = info_str[0].b;
            // ASCII gives one byte per character, so str.Length also counts its bytes. The offsets
            // below depend on that. If any text runs past byte 63, Array.Copy throws and the
            // exception reaches the caller.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(info_str[0].str); // or another encoding
            Array.Copy(bytes, 0, out_request, 11, bytes.Length);

            //第二組參數
            if (info_str.Length > 1 && info_str_num > 1)
            {
                // The first entry's text ends at 11 + its length, and the terminator goes there.
                // For example, with "CPU" the text fills bytes 11 to 13, the zero goes in 14, the
                // second entry's six bytes fill 15 to 20, and its text starts at 21. A
                // single-entry report relies on the array starting as all zeros for its
                // terminator.
                out_request[(11 + info_str[0].str.Length)] = 0; //字串最後要補一個==0
                out_request[(11 + info_str[0].str.Length) + 1] = info_str[1].x;
                out_request[(11 + info_str[0].str.Length) + 2] = info_str[1].y;
                out_request[(11 + info_str[0].str.Length) + 3] = info_str[1].font_idx;
                out_request[(11 + info_str[0].str.Length) + 4] = info_str[1].r;
                out_request[(11 + info_str[0].str.Length) + 5] = info_str[1].g;
                out_request[(11 + info_str[0].str.Length) + 6] = info_str[1].b;
                bytes = System.Text.Encoding.ASCII.GetBytes(info_str[1].str); // or another encoding
                Array.Copy(bytes, 0, out_request, (11 + info_str[0].str.Length) + 7, bytes.Length);
            }

            //第三組參數
            if (info_str.Length > 2 && info_str_num > 2)
            {
                // The third entry's offset is the 11-byte head, plus the first text, plus the
                // second entry's 7 header bytes, plus the second text. For example, with "CPU" and
                // "45": 11 + 3 + 7 + 2 = 23 holds the terminator, x goes to 24, and the third text
                // starts at 30.
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length)] = 0; //字串最後要補一個==0
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 1] = info_str[2].x;
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 2] = info_str[2].y;
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 3] = info_str[2].font_idx;
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 4] = info_str[2].r;
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 5] = info_str[2].g;
                out_request[(11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 6] = info_str[2].b;
                bytes = System.Text.Encoding.ASCII.GetBytes(info_str[2].str); // or another encoding
                Array.Copy(bytes, 0, out_request, (11 + info_str[0].str.Length + 7 + info_str[1].str.Length) + 7, bytes.Length);
            }

            // The report goes out through a fresh HID handle rather than the native library. A
            // zero handle means no matching device was found, and the report is not sent.
            IntPtr readHandle = HID_Basic.openMyDevice_Overlapped(VID_KC013, PID_KC013, 0, 0, 1);
            if (readHandle == IntPtr.Zero)
            {
                return iD_ret.ERR_DEVICE_NOT_FOUND;
            }
            // Only a return of 1 from SetFeature counts as success. Any other value becomes
            // ERR_TRANSFER_FAILED.
            if (HID_Basic.SetFeature(readHandle, out_request, (ulong)out_request.Length) != 1)
            {
                return iD_ret.ERR_TRANSFER_FAILED;
            }
            return iD_ret.NO_ERR;
        }



        /// <summary>
        /// Feature switches looked up by exact key in Monitor_HWMonitor and Monitor_ScreenSaver.
        /// The monitor pages always appear in the loop's fixed order, whatever order the entries
        /// have here. A missing key throws KeyNotFoundException, which the monitor loop logs before
        /// starting its next pass.
        /// </summary>
        public Dictionary<string, bool> Dictionary_HWMonitorSwitch = new Dictionary<string, bool>
        {
            {"CPUFrequency",true },
            {"CPUTemperature",true},
            {"MEMFrequency",true},
            {"GPUClock",false},
            {"GPUUsage",false},
            {"Weather" ,false},
            {"Animate",true },
            {"GPUTemperature",true },
            {"CPUUsage",true },
            {"CPUFan",true },
            {"PUMPFan",true },
            {"GPUFan",true },
            {"Clock",false }
        };

        /// <summary>
        /// Temperatures are treated as Celsius: the Fahrenheit branch converts them with *9/5+32. A
        /// Status that is not one of the four known names, including the initial value, draws the
        /// BrokenClouds background.
        /// </summary>
        public class Weather_Data
        {
            public ushort ImageIndex = 0;
            public double CurrentTemperature = 999;
            public double MinTemperature = 0;
            public double MaxTemperature = 999;
            public string Status = "Hell";
        }
        /// <summary>
        /// Values are drawn as given, after only formatting. For example, CPUFrequency 4500 is
        /// divided by 1000 and shown as "4.50". A CPUFan or PUMPFan of 0 is drawn in red.
        /// </summary>
        public class HWMonitor_Data
        {

            public int CPUTemperature = 0;

            public int MEMFrequency = 0;

            public int CPUFrequency = 4500;

            public int GPUClock = 0;

            public int GPUUsage = 0;

            public int GPUTemperature = 0;

            public int CPUUsage = 0;

            public int CPUFan = 0;

            public int PUMPFan = 0;

            public int GPUFan = 0;
        }




        /// <summary>
        /// Does no device work. Init must be called to open the device and start listening.
        /// </summary>
        public Class_KC013_Control()
        {
        }

        /// <summary>
        /// Aborts the listener and the display loop when the object is finalized. The handler
        /// thread is not stopped here.
        /// </summary>
        ~Class_KC013_Control()
        {
            StopInputEventHandler();
            StopThread();
        }
        /// <summary>
        /// A gate for the event handlers: 0 means idle and 1 means a handler is running. The
        /// listener sets it with Interlocked.Exchange and starts a handler only if the old value
        /// was 0. The handler sets it back to 0 after raising its event, so events that arrive in
        /// between are dropped, not queued. The field is static, so the gate is shared by every
        /// instance.
        /// </summary>
        static int Interlocked_SwitchToMenu = 0;
        /// <summary>
        /// A boxed int used only as a lock object, one per instance, around each event invocation.
        /// </summary>
        object Lock_SwitchToMenu = 0;
        /// <summary>
        /// Loops without end on the listener thread. Each wait result is handled as follows: NO_ERR
        /// dispatches the event, ERR_DEVICE_NOT_OPEN tries to reconnect, and any other code,
        /// including ERR_TIMEOUT, pauses for one second before waiting again.
        /// </summary>
        private void Monitor_InputEventHandler()       
        {
            // One buffer is reused for every wait, so each event overwrites the previous one.
            byte[] out_event = new byte[256];
            // With a 10000 ms timeout, an idle device returns to the loop about every ten seconds.
            int timeout_ms = 10000;
            while (true)
            {
                // The empty catch swallows any error in one pass so listening continues. A
                // ThreadAbortException from StopInputEventHandler is raised again by the runtime
                // at the end of that catch, which is what ends this thread.
                try
                {
                    iD_ret ret = iD_USB_wait_event(out_event, timeout_ms);
                    if (out_event == null || out_event.Length < 5)
                    {
                        break;
                    }
                    if (ret == iD_ret.NO_ERR)
                    {
                        /// - Button
                        if (out_event[0] == (byte)USB_EVT_t.EVT_BUTTON)
                        {
                            // For button events, byte 4 holds the press type from btn_pressed_t.
                            if (out_event[4] == (byte)btn_pressed_t.BTNPR_SHORT)
                            {
                                // A short press is dispatched only when this call moves the gate
                                // from 0 to 1. If the gate is already 1, the press is ignored.
                                if (Interlocked.Exchange(ref Interlocked_SwitchToMenu, 1) == 0)
                                {
                                    // The previous handler's last step is to reset the gate, so by
                                    // the time the gate is won, that handler has already raised
                                    // its event and is at most exiting.
                                    if (Thread_EventTaskExecutor != null)
                                    {
                                        Thread_EventTaskExecutor.Abort();
                                    }
                                    // Every dispatched input writes IsHWMonitor = 2 before its
                                    // event is raised. SwitchMode_HWMonitor writes 1, so the value
                                    // records which of the two happened last.
                                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "IsHWMonitor", 2, Microsoft.Win32.RegistryValueKind.DWord);
                                    // The event runs on its own thread so the listener can go back
                                    // to waiting at once. The gate is reset only after the event
                                    // returns, which keeps inputs from overlapping.
                                    Thread_EventTaskExecutor = new Thread(() =>
                                    {
                                        lock (Lock_SwitchToMenu)
                                        {
                                            Event_ShortPress(0, null);
                                        }
                                        Interlocked.Exchange(ref Interlocked_SwitchToMenu, 0);
                                    });
                                    Thread_EventTaskExecutor.Start();
                                }
                            }
                            else if (out_event[4] == (byte)btn_pressed_t.BTNPR_LONG && Interlocked.Exchange(ref Interlocked_SwitchToMenu, 1) == 0)
                            {
                                if (Thread_EventTaskExecutor != null)
                                {
                                    Thread_EventTaskExecutor.Abort();
                                }
                                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "IsHWMonitor", 2, Microsoft.Win32.RegistryValueKind.DWord);
                                Thread_EventTaskExecutor = new Thread(() =>
                                {
                                    lock (Lock_SwitchToMenu)
                                    {
                                        Event_LongPress(1, null);
                                    }
                                    Interlocked.Exchange(ref Interlocked_SwitchToMenu, 0);
                                });
                                Thread_EventTaskExecutor.Start();
                            }
                        }
                        else if (out_event[0] == (byte)USB_EVT_t.EVT_UPLOAD_PERCENTAGE)
                        {

                        }
                        else if (out_event[0] == (byte)USB_EVT_t.EVT_ENCODER && Interlocked.Exchange(ref Interlocked_SwitchToMenu, 1) == 0)
                        {
                            if (Thread_EventTaskExecutor != null)
                            {
                                Thread_EventTaskExecutor.Abort();
                            }
                            Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "IsHWMonitor", 2, Microsoft.Win32.RegistryValueKind.DWord);
                            
                            Thread_EventTaskExecutor = new Thread(() =>
                            {
                                
                                lock (Lock_SwitchToMenu)
                                {
                                    Event_Knob(out_event[4], null);
                                }
                                Interlocked.Exchange(ref Interlocked_SwitchToMenu, 0);
                            });
                            Thread_EventTaskExecutor.Start();
                        }
                    }
                    else if (ret == iD_ret.ERR_DEVICE_NOT_OPEN)
                    {
// 增加檢查裝置是否有存在按鈕裡，有的話再啟始動畫
                        if (HID_Basic.IsDeviceConnect_Number(VID_KC013, PID_KC013, 0, 0) > 0 && iD_USB_open_device(VID_KC013, PID_KC013, false) == iD_ret.NO_ERR)
                        {
                            PlayUpdatedAnimation(true);
                        }
                        // The condition is always false, so SpinUntil just waits the full 2000 ms.
                        // It is used as a pause before the next reconnect attempt.
                        SpinWait.SpinUntil(() => false, 2000);
                    }
                    else
                    {
                        // Pauses for one second after any other result, such as a timeout, before
                        // waiting again.
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Aborts an existing listener first so that only one thread calls iD_USB_wait_event. The
        /// new thread is a foreground thread and its loop never ends by itself, so it keeps running
        /// until StopInputEventHandler or the finalizer aborts it.
        /// </summary>
        public void StartInputEventHandler()
        {
            if (Thread_InputEvent != null)
            {
                Thread_InputEvent.Abort();
            }
            ThreadStart_InputEvent = new ThreadStart(Monitor_InputEventHandler);
            Thread_InputEvent = new Thread(ThreadStart_InputEvent);
            Thread_InputEvent.Start();
        }

        /// <summary>
        /// Aborts the listener if one was started. The field keeps its reference, so a later
        /// StartInputEventHandler aborts it again before replacing it.
        /// </summary>
        public void StopInputEventHandler()
        {
            if (Thread_InputEvent != null)
            {
                Thread_InputEvent.Abort();
            }
        }

        /// <summary>
        /// The listener is started even when the open fails, so its ERR_DEVICE_NOT_OPEN branch can
        /// keep retrying the open every two seconds. The return value only reports whether this
        /// first open succeeded.
        /// </summary>
        public bool Init()
        {
            iD_ret r1 = iD_USB_open_device(VID_KC013, PID_KC013, false);
            StartInputEventHandler();
            return r1 == iD_ret.NO_ERR;
        }

        /// <summary>
        /// Loads a whole file only if it is smaller than 128 KiB. The out values are set first to
        /// length 0 and a zero-filled 128 KiB buffer, so any failure returns false with length 0.
        /// For example, a 131071-byte file loads and a 131072-byte file is rejected.
        /// </summary>
        public static bool GetFileBuffer(out byte[] _fileBuffer, out uint length, string fileName)
        {
            uint _length = 0;
            int crc32_result = 0;
            byte[] _dirByte = new byte[1024 * 128];
            length = _length;
            _fileBuffer = _dirByte;

            try
            {
                //Get file to Byte
                FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader r = new BinaryReader(fs);
                _length = System.Convert.ToUInt32(fs.Length);
                // The size is checked before reading, so an oversized file is never copied into
                // memory.
                if (_length >= 1024 * 128)
                    return false;
                _dirByte = r.ReadBytes(System.Convert.ToInt32(fs.Length));

                for (int i = 0; i < _dirByte.Length; i++)
                {
                    crc32_result += _dirByte[i];
                }


                r.Close();
                fs.Close();
            }
            catch (System.Exception)
            {
                return false;
            }

            // ReadBytes can return fewer bytes than the stream length. Any shortfall is treated as
            // a failure, and the out values stay 0 and the empty buffer.
            if (_dirByte.Length != _length)
                return false;

            length = _length;
            _fileBuffer = _dirByte;
            return true;

        }


        /// <summary>
        /// Aborts the current display loop if there is one. Each SwitchMode method calls this
        /// before starting a new loop, so two loops never push frames at once.
        /// </summary>
        public void StopThread()
        {
            if (Thread_Main != null)
            {
                Thread_Main.Abort();
            }
        }

        /// <summary>
        /// Replaces the display loop with Monitor_ScreenSaver. Errors while starting the thread are
        /// logged, not thrown.
        /// </summary>
        public void SwitchMode_ScreenSaver()
        {
            try
            {
                StopThread();
                Thread_Main = new Thread(Monitor_ScreenSaver);
                Thread_Main.Start();
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

        }
        //背燈
        private void Monitor_ScreenSaver()
        {
            try
            {
                if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Disable") == 0)
                {
                    iD_USB_fill_color_on_screen(0, 0, 0);
                }
                else
                {
                    if (Dictionary_HWMonitorSwitch["Animate"])
                    {
                        PlayUpdatedAnimation(true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the display loop with a thread that starts the stored animation on repeat and
        /// then ends.
        /// </summary>
        public void SwitchMode_PlayAnimate()
        {
            try
            {
                StopThread();
                Thread_Main = new Thread(Monitor_PlayAnimate);
                Thread_Main.Start();
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        private void Monitor_PlayAnimate()
        {
            PlayUpdatedAnimation(true);
        }

        public void SwitchMode_CountDownTimer()
        {
            try
            {
                StopThread();
                Thread_Main = new Thread(Monitor_CountDownTimer);
                Thread_Main.Start();
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        /// <summary>
        /// Read on every 200 ms pass of Monitor_CountDownTimer. isAlarm switches between the alarm
        /// animation and the remaining-time display.
        /// </summary>
        internal CountDownTimer countDownTimer = new CountDownTimer();
        /// <summary>
        /// Loops until aborted. While isAlarm is set, each pass starts the alarm sound and plays
        /// the alarm frames. Otherwise it draws the remaining minutes and seconds onto CLOCK_B.jpg,
        /// saves the result as CLOCK_BF.jpg and pushes it.
        /// </summary>
        private void Monitor_CountDownTimer()
        {
            try
            {
                // CLOCK_ImageName + "F.jpg" names the same file that DrawString_MultiValues writes
                // below, CLOCK_BF.jpg, so the two names must change together.
                string CLOCK_ImageName = Class_KC013.MainMenu.ImageFloderPath_CountDownTimer + "\\" + "CLOCK_B";
                while (true)
                {
                    if (countDownTimer.isAlarm)
                    {
                        // The sound runs on a separate task and returns at once. The
                        // InterLock_Sound gate keeps later passes from starting another copy while
                        // it is still playing.
                        playSimpleSound();
                        PlayAnimateByImages(DataCenter.AppPath + "\\animation\\animation_CountDownTimer_Alarm", 20);
                        SpinWait.SpinUntil(() => false, 200);
                    }
                    else
                    {
                        // Minutes shown are Minutes plus 60 when Hours is above 0. For example,
                        // 1:05:30 is drawn as "65" and "30", and 0:09:07 as "09" and "07".
                        int minutes = (countDownTimer.CountingTime.Hours > 0 ? 60 : 0)
                                    + countDownTimer.CountingTime.Minutes;
                        List<string> stringColestion = new List<string>()
                                                            {
                                                                minutes.ToString("D2"),
                                                                countDownTimer.CountingTime.Seconds .ToString("D2")
                                                            };
                        // Minutes are drawn at (46, 88) and seconds at (126, 88), with
                        // iStringQuantity 2 and font size 50.
                        List<int> listInt_XCollection = new List<int>() { 46, 126 };
                        List<int> listInt_YCollection = new List<int>() { 88, 88 };

                        DrawString_MultiValues(Class_KC013.MainMenu.ImageFloderPath_CountDownTimer + "\\CLOCK_B.jpg", Class_KC013.MainMenu.ImageFloderPath_CountDownTimer + "\\CLOCK_BF.jpg",
                                                                stringColestion, listInt_XCollection, listInt_YCollection,
                                                                2, 255, 255, 255, 50);

                        // Pushes the file just saved. If drawing failed before saving, whatever
                        // CLOCK_BF.jpg held before is sent instead.
                        iD_USB_show_full_screen_image(CLOCK_ImageName + "F.jpg");

                        SpinWait.SpinUntil(() => false, 200);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }


        /// <summary>
        /// A 0/1 gate set with CompareExchange, so at most one PlaySync runs at a time. Calls made
        /// during playback end without playing.
        /// </summary>
        int InterLock_Sound = 0;
        object Lock_Sound = new object();
        SoundPlayer simpleSound = new SoundPlayer(@"c:\Windows\Media\Alarm05.wav");
        /// <summary>
        /// Returns at once. Playback happens on a pool task, so the countdown loop is never blocked
        /// by the sound.
        /// </summary>
        void playSimpleSound()
        {

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (Interlocked.CompareExchange(ref InterLock_Sound, 1, 0) == 0)
                {
                    lock (Lock_Sound)
                    {
                        simpleSound.PlaySync();
                    }
                    Interlocked.Exchange(ref InterLock_Sound, 0);
                }
            });
        }

        /// <summary>
        /// Starts the monitor loop, then writes IsHWMonitor = 1. An input event later overwrites
        /// this with 2.
        /// </summary>
        public void SwitchMode_HWMonitor()
        {
            try
            {
                StopThread();
                Thread_Main = new Thread(Monitor_HWMonitor);
                Thread_Main.Start();
                Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "IsHWMonitor", 1, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Loops until aborted. Each pass shows every enabled page in this order: CPU frequency,
        /// CPU usage, CPU temperature, CPU fan, pump fan, memory, GPU clock, GPU usage, GPU
        /// temperature, GPU fan, weather. For each page it plays an intro folder at 20 ms per
        /// frame, draws the value onto the page's *_B.jpg background, saves it as *_BF.jpg, pushes
        /// that file and holds it. An error in one pass is logged and the next pass starts over
        /// from the first page.
        /// </summary>
        private void Monitor_HWMonitor()
        {
            try
            {
                // Each page is held for 3000 ms after its intro. With the default switches, eight
                // pages are on, so one cycle holds for 8 × 3 = 24 seconds plus the intro
                // animations.
                int playTime = 3000;
                do
                {
                    try
                    {
                        if (Dictionary_HWMonitorSwitch["CPUFrequency"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\310_CPUFrequency", 20);
                            // The frequency is divided by 1000 and shown with two decimals. For
                            // example, 4500 becomes "4.50" at (67, 95).
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUF_BF.jpg", (CurrentHWMonitor.CPUFrequency / 1000f).ToString("#0.00"), 67, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUF_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["CPUUsage"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\380_CPUUsage", 20);
                            // "D2" pads to at least two digits: 7 becomes "07", and 100 stays
                            // "100".
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUU_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUU_BF.jpg", CurrentHWMonitor.CPUUsage.ToString("D2"), 87, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUU_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["CPUTemperature"])
                        {
                            // A Temperature_Unit of 1 selects the Fahrenheit intro and background.
                            // Every other value uses Celsius.
                            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit") == 1)
                            {
                                PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\320_CPUTemperature_Fahrenheit", 20);
                                // Integer arithmetic truncates. For example, 45 gives 405 / 5 + 32
                                // = 113, and 37 gives 333 / 5 = 66, plus 32 = 98.
                                int FahrenheitTemp = CurrentHWMonitor.CPUTemperature * 9 / 5 + 32;
                                // The x position is picked by digit count: 1 digit at 101, 2 at
                                // 87, 3 at 73, 4 at 62, any other count at 87. For example, 113
                                // has three digits and is drawn at x 73. A minus sign counts as a
                                // character in the length.
                                switch (FahrenheitTemp.ToString().Length)
                                {
                                    case 1:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg", FahrenheitTemp.ToString(), 101, 95, 255, 255, 255, 48);
                                        break;
                                    case 2:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg", FahrenheitTemp.ToString(), 87, 95, 255, 255, 255, 48);
                                        break;
                                    case 3:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg", FahrenheitTemp.ToString(), 73, 95, 255, 255, 255, 48);
                                        break;
                                    case 4:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg", FahrenheitTemp.ToString(), 62, 95, 255, 255, 255, 48);
                                        break;
                                    default:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg", FahrenheitTemp.ToString(), 87, 95, 255, 255, 255, 48);
                                        break;

                                }

                                iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUTF_BF.jpg");
                            }
                            else
                            {
                                PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\320_CPUTemperature", 20);
                                // The Celsius value is drawn unconverted with "D2" padding at (87,
                                // 95).
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUT_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUT_BF.jpg", CurrentHWMonitor.CPUTemperature.ToString("D2"), 87, 95, 255, 255, 255, 48);
                                iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUT_BF.jpg");
                            }
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["CPUFan"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\390_CPUFan", 20);

                            //if no cpu fan speed, change color to red
                            if (CurrentHWMonitor.CPUFan == 0)
                            {
                                // A reading of 0 is drawn as "0000" in red (255, 0, 0). Any other
                                // value is drawn in white with "D4" padding, for example 850 as
                                // "0850".
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUFAN_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUFAN_BF.jpg", CurrentHWMonitor.CPUFan.ToString("D4"), 63, 95, 255, 0, 0, 48);
                            }
                            else
                            {
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUFAN_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUFAN_BF.jpg", CurrentHWMonitor.CPUFan.ToString("D4"), 63, 95, 255, 255, 255, 48);
                            }

                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\CPUFAN_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["PUMPFan"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\3-10-0_PUMPFan", 20);

                            // The pump page uses the same rule as the CPU fan: 0 is drawn in red,
                            // and other values in white with four-digit padding.
                            if (CurrentHWMonitor.PUMPFan == 0)
                            {
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\PUMPFAN_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\PUMPFAN_BF.jpg", CurrentHWMonitor.PUMPFan.ToString("D4"), 63, 95, 255, 0, 0, 48);
                            }
                            else
                            {
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\PUMPFAN_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\PUMPFAN_BF.jpg", CurrentHWMonitor.PUMPFan.ToString("D4"), 63, 95, 255, 255, 255, 48);
                            }
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\PUMPFAN_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["MEMFrequency"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\330_MEMFrequency", 20);
                            // "D4" pads to four digits. For example, 3200 is drawn as "3200" and
                            // 800 as "0800".
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\MEMF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\MEMF_BF.jpg", CurrentHWMonitor.MEMFrequency.ToString("D4"), 63, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\MEMF_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["GPUClock"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\340_GPUClock", 20);
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUC_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUC_BF.jpg", CurrentHWMonitor.GPUClock.ToString("D4"), 63, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUC_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["GPUUsage"])
                        {
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\350_GPUUsage", 20);
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUU_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUU_BF.jpg", CurrentHWMonitor.GPUUsage.ToString("D2"), 87, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUU_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["GPUTemperature"])
                        {
                            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit") == 1)
                            {
                                PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath + "\\HWMonitor\\370_GPUTemperature_Fahrenheit", 20);
                                int FahrenheitTemp = CurrentHWMonitor.GPUTemperature * 9 / 5 + 32;
                                switch (FahrenheitTemp.ToString().Length)
                                {
                                    case 1:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg", FahrenheitTemp.ToString(), 101, 95, 255, 255, 255, 48);
                                        break;
                                    case 2:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg", FahrenheitTemp.ToString(), 87, 95, 255, 255, 255, 48);
                                        break;
                                    case 3:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg", FahrenheitTemp.ToString(), 73, 95, 255, 255, 255, 48);
                                        break;
                                    case 4:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg", FahrenheitTemp.ToString(), 62, 95, 255, 255, 255, 48);
                                        break;
                                    default:
                                        DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg", FahrenheitTemp.ToString(), 87, 95, 255, 255, 255, 48);
                                        break;

                                }

                                iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUTF_BF.jpg");
                            }
                            else
                            {
                                PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\370_GPUTemperature", 20);
                                DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUT_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUT_BF.jpg", CurrentHWMonitor.GPUTemperature.ToString("D2"), 87, 95, 255, 255, 255, 48);
                                iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUT_BF.jpg");
                            }
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                        if (Dictionary_HWMonitorSwitch["GPUFan"])
                        {
                            // Unlike the CPU and pump fans, a GPU fan reading of 0 is still drawn
                            // in white.
                            PlayAnimateByImages(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\3-11-0_GPUFan", 20);
                            DrawString(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUFAN_B.jpg", Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUFAN_BF.jpg", CurrentHWMonitor.GPUFan.ToString("D4"), 63, 95, 255, 255, 255, 48);
                            iD_USB_show_full_screen_image(Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\GPUFAN_BF.jpg");
                            SpinWait.SpinUntil(() => false, playTime);

                        }

                        if (Dictionary_HWMonitorSwitch["Weather"])
                        {
                            String Status = String.Empty;
                            // Only ClearSky, FewClouds, BrokenClouds and Rain are used as image
                            // names. Anything else falls back to BrokenClouds. For example, a
                            // Status of "Rain" selects Rain_B.jpg in Celsius or Rain_F_B.jpg in
                            // Fahrenheit.
                            switch (CurrentWeather.Status)
                            {
                                case "ClearSky":
                                case "FewClouds":
                                case "BrokenClouds":
                                case "Rain":
                                    Status = CurrentWeather.Status;
                                    break;
                                default:
                                    Status = "BrokenClouds";
                                    break;
                            }

                            //依照是否是華氏，來決定圖片底透來源
                            if (Common_API.GetRegKey_Int(DataCenter.Path_Reg_GamingGear_MainData, "Temperature_Unit") == 1)
                            {
                                // The Fahrenheit background is built from AppPath and a fixed
                                // image\1033 folder rather than from ImageFloderPath_HWMonitor.
                                // The output file adds "F.jpg", for example Rain_F_BF.jpg.
                                String SourceImage = DataCenter.AppPath + "\\image\\1033\\HWMonitor\\360_Weather_Fahrenheit\\" + Status + "_F" + "_B";
                                // The double result is cast to int, which truncates. For example,
                                // 21.7 °C gives 71.06 and becomes 71, and -20 °C gives -4.
                                int CurrentFahrenheitTemp = (int)(CurrentWeather.CurrentTemperature * 9 / 5 + 32);
                                int MaxFahrenheitTemp = (int)(CurrentWeather.MaxTemperature * 9 / 5 + 32);
                                int MinFahrenheitTemp = (int)(CurrentWeather.MinTemperature * 9 / 5 + 32);
                                // Every case passes the same strings, positions and font size 25,
                                // so the digit count does not change the Fahrenheit layout.
                                switch (CurrentFahrenheitTemp.ToString().Length)
                                {
                                    case 1:
                                        List<string> stringColestion = new List<string>()
                                                                            {
                                                                                CurrentFahrenheitTemp.ToString("F0"),
                                                                                MaxFahrenheitTemp.ToString("F0"),
                                                                                MinFahrenheitTemp.ToString("F0")
                                                                            };
                                        // The current temperature is drawn at (145, 71), the
                                        // maximum at (60, 154) and the minimum at (141, 154).
                                        List<int> listInt_XCollection = new List<int>() { 145, 60, 141 };
                                        List<int> listInt_YCollection = new List<int>() { 71, 154, 154 };

                                        DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                                stringColestion, listInt_XCollection, listInt_YCollection,
                                                                                3, 255, 255, 255, 25);

                                        break;
                                    case 2:
                                        List<string> stringColestion1 = new List<string>()
                                                                            {
                                                                                CurrentFahrenheitTemp.ToString("F0"),
                                                                                MaxFahrenheitTemp.ToString("F0"),
                                                                                MinFahrenheitTemp.ToString("F0")
                                                                            };
                                        List<int> listInt_XCollection1 = new List<int>() { 145, 60, 141 };
                                        List<int> listInt_YCollection1 = new List<int>() { 71, 154, 154 };

                                        DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                                stringColestion1, listInt_XCollection1, listInt_YCollection1,
                                                                                3, 255, 255, 255, 25);
                                        break;
                                    case 3:
                                        List<string> stringColestion2 = new List<string>()
                                                                            {
                                                                                CurrentFahrenheitTemp.ToString("F0"),
                                                                                MaxFahrenheitTemp.ToString("F0"),
                                                                                MinFahrenheitTemp.ToString("F0")
                                                                            };
                                        List<int> listInt_XCollection2 = new List<int>() { 145, 60, 141 };
                                        List<int> listInt_YCollection2 = new List<int>() { 71, 154, 154 };

                                        DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                                stringColestion2, listInt_XCollection2, listInt_YCollection2,
                                                                                3, 255, 255, 255, 25);
                                        break;
                                    case 4:

                                        List<string> stringColestion3 = new List<string>()
                                                                            {
                                                                                CurrentFahrenheitTemp.ToString("F0"),
                                                                                MaxFahrenheitTemp.ToString("F0"),
                                                                                MinFahrenheitTemp.ToString("F0")
                                                                            };
                                        List<int> listInt_XCollection3 = new List<int>() { 145, 60, 141 };
                                        List<int> listInt_YCollection3 = new List<int>() { 71, 154, 154 };

                                        DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                                stringColestion3, listInt_XCollection3, listInt_YCollection3,
                                                                                3, 255, 255, 255, 25);
                                        break;
                                    default:
                                        List<string> stringColestion4 = new List<string>()
                                                                            {
                                                                                CurrentFahrenheitTemp.ToString("F0"),
                                                                                MaxFahrenheitTemp.ToString("F0"),
                                                                                MinFahrenheitTemp.ToString("F0")
                                                                            };
                                        List<int> listInt_XCollection4 = new List<int>() { 145, 60, 141 };
                                        List<int> listInt_YCollection4 = new List<int>() { 71, 154, 154 };

                                        DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                                stringColestion4, listInt_XCollection4, listInt_YCollection4,
                                                                                3, 255, 255, 255, 25);
                                        break;

                                }

                                iD_USB_show_full_screen_image(SourceImage + "F.jpg");
                            }
                            else //Default celsius
                            {
                                // The Celsius branch formats the double values with "F0", which
                                // rounds rather than truncates. For example, 21.7 is drawn as
                                // "22". It uses font size 27, while the Fahrenheit branch uses 25.
                                String SourceImage = Class_KC013.MainMenu.ImageFloderPath_HWMonitor + "\\360_Weather" + "\\" + Status + "_B";

                                List<string> stringColestion = new List<string>()
                                                                            {
                                                                                CurrentWeather.CurrentTemperature.ToString("F0"),
                                                                                CurrentWeather.MaxTemperature.ToString("F0"),
                                                                                CurrentWeather.MinTemperature.ToString("F0")
                                                                            };
                                List<int> listInt_XCollection = new List<int>() { 145, 60, 141 };
                                List<int> listInt_YCollection = new List<int>() { 71, 154, 154 };

                                DrawString_MultiValues(SourceImage + ".jpg", SourceImage + "F.jpg",
                                                                        stringColestion, listInt_XCollection, listInt_YCollection,
                                                                        3, 255, 255, 255, 27);
                                iD_USB_show_full_screen_image(SourceImage + "F.jpg");
                            }
                            SpinWait.SpinUntil(() => false, playTime);

                        }
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                    }
                    catch (System.Exception ex)
                    {
                        Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " While loop Error : " + ex.ToString());
                    }

                } while (true);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Draws one string onto a copy of the source image and saves it as a JPEG at quality 50.
        /// If the source can't be loaded, it draws on a black 240×240 bitmap instead. The output
        /// path must differ from the source path, because the Bitmap keeps its source file locked
        /// until it is disposed.
        /// </summary>
        internal void DrawString(string sourceImagePath, string outputImagePath, string drawStr, int x, int y, byte r = 255, byte g = 255, byte b = 255, int FontSize = 48)
        {
            EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);

            EncoderParameters encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = encoderParameter;

            ImageCodecInfo codecInfo = AppIcon.GetEncoderInfo("image/jpeg");

            Bitmap bitmap = null;
            Graphics graphics;
            try
            {
                bitmap = new Bitmap(sourceImagePath);
                graphics = Graphics.FromImage(bitmap);
            }
            catch
            {
                bitmap = new Bitmap(240, 240);
                graphics = Graphics.FromImage(bitmap);
                graphics.Clear(System.Drawing.Color.Black);
            }

            // GraphicsUnit.World makes FontSize a size in the Graphics' own units rather than in
            // points.
            System.Drawing.Font drawFont = new System.Drawing.Font("Trebuchet MS", FontSize, FontStyle.Regular, GraphicsUnit.World);
            SolidBrush drawBrush = new SolidBrush(Color.FromArgb(r, g, b));

            // (x, y) is the top-left corner of the text's layout box, not its baseline.
            graphics.DrawString(drawStr, drawFont, drawBrush, x, y);

            bitmap.Save(outputImagePath, codecInfo, encoderParameters);
            drawBrush.Dispose();
            drawFont.Dispose();
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Draws the first iStringQuantity strings at their paired X and Y positions onto one
        /// image, with a single font and colour, and saves it as a JPEG at quality 50. All errors
        /// are logged rather than thrown.
        /// </summary>
        internal void DrawString_MultiValues(string sPath_SourceImage, string sPath_OutputImage, List<string> List_StringToDraw, List<int> List_Location_X, List<int> List_Location_Y,
                                              int iStringQuantity, byte r = 255, byte g = 255, byte b = 255, int FontSize = 27)
        {


            try
            {
                //* Prehandle
                if (iStringQuantity > 1)
                {
                    // When more than one string is asked for and any list is too short, the method
                    // returns without writing. Callers that push the output file afterwards then
                    // send its previous contents.
                    if ((List_StringToDraw.Count < iStringQuantity) || (List_Location_X.Count < iStringQuantity) || (List_Location_Y.Count < iStringQuantity))
                    {
                        return;
                    }
                }


                Bitmap bitmap_Destination0 = null;
                Graphics graphics = null;


                //** Read image file
                try
                {

                    // A missing source file is only logged: graphics and bitmap stay null, so
                    // nothing is drawn or saved. An exception while loading an existing file falls
                    // back to a black 240×240 canvas instead.
                    if (File.Exists(sPath_SourceImage) == true)
                    {
                        bitmap_Destination0 = new Bitmap(sPath_SourceImage);
                        if (bitmap_Destination0 != null)
                        {
                            graphics = Graphics.FromImage(bitmap_Destination0);
                        }
                        else
                        {
                            Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " " + "bitmap_Source is null.");

                        }
                    }
                    else
                    {
                        Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " " + "sPath_SourceImage doesn't exist. " + "sPath_SourceImage = " + sPath_SourceImage);

                    }
                }
                catch
                {
                    bitmap_Destination0 = new Bitmap(240, 240);
                    if (bitmap_Destination0 != null)
                    {
                        graphics = Graphics.FromImage(bitmap_Destination0);
                        graphics.Clear(System.Drawing.Color.Black);
                    }
                    else
                    {
                        Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " " + "bitmap_Source is null. ");
                    }
                }

                // * Draw string 
                for (int i = 0; i < iStringQuantity; i++)
                {
                    if (graphics != null)
                    {
                        // A new font and brush are created and disposed for each string. All
                        // strings share the FontSize and colour parameters.
                        using (System.Drawing.Font drawFont = new System.Drawing.Font("Trebuchet MS", FontSize, FontStyle.Regular, GraphicsUnit.World))
                        using (SolidBrush drawBrush = new SolidBrush(Color.FromArgb(255, r, g, b)))
                        {
                            // With iStringQuantity 1 the list lengths are not checked, so an empty
                            // list throws ArgumentOutOfRangeException here, which is caught and
                            // logged.
                            graphics.DrawString(List_StringToDraw[i], drawFont, drawBrush, List_Location_X[i], List_Location_Y[i]);
                        }

                    }
                }

                //* Save image file 
                if (bitmap_Destination0 != null)
                {

                    // Saved only when a bitmap exists, so the missing-file case leaves the output
                    // file as it was.
                    bitmap_Destination0.Save(sPath_OutputImage, AppIcon.GetEncoderInfo("image/jpeg"), new EncoderParameters { Param = new[] { new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L) } });

                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (bitmap_Destination0 != null)
                {
                    bitmap_Destination0.Dispose();
                }



            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (System.Exception ex)
            {
                Class_API.Class_Log.Print(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " " + "Error : " + ex.ToString());
            }

        }

        /// <summary>
        /// Draws centred text in Segoe UI and saves it as a JPEG at quality 50, with the same black
        /// 240×240 fallback as DrawString. Text of up to two space-separated words goes on one line
        /// at y. Longer text is split: the first two words at y, and the rest on a second line at
        /// the fixed y of 175. For example, "Volume Up To Max" becomes "Volume Up" and "To Max".
        /// </summary>
        internal void DrawString_OSDControl(string sourceImagePath, string outputImagePath, string drawStr, int x, int y, byte r = 255, byte g = 255, byte b = 255, int FontSize = 20)
        {
            EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);

            EncoderParameters encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = encoderParameter;

            ImageCodecInfo codecInfo = AppIcon.GetEncoderInfo("image/jpeg");

            Bitmap bitmap = null;
            Graphics graphics;
            try
            {
                bitmap = new Bitmap(sourceImagePath);
                graphics = Graphics.FromImage(bitmap);
            }
            catch
            {
                bitmap = new Bitmap(240, 240);
                graphics = Graphics.FromImage(bitmap);
                graphics.Clear(System.Drawing.Color.Black);

            }

            System.Drawing.Font drawFont = new System.Drawing.Font("Segoe UI", FontSize, FontStyle.Regular, GraphicsUnit.World);
            SolidBrush drawBrush = new SolidBrush(Color.FromArgb(r, g, b));
            StringFormat stringFormat = new StringFormat();

            // Center alignment with a point origin makes x the horizontal centre of each line, not
            // its left edge.
            stringFormat.Alignment = StringAlignment.Center;


            // Splitting on single spaces counts empty entries, so two spaces in a row add to the
            // word count used below.
            string[] stringSplit = drawStr.Split(' ');




            if (stringSplit.Length <= 2)
            {
                graphics.DrawString(drawStr, drawFont, drawBrush, x, y, stringFormat);

            }
            else
            {
                string setOne = "";
                string setTwo = "";
                for (int i = 0; i < stringSplit.Length; i++)
                {
                    if (i < 2)
                    {
                        setOne = setOne + stringSplit[i] + " ";
                    }
                    else
                    {
                        setTwo = setTwo + stringSplit[i] + " ";
                    }
                }
                setOne = setOne.TrimEnd(' ');
                setTwo = setTwo.TrimEnd(' ');
                graphics.DrawString(setOne, drawFont, drawBrush, x, y, stringFormat);
                graphics.DrawString(setTwo, drawFont, drawBrush, x, 175, stringFormat);
            }

            bitmap.Save(outputImagePath, codecInfo, encoderParameters);
        }





        /// <summary>
        /// Decodes the 9-byte buffer as UTF-8 without trimming, so any unused tail comes back as
        /// '\0' characters in the string.
        /// </summary>
        public static string iD_get_SDK_version()
        {
            byte[] out_ver = new byte[9];
            iD_get_SDK_version(out_ver);


            string result = System.Text.Encoding.UTF8.GetString(out_ver);
            return result;
        }

        /// <summary>
        /// Decodes the whole 128-byte buffer, so the string keeps its trailing '\0' characters. The
        /// native result code is ignored.
        /// </summary>
        public static string iD_USB_get_USB_manufacturer_string()
        {
            byte[] out_string = new byte[128];
            iD_USB_get_USB_manufacturer_string(out_string, (uint)(out_string.Length));

            string result = System.Text.Encoding.UTF8.GetString(out_string);

            return result;
        }

        /// <summary>
        /// Same as the manufacturer string: 128 bytes decoded as UTF-8, with trailing '\0'
        /// characters kept and the result code ignored.
        /// </summary>
        public static string iD_USB_get_USB_product_string()
        {
            byte[] out_string = new byte[128];
            iD_USB_get_USB_product_string(out_string, (uint)(out_string.Length));

            string result = System.Text.Encoding.UTF8.GetString(out_string);

            return result;

        }




        /// <summary>
        /// Loads the file with GetFileBuffer and sends whatever it returns. A file that can't be
        /// read, or one of 128 KiB or more, is sent as length 0.
        /// </summary>
        public static iD_ret iD_USB_show_full_screen_image(string path)
        {

            byte[] fileBuffer;
            uint fileLen;
            GetFileBuffer(out fileBuffer, out fileLen, path);
            return iD_USB_show_full_screen_image(fileBuffer, fileLen);
        }
        /// <summary>
        /// Static, so frames from every instance and thread go one at a time. The lock is held
        /// through each frame's delay, so two callers alternate frame by frame.
        /// </summary>
        static object Lock_PlayAnimate = new object();
        /// <summary>
        /// Plays every top-level .jpg in the folder, in the order Directory.GetFiles returns them,
        /// waiting delayPerFrame ms after each push. It stops at the first push that fails and
        /// returns that code. A missing folder returns ERR_INVALID_PARAMETER, and an empty folder
        /// returns ERR_TRANSFER_FAILED without sending anything. With loop true, it repeats until a
        /// push fails or the thread is aborted.
        /// </summary>
        public static iD_ret PlayAnimateByImages(string folderPath, int delayPerFrame, bool loop = false)
        {

            iD_ret result = iD_ret.ERR_TRANSFER_FAILED;

            try
            {
                string[] images = Directory.GetFiles(folderPath, "*.jpg", SearchOption.TopDirectoryOnly);
                do
                {
                    foreach (string image in images)
                    {
                        lock (Lock_PlayAnimate)
                        {
                            result = iD_USB_show_full_screen_image(image);

                            // The sleep happens inside the lock. For example, 30 frames at 20 ms
                            // take at least 600 ms plus transfer time, and other callers wait that
                            // long.
                            Thread.Sleep(delayPerFrame);
                        }
                        if (result != iD_ret.NO_ERR)
                        {
                            return result;
                        }
                    }
                } while (loop);
            }
            catch
            {
                result = iD_ret.ERR_INVALID_PARAMETER;
            }


            return result;

        }


        public static iD_ret iD_USB_update_booting_up_animation(string path)
        {
            // The path reaches the native call as bytes in Encoding.Default.
            return iD_USB_update_booting_up_animation(Encoding.Default.GetBytes(path));
        }

        public static iD_ret iD_USB_update_customized_animation(string path, byte index)
        {
            return iD_USB_update_customized_animation(Encoding.Default.GetBytes(path), index);
        }

        /// <summary>
        /// Picks the stored animation from ShowBootingOrCustomizedAnimation. A value of 0 plays the
        /// booting-up animation, and 1 or 2 plays customized animation 0 or 1. Any higher value
        /// plays nothing and still returns NO_ERR.
        /// </summary>
        public iD_ret PlayUpdatedAnimation(bool is_repeat)
        {
            iD_ret Result = iD_ret.NO_ERR;
            if (ShowBootingOrCustomizedAnimation == 0)
            {
                Result = iD_USB_play_booting_up_animation(is_repeat);
            }
            else if (!((ShowBootingOrCustomizedAnimation == 0) || (ShowBootingOrCustomizedAnimation > 2)))
            {
                Result = iD_USB_play_customized_animation((byte)(ShowBootingOrCustomizedAnimation - 1), is_repeat);
            }
            return Result;
        }
    }
}

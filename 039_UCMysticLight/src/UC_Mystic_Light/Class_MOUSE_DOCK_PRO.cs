/*
 * Drives the lighting of one USB HID device whose vendor and product IDs are 0x0DB0 and 0x1188,
 * and seeds its default lighting profile. The style methods copy the current style, speed,
 * brightness, direction, wavelength, RGB mode and color list from DataCenter into this object's
 * Current_* fields and the shared List_ColorBall. SetStyle then packs them into a 65-byte report,
 * writes it and reads replies until one echoes the header and style. Each device exchange
 * (SetStyle, GetFWVersion) opens its own handle with Init and releases it with CloseDevice.
 * List_Profile_Init is static and fills DataCenter with one default StyleSetting per style the
 * part supports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Class_MOUSE_DOCK_PRO
    /// </summary>
    public class Class_MOUSE_DOCK_PRO : HID_Base
    {
        /// <summary>
        /// Holds the same "VID_xxxx&amp;PID_xxxx" text as DeviceID, and matches the two numeric
        /// constants below.
        /// </summary>
        internal const string DeviceID_1188 = "VID_0DB0&PID_1188";

        /// <summary>
        /// These numeric IDs are what the HID_Basic calls receive; the report header repeats the
        /// VID as bytes 1 and 2 (0x0D, then 0xB0).
        /// </summary>
        public const UInt16 VID_MOUSE_DOCK_PRO = 0x0DB0;               //0DB0
        public const UInt16 PID_MOUSE_DOCK_PRO = 0x1188;               //1188

        /// <summary>
        /// Static, so all instances share it; List_Profile_Init uses it as the device name and as
        /// the key for the profile check.
        /// </summary>
        static internal string DeviceID = "VID_0DB0&PID_1188";
        /// <summary>
        /// Static and shared across instances: it stays empty until GetFWVersion runs, and that
        /// method resets it to "" before each query.
        /// </summary>
        static public string FW_Version = string.Empty;

        #region -- HID Device Function --

        #region -- 存取 內變數 --
        /// <summary>
        /// Zero means no open handle. Init sets it, and CloseDevice clears it back to zero only
        /// when the close call returns 1.
        /// </summary>
        IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Milliseconds to wait between writing a report and reading the reply. With ten attempts
        /// at the default of 10, an exchange that never matches waits about 100 ms plus the I/O
        /// time.
        /// </summary>
        public int Timesleep = 10;
        /// <summary>
        /// Outgoing 65-byte report, reused by both exchange methods and cleared at the start of
        /// every attempt. Index 0 is never written, so it stays 0.
        /// </summary>
        private byte[] SetFeatureData = new byte[65];

        /// <summary>
        /// Incoming reply buffer, also cleared before every attempt, so a read that fills nothing
        /// leaves zeros and fails the header check.
        /// </summary>
        private byte[] GetFeatureData = new byte[65];

        /// <summary>
        /// These six fields are the settings block SetStyle packs into bytes 9–14. They persist
        /// between calls, so any field a style method does not set is sent with whatever value an
        /// earlier call left.
        /// </summary>
        public Enum_LED_Style_CMD Current_LED_Style_CMD = Enum_LED_Style_CMD.Wave;
        public Enum_LED_Speed_CMD Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
        public Enum_LED_Brightness_CMD Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
        public Enum_LED_Direction_CMD Current_LED_Direction_CMD = Enum_LED_Direction_CMD.LeftToRight;
        public Enum_LED_WaveLength_CMD Current_LED_WaveLength_CMD = Enum_LED_WaveLength_CMD.Medium;
        public Enum_LED_RGBMode_CMD Current_LED_RGBMode_CMD = Enum_LED_RGBMode_CMD.Rainbow;
        /// <summary>
        /// One color entry; only R, G and B are filled and sent by this class, each cast to byte
        /// when packed.
        /// </summary>
        public class ColorBall
        {
            public int Position;
            public int R;
            public int G;
            public int B;
        }
        /// <summary>
        /// Static, so it is shared by every instance. The style methods rebuild it and SetStyle
        /// reads it; a style that does not rebuild it sends the previous style's colors.
        /// </summary>
        static public List<ColorBall> List_ColorBall = new List<ColorBall>();

        #endregion

        /// <summary>
        /// Returns true only when HID_Basic_IsDeviceConnect returns exactly 1; any other value, or
        /// an exception (which is logged), gives false. It does not open or touch the device
        /// handle.
        /// </summary>
        public bool IsDeviceConnect()
        {
            bool OK = false;
            try
            {
                int index = HID_Basic_IsDeviceConnect(VID_MOUSE_DOCK_PRO, PID_MOUSE_DOCK_PRO, 0, 0);
                if (index == 1)
                {
                    OK = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            return OK;
        }

        /// <summary>
        /// Opens the device and stores the handle in device; returns true for a non-zero handle. It
        /// does not close a handle that is already open, and callers here pair it with CloseDevice.
        /// </summary>
        public bool Init()
        {
            bool OK = false;
            try
            {
                device = HID_Basic_OpenMyDevice_Overlapped(VID_MOUSE_DOCK_PRO, PID_MOUSE_DOCK_PRO, 2, 0, 1);
                if (device != IntPtr.Zero)
                {
                    OK = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            return OK;
        }

        /// <summary>
        /// Returns true and resets device to zero only when the close call returns 1; otherwise the
        /// old handle value stays in the field and false is returned.
        /// </summary>
        public bool CloseDevice()
        {
            bool OK = false;
            try
            {
                if (HID_Basic_CloseDevice(device) == 1)
                {
                    device = IntPtr.Zero;
                    OK = true;
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }

            return OK;
        }

        /// <summary>
        /// Queries the device and stores byte 11 of the reply in FW_Version as a decimal string.
        /// The method opens and closes its own handle, and CloseDevice runs after the try block
        /// even if the exchange threw, because the catch only logs.
        /// </summary>
        public void GetFWVersion()
        {
            Init();
            try
            {
                FW_Version = "";

                // Up to ten write-wait-read attempts; the loop leaves early on the first reply
                // whose bytes 1 and 2 echo the header.
                for (int i = 0; i < 10; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    // Header bytes 1–3: the VID high and low bytes, then 0x01 for this query,
                    // where SetStyle sends 0x02.
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x01;

                    // Bytes 6 and 7 are 0x00, 0x01 here but 0x01, 0x02 in SetStyle; byte 6 is
                    // already zero after the clear.
                    SetFeatureData[6] = 0x00;
                    SetFeatureData[7] = 0x01;

                    HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);

                    // The predicate is never true, so SpinUntil always waits the full Timesleep
                    // milliseconds before returning.
                    System.Threading.SpinWait.SpinUntil(() => false, Timesleep);

                    HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                    // Only the echoed header is checked here, unlike SetStyle, which also checks
                    // the style byte.
                    if ((GetFeatureData[1] == 0x0D) && (GetFeatureData[2] == 0xB0))
                    {
                        break;
                    }
                }
                // Taken from the last buffer read, whether the loop broke early or ran all ten
                // times. The byte is printed in decimal, so a reply byte of 0x12 gives "18".
                FW_Version = GetFeatureData[11].ToString();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            CloseDevice();
        }
        #endregion


        #region -- ACPI_Light Function --
        /// <summary>
        /// Dispatches on DataCenter.CurrentStyle to the matching SetLED_ method. A style value with
        /// no case sends nothing.
        /// </summary>
        public void Set_Device_Light()
        {
            try
            {
                switch (DataCenter.CurrentStyle)
                {
                    case EnumStyle.Off:
                        SetLED_Off();
                        break;
                    case EnumStyle.Steady:
                        SetLED_Steady();
                        break;
                    case EnumStyle.Breath:
                        SetLED_Breath();
                        break;
                    case EnumStyle.ColorCycle:
                        SetLED_ColorCycle();
                        break;
                    case EnumStyle.Wave:
                        SetLED_Wave();
                        break;
                    case EnumStyle.Dance:
                        SetLED_Dance();
                        break;
                    case EnumStyle.Radar:
                        SetLED_Radar();
                        break;

                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Changes only the style field, so the speed, brightness, direction, wavelength, mode and
        /// colors from the previous call are still packed into the report.
        /// </summary>
        public void SetLED_Off()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Off;
                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Steady reads brightness, RGB mode and colors from DataCenter.CurrentStyleSetting; speed,
        /// direction and wavelength keep their previous values.
        /// </summary>
        public void SetLED_Steady()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Steady;

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                // Picks the enum member whose byte value equals the stored number and falls back
                // to Percent_100 if none matches. For example, a stored Brightness of 3 selects
                // whichever member is defined as 3.
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                // A true RGBMode selects Rainbow; false selects Customize, which is the mode where
                // the color list is meant to matter.
                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;

                // A null Color list leaves List_ColorBall unchanged, so the previous colors are
                // sent. A non-null list replaces them entry for entry, in order.
                if (DataCenter.CurrentStyleSetting.Color != null)
                {
                    List_ColorBall.Clear();
                    for (int i = 0; i < DataCenter.CurrentStyleSetting.Color.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)DataCenter.CurrentStyleSetting.Color[i].ColorR;
                        colorBall.G = (int)DataCenter.CurrentStyleSetting.Color[i].ColorG;
                        colorBall.B = (int)DataCenter.CurrentStyleSetting.Color[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Breath adds the speed lookup to Steady's fields; direction and wavelength are not
        /// touched.
        /// </summary>
        public void SetLED_Breath()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Breath;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
                // If no speed member has the stored byte value, the Medium default set just above
                // stays in place.
                foreach (Enum_LED_Speed_CMD speed in Enum.GetValues(typeof(Enum_LED_Speed_CMD)))
                {
                    if ((byte)speed == DataCenter.CurrentStyleSetting.Speed)
                    {
                        Current_LED_Speed_CMD = speed;
                        break;
                    }
                }

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;

                if (DataCenter.CurrentStyleSetting.Color != null)
                {
                    List_ColorBall.Clear();
                    for (int i = 0; i < DataCenter.CurrentStyleSetting.Color.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)DataCenter.CurrentStyleSetting.Color[i].ColorR;
                        colorBall.G = (int)DataCenter.CurrentStyleSetting.Color[i].ColorG;
                        colorBall.B = (int)DataCenter.CurrentStyleSetting.Color[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// ColorCycle takes the same inputs as Breath: speed, brightness, RGB mode and colors.
        /// </summary>
        public void SetLED_ColorCycle()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.ColorCycle;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
                foreach (Enum_LED_Speed_CMD speed in Enum.GetValues(typeof(Enum_LED_Speed_CMD)))
                {
                    if ((byte)speed == DataCenter.CurrentStyleSetting.Speed)
                    {
                        Current_LED_Speed_CMD = speed;
                        break;
                    }
                }

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;

                if (DataCenter.CurrentStyleSetting.Color != null)
                {
                    List_ColorBall.Clear();
                    for (int i = 0; i < DataCenter.CurrentStyleSetting.Color.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)DataCenter.CurrentStyleSetting.Color[i].ColorR;
                        colorBall.G = (int)DataCenter.CurrentStyleSetting.Color[i].ColorG;
                        colorBall.B = (int)DataCenter.CurrentStyleSetting.Color[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Wave adds direction to the Breath inputs; wavelength keeps its previous value.
        /// </summary>
        public void SetLED_Wave()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Wave;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
                foreach (Enum_LED_Speed_CMD speed in Enum.GetValues(typeof(Enum_LED_Speed_CMD)))
                {
                    if ((byte)speed == DataCenter.CurrentStyleSetting.Speed)
                    {
                        Current_LED_Speed_CMD = speed;
                        break;
                    }
                }

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                // The fallback is LeftToRight when the stored Direction byte matches no member.
                Current_LED_Direction_CMD = Enum_LED_Direction_CMD.LeftToRight;
                foreach (Enum_LED_Direction_CMD direction in Enum.GetValues(typeof(Enum_LED_Direction_CMD)))
                {
                    if ((byte)direction == DataCenter.CurrentStyleSetting.Direction)
                    {
                        Current_LED_Direction_CMD = direction;
                        break;
                    }
                }


                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;


                if (DataCenter.CurrentStyleSetting.Color != null)
                {
                    List_ColorBall.Clear();
                    for (int i = 0; i < DataCenter.CurrentStyleSetting.Color.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)DataCenter.CurrentStyleSetting.Color[i].ColorR;
                        colorBall.G = (int)DataCenter.CurrentStyleSetting.Color[i].ColorG;
                        colorBall.B = (int)DataCenter.CurrentStyleSetting.Color[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Dance never rebuilds List_ColorBall, so SetStyle sends whatever colors the last style
        /// loaded, together with the previous direction and wavelength.
        /// </summary>
        public void SetLED_Dance()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Dance;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
                foreach (Enum_LED_Speed_CMD speed in Enum.GetValues(typeof(Enum_LED_Speed_CMD)))
                {
                    if ((byte)speed == DataCenter.CurrentStyleSetting.Speed)
                    {
                        Current_LED_Speed_CMD = speed;
                        break;
                    }
                }

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Radar is the only style method that also resolves the wavelength, so it sets all five
        /// settings fields as well as the colors.
        /// </summary>
        public void SetLED_Radar()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Radar;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;
                foreach (Enum_LED_Speed_CMD speed in Enum.GetValues(typeof(Enum_LED_Speed_CMD)))
                {
                    if ((byte)speed == DataCenter.CurrentStyleSetting.Speed)
                    {
                        Current_LED_Speed_CMD = speed;
                        break;
                    }
                }

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                foreach (Enum_LED_Brightness_CMD brightness in Enum.GetValues(typeof(Enum_LED_Brightness_CMD)))
                {
                    if ((byte)brightness == DataCenter.CurrentStyleSetting.Brightness)
                    {
                        Current_LED_Brightness_CMD = brightness;
                        break;
                    }
                }

                Current_LED_Direction_CMD = Enum_LED_Direction_CMD.LeftToRight;
                foreach (Enum_LED_Direction_CMD direction in Enum.GetValues(typeof(Enum_LED_Direction_CMD)))
                {
                    if ((byte)direction == DataCenter.CurrentStyleSetting.Direction)
                    {
                        Current_LED_Direction_CMD = direction;
                        break;
                    }
                }

                // The fallback is Medium when the stored WaveLength byte matches no member.
                Current_LED_WaveLength_CMD = Enum_LED_WaveLength_CMD.Medium;
                foreach (Enum_LED_WaveLength_CMD waveLenght in Enum.GetValues(typeof(Enum_LED_WaveLength_CMD)))
                {
                    if ((byte)waveLenght == DataCenter.CurrentStyleSetting.WaveLength)
                    {
                        Current_LED_WaveLength_CMD = waveLenght;
                        break;
                    }
                }

                Current_LED_RGBMode_CMD = DataCenter.CurrentStyleSetting.RGBMode ? Enum_LED_RGBMode_CMD.Rainbow : Enum_LED_RGBMode_CMD.Customize;

                if (DataCenter.CurrentStyleSetting.Color != null)
                {
                    List_ColorBall.Clear();
                    for (int i = 0; i < DataCenter.CurrentStyleSetting.Color.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)DataCenter.CurrentStyleSetting.Color[i].ColorR;
                        colorBall.G = (int)DataCenter.CurrentStyleSetting.Color[i].ColorG;
                        colorBall.B = (int)DataCenter.CurrentStyleSetting.Color[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Applies a steady color from a caller-supplied list instead of DataCenter, with
        /// brightness forced to Percent_100 and the mode forced to Customize. A null list keeps the
        /// previous colors.
        /// </summary>
        public void SetLED_Steady_Sync(List<ColorSetting> List_colorSetting)
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Steady;

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;
                Current_LED_RGBMode_CMD = Enum_LED_RGBMode_CMD.Customize;

                if (List_colorSetting != null)
                {
                    List_ColorBall.Clear();
                    // Each entry's ColorR/G/B is cast to int and then to byte when packed, so only
                    // the low 8 bits reach the device.
                    for (int i = 0; i < List_colorSetting.Count; i++)
                    {
                        ColorBall colorBall = new ColorBall();
                        colorBall.R = (int)List_colorSetting[i].ColorR;
                        colorBall.G = (int)List_colorSetting[i].ColorG;
                        colorBall.B = (int)List_colorSetting[i].ColorB;

                        List_ColorBall.Add(colorBall);
                    }
                }


                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends a fixed rainbow wave (Medium speed, 100% brightness, LeftToRight) regardless of
        /// DataCenter. Wavelength and colors keep their previous values.
        /// </summary>
        public void SetLED_Wave_Sync()
        {
            try
            {
                Current_LED_Style_CMD = Enum_LED_Style_CMD.Wave;

                Current_LED_Speed_CMD = Enum_LED_Speed_CMD.Medium;

                Current_LED_Brightness_CMD = Enum_LED_Brightness_CMD.Percent_100;

                Current_LED_Direction_CMD = Enum_LED_Direction_CMD.LeftToRight;

                Current_LED_RGBMode_CMD = Enum_LED_RGBMode_CMD.Rainbow;

                SetStyle();
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Builds and sends the style report around its own Init/CloseDevice pair, retrying until
        /// the device confirms. Any exception is logged and the handle is still closed.
        /// </summary>
        void SetStyle(bool bSave = false)
        {
            Init();
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    Array.Clear(SetFeatureData, 0, 65);
                    Array.Clear(GetFeatureData, 0, 65);
                    SetFeatureData[1] = 0x0D;
                    SetFeatureData[2] = 0xB0;
                    SetFeatureData[3] = 0x02;

                    SetFeatureData[6] = 0x01;
                    SetFeatureData[7] = 0x02;

                    // Bytes 9–14 carry the six Current_* enum values as bytes; byte 15 is set to
                    // zero.
                    SetFeatureData[9] = (byte)Current_LED_Style_CMD;
                    SetFeatureData[10] = (byte)Current_LED_Speed_CMD;
                    SetFeatureData[11] = (byte)Current_LED_Brightness_CMD;
                    SetFeatureData[12] = (byte)Current_LED_Direction_CMD;
                    SetFeatureData[13] = (byte)Current_LED_WaveLength_CMD;
                    SetFeatureData[14] = (byte)Current_LED_RGBMode_CMD;
                    SetFeatureData[15] = (byte)0x00;

                    // Colors are packed three bytes each from index 16: entry 0 goes to bytes
                    // 16–18, entry 1 to 19–21, and entry j to 16+3j through 18+3j. Entry 15 ends
                    // at byte 63, so sixteen colors fit. A seventeenth would need index 66, which
                    // throws; the exception is logged and nothing more is sent on that call.
                    for (int j = 0; j < List_ColorBall.Count; j++)
                    {
                        SetFeatureData[16 + (3 * j)] = (byte)List_ColorBall[j].R;
                        SetFeatureData[17 + (3 * j)] = (byte)List_ColorBall[j].G;
                        SetFeatureData[18 + (3 * j)] = (byte)List_ColorBall[j].B;
                    }

                    // The whole report, settings and colors, is written in one 65-byte output
                    // report on each attempt.
                    HID_Basic_WriteDeviceOutput_Overlapped(device, SetFeatureData, 65);

                    System.Threading.SpinWait.SpinUntil(() => false, Timesleep);

                    HID_Basic_ReadDeviceInput_Overlapped(device, GetFeatureData, 65);

                    // The exchange counts as confirmed only when the reply echoes the two header
                    // bytes and byte 9 equals the style just sent. After ten unconfirmed attempts,
                    // the method gives up without reporting failure.
                    if ((GetFeatureData[1] == 0x0D) && (GetFeatureData[2] == 0xB0) && (GetFeatureData[9] == (byte)Current_LED_Style_CMD))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            // Runs after both the normal path and the catch, so the handle opened by Init is
            // released either way.
            CloseDevice();
        }
        #endregion

        public void Save()
        {

        }
        #region -- ACPI_Light Profile --
        /// <summary>
        /// Makes this device current in DataCenter. When the profile check for DeviceID returns
        /// false, it builds a default StyleSetting for each style in
        /// DataCenter.CurrentPartItem.Style and appends them to
        /// DataCenter.CurrentList_StyleSetting.
        /// </summary>
        public static void List_Profile_Init()
        {
            try
            {
                DataCenter.CurrentMainDeviceName = DeviceID;

                int i;

                if (DataCenter.CurrentProfileFunction == null)
                {
                    DataCenter.CurrentProfileFunction = new ProfileFunction();
                }

                // Defaults are built only when CheckProfile_noLoadProfile returns false; when it
                // returns true, nothing else in this method changes.
                if (!DataCenter.CurrentProfileFunction.CheckProfile_noLoadProfile(DeviceID))
                {
                    if (DataCenter.CurrentList_DeviceSetting == null)
                    {
                        DataCenter.CurrentList_DeviceSetting = new List<DeviceSetting>();
                    }

                    if (DataCenter.CurrentDeviceSetting == null)
                    {
                        // FindIndex returns -1 when the part's style list has no Wave entry, and
                        // that value would be stored as the selected index.
                        DeviceSetting deviceSetting = new DeviceSetting()
                        {
                            DeviceName = DeviceID,
                            StyleSelectIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave),
                            StyleData = new List<StyleSetting>()
                        };
                        DataCenter.CurrentList_DeviceSetting.Add(deviceSetting);
                    }
                    else
                    {
                        // With an existing device setting, the selected index is reset to Wave's
                        // position and the style list is replaced by an empty one before the
                        // defaults are added.
                        DataCenter.CurrentStyleIndex = DataCenter.CurrentPartItem.Style.FindIndex(x => x == EnumStyle.Wave);
                        DataCenter.CurrentList_StyleSetting = new List<StyleSetting>();
                    }

                    i = 0;
                    foreach (var item in DataCenter.CurrentPartItem.Style)
                    {
                        // Every style starts with LEDEffect on and Brightness 3. StyleIndex is the
                        // style's position in CurrentPartItem.Style, so index 0 is the first
                        // listed style.
                        StyleSetting styleSetting = new StyleSetting()
                        {
                            StyleIndex = i,
                            Style = item,
                            LEDEffect = true,
                            Brightness = 3
                        };

                        // Init-InitList
                        switch (item)
                        {
                            // LED其他效果大部分都有回復預設值
                            case EnumStyle.Steady:
                                // Steady defaults to custom mode with one red entry; each entry is
                                // copied into a fresh ColorSetting, so later edits do not touch
                                // the seed list.
                                styleSetting.RGBMode = false;
                                List<ColorSetting> list_colorSetting_Steady = new List<ColorSetting>
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int j = 0; j < list_colorSetting_Steady.Count; j++)
                                {
                                    ColorSetting colorSetting = new ColorSetting()
                                    {
                                        // Red 255 ,Green : 0, Blue : 0
                                        ColorR = list_colorSetting_Steady[j].ColorR,
                                        ColorG = list_colorSetting_Steady[j].ColorG,
                                        ColorB = list_colorSetting_Steady[j].ColorB,
                                        ToggleButton = list_colorSetting_Steady[j].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                break;
                            case EnumStyle.Breath:
                                // Breath defaults to custom mode with two colors, (0,255,255) then
                                // (255,0,255), and Speed 2.
                                styleSetting.RGBMode = false;
                                List<ColorSetting> list_colorSetting_Breath = new List<ColorSetting>
                                {
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int j = 0; j < list_colorSetting_Breath.Count; j++)
                                {
                                    ColorSetting colorSetting = new ColorSetting()
                                    {
                                        // Red : 0, Green : 255, Blue : 255
                                        ColorR = list_colorSetting_Breath[j].ColorR,
                                        ColorG = list_colorSetting_Breath[j].ColorG,
                                        ColorB = list_colorSetting_Breath[j].ColorB,
                                        ToggleButton = list_colorSetting_Breath[j].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                break;
                            // ColorCycle defaults to RGBMode on, so the device gets Rainbow, but
                            // it still seeds the same two colors as Breath.
                            case EnumStyle.ColorCycle:
                                //2021 10 05 預設改成開RGB
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_colorSetting_ColorCycle = new List<ColorSetting>
                                {
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int j = 0; j < list_colorSetting_ColorCycle.Count; j++)
                                {
                                    ColorSetting colorSetting = new ColorSetting()
                                    {
                                        ColorR = list_colorSetting_ColorCycle[j].ColorR,
                                        ColorG = list_colorSetting_ColorCycle[j].ColorG,
                                        ColorB = list_colorSetting_ColorCycle[j].ColorB,
                                        ToggleButton = list_colorSetting_ColorCycle[j].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                break;
                            // Wave defaults to Rainbow with the same two seed colors, Speed 2 and
                            // Direction 1.
                            case EnumStyle.Wave:
                                //2021 10 05 預設改成開RGB
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_colorSetting_Wave = new List<ColorSetting>
                                {
                                    new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 255, ToggleButton = true },
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255, ToggleButton = true }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int j = 0; j < list_colorSetting_Wave.Count; j++)
                                {
                                    ColorSetting colorSetting = new ColorSetting()
                                    {
                                        // Red : 0, Green : 255, Blue : 255
                                        ColorR = list_colorSetting_Wave[j].ColorR,
                                        ColorG = list_colorSetting_Wave[j].ColorG,
                                        ColorB = list_colorSetting_Wave[j].ColorB,
                                        ToggleButton = list_colorSetting_Wave[j].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Direction = 1;
                                break;
                            // LED其他效果都內建Rainbow
                            case EnumStyle.Dance:
                                // Dance gets only a speed; no color list is created here, which
                                // matches SetLED_Dance never reading colors.
                                styleSetting.Speed = 2;
                                break;
                            // Radar defaults to Rainbow with one red seed color, Speed 2,
                            // Direction 9 and WaveLength 2.
                            case EnumStyle.Radar:
                                //2021 10 05 預設改成開RGB
                                styleSetting.RGBMode = true;
                                List<ColorSetting> list_colorSetting_Radar = new List<ColorSetting>
                                {
                                    new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0, ToggleButton = true }
                                };
                                styleSetting.Color = new List<ColorSetting>();
                                for (int j = 0; j < list_colorSetting_Radar.Count; j++)
                                {
                                    ColorSetting colorSetting = new ColorSetting()
                                    {
                                        // Red : 255, Green : 0, Blue : 0
                                        ColorR = list_colorSetting_Radar[j].ColorR,
                                        ColorG = list_colorSetting_Radar[j].ColorG,
                                        ColorB = list_colorSetting_Radar[j].ColorB,
                                        ToggleButton = list_colorSetting_Radar[j].ToggleButton
                                    };
                                    styleSetting.Color.Add(colorSetting);
                                }
                                styleSetting.Speed = 2;
                                styleSetting.Direction = 9;
                                styleSetting.WaveLength = 2;
                                break;
                            // Off and any unlisted style keep only the common fields set in the
                            // initializer.
                            case EnumStyle.Off:
                            default:

                                break;
                        }

                        // Settings are appended in the same order as the part's style list, so
                        // each StyleIndex equals the setting's position in the list, provided
                        // CurrentList_StyleSetting was empty beforehand.
                        DataCenter.CurrentList_StyleSetting.Add(styleSetting);

                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }
        #endregion
    }
}

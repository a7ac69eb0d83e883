/*
 * Drives the lighting of a USB HID keyboard through pairs of 65-byte reports: a request is
 * written, then the reply is read into GetFeatureData. Most commands sit in bytes 1 and 2, with a
 * page or style number in byte 3 and a value from byte 5. Init opens the device and reads the
 * layout language, which later picks the GK41LP offset table used for per-key colours. Effect
 * setters read a settings page with GetPages into a static Page_N buffer, patch some bytes and
 * write the page back. SetStyle then selects the effect and saves by default, and getters read the
 * same pages to fill the Current* fields. The request buffers and every page are shared state, so
 * calls on one instance must run one at a time.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Shapes;
using System.Timers;
using System.Collections.Generic;
using System.Drawing.Imaging;
using static PelravelHid.HID_Basic;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The device handle, the two request buffers and the Current* fields belong to the instance.
    /// Pages, key tables, Language, Skin and Version are static and shared by all instances.
    /// </summary>
    public class Class_GK41Lite
    {
        //VID, PID
        private const int VID_GK41 = 0xDB0;
        /// <summary>
        /// Init pairs VID_GK41 with this PID first and with PID_GK41_stalker second;
        /// VID_GK41_stalker holds the same value as VID_GK41.
        /// </summary>
        private const int PID_GK41 = 0xB4A;
        private const int VID_GK41_stalker = 0xDB0;
        private const int PID_GK41_stalker = 0x3C16;
        /// <summary>
        /// Holds the handle from openMyDevice_Overlapped, and IntPtr.Zero means no device is open.
        /// Init tests it after each open attempt and CloseDevice resets it on success. Every
        /// request method passes it on as is, so Init must succeed before any of them is called.
        /// </summary>
        public nint device = IntPtr.Zero;

        /// <summary>
        /// Outgoing buffer reused by most requests. Each request clears all 65 bytes, sets its
        /// command bytes and leaves byte 0 at zero.
        /// </summary>
        private byte[] SetFeatureData = new byte[DataLength_RW];
        /// <summary>
        /// Every read in this class fills this buffer, including reads that only take the
        /// acknowledgement after a page write. The retry loops treat a reply as matching when bytes
        /// 1 to 3 echo the request, so the contents mean something only right after the matching
        /// read.
        /// </summary>
        private byte[] GetFeatureData = new byte[DataLength_RW];
        /// <summary>
        /// Length of every report and page buffer. The fields above can use it in their
        /// initializers because a const does not depend on declaration order.
        /// </summary>
        private const int DataLength_RW = 65;

        /// <summary>
        /// Set by ReadFWVersion and empty until the first call; being static, it holds the last
        /// value read by any instance.
        /// </summary>
        public static string Version = "";
        public static string OldVersion = "";

        /// <summary>
        /// Static copies of device pages 0 to 13, each holding one full 65-byte reply as copied by
        /// GetPages, echoed header bytes included. Setters patch these in place and send them back
        /// whole, so a page has to be read before it is written or bytes 1 and 3 would still be
        /// zero.
        /// </summary>
        public static byte[] Page_0 = new byte[DataLength_RW];
        public static byte[] Page_1 = new byte[DataLength_RW];
        public static byte[] Page_2 = new byte[DataLength_RW];
        public static byte[] Page_3 = new byte[DataLength_RW];
        public static byte[] Page_4 = new byte[DataLength_RW];
        public static byte[] Page_5 = new byte[DataLength_RW];
        public static byte[] Page_6 = new byte[DataLength_RW];
        public static byte[] Page_7 = new byte[DataLength_RW];
        public static byte[] Page_8 = new byte[DataLength_RW];
        public static byte[] Page_9 = new byte[DataLength_RW];
        public static byte[] Page_10 = new byte[DataLength_RW];
        public static byte[] Page_11 = new byte[DataLength_RW];
        public static byte[] Page_12 = new byte[DataLength_RW];
        public static byte[] Page_13 = new byte[DataLength_RW];

        /// <summary>
        /// Flat 420-byte image of the per-key colours spread over pages 6 to 13. Positions 0–31
        /// come from page 6, 32–391 from pages 7 to 12 (60 bytes each) and 392–419 from page 13.
        /// The offset tables place each key at a position such as 0, 36 or 393, with R, G and B in
        /// three consecutive bytes.
        /// </summary>
        public static byte[] Page_Customize = new byte[420];

        /// <summary>
        /// Per-layout lists of WPF Path shapes, each with two counters; all are static and start
        /// empty and at zero.
        /// </summary>
        public static List<Path> GK41_RadioButtonList_US = new List<Path>();
        public static int GK41LP_US_Number = 0;
        public static int GK41LP_US_Number_Checked = 0;

        public static List<Path> GK41_RadioButtonList_EU = new List<Path>();
        public static int GK41LP_EU_Number = 0;
        public static int GK41LP_EU_Number_Checked = 0;

        public static List<Path> GK41_RadioButtonList_JP = new List<Path>();
        public static int GK41LP_JP_Number = 0;
        public static int GK41LP_JP_Number_Checked = 0;

        /// <summary>
        /// Keyboard layout reported by the device. Error is only the initial value, because
        /// GetLanguage never assigns it, and the custom-colour methods change nothing while
        /// Language is still Error. KR uses the US offset table.
        /// </summary>
        public enum EnumLanguage
        {
            Error = 0,
            US = 1,
            EU = 2,
            JP = 3,
            KR = 4
        }

        /// <summary>
        /// Static, so the layout found by the last GetLanguage call applies to every instance; it
        /// stays Error until Init finds a device.
        /// </summary>
        public static EnumLanguage Language = EnumLanguage.Error;

        /// <summary>
        /// Set by GetGK41style; the numeric values equal that method's return codes.
        /// </summary>
        public enum EnumSkin
        {
            UNKNOW = 0,
            DUSK_A1 = 1,
            DUSK_A2 = 2,
            DAWN_B1 = 3,
            DAWN_B2 = 4
        }

        public static EnumSkin Skin = EnumSkin.UNKNOW;

        /// <summary>
        /// Sends command 0x12 with byte 2 at 0x00 and maps reply byte 25 to a layout. Both buffers
        /// are cleared first, so a reply that leaves byte 25 at zero lands in the default branch.
        /// </summary>
        public void GetLanguage()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            Array.Clear(GetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x12;
            SetFeatureData[2] = 0x00;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            // 1 maps to US, 2 to EU, 3 to JP and 5 to KR. Anything else, including 0 and 4, gives
            // US. No echo check is made before reading byte 25.
            switch (GetFeatureData[25])
            {
                case 0x01:
                    Language = EnumLanguage.US;
                    break;
                case 0x02:
                    Language = EnumLanguage.EU;
                    break;
                case 0x03:
                    Language = EnumLanguage.JP;
                    break;
                case 0x05:
                    Language = EnumLanguage.KR;
                    break;
                default:
                    Language = EnumLanguage.US;
                    break;
            }
        }

        /// <summary>
        /// Tries two product IDs under one vendor ID and keeps the first handle that is not
        /// IntPtr.Zero. It then reads the layout, so Language is set before any custom-colour call.
        /// If both opens fail it returns false and device stays IntPtr.Zero.
        /// </summary>
        public bool Init()
        {
            device = openMyDevice_Overlapped(VID_GK41, PID_GK41, 1, 0, 1);
            if (device == IntPtr.Zero)
            {
                // This second open runs only when the first returned IntPtr.Zero, so a device
                // matching PID_GK41 is always preferred.
                device = openMyDevice_Overlapped(VID_GK41, PID_GK41_stalker, 1, 0, 1);
            }
            if (device != IntPtr.Zero)
            {
                GetLanguage();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a return of exactly 1 from the library close counts as success. Any other value
        /// leaves device holding the old handle and returns false, so a later Init would overwrite
        /// it.
        /// </summary>
        public bool CloseDevice()
        {
            if (PelravelHid.HID_Basic.CloseDevice(device) == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }

        public void ReadFWVersion()
        {
            // First phase: up to 100 attempts, retried only when the write or read throws, with 10
            // ms between attempts. The first attempt that completes without an exception ends the
            // loop, whatever the reply holds.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    Array.Clear(SetFeatureData, 0, DataLength_RW);
                    SetFeatureData[1] = 0x12;
                    SetFeatureData[2] = 0x20;
                    WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                    ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                    break;
                }
                catch (Exception) { Thread.Sleep(10); }
            }

            // Second phase repeats the request until reply bytes 1 and 2 echo 0x12 and 0x20. The
            // break comes once Count reaches 101, so at most 101 extra round trips of at least 10
            // ms each run before the buffer is used as it stands.
            int Count = 0;
            while (GetFeatureData[1] != 0x12 || GetFeatureData[2] != 0x20)
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x12;
                SetFeatureData[2] = 0x20;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                Thread.Sleep(10);
                Count++;
                if (Count > 100) { break; }
            }
            // Takes single characters from reply bytes 11, 15, 17, 21 and 23 and joins them as
            // X.YY.ZZ, with Convert.ToChar turning each byte into the char with that code. For
            // example, bytes holding the characters 1, 0, 2, 0 and 5 give "1.02.05".
            Version = Convert.ToChar(GetFeatureData[11]).ToString() + "." + Convert.ToChar(GetFeatureData[15]).ToString() + Convert.ToChar(GetFeatureData[17]).ToString() + "." + Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
            // Keeps only the last two characters, so the example above gives "05".
            OldVersion = Convert.ToChar(GetFeatureData[21]).ToString() + Convert.ToChar(GetFeatureData[23]).ToString();
        }

        /// <summary>
        /// Command 0x41 with byte 2 at 0x80; DisableRemoteControl sends the same command with 0x00.
        /// Both read the reply once without looking at it.
        /// </summary>
        public void EnableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x80;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
        }

        public void DisableRemoteControl()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x00;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
        }

        /// <summary>
        /// Runs two exchanges. The first sends 0x41/0x04 and retries up to 101 times until the
        /// reply echoes both bytes; its content is then discarded. The second sends 0x55/0x41 with
        /// byte 5 at 0x02, and a matching reply carries a byte pair that selects the skin.
        /// </summary>
        public int GetGK41style()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            Array.Clear(GetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x41;
            SetFeatureData[2] = 0x04;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            int Count = 0;
            while (GetFeatureData[1] != 0x41 || GetFeatureData[2] != 0x04)
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                Array.Clear(GetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x41;
                SetFeatureData[2] = 0x04;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                Thread.Sleep(10);
                Count++;
                if (Count > 100) { break; }
            }

            // This exchange is tried once with no retry. A reply that does not echo bytes 1, 2 and
            // 5 leaves Skin at UNKNOW and returns 0.
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            Array.Clear(GetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x55;
            SetFeatureData[2] = 0x41;
            SetFeatureData[5] = 0x02;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            Thread.Sleep(10);
            if (GetFeatureData[1] == 0x55 && GetFeatureData[2] == 0x41 && GetFeatureData[5] == 0x02)
            {
                // Byte 6 picks the family (0x41 for the DUSK values, 0x42 for DAWN) and byte 7 the
                // variant (0x31 for 1, 0x32 for 2). For example, 0x42 followed by 0x32 gives
                // DAWN_B2 and returns 4, and any other pair gives UNKNOW and 0.
                if (GetFeatureData[6] == 0x41 && GetFeatureData[7] == 0x31)
                {
                    Skin = EnumSkin.DUSK_A1;
                    return 1;
                }
                else if (GetFeatureData[6] == 0x41 && GetFeatureData[7] == 0x32)
                {
                    Skin = EnumSkin.DUSK_A2;
                    return 2;
                }
                else if (GetFeatureData[6] == 0x42 && GetFeatureData[7] == 0x31)
                {
                    Skin = EnumSkin.DAWN_B1;
                    return 3;
                }
                else if (GetFeatureData[6] == 0x42 && GetFeatureData[7] == 0x32)
                {
                    Skin = EnumSkin.DAWN_B2;
                    return 4;
                }
                else
                {
                    Skin = EnumSkin.UNKNOW;
                    return 0;
                }
            }
            else
            {
                Skin = EnumSkin.UNKNOW;
                return 0;
            }
        }

        /// <summary>
        /// Last effect settings loaded by GetLEDData. CurrentR starts at 0xFF and the others at 0.
        /// Each GetLEDData case updates only the fields its style stores, so the rest keep values
        /// from earlier reads.
        /// </summary>
        public byte CurrentR = 0xFF;
        public byte CurrentG;
        public byte CurrentB;
        public byte CurrentStyle;
        public byte CurrentDirection;
        public byte CurrentSpeed;
        public byte CurrentFadeOutSpeed;
        public byte CurrentBrightness;
        /// <summary>
        /// Holds byte 5 of a colour-mode reply or of page 3. SetRGBColor and SetWave store 0 when
        /// their RGB flag is true and 1 when it is false, so 0 here matches the flag being on.
        /// </summary>
        public byte CurrentRGBColor;
        public byte CurrentSideColor;

        /// <summary>
        /// Sends 0x52/0x28, takes reply byte 5 as the active style number and loads that style's
        /// settings. The number uses the LED_Style values that SetStyle sends in the same byte
        /// under command 0x51. No echo check is made, so a stray reply picks whatever style its
        /// byte 5 holds.
        /// </summary>
        public void GetStyle()
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x52;
            SetFeatureData[2] = 0x28;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            CurrentStyle = GetFeatureData[5];

            GetLEDData(CurrentStyle);
        }

        /// <summary>
        /// Fetches the page or pages that hold the style and copies its fields into the Current*
        /// members. The byte positions are the ones the matching setter writes. For example, style
        /// 4 reads page 3: bytes 25–28 for R, G, B and brightness, 30 for direction, 31 for
        /// fade-out and 21 for speed. Style 12 and any unlisted number match no case, so nothing is
        /// read.
        /// </summary>
        public void GetLEDData(byte Style)
        {
            switch (Style)
            {
                case 0:
                    GetPages(0);
                    CurrentBrightness = Page_0[16];
                    break;
                case 1:
                    GetPages(1);
                    CurrentR = Page_1[49];
                    CurrentG = Page_1[50];
                    CurrentB = Page_1[51];
                    CurrentBrightness = Page_1[52];
                    break;
                case 2:
                    GetPages(2);
                    CurrentR = Page_2[9];
                    CurrentG = Page_2[10];
                    CurrentB = Page_2[11];
                    CurrentBrightness = Page_2[12];
                    CurrentSpeed = Page_2[15];
                    break;
                // Wave spans two pages: colour, brightness and speed sit at the end of page 2, and
                // the colour-mode flag and direction at the start of page 3.
                case 3:
                    GetPages(2);
                    CurrentR = Page_2[61];
                    CurrentG = Page_2[62];
                    CurrentB = Page_2[63];
                    CurrentBrightness = Page_2[64];
                    CurrentSpeed = Page_2[57];
                    GetPages(3);
                    CurrentRGBColor = Page_3[5];
                    CurrentDirection = Page_3[6];
                    break;
                case 4:
                    GetPages(3);
                    CurrentR = Page_3[25];
                    CurrentG = Page_3[26];
                    CurrentB = Page_3[27];
                    CurrentBrightness = Page_3[28];
                    CurrentDirection = Page_3[30];
                    CurrentFadeOutSpeed = Page_3[31];
                    CurrentSpeed = Page_3[21];
                    break;
                case 5:
                    GetPages(3);
                    CurrentR = Page_3[49];
                    CurrentG = Page_3[50];
                    CurrentB = Page_3[51];
                    CurrentBrightness = Page_3[52];
                    CurrentDirection = Page_3[54];
                    CurrentFadeOutSpeed = Page_3[55];
                    CurrentSpeed = Page_3[45];
                    break;
                // WhirlpoolFix shares bytes 45 and 52 of page 3 with case 5. It reads direction
                // from byte 55, the byte case 5 treats as fade-out speed, matching where
                // SetWhirlpoolFix writes it.
                case 6:
                    GetPages(3);
                    CurrentBrightness = Page_3[52];
                    CurrentDirection = Page_3[55];
                    CurrentSpeed = Page_3[45];
                    break;
                case 7:
                    GetPages(4);
                    CurrentBrightness = Page_4[20];
                    CurrentDirection = Page_4[23];
                    CurrentSpeed = Page_4[13];
                    break;
                case 8:
                    GetPages(5);
                    CurrentR = Page_5[13];
                    CurrentG = Page_5[14];
                    CurrentB = Page_5[15];
                    CurrentBrightness = Page_5[16];
                    CurrentDirection = Page_5[18];
                    CurrentFadeOutSpeed = Page_5[19];
                    CurrentSpeed = Page_5[9];
                    break;
                // SetRipple stores two fade-out bytes, 47 and 48; only byte 47 is read back.
                case 9:
                    GetPages(5);
                    CurrentR = Page_5[37];
                    CurrentG = Page_5[38];
                    CurrentB = Page_5[39];
                    CurrentBrightness = Page_5[40];
                    CurrentDirection = Page_5[42];
                    CurrentFadeOutSpeed = Page_5[47];
                    CurrentSpeed = Page_5[33];
                    break;
                // Reactive keeps its direction at page 6 byte 10, so a second page read follows
                // the page 5 fields.
                case 10:
                    GetPages(5);
                    CurrentR = Page_5[61];
                    CurrentG = Page_5[62];
                    CurrentB = Page_5[63];
                    CurrentBrightness = Page_5[64];
                    CurrentSpeed = Page_5[57];
                    GetPages(6);
                    CurrentDirection = Page_6[10];
                    break;
                // Customize has no single colour, so R, G and B are set to 0xFF, 0, 0 and only
                // brightness comes from page 6 byte 28. Per-key colours are loaded by
                // GetCustomize.
                case 11:
                    GetPages(6);
                    CurrentBrightness = Page_6[28];
                    CurrentR = 0xff;
                    CurrentG = 0x00;
                    CurrentB = 0x00;
                    break;
            }
        }

        /// <summary>
        /// Requests page PageNumber with command 0x56/0x20 and copies the full reply into the
        /// matching static page. A number above 13 still sends the request but stores nothing.
        /// </summary>
        public void GetPages(byte PageNumber)
        {
            Array.Clear(SetFeatureData, 0, DataLength_RW);
            SetFeatureData[1] = 0x56;
            SetFeatureData[2] = 0x20;
            SetFeatureData[3] = (byte)PageNumber;
            WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            int Count = 0;
            // Retries until the reply echoes 0x56, 0x20 and the page number. Each retry sleeps 5
            // ms before and 10 ms after, and the loop stops after 101 retries and keeps the last
            // reply, so a page read can take well over a second on a silent device.
            while (GetFeatureData[1] != 0x56 || GetFeatureData[2] != 0x20 || GetFeatureData[3] != PageNumber)
            {
                Thread.Sleep(5);
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x56;
                SetFeatureData[2] = 0x20;
                SetFeatureData[3] = (byte)PageNumber;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                Thread.Sleep(10);
                Count++;
                if (Count > 100) { break; }
            }

            // The whole reply, header included, is copied. Because of this, a later write of the
            // page still carries 0x56 in byte 1 and the page number in byte 3, and setters only
            // change byte 2.
            switch (PageNumber)
            {
                case 0:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_0[i] = GetFeatureData[i];
                    }
                    break;
                case 1:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_1[i] = GetFeatureData[i];
                    }
                    break;
                case 2:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_2[i] = GetFeatureData[i];
                    }
                    break;
                case 3:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_3[i] = GetFeatureData[i];
                    }
                    break;
                case 4:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_4[i] = GetFeatureData[i];
                    }
                    break;
                case 5:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_5[i] = GetFeatureData[i];
                    }
                    break;
                case 6:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_6[i] = GetFeatureData[i];
                    }
                    break;
                case 7:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_7[i] = GetFeatureData[i];
                    }
                    break;
                case 8:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_8[i] = GetFeatureData[i];
                    }
                    break;
                case 9:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_9[i] = GetFeatureData[i];
                    }
                    break;
                case 10:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_10[i] = GetFeatureData[i];
                    }
                    break;
                case 11:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_11[i] = GetFeatureData[i];
                    }
                    break;
                case 12:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_12[i] = GetFeatureData[i];
                    }
                    break;
                case 13:
                    for (int i = 0; i < DataLength_RW; i++)
                    {
                        Page_13[i] = GetFeatureData[i];
                    }
                    break;
            }
        }

        /// <summary>
        /// Only styles 2, 3, 4, 5, 8 and 9 are queried; any other style leaves CurrentRGBColor
        /// unchanged. The query is 0x52/0x92 with the style in byte 3, retried until all three
        /// bytes are echoed, and byte 5 of the reply is the mode.
        /// </summary>
        public void GetRGBColor(byte Style)
        {
            switch (Style)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                case 8:
                case 9:
                    Array.Clear(SetFeatureData, 0, DataLength_RW);
                    SetFeatureData[1] = 0x52;
                    SetFeatureData[2] = 0x92;
                    SetFeatureData[3] = (byte)Style;
                    WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                    ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                    int Count = 0;
                    while (GetFeatureData[1] != 0x52 || GetFeatureData[2] != 0x92 || GetFeatureData[3] != (byte)Style)
                    {
                        Array.Clear(SetFeatureData, 0, DataLength_RW);
                        SetFeatureData[1] = 0x52;
                        SetFeatureData[2] = 0x92;
                        SetFeatureData[3] = (byte)Style;
                        WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                        ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
                        Thread.Sleep(10);
                        Count++;
                        if (Count > 100) { break; }
                    }
                    CurrentRGBColor = GetFeatureData[5];
                    break;
            }
        }

        /// <summary>
        /// Command 0x51/0x92 with the style in byte 3. Byte 5 is 0 when bRGBColor is true and 0x01
        /// when false. No Save is sent here; the setters that call this finish with SetStyle, which
        /// saves.
        /// </summary>
        public void SetRGBColor(byte Style, bool bRGBColor)
        {
            if (bRGBColor)
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = (byte)Style;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            }
            else
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x92;
                SetFeatureData[3] = (byte)Style;
                SetFeatureData[5] = 0x01;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            }
        }

        /// <summary>
        /// Puts the style number in byte 5 of command 0x51/0x28. Any exception from the exchange is
        /// swallowed and Save still runs when bSave is true, so callers get no sign of failure.
        /// Passing false skips the extra Save exchange, as SetSteadySync does.
        /// </summary>
        public void SetStyle(byte Style, bool bSave = true)
        {
            try
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x51;
                SetFeatureData[2] = 0x28;
                SetFeatureData[5] = Style;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            }
            catch (Exception) { }

            if (bSave) { Save(); }
        }

        /// <summary>
        /// Command 0x50/0x55 with no arguments. Exceptions are swallowed as in SetStyle, and
        /// SetStyle calls this by default after every effect change.
        /// </summary>
        public void Save()
        {
            try
            {
                Array.Clear(SetFeatureData, 0, DataLength_RW);
                SetFeatureData[1] = 0x50;
                SetFeatureData[2] = 0x55;
                WriteDeviceOutput_Overlapped(device, SetFeatureData, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds its own local buffer, so a request prepared in SetFeatureData is left alone. It
        /// sends command 0x56/0x15 with byte 3 at 0, setCount in byte 5, dataPoint_Define in byte 7
        /// and 0x99 in bytes 9 to 12.
        /// </summary>
        private bool SetGroupData(byte setCount, byte dataPoint_Define)
        {
            byte[] data = new byte[DataLength_RW];
            Array.Clear(data, 0, DataLength_RW);
            data[1] = 0x56;
            data[2] = 0x15;
            data[3] = 0x00;
            data[5] = setCount;
            data[7] = dataPoint_Define;
            data[9] = 0x99;
            data[10] = 0x99;
            data[11] = 0x99;
            data[12] = 0x99;
            // The two return values are joined with a bitwise AND, and only a result of exactly 1
            // gives true. For example, 1 and 1 give true, while 1 and 0 give false.
            int ok = ((WriteDeviceOutput_Overlapped(device, data, DataLength_RW) & ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW)));
            // The 1 ms pause runs before returning, whatever the outcome.
            Thread.Sleep(1);
            return ok == 1;
        }

        /// <summary>
        /// Reads page 0, stores Brightness in both byte 16 and byte 40, writes the page back and
        /// selects style 0 with a save. GetLEDData reads brightness back only from byte 16.
        /// </summary>
        public void SetCustomOverLap(byte Brightness)
        {
            GetPages(0);
            // Byte 2 changes from the read code 0x20 to 0x21, so the same buffer goes out as a
            // page write. Bytes 1 and 3 still hold 0x56 and the page number from the read, and
            // every setter below repeats this step.
            Page_0[2] = 0x21;
            Page_0[16] = Brightness;
            Page_0[40] = Brightness;
            WriteDeviceOutput_Overlapped(device, Page_0, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.CustomOverLap));
        }

        /// <summary>
        /// Same read, patch and write steps on page 1: bytes 49 to 52 take R, G, B and brightness,
        /// then Steady is selected and saved.
        /// </summary>
        public void SetSteady(byte R, byte G, byte B, byte Brightness)
        {
            GetPages(1);
            Page_1[2] = 0x21;
            Page_1[49] = R;
            Page_1[50] = G;
            Page_1[51] = B;
            Page_1[52] = Brightness;
            WriteDeviceOutput_Overlapped(device, Page_1, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Steady));
        }

        /// <summary>
        /// Sends the cached Page_1 without reading it first and selects Steady without saving. It
        /// therefore needs Page_1 to already hold a page read by GetPages(1); otherwise bytes 1 and
        /// 3 are zero. Exceptions from any step are swallowed, so a failed write ends the call
        /// silently.
        /// </summary>
        public void SetSteadySync(byte R, byte G, byte B, byte Brightness)
        {
            try
            {
                Page_1[2] = 0x21;
                Page_1[49] = R;
                Page_1[50] = G;
                Page_1[51] = B;
                Page_1[52] = Brightness;
                WriteDeviceOutput_Overlapped(device, Page_1, DataLength_RW);
                ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

                SetStyle(Convert.ToByte(LED_Style.Steady), false);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets the colour mode before the page is read, then patches page 2 bytes 9 to 12 and 15
        /// and selects Breath. R, G and B are written as given whatever the RGBColor flag is.
        /// </summary>
        public void SetBreath(byte R, byte G, byte B, byte Brightness, byte Speed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Breath), RGBColor);
            
            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[9] = R;
            Page_2[10] = G;
            Page_2[11] = B;
            Page_2[12] = Brightness;
            Page_2[15] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_2, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Breath));
        }

        /// <summary>
        /// Wave stores the colour-mode flag twice: once through SetRGBColor and again in page 3
        /// byte 5, using the same encoding of 0 for true.
        /// </summary>
        public void SetWave(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Wave), RGBColor);

            // In RGB colour mode the stored colour is forced to 255, 255, 255, replacing whatever
            // the caller passed.
            if (RGBColor)
            {
                R = 255; G = 255; B = 255;
            }

            // Page 2 is read and written before page 3, and both writes finish before SetStyle
            // selects the effect.
            GetPages(2);
            Page_2[2] = 0x21;
            Page_2[61] = R;
            Page_2[62] = G;
            Page_2[63] = B;
            Page_2[64] = Brightness;
            Page_2[57] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_2, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[5] = (byte)(RGBColor ? 0x00 : 0x01);
            Page_3[6] = Direction;
            WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Wave));
        }

        /// <summary>
        /// Patches page 3 at bytes 21 (speed), 25 to 28 (R, G, B, brightness), 30 (direction) and
        /// 31 (fade-out), the positions GetLEDData case 4 reads.
        /// </summary>
        public void SetRadar(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Radar), RGBColor);

            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[25] = R;
            Page_3[26] = G;
            Page_3[27] = B;
            Page_3[28] = Brightness;
            Page_3[30] = Direction;
            Page_3[31] = FadeOutSpeed;
            Page_3[21] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Radar));
        }

        /// <summary>
        /// Uses the Radar layout moved 24 bytes along page 3: speed at 45, colour and brightness at
        /// 49 to 52, direction at 54 and fade-out at 55.
        /// </summary>
        public void SetRadarSwirl(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.RadarSwirl), RGBColor);

            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[49] = R;
            Page_3[50] = G;
            Page_3[51] = B;
            Page_3[52] = Brightness;
            Page_3[54] = Direction;
            Page_3[55] = FadeOutSpeed;
            Page_3[45] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.RadarSwirl));
        }

        /// <summary>
        /// Shares page 3 with RadarSwirl: brightness at 52 and speed at 45 are the same bytes.
        /// Direction goes to 55, which RadarSwirl uses for fade-out, so setting either effect
        /// changes the values stored for the other.
        /// </summary>
        public void SetWhirlpoolFix(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(3);
            Page_3[2] = 0x21;
            Page_3[52] = Brightness;
            Page_3[55] = Direction;
            Page_3[45] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_3, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.WhirlpoolFix));
        }

        /// <summary>
        /// Page 4 holds speed at 13, brightness at 20 and direction at 23. There is no colour
        /// argument and no colour-mode exchange.
        /// </summary>
        public void SetWhirlpool(byte Brightness, byte Speed, byte Direction)
        {
            GetPages(4);
            Page_4[2] = 0x21;
            Page_4[20] = Brightness;
            Page_4[23] = Direction;
            Page_4[13] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_4, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Whirlpool));
        }

        /// <summary>
        /// Page 5 holds speed at 9, colour and brightness at 13 to 16, direction at 18 and fade-out
        /// at 19, read back by GetLEDData case 8.
        /// </summary>
        public void SetHorizon(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Horizon), RGBColor);

            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[13] = R;
            Page_5[14] = G;
            Page_5[15] = B;
            Page_5[16] = Brightness;
            Page_5[18] = Direction;
            Page_5[19] = FadeOutSpeed;
            Page_5[9] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Horizon));
        }

        /// <summary>
        /// Uses page 5 again, 24 bytes after Horizon's fields, with a second fade-out byte at 48
        /// right after the first at 47.
        /// </summary>
        public void SetRipple(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction, byte FadeOutSpeed1, byte FadeOutSpeed2, bool RGBColor)
        {
            SetRGBColor(Convert.ToByte(LED_Style.Ripple), RGBColor);

            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[37] = R;
            Page_5[38] = G;
            Page_5[39] = B;
            Page_5[40] = Brightness;
            Page_5[42] = Direction;
            Page_5[47] = FadeOutSpeed1;
            Page_5[48] = FadeOutSpeed2;
            Page_5[33] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Ripple));
        }

        /// <summary>
        /// Always sends colour mode with the flag false, so byte 5 is 0x01. Its settings span two
        /// pages: colour, brightness and speed at the end of page 5, and direction at page 6 byte
        /// 10.
        /// </summary>
        public void SetReactive(byte R, byte G, byte B, byte Brightness, byte Speed, byte Direction)
        {
            bool RGBColor = false;
            SetRGBColor(Convert.ToByte(LED_Style.Reactive), RGBColor);

            GetPages(5);
            Page_5[2] = 0x21;
            Page_5[61] = R;
            Page_5[62] = G;
            Page_5[63] = B;
            Page_5[64] = Brightness;
            Page_5[57] = Speed;
            WriteDeviceOutput_Overlapped(device, Page_5, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            GetPages(6);
            Page_6[2] = 0x21;
            Page_6[10] = Direction;
            WriteDeviceOutput_Overlapped(device, Page_6, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Reactive));
        }

        /// <summary>
        /// Reads brightness from page 6. It then copies pages 6 to 13, in the layout SetCustomize
        /// writes, into Page_Customize positions 0 to 419. Finally it fills columns 2
        /// to 4 (R, G, B) of the active layout table from the offset in column 1. An Error language
        /// fills no table.
        /// </summary>
        public void GetCustomize()
        {
            // Pages are read one at a time into their static copies before each slice is taken.
            // Those copies of pages 6 to 13 stay cached, and SetCustomize writes them back without
            // reading them again.
            GetPages(6);
            CurrentBrightness = Page_6[28];

            uint tmpUS = 0;
            for (int i = 0; i < 32; i++)
            {
                Page_Customize[i] = Page_6[i + 33];
            }
            GetPages(7);
            // Page_Customize index 32 + i comes from page 7 byte 5 + i. For example, offset 36 is
            // i = 4, so that key's colour sits in page 7 bytes 9 to 11.
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[32 + i] = Page_7[i + 5];
            }
            GetPages(8);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[92 + i] = Page_8[i + 5];
            }
            GetPages(9);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[152 + i] = Page_9[i + 5];
            }
            GetPages(10);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[212 + i] = Page_10[i + 5];
            }
            GetPages(11);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[272 + i] = Page_11[i + 5];
            }
            GetPages(12);
            for (int i = 0; i < 60; i++)
            {
                Page_Customize[332 + i] = Page_12[i + 5];
            }
            GetPages(13);
            // Page 13 supplies only 28 bytes, 5 to 32, which fills the image to exactly 420 bytes.
            for (int i = 0; i < 28; i++)
            {
                Page_Customize[392 + i] = Page_13[i + 5];
            }
            tmpUS = 0;

            // Column 1 of each row is the key's offset into Page_Customize, and columns 2 to 4
            // receive its R, G and B. For example, US row 1 has offset 36 and gets
            // Page_Customize[36], [37] and [38].
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < GK41LP_US.GetLength(0); i++)
                {
                    tmpUS = GK41LP_US[i, 1];
                    GK41LP_US[i, 2] = Page_Customize[tmpUS];
                    GK41LP_US[i, 3] = Page_Customize[tmpUS + 1];
                    GK41LP_US[i, 4] = Page_Customize[tmpUS + 2];
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < GK41LP_EU.GetLength(0); i++)
                {
                    tmpUS = GK41LP_EU[i, 1];
                    GK41LP_EU[i, 2] = Page_Customize[tmpUS];
                    GK41LP_EU[i, 3] = Page_Customize[tmpUS + 1];
                    GK41LP_EU[i, 4] = Page_Customize[tmpUS + 2];
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < GK41LP_JP.GetLength(0); i++)
                {
                    tmpUS = GK41LP_JP[i, 1];
                    GK41LP_JP[i, 2] = Page_Customize[tmpUS];
                    GK41LP_JP[i, 3] = Page_Customize[tmpUS + 1];
                    GK41LP_JP[i, 4] = Page_Customize[tmpUS + 2];
                }
            }
        }

        /// <summary>
        /// Does the reverse of GetCustomize. Each row's columns 2 to 4 go into Page_Customize at
        /// the row's offset, and the image is spread back over cached pages 6 to 13. The eight
        /// pages are then written in order and Customize is selected with a save. The pages are not
        /// read again here, so GetCustomize must have filled them first or their header bytes are
        /// zero.
        /// </summary>
        public void SetCustomize(byte Brightness)
        {
            Page_6[2] = 0x21;
            // Brightness is at page 6 byte 28, outside the colour bytes 33 to 64, so the copy
            // below leaves it alone.
            Page_6[28] = Brightness;

            uint tmpUS = 0;
            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                for (uint i = 0; i < GK41LP_US.GetLength(0); i++)
                {
                    tmpUS = GK41LP_US[i, 1];
                    // Convert.ToByte throws OverflowException for a colour above 255, and an
                    // offset above 417 indexes past the 420-byte image. Both can come from values
                    // loaded by SetCustColor, and either throw happens before any page is written.
                    Page_Customize[tmpUS] = Convert.ToByte(GK41LP_US[i, 2]);
                    Page_Customize[tmpUS + 1] = Convert.ToByte(GK41LP_US[i, 3]);
                    Page_Customize[tmpUS + 2] = Convert.ToByte(GK41LP_US[i, 4]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                for (uint i = 0; i < GK41LP_EU.GetLength(0); i++)
                {
                    tmpUS = GK41LP_EU[i, 1];
                    Page_Customize[tmpUS] = Convert.ToByte(GK41LP_EU[i, 2]);
                    Page_Customize[tmpUS + 1] = Convert.ToByte(GK41LP_EU[i, 3]);
                    Page_Customize[tmpUS + 2] = Convert.ToByte(GK41LP_EU[i, 4]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                for (uint i = 0; i < GK41LP_JP.GetLength(0); i++)
                {
                    tmpUS = GK41LP_JP[i, 1];
                    Page_Customize[tmpUS] = Convert.ToByte(GK41LP_JP[i, 2]);
                    Page_Customize[tmpUS + 1] = Convert.ToByte(GK41LP_JP[i, 3]);
                    Page_Customize[tmpUS + 2] = Convert.ToByte(GK41LP_JP[i, 4]);
                }
            }

            // Each of the eight pages is switched to the write code 0x21 before its slice of the
            // image is copied in.
            Page_6[2] = 0x21;
            for (int j = 0; j < 32; j++)
            {
                Page_6[j + 33] = Page_Customize[j];
            }

            Page_7[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_7[j + 5] = Page_Customize[32 + j];
            }

            Page_8[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_8[j + 5] = Page_Customize[92 + j];
            }

            Page_9[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_9[j + 5] = Page_Customize[152 + j];
            }

            Page_10[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_10[j + 5] = Page_Customize[212 + j];
            }

            Page_11[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_11[j + 5] = Page_Customize[272 + j];
            }

            Page_12[2] = 0x21;
            for (int j = 0; j < 60; j++)
            {
                Page_12[j + 5] = Page_Customize[332 + j];
            }

            Page_13[2] = 0x21;
            for (int j = 0; j < 28; j++)
            {
                Page_13[j + 5] = Page_Customize[392 + j];
            }
            // Pages go out in ascending order, and each write is followed by a read that only
            // takes the reply.
            WriteDeviceOutput_Overlapped(device, Page_6, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_7, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_8, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_9, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_10, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_11, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_12, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            WriteDeviceOutput_Overlapped(device, Page_13, DataLength_RW);
            ReadDeviceInput_Overlapped(device, GetFeatureData, DataLength_RW);

            SetStyle(Convert.ToByte(LED_Style.Customize));
        }

        /// <summary>
        /// Parses a comma-separated list of decimal numbers, four per key in table row order:
        /// offset, R, G, B. US and KR need at least 416 values (104 rows), EU 420 (105 rows) and JP
        /// 432 (108 rows). Shorter input returns with nothing changed, and values past the needed
        /// count are ignored. Only the tables change; SetCustomize sends them.
        /// </summary>
        public void SetCustColor(string info)
        {
            string[] pResult = info.Split(new char[] { ',' });

            if (Language == EnumLanguage.US || Language == EnumLanguage.KR)
            {
                if (pResult.Length < 416)
                {
                    return;
                }
                for (uint i = 0; i < GK41LP_US.GetLength(0); i++)
                {
                    // Row i takes items 4i to 4i+3, so row 2 uses items 8 to 11. This also
                    // replaces column 1, the offset both custom-colour methods index with.
                    // Convert.ToUInt32 throws on text that is not a non-negative whole number, and
                    // rows before that item stay overwritten.
                    GK41LP_US[i, 1] = Convert.ToUInt32(pResult[i * 4]);
                    GK41LP_US[i, 2] = Convert.ToUInt32(pResult[i * 4 + 1]);
                    GK41LP_US[i, 3] = Convert.ToUInt32(pResult[i * 4 + 2]);
                    GK41LP_US[i, 4] = Convert.ToUInt32(pResult[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.EU)
            {
                if (pResult.Length < 420)
                {
                    return;
                }
                for (uint i = 0; i < GK41LP_EU.GetLength(0); i++)
                {
                    GK41LP_EU[i, 1] = Convert.ToUInt32(pResult[i * 4]);
                    GK41LP_EU[i, 2] = Convert.ToUInt32(pResult[i * 4 + 1]);
                    GK41LP_EU[i, 3] = Convert.ToUInt32(pResult[i * 4 + 2]);
                    GK41LP_EU[i, 4] = Convert.ToUInt32(pResult[i * 4 + 3]);
                }
            }
            else if (Language == EnumLanguage.JP)
            {
                if (pResult.Length < 432)
                {
                    return;
                }
                for (uint i = 0; i < GK41LP_JP.GetLength(0); i++)
                {
                    GK41LP_JP[i, 1] = Convert.ToUInt32(pResult[i * 4]);
                    GK41LP_JP[i, 2] = Convert.ToUInt32(pResult[i * 4 + 1]);
                    GK41LP_JP[i, 3] = Convert.ToUInt32(pResult[i * 4 + 2]);
                    GK41LP_JP[i, 4] = Convert.ToUInt32(pResult[i * 4 + 3]);
                }
            }
        }

        /// <summary>
        /// Selects style 12 and saves; no page is written.
        /// </summary>
        public void SetOff()
        {
            SetStyle(Convert.ToByte(LED_Style.Off));
        }

        /// <summary>
        /// Style numbers that SetStyle sends and GetStyle reads in byte 5. GetLEDData has cases
        /// only for 0 to 11.
        /// </summary>
        public enum LED_Style : byte
        {
            CustomOverLap = 0,
            Steady = 1,
            Breath = 2,
            Wave = 3,
            Radar = 4,
            RadarSwirl = 5,
            WhirlpoolFix = 6,
            Whirlpool = 7,
            Horizon = 8,
            Ripple = 9,
            Reactive = 10,
            Customize = 11,
            Off = 12
        }

        /// <summary>
        /// Key codes in the numbering of the USB HID keyboard usage IDs, for example CLK_A = 0x04
        /// and CLK_Escape = 0x29.
        /// </summary>
        public enum GK41_KeyIndex
        {
            CLK_Escape = 0x29,
            CLK_F1 = 0x3A,
            CLK_F2 = 0x3B,
            CLK_F3 = 0x3C,
            CLK_F4 = 0x3D,
            CLK_F5 = 0x3E,
            CLK_F6 = 0x3F,
            CLK_F7 = 0x40,
            CLK_F8 = 0x41,
            CLK_F9 = 0x42,
            CLK_F10 = 0x43,
            CLK_F11 = 0x44,
            CLK_F12 = 0x45,
            CLK_GraveAccentAndTilde = 0x35,
            CLK_1 = 0x1E,
            CLK_2 = 0x1F,
            CLK_3 = 0x20,
            CLK_4 = 0x21,
            CLK_5 = 0x22,
            CLK_6 = 0x23,
            CLK_7 = 0x24,
            CLK_8 = 0x25,
            CLK_9 = 0x26,
            CLK_0 = 0x27,
            CLK_MinusAndUnderscore = 0x2D,
            CLK_EqualsAndPlus = 0x2E,
            CLK_Backspace = 0x2A,
            CLK_Tab = 0x2B,
            CLK_CapsLock = 0x39,
            CLK_LeftShift = 0xE1,
            CLK_LeftCtrl = 0xE0,
            CLK_LeftGui = 0xE3,
            CLK_LeftAlt = 0xE2,
            CLK_Enter = 0x28,
            CLK_RightShift = 0xE5,
            CLK_RightCtrl = 0xE4,
            CLK_RightAlt = 0xE6,
            CLK_Space = 0x2C,
            CLK_PrintScreen = 0x46,
            CLK_ScrollLock = 0x47,
            CLK_PauseBreak = 0x48,
            CLK_Insert = 0x49,
            CLK_Home = 0x4A,
            CLK_PageUp = 0x4B,
            CLK_Delete = 0x4C,
            CLK_End = 0x4D,
            CLK_PageDown = 0x4E,
            CLK_UpArrow = 0x52,
            CLK_DownArrow = 0x51,
            CLK_LeftArrow = 0x50,
            CLK_RightArrow = 0x4F,
            CLK_A = 0x04,
            CLK_B = 0x05,
            CLK_C = 0x06,
            CLK_D = 0x07,
            CLK_E = 0x08,
            CLK_F = 0x09,
            CLK_G = 0x0A,
            CLK_H = 0x0B,
            CLK_I = 0x0C,
            CLK_J = 0x0D,
            CLK_K = 0x0E,
            CLK_L = 0x0F,
            CLK_M = 0x10,
            CLK_N = 0x11,
            CLK_O = 0x12,
            CLK_P = 0x13,
            CLK_Q = 0x14,
            CLK_R = 0x15,
            CLK_S = 0x16,
            CLK_T = 0x17,
            CLK_U = 0x18,
            CLK_V = 0x19,
            CLK_W = 0x1A,
            CLK_X = 0x1B,
            CLK_Y = 0x1C,
            CLK_Z = 0x1D,
            CLK_BracketLeft = 0x2F,
            CLK_BracketRight = 0x30,
            CLK_SemicolonAndColon = 0x33,
            CLK_ApostropheAndDoubleQuote = 0x34,
            CLK_CommaAndLessThan = 0x36,
            CLK_PeriodAndBiggerThan = 0x37,
            CLK_SlashAndQuestionMark = 0x38,
            CLK_Backslash = 0x31,
            CLK_NumLock = 0x53,
            CLK_Keypad0 = 0x62,
            CLK_Keypad1 = 0x59,
            CLK_Keypad2 = 0x5A,
            CLK_Keypad3 = 0x5B,
            CLK_Keypad4 = 0x5C,
            CLK_Keypad5 = 0x5D,
            CLK_Keypad6 = 0x5E,
            CLK_Keypad7 = 0x5F,
            CLK_Keypad8 = 0x60,
            CLK_Keypad9 = 0x61,
            CLK_KeypadEnter = 0x58,
            CLK_KeypadPlus = 0x57,
            CLK_KeypadMinus = 0x56,
            CLK_KeypadAsterisk = 0x55,
            CLK_KeypadSlash = 0x54,
            CLK_KeypadComma = 0x63,
            CLK_RightGui = 0xE7
        }

        /// <summary>
        /// Byte offsets into Page_Customize, in the same units as column 1 of the GK41LP tables.
        /// For example, CLK_F1 = 0x24 is offset 36. The largest, CLK_NUM_ENTER = 0x189, is 393,
        /// which leaves room for its three colour bytes below 420.
        /// </summary>
        public enum GK41_LEDKeyIndex
        {
            CLK_ESC = 0x00,
            CLK_TILDE = 0x03,
            CLK_TAB = 0x06,
            CLK_CAP = 0x09,
            CLK_L_SHIFT = 0x0C,
            CLK_L_CTRL = 0x0F,
            CLK_1 = 0x15,
            CLK_Q = 0x18,
            CLK_A = 0x1B,
            CLK_L_WIN = 0x21,
            CLK_F1 = 0x24,
            CLK_2 = 0x27,
            CLK_W = 0x2A,
            CLK_S = 0x2D,
            CLK_Z = 0x30,
            CLK_L_ALT = 0x33,
            CLK_F2 = 0x36,
            CLK_3 = 0x39,
            CLK_E = 0x3C,
            CLK_D = 0x3F,
            CLK_X = 0x42,
            CLK_F3 = 0x48,
            CLK_4 = 0x4B,
            CLK_R = 0x4E,
            CLK_F = 0x51,
            CLK_C = 0x54,
            CLK_F4 = 0x5A,
            CLK_5 = 0x5D,
            CLK_T = 0x60,
            CLK_G = 0x63,
            CLK_V = 0x66,
            CLK_6 = 0x6F,
            CLK_Y = 0x72,
            CLK_H = 0x75,
            CLK_B = 0x78,
            CLK_SPACE = 0x7B,
            CLK_F5 = 0x7E,
            CLK_7 = 0x81,
            CLK_U = 0x84,
            CLK_J = 0x87,
            CLK_N = 0x8A,
            CLK_F6 = 0x90,
            CLK_8 = 0x93,
            CLK_I = 0x96,
            CLK_K = 0x99,
            CLK_M = 0x9C,
            CLK_F7 = 0xA2,
            CLK_9 = 0xA5,
            CLK_O = 0xA8,
            CLK_L = 0xAB,
            CLK_COMMA = 0xAE,
            CLK_F8 = 0xB4,
            CLK_0 = 0xB7,
            CLK_P = 0xBA,
            CLK_SEMICOLON = 0xBD,
            CLK_DOT = 0xC0,
            CLK_R_ALT = 0xC3,
            CLK_F9 = 0xC6,
            CLK_NEG = 0xC9,
            CLK_L_BRACKETS = 0xCC,
            CLK_APOSTROPHE = 0xCF,
            CLK_SLASH = 0xD2,
            CLK_F10 = 0xD8,
            CLK_EQUATION = 0xDB,
            CLK_R_BRACKETS = 0xDE,
            CLK_R_WIN = 0xE7,
            CLK_F11 = 0xEA,
            CLK_R_SHIFT = 0xF6,
            CLK_FN0 = 0xF9,
            CLK_F12 = 0xFC,
            CLK_BACKSPACE = 0xFF,
            CLK_BACKSLASH = 0x102,
            CLK_ENTER = 0x105,
            CLK_R_CTRL = 0x10B,
            CLK_PRINT = 0x10E,
            CLK_INSERT = 0x111,
            CLK_DEL = 0x114,
            CLK_L_ARROW = 0x11D,
            CLK_SCROLL = 0x120,
            CLK_HOME = 0x123,
            CLK_END = 0x126,
            CLK_UP_ARROW = 0x12C,
            CLK_DN_ARROW = 0x12F,
            CLK_PAUSE = 0x132,
            CLK_PGUP = 0x135,
            CLK_PGDN = 0x138,
            CLK_R_ARROW = 0x141,
            CLK_L_NUM = 0x144,
            CLK_NUM_LOCK = 0x147,
            CLK_NUM_7 = 0x14A,
            CLK_NUM_4 = 0x14D,
            CLK_NUM_1 = 0x150,
            CLK_NUM_0 = 0x153,
            CLK_L_CAP = 0x156,
            CLK_NUM_DIV = 0x159,
            CLK_NUM_8 = 0x15C,
            CLK_NUM_5 = 0x15F,
            CLK_NUM_2 = 0x162,
            CLK_L_SCR = 0x168,
            CLK_NUM_STAR = 0x16B,
            CLK_NUM_9 = 0x16E,
            CLK_NUM_6 = 0x171,
            CLK_NUM_3 = 0x174,
            CLK_NUM_DOT = 0x177,
            CLK_NUM_NEG = 0x17D,
            CLK_NUM_PLUS = 0x180,
            CLK_NUM_ENTER = 0x189,
            /// <summary>
            /// The CLK_CODE entries use offsets that appear only in some layouts. For example, 0x1E
            /// (30) is in the EU table but not the US one, and 0xE4 (228) only in the JP table.
            /// </summary>
            CLK_CODE42 = 0xF3,
            CLK_CODE45 = 0x1E,
            CLK_CODE14 = 0xED,
            CLK_CODE56 = 0xE4,
            CLK_CODE131 = 0x45,
            CLK_CODE132 = 0xB1,
            CLK_CODE133 = 0xD5
        }

        /// <summary>
        /// Rows of six values. Column 0 starts at 0 in every row, and column 1 is the key's offset
        /// into Page_Customize. Columns 2 to 4 hold R, G and B, filled by GetCustomize or
        /// SetCustColor, and column 5 is never touched by these methods. There are 104 rows, and
        /// their order sets the order SetCustColor expects.
        /// </summary>
        public static uint[,] GK41LP_US = {{0x00,0,0,0,0,0}, {0x00,36,0,0,0,0}, {0x00,54,0,0,0,0}, {0x00,72,0,0,0,0}, {0x00,90,0,0,0,0},    {0x00,126,0,0,0,0}, {0x00,144,0,0,0,0}, {0x00,162,0,0,0,0}, {0x00,180,0,0,0,0}, {0x00,198,0,0,0,0},    {0x00,216,0,0,0,0}, {0x00,234,0,0,0,0}, {0x00,252,0,0,0,0}, {0x00,270,0,0,0,0}, {0x00,288,0,0,0,0},    {0x00,306,0,0,0,0}, {0x00,273,0,0,0,0}, {0x00,291,0,0,0,0}, {0x00,309,0,0,0,0}, {0x00,276,0,0,0,0},    {0x00,294,0,0,0,0}, {0x00,312,0,0,0,0}, {0x00,300,0,0,0,0}, {0x00,285,0,0,0,0}, {0x00,303,0,0,0,0},    {0x00,321,0,0,0,0}, {0x00,327,0,0,0,0}, {0x00,345,0,0,0,0}, {0x00,363,0,0,0,0}, {0x00,381,0,0,0,0},    {0x00,330,0,0,0,0}, {0x00,348,0,0,0,0}, {0x00,366,0,0,0,0}, {0x00,384,0,0,0,0}, {0x00,333,0,0,0,0},    {0x00,351,0,0,0,0}, {0x00,369,0,0,0,0}, {0x00,336,0,0,0,0}, {0x00,354,0,0,0,0}, {0x00,372,0,0,0,0},    {0x00,339,0,0,0,0}, {0x00,375,0,0,0,0}, {0x00,393,0,0,0,0}, {0x00,3,0,0,0,0}, {0x00,21,0,0,0,0},    {0x00,39,0,0,0,0}, {0x00,57,0,0,0,0}, {0x00,75,0,0,0,0}, {0x00,93,0,0,0,0}, {0x00,111,0,0,0,0},    {0x00,129,0,0,0,0}, {0x00,147,0,0,0,0}, {0x00,165,0,0,0,0}, {0x00,183,0,0,0,0}, {0x00,201,0,0,0,0},    {0x00,219,0,0,0,0}, {0x00,255,0,0,0,0}, {0x00,6,0,0,0,0}, {0x00,24,0,0,0,0}, {0x00,42,0,0,0,0},    {0x00,60,0,0,0,0}, {0x00,78,0,0,0,0}, {0x00,96,0,0,0,0}, {0x00,114,0,0,0,0}, {0x00,132,0,0,0,0},    {0x00,150,0,0,0,0}, {0x00,168,0,0,0,0}, {0x00,186,0,0,0,0}, {0x00,204,0,0,0,0}, {0x00,222,0,0,0,0},    {0x00,258,0,0,0,0}, {0x00,9,0,0,0,0}, {0x00,27,0,0,0,0}, {0x00,45,0,0,0,0}, {0x00,63,0,0,0,0},    {0x00,81,0,0,0,0}, {0x00,99,0,0,0,0}, {0x00,117,0,0,0,0}, {0x00,135,0,0,0,0}, {0x00,153,0,0,0,0},    {0x00,171,0,0,0,0}, {0x00,189,0,0,0,0}, {0x00,207,0,0,0,0}, {0x00,261,0,0,0,0}, {0x00,12,0,0,0,0},    {0x00,48,0,0,0,0}, {0x00,66,0,0,0,0}, {0x00,84,0,0,0,0}, {0x00,102,0,0,0,0}, {0x00,120,0,0,0,0},    {0x00,138,0,0,0,0}, {0x00,156,0,0,0,0}, {0x00,174,0,0,0,0}, {0x00,192,0,0,0,0}, {0x00,210,0,0,0,0},    {0x00,246,0,0,0,0}, {0x00,15,0,0,0,0}, {0x00,33,0,0,0,0}, {0x00,51,0,0,0,0}, {0x00,123,0,0,0,0},    {0x00,195,0,0,0,0}, {0x00,231,0,0,0,0}, {0x00,267,0,0,0,0}, {0x00,249,0,0,0,0}
        };

        /// <summary>
        /// 105 rows. They mostly share the US offsets, with some rows in a different order. This
        /// table adds offsets 30 and 243 and has no 258.
        /// </summary>
        public static uint[,] GK41LP_EU = {{0x00,0,0,0,0,0}, {0x00,36,0,0,0,0}, {0x00,54,0,0,0,0}, {0x00,72,0,0,0,0}, {0x00,90,0,0,0,0},    {0x00,126,0,0,0,0}, {0x00,144,0,0,0,0}, {0x00,162,0,0,0,0}, {0x00,180,0,0,0,0}, {0x00,198,0,0,0,0},    {0x00,216,0,0,0,0}, {0x00,234,0,0,0,0}, {0x00,252,0,0,0,0}, {0x00,270,0,0,0,0}, {0x00,288,0,0,0,0},    {0x00,306,0,0,0,0}, {0x00,273,0,0,0,0}, {0x00,291,0,0,0,0}, {0x00,309,0,0,0,0}, {0x00,276,0,0,0,0},    {0x00,294,0,0,0,0}, {0x00,312,0,0,0,0}, {0x00,300,0,0,0,0}, {0x00,285,0,0,0,0}, {0x00,303,0,0,0,0},    {0x00,321,0,0,0,0}, {0x00,327,0,0,0,0}, {0x00,345,0,0,0,0}, {0x00,363,0,0,0,0}, {0x00,381,0,0,0,0},    {0x00,330,0,0,0,0}, {0x00,348,0,0,0,0}, {0x00,366,0,0,0,0}, {0x00,384,0,0,0,0}, {0x00,333,0,0,0,0},    {0x00,351,0,0,0,0}, {0x00,369,0,0,0,0}, {0x00,336,0,0,0,0}, {0x00,354,0,0,0,0}, {0x00,372,0,0,0,0},    {0x00,393,0,0,0,0}, {0x00,339,0,0,0,0}, {0x00,375,0,0,0,0}, {0x00,3,0,0,0,0}, {0x00,21,0,0,0,0},    {0x00,39,0,0,0,0}, {0x00,57,0,0,0,0}, {0x00,75,0,0,0,0}, {0x00,93,0,0,0,0}, {0x00,111,0,0,0,0},    {0x00,129,0,0,0,0}, {0x00,147,0,0,0,0}, {0x00,165,0,0,0,0}, {0x00,183,0,0,0,0}, {0x00,201,0,0,0,0},    {0x00,219,0,0,0,0}, {0x00,255,0,0,0,0}, {0x00,6,0,0,0,0}, {0x00,24,0,0,0,0}, {0x00,42,0,0,0,0},    {0x00,60,0,0,0,0}, {0x00,78,0,0,0,0}, {0x00,96,0,0,0,0}, {0x00,114,0,0,0,0}, {0x00,132,0,0,0,0},    {0x00,150,0,0,0,0}, {0x00,168,0,0,0,0}, {0x00,186,0,0,0,0}, {0x00,204,0,0,0,0}, {0x00,222,0,0,0,0},    {0x00,261,0,0,0,0}, {0x00,9,0,0,0,0}, {0x00,27,0,0,0,0}, {0x00,45,0,0,0,0}, {0x00,63,0,0,0,0},    {0x00,81,0,0,0,0}, {0x00,99,0,0,0,0}, {0x00,117,0,0,0,0}, {0x00,135,0,0,0,0}, {0x00,153,0,0,0,0},    {0x00,171,0,0,0,0}, {0x00,189,0,0,0,0}, {0x00,207,0,0,0,0}, {0x00,243,0,0,0,0}, {0x00,12,0,0,0,0},    {0x00,30,0,0,0,0}, {0x00,48,0,0,0,0}, {0x00,66,0,0,0,0}, {0x00,84,0,0,0,0}, {0x00,102,0,0,0,0},    {0x00,120,0,0,0,0}, {0x00,138,0,0,0,0}, {0x00,156,0,0,0,0}, {0x00,174,0,0,0,0}, {0x00,192,0,0,0,0},    {0x00,210,0,0,0,0}, {0x00,246,0,0,0,0}, {0x00,15,0,0,0,0}, {0x00,33,0,0,0,0}, {0x00,51,0,0,0,0},    {0x00,123,0,0,0,0}, {0x00,195,0,0,0,0}, {0x00,231,0,0,0,0}, {0x00,249,0,0,0,0}, {0x00,267,0,0,0,0}
        };

        /// <summary>
        /// 108 rows, the longest table, matching the 432-value minimum in SetCustColor. Its extra
        /// rows use offsets such as 213, 228 and 237, which the US table does not have.
        /// </summary>
        public static uint[,] GK41LP_JP = {{0x00,0,0,0,0,0}, {0x00,36,0,0,0,0}, {0x00,54,0,0,0,0}, {0x00,72,0,0,0,0}, {0x00,90,0,0,0,0},    {0x00,126,0,0,0,0}, {0x00,144,0,0,0,0}, {0x00,162,0,0,0,0}, {0x00,180,0,0,0,0}, {0x00,198,0,0,0,0},    {0x00,216,0,0,0,0}, {0x00,234,0,0,0,0}, {0x00,252,0,0,0,0}, {0x00,270,0,0,0,0}, {0x00,288,0,0,0,0},    {0x00,306,0,0,0,0}, {0x00,273,0,0,0,0}, {0x00,291,0,0,0,0}, {0x00,309,0,0,0,0}, {0x00,276,0,0,0,0},    {0x00,294,0,0,0,0}, {0x00,312,0,0,0,0}, {0x00,300,0,0,0,0}, {0x00,285,0,0,0,0}, {0x00,303,0,0,0,0},    {0x00,321,0,0,0,0}, {0x00,327,0,0,0,0}, {0x00,345,0,0,0,0}, {0x00,363,0,0,0,0}, {0x00,381,0,0,0,0},    {0x00,330,0,0,0,0}, {0x00,348,0,0,0,0}, {0x00,366,0,0,0,0}, {0x00,384,0,0,0,0}, {0x00,333,0,0,0,0},    {0x00,351,0,0,0,0}, {0x00,369,0,0,0,0}, {0x00,336,0,0,0,0}, {0x00,354,0,0,0,0}, {0x00,372,0,0,0,0},    {0x00,339,0,0,0,0}, {0x00,375,0,0,0,0}, {0x00,393,0,0,0,0}, {0x00,3,0,0,0,0}, {0x00,21,0,0,0,0},    {0x00,39,0,0,0,0}, {0x00,57,0,0,0,0}, {0x00,75,0,0,0,0}, {0x00,93,0,0,0,0}, {0x00,111,0,0,0,0},    {0x00,129,0,0,0,0}, {0x00,147,0,0,0,0}, {0x00,165,0,0,0,0}, {0x00,183,0,0,0,0}, {0x00,201,0,0,0,0},    {0x00,219,0,0,0,0}, {0x00,255,0,0,0,0}, {0x00,6,0,0,0,0}, {0x00,24,0,0,0,0}, {0x00,42,0,0,0,0},    {0x00,60,0,0,0,0}, {0x00,78,0,0,0,0}, {0x00,96,0,0,0,0}, {0x00,114,0,0,0,0}, {0x00,132,0,0,0,0},    {0x00,150,0,0,0,0}, {0x00,168,0,0,0,0}, {0x00,186,0,0,0,0}, {0x00,204,0,0,0,0}, {0x00,222,0,0,0,0},    {0x00,9,0,0,0,0}, {0x00,27,0,0,0,0}, {0x00,45,0,0,0,0}, {0x00,63,0,0,0,0}, {0x00,81,0,0,0,0},    {0x00,99,0,0,0,0}, {0x00,117,0,0,0,0}, {0x00,135,0,0,0,0}, {0x00,153,0,0,0,0}, {0x00,171,0,0,0,0},    {0x00,189,0,0,0,0}, {0x00,207,0,0,0,0}, {0x00,261,0,0,0,0}, {0x00,12,0,0,0,0}, {0x00,48,0,0,0,0},    {0x00,66,0,0,0,0}, {0x00,84,0,0,0,0}, {0x00,102,0,0,0,0}, {0x00,120,0,0,0,0}, {0x00,138,0,0,0,0},    {0x00,156,0,0,0,0}, {0x00,174,0,0,0,0}, {0x00,192,0,0,0,0}, {0x00,210,0,0,0,0}, {0x00,246,0,0,0,0},    {0x00,15,0,0,0,0}, {0x00,33,0,0,0,0}, {0x00,51,0,0,0,0}, {0x00,123,0,0,0,0}, {0x00,213,0,0,0,0},    {0x00,267,0,0,0,0}, {0x00,249,0,0,0,0}, {0x00,237,0,0,0,0}, {0x00,243,0,0,0,0}, {0x00,228,0,0,0,0},    {0x00,69,0,0,0,0}, {0x00,177,0,0,0,0}, {0x00,195,0,0,0,0}
        };

        /// <summary>
        /// Byte table in the same six-column row shape, 103 rows, with non-zero values only in
        /// column 1.
        /// </summary>
        public static byte[,] GK41_US = {{0x00,41,0,0,0,0}, {0x00,58,0,0,0,0}, {0x00,59,0,0,0,0}, {0x00,60,0,0,0,0}, {0x00,61,0,0,0,0},    {0x00,62,0,0,0,0}, {0x00,63,0,0,0,0}, {0x00,64,0,0,0,0}, {0x00,65,0,0,0,0}, {0x00,66,0,0,0,0},    {0x00,67,0,0,0,0}, {0x00,68,0,0,0,0}, {0x00,69,0,0,0,0}, {0x00,70,0,0,0,0}, {0x00,71,0,0,0,0},    {0x00,72,0,0,0,0}, {0x00,53,0,0,0,0}, {0x00,30,0,0,0,0}, {0x00,31,0,0,0,0}, {0x00,32,0,0,0,0},    {0x00,33,0,0,0,0}, {0x00,34,0,0,0,0}, {0x00,35,0,0,0,0}, {0x00,36,0,0,0,0}, {0x00,37,0,0,0,0},    {0x00,38,0,0,0,0}, {0x00,39,0,0,0,0}, {0x00,45,0,0,0,0}, {0x00,46,0,0,0,0}, {0x00,42,0,0,0,0},    {0x00,73,0,0,0,0}, {0x00,74,0,0,0,0}, {0x00,75,0,0,0,0}, {0x00,43,0,0,0,0}, {0x00,20,0,0,0,0},    {0x00,26,0,0,0,0}, {0x00,8,0,0,0,0}, {0x00,21,0,0,0,0}, {0x00,23,0,0,0,0}, {0x00,28,0,0,0,0},    {0x00,24,0,0,0,0}, {0x00,12,0,0,0,0}, {0x00,18,0,0,0,0}, {0x00,19,0,0,0,0}, {0x00,47,0,0,0,0},    {0x00,48,0,0,0,0}, {0x00,49,0,0,0,0}, {0x00,76,0,0,0,0}, {0x00,77,0,0,0,0}, {0x00,78,0,0,0,0},    {0x00,57,0,0,0,0}, {0x00,4,0,0,0,0}, {0x00,22,0,0,0,0}, {0x00,7,0,0,0,0}, {0x00,9,0,0,0,0},    {0x00,10,0,0,0,0}, {0x00,11,0,0,0,0}, {0x00,13,0,0,0,0}, {0x00,14,0,0,0,0}, {0x00,15,0,0,0,0},    {0x00,51,0,0,0,0}, {0x00,52,0,0,0,0}, {0x00,225,0,0,0,0}, {0x00,29,0,0,0,0}, {0x00,27,0,0,0,0},    {0x00,6,0,0,0,0}, {0x00,25,0,0,0,0}, {0x00,5,0,0,0,0}, {0x00,17,0,0,0,0}, {0x00,16,0,0,0,0},    {0x00,54,0,0,0,0}, {0x00,55,0,0,0,0}, {0x00,56,0,0,0,0}, {0x00,229,0,0,0,0}, {0x00,82,0,0,0,0},    {0x00,224,0,0,0,0}, {0x00,227,0,0,0,0}, {0x00,226,0,0,0,0}, {0x00,44,0,0,0,0}, {0x00,230,0,0,0,0},    {0x00,228,0,0,0,0}, {0x00,80,0,0,0,0}, {0x00,81,0,0,0,0}, {0x00,79,0,0,0,0}, {0x00,83,0,0,0,0},    {0x00,84,0,0,0,0}, {0x00,85,0,0,0,0}, {0x00,86,0,0,0,0}, {0x00,95,0,0,0,0}, {0x00,96,0,0,0,0},    {0x00,97,0,0,0,0}, {0x00,87,0,0,0,0}, {0x00,92,0,0,0,0}, {0x00,93,0,0,0,0}, {0x00,94,0,0,0,0},    {0x00,89,0,0,0,0}, {0x00,90,0,0,0,0}, {0x00,91,0,0,0,0}, {0x00,88,0,0,0,0}, {0x00,98,0,0,0,0},    {0x00,99,0,0,0,0}, {0x00,40,0,0,0,0}, {0x00,231,0,0,0,0}
        };
    }
}

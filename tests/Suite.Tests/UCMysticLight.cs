extern alias UC_Mystic_Light;

using System.Linq;
using PelravelHid;
using Xunit;
using MBLed = UC_Mystic_Light::UC_Mystic_Light.PELRAVEL_7B10Led;

namespace Suite.Tests
{
    // The lighting plug-in (039): the effect report its motherboard controller class builds and hands
    // to the HID stand-in. Its pages (and the profile files they save) need WPF and are read through.
    public class UCMysticLight_Tests
    {
        [Fact]
        public void Board_effect_bytes_are_laid_out_per_area_and_sent_only_to_a_present_board()
        {
            var saved = HID_Basic.ListDevicePaths;
            try
            {
                // No board on the HID stand-in: the controller is absent and a send reports failure.
                HID_Basic.ListDevicePaths = () => new string[0];
                Assert.False(MBLed.IsDeviceConnect(0x7B10));
                HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_7b10#6&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
                Assert.True(MBLed.IsDeviceConnect(0x7B10));
                // A PID outside the supported list is not looked for.
                HID_Basic.ListDevicePaths = () => new[] { @"\\?\hid#vid_1462&pid_1234#6&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" };
                Assert.False(MBLed.IsDeviceConnect(0x1234));

                MBLed board = new MBLed();
                byte area = (byte)MBLed.Enum_LEDArea.OnboardLED;
                board.Set_AllStatic(0x11, 0x22, 0x33);
                byte[] report = board.FeatureData;
                Assert.Equal(0x52, report[0]);
                Assert.Equal((byte)MBLed.Enum_LightingMode.NoAnimation, report[area]);
                Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, report.Skip(area + 1).Take(3));
                Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, report.Skip(area + 5).Take(3));
                // Brightness 10 in bits 2-6, speed 1 in bits 0-1, the combine-JRGB flag in bit 7.
                Assert.Equal(0x80 | (10 << 2) | 1, report[area + 4]);
                Assert.Equal(0, report[184]);

                // Out-of-range values are clamped; the style reads back from the same bytes.
                byte jrainbow = (byte)MBLed.Enum_LEDArea.JRAINBOW1;
                board.Set_StyleSetting(jrainbow, 0xFF, 7, 40, 1);
                byte mode = 9, speed = 9, brightness = 99, selection = 9;
                board.Get_StyleSetting(jrainbow, ref mode, ref speed, ref brightness, ref selection);
                Assert.Equal((byte)MBLed.Enum_LightingMode.Disable, mode);
                Assert.Equal((byte)MBLed.Enum_Speed.High, speed);
                Assert.Equal((byte)MBLed.Enum_Brightness.Level_100, brightness);
                Assert.Equal(1, selection);

                // Saving sets the last byte of the 185-byte report; with no open board nothing is sent.
                Assert.False(board.Set_SendLedSetting(true));
                Assert.Equal(1, report[184]);
            }
            finally
            {
                HID_Basic.ListDevicePaths = saved;
            }
        }
    }
}

extern alias KnobController;

using System;
using System.Collections.Generic;
using IxriNex;
using PelravelHid;
using Xunit;
using OSDControl = KnobController::KnobController.OSDControl;

namespace Suite.Tests
{
    // The HID transport (HID_Basic) the device classes of 013, 028, 033 and others find their devices
    // through, on HID interface paths handed to it in place of SetupAPI's list (Mono has none).
    public class HidBasic_Tests
    {
        private static readonly Func<IEnumerable<string>> SetupApiPaths = HID_Basic.ListDevicePaths;

        private static void WithPaths(params string[] Paths)
        {
            HID_Basic.ListDevicePaths = () => Paths;
        }

        [Fact]
        public void Callers_find_their_devices_by_vid_pid_and_interface_zero()
        {
            try
            {
                // 028's fan board (VID 0DB0, PID EAC8) is looked for on interface 0: a path without an
                // mi_ part is interface 0, so is mi_00; mi_01 alone is not.
                WithPaths(@"\\?\hid#vid_0db0&pid_eac8&mi_01#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}");
                Assert.Equal(0, PELRAVEL_EAC8Led.IsEAC8Connected());
                WithPaths(@"\\?\HID#VID_0DB0&PID_EAC8&MI_00#7&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}");
                Assert.Equal(0xEAC8, PELRAVEL_EAC8Led.IsEAC8Connected());
                WithPaths(@"\\?\hid#vid_0db0&pid_eac8#6&2&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}");
                Assert.Equal(0xEAC8, PELRAVEL_EAC8Led.IsEAC8Connected());

                // 033 counts the monitors (VID 1462, PID 3FA4) on interface 0, every collection of them.
                WithPaths(@"\\?\hid#vid_1462&pid_3fa4&col01#6&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                          @"\\?\hid#vid_1462&pid_3fa4&col02#6&1&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                          @"\\?\hid#vid_1462&pid_3fa5#6&3&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                          @"\\?\hid#vid_1463&pid_3fa4#6&4&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}");
                Assert.Equal(2, OSDControl.DetectDeviceNum());
            }
            finally
            {
                HID_Basic.ListDevicePaths = SetupApiPaths;
            }
        }

        [Fact]
        public void The_index_counts_the_matches_of_interface_and_collection_in_list_order()
        {
            try
            {
                string mi3col3 = @"\\?\hid#vid_1462&pid_0c99&mi_03&col03#8&1&0002#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                string second = @"\\?\hid#vid_1462&pid_0c99&mi_03&col03#8&9&0002#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                WithPaths(@"\\?\hid#vid_1462&pid_0c99&mi_03&col01#8&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                          @"\\?\hid#vid_1462&pid_0c99&mi_02&col03#8&1&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
                          mi3col3, second);
                Assert.Equal(mi3col3, HID_Basic.GetDevicePath(0x1462, 0x0C99, 3, 3, 1));
                Assert.Equal(second, HID_Basic.GetDevicePath(0x1462, 0x0C99, 3, 3, 2));
                Assert.Null(HID_Basic.GetDevicePath(0x1462, 0x0C99, 3, 3, 3));
                // Collection 0 takes any collection of the interface.
                Assert.Equal(3, HID_Basic.IsDeviceConnect_Number(0x1462, 0x0C99, 3, 0));
                Assert.Equal(1, HID_Basic.IsDeviceConnect(0x1462, 0x0C99, 2));
                // Nothing opens a device whose index is past the matches.
                Assert.Equal(IntPtr.Zero, HID_Basic.openMyDevice_Read(0x1462, 0x0C99, 3, 3, 3));
            }
            finally
            {
                HID_Basic.ListDevicePaths = SetupApiPaths;
            }
        }
    }
}

using System.Collections.Generic;
using CS_CommonAPI;
using UC_EZ_Display;
using Xunit;

namespace Suite.Tests
{
    // 026_UCEZDisplay, the "EZ Display" UI plug-in (UC_EZ Display.dll). Its entry, pages and DataCenter
    // hold WPF types (and DataCenter builds a path from the Windows folder, which Mono leaves empty), so
    // they are read through; what runs here is the data the pages work on: the device list the SDK side
    // answers to CMD_GetAllDeviceInfo and the side-screen and graphics-card panels' saved settings.
    public class UCEZDisplay_Tests
    {
        [Fact]
        public void Device_list_reply_reads_into_the_models_the_page_lists()
        {
            // As MainWindow.DetectEZDisplay_Show reads the reply; the model name then picks the panel
            // ("P13", "Lightning", "7GZZ" ...).
            var devices = EX_JSON.JSONDeSerializer<List<DeviceViewModel>>(
                "[{\"Model\":\"PELRAVEL P13\",\"SN\":\"A1\",\"Brightness\":80,\"Degree\":90,\"Version\":{\"App\":\"1.0\",\"Firmware\":\"2.1\"}}," +
                "{\"Model\":\"Lightning X\"}]");

            Assert.Equal(2, devices.Count);
            Assert.Contains("P13", devices[0].Model);
            Assert.Equal("A1", devices[0].SN);
            Assert.Equal(80, devices[0].Brightness);
            Assert.Equal("2.1", devices[0].Version.Firmware);
            Assert.Null(devices[1].Version);
            Assert.Null(EX_JSON.JSONDeSerializer<List<DeviceViewModel>>(""));
        }

        [Fact]
        public void Panel_settings_read_back_as_saved()
        {
            // UC_ViewXpander writes Profile\<device>.txt and UC_Lightning VGA_Profile.txt this way.
            var side = new VM_ViewXpander { Direction = 1, Brightness = 60, HW_Item = new List<string> { "CPU_Temp", "GPU_Usage" } };
            var sideBack = EX_JSON.JSONDeSerializer<VM_ViewXpander>(EX_JSON.JSONSerializer(side));
            Assert.Equal(1, sideBack.Direction);
            Assert.Equal(60, sideBack.Brightness);
            Assert.Equal(new[] { "CPU_Temp", "GPU_Usage" }, sideBack.HW_Item);

            var gpu = new VGA_ViewModel { Direction = 2, LifeInfo = new LifeInfo { FilePath = "clip.mp4", isImageOrVideo = 1 } };
            var gpuBack = EX_JSON.JSONDeSerializer<VGA_ViewModel>(EX_JSON.JSONSerializer(gpu));
            Assert.Equal(2, gpuBack.Direction);
            Assert.Equal("clip.mp4", gpuBack.LifeInfo.FilePath);
            Assert.Equal(1, gpuBack.LifeInfo.isImageOrVideo);
        }

        [Fact]
        public void A_setting_reports_a_change_only_for_a_new_value()
        {
            // SetProperty: equal values are not stored or reported; lists compare by reference.
            var settings = new VM_ViewXpander();
            var changed = new List<string>();
            settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            settings.Brightness = 50;
            settings.Brightness = 50;
            settings.HW_Item.Add("CPU_Temp");
            settings.HW_Item = new List<string>();

            Assert.Equal(new[] { "Brightness", "HW_Item" }, changed);
        }
    }
}

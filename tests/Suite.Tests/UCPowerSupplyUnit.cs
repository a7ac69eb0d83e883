using System;
using System.Collections.Generic;
using System.Reflection;
using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;
using Page = UC_Power_Supply_Unit;
using Sdk = API_Power_Supply_Unit;
using cPSU = API_PSUMonitor.cPSU;

namespace Suite.Tests
{
    // PluginClass, DataCenter's pages and the pages need WPF, which Mono lacks; they are read through.
    // What runs here is the data the pages exchange with the SDK plug-in 079:
    // 079's replies as its C_PSU formats them, read as the page reads them (JavaScriptSerializer into
    // the page's reply classes), and the page's commands as 079 takes them.
    public class UCPowerSupplyUnit_Tests
    {
        private static Sdk.C_PSU NewSupply()
        {
            C_Registry.RootKey = Registry.CurrentUser;
            C_Registry.RootPath = @"SOFTWARE\SuiteTests\" + Guid.NewGuid().ToString("N");
            new Sdk.PluginClass().Transfer_StructData(new Struct_PlatformInfo { HIDInfo = new List<Struct_DriverInfo>() });
            var psu = new Sdk.C_PSU();
            Sdk.DataCenter.isConnected = 0;
            return psu;
        }

        private static void SetPrivate(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        [Fact]
        public void Page_reads_the_settings_readings_and_alerts_the_SDK_plug_in_sends()
        {
            var psu = NewSupply();
            psu.bConnected = true;
            psu.bOCP = true;
            psu.ActualDuty = 40;
            psu.Fan_Mode = 3;
            psu.CustomizeDuty = 60;
            var setting = Page.JsonClass.JavaScriptDeserialize<Page.GetPSUSetting>(psu.Tx_PSU_Setting());
            Assert.True(setting._OCP);
            Assert.Equal(40, setting._ActualDuty);
            Assert.Equal(3, setting._Fan_Mode);
            Assert.Equal(60, setting._CustomizeDuty);

            double[] readings = new double[20];
            readings[16] = 650.5;
            readings[18] = 41;
            readings[19] = 1250;
            SetPrivate(psu, "PSU_DataArray", readings);
            Assert.Equal(readings, Page.JsonClass.JavaScriptDeserialize<Page.GetPSUData>(psu.Tx_PSU_Data())._PSU_Data);

            // Alert states travel as their numbers.
            psu.NoAlert = false;
            psu.status = new[] { cPSU.AlertStatus.OVP_5V, cPSU.AlertStatus.OTP };
            var alert = Page.JsonClass.JavaScriptDeserialize<Page.GetPSUAlert>(psu.Tx_PSU_Alert());
            Assert.False(alert._NoAlert);
            Assert.Equal(new byte[] { (byte)cPSU.AlertStatus.OVP_5V, (byte)cPSU.AlertStatus.OTP }, alert._Status);
        }

        [Fact]
        public void PCIE5_page_reads_the_full_sample_and_both_connector_states()
        {
            var psu = NewSupply();
            SetPrivate(psu, "PSU_SendToUIData", new cPSU.PSU_All { V_Out_12 = 12.1, V_Out_12V3 = 12.05, P_Out = 420, Eff = 92.5, Temp = 38, Fan_Speed = 900 });
            var sample = Page.JsonClass.JavaScriptDeserialize<Page.DataCenter.PSU_All>(psu.Tx_PSU_Data_PCIE5());
            Assert.Equal(12.1, sample.V_Out_12);
            Assert.Equal(12.05, sample.V_Out_12V3);
            Assert.Equal(420, sample.P_Out);
            Assert.Equal(92.5, sample.Eff);
            Assert.Equal(900, sample.Fan_Speed);

            psu.NoAlert = true;
            psu.status = new cPSU.AlertStatus[0];
            psu.PCIE5_OCP_State = new cPSU.OCP_State_12V2x6 { Status_2 = cPSU.OCP_12V2x6_Status.Current_Diff };
            var alert = Page.JsonClass.JavaScriptDeserialize<Page.GetPSUAlert_PCIE5>(psu.Tx_PSU_Alert_PCIE5());
            Assert.True(alert._NoAlert);
            Assert.Equal(Page.DataCenter.OCP_12V2x6_Status.Normal, alert._PCIE5_Status.Status_1);
            Assert.Equal(Page.DataCenter.OCP_12V2x6_Status.Current_Diff, alert._PCIE5_Status.Status_2);
        }

        [Fact]
        public void SDK_plug_in_takes_the_rail_and_zero_fan_commands_of_the_pages()
        {
            var psu = NewSupply();
            // The pages write their commands with a plain JavaScriptSerializer, as 079's
            // serializer does for types outside its own assembly.
            string rail = Sdk.JsonClass.JavaScriptSerialize(new Page.SetOCP { bOCP = true });
            Assert.Equal("1", psu.Tx_SettingOCP(rail));
            Assert.True(psu.bOCP);

            string zeroFan = Sdk.JsonClass.JavaScriptSerialize(new Page.SetZeroFan_PCIE5 { bZeroFan = true });
            psu.Tx_SettingZeroFan(zeroFan);
            Assert.Equal("1", C_Registry.GetKeyValue(@"Component\Power Supply Unit", "ZeroFanMode"));
        }
    }
}

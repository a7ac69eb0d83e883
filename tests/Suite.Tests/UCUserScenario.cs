using System.Collections.Generic;
using CS_CommonAPI;
using UC_User_Scenario;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter (it holds the WPF pages) and the pages need WPF, which Mono lacks; they
    // are read through. What runs here is the data the plug-in reads and stores: the fan profiles
    // C_Json keeps under Component\Engine\CW_Data (a list per board model; older single-object text
    // is read as one entry) and the chipset fan tables of Data\ChipsetFan_v2.dat.
    public class UCUserScenario_Tests
    {
        [Fact]
        public void Fan_profiles_keep_the_engine_arrays_per_model_in_both_stored_forms()
        {
            string content = "{\"CurMode\":[1,2],\"CurManualDuty\":[50,60],\"SmartFAN_Info\":[{\"Level_T\":\"HiMoMl8=\","
                + "\"Level_D\":\"FB4oMkY=\"}],\"CurFan_TempID\":[0,1],\"US_Mode\":1,\"ChipsetFan_Mode\":2}";
            string stored = "[{\"Model\":\"MS-7E12\",\"Profile\":0,\"Content\":[" + content + "]}]";

            List<StructData_SyncFan> list = EX_JSON.JSONDeSerializer<List<StructData_SyncFan>>(stored);

            StructData_SyncFan model = Assert.Single(list);
            Assert.Equal("MS-7E12", model._Model);
            StructData_SyncFan.StructData_Content profile = Assert.Single(model.Content);
            Assert.Equal(2, profile._ChipsetFan_Mode_Mode);
            Assert.Equal(new[] { 50, 60 }, profile.CurManualDuty);
            Assert.Equal(new byte[] { 30, 35, 40, 50, 95 }, profile.SmartFAN_Info[0].Level_T);
            Assert.Equal(stored, EX_JSON.JSONSerializer(list));

            // The older form, one object without a model, is what C_Json falls back to.
            StructData_SyncFan older = EX_JSON.JSONDeSerializer<StructData_SyncFan>("{\"Profile\":3,\"Content\":[" + content + "]}");
            Assert.Null(older._Model);
            Assert.Equal(3, older._Profile);
            Assert.Equal(new[] { 1, 2 }, older.Content[0].CurMode);
        }

        [Fact]
        public void Chipset_fan_tables_hold_per_mode_values_for_each_model_and_board_revision()
        {
            string file = "[{\"Model\":\"MS-7E12\",\"PCB\":[\"1.0\",\"2.0\"],"
                + "\"Content\":[{\"Mode\":1,\"Value\":\"40;50;60\"},{\"Mode\":2,\"Value\":\"30;45;70\"}],"
                + "\"Content2\":[{\"Mode\":1,\"Value\":\"45;55;65\"}]}]";

            StructData_ChipsetFAN[] tables = EX_JSON.JSONDeSerializer<StructData_ChipsetFAN[]>(file);

            StructData_ChipsetFAN table = Assert.Single(tables);
            Assert.Equal(new[] { "1.0", "2.0" }, table._PCB);
            // Modes are 1-based: mode 2 is Content[1].
            Assert.Equal(2, table.Content[1]._Mode);
            Assert.Equal(new[] { "30", "45", "70" }, table.Content[1]._Value.Split(';'));
            Assert.Equal("45;55;65", table.Content2[0]._Value);
        }
    }
}

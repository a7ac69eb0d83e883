extern alias UC_Support;
using System.Collections.Generic;
using CS_CommonAPI;
using Xunit;
using Define_Package = UC_Support::UC_Support.Define_Package;

namespace Suite.Tests
{
    // 071 (UC_Support, the Support page) holds WPF pages; what runs here is its package record,
    // read from the live-update data the service sends, as the page reads it.
    public class UCDynamic071_Tests
    {
        [Fact]
        public void A_bad_minimum_version_still_loads_the_live_update_list()
        {
            List<Define_Package> list = EX_JSON.JSONDeSerializer<List<Define_Package>>(
                "[{\"TypeID\":1,\"OnlineVer\":\"1.2.3.4\",\"UpdateMminVer\":\"1.x\"},{\"TypeID\":2,\"UpdateMminVer\":\"1.2.3.4.5\"}]");

            Assert.NotNull(list);
            Assert.Equal(new[] { 1, 2, 3, 4 }, list[0].Array_OnlineVer);
            Assert.Equal(new int[4], list[0].Array_UpdateMinVer);
            Assert.Equal(new int[4], list[1].Array_UpdateMinVer);
        }
    }
}

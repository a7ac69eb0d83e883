extern alias UC_My_Device;
using UC_My_Device::BriteRix;
using UC_My_Device::UC_Dynamic;
using Xunit;

namespace Suite.Tests
{
    // 037 (UC_My Device, the My Device page). Its state lives in DataCenter and Class_Login, which
    // hold WPF pages: the pages, the sign-in, registration and device flows are read through. What
    // runs here: the password hash the e-mail sign-in sends, and the member API's quick-login rule.
    public class UCDynamic037_Tests
    {
        [Fact]
        public void Sign_in_sends_the_password_as_lowercase_md5_hex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Class_MD5.getMd5Hash("abc"));
        }

        [Fact]
        public void Quick_login_without_a_member_token_asks_nothing_and_gives_no_link()
        {
            var api = new PelravelMemberCenterApi("");
            Assert.Equal("", api.getUserTokenQuickLogin("https://www.vendor.example/page/warranty", "MyDevice_Warranty2"));
        }
    }
}

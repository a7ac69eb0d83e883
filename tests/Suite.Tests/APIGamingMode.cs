using System.Linq;
using System.Text;
using Xunit;

namespace Suite.Tests
{
    public class APIGamingMode_Tests
    {
        private static readonly byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        [Fact]
        public void Acknowledges_the_version_command_and_ignores_others()
        {
            var plugin = new API_Gaming_Mode.PluginClass();
            Assert.Equal(1003, plugin.MainEntry());
            byte[] reply = plugin.Transfer_Command(CMD_SendUWP_Version.Concat(Encoding.UTF8.GetBytes("1.2.3")).ToArray());
            Assert.Equal("1", Encoding.ASCII.GetString(reply));
            Assert.Null(plugin.Transfer_Command(new byte[] { 5, 3, 1, 8, 7, 0, 0, 7 }));
            Assert.Null(plugin.Transfer_Command(new byte[0]));
        }
    }
}

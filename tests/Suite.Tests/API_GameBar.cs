using CS_CommonAPI;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    // The game-overlay page's (025) back end, loaded and reached through the central server.
    public class API_GameBar_Tests : SdkBackendTests
    {
        public API_GameBar_Tests() : base("GameBar", false)
        {
        }

        [Fact]
        public void Removal_drops_the_version_stored_at_install()
        {
            C_Registry.SetKeyValue(@"Component\GameBar", "Version", "1.0.0.9", RegistryValueKind.String);
            Assert.Equal(new byte[] { 1 }, Send(new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x03 }));
            Assert.False(C_Registry.IsKeyNameExist(@"Component\GameBar", "Version"));
            Assert.Empty(Send(new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x04 }));
        }
    }
}

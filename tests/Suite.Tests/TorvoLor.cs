using System.Diagnostics;
using System.Linq;
using System.Text;
using NamedPipeRpc;
using Xunit;

namespace Suite.Tests
{
    public class TorvoLor_Tests
    {
        [Fact]
        public void Request_encryption_opens_only_under_the_same_client_and_date()
        {
            byte[] plain = Encoding.UTF8.GetBytes("{\"Command\":\"Connect\"}");
            byte[] encrypted = NativeNamedPipeServer.EncrptyDecrypt.EncryptData(plain, "UC_Base", "20240102");

            // Zero padding to whole 8-byte blocks.
            Assert.Equal(24, encrypted.Length);
            Assert.Equal(plain, NativeNamedPipeServer.EncrptyDecrypt.DecryptData(encrypted, "UC_Base", "20240102").Take(plain.Length));
            Assert.NotEqual(plain, NativeNamedPipeServer.EncrptyDecrypt.DecryptData(encrypted, "UC_Base", "20240103").Take(plain.Length));

            byte[] entropy = Protect.GenerateEntropy("UC_Base");
            Assert.Equal(plain, Protect.Decrypt(Protect.Encrypt(plain, entropy), entropy));
        }

        [Fact]
        public void Text_message_for_a_class_that_is_not_the_firmwares_gets_an_empty_answer()
        {
            byte[] message = Encoding.Default.GetBytes(@"root\WMI:S:WmiMonitorBrightnessMethods:Level:0:100" + "\0");
            Assert.Equal(new byte[] { 0 }, TorvoLor.NativeNamedPipeServer.HandleMessage(message, Process.GetCurrentProcess().Id));
        }
    }
}

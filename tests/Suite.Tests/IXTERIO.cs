using IXTERIO;
using Xunit;

namespace Suite.Tests
{
    public class IXTERIO_Tests
    {
        [Fact]
        public void Bits_are_read_and_set_without_touching_the_others()
        {
            byte b = 0b1010_0000;
            Assert.True(b.GetBit(7));
            Assert.False(b.GetBit(6));
            Assert.Equal((byte)0b1010_0001, b.SetBit(0, true));
            Assert.Equal((byte)0b0010_0000, b.SetBit(7, false));
            Assert.Throws<System.ArgumentOutOfRangeException>(() => b.GetBit(8));
        }

        [Fact]
        public void String_helpers_ignore_case_and_survive_null()
        {
            Assert.True("Intel(R) Xeon(R) E-2276M".IgnoreCaseContains(new[] { "xeon", "e-2276m" }));
            Assert.False("Intel(R) Core".IgnoreCaseContains(new[] { "core", "xeon" }));
            Assert.False(((string)null).IgnoreCaseContains("a"));
            Assert.True("ABC".IgnoreCaseEquals("abc"));
            Assert.Equal(2, "aXbxc".IgnoreCaseIndexOf("B"));
            Assert.Equal(new[] { "a", "b" }, "a,,b".SplitRemoveEmptyEntries(','));
        }

        [Fact]
        public void Crc32_of_the_check_string_is_the_standard_value()
        {
            byte[] hash = new CRC32().ComputeHash(System.Text.Encoding.ASCII.GetBytes("123456789"));
            Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, hash);
        }
    }
}

using System.Collections.Generic;
using API_HDR;
using Xunit;

namespace Suite.Tests
{
    public class APIHDR_Tests
    {
        [Fact]
        public void Streaming_HDR_needs_a_notebook_with_a_full_HD_display()
        {
            Class_variable.PlatformType = 1;
            Class_variable._DisplayInfo = new List<Class_variable.DisplayInfo>
            {
                new Class_variable.DisplayInfo { Width = 1366, Height = 768 },
                new Class_variable.DisplayInfo { Width = 1920, Height = 1080 },
            };
            Assert.True(Class_HDR.Check_StreamingHDR_Support());

            Class_variable._DisplayInfo.RemoveAt(1);
            Assert.False(Class_HDR.Check_StreamingHDR_Support());

            Class_variable.PlatformType = 2;
            Class_variable._DisplayInfo.Add(new Class_variable.DisplayInfo { Width = 3840, Height = 2160 });
            Assert.False(Class_HDR.Check_StreamingHDR_Support());
        }
    }
}

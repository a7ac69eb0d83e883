using AcaLib;
using Xunit;

namespace Suite.Tests
{
    public class AcaLib_Tests
    {
        [Fact]
        public void Threshold_dB_converts_to_the_largest_PCM_level_that_rounds_back_to_it()
        {
            Assert.Equal(200, AcaThreshold.ConvertDbToPCM(46));
            Assert.Equal(46, AcaThreshold.ConvertPcmToDb(211));
            Assert.Equal(47, AcaThreshold.ConvertPcmToDb(212));
            Assert.Equal(211, AcaThreshold.CalculateRoundUpOfDbToPCM(46));
        }
    }
}

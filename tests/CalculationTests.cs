/*
 * Checks the pipe flow sums of PrimeProbe2Logger on a logger that is never connected: flow against
 * velocity, the Fcal step for a maximum flow, and the cut-off threshold converted both ways.
 */
using System;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    public class CalculationTests
    {
        private readonly PrimeProbe2Logger m_Logger = new PrimeProbe2Logger(CommsType.LOGGERCOMMS);

        [Fact]
        public void FlowAndVelocityAreInverseThroughThePipeArea()
        {
            // A 100 mm pipe has a 0.05 m radius, so 5 m/s gives π·0.0025·5 ≈ 0.03927 m3/s, which
            // is 39.27 l/s after the factor of 1000.
            double dblFlow = m_Logger.CalculateFlow(100, 5);
            Assert.Equal(Math.PI * 0.05 * 0.05 * 5 * 1000, dblFlow, 9);
            Assert.Equal(5, m_Logger.CalculateVelocity(100, dblFlow), 9);
        }

        [Theory]
        [InlineData(4.9, 1)]
        [InlineData(5, 10)]
        [InlineData(50, 100)]
        [InlineData(500, 1000)]
        [InlineData(5000, 1000)]
        [InlineData(5000.1, 1)]
        public void FcalStepsUpByTensOfTheBaseValue(double dblMaxFlow, double dblExpected)
        {
            // With a base of 5 the expected step is 10 from 5, 100 from 50, and 1000 from 500 up
            // to 5000 itself. Below 5 and just above 5000 it is 1.
            Assert.Equal(dblExpected, m_Logger.CalculateFcal(dblMaxFlow, new LoggerInfo("base", 5, LoggerInfo.eType.ISOIL)));
        }

        [Fact]
        public void CutOffThresholdIsAPercentageOfFiveMillimetresPerSecond()
        {
            // 0.05 is 50 mm/s, ten times 5 mm/s, hence 1000 percent.
            Assert.Equal(1000, m_Logger.CalculateCutOffThreshold(0.05), 9);
            Assert.Equal(0.05, m_Logger.UnCalculateCutOffThreshold(1000), 9);
        }
    }
}

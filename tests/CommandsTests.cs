/*
 * Checks the command strings that PrimeProbe2Commands builds, each ending in CR LF, and how
 * FindResponse maps reply text back to a command. Only strings are built and compared, so no probe
 * is plugged in.
 */
using System.Globalization;
using System.Threading;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    public class CommandsTests
    {
        private readonly PrimeProbe2Commands m_Commands = new PrimeProbe2Logger(CommsType.LOGGERCOMMS).Commands;

        [Fact]
        public void ReadsAndIntegerWritesAreNameQueryOrAssignment()
        {
            // A read is the five-letter name plus "?". A write is the name, "=" and the value:
            // enums go as their code (OneEighthDiameter as 0, MaxLife as 3), true as 1, a pulse
            // duration as its milliseconds (125 for entry 3), and text as given.
            Assert.Equal("BATTS?\r\n", m_Commands.GetBatteryStatus());
            Assert.Equal("RSVDM?\r\n", m_Commands.GetImperialUnits());
            Assert.Equal("PDIMV=150\r\n", m_Commands.SetPipeDiameterValue(150));
            Assert.Equal("SIPOS=0\r\n", m_Commands.SetSensorInsertionPosition(SensorInsertion.Position.OneEighthDiameter));
            Assert.Equal("EPDEN=1\r\n", m_Commands.SetEmptyPipeDetection(true));
            Assert.Equal("MPROF=3\r\n", m_Commands.SetMeasureProfile(new MeasureProfile(MeasureProfile.Characteristic.MaxLife)));
            Assert.Equal("CH1PT=125\r\n", m_Commands.SetChannel1PulseTime(PulseDuration.GetUnit(3)));
            Assert.Equal("RSVDM=1-32-2.000-mm\r\n", m_Commands.SetScratchPadString("1-32-2.000-mm"));
        }

        [Fact]
        public void SkipThresholdWriteCarriesTheLevelThreeAccessCode()
        {
            Assert.Equal("ACODE=13482,MFSKT=10\r\n", m_Commands.SetMeasureSkipThreshold(10));
        }

        [Fact]
        public void DecimalWritesUsePointDecimalsWhateverTheCulture()
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            // German formats would give a comma decimal, so the expected point shows the values
            // are formatted the same whatever the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Full scale is rounded to two decimals (12.3456 to 12.35) and the insertion
                // factor to four (1.13764 to 1.1376).
                Assert.Equal("FRFS1=12.35\r\n", m_Commands.SetFlowRateFullScale1(12.3456));
                Assert.Equal("CFFKI=1.1376\r\n", m_Commands.SetInsertionFactor(1.13764));
            }
            finally
            {
                // Restoring the culture in finally keeps the German setting from leaking into
                // later tests on this thread, even when an assert fails.
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void FindResponseTakesTheLowestCommandNamedInTheText()
        {
            // ACODE comes first in the text, yet the expected match is MFSKT. Text that names no
            // command gives NONE.
            Assert.Equal(PrimeProbe2Commands.Commands.MFSKT, m_Commands.FindResponse("ACODE=13482,MFSKT=10"));
            Assert.Equal(PrimeProbe2Commands.Commands.NONE, m_Commands.FindResponse("aaaa"));
        }
    }
}

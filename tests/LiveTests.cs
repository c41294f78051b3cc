/*
 * Runs the logger against a probe plugged in through Probes, covering live readings, calibration
 * and totaliser resets, single settings, and the behaviour with no connection. Each test prepares
 * the probe's state first and then connects with Probes.Connected. It then checks the parsed
 * readings and, where order matters, the last lines the probe received.
 */
using Stubs;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Live readings, calibrations, resets and single settings on a connected probe.
    /// </summary>
    public class LiveTests
    {
        [Fact]
        public void LiveReadingsGiveFlowTotalisersAlarmsAndBatteries()
        {
            StandInProbe probe = Probes.Compact("3.40");
            probe.FlowVelocity = 2;
            probe.Alarms.Add("10,Empty pipe");
            probe.Alarms.Add("11,Overflow");
            // Volume unit code 2 is m3, as the parser tests show, so the litre totals set below
            // read back in cubic metres.
            Probes.Set(probe, "VTMUV=2");
            PrimeProbe2Logger logger = Probes.Connected(probe);

            FlowRateEventArgs flow = logger.GetFlowRateValueTechnicalUnits();
            Assert.Equal("l/s", flow.CurrentUnits);
            // 2 m/s through the probe's 100 mm pipe.
            Assert.Equal(15.708, flow.CurrentValue);

            probe.FlowVelocity = 0;
            double[] arLitres = { 1500, 250, 40, 5 };
            // The totals are written straight into the probe in litres. With m3 units, 1500 reads
            // as 1.5, 250 as 0.25, 40 as 0.04 and 5 as 0.005.
            arLitres.CopyTo(probe.Totals, 0);
            Assert.Equal("m3", logger.GetVolumeTotaliser().CurrentUnits);
            Assert.Equal(1.5, logger.GetVolumeTotaliser().CurrentValue);
            Assert.Equal(0.25, logger.GetVolumePartialTotaliser().CurrentValue);
            Assert.Equal(0.04, logger.GetVolumeNegativeTotaliser().CurrentValue);
            Assert.Equal(0.005, logger.GetVolumePartialNegativeTotaliser().CurrentValue);

            // Each alarm is stored as "code,text" and comes back as one string, with the code and
            // text joined by a space.
            Assert.Equal(new[] { "10 Empty pipe", "11 Overflow" }, logger.GetAlarmStatus().Alarms);
            Assert.Equal(new[] { 95, 90 }, logger.GetBatteryStatus().Batteries);
        }

        [Fact]
        public void CalibrationsAreAcceptedAndEachResetZeroesItsTotaliser()
        {
            StandInProbe probe = Probes.Compact("3.40");
            double[] arLitres = { 4, 3, 2, 1 };
            // No volume units are set here, so each reading equals the stored number: 3 reads as
            // 3.
            arLitres.CopyTo(probe.Totals, 0);
            PrimeProbe2Logger logger = Probes.Connected(probe);

            Assert.True(logger.SetEmptyPipeCalibration().Check());
            Assert.True(logger.SetAutoZeroCalibration().Check());
            Assert.True(logger.SetAutoZeroReset().Check());
            // The last three received lines show that each calibration sends its command with the
            // value 1, in the order of the calls.
            Assert.Equal(new[] { "EPDCC=1", "SZPCC=1", "SZPCR=1" }, probe.Received.GetRange(probe.Received.Count - 3, 3).ToArray());

            // The resets run one at a time. After each one, the next totaliser still holds its
            // stored value, which shows that a reset clears only its own totaliser.
            Assert.True(logger.SetTotalPosReset().Check());
            Assert.Equal(0, logger.GetVolumeTotaliser().CurrentValue);
            Assert.Equal(3, logger.GetVolumePartialTotaliser().CurrentValue);
            Assert.True(logger.SetPartialPosReset().Check());
            Assert.Equal(0, logger.GetVolumePartialTotaliser().CurrentValue);
            Assert.Equal(2, logger.GetVolumeNegativeTotaliser().CurrentValue);
            Assert.True(logger.SetTotalNegReset().Check());
            Assert.Equal(0, logger.GetVolumeNegativeTotaliser().CurrentValue);
            Assert.Equal(1, logger.GetVolumePartialNegativeTotaliser().CurrentValue);
            Assert.True(logger.SetPartialNegReset().Check());
            Assert.Equal(0, logger.GetVolumePartialNegativeTotaliser().CurrentValue);
        }

        [Fact]
        public void SingleSettingsAreWrittenAndReadBack()
        {
            StandInProbe probe = Probes.Compact("3.40");
            PrimeProbe2Logger logger = Probes.Connected(probe);

            Assert.True(logger.SetLanguage(new Languages(Languages.Language.FR)).Check());
            Assert.Equal(Languages.Language.FR, logger.GetLanguage().Lang);
            Assert.True(logger.SetSampleTime(30).Check());
            Assert.Equal(30, logger.GetSampleTime());
            Assert.True(logger.SetEnergySavingSampleNumber(3).Check());
            Assert.Equal(3, logger.GetEnergySavingSampleNumber());
            Assert.True(logger.SetVolumeDecimalPlaces(3).Check());
            Assert.Equal(3, logger.GetVolumeTotalDP());
            Assert.True(logger.SetFlowRateFullScale1(123.456).Check());
            // 123.456 reads back as 123.46 because the write rounds to two decimals.
            Assert.Equal(123.46, logger.GetFlowRateFullScale1());
            Assert.True(logger.SetSkipThreshold(7).Check());
            Assert.Equal(7, logger.GetSkipThreshold());
            Assert.True(logger.SetFlowUnitType().Check());
            Assert.True(logger.SetVolumeUnitType().Check());
            // The skip threshold write carries the access code in the same line, and its read is a
            // plain MFSKT? query. The two unit-type setters each send code 0, with no read between
            // them.
            Assert.Equal(new[] { "ACODE=13482,MFSKT=7", "MFSKT?", "FRMUT=0", "VTMUT=0" },
                probe.Received.GetRange(probe.Received.Count - 4, 4).ToArray());
        }

        [Fact]
        public void WithoutAConnectionSetsAnswerUnknownAndGetsThrow()
        {
            // Plug sets the port but never calls Connect, so no link is open.
            PrimeProbe2Logger logger = Probes.Plug(Probes.Compact("3.40"));
            // A set reports the failure through its return code, here UNKNOWN. A get throws an
            // Exception with a fixed message instead.
            Assert.Equal(ReturnCodes.Codes.UNKNOWN, logger.SetPipeDiameter(200).returnCode);
            System.Exception error = Assert.Throws<System.Exception>(() => logger.GetPipeDiameter());
            Assert.Equal("Getting the pipe diameter failed", error.Message);
        }
    }
}

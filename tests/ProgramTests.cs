/*
 * Programs a full configuration into a probe with ProgramAll, then reads it back over a new
 * connection. The tests check which settings are written for newer and older firmware, and that
 * the totalisers change only when ResetTotalisers is set. They also check that a serial number
 * mismatch stops ProgramAll before any assignment is sent.
 */
using System;
using Stubs;
using Valmebex.Logger.PrimeProbe2;
using Valmebex.Measure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Programming the configuration into the probe with ProgramAll.
    /// </summary>
    public class ProgramTests
    {
        [Fact]
        public void ProgramAllWritesEverySetting()
        {
            StandInProbe probe = Probes.Compact("3.40");
            probe.Totals[0] = 100;
            PrimeProbe2Logger logger = Probes.Plug(probe);
            // Properties is taken after ReadAll, and only the fields set below are changed on it.
            logger.ReadAll(null, SensorModel.PrimeProbe2);
            PP2Properties properties = logger.Properties;
            properties.PipeDiameter = 300;
            properties.InsertionPosition = new SensorInsertion(SensorInsertion.Position.SevenEightsDiameter);
            properties.EmptyPipeDetection = true;
            properties.Channel1Pulses = 5;
            properties.Channel1PulseTime = PulseDuration.GetUnit(4);
            properties.Output2 = new Outputs(Outputs.Function.PULSE_REV);
            properties.Channel2Pulses = 7;
            properties.Channel2PulseTime = PulseDuration.GetUnit(5);
            properties.CutOffThreshold = 1.25;
            properties.EnergySaving = false;
            properties.MeasureProfile = new MeasureProfile(MeasureProfile.Characteristic.Average);
            properties.FlowUnits = FlowUnit.GetUnit(FlowUnit.Units.GPM);
            properties.Velocity = 4;

            // ProgramAll is given the expected serial number, Probes.SERIAL, which every probe
            // from Probes.Compact carries.
            Assert.True(logger.ProgramAll(null, Probes.SERIAL));

            // The test connects again on its own to read the settings back, and disconnects at the
            // end.
            Assert.True(logger.Connect(null, logger.SerialPort.Settings.Port));
            // The 300 mm pipe gives π·0.0225·5·3600 ≈ 1272.3 m3/h for the full scale checked
            // below.
            Assert.Equal(300, logger.GetPipeDiameter());
            Assert.Equal(SensorInsertion.Position.SevenEightsDiameter, logger.GetSensorInsertionPosition().Value);
            Assert.True(logger.GetEmptyPipeDetection());
            // FlowUnits was set to GPM, yet the probe reports m3/h; GPM turns up in the scratch
            // pad instead.
            Assert.Equal("m3/h", logger.GetFlowUnits().Abreviation);
            // Full scale: 5 m/s through the 300 mm pipe, in m3/h.
            Assert.Equal(Math.PI * 0.15 * 0.15 * 5 * 3600, logger.GetFlowRateFullScale1(), 2);
            Assert.Equal("m3", logger.GetVolumeUnits().Abreviation);
            Assert.Equal(5, logger.GetChannel1PulseValue());
            // Table entries 4 and 5 read back as 250 ms and 500 ms.
            Assert.Equal(250, logger.GetChannel1PulseTime().Value);
            Assert.Equal(7, logger.GetChannel2PulseValue());
            Assert.Equal(500, logger.GetChannel2PulseTime().Value);
            Assert.Equal(1.25, logger.GetCutOffThreshold());
            Assert.False(logger.GetEnergySaving());
            Assert.Equal(MeasureProfile.Characteristic.Average, logger.GetMeasureProfile().Value);
            ScratchPadEventArgs scratchPad = logger.GetScratchPad();
            Assert.Equal("GPM", scratchPad.FlowUnits.Abreviation);
            // The scratch pad returns 32 Hz ISOIL, velocity 4 and the display unit mm.
            Assert.Equal(LoggerInfo.eType.ISOIL, scratchPad.MaximumOutputFrequency.CurrentLogger.CurrentType);
            Assert.Equal(4, scratchPad.Velocity);
            Assert.Equal("mm", scratchPad.PipeDiameterDisplayUnits.ShortDescription);
            // Output 1 was not changed here, yet it reads PULSE_FWD after programming.
            Assert.Equal(Outputs.Function.PULSE_FWD, logger.GetOutput1().Funct);
            Assert.Equal(Outputs.Function.PULSE_REV, logger.GetOutput2().Funct);
            ProfilingMaths maths = new ProfilingMaths(300, SensorInsertion.Position.SevenEightsDiameter);
            // Both factors must equal what ProfilingMaths gives for 300 mm at the 7/8 diameter
            // position.
            Assert.Equal(maths.GetFi(), logger.GetInsertionFactor());
            Assert.Equal(maths.GetFp(), logger.GetProfilingFactor());
            logger.Disconnect();

            // Firmware 3.40 gets no MFTCV time constant line. The stored total of 100 is untouched
            // because ResetTotalisers was not set.
            Assert.DoesNotContain(probe.Received, line => line.StartsWith("MFTCV="));
            Assert.Equal(100, probe.Totals[0]);
        }

        [Fact]
        public void ProgramAllOnOldFirmwareWritesTimeConstantAndProtectedSkipThreshold()
        {
            // Firmware 3.00 and no ReadAll: only the two properties set below are changed from
            // their defaults.
            StandInProbe probe = Probes.Compact("3.00");
            double[] arTotals = { 100, 50, 20, 10 };
            arTotals.CopyTo(probe.Totals, 0);
            PrimeProbe2Logger logger = Probes.Plug(probe);
            logger.Properties.TimeConstant = 12;
            logger.Properties.SkipThreshold = 7;

            Assert.True(logger.ProgramAll(null, Probes.SERIAL));
            // The time constant is written with two decimals, 12 as 12.00. The skip threshold is
            // written with the access code in the same line.
            Assert.Contains("MFTCV=12.00", probe.Received);
            Assert.Contains("ACODE=13482,MFSKT=7", probe.Received);
            // None of these five commands is sent to this firmware.
            Assert.DoesNotContain(probe.Received, line => line.StartsWith("EPDEN=") || line.StartsWith("MPROF=")
                || line.StartsWith("RSVDM=") || line.StartsWith("CFFKI=") || line.StartsWith("CH1PV="));
            Assert.Equal(arTotals, probe.Totals);

            logger.Properties.ResetTotalisers = true;
            Assert.True(logger.ProgramAll(null, Probes.SERIAL));
            // With ResetTotalisers set, a second ProgramAll clears all four totals to zero.
            Assert.Equal(new double[4], probe.Totals);
        }

        [Fact]
        public void ProgramAllRefusesAnotherProbeAndWritesNothing()
        {
            StandInProbe probe = Probes.Compact("3.40");
            PrimeProbe2Logger logger = Probes.Plug(probe);
            logger.Properties.PipeDiameter = 300;

            // A serial number other than the probe's makes ProgramAll throw, with the expected
            // number in the message.
            Exception error = Assert.Throws<Exception>(() => logger.ProgramAll(null, "999"));
            Assert.Equal("The connected probe has another serial number. Expected: 999", error.Message);
            // No received line contains "=", so no setting was written before the check stopped
            // ProgramAll.
            Assert.DoesNotContain(probe.Received, line => line.Contains("="));
        }
    }
}

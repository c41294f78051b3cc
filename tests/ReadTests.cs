/*
 * Runs PrimeProbe2Logger against StandInProbe objects from Stubs. The Probes helpers build compact
 * or remote probes with a given firmware version. Set loads replies in command=value form, Plug
 * attaches a logger and Connected also connects it. ReadAll is tested across firmware versions and
 * sensor model masks, and the tests check the properties it fills in. They also check the results
 * it returns when the sensor is wrong or no probe is attached.
 */
using System;
using Stubs;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Connecting to the probe and reading its configuration.
    /// </summary>
    public class ReadTests
    {
        [Fact]
        public void ConnectIdentifiesTheProbe()
        {
            // A compact probe on firmware 3.40 identifies itself as an ML252 with that version
            // number.
            PrimeProbe2Logger logger = Probes.Connected(Probes.Compact("3.40"));
            Assert.Equal("ML252", logger.Version.LoggerType);
            Assert.Equal(new Version(3, 40), logger.Version.Version);
            Assert.Equal(new DateTime(2010, 1, 15), logger.Version.VersionDate);
            Assert.Equal(Probes.SERIAL, logger.SerialNumber);
            logger.Disconnect();

            // Plug(null) gives a logger with no probe behind it, so Connect fails and returns
            // false.
            PrimeProbe2Logger nothing = Probes.Plug(null);
            Assert.False(nothing.Connect(null, nothing.SerialPort.Settings.Port));
        }

        [Fact]
        public void ReadAllOnNewFirmwareReadsProfileScratchPadAndFactors()
        {
            StandInProbe probe = Probes.Compact("3.40");
            Probes.Set(probe, "PDIMV=250", "SIPOS=0", "EPDEN=1", "VTMUV=2", "FRMUV=1", "OUT2F=15", "CH1PV=0.01", "CH1PT=125", "CH2PV=0.02",
                "CH2PT=250", "ENSVE=0", "MPROF=1", "RSVDM=1-10-3.000-in", "MFCUT=1.5", "MFTCV=12", "CFFKI=1.3", "CFFKP=0.9");
            PrimeProbe2Logger logger = Probes.Plug(probe);

            Assert.Equal(PrimeProbe2Logger.ReadBackResult.Succeeded, logger.ReadAll(null, SensorModel.PrimeProbe2));
            PP2Properties properties = logger.Properties;
            // The two battery levels come back as an array in channel order.
            Assert.Equal(new[] { 95, 90 }, properties.Batteries);
            Assert.Equal(250, properties.PipeDiameter);
            Assert.Equal(SensorInsertion.Position.OneEighthDiameter, properties.InsertionPosition.Value);
            Assert.True(properties.EmptyPipeDetection);
            Assert.Equal("m3", properties.VolumeUnits.Abreviation);
            Assert.Equal("m3/h", properties.FlowUnits.Abreviation);
            Assert.Equal(Outputs.Function.PULSE_FWD, properties.Output1.Funct);
            Assert.Equal(Outputs.Function.PULSE_REV, properties.Output2.Funct);
            // CH1PV=0.01 reads back as 10 and CH2PV=0.02 as 20, a factor of 1000.
            Assert.Equal(10, properties.Channel1Pulses, 9);
            Assert.Equal(125, properties.Channel1PulseTime.Value);
            Assert.Equal(20, properties.Channel2Pulses, 9);
            Assert.Equal(250, properties.Channel2PulseTime.Value);
            Assert.False(properties.EnergySaving);
            // On this compact 3.40 probe MPROF=1 reads as Smart, while the 3.20 remote test reads
            // it as MaxLife.
            Assert.Equal(MeasureProfile.Characteristic.Smart, properties.MeasureProfile.Value);
            Assert.Equal(LoggerInfo.eType.Wmr, properties.MaximumOutputFrequency.CurrentLogger.CurrentType);
            Assert.Equal(3, properties.Velocity);
            // RSVDM "1-10-3.000-in" gives a velocity of 3 and inch display units.
            Assert.Equal("in", properties.PipeDiameterDisplayUnits.ShortDescription);
            Assert.Equal(1.5, properties.CutOffThreshold);
            // MFTCV=12 was set, yet the time constant stays 0 on this probe, unlike the 3.20
            // remote test.
            Assert.Equal(0, properties.TimeConstant);
            Assert.Equal(1.3, properties.InsertionFactor);
            Assert.Equal(0.9, properties.ProfileFactor);
            // CFFKI and CFFKP differ from the computed factors, so the read leaves manual mode on.
            Assert.False(properties.AutomaticFactors);
        }

        [Fact]
        public void ReadAllOnOlderRemoteProbeReadsTimeConstantAndSkipThreshold()
        {
            StandInProbe probe = Probes.Remote("3.20");
            Probes.Set(probe, "MFTCV=12.5", "MFSKT=20", "MPROF=1", "CFFKI=1.3");
            PrimeProbe2Logger logger = Probes.Plug(probe);

            Assert.Equal(PrimeProbe2Logger.ReadBackResult.Succeeded,
                logger.ReadAll(null, SensorModel.PrimeProbe2Remote | SensorModel.PrimeProbe2));
            Assert.Equal(12.5, logger.Properties.TimeConstant);
            Assert.Equal(20, logger.Properties.SkipThreshold);
            Assert.Equal(MeasureProfile.Characteristic.MaxLife, logger.Properties.MeasureProfile.Value);
            // Only CFFKI=1.3 was set, yet factors stay automatic and the insertion factor is
            // 1.1376 rather than 1.3.
            Assert.True(logger.Properties.AutomaticFactors);
            Assert.Equal(1.1376, logger.Properties.InsertionFactor);
            // A remote probe is also accepted when only the remote flag is passed.
            Assert.Equal(PrimeProbe2Logger.ReadBackResult.Succeeded,
                Probes.Plug(Probes.Remote("3.20")).ReadAll(null, SensorModel.PrimeProbe2Remote));
        }

        [Fact]
        public void ReadAllRefusesTheWrongSensorAndNeedsAProbe()
        {
            PrimeProbe2Logger remote = Probes.Plug(Probes.Remote("3.40"));
            Assert.Equal(PrimeProbe2Logger.ReadBackResult.WrongSensorConnected, remote.ReadAll(null, SensorModel.PrimeProbe2));
            // A refused read leaves the pipe diameter at 50.
            Assert.Equal(50, remote.Properties.PipeDiameter);
            PrimeProbe2Logger compact = Probes.Plug(Probes.Compact("3.40"));
            // A compact probe is refused when the mask includes the remote flag.
            Assert.Equal(PrimeProbe2Logger.ReadBackResult.WrongSensorConnected,
                compact.ReadAll(null, SensorModel.PrimeProbe2Remote | SensorModel.PrimeProbe2));

            // With no probe attached, ReadAll throws a plain Exception instead of returning a
            // result.
            Exception error = Assert.Throws<Exception>(() => Probes.Plug(null).ReadAll(null, SensorModel.PrimeProbe2));
            Assert.Equal("Failed to connect to the probe", error.Message);
        }
    }
}

/*
 * Tests for PP2Properties and the Limit class, each building its own fresh objects so no state
 * passes between tests. Most tests set a diameter, flow unit, insertion position or factor and
 * check what PP2Properties derives from it: range limits, automatic insertion and profile factors,
 * or pass/fail results with their messages. Others check how the properties compare, copy and
 * raise change events. Expected factor values are asserted exactly, so any change to the profiling
 * maths shows up here.
 */
using System.Collections.Generic;
using Valmebex.Logger.PrimeProbe2;
using Valmebex.Measure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The settings rules of PP2Properties and the Limit checks they use.
    /// </summary>
    public class PropertiesTests
    {
        [Fact]
        public void FullScaleRangeFollowsDiameterAndFlowUnit()
        {
            PP2Properties properties = new PP2Properties();
            properties.PipeDiameter = 50;
            // At 50 mm with the default l/s flow unit the full-scale range is 0.8 to 20.
            Limit limit = properties.FullScaleLimit;
            Assert.Equal(0.8, limit.Min, 9);
            Assert.Equal(20, limit.Max, 9);
            Assert.Equal("l/s", limit.Units);

            // Switching to m3/h scales the limits by 3.6, so the 20 l/s maximum becomes 72.
            properties.FlowUnits = FlowUnit.GetUnit(FlowUnit.Units.CubicMetersPerHour);
            Assert.Equal(72, properties.FullScaleLimit.Max, 9);
            properties.FullScale = 72;
            Assert.True(properties.CheckFullScaleRange());
            // 2.8 fails because the minimum also scales: 0.8 l/s × 3.6 = 2.88 m3/h.
            properties.FullScale = 2.8;
            Assert.False(properties.CheckFullScaleRange());
            // The smaller diameter lowers the maximum, so 72 no longer fits.
            properties.PipeDiameter = 40;
            properties.FullScale = 72;
            Assert.False(properties.CheckFullScaleRange());
        }

        [Fact]
        public void PulseValuesAreCheckedInLitres()
        {
            PP2Properties properties = new PP2Properties();
            properties.Channel1Pulses = 100;
            properties.Channel2Pulses = 100000;
            // The flag must start true: a passing check returns an empty string and leaves it
            // unchanged.
            bool blnSuccess = true;
            Assert.Equal("", properties.CheckCh1PulseRange(ref blnSuccess));
            Assert.True(blnSuccess);

            // 100000 is outside the channel 2 range, so the flag turns false and the message
            // states the range in litres.
            string strMessage = properties.CheckCh2PulseRange(ref blnSuccess);
            Assert.False(blnSuccess);
            Assert.StartsWith("Value must be within ", strMessage);
            Assert.EndsWith(" litres", strMessage);
        }

        [Fact]
        public void LimitChecksTextAndNumbersInclusively()
        {
            Limit limit = new Limit("mm", 50, 10000);
            bool blnSuccess = true;
            // Both bounds pass, through both the text and the numeric overload, so the range is
            // inclusive.
            Assert.Equal("", limit.CheckLimit("50", ref blnSuccess));
            Assert.Equal("", limit.CheckLimit(10000, ref blnSuccess));
            Assert.True(blnSuccess);
            Assert.Equal("Value must be within 50-10000 mm", limit.CheckLimit(49, ref blnSuccess));
            Assert.False(blnSuccess);

            // Reset before each failing case, because a passing check leaves the flag unchanged
            // and a stale false would hide whether the next call set it.
            blnSuccess = true;
            Assert.Equal("No value entered", limit.CheckLimit("", ref blnSuccess));
            Assert.False(blnSuccess);
            blnSuccess = true;
            // Non-numeric text gets the same message as empty text.
            Assert.Equal("No value entered", limit.CheckLimit("wide", ref blnSuccess));
            Assert.False(blnSuccess);
        }

        [Fact]
        public void AutomaticFactorsFollowDiameterAndInsertion()
        {
            PP2Properties properties = new PP2Properties();
            properties.PipeDiameter = 100;
            // With the default insertion position, 100 mm gives these automatic factors.
            Assert.Equal(1.1376, properties.InsertionFactor);
            Assert.Equal(0.8439, properties.ProfileFactor);

            properties.InsertionPosition = new SensorInsertion(SensorInsertion.Position.OneEighthDiameter);
            Assert.Equal(1.2513, properties.InsertionFactor);
            // At one-eighth diameter the profile factor becomes exactly 1.
            Assert.Equal(1, properties.ProfileFactor);
            properties.InsertionPosition = new SensorInsertion(SensorInsertion.Position.SevenEightsDiameter);
            Assert.Equal(0.9905, properties.InsertionFactor);
        }

        [Fact]
        public void OtherFactorsSwitchToManualUntilTheyMatchAgain()
        {
            PP2Properties properties = new PP2Properties();
            // Values that differ from the computed ones turn AutomaticFactors off, and later
            // diameter changes then leave both factors alone.
            properties.SetFiFp(1.2, 0.9);
            Assert.False(properties.AutomaticFactors);
            properties.PipeDiameter = 200;
            Assert.Equal(1.2, properties.InsertionFactor);
            Assert.Equal(0.9, properties.ProfileFactor);

            // These match the values computed for 200 mm, so passing them switches automatic mode
            // back on.
            properties.SetFiFp(1.0644, 0.8502);
            Assert.True(properties.AutomaticFactors);
        }

        [Fact]
        public void EqualToListsTheChangedSettingsWithTheirMessages()
        {
            PP2Properties current = new PP2Properties();
            PP2Properties read = (PP2Properties)current.Clone();
            // A fresh clone has nothing changed, so the list is empty.
            Assert.Empty(current.EqualTo(read));

            read.PipeDiameter = 80;
            read.CutOffThreshold = 0.54;
            read.Output2 = new Outputs(Outputs.Function.PULSE);
            read.Channel1PulseTime = new Duration(0, 16, "ms");
            // Four settings are changed but only three commands come back: the cut-off threshold
            // change is not reported.
            List<ChangeInfo> changes = current.EqualTo(read);

            // The order is pipe diameter, channel 1 pulse time, output 2, which is not the order
            // the changes were made in.
            Assert.Equal(new[] { PrimeProbe2Commands.Commands.PDIMV, PrimeProbe2Commands.Commands.CH1PT, PrimeProbe2Commands.Commands.OUT2F },
                changes.ConvertAll(c => c.Command).ToArray());
            Assert.Equal("Pipe diameter has been changed by the probe", changes[0].Message);
            // The message is a description followed by " has been changed by the probe"; for VTDPP
            // the description part is empty.
            Assert.Equal(" has been changed by the probe", new ChangeInfo(PrimeProbe2Commands.Commands.VTDPP).Message);
        }

        [Fact]
        public void CloneCopiesSettingsAndStartsInAutomaticMode()
        {
            PP2Properties source = new PP2Properties();
            source.SetFiFp(1.5, 0.7);
            source.PipeDiameter = 120;
            source.EnergySaving = false;
            source.ResetTotalisers = true;

            PP2Properties copy = (PP2Properties)source.Clone();
            Assert.Equal(120, copy.PipeDiameter);
            Assert.False(copy.EnergySaving);
            Assert.True(copy.ResetTotalisers);
            // Output1 is the same instance in both objects, not a copy.
            Assert.Same(source.Output1, copy.Output1);
            // The source was in manual mode with 1.5 and 0.7, yet the copy is automatic and
            // recomputes its factors from 120 mm at the centre line.
            Assert.True(copy.AutomaticFactors);
            Assert.Equal(new ProfilingMaths(120, SensorInsertion.Position.CentreLine).GetFi(), copy.InsertionFactor);
        }

        [Fact]
        public void ChangeEventsSeeTheUpdatedFactors()
        {
            PP2Properties properties = new PP2Properties();
            int intDiameter = 0;
            double dblFactor = 0;
            SensorInsertion insertion = null;
            // The handler reads InsertionFactor, so the test shows the factor has already been
            // recomputed when PipeDiameterChanged fires.
            properties.PipeDiameterChanged += d => { intDiameter = d; dblFactor = properties.InsertionFactor; };
            properties.SensorInsertionChanged += s => insertion = s;

            properties.PipeDiameter = 100;
            Assert.Equal(100, intDiameter);
            Assert.Equal(1.1376, dblFactor);
            SensorInsertion position = new SensorInsertion(SensorInsertion.Position.SevenEightsDiameter);
            properties.InsertionPosition = position;
            // The event passes on the same SensorInsertion instance that was assigned.
            Assert.Same(position, insertion);
        }
    }
}

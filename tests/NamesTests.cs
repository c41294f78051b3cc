/*
 * Checks the static choice lists and their display names: output functions, languages, measure
 * profiles, insertion positions, logger types, pulse durations and return codes. Each list is
 * compared in order against its codes. The lookups are also tried with codes outside the lists,
 * and the expected result is null or an empty name rather than an exception.
 */
using System;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The choice lists and their names from Language.resx.
    /// </summary>
    public class NamesTests
    {
        [Fact]
        public void OutputListsFollowTheFunctionCodes()
        {
            Outputs[] outputs = Outputs.GetOutputs();
            // List index 14 holds PULSE_FWD, the same number that the reply "14:PULSE FWD" carries
            // in the parser tests.
            Assert.Equal(17, outputs.Length);
            Assert.Equal(Outputs.Function.PULSE_FWD, outputs[14].Funct);
            Assert.Equal("Off", outputs[0].Description);
            Assert.Equal("Pulse Fwd/Rev", new Outputs(Outputs.Function.PULSE).Description);
            Assert.Equal("Max Alarm Rev", new Outputs(Outputs.Function.MAX_AL_REV).Description);
            Assert.Equal("Min Alarm Fwd", new Outputs(Outputs.Function.MIN_AL_FWD).Description);
            Assert.Equal("Min/Max alarm Fwd/Rev", new Outputs(Outputs.Function.MAX_MIN).Description);
            // An undefined code such as 40 gets an empty description rather than an exception.
            Assert.Equal("", new Outputs((Outputs.Function)40).Description);

            // The list for 3.40 firmware holds only these five functions, in this order.
            Assert.Equal(new[] { Outputs.Function.OFF, Outputs.Function.PULSE_FWD, Outputs.Function.PULSE_REV, Outputs.Function.PULSE, Outputs.Function.SIGN },
                Array.ConvertAll(Outputs.GetOutputs3_40(), o => o.Funct));
            // Of these two functions, only SIGN reports its channel as unavailable.
            Assert.False(new Outputs(Outputs.Function.SIGN).IsChannelAvailable());
            Assert.True(new Outputs(Outputs.Function.PULSE_REV).IsChannelAvailable());
        }

        [Fact]
        public void LanguagesProfilesAndPositionsListTheirNamesInCodeOrder()
        {
            Assert.Equal(new[] { "English", "Italian", "French", "Spanish" }, Array.ConvertAll(Languages.GetLanguages(), l => l.Name));
            Assert.Equal(new[] { "24/7 Power", "Smart", "Average", "Max Life" }, Array.ConvertAll(MeasureProfile.GetCharacteristics(), m => m.Name));
            // Code 2 maps to Average, and -1 gives MaxLife, the last profile.
            Assert.Equal(MeasureProfile.Characteristic.Average, new MeasureProfile(2).Value);
            Assert.Equal(MeasureProfile.Characteristic.MaxLife, new MeasureProfile(-1).Value);
            // Positions are listed in code order, so 1/8 diameter is code 0, matching the SIPOS=0
            // command.
            Assert.Equal(new[] { "1/8 diameter", "Centre line", "7/8 diameter" }, Array.ConvertAll(SensorInsertion.GetPositions(), p => p.Name));
        }

        [Fact]
        public void LoggerTypesAreFoundByTypeOrFrequency()
        {
            Assert.Equal(new[] { "32 Hz (PrimeLog/XiLog)", "10 Hz (WMR)", "None" }, Array.ConvertAll(LoggerType.M_arLoggers, l => l.Name));
            // The name for a single type differs from the list entry, which names two logger
            // families.
            Assert.Equal("32 Hz (PrimeLog)", LoggerType.ToString(LoggerInfo.eType.PrimeLog));
            Assert.Equal(LoggerInfo.eType.Wmr, new LoggerType(10).CurrentLogger.CurrentType);
            Assert.Equal(32, new LoggerType(LoggerInfo.eType.ISOIL).CurrentLogger.Value);
            // XiLog appears in a list name, yet looking up that type returns null. An unlisted
            // frequency such as 5 also returns null.
            Assert.Null(new LoggerType(LoggerInfo.eType.XiLog).CurrentLogger);
            Assert.Null(new LoggerType(5).CurrentLogger);
        }

        [Fact]
        public void PulseDurationsAreFoundByTextIndexOrUnit()
        {
            // The text lookup ignores case, so "125 MS" finds entry 3. It still needs a time that
            // is in the table, and 100 ms is not.
            Assert.Equal(3, PulseDuration.GetUnit("125 MS").Index);
            Assert.Null(PulseDuration.GetUnit("100 ms"));
            Assert.Equal(2000, PulseDuration.GetUnit(7).Value);
            // There are eight entries, indexed 0 to 7, with 2000 ms at index 7, so index 8 gives
            // null.
            Assert.Null(PulseDuration.GetUnit(8));
            // Assert.Same requires the index lookup and the enum lookup to return the very same
            // instance.
            Assert.Same(PulseDuration.GetUnit(0), PulseDuration.GetUnit(PulseDuration.TimeUnits.MilliSecs));
            Assert.Equal(8, new PulseDuration().GetUnits().Length);
        }

        [Fact]
        public void ReturnCodesParseCheckAndExplainThemselves()
        {
            Assert.Equal(ReturnCodes.Codes.PARAM_ERR, ReturnCodes.Parse("PARAM ERR").returnCode);
            // "PARAM ERR" is matched as written, but "ok" in lower case is not recognised and
            // gives UNKNOWN.
            Assert.Equal(ReturnCodes.Codes.UNKNOWN, ReturnCodes.Parse("ok").returnCode);
            // Check is true for RANGE ADJ as well as for OK.
            Assert.True(ReturnCodes.Parse("RANGE ADJ").Check());
            Assert.False(ReturnCodes.Parse("EXEC ERR").Check());

            Assert.Equal("Access error", new ReturnCodes(ReturnCodes.Codes.ACCESS_ERR).ToString());
            // EXEC_ERR has no text of its own and is described as "Unknown error".
            Assert.Equal("Unknown error", new ReturnCodes(ReturnCodes.Codes.EXEC_ERR).ToString());

            new ReturnCodes(ReturnCodes.Codes.OK).CheckReturn("Setting pipe diameter");
            // CheckReturn returns quietly on OK. On a failure it throws with the code's text, a
            // space and the caller's action.
            Exception error = Assert.Throws<Exception>(() => new ReturnCodes(ReturnCodes.Codes.CMD_ERR).CheckReturn("Setting pipe diameter"));
            Assert.Equal("Command error Setting pipe diameter", error.Message);
        }
    }
}

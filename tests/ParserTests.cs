/*
 * Drives each reply parser with a single reply line and checks both the value it extracts and
 * whether the reply was taken as a return code. Each parser is expected to accept its query form
 * ("NAME? data") and, where tested, its assignment form ("NAME=value code:TEXT"). Missing, extra
 * or unreadable fields are expected to give false, not an exception.
 */
using System;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The reply parsers, fed the joined "echo data" text that the logger hands them.
    /// </summary>
    public class ParserTests
    {
        /// <summary>
        /// The reply is split by Logger.StringToArray into raw args, and T is built from them.
        /// ParseResponse is then called with a null second argument, and its bool tells whether the
        /// reply parsed.
        /// </summary>
        private static bool Parse<T>(string strReply, out T args) where T : LoggerResponseEventArgs, ILoggerResponseEventArgs
        {
            LoggerResponseEventArgs raw = new LoggerResponseEventArgs(Logger.StringToArray(strReply));
            // Activator needs T to have a public constructor that takes the raw args; a type
            // without one fails here at run time.
            args = (T)Activator.CreateInstance(typeof(T), raw);
            return args.ParseResponse(raw, null);
        }

        [Fact]
        public void IntReadsDigitsAsValueAndAnythingElseAsReturnCode()
        {
            IntEventArgs args;
            Assert.True(Parse("PDIMV? 150", out args));
            Assert.Equal(150, args.Value);
            Assert.False(args.IsReturnCode);

            // In an assignment reply the data after the echo is "code:TEXT", so 5:ACCESS becomes
            // ACCESS_ERR and Value is left at int.MinValue.
            Assert.True(Parse("PDIMV=150 5:ACCESS", out args));
            Assert.True(args.IsReturnCode);
            Assert.Equal(ReturnCodes.Codes.ACCESS_ERR, args.ReturnCode.returnCode);
            Assert.Equal(int.MinValue, args.Value);

            // An echo with no data fails.
            Assert.False(Parse("PDIMV?", out args));
        }

        [Fact]
        public void DoubleReadsPointDecimalsAndReturnCodes()
        {
            DoubleEventArgs args;
            Assert.True(Parse("FRFS1? 12.5", out args));
            Assert.Equal(12.5, args.Value);
            // A value reply leaves ReturnCode null, so test IsReturnCode before reading it.
            Assert.Null(args.ReturnCode);

            Assert.True(Parse("FRFS1=12.50 0:OK", out args));
            Assert.True(args.IsReturnCode);
            Assert.True(args.ReturnCode.Check());

            // A sign or an exponent is still a value; a comma decimal is no code number.
            Assert.True(Parse("FRFS1? -1.5", out args));
            Assert.Equal(-1.5, args.Value);
            Assert.True(Parse("CH1PV? 1E-05", out args));
            Assert.Equal(0.00001, args.Value);
            // A comma decimal fails, and so do several fields; neither is read in part.
            Assert.False(Parse("FRFS1? 1,5", out args));
            Assert.False(Parse("FRFS1? 1 2 3", out args));
        }

        [Fact]
        public void BoolMapsOnOffAndOkAndKeepsOtherCodes()
        {
            BoolEventArgs args;
            Assert.True(Parse("EPDEN? 1:ON", out args));
            // ON and OFF are read as values, not return codes, even though they share the
            // code:TEXT form.
            Assert.True(args.Value);
            Assert.True(Parse("EPDEN? 0:OFF", out args));
            Assert.False(args.Value);
            Assert.False(args.IsReturnCode);
            // On an assignment, OK gives Value true and a return code of OK.
            Assert.True(Parse("EPDCC=1 0:OK", out args));
            Assert.True(args.Value);
            Assert.Equal(ReturnCodes.Codes.OK, args.ReturnCode.returnCode);

            // BUSY is kept as a return code with Value false. "1:CMD ERR" below fails to parse,
            // though, so not every code is accepted.
            Assert.True(Parse("EPDEN? 3:BUSY", out args));
            Assert.True(args.IsReturnCode);
            Assert.False(args.Value);

            // A bare 1 without its text is rejected.
            Assert.False(Parse("EPDEN? 1", out args));
            Assert.False(Parse("EPDEN=1 1:CMD ERR", out args));
        }

        [Fact]
        public void UnitRepliesAreValuesWhenTheAbbreviationMatches()
        {
            FlowUnitsEventArgs flow;
            // The unit is read as a value when the text after the colon is a known abbreviation.
            Assert.True(Parse("FRMUV? 1:m3/h", out flow));
            Assert.False(flow.IsReturnCode);
            Assert.Equal("m3/h", flow.Value.Abreviation);

            Assert.True(Parse("FRMUV=1 2:PARAM ERR", out flow));
            Assert.True(flow.IsReturnCode);
            Assert.Equal(ReturnCodes.Codes.PARAM_ERR, flow.ReturnCode.returnCode);

            // Without a space there is no data after the echo. A third colon field is rejected as
            // well.
            Assert.False(Parse("FRMUV?:m3/h", out flow));
            Assert.False(Parse("FRMUV? 1:m3/h:x", out flow));

            VolumeUnitsEventArgs volume;
            Assert.True(Parse("VTMUV? 2:m3", out volume));
            // Code 2 is m3, the unit that the live test's VTMUV=2 relies on.
            Assert.Equal(2, volume.Value.Index);
            Assert.True(Parse("VTMUV=2 0:OK", out volume));
            Assert.True(volume.ReturnCode.Check());
        }

        [Fact]
        public void PulseTimeReadsQueriesAndAssignmentsFromTheTable()
        {
            PulseTimeEventArgs args;
            // The time may end in " ms" or be a bare number; either form is looked up in the pulse
            // duration table.
            Assert.True(Parse("CH1PT? 125 ms", out args));
            Assert.Equal(125, args.Value.Value);
            Assert.True(Parse("CH1PT? 500", out args));
            Assert.Equal(500, args.Value.Value);

            // The time, 250, comes from the echoed assignment, and the data after it is read as
            // the return code.
            Assert.True(Parse("CH2PT=250 0:OK", out args));
            Assert.Equal(250, args.Value.Value);
            Assert.True(args.IsReturnCode);
            Assert.True(args.ReturnCode.Check());

            // A time that is not in the table falls back to the first entry.
            Assert.False(Parse("CH1PT? 100 ms", out args));
            Assert.Equal(16, args.Value.Value);
            // A time that is not a number fails as well.
            Assert.False(Parse("CH1PT? ERR", out args));
        }

        [Fact]
        public void ScratchPadReadsItsFieldsInOrder()
        {
            ScratchPadEventArgs args;
            Assert.True(Parse("RSVDM? 1-10-3.500-in", out args));
            // The fields are split on "-": flow unit code 1 is m3/h, frequency 10 is the WMR
            // logger, then come the velocity and the diameter display unit.
            Assert.Equal("m3/h", args.FlowUnits.Abreviation);
            Assert.Equal(LoggerInfo.eType.Wmr, args.MaximumOutputFrequency.CurrentLogger.CurrentType);
            Assert.Equal(3.5, args.Velocity);
            Assert.Equal("in", args.PipeDiameterDisplayUnits.ShortDescription);

            // A velocity that does not parse keeps the default of 2.
            Assert.True(Parse("RSVDM? 0-32-fast-mm", out args));
            Assert.Equal(2, args.Velocity);
            Assert.Equal("mm", args.PipeDiameterDisplayUnits.ShortDescription);

            Assert.True(Parse("RSVDM=0-32-2.000-mm 0:OK", out args));
            Assert.True(args.IsReturnCode);

            // With only two fields the later ones stay unset, so PipeDiameterDisplayUnits is null.
            Assert.False(Parse("RSVDM? 1-10", out args));
            Assert.Null(args.PipeDiameterDisplayUnits);
        }

        [Fact]
        public void BatteryAndAlarmListsAreReadFromCommaFields()
        {
            BatteryStatusEventArgs batteries;
            Assert.True(Parse("BATTS? 1,80,75,", out batteries));
            // Only 80 and 75 end up in the list. The leading field and the empty field after the
            // last comma are not taken as levels.
            Assert.Equal(new[] { 80, 75 }, batteries.Batteries);

            AlarmEventArgs alarms;
            // After the leading 2, the fields pair up as code and text, joined by a space; here
            // the 2 matches the two pairs.
            Assert.True(Parse("ALARM? 2,3,Empty pipe,11,Overflow", out alarms));
            Assert.Equal(new[] { "3 Empty pipe", "11 Overflow" }, alarms.Alarms);
            // A lone 0 gives a valid empty list, while a count that is not a number fails.
            Assert.True(Parse("ALARM? 0", out alarms));
            Assert.Empty(alarms.Alarms);
            Assert.False(Parse("ALARM? none", out alarms));
        }

        [Fact]
        public void ModelReplyGivesTypeVersionAndDate()
        {
            MODSVEventArgs args;
            Assert.True(Parse("MODSV? ML 252 VER.3.40 Jan 15 2010", out args));
            // The space inside the model name is dropped, so ML 252 becomes ML252. "3.40" is read
            // with a minor part of 40, not 4.
            Assert.Equal("ML252", args.LoggerType);
            Assert.Equal(new Version(3, 40), args.Version);
            Assert.Equal(new DateTime(2010, 1, 15), args.VersionDate);

            // Only the date decides the result; a version that does not parse stays 0.0.
            Assert.True(Parse("MODSV? ML 250 VER.x Jan 15 2010", out args));
            Assert.Equal(new Version(), args.Version);
            // An unknown month fails the date and with it the whole reply. A return code reply has
            // no date and fails too.
            Assert.False(Parse("MODSV? ML 250 VER.3.10 Foo 15 2010", out args));
            Assert.False(Parse("MODSV? 1:CMD ERR", out args));
        }

        [Fact]
        public void NamedCodeRepliesGiveValuesOrReturnCodes()
        {
            SRNUMEventArgs serial;
            Assert.True(Parse("SRNUM? 12345", out serial));
            // The serial number is kept as text. With no data the parse fails.
            Assert.Equal("12345", serial.SerialNumber);
            Assert.False(Parse("SRNUM?", out serial));

            LanguageEventArgs language;
            // The language reply is "code:NAME", and code 2 is French, as in the language list.
            Assert.True(Parse("LLANG? 2:FRENCH", out language));
            Assert.Equal(Languages.Language.FR, language.Value.Lang);
            Assert.True(Parse("LLANG=2 0:OK", out language));
            Assert.True(language.IsReturnCode);
            // A third colon field is rejected.
            Assert.False(Parse("LLANG? 2:a:b", out language));

            OutputEventArgs output;
            Assert.True(Parse("OUT1F? 14:PULSE FWD", out output));
            Assert.Equal(Outputs.Function.PULSE_FWD, output.Value.Funct);
            // OFF is function 0 and is read as a value, unlike the OK code that follows an
            // assignment.
            Assert.True(Parse("OUT1F? 0:OFF", out output));
            Assert.False(output.IsReturnCode);
            Assert.Equal(Outputs.Function.OFF, output.Value.Funct);
            Assert.True(Parse("OUT2F=3 0:OK", out output));
            Assert.True(output.IsReturnCode);

            FlowRateEventArgs flow;
            // The flow reading is "units,value": the unit text comes first, then the number.
            Assert.True(Parse("FRVTU? m3/h,12.5", out flow));
            Assert.Equal("m3/h", flow.CurrentUnits);
            Assert.Equal(12.5, flow.CurrentValue);
            // An error code reply fails to parse as a flow reading.
            Assert.False(Parse("FRVTU? 1:CMD ERR", out flow));
        }
    }
}

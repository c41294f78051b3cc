using System;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.PrimeProbe2
{
    /// <summary>
    /// Builds the text commands for the probe: a read is "NAME?\r\n" and a write is
    /// "NAME=value\r\n", where NAME is the name of a Commands member.
    /// </summary>
    public class PrimeProbe2Commands : LoggerCommandBuilder
    {
        private const char m_chrRead = '?';
        private const string m_strLineEnd = "\r\n";

        /// <summary>
        /// Access code that SetMeasureSkipThreshold sends in front of its write, at level three.
        /// </summary>
        private Access ALevelThree = new Access("13482", Access.AccessLevels.LevelThree);

        /// <summary>
        /// A password paired with an access level; Command gives the "ACODE=..." text that is sent
        /// ahead of a protected write.
        /// </summary>
        public class Access
        {
            private string strPasword = string.Empty;
            private AccessLevels ACode = AccessLevels.LevelOne;
            public Access(string a_strPasword, AccessLevels a_ACode)
            {
                strPasword = a_strPasword;
                ACode = a_ACode;
            }
            public string Password
            {
                get { return strPasword; }
            }
            public enum AccessLevels
            {
                LevelOne = 1,
                LevelTwo = 2,
                LevelThree = 3
            }

            public AccessLevels Level
            {
                get { return ACode; }
            }

            public string Command
            {
                get { return String.Format("ACODE={0}", strPasword); }
            }
        }

        /// <summary>
        /// Each member is a single bit, so ToString gives the bare member name that is sent on the
        /// wire. Renaming a member changes the command text sent to the probe.
        /// </summary>
        [Flags()]
        public enum Commands : ulong
        {
            NONE = 0x0002,
            MODSV = 0x0004,
            PDIMV = 0x0008,
            SIPOS = 0x0010,
            FRFS1 = 0x0020,
            CH1PV = 0x0040,
            CH2PV = 0x0080,
            FRMUT = 0x0100,
            FRMUV = 0x0200,
            EPDEN = 0x0400,
            EPDCC = 0x0800,
            SZPCC = 0x1000,
            SZPCR = 0x2000,
            CH1PT = 0x4000,
            CH2PT = 0x8000,
            MFTCV = 0x010000,
            MFCUT = 0x020000,
            ENSST = 0x040000,
            OUT1F = 0x080000,
            OUT2F = 0x100000,
            LLANG = 0x200000,
            VTTPR = 0x400000,
            VTPPR = 0x800000,
            VTTNR = 0x01000000,
            VTPNR = 0x02000000,
            VTDPP = 0x04000000,
            VTMUV = 0x08000000,
            VTMUT = 0x10000000,
            MFSKT = 0x20000000,
            FRVTU = 0x40000000,
            ENSVE = 0x80000000,
            VTTPV = 0x0100000000,
            VTPPV = 0x0200000000,
            VTTNV = 0x0400000000,
            VTPNV = 0x0800000000,
            ALARM = 0x1000000000,
            ACODE = 0x2000000000,
            SRNUM = 0x4000000000,
            CFFKP = 0x8000000000,
            CFFKI = 0x010000000000,
            SMODL = 0x020000000000,
            ENSSN = 0x040000000000,
            BATTS = 0x080000000000,
            MPROF = 0x100000000000,
            RSVDM = 0x200000000000,

            /// <summary>
            /// Next free bit after the probe's own commands; values from this bit upward are left
            /// for the base builder.
            /// </summary>
            InheritedCommandsStart = 0x400000000000,
        }


        public PrimeProbe2Commands(PrimeProbe2Logger logger)
            : base(logger)
        {
        }

        /// <summary>
        /// Returns the first command whose name appears anywhere in the response, or NONE if none
        /// appears. A null response throws.
        /// </summary>
        public Commands FindResponse(string strResponse)
        {

            // GetNames lists the names in ascending value order, so when a response contains
            // several names, the one with the lowest bit wins.
            string[] strNames = Enum.GetNames(typeof(Commands));

            foreach (string strName in strNames)
            {
                // This is a plain substring test, so a name embedded in longer text still matches.
                // The comparison is culture sensitive, as IndexOf(string) is by default.
                if (strResponse.IndexOf(strName) >= 0)
                {
                    return (Commands)Enum.Parse(typeof(Commands), strName);
                }
            }

            return Commands.NONE;

        }


        /// <summary>
        /// Creates a read only command.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <returns>A read only command string.</returns>
        private string CreateReadCommand(Commands eCommand)
        {
            // For example, BATTS gives "BATTS?\r\n".
            return String.Format("{0}{1}{2}", eCommand, m_chrRead, m_strLineEnd);
        }


        /// <summary>
        /// Returns the battery status command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetBatteryStatus()
        {
            return CreateReadCommand(Commands.BATTS);
        }


        /// <summary>
        /// Returns energy saving sample number command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetEnergySavingSampleNumber()
        {
            return CreateReadCommand(Commands.ENSSN);
        }


        /// <summary>
        /// Returns sensor model command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetSensorModel()
        {
            return CreateReadCommand(Commands.SMODL);
        }


        /// <summary>
        /// Returns insertion factor command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetInsertionFactor()
        {
            return CreateReadCommand(Commands.CFFKI);
        }


        /// <summary>
        /// Returns profiling factor command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetProfilingFactor()
        {
            return CreateReadCommand(Commands.CFFKP);
        }


        /// <summary>
        /// Returns serial number command.
        /// </summary>
        /// <returns>A command.</returns>
        public string GetSerialNumber()
        {
            return CreateReadCommand(Commands.SRNUM);
        }

        /// <summary>
        /// Returns the alarm status command.
        /// </summary>
        /// <returns>An alarm status command.</returns>
        public string GetAlarmStatus()
        {
            return CreateReadCommand(Commands.ALARM);
        }


        /// <summary>
        /// Returns the total partial flow value command.
        /// </summary>
        /// <returns>A total partial flow value command.</returns>
        public string GetVolumePartialTotaliser()
        {
            return CreateReadCommand(Commands.VTPPV);
        }


        /// <summary>
        /// Returns the negative total partial flow value command.
        /// </summary>
        /// <returns>A negative total partial flow value command.</returns>
        public string GetVolumeNegativePartialTotaliser()
        {
            return CreateReadCommand(Commands.VTPNV);
        }


        /// <summary>
        /// Returns the negative total flow value command.
        /// </summary>
        /// <returns>A negative total flow value command.</returns>
        public string GetVolumeNegativeTotaliser()
        {
            return CreateReadCommand(Commands.VTTNV);
        }


        /// <summary>
        /// Returns the total flow value command.
        /// </summary>
        /// <returns>A total flow value command.</returns>
        public string GetVolumeTotaliser()
        {
            return CreateReadCommand(Commands.VTTPV);
        }


        /// <summary>
        /// Returns the energy saving status command.
        /// </summary>
        /// <returns>The energy saving status command.</returns>
        public string GetEnergySaving()
        {
            return CreateReadCommand(Commands.ENSVE);
        }


        /// <summary>
        /// Returns the flow rate value technical units command.
        /// </summary>
        /// <returns>The flow rate value technical units command.</returns>
        public string GetFlowRateValueTechnicalUnits()
        {
            return CreateReadCommand(Commands.FRVTU);
        }


        /// <summary>
        /// Returns the model and software version command.
        /// </summary>
        /// <returns>The model and software version command.</returns>
        public string GetModelAndSoftwareVersion()
        {
            return CreateReadCommand(Commands.MODSV);
        }


        /// <summary>
        /// Returns the pipe diameter value command.
        /// </summary>
        /// <returns>The pipe diameter value command.</returns>
        public string GetPipeDiameterValue()
        {
            return CreateReadCommand(Commands.PDIMV);
        }


        /// <summary>
        /// Returns the sensor insertion position.
        /// </summary>
        /// <returns>The sensor insertion position command.</returns>
        public string GetSensorInsertionPosition()
        {
            return CreateReadCommand(Commands.SIPOS);
        }


        /// <summary>
        /// Returns the flow rate unit type command.
        /// </summary>
        /// <returns>The flow rate unit type command.</returns>
        public string GetFlowRateUnitType()
        {
            return CreateReadCommand(Commands.FRMUT);
        }


        /// <summary>
        /// Returns the flow rate unit value command.
        /// </summary>
        /// <returns>The flow rate unit value command.</returns>
        public string GetFlowRateUnitValue()
        {
            return CreateReadCommand(Commands.FRMUV);
        }


        /// <summary>
        /// Returns the flow rate value 1 (at 20mA) command.
        /// </summary>
        /// <returns>The flow rate value 1 command.</returns>
        public string GetFlowRateFullScale1()
        {
            return CreateReadCommand(Commands.FRFS1);
        }


        /// <summary>
        /// Returns the channel 1 pulse value type.
        /// </summary>
        /// <returns>The channel 1 pulse value type.</returns>
        public string GetChannel1PulseValue()
        {
            return CreateReadCommand(Commands.CH1PV);
        }


        /// <summary>
        /// Returns the channel 2 pulse value type.
        /// </summary>
        /// <returns>The channel 2 pulse value type.</returns>
        public string GetChannel2PulseValue()
        {
            return CreateReadCommand(Commands.CH2PV);
        }


        /// <summary>
        /// Returns the volume units command.
        /// </summary>
        /// <returns>The volume units command.</returns>
        public string GetVolumeUnits()
        {
            return CreateReadCommand(Commands.VTMUV);
        }


        /// <summary>
        /// Returns the empty pipe detection command.
        /// </summary>
        /// <returns>The empty pipe detection command.</returns>
        public string GetEmptyPipeDetection()
        {
            return CreateReadCommand(Commands.EPDEN);
        }


        /// <summary>
        /// Returns the sensor zero point calibration command.
        /// </summary>
        /// <returns>The sensor zero point calibration command.</returns>
        public string GetSensorZeroPointCalibration()
        {
            return CreateReadCommand(Commands.SZPCC);
        }


        /// <summary>
        /// Returns the volume totaliser decimal point command.
        /// </summary>
        /// <returns>The volume totaliser decimal point command.</returns>
        public string GetVolumeTotaliserDecimalPoint()
        {
            return CreateReadCommand(Commands.VTDPP);
        }


        /// <summary>
        /// Returns the Channel 1 Pulse Time command.
        /// </summary>
        /// <returns>The Channel 1 Pulse Time command.</returns>
        public string GetChannel1PulseTime()
        {
            return CreateReadCommand(Commands.CH1PT);
        }


        /// <summary>
        /// Returns the Channel 2 Pulse Time command.
        /// </summary>
        /// <returns>The Channel 2 Pulse Time command.</returns>
        public string GetChannel2PulseTime()
        {
            return CreateReadCommand(Commands.CH2PT);
        }

        /// <summary>
        /// Returns the measure filter time constant command.
        /// </summary>
        /// <returns>The measure filter time constant command.</returns>
        public string GetMeasureFilterTimeConstant()
        {
            return CreateReadCommand(Commands.MFTCV);
        }

        /// <summary>
        /// Returns the measure filter cut off threshold command.
        /// </summary>
        /// <returns>The measure filter cut off threshold command.</returns>
        public string GetMeasureFilterCutOff()
        {
            return CreateReadCommand(Commands.MFCUT);
        }

        /// <summary>
        /// Returns the measure filter skip threshold command.
        /// </summary>
        /// <returns>The measure filter skip threshold command.</returns>
        public string GetMeasureSkipThreshold()
        {
            return CreateReadCommand(Commands.MFSKT);
        }

        /// <summary>
        /// Returns the energy saving sample time command.
        /// </summary>
        /// <returns>The energy saving sample time command.</returns>
        public string GetEnergySavingSampleTime()
        {
            return CreateReadCommand(Commands.ENSST);
        }

        /// <summary>
        /// Returns the output function 1 command.
        /// </summary>
        /// <returns>The output function 1 command.</returns>
        public string GetOutputFunction1()
        {
            return CreateReadCommand(Commands.OUT1F);
        }


        /// <summary>
        /// Returns the output function 2 command.
        /// </summary>
        /// <returns>The output function 2 command.</returns>
        public string GetOutputFunction2()
        {
            return CreateReadCommand(Commands.OUT2F);
        }


        /// <summary>
        /// Returns the language setup command.
        /// </summary>
        /// <returns>The language setup command.</returns>
        public string GetLanguageSetup()
        {
            return CreateReadCommand(Commands.LLANG);
        }


        /// <summary>
        /// Returns the measure profile command.
        /// </summary>
        /// <returns>The measure profile command.</returns>
        public string GetMeasureProfile()
        {
            return CreateReadCommand(Commands.MPROF);
        }


        /// <summary>
        /// Returns the imperial units command.
        /// </summary>
        /// <returns>The imperial units command.</returns>
        public string GetImperialUnits()
        {
            // This sends RSVDM?, which is the same command SetScratchPadString writes.
            return CreateReadCommand(Commands.RSVDM);
        }


        /// <summary>
        /// Creates a write command string.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <param name="intValue">The parameter value.</param>
        /// <returns>A write command string.</returns>
        private string CreateWriteCommand(Commands eCommand, int intValue)
        {
            // Integers carry no separators under the F-less format, so the number format affects
            // only how culture-specific digits or signs are shown. For example, PDIMV with 150
            // gives "PDIMV=150\r\n".
            LanguageConversion lang = new LanguageConversion();
            System.Globalization.NumberFormatInfo numinfo = lang.NumberFormat;

            string strFormat = "{0}={1}{2}";

            return String.Format(numinfo, strFormat, eCommand, intValue, m_strLineEnd);
        }


        /// <summary>
        /// Creates a write command string.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <param name="intValue">The parameter value.</param>
        /// <returns>A write command string.</returns>
        private string CreateWriteCommand(Commands eCommand, int intValue, Access ALevel)
        {
            LanguageConversion lang = new LanguageConversion();
            System.Globalization.NumberFormatInfo numinfo = lang.NumberFormat;

            string strFormat = "{0},{1}={2}{3}";

            return String.Format(numinfo, strFormat, ALevel.Command, eCommand, intValue, m_strLineEnd);
        }


        /// <summary>
        /// Creates a write command string.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <param name="dblValue">A parameter value.</param>
        /// <returns>A write command string.</returns>
        private string CreateWriteCommand(Commands eCommand, double dblValue)
        {
            // Defaults to two decimals, rounding the value; 12.345 is sent as "12.35" (or "12,35"
            // if the number format's decimal separator is a comma).
            return CreateWriteCommand(eCommand, dblValue, 2);
        }

        /// <summary>
        /// Creates a write command string.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <param name="dblValue">A parameter value.</param>
        /// <param name="decimals">The number of decimal digits in the output format.</param>
        /// <returns>A write command string.</returns>
        private string CreateWriteCommand(Commands eCommand, double dblValue, int decimals)
        {
            LanguageConversion lang = new LanguageConversion();
            System.Globalization.NumberFormatInfo numinfo = lang.NumberFormat;
            // Builds a format such as "{1:F4}". With 4 decimals, 0.98765 becomes "0.9877". A
            // negative decimals value makes String.Format throw.
            string strFormat = "{0}={1:F" + decimals.ToString() + "}{2}";

            // The decimal separator comes from LanguageConversion's number format rather than from
            // the current thread culture.
            return String.Format(numinfo, strFormat, eCommand, dblValue, m_strLineEnd);
        }


        /// <summary>
        /// Creates a write command string.
        /// </summary>
        /// <param name="eCommand">The command enum.</param>
        /// <param name="sScratchPad">A parameter string.</param>
        /// <returns>A write command string.</returns>
        private string CreateWriteCommand(Commands eCommand, string sScratchPad)
        {
            // The text is inserted as given, with no formatting or length check. Any embedded
            // "\r\n" ends the command early.
            return String.Format("{0}={1}{2}", eCommand, sScratchPad, m_strLineEnd);
        }


        /// <summary>
        /// Returns the pipe diameter write command.
        /// </summary>
        /// <param name="intValue">The pipe diameter.</param>
        /// <returns>The pipe diameter write command.</returns>
        public string SetPipeDiameterValue(int intValue)
        {
            return CreateWriteCommand(Commands.PDIMV, intValue);
        }


        /// <summary>
        /// Returns the sensor insertion position write command.
        /// </summary>
        /// <param name="ePosition">The sensor insertion position.</param>
        /// <returns>The sensor insertion position write command.</returns>
        public string SetSensorInsertionPosition(SensorInsertion.Position ePosition)
        {
            // The enum's numeric value is sent, so OneEighthDiameter goes as 0, CentreLine as 1,
            // and SevenEightsDiameter as 2.
            return CreateWriteCommand(Commands.SIPOS, (int)ePosition);
        }


        /// <summary>
        /// Sets empty pipe detection.
        /// </summary>
        /// <param name="blnEnable">Enable / disable</param>
        /// <returns>The empty pipe detection write command.</returns>
        public string SetEmptyPipeDetection(bool blnEnable)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, giving "EPDEN=1" or "EPDEN=0".
            return CreateWriteCommand(Commands.EPDEN, Convert.ToInt32(blnEnable));
        }


        /// <summary>
        /// Enter the empty pipe detection point - verify that the pipe is empty first.
        /// </summary>
        /// <returns>The empty pipe calibration command.</returns>
        public string SetEmptyPipeCalibration()
        {
            // Every call sends EPDCC=1. The summary asks for the pipe to be empty before this is
            // sent.
            return CreateWriteCommand(Commands.EPDCC, 1);
        }


        /// <summary>
        /// Enable the Auto Zero Calibration - pipe must be full of water with stationary velocity.
        /// </summary>
        /// <returns>The Auto Zero Calibration command.</returns>
        public string SetAutoZeroCalibration()
        {
            // Every call sends SZPCC=1. The summary asks for a full pipe with no flow before this
            // is sent.
            return CreateWriteCommand(Commands.SZPCC, 1);
        }


        /// <summary>
        /// Reset the Auto Zero Calibration to factory settings.
        /// </summary>
        /// <returns>The Auto Zero Clibration Reset command.</returns>
        public string SetAutoZeroReset()
        {
            return CreateWriteCommand(Commands.SZPCR, 1);
        }


        /// <summary>
        /// Sets the flow units write command to default.
        /// </summary>
        /// <returns>The Flow units write command.</returns>
        public string SetFlowUnitsType()
        {
            // Every call writes 0 to FRMUT.
            return CreateWriteCommand(Commands.FRMUT, 0);
        }


        /// <summary>
        /// Returns the volume units default write command.
        /// </summary>
        /// <returns>The volume unit write command.</returns>
        public string SetVolumeUnitsType()
        {
            // Every call writes 0 to VTMUT.
            return CreateWriteCommand(Commands.VTMUT, 0);
        }

        /// <summary>
        /// Returns the flow rate full scale value to send to logger.
        /// </summary>
        /// <param name="dblValue">The full scale value.</param>
        /// <returns>The Full scale write command.</returns>
        public string SetFlowRateFullScale1(double dblValue)
        {
            return CreateWriteCommand(Commands.FRFS1, dblValue);
        }


        /// <summary>
        /// Returns the volume units write command using an Measure.Unit.
        /// </summary>
        /// <param name="measure">The Volume units.</param>
        /// <returns>The volume units write command.</returns>
        public string SetVolumeUnits(Measure.Unit measure)
        {
            // The unit's Index is the number sent, so the order of the Measure.Unit indexes must
            // match the probe's unit table.
            return CreateWriteCommand(Commands.VTMUV, measure.Index);
        }

        /// <summary>
        /// Returns the flow units write command using a measure.unit.
        /// </summary>
        /// <param name="flow">The flow that we want to write.</param>
        /// <returns>The flow unit write command based upon an Measure.Unit.</returns>
        public string SetFlowUnits(Measure.Unit flow)
        {
            return CreateWriteCommand(Commands.FRMUV, flow.Index);
        }


        /// <summary>
        /// Returns the volume units decimal point write command.
        /// </summary>
        /// <param name="intDP">The decimal point value.</param>
        /// <returns>The volume unit decimal point write command.</returns>
        public string SetVolumeUnitsDP(int intDP)
        {
            return CreateWriteCommand(Commands.VTDPP, intDP);
        }


        /// <summary>
        /// Sets Channel 1 to Pulse Output. 
        /// </summary>
        /// <param name="duration">The Pulse time.</param>
        /// <returns>The channel 1 pulse time write command.</returns>
        public string SetChannel1PulseTime(Measure.Duration duration)
        {
            // Sent through whichever CreateWriteCommand overload matches the type of
            // duration.Value, which decides whether a decimal part is written.
            return CreateWriteCommand(Commands.CH1PT, duration.Value);
        }


        /// <summary>
        /// Sets channel 2 to pulse output.
        /// </summary>
        /// <param name="duration">The Pulse time.</param>
        /// <returns>The channel 2 pulse time write command.</returns>
        public string SetChannel2PulseTime(Measure.Duration duration)
        {
            return CreateWriteCommand(Commands.CH2PT, duration.Value);
        }


        /// <summary>
        /// Sets the value of each pulse on Channel 1.
        /// </summary>
        /// <param name="dblValue">The value per pulse.</param>
        /// <returns>The channel 1 pulse value.</returns>
        public string SetChannel1PulseValue(double dblValue)
        {
            return CreateWriteCommand(Commands.CH1PV, dblValue);
        }


        /// <summary>
        /// Sets the value of each pulse on Channel 2.
        /// </summary>
        /// <param name="dblValue">The value per pulse.</param>
        /// <returns>The channel 2 pulse value.</returns>
        public string SetChannel2PulseValue(double dblValue)
        {
            return CreateWriteCommand(Commands.CH2PV, dblValue);
        }


        /// <summary>
        /// Returns the scratch pad string write command.
        /// </summary>
        /// <param name="sScratchPad">The scratch pad text, 20 characters max..</param>
        /// <returns>The scratch pad write command,</returns>
        public string SetScratchPadString(string sScratchPad)
        {
            // Shares the RSVDM command with GetImperialUnits.
            return CreateWriteCommand(Commands.RSVDM, sScratchPad);
        }


        /// <summary>
        /// Sets the measure filter time constant using a double value.
        /// </summary>
        /// <param name="dblValue">The filter time constant.</param>
        /// <returns>The measure filter time constant write command.</returns>
        public string SetMeasureFilterTimeConstant(double dblValue)
        {
            return CreateWriteCommand(Commands.MFTCV, dblValue);
        }

        /// <summary>
        /// Sets the measure skip threshold command.
        /// </summary>
        /// <param name="intValue">Te Integer measure skip threshold value.</param>
        /// <returns>The measure skip threshold command.</returns>
        public string SetMeasureSkipThreshold(int intValue)
        {
            // This is the only write that carries an access code. The other setters send the bare
            // command.
            return CreateWriteCommand(Commands.MFSKT, intValue, ALevelThree);
        }


        /// <summary>
        /// Sets the measure filter cut off threshold.
        /// </summary>
        /// <param name="dblValue">The filter cut off threshold to be written.</param>
        /// <returns>The filter cut off threshold command.</returns>
        public string SetMeasureFilterCutOff(double dblValue)
        {
            return CreateWriteCommand(Commands.MFCUT, dblValue);
        }


        /// <summary>
        /// Sets the energy saving sample time.
        /// </summary>
        /// <param name="intValue">The energy saving sample time.</param>
        /// <returns>The energy saving sample time command.</returns>
        public string SetEnergySavingSampleTime(int intValue)
        {
            return CreateWriteCommand(Commands.ENSST, intValue);
        }


        /// <summary>
        /// Sets the energy saving status.
        /// </summary>
        /// <param name="blnEnable">Enable / disable</param>
        /// <returns>The energy saving status command.</returns>
        public string SetEnergySaving(bool blnEnable)
        {
            return CreateWriteCommand(Commands.ENSVE, Convert.ToInt32(blnEnable));
        }


        /// <summary>
        /// Sets the energy saving sample number.
        /// </summary>
        /// <param name="intValue">The energy saving sample number value.</param>
        /// <returns>The energy saving sample number command.</returns>
        public string SetEnergySavingSampleNumber(int intValue)
        {
            return CreateWriteCommand(Commands.ENSSN, intValue);
        }


        /// <summary>
        /// Sets the measure profile.
        /// </summary>
        /// <param name="measureProfile">The measure profile.</param>
        /// <returns>The measure profile command.</returns>
        public string SetMeasureProfile(MeasureProfile measureProfile)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest integer, with halves going
            // to even, and throws if the value is out of int range.
            return CreateWriteCommand(Commands.MPROF, Convert.ToInt32(measureProfile.Value));
        }


        /// <summary>
        /// Sets the output function 1.
        /// </summary>
        /// <param name="output">The output function value.</param>
        /// <returns>The output function 1 command.</returns>
        public string SetOutputFunction1(Outputs output)
        {
            return CreateWriteCommand(Commands.OUT1F, (int)output.Funct);
        }


        /// <summary>
        /// Sets the output function 2.
        /// </summary>
        /// <param name="output">The output function value.</param>
        /// <returns>The output function 2 command.</returns>
        public string SetOutputFunction2(Outputs output)
        {
            return CreateWriteCommand(Commands.OUT2F, (int)output.Funct);
        }


        /// <summary>
        /// Sets the language used on the probe display.
        /// </summary>
        /// <param name="language">The language number.</param>
        /// <returns>The language setup command.</returns>
        public string SetLanguage(Languages language)
        {
            return CreateWriteCommand(Commands.LLANG, (int)language.Lang);
        }


        /// <summary>
        /// Sets total flow reset command to the logger.
        /// </summary>
        /// <returns>The total flow reset command.</returns>
        public string SetTotalPosFlowReset()
        {
            // Each of the four totaliser resets sends its own command with the value 1.
            return CreateWriteCommand(Commands.VTTPR, 1);
        }


        /// <summary>
        /// Sets partial flow reset command to the logger.
        /// </summary>
        /// <returns>The partial flow reset command.</returns>
        public string SetPartialPosFlowReset()
        {
            return CreateWriteCommand(Commands.VTPPR, 1);
        }


        /// <summary>
        /// Sets Negative total flow reset to the logger.
        /// </summary>
        /// <returns>The negative total flow reset.</returns>
        public string SetTotalNegFlowReset()
        {
            return CreateWriteCommand(Commands.VTTNR, 1);
        }


        /// <summary>
        /// Sets Negative partial flow reset to the logger.
        /// </summary>
        /// <returns>The negative partial flow reset.</returns>
        public string SetPartialNegFlowReset()
        {
            return CreateWriteCommand(Commands.VTPNR, 1);
        }

        /// <summary>
        /// Sets the user profiling factor..
        /// </summary>
        /// <param name="profiingfactor">The profiling factor.</param>
        /// <returns>The profiling factor.</returns>
        public string SetProfilingFactor(double profiingfactor)
        {
            // Sent with four decimals, unlike the two used for the other double settings.
            return CreateWriteCommand(Commands.CFFKP, profiingfactor, 4);
        }


        /// <summary>
        /// Sets the user insertion factor.
        /// </summary>
        /// <param name="insertionfactor">The insertion factor to be set.</param>
        /// <returns>The insertion factor.</returns>
        public string SetInsertionFactor(double insertionfactor)
        {
            // Sent with four decimals, the same as the profiling factor.
            return CreateWriteCommand(Commands.CFFKI, insertionfactor, 4);
        }

    }

}

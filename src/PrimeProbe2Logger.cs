using System.Resources;
using System.Windows.Forms;
using Valmebex.SerialComms;
using Valmebex.Measure;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Text.RegularExpressions;
using Valmebex.LoggerFramework.Sensors;
using PrimeWorks.CommonData;


namespace Valmebex.Logger.PrimeProbe2
{
    /// <summary>
    /// Logger class for Prime Probe 2 loggers
    /// </summary>
    public class PrimeProbe2Logger : Logger, ILogger, ILoggerComms
    {
        #region Constants and Strings
        /// <summary>
        /// The Maximum Pipe Diameter
        /// </summary>
        public const double MAX_PIPE_DIAMETER = 10000.0;
        /// <summary>
        /// The Minimum Pipe Diameter
        /// </summary>
        public const double MIN_PIPE_DIAMETER = 50.0;
        /// <summary>
        /// The Maximum Velocity
        /// </summary>
        public const double MAX_VELOCITY = 10.0; // These are all meters per second.
        /// <summary>
        /// The Minimum Velocity
        /// </summary>
        public const double MIN_VELOCITY = 0.1;
        /// <summary>
        /// The Programmed Velocity
        /// </summary>
        public const double PROGRAMMED_VELOCITY = 5.0;
        /// <summary>
        /// The Remote Sensor
        /// </summary>
        private const string PP2Remote = "ML250";
        /// <summary>
        /// The Compact Sensor
        /// </summary>
        private const string PP2Compact = "ML252";
        /// <summary>
        /// The Logger Name
        /// </summary>
        public static string LOGGER_NAME = "PrimeProbe2";
        /// <summary>
        /// The Logger Description
        /// </summary>
        public static string LOGGER_DESC = "Prime Probe 2 Electromagnetic flow meter";
        /// <summary>
        /// The Resources Manager
        /// </summary>
        private static System.Resources.ResourceManager resMan = new System.Resources.ResourceManager("Valmebex.Logger.PrimeProbe2.Language", Assembly.GetExecutingAssembly());
        #endregion

        /// <summary>
        /// Read Back Result
        /// </summary>
        public enum ReadBackResult
        {
            /// <summary>
            /// FailedToConnect
            /// </summary>
            FailedToConnect = 0,
            /// <summary>
            /// Succeeded
            /// </summary>
            Succeeded = 1,
            /// <summary>
            /// Wrong Sensor Connected
            /// </summary>
            WrongSensorConnected = 2,
        } ;
        
        #region Protected Feilds
        /// <summary>
        /// The Prime Probe2 Commands
        /// </summary>
        private PrimeProbe2Commands m_Commands;

        /// <summary>
        /// The Properities of the logger
        /// </summary>
        private PP2Properties m_Properties = new PP2Properties();
        /// <summary>
        /// List of Errors
        /// </summary>
        private List<string> errorMessages = new List<string>();
        /// <summary>
        /// Model and Version
        /// </summary>
        private MODSVEventArgs m_version;
        /// <summary>
        /// The Last Command Sent
        /// </summary>
        private string m_strLastCommandSent = "";
        /// <summary>
        /// The Serial Number of the logger
        /// </summary>
        private string strSerialNumber = "";

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eCommsType">The communication used</param>
        public PrimeProbe2Logger(CommsType eCommsType)
            : base(eCommsType)
        {
            // Only the logger comms type gets port settings here; other types keep the base class
            // setup.
            switch (eCommsType)
            {
                case CommsType.LOGGERCOMMS:
                    SerialPort.SendDelay = 10;
                    SerialPort.ReceiveDelay = 100;
                    // Replies are read line by line on CR LF, which is what GetNextLoggerResponse
                    // depends on.
                    SerialPort.IncomingStringTerminator = "\r\n"; // lack of a terminator breaks the ML25x communication.
                    SerialPort.DeviceHasDuplexResponse = false;
                    // 38400 baud, 8 data bits, no parity, one stop bit, no flow control.
                    SerialPort.SetUpConnection(BaudRate.B38400, Parity.None, 8, StopBits.One, FlowControl.NONE);
                    // Fifteen seconds of inactivity is allowed before the hardware link is treated
                    // as gone.
                    HardwareInactivityTimeout = new TimeSpan(0,0,15);// this will allow time for slow remote/logger connections.
                    break;
            }


            // CreateCommandBuilder uses the same lazy creation, so both paths share one command
            // set for this logger.
            if (m_Commands == null)
            {
                m_Commands = new PrimeProbe2Commands(this);
            }
        }

        /// <summary>
        /// Update Progress Event
        /// </summary>
        public event ProgressUpdateEvent UpdateProgress;

        #endregion

        #region Properities
        /// <summary>
        /// Returns Prime Probe Commands to Controller. 
        /// </summary>
        public PrimeProbe2Commands Commands
        {
            get { return m_Commands; }
        }

        /// <summary>
        /// Prime Probe Properties
        /// </summary>
        public PP2Properties Properties
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// Returns Prime Probe Model Version. 
        /// </summary>
        public MODSVEventArgs Version
        {
            get { return m_version; }
        }

        /// <summary>
        /// Returns the Error messages from the last communications
        /// </summary>
        public List<string> ErrorMessages
        {
            get { return errorMessages; }
        }

		/// <summary>
        /// Returns the present serial number of the logger
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return strSerialNumber;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Description of the logger
        /// </summary>
        public string LoggerDescription
        {
            get
            {
                return LOGGER_DESC;
            }
        }

        /// <summary>
        /// Family name of the logger
        /// </summary>
        public string LoggerFamilyName
        {
            get
            {
                return LOGGER_NAME;
            }
        }

        /// <summary>
        /// Naming of the Site
        /// </summary>
        public string SiteDesc
        {
            get
            {
                return LOGGER_NAME;
            }
        }

        /// <summary>
        /// Prime Probes Responses to commands
        /// </summary>
        public LoggerResponse[] LoggerResponses
        {
            get
            {
                // Forty-four entries, one per command. Each ties a mnemonic to its command flag, a
                // label and the event-args type its reply is parsed into. The array size must be
                // raised when an entry is added.
                LoggerResponse[] arResponses = new LoggerResponse[44];
                arResponses[0] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.MODSV.ToString()),
                    LoggerCommandFlags.SEND_MODEL, "Model and Version Number", typeof(MODSVEventArgs));
                arResponses[1] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.PDIMV.ToString()),
                    LoggerCommandFlags.SEND_PIPEDIAMETER, "Pipe Diameter Value", typeof(IntEventArgs));
                arResponses[2] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.SIPOS.ToString()),
                    LoggerCommandFlags.SEND_SENSORINSERTION, "Sensor Insertion Position", typeof(IntEventArgs));
                arResponses[3] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.EPDEN.ToString()),
                    LoggerCommandFlags.SEND_SENSORDETECTION, "Empty Pipe Detection", typeof(BoolEventArgs));
                arResponses[4] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.EPDCC.ToString()),
                    LoggerCommandFlags.SEND_CALIBRATIONEASENSOR, "Empty Pipe Calibration", typeof(BoolEventArgs));
                arResponses[5] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.SZPCC.ToString()),
                    LoggerCommandFlags.SEND_CALIBRATIONAUTOZERO, "AutoZero Calibration", typeof(BoolEventArgs));
                arResponses[6] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.SZPCR.ToString()),
                    LoggerCommandFlags.SEND_AUTOZERORESET, "AutoZero Reset", typeof(BoolEventArgs));
                arResponses[7] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.FRFS1.ToString()),
                    LoggerCommandFlags.SEND_FLOWFS1, "Flow Rate Full Scale 1", typeof(DoubleEventArgs));
                arResponses[8] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CH1PV.ToString()),
                    LoggerCommandFlags.SEND_CHANNEL1PULSEVALUE, "Channel 1 Pulse Value", typeof(DoubleEventArgs));
                arResponses[9] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CH2PV.ToString()),
                    LoggerCommandFlags.SEND_CHANNEL2PULSEVALUE, "Channel 2 Pulse Value", typeof(DoubleEventArgs));
                arResponses[10] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTDPP.ToString()),
                    LoggerCommandFlags.SEND_VOLUMETOTAL_DP, "Volume Total Decimal Places", typeof(IntEventArgs));
                arResponses[11] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTMUV.ToString()),
                    LoggerCommandFlags.SEND_VOLUMETOTAL_UNITS, "Volume Total Units", typeof(VolumeUnitsEventArgs));
                arResponses[12] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CH1PT.ToString()),
                    LoggerCommandFlags.SEND_CHANNEL1PULSEDURATION, "Channel 1 pulse time", typeof(PulseTimeEventArgs));
                arResponses[13] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CH2PT.ToString()),
                    LoggerCommandFlags.SEND_CHANNEL2PULSEDURATION, "Channel 2 pulse time", typeof(PulseTimeEventArgs));
                arResponses[14] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.MFTCV.ToString()),
                    LoggerCommandFlags.SEND_MEASURE_FILTER_TIMECONSTANT, "Measure Filter Time Constant", typeof(DoubleEventArgs));
                arResponses[15] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.MFSKT.ToString()),
                    LoggerCommandFlags.SEND_MEASURE_FILTER_SKIPTHRESHOLD, "Measure Filter SKip Threshold", typeof(IntEventArgs));
                arResponses[16] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.ACODE.ToString()),
                    LoggerCommandFlags.SEND_ACCESS_CODE, "Access Code", typeof(IntEventArgs));
                arResponses[17] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.MFCUT.ToString()),
                    LoggerCommandFlags.SEND_MEASURE_FILTER_CUTOFF, "Measure Filter Cut-off Threshold", typeof(DoubleEventArgs));
                arResponses[18] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.ENSST.ToString()),
                    LoggerCommandFlags.SEND_ENERGYSAVE_SAMPLE_TIME, "Energy Saving Sample Time", typeof(IntEventArgs));
                arResponses[19] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.OUT1F.ToString()),
                    LoggerCommandFlags.SEND_OUTPUT_FUNCTION1, "Output Function 1", typeof(OutputEventArgs));
                arResponses[20] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.OUT2F.ToString()),
                    LoggerCommandFlags.SEND_OUTPUT_FUNCTION2, "Output Function 2", typeof(OutputEventArgs));
                arResponses[21] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.LLANG.ToString()),
                    LoggerCommandFlags.SEND_LANGUAGE, "Language Setup", typeof(LanguageEventArgs));
                arResponses[22] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTTPR.ToString()),
                    LoggerCommandFlags.SEND_VOLUMETOTAL_RESET, "Total Pos Reset", typeof(IntEventArgs));
                arResponses[23] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTPPR.ToString()),
                    LoggerCommandFlags.SEND_PARTIALVOLUME_RESET, "Partial Pos Reset", typeof(IntEventArgs));
                arResponses[24] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTTNR.ToString()),
                    LoggerCommandFlags.SEND_NEGVOLUMERESET, "Total Neg Reset", typeof(IntEventArgs));
                arResponses[25] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTPNR.ToString()),
                    LoggerCommandFlags.SEND_NEGPARTIALVOLUMERESET, "Partial Neg Reset", typeof(IntEventArgs));
                arResponses[26] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.FRMUV.ToString()),
                    LoggerCommandFlags.SEND_FLOWRATEUNIT, "Flow rate measurement units", typeof(FlowUnitsEventArgs));
                arResponses[27] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.FRMUT.ToString()),
                    LoggerCommandFlags.SEND_FLOWRATEUNITTYPE, "Flow rate measurement units type", typeof(IntEventArgs));
                arResponses[28] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTMUT.ToString()),
                    LoggerCommandFlags.SEND_VOLTOTUNITTYPE, "Volume measurement units type", typeof(IntEventArgs));
                arResponses[29] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.FRVTU.ToString()),
                    LoggerCommandFlags.SEND_FLOWRATESCALED, "Flow Rate Value Technical units", typeof(FlowRateEventArgs));
                arResponses[30] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.ENSVE.ToString()),
                    LoggerCommandFlags.SEND_ENERGY_SAVING, "Energy Saving Enable", typeof(BoolEventArgs));
                arResponses[31] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTTPV.ToString()),
                    LoggerCommandFlags.SEND_VOLUMETOTAL_PRESENT, "Volume Totaliser", typeof(FlowRateEventArgs));
                arResponses[32] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTPPV.ToString()),
                    LoggerCommandFlags.SEND_PARTIALVOLUMETOTAL_PRESENT, "Partial Volume Totaliser", typeof(FlowRateEventArgs));
                arResponses[33] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTTNV.ToString()),
                    LoggerCommandFlags.SEND_NEGVOLUMESTOTAL, "Negative Volume Totaliser", typeof(FlowRateEventArgs));
                arResponses[34] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.VTPNV.ToString()),
                    LoggerCommandFlags.SEND_PARTNEGVOLUMETOTAL_PRESENT, "Partial Negative Volume Totaliser", typeof(FlowRateEventArgs));
                arResponses[35] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.ALARM.ToString()),
                    LoggerCommandFlags.SEND_ALARMSTATUSPRESENT, "Alarm Status", typeof(AlarmEventArgs));
                arResponses[36] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.SRNUM.ToString()),
                    LoggerCommandFlags.SEND_SERIALNUMBER, "Serial Number", typeof(SRNUMEventArgs));
                arResponses[37] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CFFKP.ToString()),
                    LoggerCommandFlags.SEND_PROFILING_FACTOR, "Profiling Factor", typeof(DoubleEventArgs));
                arResponses[38] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.CFFKI.ToString()),
                    LoggerCommandFlags.SEND_INSERTION_FACTOR, "Insertion Factor", typeof(DoubleEventArgs));
                arResponses[39] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.SMODL.ToString()),
                    LoggerCommandFlags.SEND_SENSOR_MODEL, "Sensor Model", typeof(IntEventArgs));
                arResponses[40] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.ENSSN.ToString()),
                    LoggerCommandFlags.SEND_ENERGY_SAVING_SAMPLE_NUMBER, "Energy Saving Sample Number", typeof(IntEventArgs));
                arResponses[41] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.BATTS.ToString()),
                    LoggerCommandFlags.SEND_BATTERY_STATUS, "Battery Status", typeof(BatteryStatusEventArgs));
                arResponses[42] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.RSVDM.ToString()),
                    LoggerCommandFlags.SEND_SCRATCH_PAD, "ScratchPad", typeof(ScratchPadEventArgs));
                arResponses[43] = new LoggerResponse(Logger.StringToArray(PrimeProbe2Commands.Commands.MPROF.ToString()),
                    LoggerCommandFlags.SEND_MEASURE_PROFILE, "Measure Profile", typeof(MeasureProfileEventArgs));
                return arResponses;
            }
        }

        /// <summary>
        /// Creates an new instance of the Prime Probe Commands Class
        /// </summary>
        /// <returns>Returns the commands</returns>
        public LoggerCommandBuilder CreateCommandBuilder()
        {
            if (m_Commands == null)
            {
                m_Commands = new PrimeProbe2Commands(this);
            }

            return m_Commands;
        }
        /// <summary>
        /// Connect to the Logger. Using the com method specified.
        /// </summary>
        /// <param name="owner">Form owner as WIn32 window</param>
        /// <param name="iPortNo">The Port number to Connect to</param>
        /// <returns>true if successful, false if not.</returns>
        public override bool Connect(System.Windows.Forms.IWin32Window owner, int iPortNo)
        {
            // Any exception during connect or the first reads is swallowed and reported as false,
            // so callers cannot tell a timeout from a bad reply.
            try
            {
                if (base.Connect(owner, iPortNo))
                {
                    // Get model Number and Software version number
                    m_version = GetModelAndSoftwareVersion();
                    // Get the Serial number
                    strSerialNumber = GetSerialNumber().SerialNumber;
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// Send a wake-up command to the connected logger
        /// </summary>
        /// <returns>true if a response was received from the logger</returns>
        public bool SendLoggerWakeUp()
        {
            // The model and version query is tried first. The run of 'a' characters plus CR LF is
            // tried only if that fails, because || short-circuits.
            string wakeupCommand = m_Commands.GetModelAndSoftwareVersion();

            // The Logger timeout has been reached and there is another 
            // opportunity to retry with two different wake-up commands
            return WakeUp(wakeupCommand) || WakeUp("aaaaaaaaaaaaaaaaaaa\r\n");
        }

        /// <summary>
        /// Sends one wake-up string up to three times. It stops at the first attempt that gets any
        /// non-empty reply. A timeout exception on one attempt only fails that attempt.
        /// </summary>
        private bool WakeUp(string strWakeUp)
        {
            bool blnResult = false;
            // GetNextResponse matches replies against m_strLastCommandSent, so the wake-up string
            // is put there for the duration. The caller's command is restored afterwards so later
            // reads still match it.
            string strPrevCommand = m_strLastCommandSent;

            byte[] arResponse = null;
            int counter = 3;

            while (counter-- > 0)
            {
                try
                {
                    // The wait is a hundred times the port's timeout period, longer than a normal
                    // command reply, so a sleeping probe has time to answer.
                    TimeoutFlag objTimeoutFlag = new TimeoutFlag(SerialPort.TimeoutPeriod * 100);
                    // A bare CR LF is sent first, then a 100 ms pause and a flush. Whatever the
                    // probe echoes to that line is dropped and is not taken as the reply to the
                    // real wake-up string.
                    blnResult  = SerialPort.SendString("\r\n");
                    System.Threading.Thread.Sleep(100);
                    SerialPort.FlushPort();
                    blnResult = SerialPort.SendString(strWakeUp);
                    m_strLastCommandSent = strWakeUp;

                    if (blnResult)
                    {
                        // A fixed 500 ms pause before reading gives the probe time to start
                        // replying after waking.
                        System.Threading.Thread.Sleep(500);
                        arResponse = GetNextResponse(objTimeoutFlag);

                        // Any non-empty reply counts as being awake; its content is not checked.
                        if (arResponse.Length > 0)
                        {
                            blnResult = true;
                            // Flushing after a reply, and after a failed attempt, leaves no
                            // leftover bytes that could be read as the answer to the next command.
                            SerialPort.FlushPort();
                            break;// achieved a comms
                        }
                        else
                        {
                            blnResult = false;
                            SerialPort.FlushPort();
                        }
                    }
                }
                catch (SCTimeoutException)
                {
                    blnResult = false;
                }
            }
            // Restored on every path except an exception other than SCTimeoutException, which
            // leaves the wake-up string as the last command.
            m_strLastCommandSent = strPrevCommand;

            return blnResult;
        }

        /// <summary>
        /// Checks if the response is valid
        /// </summary>
        /// <param name="arResponse">The response received</param>
        /// <returns>Always false.</returns>
        public bool IsCommandResponse(byte[] arResponse)
        {
            // Always false, so no reply is treated as a command echo by this check.
            return false;
        }

        /// <summary>
        /// Remove the send command from the response. 
        /// </summary>
        /// <param name="arResponse">The response to strip</param>
        /// <returns>false.</returns>
        public bool RemoveSendCommand(ref byte[] arResponse)
        {
            // Never changes the array and always reports false.
            return false;
        }

        /// <summary>
        /// /// Get the response from the last command sent.
        /// </summary>
        /// <param name="objTimeoutFlag">The timeout feild that was passed to the method.</param>
        /// <returns>Returns the response as a array of bytes</returns>
        public byte[] GetNextResponse(TimeoutFlag objTimeoutFlag)
        {
            // The public overload always assumes a known response size.
            return GetNextLoggerResponse(objTimeoutFlag, true);
        }

        /// <summary>
        /// Get the response from the last command sent.
        /// </summary>
        /// <param name="objTimeoutFlag">The timeout feild that was passed to the method.</param>
        /// <param name="a_blnKnownResponseSize">has the communications a know response size</param>
        /// <returns>Returns the response as a array of bytes</returns>
        byte[] ILoggerComms.GetNextResponse(ref TimeoutFlag objTimeoutFlag, bool a_blnKnownResponseSize)
        {
            return GetNextLoggerResponse(objTimeoutFlag, a_blnKnownResponseSize);
        }
        #endregion

        #region Version Check Methods

        /// <summary>
        /// Is Version 3.10 or higher
        /// </summary>
        /// <returns>true if f the version is greater than or equal to</returns>
        public bool IsVersion3_10orGreater()
        {
            // False until a successful connect has filled m_version, so version-gated steps are
            // skipped when the version is unknown.
            return m_version != null && m_version.Version >= new Version("3.10");
        }

        /// <summary>
        /// Is Version 3.20 or higher
        /// </summary>
        /// <returns>true if f the version is greater than or equal to</returns>
        public bool IsVersion3_20orGreater()
        {
            // False while no version has been read.
            return m_version != null && m_version.Version >= new Version("3.20");
        }

        /// <summary>
        /// Is Version 3.31 or higher
        /// </summary>
        /// <returns>true if f the version is greater than or equal to</returns>
        public bool IsVersion3_31orGreater()
        {
            // False while no version has been read.
            return m_version != null && m_version.Version >= new Version("3.31");
        }

        /// <summary>
        /// Is Version 3.40 or higher
        /// </summary>
        /// <returns>true if f the version is greater than or equal to</returns>
        public bool IsVersion3_40orGreater()
        {
            // False while no version has been read.
            return m_version != null && m_version.Version >= new Version("3.40");
        }

        #endregion

        #region Group Send

        /// <summary>
        /// Programm All found settings into the logger.
        /// </summary>
        /// <param name="owner">The Form calling the method.</param>
        /// <param name="strserial">The Serial number</param>
        /// <returns>Returns true.</returns>
        public bool ProgramAll(object owner, string strserial)
        {
            try
            {
                errorMessages.Clear();
                ProgressUpdate.SetText(UpdateProgress, null, resMan.GetString("srConnecting"));

                if (Connect((IWin32Window)owner, (int)SerialPort.Settings.Port))
                {
                    // The serial number read by Connect must equal the one the settings were made
                    // for. Otherwise nothing is written and the method throws, naming the serial
                    // that was expected.
                    if (strserial == this.strSerialNumber)
                    {
                        // 30 Commands on average (2 more for version 3.1.0 or later)
                        ProgressUpdate.SetMax(UpdateProgress, owner, 30);
                        ProgressUpdate.SetValue(UpdateProgress, owner, 0);

                        ProgressUpdate.Step(UpdateProgress, owner);
                        ProgressUpdate.SetText(UpdateProgress, owner, resMan.GetString("srProgramming"));

                        // send RX:PDIMV with Pipe Diameter to the probe
                        string strMessageResults = resMan.GetString("srSettingPipeDiameter");
                        // Only pipe diameter, flow units and insertion position are checked with
                        // CheckReturn. Return codes from the later writes are ignored.
                        SetPipeDiameter(m_Properties.PipeDiameter).CheckReturn(strMessageResults);

                        ProgressUpdate.Step(UpdateProgress, owner);

                        // Flow units are forced to m³/h and then read back. The full-scale value
                        // below is converted into whatever unit the probe reports, so it stays
                        // right even if the probe kept another unit.
                        Unit flowRate = FlowUnit.GetUnit(FlowUnit.Units.CubicMetersPerHour);
                        SetFlowUnits(flowRate).CheckReturn(resMan.GetString("srSettingFlowUnits"));

                        flowRate = GetFlowUnits();
                        ProgressUpdate.Step(UpdateProgress, owner);

                        // send RX:SIPOS
                        SetSensorInsertionPosition(m_Properties.InsertionPosition.Value).CheckReturn(resMan.GetString("srSettingSensorInsertion"));

                        // this setting is not available in older versions.
                        if (this.IsVersion3_31orGreater())
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            // send RX:EPDEN
                            SetEmptyPipeDetection(m_Properties.EmptyPipeDetection).CheckReturn(resMan.GetString("srSettingEmptyPipe"));
                        }

                        ProgressUpdate.Step(UpdateProgress, owner);

                        // FULL Scale needs to be calculated from the Pipe Diameter and Maximum output Frequency
                        double flow = CalculateFlow(m_Properties.PipeDiameter, PROGRAMMED_VELOCITY);

                        SetFlowRateFullScale1(FlowUnit.GetUnit(FlowUnit.Units.LitersPerSecond).ConvertTo(flow, flowRate));

                        ProgressUpdate.Step(UpdateProgress, owner);
                        
                        // send RX:VTMUV
                        SetVolumeUnits(VolumeUnit.GetUnit(VolumeUnit.Units.CubicMetres));

                        // Pulse value and pulse time are only written for an output whose channel
                        // is available, so a disabled output keeps its earlier pulse settings.
                        if (m_Properties.Output1.IsChannelAvailable())
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:CH1PV
                            SetChannel1PulseValue(m_Properties.Channel1Pulses);

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:CH1PT
                            SetChannel1PulseTime(m_Properties.Channel1PulseTime);
                        }

                        if (m_Properties.Output2.IsChannelAvailable())
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:CH2PV
	                        SetChannel2PulseValue(m_Properties.Channel2Pulses);

                            ProgressUpdate.Step(UpdateProgress, owner);

                            // send RX:CH2PT
	                        SetChannel2PulseTime(m_Properties.Channel2PulseTime);
                        }

                        ProgressUpdate.Step(UpdateProgress, owner);

                        // send RX:MFCUT
                        SetCutOffThreshold(m_Properties.CutOffThreshold);

                        ProgressUpdate.Step(UpdateProgress, owner);

                        // send RX:ENSVE
                        SetEnergySaving(m_Properties.EnergySaving);
						
                        // 3.40 and later take the measure profile and the scratch pad. Earlier
                        // firmware takes the filter time constant and skip threshold instead.
                        if (this.IsVersion3_40orGreater())
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:MPROF
                            SetMeasureProfile(m_Properties.MeasureProfile);

                            ProgressUpdate.Step(UpdateProgress, owner);

                            // send RX:RSVDM
                            SetScratchPad();
                        }
                        else 
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:MFTCV
                            SetTimeConstant(m_Properties.TimeConstant);

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:MFSKT
                            SetSkipThreshold(m_Properties.SkipThreshold);
                        }

                        ProgressUpdate.Step(UpdateProgress, owner);
                        // send RX:OUT1
                        SetOutputFunction1(m_Properties.Output1);

                        ProgressUpdate.Step(UpdateProgress, owner);
                        // send RX:OUT2

                        SetOutputFunction2(m_Properties.Output2);

                        // Only reset the totalisers if its needed from the imported setting file
                        if (m_Properties.ResetTotalisers)
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:VTTPR
                            SetTotalPosReset();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:VTPPR
                            SetPartialPosReset();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:VTTNR
                            SetTotalNegReset();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:VTPNR
                            SetPartialNegReset();
                        }

                        ProgressUpdate.Step(UpdateProgress, owner);
                        // the feature introduced in version 3.1
                        if (IsVersion3_10orGreater() 
                            && (m_version.LoggerType == PrimeProbe2Logger.PP2Compact))
                        {
                            // Update the factors to there correct values, for the pipe size.
                            if (m_Properties.AutomaticFactors)
                            {
                                m_Properties.UpdateFiFp();
                            }

                            // send RX:CFFKI
                            SetInsertionFactor(m_Properties.InsertionFactor);

                            ProgressUpdate.Step(UpdateProgress, owner);
                            
                            // send RX:CFFKP
                            SetProfilingFactor(m_Properties.ProfileFactor);

                            ProgressUpdate.Step(UpdateProgress, owner);
                        }
                    }
                    else
                    {
                        throw new Exception(resMan.GetString("srDifferentSerialNumber") + strserial);
                    }
                }
                else
                {
                    throw new Exception(resMan.GetString("srFailedToConnect"));
                }            
            }
            finally
            {
                Disconnect();
            }
            
            // Always true when it returns normally; failure is reported only by an exception.
            return true;
        }
        /// <summary>
        /// Set and calculate Scratch Pad string
        /// </summary>
        private void SetScratchPad()
        {
            // Scratch pad layout is flow-unit index, maximum output frequency, velocity to three
            // decimals and pipe display unit, joined by hyphens. For example "3-1000-5.000-mm".
            // ApplyScratchPad depends on this order.
            string strFormat = "{0}-{1}-{2}-{3}";
            string strResult = string.Format(strFormat, m_Properties.FlowUnits.Index.ToString(),
                                                  m_Properties.MaximumOutputFrequency.CurrentLogger.Value.ToString(),
                                                  m_Properties.Velocity.ToString("F3"),
                                                  m_Properties.PipeDiameterDisplayUnits.ShortDescription);
            SetScratchPad(strResult);   
        }

        /// <summary>
        /// Read a selection of probes config and update the PP2Properties
        /// The options could not be placed into the MasterCommands becuase of status structure. 
        /// </summary>
        /// <param name="owner">The Host window</param>
        /// <param name="a_Model">The sensor model expected to be connected</param>
        /// <returns>Returns the Enum ReadBackResult</returns>
        public ReadBackResult ReadAll(object owner, SensorModel a_Model)
        {
            // Succeeded is the default. FailedToConnect is never returned here; a failed
            // connection throws instead.
            ReadBackResult eResult = ReadBackResult.Succeeded;

            try
            {
                errorMessages.Clear();
                ProgressUpdate.SetText(UpdateProgress, null, resMan.GetString("srConnecting"));

                if (Connect((IWin32Window)owner, (int)SerialPort.Settings.Port))
                {
                    ProgressUpdate.SetMax(UpdateProgress, owner, 20);
                    ProgressUpdate.SetValue(UpdateProgress, owner, 0);

                    ProgressUpdate.SetText(UpdateProgress, owner, resMan.GetString("srReading"));
                    ProgressUpdate.Step(UpdateProgress, owner);
                    
                    m_Properties.SensorModel = GetSensorModel();
                    // A bit test: PrimeProbe2Remote, alone or with PrimeProbe2, counts as remote.
                    bool blnProbeIsRemote = (a_Model & SensorModel.PrimeProbe2Remote) == SensorModel.PrimeProbe2Remote;

                        // A sensor model reading of 4 is taken as the non-remote kind. A remote
                        // request with 4 connected, or a non-remote request with anything else
                        // connected, is rejected.
                        if ( blnProbeIsRemote && m_Properties.SensorModel == 4)
                        {
                            // On a mismatch nothing else is read. The properties keep their
                            // earlier values apart from SensorModel, and the finally block still
                            // disconnects.
                            eResult = ReadBackResult.WrongSensorConnected;
                        }
                        else if (!blnProbeIsRemote && m_Properties.SensorModel != 4)
                        {
                            eResult = ReadBackResult.WrongSensorConnected;
                        }
                        else
                        {
                            ProgressUpdate.Step(UpdateProgress, owner);
                            m_Properties.Batteries = GetBatteryStatus().Batteries;

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingPipeDiameter"));
                            m_Properties.PipeDiameter = GetPipeDiameter();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingInsertionPos"));
                            m_Properties.InsertionPosition = GetSensorInsertionPosition();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingEmptyPipeDetection"));
                            m_Properties.EmptyPipeDetection = GetEmptyPipeDetection();
                            
                            // This step advances the bar without a read, so the bar ends at the
                            // same count for every firmware branch.
                            ProgressUpdate.Step(UpdateProgress, owner);

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingVolUnits"));
                            m_Properties.VolumeUnits = GetVolumeUnits();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingFlowUnits"));
                            m_Properties.FlowUnits = GetFlowUnits();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingOutput1"));
                            m_Properties.Output1 = GetOutput1();

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingOutput2"));
                            m_Properties.Output2 = GetOutput2();

                            if (m_Properties.Output1.IsChannelAvailable())
                            {
                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingCH1Pulses"));
                                // The probe reports pulse value in its own volume unit, which is
                                // read just above, so VolumeUnits must be read before this line.
                                // The value is stored in litres.
                                m_Properties.Channel1Pulses = m_Properties.VolumeUnits.ConvertTo(GetChannel1PulseValue(), VolumeUnit.GetUnit(VolumeUnit.Units.Litres));

                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingCH1PulseTime"));
                                m_Properties.Channel1PulseTime = GetChannel1PulseTime();
                            }

                            if (m_Properties.Output2.IsChannelAvailable())
                            {
                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingCH2Pulses"));
                                m_Properties.Channel2Pulses = m_Properties.VolumeUnits.ConvertTo(GetChannel2PulseValue(), VolumeUnit.GetUnit(VolumeUnit.Units.Litres));

                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingCH2PulseTime"));
                                m_Properties.Channel2PulseTime = GetChannel2PulseTime();
                            }


                            ProgressUpdate.Step(UpdateProgress, owner);
                            m_Properties.EnergySaving = GetEnergySaving();
                            
                            // Firmware 3.40 and later keeps measure profile and scratch pad. Older
                            // firmware keeps time constant and skip threshold instead, and
                            // ProgramAll writes the same split.
                            if (this.IsVersion3_40orGreater())
                            {
                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingMeasureProfile"));
                                m_Properties.MeasureProfile = GetMeasureProfile();

                                ProgressUpdate.Step(UpdateProgress, owner);
                                ApplyScratchPad();

                            }
                            else 
                            {
                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingTimeConst"));
                                m_Properties.TimeConstant = GetTimeConstant();

        
                                ProgressUpdate.Step(UpdateProgress, owner);
                                ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingSkipThreshold"));
                                m_Properties.SkipThreshold = GetSkipThreshold();
                            }

                            ProgressUpdate.Step(UpdateProgress, owner);
                            ProgressUpdate.SetFooter(UpdateProgress, owner, resMan.GetString("srRetrievingCutOffThreshold"));
                            m_Properties.CutOffThreshold = GetCutOffThreshold();

                            ProgressUpdate.Step(UpdateProgress, owner);

                            // The insertion and profiling factors are only read from compact
                            // sensors on 3.10 or later, matching the condition used when writing
                            // them.
                            if (IsVersion3_10orGreater() 
                             && (m_version.LoggerType == PrimeProbe2Logger.PP2Compact))
                            {
                                // Get the current probing and insertion factors from the probe and update local gui / properties
                                double dblFi = GetInsertionFactor();
                                double dblFp = GetProfilingFactor();
                                m_Properties.SetFiFp(dblFi, dblFp);
                            }
                        }
                    
                }
                else
                {
                    throw new Exception(resMan.GetString("srFailedToConnect"));
                }            
            }
            finally
            {
                Disconnect();
            }

            return eResult;
        }

        /// <summary>
        /// Apply the values stored in the probe's scratch pad to the properties
        /// </summary>
        private void ApplyScratchPad()
        {
            // Each field is applied only when it was present in the scratch pad. An unset
            // frequency or unit (null) or a zero velocity leaves the current property unchanged.
            ScratchPadEventArgs scratchPadData = GetScratchPad();

            if (scratchPadData.MaximumOutputFrequency != null)
            {
                m_Properties.MaximumOutputFrequency = scratchPadData.MaximumOutputFrequency;
            }
            
            if (scratchPadData.Velocity != 0)
            {
                m_Properties.Velocity = scratchPadData.Velocity;   
            }

            if (scratchPadData.PipeDiameterDisplayUnits != null)
            {
                m_Properties.PipeDiameterDisplayUnits = scratchPadData.PipeDiameterDisplayUnits;
            }
        }
        #endregion
        #region Commands

        #region Private Generic Send Methods

        /// <summary>
        /// Get Next Logger Response
        /// </summary>
        /// <param name="objTimeoutFlag">The Timout that should happen after communications</param>
        /// <param name="a_blnKnownResponseSize">has the communications a know response size</param>
        /// <returns>An array of bytes from the logger</returns>
        private byte[] GetNextLoggerResponse(TimeoutFlag objTimeoutFlag, bool a_blnKnownResponseSize)
        {
            // The command echo is matched by mnemonic against the last command sent, so
            // SendCommand and WakeUp must set m_strLastCommandSent before reading, or no line will
            // match and the first-line capture below never happens.
            PrimeProbe2Commands.Commands eFlag = Commands.FindResponse(m_strLastCommandSent);
            string strResponse1 = "";
            string strResponse2 = "";
            bool blnCommandFound = false;
            
            // Only LOGGERCOMMS reads anything; for any other comms type nothing is read and an
            // empty string is turned into an empty byte array.
            if (CommsType == CommsType.LOGGERCOMMS)
            {
                // Loop for response
                do
                {
                    // With a known response size the port's own terminator-based read is used;
                    // otherwise up to 800 characters are read without waiting for a terminator.
                    if (a_blnKnownResponseSize)
                    {
                        strResponse1 = SerialPort.ReadString();
                    }
                    else
                    {
                        strResponse1 = SerialPort.ReadString(800, false);
                    }
                    // The reply comes as two lines: a line that names the same command, then a
                    // line with the data. The first is held in strResponse2 and the working string
                    // is cleared so the loop keeps reading.
                    if (!blnCommandFound)
                    {
                        // A line naming a different command does not count as the echo; it stays
                        // in strResponse1 and the loop goes on reading.
                        blnCommandFound = eFlag == Commands.FindResponse(strResponse1);

                        if (blnCommandFound)
                        {
                            strResponse2 = strResponse1; 
                            strResponse1 = "";
                        }
                    }
                    else if (strResponse1 != "")
                    {
                        // The echo and the data line are joined with one space. For example, an
                        // echo line "PDIMV" and a data line "100" give "PDIMV 100". The response
                        // parsers receive this joined form.
                        strResponse1 = strResponse2 + " " + strResponse1;
                        break;
                    }
                }
                while (strResponse1 == "" || !objTimeoutFlag.TimeoutReached);
            }

            return StringToArray(strResponse1);
        }





        #endregion

        /// <summary>
        /// Get The Logger's Response to commands
        /// </summary>
        /// <param name="eFlag">The Enum Flag to retreve the response from the collection</param>
        /// <returns>The reponse as a LoggerResponse</returns>
        protected LoggerResponse GetPrimeProbe2Response(PrimeProbe2Commands.Commands eFlag)
        {
            // Looks up the handler registered for this command. Its LastResponseEventArgs holds
            // the most recent parsed reply.
            return m_objResponses[eFlag];
        }

        #region Get Commands

        /// <summary>
        /// Sends a Get command to the logger
        /// </summary>
        /// <param name="strCommand">the command to send to the logger</param>
        /// <param name="strDesc">base test. It is prefixed with TX: or AX serially in the debug window</param>
        /// <returns>If the command was successful</returns>
        public bool SendCommand(string strCommand, string strDesc)
        {
            // Recorded before sending so that GetNextLoggerResponse can recognise the echo of this
            // command in the reply.
            m_strLastCommandSent = strCommand;
            // All flag bits are passed, so no response type is filtered out by flag.
            return base.SendCommand(StringToArray(strCommand), strDesc, (LoggerCommandFlags)UInt32.MaxValue);
        }
        
        /// <summary>
        /// Gets the Presents Model and Versions information
        /// </summary>
        /// <returns>MODSVEventArgs</returns>
        public MODSVEventArgs GetModelAndSoftwareVersion()
        {
            MODSVEventArgs model = null;

            // Get methods throw when the send fails. Set methods return an UNKNOWN code instead.
            if (SendCommand(m_Commands.GetModelAndSoftwareVersion(), "TX : Getting Model and Software Version."))
                model = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MODSV).LastResponseEventArgs as MODSVEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingMODSVFailed"));

            return model;
        }

        /// <summary>
        /// Gets the serial number of the probe
        /// </summary>
        /// <returns>SRNUMEventArgs</returns>
        public SRNUMEventArgs GetSerialNumber()
        {
            SRNUMEventArgs serialNumber = null;

            if (SendCommand(m_Commands.GetSerialNumber(), "TX : Getting Serial Number."))
                serialNumber = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SRNUM).LastResponseEventArgs as SRNUMEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingSerialNumberFailed"));

            return serialNumber;
        }

        /// <summary>
        /// Gets the Present Alarm status of the probe
        /// </summary>
        /// <returns>AlarmEventArgs</returns>
        public AlarmEventArgs GetAlarmStatus()
        {
            AlarmEventArgs eAlarm = null;

            if (SendCommand(m_Commands.GetAlarmStatus(), "TX : Getting Alarm Status."))
                eAlarm = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ALARM).LastResponseEventArgs as AlarmEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingAlarmStatusFailed"));

            return eAlarm;
        }

        /// <summary>
        /// Gets the Present Battery status of the probe
        /// </summary>
        /// <returns>BatteryStatusEventArgs</returns>
        public BatteryStatusEventArgs GetBatteryStatus()
        {
            BatteryStatusEventArgs batteryStatus = null;

            if (SendCommand(m_Commands.GetBatteryStatus(), "TX : Getting Battery Status."))
                batteryStatus = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.BATTS).LastResponseEventArgs as BatteryStatusEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingBatteryStatusFailed"));

            return batteryStatus;
        }

        /// <summary>
        /// Gets the Present Volume Totaliser V2.38
        /// </summary>
        /// <returns>FlowRateEventArgs</returns>
        public FlowRateEventArgs GetVolumeTotaliser()
        {
            FlowRateEventArgs volumeT = null;

            if (SendCommand(m_Commands.GetVolumeTotaliser(), "TX : Getting Volume Totaliser."))
                volumeT = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTTPV).LastResponseEventArgs as FlowRateEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingVolumeTotalisersFailed"));

            return volumeT;
        }

        /// <summary>
        /// Gets the Present Partial Volume Totaliser V2.40
        /// </summary>
        /// <returns>FlowRateEventArgs</returns>
        public FlowRateEventArgs GetVolumePartialTotaliser()
        {
            FlowRateEventArgs partial = null;

            if (SendCommand(m_Commands.GetVolumePartialTotaliser(), "TX : Getting Volume Partial Totaliser."))
                partial = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTPPV).LastResponseEventArgs as FlowRateEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingVolumePartialTotaliserFailed"));

            return partial;
        }
		
        /// <summary>
        /// Gets the Present Partial Negative Volume Totaliser V2.47
        /// </summary>
        /// <returns>FlowRateEventArgs</returns>
        public FlowRateEventArgs GetVolumePartialNegativeTotaliser()
        {
            FlowRateEventArgs partialNeg = null;

            if (SendCommand(m_Commands.GetVolumeNegativePartialTotaliser(), "TX : Getting Volume Partial Negative Totaliser."))
                partialNeg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTPNV).LastResponseEventArgs as FlowRateEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingVolPartNegTotFailed"));

            return partialNeg;
        }
        
        /// <summary>
        /// Gets the Present Negative Volume Totaliser V2.45
        /// </summary>
        /// <returns>FlowRateEventArgs</returns>
        public FlowRateEventArgs GetVolumeNegativeTotaliser()
        {
            FlowRateEventArgs negTotal = null;

            if (SendCommand(m_Commands.GetVolumeNegativeTotaliser(), "TX : Getting Volume Negative Totaliser."))
                negTotal = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTTNV).LastResponseEventArgs as FlowRateEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingVolNegTotFailed"));

            return negTotal;
        }

        /// <summary>
        /// Gets the Present Flow Value using the technical unit Decsription
        /// </summary>
        /// <returns>FlowRateEventArgs</returns>
        public FlowRateEventArgs GetFlowRateValueTechnicalUnits()
        {
            FlowRateEventArgs flowValue = null;
            if (SendCommand(m_Commands.GetFlowRateValueTechnicalUnits(), "TX : Getting the current flow value."))
                flowValue = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRVTU).LastResponseEventArgs as FlowRateEventArgs;
            else
                throw new Exception(resMan.GetString("srGettingCurrentFlowFailed"));

            return flowValue;
        }
        
        /// <summary>
        /// Gets the present Pipe Diameter Value UOM is mm
        /// </summary>
        /// <returns>Present Pipe Diamter in mm</returns>
        public int GetPipeDiameter()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetPipeDiameterValue(), "TX : Getting the pipe diameter value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.PDIMV).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srPipeDiameterFailed"));

            // If the reply was not an IntEventArgs, the cast gives null and this line throws
            // NullReferenceException.
            return eArg.Value;
        }

		/// <summary>
        /// Gets the present Sensor model
        /// </summary>
        /// <returns>The sensor model value</returns>
        public int GetSensorModel()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetSensorModel(), "TX : Getting the sensor model value"))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SMODL).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srSensorModelFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Get Energy Saving Sample Number V2.29
        /// </summary>
        /// <returns>Returns the Last Sample Number.</returns>
        public int GetEnergySavingSampleNumber()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetEnergySavingSampleNumber(), "TX : Getting Energy Saving Sample Number"))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSSN).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srEnergySavingFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets present status of the empty pipe detection
        /// </summary>
        /// <returns>true if is enabled, false if not.</returns>
        public bool GetEmptyPipeDetection()
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.GetEmptyPipeDetection(), "TX : Getting empty pipe detection."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.EPDEN).LastResponseEventArgs as BoolEventArgs;
            else
                throw new Exception(resMan.GetString("srEmptyPipeDetectFailed"));

            return eArg.Value;
        }
        
        /// <summary>
        /// Get the present Sensor Insertion position.
        /// </summary>
        /// <returns>The Position</returns>
        public SensorInsertion GetSensorInsertionPosition()
        {            
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetSensorInsertionPosition(), "TX : Getting the Sensor Insertion Position."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SIPOS).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srSIPOSFailed"));

            // The raw integer is cast straight to the position enum without a range check.
            return new SensorInsertion((SensorInsertion.Position)eArg.Value);
        }

        /// <summary>
        /// Gets the active Volume Totaliser Units unused
        /// </summary>
        /// <returns>VolumeUnitsEventArgs</returns>
        public Unit GetVolumeUnits()
        {
            VolumeUnitsEventArgs eVolumeUnits = null;

            if(SendCommand(m_Commands.GetVolumeUnits(), "TX : Getting the Volume Totaliser Units."))
                eVolumeUnits = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTMUV).LastResponseEventArgs as VolumeUnitsEventArgs;
            else
                throw new Exception(resMan.GetString("srVolumeUnitsFailed"));

            // Returns the probe's current volume unit. ReadAll uses it to convert pulse values to
            // litres.
            return eVolumeUnits.Value;
        }

        /// <summary>
        /// Gets the Flow Rate Units using the Flow rate Units Value
        /// </summary>
        /// <returns>FlowUnitsEventArgs</returns>
        public Unit GetFlowUnits()
        {
            FlowUnitsEventArgs eArg = null;

            if (SendCommand(m_Commands.GetFlowRateUnitValue(), "TX : Getting the Flow Units."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRMUV).LastResponseEventArgs as FlowUnitsEventArgs;
            else
                throw new Exception(resMan.GetString("srFlowUnitsFailed"));

            return eArg.Value;
        }
        
        /// <summary>
        /// Gets the present active Decimal Place position of the Volume Totaliser
        /// </summary>
        /// <returns>the Decimal Place</returns>
        public int GetVolumeTotalDP()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetVolumeTotaliserDecimalPoint(), "TX : Gettting the Volume Total Decimal Places."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTDPP).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srVolumeUnitsdpFailed"));

            return eArg.Value;
        }
        
        /// <summary>
        /// Gets the present Flow Full Scale 1 Value same as getting the Maximum Output Frequency from 500 Hz to 5000 Hz
        /// </summary>
        /// <returns>Flow Rate Value in L/s.</returns>
        public double GetFlowRateFullScale1()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetFlowRateFullScale1(), "TX : Getting the Flow Rate Full Scale 1."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRFS1).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srFullScaleFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present channel 1 Pulse Value in L or similar Volumetric.
        /// </summary>
        /// <returns>Pulse value in L</returns>
        public double GetChannel1PulseValue()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetChannel1PulseValue(), "TX : Getting Channel 1 pulse value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH1PV).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srCh1PulseFailed"));

            // A return code is logged to ErrorMessages, but the value is still returned.
            if (eArg.ReturnCode != null)
            {
                errorMessages.Add(resMan.GetString("srCh1PulseFailed"));
                errorMessages.Add(eArg.ReturnCode.ToString());
            }
            return eArg.Value;
        }

        /// <summary>
        /// Gets the present pulse time for Channel 1 in milliseconds.
        /// </summary>
        /// <returns>Pulse Time in milliseconds</returns>
        public Duration GetChannel1PulseTime()
        {
            PulseTimeEventArgs eArg = null;

            if (SendCommand(m_Commands.GetChannel1PulseTime(), "TX : Gettting Channel 1 Pulse Time."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH1PT).LastResponseEventArgs as PulseTimeEventArgs;
            else
                throw new Exception(resMan.GetString("srCh1TimeFailed"));

            // A return code is logged to ErrorMessages, but the duration is still returned.
            if (eArg.IsReturnCode)
            {
                errorMessages.Add(resMan.GetString("srCh1TimeFailed"));
                errorMessages.Add(eArg.ReturnCode.ToString());
            }
            return eArg.Value;
        }

        /// <summary>
        /// Gets the present channel 2 Pulse Value in L or similar Volumetric.
        /// </summary>
        /// <returns>Pulse value in L</returns>
        public double GetChannel2PulseValue()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetChannel2PulseValue(), "TX : Getting Channel 2 pulse value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH2PV).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srCh2PulseFailed"));

            // A return code is logged to ErrorMessages, but the value is still returned.
            if (eArg.ReturnCode != null)
            {
                errorMessages.Add(resMan.GetString("srCh2PulseFailed"));
                errorMessages.Add(eArg.ReturnCode.ToString());
            }
            return eArg.Value;
        }

        /// <summary>
        /// Gets the present pulse time for Channel 2 in milliseconds.
        /// </summary>
        /// <returns>Pulse Time in Milliseconds.</returns>
        public Duration GetChannel2PulseTime()
        {
            PulseTimeEventArgs eArg = null;

            if (SendCommand(m_Commands.GetChannel2PulseTime(), "TX : Gettting Channel 1 Pulse Time."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH2PT).LastResponseEventArgs as PulseTimeEventArgs;
            else
                throw new Exception(resMan.GetString("srCh2TimeFailed"));

            // A return code is logged to ErrorMessages, but the duration is still returned.
            if (eArg.IsReturnCode)
            {
                errorMessages.Add(resMan.GetString("srCh2TimeFailed"));
                errorMessages.Add(eArg.ReturnCode.ToString());
            }
            return eArg.Value;
        }

        /// <summary>
        /// Gets the Measure filter Time Constant in seconds.
        /// </summary>
        /// <returns>Time constant in Seconds.</returns>
        public double GetTimeConstant()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetMeasureFilterTimeConstant(), "TX : Getting the Measure Filter Time Constant."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFTCV).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srTimeConstantFailed"));

            return eArg.Value;
        }
        /// <summary>
        /// Gets the Skip Threshold.
        /// </summary>
        /// <returns>Either -1, -2 or -3.</returns>
        public int GetSkipThreshold()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetMeasureSkipThreshold(), "TX : Gettting Skip Threshold."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFSKT).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srSkipthresholdFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present Cut-Off Threshold found in the Measure.Filter
        /// </summary>
        /// <returns>Percent Flow rate</returns>
        public double GetCutOffThreshold()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetMeasureFilterCutOff(), "TX : Gettting Cut-Off Threshold."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFCUT).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srCutOffThresholdFailed"));

            return eArg.Value;
        }
        
        /// <summary>
        /// Gets the present status of the Energy Saving V2.31.
        /// </summary>
        /// <returns>True is enabled, false if not enabled.</returns>
        public bool GetEnergySaving()
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.GetEnergySaving(), "TX : Gettting Energy Saving State."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSVE).LastResponseEventArgs as BoolEventArgs;
            else
                throw new Exception(resMan.GetString("srEnergySavingFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present Energy Saving Sample Time V2.30.
        /// </summary>
        /// <returns>Sample Time value in seconds.</returns>
        public int GetSampleTime()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.GetEnergySavingSampleTime(), "TX : Gettting Sample Time."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSST).LastResponseEventArgs as IntEventArgs;
            else
                throw new Exception(resMan.GetString("srSampleTimeFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the Output Option for the first Output
        /// </summary>
        /// <returns>The Present value</returns>
        public Outputs GetOutput1()
        {
            OutputEventArgs eArg = null;

            if (SendCommand(m_Commands.GetOutputFunction1(), "TX : Gettting Output Function 1."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.OUT1F).LastResponseEventArgs as OutputEventArgs;
            else
                throw new Exception(resMan.GetString("srOutput1Failed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the Output Option for the second Output
        /// </summary>
        /// <returns>The Present value</returns>
        public Outputs GetOutput2()
        {
            OutputEventArgs eArg = null;

            if (SendCommand(m_Commands.GetOutputFunction2(), "TX : Gettting Output Function 2."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.OUT2F).LastResponseEventArgs as OutputEventArgs;
            else
                throw new Exception(resMan.GetString("srOutput2Failed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present language found in the logger.
        /// </summary>
        /// <returns>The present language.</returns>
        public Languages GetLanguage()
        {
            LanguageEventArgs eArg = null;
            if (SendCommand(m_Commands.GetLanguageSetup(), "TX : Gettting Language."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.LLANG).LastResponseEventArgs as LanguageEventArgs;
            else
                throw new Exception(resMan.GetString("srLanguageFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present Insertion Factor
        /// </summary>
        /// <returns>The factor as a double</returns>
        public double GetInsertionFactor()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetInsertionFactor(), "TX : Gettting Insertion Factor."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CFFKI).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srInsertionFactorFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present Profiling Factor
        /// </summary>
        /// <returns>The factor as a double</returns>
        public double GetProfilingFactor()
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.GetProfilingFactor(), "TX : Gettting Profiling Factor."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CFFKP).LastResponseEventArgs as DoubleEventArgs;
            else
                throw new Exception(resMan.GetString("srProfilingFactorFailed"));

            return eArg.Value;
        }

        /// <summary>
        /// Gets the present Scratch Pad text found in the logger.
        /// </summary>
        /// <returns>The present Scratch Pad as text.</returns>
        public ScratchPadEventArgs GetScratchPad()
        {
            ScratchPadEventArgs eArg = null;

            // Sends the scratch pad query, whose reply is parsed as RSVDM.
            if (SendCommand(m_Commands.GetImperialUnits(), "TX : Getting the Imperial Units."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.RSVDM).LastResponseEventArgs as ScratchPadEventArgs;
            else
                throw new Exception(resMan.GetString("srImperialUnitsFailed"));

            return eArg;
        }
            
        /// <summary>
        /// Gets the Measure profile V3.40
        /// </summary>
        /// <returns>Returns a struct contiaing max freak velocity pipe size units of measurement</returns>
        public MeasureProfile GetMeasureProfile()
        {
            MeasureProfileEventArgs eArg = null;

            if (SendCommand(m_Commands.GetMeasureProfile(), "TX : Getting the Measure Profile."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MPROF).LastResponseEventArgs as MeasureProfileEventArgs;
            else
                throw new Exception(resMan.GetString("srMeasureProfileFailed"));

            return eArg.Value;
        }

        #endregion
        #region Set Commands

        #region Useful group commands

        /// <summary>
        /// Sets the pipe diameter value for the probe.
        /// </summary>
        /// <param name="intValue">the diameter value in millimetres</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetPipeDiameter(int intValue)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetPipeDiameterValue(intValue), "RX : Setting the Pipe Diameter Value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.PDIMV).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the input of the Sensor Insertion Position
        /// </summary>
        /// <param name="ePosition">The Enum value of presented position</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetSensorInsertionPosition(SensorInsertion.Position ePosition)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetSensorInsertionPosition(ePosition), "RX : Setting the Sensor Insertion Position."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SIPOS).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Enables the Empty Pipe detection feature for the probe.
        /// </summary>
        /// <param name="blnEnable">True if enabled false if disabled</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetEmptyPipeDetection(bool blnEnable)
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.SetEmptyPipeDetection(blnEnable), "RX : Setting Empty Pipe Detection."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.EPDEN).LastResponseEventArgs as BoolEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Activates the Empty Pipe detection feature for the probe.
        /// </summary>
        /// <returns>Returns the return code returned by the logger.</returns>
        public ReturnCodes SetEmptyPipeCalibration()
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.SetEmptyPipeCalibration(), "RX : Setting Empty Pipe Detection Calibration."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.EPDCC).LastResponseEventArgs as BoolEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Starts the AUTOZERO calibration
        /// </summary>
        /// <returns>Returns the return code returned by the logger.</returns>
        public ReturnCodes SetAutoZeroCalibration()
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.SetAutoZeroCalibration(), "RX : Setting AutoZero Calibration."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SZPCC).LastResponseEventArgs as BoolEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Resets the automatic AUTOZERO calibration value
        /// </summary>
        /// <returns>Returns the return code returned by the logger.</returns>
        public ReturnCodes SetAutoZeroReset()
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.SetAutoZeroReset(), "RX : Setting Empty Pipe Detection Calibration."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.SZPCR).LastResponseEventArgs as BoolEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the flow unit type Identifier for the communication process, and is the access level.
        /// Example base flow unit LPS, L/s is 1.3, L/s is actually the 1.3.1
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetFlowUnitType()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetFlowUnitsType(), "RX : Setting the Flow Units Type."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRMUT).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

 
        /// <summary>
        /// Sets the volume unit type Identifier for the communication process, and is the access level.
        /// Example base volume unit metres, 1.0 is actually the 1.1
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetVolumeUnitType()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetVolumeUnitsType(), "RX : Setting the Volume Units Type."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTMUT).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }
        /// <summary>
        /// Useful for setting the Maximum output Frequency must be between 500 and 50000 hz
        /// which was 0.5L and 50.0L respect
        /// </summary>
        /// <param name="dblValue">The Value in L/s to set Flow Rate to</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetFlowRateFullScale1(double dblValue)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetFlowRateFullScale1(dblValue), "RX : Setting the Flow Rate Full Scale 1."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRFS1).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Volume Units Argument to the present Units in the logger where L is passed to the Method
        /// </summary>
        /// <param name="volume">Unit will be restricted to the unit multiplication like Goods, Gallons, Litres or Cubic Litres</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetVolumeUnits(Unit volume)
        {
            VolumeUnitsEventArgs eArg = null;

            if (SendCommand(m_Commands.SetVolumeUnits(volume), "RX : Setting the Volume Units."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTMUV).LastResponseEventArgs as VolumeUnitsEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Flow Units Argument to the present Units in the logger
        /// </summary>
        /// <param name="flow">Unit will be restricted to the unit multiplication like L/s, L/m or L/h</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetFlowUnits(Unit flow)
        {
            FlowUnitsEventArgs eArg = null;

            if (SendCommand(m_Commands.SetFlowUnits(flow), "RX : Setting the Flow Units."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.FRMUV).LastResponseEventArgs as FlowUnitsEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Decimal Places of the Volume Totaliser
        /// </summary>
        /// <param name="intDP">The Decimal Position</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetVolumeDecimalPlaces(int intDP)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetVolumeUnitsDP(intDP), "RX : Setting the Volume Units Decimal Places."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTDPP).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        #endregion

        #region All other set commands  

        /// <summary>
        /// Sets the present channel 1 pulse time
        /// </summary>
        /// <param name="duration">Time in ms</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetChannel1PulseTime(Duration duration)
        {
            PulseTimeEventArgs eArg = null;

            if (SendCommand(m_Commands.SetChannel1PulseTime(duration), "RX : Setting Channel 1 pulse duration."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH1PT).LastResponseEventArgs as PulseTimeEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the present channel 2 pulse time
        /// </summary>
        /// <param name="duration">Time in ms</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetChannel2PulseTime(Duration duration)
        {
            PulseTimeEventArgs eArg = null;

            if (SendCommand(m_Commands.SetChannel2PulseTime(duration), "RX : Setting Channel 2 pulse duration."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH2PT).LastResponseEventArgs as PulseTimeEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }


        /// <summary>
        /// Sets the present Channel 1 Pulse Value
        /// </summary>
        /// <param name="dblValue">The value of the pulse</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetChannel1PulseValue(double dblValue)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetChannel1PulseValue(dblValue), "RX : Setting the Channel 1 pulse value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH1PV).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the present Channel 2 Pulse Value
        /// </summary>
        /// <param name="dblValue">The value of the pulse</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetChannel2PulseValue(double dblValue)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetChannel2PulseValue(dblValue), "RX : Setting the Channel 2 pulse value."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CH2PV).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the present Scratch Pad of the logger
        /// </summary>
        /// <param name="sScratchPad">The string value</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetScratchPad(string sScratchPad)
        {
            ScratchPadEventArgs eArg = null;

            if (SendCommand(m_Commands.SetScratchPadString(sScratchPad), "RX : Setting the Imperial Units."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.RSVDM).LastResponseEventArgs as ScratchPadEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Measure filter Time Constant in seconds.
        /// </summary>
        /// <param name="dblValue">The Time Constant value in Seconds</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetTimeConstant(double dblValue)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetMeasureFilterTimeConstant(dblValue), "RX : Setting Time Constant."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFTCV).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Measure filter Cut-off Threshold.
        /// </summary>
        /// <param name="dblValue">The Percentage of Flow rate</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetCutOffThreshold(double dblValue)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetMeasureFilterCutOff(dblValue), "RX : Setting Cut-off threshold."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFCUT).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Measure filter Skip Threshold.
        /// </summary>
        /// <param name="intValue">Either -1, -2 or -3</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetSkipThreshold(int intValue)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetMeasureSkipThreshold(intValue), "RX : Setting Skip threshold."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MFSKT).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Energy Saving state
        /// </summary>
        /// <param name="blnEnable">True to enable, false to disable</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetEnergySaving(bool blnEnable)
        {
            BoolEventArgs eArg = null;

            if (SendCommand(m_Commands.SetEnergySaving(blnEnable), "RX : Setting Energy Saving State."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSVE).LastResponseEventArgs as BoolEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Energy Saving Sample Time V2.30.
        /// </summary>
        /// <param name="intValue">Sample Time value in seconds</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetSampleTime(int intValue)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetEnergySavingSampleTime(intValue), "RX : Setting Sample Time."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSST).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Energy Saving Sample Number
        /// </summary>
        /// <param name="intValue">Sample Number (2 = 50 samples)(3 = 20 samples)(4 = 10 samples)</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetEnergySavingSampleNumber(int intValue)
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetEnergySavingSampleNumber(intValue), "RX : Setting Sample Number."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.ENSSN).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets measure profile V3.40
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetMeasureProfile(MeasureProfile measureProfile)
        {
            MeasureProfileEventArgs eArg = null;

            if (SendCommand(m_Commands.SetMeasureProfile(measureProfile), "RX : Setting Measure Profile."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.MPROF).LastResponseEventArgs as MeasureProfileEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Output Option for the first Output
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetOutputFunction1(Outputs output)
        {
            OutputEventArgs eArg = null;

            if (SendCommand(m_Commands.SetOutputFunction1(output), "RX : Setting Output function 1."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.OUT1F).LastResponseEventArgs as OutputEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Output Option for the second Output
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetOutputFunction2(Outputs output)
        {
            OutputEventArgs eArg = null;

            if (SendCommand(m_Commands.SetOutputFunction2(output), "RX : Setting Output function 2."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.OUT2F).LastResponseEventArgs as OutputEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the language found in the logger.
        /// </summary>
        /// <param name="language">the language enumeration to set to.</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetLanguage(Languages language)
        {
            LanguageEventArgs eArg = null;

            if (SendCommand(m_Commands.SetLanguage(language), "RX : Setting Language."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.LLANG).LastResponseEventArgs as LanguageEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Total Positive Volume V2.37
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetTotalPosReset()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetTotalPosFlowReset(), "RX : Setting Total Pos Reset."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTTPR).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Partial Positive Volume V2.39
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetPartialPosReset()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetPartialPosFlowReset(), "RX : Setting Partial Pos Reset."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTPPR).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }


        /// <summary>
        /// Sets the Total Negative Volume V2.46
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetTotalNegReset()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetTotalNegFlowReset(), "RX : Setting Total Neg Reset."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTTNR).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the Partial Negative Volume V2.48
        /// </summary>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetPartialNegReset()
        {
            IntEventArgs eArg = null;

            if (SendCommand(m_Commands.SetPartialNegFlowReset(), "RX : Setting Parial Neg Reset."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.VTPNR).LastResponseEventArgs as IntEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the present Insertion Factor
        /// </summary>
        /// <param name="dblFactor">The factor as a double</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetInsertionFactor(double dblFactor)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetInsertionFactor(dblFactor), "RX : Setting Insertion Factor."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CFFKI).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }

        /// <summary>
        /// Sets the present Profiling Factor
        /// </summary>
        /// <param name="dblFactor">The factor as a double</param>
        /// <returns>Returns the ReturnCode recevied From the logger</returns>
        public ReturnCodes SetProfilingFactor(double dblFactor)
        {
            DoubleEventArgs eArg = null;

            if (SendCommand(m_Commands.SetProfilingFactor(dblFactor), "RX : Setting Profiling Factor."))
                eArg = GetPrimeProbe2Response(PrimeProbe2Commands.Commands.CFFKP).LastResponseEventArgs as DoubleEventArgs;
            else
                return new ReturnCodes(ReturnCodes.Codes.UNKNOWN);

            return eArg.ReturnCode;
        }
        #endregion

        #endregion
        #endregion

        #region Calculation Methods
        /// <summary>
        /// Calculates the Flow rate value from a velocity and a pipe diameter.
        /// </summary>
        /// <param name="a_dblPipeDiameter">pipe diameter in mm</param>
        /// <param name="a_dblVelocity">velocity in meters per second</param>
        /// <returns>flow rate in L/s</returns>
        public double CalculateFlow(double a_dblPipeDiameter, double a_dblVelocity)
        {
            // Diameter in mm becomes radius in m. For example, 100 mm gives 0.05 m and r² = 0.0025
            // m².
            double dblResult = a_dblPipeDiameter / 1000.0 / 2.0;
            dblResult = Math.Pow(dblResult, 2.0);
            // 1000.0 is L in a cubic meter
            return Math.PI * dblResult * a_dblVelocity * 1000.0;
        }

        /// <summary>
        /// Calculates the Velocity value from a flow rate and a pipe diameter.
        /// </summary>
        /// <param name="a_dblPipeDiameter">pipe diameter in mm</param>
        /// <param name="a_dblFlow">flow rate in L/s</param>
        /// <returns>velocity in meters per second</returns>
        public double CalculateVelocity(double a_dblPipeDiameter, double a_dblFlow)
        {
            // For example, 39.27 L/s in a 100 mm pipe gives 39.27 / (π × 0.0025 × 1000) = 5 m/s.
            // This is the inverse of CalculateFlow.
            double result = a_dblPipeDiameter / 1000.0 / 2.0;  // Convert MM to M and divide by two
            result = Math.Pow(result, 2.0);
            // 1000.0 is L in a cubic meter
            return a_dblFlow / ((Math.PI * result) * 1000.0);
        }

        /// <summary>
        /// Calculates the Maximum Freak Velocity needed to set the probe
        /// </summary>
        /// <param name="a_dblMaxFlow">Maximum Flow in ls</param>
        /// <param name="a_Logger">The logger information holding the base value</param>
        /// <returns>Closest Freak Velocity</returns>
        public double CalculateFcal(double a_dblMaxFlow, LoggerInfo a_Logger)
        {
            double Result = 1.0;

            // A step up of ten times the base value is chosen. With a base of 5: below 5 gives 1,
            // below 50 gives 10, below 500 gives 100, up to and including 5000 gives 1000, and
            // anything higher falls back to 1.
            if (a_dblMaxFlow < a_Logger.Value)
            {
                return Result;
            }
            else if (a_dblMaxFlow < (a_Logger.Value*10))
            {
                return Result*10;
            }
            else if (a_dblMaxFlow < (a_Logger.Value * 100))
            {
                return Result * 100;
            }
            else if (a_dblMaxFlow <= (a_Logger.Value * 1000))
            {
                return Result * 1000;
            }
            else
            {
                return Result;
            }
        }
        /// <summary>
        /// Convert the Cut-Off Threshold to a percentage of velocity
        /// </summary>
        /// <param name="dValue">The Value in m/s</param>
        /// <returns>The Value in percent kmph</returns>
        public double CalculateCutOffThreshold(double dValue)
        {
            // The value is converted to mm/s, then expressed as a percentage of 5. For example,
            // 0.05 m/s becomes 50 mm/s, which gives 1000.
            dValue = DataUnitsType.ConvertUnits(dValue, DataUnitsEnum.MetresPerSecond, DataUnitsEnum.MillimetresPerSecond);

            return (dValue / 5.0) * 100.0;

        }

        /// <summary>
        /// UnConvert the Cut-Off Threshold to a percentage of velocity
        /// </summary>
        /// <param name="dValue">The Value in m/s</param>
        /// <returns>The Value in percent kmph</returns>
        public double UnCalculateCutOffThreshold(double dValue)
        {
            // The inverse of CalculateCutOffThreshold. For example, 1000 gives 50 mm/s, which
            // converts to 0.05 m/s.
            dValue = (5.0 * dValue) / 100.0;

            return DataUnitsType.ConvertUnits(dValue, DataUnitsEnum.MillimetresPerSecond, DataUnitsEnum.MetresPerSecond);
        }
        #endregion
    }
}

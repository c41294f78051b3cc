// Stand-in for the Valmebex.Logger framework that logger drivers derive from: the logger base class
// with its port, connect and command dispatch, the response registry, and the interfaces a driver
// implements.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Valmebex.SerialComms;

namespace Valmebex.Logger
{
    public enum CommsType
    {
        LOGGERCOMMS
    }

    /// <summary>
    /// The kinds of command a response answers; each response carries one.
    /// </summary>
    public enum LoggerCommandFlags : uint
    {
        SEND_MODEL = 1,
        SEND_PIPEDIAMETER,
        SEND_SENSORINSERTION,
        SEND_SENSORDETECTION,
        SEND_CALIBRATIONEASENSOR,
        SEND_CALIBRATIONAUTOZERO,
        SEND_AUTOZERORESET,
        SEND_FLOWFS1,
        SEND_CHANNEL1PULSEVALUE,
        SEND_CHANNEL2PULSEVALUE,
        SEND_VOLUMETOTAL_DP,
        SEND_VOLUMETOTAL_UNITS,
        SEND_CHANNEL1PULSEDURATION,
        SEND_CHANNEL2PULSEDURATION,
        SEND_MEASURE_FILTER_TIMECONSTANT,
        SEND_MEASURE_FILTER_SKIPTHRESHOLD,
        SEND_ACCESS_CODE,
        SEND_MEASURE_FILTER_CUTOFF,
        SEND_ENERGYSAVE_SAMPLE_TIME,
        SEND_OUTPUT_FUNCTION1,
        SEND_OUTPUT_FUNCTION2,
        SEND_LANGUAGE,
        SEND_VOLUMETOTAL_RESET,
        SEND_PARTIALVOLUME_RESET,
        SEND_NEGVOLUMERESET,
        SEND_NEGPARTIALVOLUMERESET,
        SEND_FLOWRATEUNIT,
        SEND_FLOWRATEUNITTYPE,
        SEND_VOLTOTUNITTYPE,
        SEND_FLOWRATESCALED,
        SEND_ENERGY_SAVING,
        SEND_VOLUMETOTAL_PRESENT,
        SEND_PARTIALVOLUMETOTAL_PRESENT,
        SEND_NEGVOLUMESTOTAL,
        SEND_PARTNEGVOLUMETOTAL_PRESENT,
        SEND_ALARMSTATUSPRESENT,
        SEND_SERIALNUMBER,
        SEND_PROFILING_FACTOR,
        SEND_INSERTION_FACTOR,
        SEND_SENSOR_MODEL,
        SEND_ENERGY_SAVING_SAMPLE_NUMBER,
        SEND_BATTERY_STATUS,
        SEND_SCRATCH_PAD,
        SEND_MEASURE_PROFILE
    }

    /// <summary>
    /// Base of a driver's command texts, tied to its logger.
    /// </summary>
    public class LoggerCommandBuilder
    {
        protected readonly Logger m_objLogger;

        public LoggerCommandBuilder(Logger objLogger)
        {
            m_objLogger = objLogger;
        }
    }

    public interface ILogger
    {
        string LoggerDescription { get; }
        string LoggerFamilyName { get; }
        string SiteDesc { get; }
        LoggerResponse[] LoggerResponses { get; }
        LoggerCommandBuilder CreateCommandBuilder();
    }

    public interface ILoggerComms
    {
        bool SendLoggerWakeUp();
        bool IsCommandResponse(byte[] arResponse);
        bool RemoveSendCommand(ref byte[] arResponse);
        byte[] GetNextResponse(ref TimeoutFlag objTimeoutFlag, bool a_blnKnownResponseSize);
    }

    public interface ILoggerResponseEventArgs
    {
        bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger);
        void Clear();
    }

    /// <summary>
    /// The bytes of one reply.
    /// </summary>
    public class LoggerResponseEventArgs : EventArgs
    {
        private readonly byte[] m_arResponse;

        public LoggerResponseEventArgs(byte[] arResponse)
        {
            m_arResponse = arResponse;
        }

        public LoggerResponseEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : this(objLoggerResponseEventArgs.Response)
        {
        }

        public byte[] Response { get { return m_arResponse; } }
    }

    /// <summary>
    /// A registered response: the command text it answers, and the event-args type that reads it.
    /// </summary>
    public class LoggerResponse
    {
        private readonly byte[] m_arCommand;
        private readonly LoggerCommandFlags m_eFlags;
        private readonly string m_strDescription;
        private readonly Type m_EventArgsType;

        public LoggerResponse(byte[] arCommand, LoggerCommandFlags eFlags, string strDescription, Type eventArgsType)
        {
            m_arCommand = arCommand;
            m_eFlags = eFlags;
            m_strDescription = strDescription;
            m_EventArgsType = eventArgsType;
        }

        public byte[] Command { get { return m_arCommand; } }
        public LoggerCommandFlags Flags { get { return m_eFlags; } }
        public string Description { get { return m_strDescription; } }
        public Type EventArgsType { get { return m_EventArgsType; } }
        /// <summary>
        /// The last reply that this response read, or null.
        /// </summary>
        public LoggerResponseEventArgs LastResponseEventArgs { get; set; }
    }

    /// <summary>
    /// The registered responses in their order, looked up by the name of a command enum member.
    /// </summary>
    public class LoggerResponseCollection : List<LoggerResponse>
    {
        public LoggerResponseCollection(IEnumerable<LoggerResponse> responses)
            : base(responses)
        {
        }

        public LoggerResponse this[Enum eCommand]
        {
            get { return Find(r => Logger.ArrayToString(r.Command) == eCommand.ToString()); }
        }
    }

    public abstract class Logger
    {
        private readonly CommsType m_eCommsType;
        private readonly SerialPort m_SerialPort = new SerialPort();
        protected LoggerResponseCollection m_objResponses;

        protected Logger(CommsType eCommsType)
        {
            m_eCommsType = eCommsType;
            m_objResponses = new LoggerResponseCollection(((ILogger)this).LoggerResponses);
        }

        public SerialPort SerialPort { get { return m_SerialPort; } }
        public CommsType CommsType { get { return m_eCommsType; } }
        public TimeSpan HardwareInactivityTimeout { get; set; }

        public static byte[] StringToArray(string strText)
        {
            return Encoding.ASCII.GetBytes(strText);
        }

        public static string ArrayToString(byte[] arBytes)
        {
            return Encoding.ASCII.GetString(arBytes);
        }

        /// <summary>
        /// Opens the port and wakes the logger; the port is closed again when it does not wake.
        /// </summary>
        public virtual bool Connect(IWin32Window owner, int iPortNo)
        {
            m_SerialPort.Settings.Port = (byte)iPortNo;
            m_SerialPort.Open();
            if (((ILoggerComms)this).SendLoggerWakeUp())
                return true;
            m_SerialPort.Close();
            return false;
        }

        public virtual void Disconnect()
        {
            m_SerialPort.Close();
        }

        /// <summary>
        /// Sends a command and reads its reply into the first registered response whose command
        /// text occurs in it. The parsed reply is kept as that response's LastResponseEventArgs
        /// whatever the parse said. False when nothing could be sent, no reply came, or no
        /// registered response answers the reply.
        /// </summary>
        protected bool SendCommand(byte[] arCommand, string strDesc, LoggerCommandFlags eFlags)
        {
            Trace.WriteLine(strDesc);
            ILoggerComms comms = (ILoggerComms)this;
            try
            {
                if (!m_SerialPort.SendString(ArrayToString(arCommand)))
                    return false;
                TimeoutFlag objTimeoutFlag = new TimeoutFlag(m_SerialPort.TimeoutPeriod);
                byte[] arResponse = comms.GetNextResponse(ref objTimeoutFlag, true);
                if (comms.IsCommandResponse(arResponse))
                    comms.RemoveSendCommand(ref arResponse);
                string strResponse = ArrayToString(arResponse);
                LoggerResponse response = m_objResponses.Find(r => strResponse.Contains(ArrayToString(r.Command)));
                if (response == null)
                    return false;
                LoggerResponseEventArgs args = (LoggerResponseEventArgs)Activator.CreateInstance(response.EventArgsType, new LoggerResponseEventArgs(arResponse));
                ((ILoggerResponseEventArgs)args).ParseResponse(args, this);
                response.LastResponseEventArgs = args;
                return true;
            }
            catch (SCTimeoutException)
            {
                return false;
            }
        }
    }
}

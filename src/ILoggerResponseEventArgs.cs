/*
 * Holds the small value and event-argument types used around the PrimeProbe2 command set. These
 * cover a static table of logger kinds with localized labels, a notice naming a setting the probe
 * changed, progress updates raised through null-checked static helpers, two reply parsers (serial
 * number and alarms), a COM port setting kept in a config file, and localized sensor insertion
 * positions. Every localized type reads keys from the same ".Language" resources in the executing
 * assembly through its own static ResourceManager. Each parser is built from a
 * LoggerResponseEventArgs. ParseResponse then fills its fields from the reply text and reports
 * failure by returning false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Valmebex.Logger.PrimeProbe2
{

    /// <summary>
    /// Immutable triple of display name, numeric value and kind, all fixed at construction.
    /// </summary>
    public class LoggerInfo
    {
        public enum eType
        {
            XiLog,
            PrimeLog,
            Wmr,
            ISOIL,
            None
        };

        private int m_intValue;
        private eType m_eType;
        private string m_strName = "";
        public LoggerInfo(string a_strName, int a_intValue, eType a_eType)
        {
            m_strName = a_strName;
            m_intValue = a_intValue;
            m_eType = a_eType;
        }
        public string Name { get { return m_strName; } }
        public int Value { get { return m_intValue; } }
        public eType CurrentType { get { return m_eType; } }

    };

    /// <summary>
    /// Wraps one entry from M_arLoggers, chosen by kind or by numeric value.
    /// </summary>
    public class LoggerType
    {
        private LoggerInfo m_LoggerInfo;
        /// <summary>
        /// Static fields are initialized in textual order, so this must stay above M_arLoggers:
        /// building that array calls ToString, which reads resourceManager, and a null manager
        /// would throw during type initialization.
        /// </summary>
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(PrimeProbe2Logger).Namespace + ".Language", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Builds a localized label of the form "&lt;max&gt; &lt;srHz text&gt; (&lt;name
        /// text&gt;)". For ISOIL the result is "32 &lt;srHz&gt;
        /// (&lt;srPrimeLog&gt;/&lt;srXiLog&gt;)", using ISOIL_MAX = 32. A value outside the five
        /// cases returns an empty string.
        /// </summary>
        public static string ToString(LoggerInfo.eType eLogger)
        {
            string strLoggerName = "";
            switch (eLogger)
            {
                case LoggerInfo.eType.PrimeLog:
                    {
                        strLoggerName = string.Format("{0} {1} ({2})", ISOIL_MAX.ToString(), resourceManager.GetString("srHz"), resourceManager.GetString("srPrimeLog"));
                        break;
                    }
                case LoggerInfo.eType.XiLog:
                    {
                        strLoggerName = string.Format("{0} {1} ({2})", ISOIL_MAX.ToString(), resourceManager.GetString("srHz"), resourceManager.GetString("srXiLog"));
                        break;
                    }
                case LoggerInfo.eType.Wmr:
                    {
                        strLoggerName = string.Format("{0} {1} ({2})", WMR_MAX.ToString(), resourceManager.GetString("srHz"), resourceManager.GetString("srWmr"));
                        break;
                    }
                case LoggerInfo.eType.ISOIL:
                    {
                        strLoggerName = string.Format("{0} {1} ({2}/{3})", ISOIL_MAX.ToString(), resourceManager.GetString("srHz"), resourceManager.GetString("srPrimeLog"), resourceManager.GetString("srXiLog"));
                        break;
                    }
                case LoggerInfo.eType.None:
                    {
                        strLoggerName = string.Format("{0}", resourceManager.GetString("srTypeNone"));
                        break;
                    }
            }
            return strLoggerName;

        }
        /// <summary>
        /// Scans the whole table with no early exit, so the last matching entry wins. If no entry
        /// matches, CurrentLogger stays null; the table holds only ISOIL, Wmr and None, so PrimeLog
        /// or XiLog leave it null.
        /// </summary>
        public LoggerType(LoggerInfo.eType a_eType)
        {
            foreach (LoggerInfo loggerInfo in M_arLoggers)
            {
                if (loggerInfo.CurrentType == a_eType)
                {
                    m_LoggerInfo = loggerInfo;
                }
            }
        }

        /// <summary>
        /// Matches on Value, so 32 selects ISOIL, 10 selects Wmr and 0 selects None. Any other
        /// number leaves CurrentLogger null.
        /// </summary>
        public LoggerType(int iValue)
        {
            foreach (LoggerInfo loggerInfo in M_arLoggers)
            {
                if (loggerInfo.Value == iValue)
                {
                    m_LoggerInfo = loggerInfo;
                }
            }
        }
        public LoggerInfo CurrentLogger { get { return m_LoggerInfo; } }
        /// <summary>
        /// Compile-time constants, so they are usable while M_arLoggers is being initialized,
        /// whatever their position in the class.
        /// </summary>
        private const int ISOIL_MAX = 32;
        private const int WMR_MAX = 10;
        /// <summary>
        /// Each label is computed once, when the type is first used, so it reflects the UI culture
        /// at that moment.
        /// </summary>
        public static LoggerInfo[] M_arLoggers = 
        {
            new LoggerInfo(ToString(LoggerInfo.eType.ISOIL), ISOIL_MAX, LoggerInfo.eType.ISOIL),
            new LoggerInfo(ToString(LoggerInfo.eType.Wmr), WMR_MAX, LoggerInfo.eType.Wmr), 
            new LoggerInfo(ToString(LoggerInfo.eType.None), 0, LoggerInfo.eType.None)
        };
    };

    /// <summary>
    /// Pairs a command with a ready-made localized message saying the probe changed that setting.
    /// </summary>
    public class ChangeInfo
    {
        private PrimeProbe2Commands.Commands command = PrimeProbe2Commands.Commands.NONE;
        private string
            message = string.Empty;

        /// <summary>
        /// Maps the thirteen listed commands to a resource key. Any other command yields an empty
        /// name.
        /// </summary>
        private string GetCommandName(PrimeProbe2Commands.Commands pCommand)
        {
            string strCommandName = string.Empty;

            switch (pCommand)
            {
                case PrimeProbe2Commands.Commands.PDIMV:

                    strCommandName = resources.GetString("srPipeDiameter");
                    break;

                case PrimeProbe2Commands.Commands.SIPOS:

                    strCommandName = resources.GetString("srInsertionPos");
                    break;

                case PrimeProbe2Commands.Commands.EPDEN:

                    strCommandName = resources.GetString("srEmptyPipeDetection");
                    break;

                case PrimeProbe2Commands.Commands.FRFS1:

                    strCommandName = resources.GetString("srFullScale");
                    break;

                case PrimeProbe2Commands.Commands.FRMUV:

                    strCommandName = resources.GetString("srFlowUnits");
                    break;

                case PrimeProbe2Commands.Commands.CH1PT:

                    strCommandName = resources.GetString("srCHPulseTime");
                    break;

                case PrimeProbe2Commands.Commands.MFTCV:

                    strCommandName = resources.GetString("srTimeConst");
                    break;

                case PrimeProbe2Commands.Commands.MFSKT:

                    strCommandName = resources.GetString("srSkipThreshold");
                    break;

                case PrimeProbe2Commands.Commands.MFCUT:

                    strCommandName = resources.GetString("srCutOffThreshold");
                    break;

                case PrimeProbe2Commands.Commands.OUT1F:

                    strCommandName = resources.GetString("srOutput1");
                    break;

                case PrimeProbe2Commands.Commands.OUT2F:

                    strCommandName = resources.GetString("srOutput2");
                    break;

                case PrimeProbe2Commands.Commands.ENSVE:

                    strCommandName = resources.GetString("srEnergySave");
                    break;

                case PrimeProbe2Commands.Commands.MPROF:

                    strCommandName = resources.GetString("srMeasureProfile");
                    break;

            }
            return strCommandName;
        }

        public ChangeInfo(PrimeProbe2Commands.Commands pCommand)
        {
            command = pCommand;
            // For an unmapped command the name is empty, so the message becomes " " followed by
            // the srChangedByProbe text.
            message = String.Format("{0} {1}", GetCommandName(pCommand), resources.GetString("srChangedByProbe"));
        }

        public PrimeProbe2Commands.Commands Command
        {
            get { return command; }
        }

        public string Message
        {
            get { return message; }
        }

        private static System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrimeProbe2Logger).Namespace + ".Language", System.Reflection.Assembly.GetExecutingAssembly());

    }

    /// <summary>
    /// Carries one progress instruction: the kind of update and its value as a string, including
    /// numbers.
    /// </summary>
    public class ProgressUpdate : EventArgs
    {
        public enum UpdateType
        {
            Text,
            Title,
            Footer,
            Value,
            Max,
            Step,
            Clear
        }
        /// <summary>
        /// Every helper first checks the delegate for null, so callers may pass an event that has
        /// no subscribers.
        /// </summary>
        public static void Step(ProgressUpdateEvent UpdateEvent, object sender)
        {
            if (UpdateEvent != null)
            {
                // A step is always sent as the text "1".
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Step, "1"));
            }
        }
        public static void SetValue(ProgressUpdateEvent UpdateEvent, object sender, int a_intValue)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Value, a_intValue.ToString()));
            }
        }
        public static void SetValue(ProgressUpdateEvent UpdateEvent, object sender, double a_dblValue)
        {
            if (UpdateEvent != null)
            {
                // "F2" formats with the current culture and two decimals, so 3.14159 becomes
                // "3.14" (or "3,14" under a comma culture).
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Value, a_dblValue.ToString("F2")));
            }
        }
        public static void SetMax(ProgressUpdateEvent UpdateEvent, object sender, int a_intMax)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Max, a_intMax.ToString()));
            }
        }
        public static void SetText(ProgressUpdateEvent UpdateEvent, object sender, string a_strText)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Text, a_strText));
            }
        }
        public static void SetTitle(ProgressUpdateEvent UpdateEvent, object sender, string a_strText)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Title, a_strText));
            }
        }
        public static void SetFooter(ProgressUpdateEvent UpdateEvent, object sender, string a_strText)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Footer, a_strText));
            }
        }

        private static void Clear(ProgressUpdateEvent UpdateEvent, object sender)
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(sender, new ProgressUpdate(UpdateType.Clear, ""));
            }
        }
        public string Value { get { return m_strValue; } }
        UpdateType m_UpdateType;
        public UpdateType Type { get { return m_UpdateType; } }
        private string m_strValue = "";
        public ProgressUpdate(UpdateType update, string strValue)
        {
            m_UpdateType = update;
            m_strValue = strValue;
        }


    }
    /// <summary>
    /// Holds the serial number extracted from a reply.
    /// </summary>
    public class SRNUMEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public string SerialNumber { get { return strSerialNumber; } }
        string strSerialNumber = string.Empty;

        /// <summary>
        /// Creates a new instance of the serial number event object.
        /// </summary>
        /// <param name="objLoggerResponseEventArgs">The object to copy.</param>
        public SRNUMEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs) : base(objLoggerResponseEventArgs) { }

        public void Clear()
        {
            strSerialNumber = string.Empty;
        }

        /// <summary>
        /// Converts the reply bytes to text with Logger.ArrayToString and takes the second
        /// space-separated token. A reply "X 123 Y" gives "123".
        /// </summary>
        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {

                string strSRNUM = Logger.ArrayToString(objLoggerResponseEventArgs.Response);

                string[] strInfo = strSRNUM.Split(' ');

                strSerialNumber = strInfo[1];

                return true;

            }
            catch
            {
                // A reply with fewer than two tokens throws on strInfo[1] and lands here; the
                // previous SerialNumber is kept.
                return false;
            }

        }
    }
    /// <summary>
    /// Holds alarms as "&lt;first&gt; &lt;second&gt;" strings built from pairs of comma-separated
    /// fields.
    /// </summary>
    public class AlarmEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        List<string> lstAlarms = new List<string>();
        public List<string> Alarms { get { return lstAlarms; } }

        public AlarmEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs) : base(objLoggerResponseEventArgs) { }


        /// <summary>
        /// Leaves Alarms unchanged, so each ParseResponse call appends to what earlier calls added.
        /// </summary>
        public void Clear()
        {
        }

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {

                // Replace removes every occurrence of "ALARM?" (built from the enum name), not
                // just a leading echo.
                string strCommand = PrimeProbe2Commands.Commands.ALARM.ToString() + "?";
                string strAlarm = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                strAlarm = strAlarm.Replace(strCommand, "");

                string[] strAlarmCount = strAlarm.Trim().Split(',');

                // The leading field must parse as an integer, or the catch returns false. The loop
                // bound comes from the field count, not from this number.
                int intAlarms = Convert.ToInt32(strAlarmCount[0]);

                // i++ inside the body plus the loop's own ++i consume two fields per pass, and the
                // bound Length - 1 guarantees i + 1 exists. With "2,A,B,C,D" (five fields) the
                // list gets "A B" then "C D". With "1,A,B,C" the unpaired "C" is dropped.
                for (int i = 1; i < strAlarmCount.Length - 1; i++)
                {
                    lstAlarms.Add(strAlarmCount[i++] + " " + strAlarmCount[i]);
                }
            }
            catch
            {
                // Pairs added before a failure stay in the list.
                return false;
            }


            return true;
        }
    }
    /// <summary>
    /// Keeps the COM port number for one logger family in the config file, using the family name as
    /// the section.
    /// </summary>
    public class UserProperties
    {

        private byte m_bytComPort = 1;
        string m_loggerFamily = "";
        /// <summary>
        /// Reads the "ComPort" byte, falling back to 1 when the file has none. The value is passed
        /// back through the ref parameter so the caller's port matches at once.
        /// </summary>
        public UserProperties(ref byte a_bytSerialPort, string loggerFamily)
        {
            Valmebex.Utilities.ConfigFile cf = new Valmebex.Utilities.ConfigFile();
            m_loggerFamily = loggerFamily;
            m_bytComPort = cf.GetByte(m_loggerFamily, "ComPort", m_bytComPort);
            a_bytSerialPort = m_bytComPort;
        }
        /// <summary>
        /// Writes whatever Comport holds, so set Comport before calling. Any exception from the
        /// config file makes it return false and leaves the ref argument untouched.
        /// </summary>
        public bool Save(ref byte a_bytSerialPort)
        {
            bool blnReturn = false;
            try
            {
                Valmebex.Utilities.ConfigFile cf = new Valmebex.Utilities.ConfigFile();
                cf.SetByte(m_loggerFamily, "ComPort", m_bytComPort);
                a_bytSerialPort = m_bytComPort;
                blnReturn = true;
            }
            catch
            {
            }
            return blnReturn;
        }
        public byte Comport { get { return m_bytComPort; } set { m_bytComPort = value; } }
    }
    /// <summary>
    /// Wraps one insertion position and shows it as localized text.
    /// </summary>
    public class SensorInsertion
    {
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(PrimeProbe2Logger).Namespace + ".Language", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// The numeric values are what SetSensorInsertionPosition sends to the probe, so they must
        /// not be renumbered.
        /// </summary>
        public enum Position
        {
            CentreLine = 1,
            OneEighthDiameter = 0,
            SevenEightsDiameter = 2
        };

        private Position m_ePosition = Position.CentreLine;

        public SensorInsertion(Position ePosition)
        {
            m_ePosition = ePosition;
        }

        /// <summary>
        /// Enum.GetValues sorts by underlying value, so the array order is OneEighthDiameter (0),
        /// CentreLine (1), SevenEightsDiameter (2), not declaration order.
        /// </summary>
        public static SensorInsertion[] GetPositions()
        {
            Position[] enumPositions = (Position[])Enum.GetValues(typeof(Position));
            SensorInsertion[] insertion = new SensorInsertion[enumPositions.Length];

            for (int i = 0; i < enumPositions.Length; ++i)
            {
                insertion[i] = new SensorInsertion(enumPositions[i]);
            }

            return insertion;
        }

        public Position Value
        {
            get { return m_ePosition; }
        }

        /// <summary>
        /// Exposes ToString as a property so list controls binding to Name show the localized text.
        /// </summary>
        public string Name
        {
            get { return ToString(); }
        }

        /// <summary>
        /// A value outside the three defined positions, such as one cast from an int, returns an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            string strName = "";

            switch (m_ePosition)
            {
                case Position.CentreLine:
                    strName = resourceManager.GetString("srCentreLine");
                    break;

                case Position.OneEighthDiameter:
                    strName = resourceManager.GetString("srOneEighthDiameter");
                    break;

                case Position.SevenEightsDiameter:
                    strName = resourceManager.GetString("srSevenEighthsDiameter");
                    break;
            }

            return strName;
        }
    }
}

// Stand-in for Valmebex.SerialComms: a serial port as an in-memory line to a device stand-in that
// is plugged into a COM port number, with the port settings, timeouts and enums that our files use.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Valmebex.SerialComms
{
    public enum BaudRate
    {
        B38400 = 38400
    }

    public enum Parity
    {
        None
    }

    public enum StopBits
    {
        One
    }

    public enum FlowControl
    {
        NONE
    }

    /// <summary>
    /// Thrown when no reply arrives within the port's timeout.
    /// </summary>
    public class SCTimeoutException : Exception
    {
        public SCTimeoutException(string strMessage)
            : base(strMessage)
        {
        }
    }

    /// <summary>
    /// Reached once the given number of milliseconds has passed since it was made.
    /// </summary>
    public class TimeoutFlag
    {
        private readonly DateTime m_dtEnd;

        public TimeoutFlag(int intMilliseconds)
        {
            m_dtEnd = DateTime.UtcNow.AddMilliseconds(intMilliseconds);
        }

        public bool TimeoutReached
        {
            get { return DateTime.UtcNow >= m_dtEnd; }
        }
    }

    /// <summary>
    /// A device at the far end of the line: takes the text that was sent and returns the text it
    /// sends back, empty when it stays silent.
    /// </summary>
    public interface ISerialDevice
    {
        string Receive(string strText);
    }

    public class SerialSettings
    {
        public byte Port { get; set; }
        public BaudRate BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public FlowControl FlowControl { get; set; }
    }

    public class SerialPort
    {
        private static readonly Dictionary<int, ISerialDevice> s_Devices = new Dictionary<int, ISerialDevice>();

        private readonly object m_objLock = new object();
        private readonly StringBuilder m_sbIncoming = new StringBuilder();
        private readonly SerialSettings m_Settings = new SerialSettings();
        private bool m_blnOpen;

        /// <summary>
        /// Plugs a device into a COM port number, replacing whatever was there.
        /// </summary>
        public static void PlugIn(int intPort, ISerialDevice device)
        {
            lock (s_Devices)
                s_Devices[intPort] = device;
        }

        public static void Unplug(int intPort)
        {
            lock (s_Devices)
                s_Devices.Remove(intPort);
        }

        public SerialSettings Settings { get { return m_Settings; } }
        /// <summary>
        /// How long a read waits for a reply, in milliseconds.
        /// </summary>
        public int TimeoutPeriod { get; set; } = 1000;
        public int SendDelay { get; set; }
        public int ReceiveDelay { get; set; }
        public string IncomingStringTerminator { get; set; } = "\r\n";
        public bool DeviceHasDuplexResponse { get; set; }

        public void SetUpConnection(BaudRate eBaudRate, Parity eParity, int intDataBits, StopBits eStopBits, FlowControl eFlowControl)
        {
            m_Settings.BaudRate = eBaudRate;
            m_Settings.Parity = eParity;
            m_Settings.DataBits = intDataBits;
            m_Settings.StopBits = eStopBits;
            m_Settings.FlowControl = eFlowControl;
        }

        public void Open()
        {
            m_blnOpen = true;
        }

        public void Close()
        {
            m_blnOpen = false;
            FlushPort();
        }

        /// <summary>
        /// Sends the text to the device plugged into the port; false when the port is closed or
        /// nothing is plugged in.
        /// </summary>
        public bool SendString(string strText)
        {
            ISerialDevice device;
            lock (s_Devices)
                s_Devices.TryGetValue(m_Settings.Port, out device);
            if (!m_blnOpen || device == null)
                return false;
            string strReply = device.Receive(strText);
            lock (m_objLock)
            {
                m_sbIncoming.Append(strReply);
                Monitor.PulseAll(m_objLock);
            }
            return true;
        }

        /// <summary>
        /// Returns the next text up to the terminator, without it.
        /// </summary>
        public string ReadString()
        {
            return Read(strIncoming => strIncoming.IndexOf(IncomingStringTerminator, StringComparison.Ordinal), IncomingStringTerminator.Length);
        }

        /// <summary>
        /// Returns up to intMax characters of what has arrived; with blnToTerminator, only the text
        /// before the terminator.
        /// </summary>
        public string ReadString(int intMax, bool blnToTerminator)
        {
            string strText = blnToTerminator ? ReadString() : Read(strIncoming => strIncoming.Length == 0 ? -1 : Math.Min(intMax, strIncoming.Length), 0);
            return strText.Length > intMax ? strText.Substring(0, intMax) : strText;
        }

        public void FlushPort()
        {
            lock (m_objLock)
                m_sbIncoming.Length = 0;
        }

        /// <summary>
        /// Waits up to TimeoutPeriod until findEnd gives the length of the text to take, then takes
        /// it and the intSkip characters after it.
        /// </summary>
        private string Read(Func<string, int> findEnd, int intSkip)
        {
            DateTime dtEnd = DateTime.UtcNow.AddMilliseconds(TimeoutPeriod);
            lock (m_objLock)
            {
                while (true)
                {
                    string strIncoming = m_sbIncoming.ToString();
                    int intLength = findEnd(strIncoming);
                    if (intLength >= 0)
                    {
                        m_sbIncoming.Remove(0, intLength + intSkip);
                        return strIncoming.Substring(0, intLength);
                    }
                    TimeSpan tsLeft = dtEnd - DateTime.UtcNow;
                    if (tsLeft <= TimeSpan.Zero)
                        throw new SCTimeoutException("No reply on COM" + m_Settings.Port);
                    Monitor.Wait(m_objLock, tsLeft);
                }
            }
        }
    }
}

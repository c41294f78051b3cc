using System.Threading;
using Stubs;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Valmebex.SerialComms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plugs stand-in probes into COM ports of their own and sets a logger on each, as the host does.
    /// </summary>
    internal static class Probes
    {
        public const string SERIAL = "100234";
        private static int s_intNextPort = 10;

        public static StandInProbe Compact(string strFirmware)
        {
            return new StandInProbe("ML 252", strFirmware, SERIAL, (int)SensorModel.PrimeMag);
        }

        public static StandInProbe Remote(string strFirmware)
        {
            return new StandInProbe("ML 250", strFirmware, SERIAL, (int)SensorModel.PrimeProbe2Remote);
        }

        /// <summary>
        /// A logger on a new port, with the probe plugged into it unless the probe is null.
        /// </summary>
        public static PrimeProbe2Logger Plug(StandInProbe probe)
        {
            byte bytPort = (byte)Interlocked.Increment(ref s_intNextPort);
            if (probe != null)
                SerialPort.PlugIn(bytPort, probe);
            PrimeProbe2Logger logger = new PrimeProbe2Logger(CommsType.LOGGERCOMMS);
            logger.SerialPort.Settings.Port = bytPort;
            return logger;
        }

        public static PrimeProbe2Logger Connected(StandInProbe probe)
        {
            PrimeProbe2Logger logger = Plug(probe);
            Assert.True(logger.Connect(null, logger.SerialPort.Settings.Port));
            return logger;
        }

        /// <summary>
        /// Writes settings straight into the probe, as its own keypad would.
        /// </summary>
        public static void Set(StandInProbe probe, params string[] arAssignments)
        {
            foreach (string strAssignment in arAssignments)
                Assert.EndsWith("0:OK\r\n", probe.Receive(strAssignment + "\r\n"));
        }
    }
}

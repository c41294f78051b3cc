// Stand-in for the Prime Probe 2 hardware: a device for the SerialPort stand-in that keeps every
// setting the driver's commands address and answers each command line as the probe does. Model,
// firmware, serial number and sensor model code are chosen when it is made.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Valmebex.Measure;
using Valmebex.SerialComms;

namespace Stubs
{
    public class StandInProbe : ISerialDevice
    {
        private const string OK = "0:OK";
        private const string CMD_ERR = "1:CMD ERR";
        private static readonly string[] s_arOutputNames = { "OFF", "SIGN", "RANGE", "MAX AL FWD", "MAX AL REV", "MAX AL",
            "MIN AL FWD", "MIN AL REV", "MIN AL", "MAX MIN", "EMPTY PIPE", "OVERFLOW", "HW ALARM", "EXT COMM", "PULSE FWD", "PULSE REV", "PULSE" };
        private static readonly string[] s_arLanguageNames = { "ENGLISH", "ITALIAN", "FRENCH", "SPANISH" };
        private static readonly string[] s_arProfileNames = { "24/7 Power", "Smart", "Average", "Max Life" };
        // The totaliser reads and their resets, in the order of Totals.
        private static readonly string[] s_arTotalisers = { "VTTPV", "VTPPV", "VTTNV", "VTPNV" };
        private static readonly string[] s_arResets = { "VTTPR", "VTPPR", "VTTNR", "VTPNR" };

        private readonly string m_strModel;
        private readonly string m_strFirmware;
        private readonly string m_strSerialNumber;
        private readonly int m_intSensorModel;
        private readonly StringBuilder m_sbLine = new StringBuilder();
        private DateTime m_dtTotalised = DateTime.UtcNow;

        // The settings that commands write and read, by command name, as the text last written.
        private readonly Dictionary<string, string> m_Settings = new Dictionary<string, string>
        {
            { "PDIMV", "100" }, { "SIPOS", "1" }, { "EPDEN", "0" }, { "EPDCC", "0" }, { "SZPCC", "0" }, { "SZPCR", "0" },
            { "FRFS1", "56.55" }, { "CH1PV", "10" }, { "CH2PV", "10" }, { "FRMUT", "0" }, { "FRMUV", "0" }, { "VTMUT", "0" },
            { "VTMUV", "0" }, { "VTDPP", "2" }, { "CH1PT", "16" }, { "CH2PT", "16" }, { "MFTCV", "5" }, { "MFCUT", "0.5" },
            { "MFSKT", "10" }, { "ENSST", "15" }, { "ENSVE", "1" }, { "ENSSN", "2" }, { "OUT1F", "14" }, { "OUT2F", "0" },
            { "LLANG", "0" }, { "CFFKP", "0.8439" }, { "CFFKI", "1.1376" }, { "MPROF", "3" }, { "RSVDM", "0-32-2.000-mm" },
            { "VTTPR", "0" }, { "VTPPR", "0" }, { "VTTNR", "0" }, { "VTPNR", "0" }
        };

        /// <param name="strModel">"ML 252" for the compact probe, "ML 250" for the remote one.</param>
        /// <param name="strFirmware">The firmware version, such as "3.40".</param>
        public StandInProbe(string strModel, string strFirmware, string strSerialNumber, int intSensorModel)
        {
            m_strModel = strModel;
            m_strFirmware = strFirmware;
            m_strSerialNumber = strSerialNumber;
            m_intSensorModel = intSensorModel;
            BatteryLevels = new List<int> { 95, 90 };
            BatteryMode = 1;
            Alarms = new List<string>();
            Received = new List<string>();
            Totals = new double[4];
        }

        /// <summary>
        /// The velocity of the water through the pipe, in m/s; negative for reverse flow.
        /// </summary>
        public double FlowVelocity { get; set; }
        /// <summary>
        /// Positive total, positive partial, negative total and negative partial volume, in litres.
        /// </summary>
        public double[] Totals { get; private set; }
        /// <summary>
        /// Active alarms, each as "code,text".
        /// </summary>
        public List<string> Alarms { get; private set; }
        public int BatteryMode { get; set; }
        public List<int> BatteryLevels { get; private set; }
        /// <summary>
        /// Every command line received, in order.
        /// </summary>
        public List<string> Received { get; private set; }

        /// <summary>
        /// Collects text up to each CR LF and answers every non-empty line with the line as received
        /// and then its data, each ended by CR LF.
        /// </summary>
        public string Receive(string strText)
        {
            StringBuilder sbReply = new StringBuilder();
            m_sbLine.Append(strText);
            string strBuffer = m_sbLine.ToString();
            int intEnd;
            while ((intEnd = strBuffer.IndexOf("\r\n", StringComparison.Ordinal)) >= 0)
            {
                string strLine = strBuffer.Substring(0, intEnd);
                strBuffer = strBuffer.Substring(intEnd + 2);
                if (strLine.Length > 0)
                {
                    Received.Add(strLine);
                    sbReply.Append(strLine).Append("\r\n").Append(Answer(strLine)).Append("\r\n");
                }
            }
            m_sbLine.Length = 0;
            m_sbLine.Append(strBuffer);
            return sbReply.ToString();
        }

        private string Answer(string strLine)
        {
            Totalise();
            if (strLine.EndsWith("?"))
                return Read(strLine.Substring(0, strLine.Length - 1)) ?? CMD_ERR;

            // A protected write comes as "ACODE=code,NAME=value".
            if (strLine.StartsWith("ACODE="))
                strLine = strLine.Substring(strLine.IndexOf(',') + 1);
            int intEquals = strLine.IndexOf('=');
            if (intEquals < 0)
                return CMD_ERR;
            string strName = strLine.Substring(0, intEquals);
            if (!m_Settings.ContainsKey(strName))
                return CMD_ERR;
            m_Settings[strName] = strLine.Substring(intEquals + 1);
            int intReset = Array.IndexOf(s_arResets, strName);
            if (intReset >= 0)
                Totals[intReset] = 0;
            return OK;
        }

        /// <summary>
        /// The data of a query, or null for a name the probe does not know.
        /// </summary>
        private string Read(string strName)
        {
            int intTotaliser = Array.IndexOf(s_arTotalisers, strName);
            if (intTotaliser >= 0)
            {
                Unit volume = VolumeUnit.GetUnit((VolumeUnit.Units)Code("VTMUV"));
                return volume.Abreviation + "," + Format(VolumeUnit.GetUnit(VolumeUnit.Units.Litres).ConvertTo(Totals[intTotaliser], volume));
            }
            switch (strName)
            {
                case "MODSV":
                    return string.Format("{0} VER.{1} Jan 15 2010", m_strModel, m_strFirmware);
                case "SRNUM":
                    return m_strSerialNumber;
                case "SMODL":
                    return m_intSensorModel.ToString(CultureInfo.InvariantCulture);
                case "FRVTU":
                    Unit flow = FlowUnit.GetUnit((FlowUnit.Units)Code("FRMUV"));
                    return flow.Abreviation + "," + Format(FlowUnit.GetUnit(FlowUnit.Units.LitresPerSec).ConvertTo(LitresPerSecond(), flow));
                case "ALARM":
                    return Alarms.Count + (Alarms.Count > 0 ? "," + string.Join(",", Alarms) : "");
                case "BATTS":
                    return BatteryMode + "," + string.Concat(BatteryLevels.ConvertAll(l => l + ","));
                case "EPDEN":
                case "ENSVE":
                    return Code(strName) == 1 ? "1:ON" : "0:OFF";
                case "FRMUV":
                    return Code(strName) + ":" + FlowUnit.GetUnit((FlowUnit.Units)Code(strName)).Abreviation;
                case "VTMUV":
                    return Code(strName) + ":" + VolumeUnit.GetUnit((VolumeUnit.Units)Code(strName)).Abreviation;
                case "CH1PT":
                case "CH2PT":
                    return m_Settings[strName] + " ms";
                case "OUT1F":
                case "OUT2F":
                    return Code(strName) + ":" + s_arOutputNames[Code(strName)];
                case "LLANG":
                    return Code(strName) + ":" + s_arLanguageNames[Code(strName)];
                case "MPROF":
                    return Code(strName) + ":" + s_arProfileNames[Code(strName)];
            }
            string strValue;
            return m_Settings.TryGetValue(strName, out strValue) ? strValue : null;
        }

        private int Code(string strName)
        {
            return int.Parse(m_Settings[strName], CultureInfo.InvariantCulture);
        }

        private static string Format(double dblValue)
        {
            return dblValue.ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The flow through the pipe of the stored diameter (mm), in l/s.
        /// </summary>
        private double LitresPerSecond()
        {
            double dblRadius = double.Parse(m_Settings["PDIMV"], CultureInfo.InvariantCulture) / 2000.0;
            return Math.PI * dblRadius * dblRadius * FlowVelocity * 1000.0;
        }

        /// <summary>
        /// Adds the volume that has flowed since the last call to the totals of its direction.
        /// </summary>
        private void Totalise()
        {
            DateTime dtNow = DateTime.UtcNow;
            double dblLitres = LitresPerSecond() * (dtNow - m_dtTotalised).TotalSeconds;
            m_dtTotalised = dtNow;
            int intFirst = dblLitres >= 0 ? 0 : 2;
            Totals[intFirst] += Math.Abs(dblLitres);
            Totals[intFirst + 1] += Math.Abs(dblLitres);
        }
    }
}

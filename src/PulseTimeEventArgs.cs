/*
 * Reads a pulse duration from a logger reply in one of two forms. The query form is "CH<digit>PT?
 * value [unit]"; the assignment form is "CH<digit>PT=value [unit] ", optionally followed by
 * "<number>:<word>". The value becomes a Duration through PulseDuration.GetUnit, with "ms" assumed
 * when no unit is given. Only the assignment form can carry a numeric return code, which is cast
 * straight to ReturnCodes.Codes and sets IsReturnCode.
 */
using System;
using Valmebex.Measure;

namespace Valmebex.Logger.PrimeProbe2
{
    /// <summary>
    /// Summary description for PulseTimeEventArgs.
    /// </summary>
    public class PulseTimeEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public PulseTimeEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }

        #region ILoggerResponseEventArgs Members

        private string m_strResponse = "";
        /// <summary>
        /// Neither pattern is anchored, so the match may start anywhere in the reply. A unit may
        /// follow the number with or without a space, e.g. "CH1PT? 5ms" gives value 5 and unit ms.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_QueryRegex = new System.Text.RegularExpressions.Regex(@"CH\dPT\? (?<value>\d+(?:\.\d+)?)( ?(?<unit>\w+))?");
        /// <summary>
        /// A space after the value or unit is required. For "CH1PT=5 ms 0:OK" the value is 5, the
        /// unit ms and the error code 0. For "CH1PT=5 0:OK" the unit group backtracks away, and 0
        /// is still read as the error code.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_AssignmentRegex = new System.Text.RegularExpressions.Regex(@"CH\dPT\=(?<value>\d+(?:\.\d+)?)( ?(?<unit>\w+))? (?:(?<errorcode>\d+):\w+)?");

        public Duration Value
        {
            get
            {
                return m_Value;
            }
        }
        /// <summary>
        /// Starts at a zero duration, so Value is not null before a successful parse.
        /// </summary>
        Duration m_Value = PulseDuration.GetUnit(0);

        public ReturnCodes ReturnCode
        {
            get
            {
                return m_ReturnCode;
            }
        }
        ReturnCodes m_ReturnCode;

        public bool IsReturnCode
        {
            get
            {
                return m_blnIsReturnCode;
            }
        }
        bool m_blnIsReturnCode;

        /// <summary>
        /// Returns false on any exception, for a reply that matches neither form, or when no pulse
        /// value could be built; in the last case the value is reset to zero.
        /// </summary>
        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                string s = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                m_strResponse = s;

                System.Text.RegularExpressions.Match match = m_QueryRegex.Match(s);
                if (match.Success)
                {
                    string unit = match.Groups["unit"].Success ? match.Groups["unit"].Value : "ms";
                    // The query value goes through float.Parse before formatting, so it is
                    // rewritten in the current culture's number format. The assignment branch
                    // formats the matched text as it is.
                    m_Value = PulseDuration.GetUnit(String.Format("{0} {1}", float.Parse(match.Groups["value"].Value), unit));
                }
                else if ((match = m_AssignmentRegex.Match(s)).Success)
                {
                    string unit = match.Groups["unit"].Success ? match.Groups["unit"].Value : "ms";
                    m_Value = PulseDuration.GetUnit(String.Format("{0} {1}", match.Groups["value"], unit));

                    if (match.Groups["errorcode"].Success)
                    {
                        // The number is cast to Codes by its position in the enum, so 0 is OK and
                        // 10 is UNKNOWN. A query reply never sets ReturnCode, which on a fresh
                        // object stays null.
                        m_ReturnCode = new ReturnCodes((ReturnCodes.Codes)System.Convert.ToInt32(match.Groups["errorcode"].Value));
                        m_blnIsReturnCode = true;
                    }
                }
                else
                    return false;
                if (m_Value == null)
                {
                    m_Value = PulseDuration.GetUnit(0);
                    return false;
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        public void Clear()
        {
        }

        #endregion
    }
}

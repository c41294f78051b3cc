/*
 * Reads battery levels from the logger's reply to a battery query and exposes them as a list of
 * integers. ParseResponse converts the response bytes to text, strips the query echo, and keeps
 * the numeric fields that lie between the leading mode field and the final field.
 */
using System;
using System.Collections.Generic;

namespace Valmebex.Logger.PrimeProbe2
{
    public class BatteryStatusEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public BatteryStatusEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        /// <summary>
        /// ParseResponse appends levels and Clear leaves them in place, so a reused instance holds
        /// the levels of every successful parse.
        /// </summary>
        private List<int> m_Batteries = new List<int>();
        public List<int> Batteries { get { return m_Batteries; } }
        #region ILoggerResponseEventArgs Members
        public void Clear()
        {
        }
        /// <summary>
        /// Command: BATT?
        /// Response: BATTS? mode,batt1,batt2,...,cr
        /// batt1=1st-battery-level, 0 … 100
        /// batt2=2nd-battery-level, 0 … 100
        /// … up to 6.
        /// </summary>
        /// <param name="objLoggerResponseEventArgs"></param>
        /// <param name="objLogger"></param>
        /// <returns></returns>
        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                string strBATTS = PrimeProbe2Commands.Commands.BATTS + "?";// "BATTS?";
                string strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                strResponse = strResponse.Replace(strBATTS, "");
                string[] strParts = strResponse.Trim().Split(new char[] { ',' });
                // Example: "2,55,90," splits into "2", "55", "90" and "". The loop runs i = 1 to 2
                // and adds 55 and 90, skipping the mode and the last token. A non-numeric field
                // throws, so false is returned with the earlier levels already added.
                for (int i = 1; i <= strParts.Length-2; ++i)
                    m_Batteries.Add(Convert.ToInt32(strParts[i]));
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}

/*
 * Decodes a reply to an output-function query of the form "prefix index:text". The text after the
 * colon is parsed as a return code first. If it parses as UNKNOWN or OFF, the reply is taken as an
 * output setting and the index after the space becomes an Outputs function. Otherwise the reply is
 * treated as a device return code.
 */
using System;
using Valmebex.Common;

namespace Valmebex.Logger.PrimeProbe2
{
    public class OutputEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        #region Construction
        public OutputEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #endregion Construction

        #region Variable definitions
        private Outputs m_OutputValue;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        private string m_strResponse = "";
        #endregion Variable definitions

        #region Properties
        public Outputs Value
        {
            get { return m_OutputValue; }
        }
        public ReturnCodes ReturnCode
        {
            get { return m_ReturnCode; }
        }
        public bool IsReturnCode
        {
            get { return m_blnIsReturnCode; }
        }
        #endregion Properties

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                string strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                m_strResponse = strResponse;
                string[] strParts = strResponse.Split(new char[] { ':' });
                if (strParts.Length == 2)
                {
                    // ReturnCode is assigned on both paths, so callers must read IsReturnCode, not
                    // ReturnCode alone, to tell a setting from a return code.
                    m_ReturnCode = ReturnCodes.Parse(strParts[1]);
                    // Only these two results lead to a setting. Any other parsed code marks the
                    // reply as a return code and leaves Value unset.
                    if (m_ReturnCode.returnCode == ReturnCodes.Codes.UNKNOWN ||
                        m_ReturnCode.returnCode == ReturnCodes.Codes.OFF)
                    {
                        String[] parts = strParts[0].Split(new char[] { ' ' });
                        // The part before the colon needs exactly two space-separated tokens;
                        // otherwise false is returned, with ReturnCode already set.
                        if (parts.Length == 2)
                        {
                            // An index outside 0 to 16, such as 20, still yields an Outputs, but
                            // its Description is empty.
                            m_OutputValue = new Outputs((Outputs.Function)Convert.ToInt32(parts[1]));
                        }
                        else
                            return false;
                    }
                    else
                        m_blnIsReturnCode = true;
                }
                else
                    return false;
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
    }
}

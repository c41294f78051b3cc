/*
 * Interprets a logger reply of two space-separated tokens as either an integer value or a device
 * return code. It decides by whether the second token consists only of decimal digits. Value stays
 * int.MinValue until a value reply has been parsed, so callers should check ParseResponse's result
 * and IsReturnCode before reading it.
 */
using System;

namespace Valmebex.Logger.PrimeProbe2
{
    public class IntEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        #region Construction
        public IntEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #endregion Construction

        #region Variable definitions
        /// <summary>
        /// int.MinValue marks that no value was parsed; a return-code reply or a failed parse
        /// leaves it unchanged.
        /// </summary>
        private int m_intValue = int.MinValue;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        #endregion Variable definitions

        #region Properties
        public int Value { get { return m_intValue; } }
        public ReturnCodes ReturnCode { get { return m_ReturnCode; } }
        public bool IsReturnCode { get { return m_blnIsReturnCode; } }
        #endregion Properties

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                string strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                string[] strParts = strResponse.Split(new char[] { ' ' });
                if (strParts.Length == 2)
                {
                    string strInfo = strParts[1];
                    foreach (char ch in strInfo)
                    {
                        // Only digits count as a value, so a signed "-5" is treated as a return
                        // code. It has no colon, so the whole token gives code -5.
                        if (!Char.IsDigit(ch))
                        {
                            m_blnIsReturnCode = true;
                            break;
                        }
                    }
                    if (m_blnIsReturnCode)
                    {
                        string[] strParts2 = strParts[1].Split(new char[] { ':' });
                        m_ReturnCode = new ReturnCodes((ReturnCodes.Codes)Convert.ToInt32(strParts2[0]));
                    }
                    else
                        m_intValue = Convert.ToInt32(strParts[1]);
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

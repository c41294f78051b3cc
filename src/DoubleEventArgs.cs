/*
 * Interprets a logger reply as either a floating-point value or a device return code.
 * ParseResponse takes the second space-separated token and scans its characters. If every
 * character is numeric, the token is converted with the LanguageConversion number format;
 * otherwise the digits before a colon become a ReturnCodes. Callers read IsReturnCode to know
 * whether Value or ReturnCode holds the result.
 */
using System;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.PrimeProbe2
{
    public class DoubleEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        #region Construction
        public DoubleEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #endregion Construction

        #region Variable definitions
        private double m_dblValue;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        private string m_strResponse = "";
        #endregion Variable definitions

        #region Properties
        public double Value { get { return m_dblValue; } }
        public ReturnCodes ReturnCode { get { return m_ReturnCode; } }
        public bool IsReturnCode { get { return m_blnIsReturnCode; } }
        #endregion Properties

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                LanguageConversion objLanguage = new LanguageConversion();
                string strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                m_strResponse = strResponse;
                char[] szSpace = new char[] { ' ' };
                string[] strParts = strResponse.Split(szSpace);
                // Two or three space-separated tokens are accepted and only the second is read.
                // Any other count returns false.
                if (strParts.Length == 2 || strParts.Length == 3)
                {
                    string strInfo = strParts[1];
                    foreach (char ch in strInfo)
                    {
                        // Digits, '.', a sign and an exponent count as a value, so a comma decimal
                        // separator or a colon makes the reply a return code.
                        if (!Char.IsDigit(ch) && ".+-Ee".IndexOf(ch) < 0)
                        {
                            m_blnIsReturnCode = true;
                            break;
                        }
                    }
                    if (m_blnIsReturnCode)
                    {
                        string[] strParts2 = strParts[1].Split(new char[] { ':' });
                        // Example: a token "3:text" splits at the colon and gives code 3. If there
                        // are no digits before the colon, Convert.ToInt32 throws and false is
                        // returned.
                        m_ReturnCode = new ReturnCodes((ReturnCodes.Codes)Convert.ToInt32(strParts2[0]));
                    }
                    else
                        m_dblValue = Convert.ToDouble(strParts[1], objLanguage.NumberFormat);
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

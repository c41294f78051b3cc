/*
 * Reads a language setting from a logger reply, keeping the raw text in m_strResponse. The reply
 * is split at the colon. If ReturnCodes.Parse recognizes the text after the colon, the reply is
 * marked as a status code. Otherwise the reply carries data, and the second space-separated token
 * before the colon is the numeric language.
 */
using System;
using Valmebex.Measure;

namespace Valmebex.Logger.PrimeProbe2
{
	/// <summary>
	/// Summary description for LanguageEventArgs.
	/// </summary>
	public class LanguageEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
	{
        
		#region ILoggerResponseEventArgs Members
        public LanguageEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
		{
		}

        private string m_strResponse = "";

        public Languages Value
        {
            get
            {
                return m_Language;
            }
        }
        private Languages m_Language;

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
        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                string s = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                m_strResponse = s;
                string[] values = s.Split(':');

                // Exactly one colon is required: "A 2:B" splits into "A 2" and "B", while a reply
                // with no colon or two colons returns false.
                if (values.Length == 2)
                {
                    m_ReturnCode = ReturnCodes.Parse(values[1]);

                    // UNKNOWN here means the text after the colon was not a code, so the part
                    // before it is read as data.
                    if (m_ReturnCode.returnCode == ReturnCodes.Codes.UNKNOWN)
                    {
                        string[] parts = values[0].Split(' ');
                        if (parts.Length == 2)
                        {
                            // For "A 2:B" this casts 2 to Languages.Language. A non-numeric token
                            // makes Convert.ToInt32 throw, which the catch turns into false.
                            m_Language = new Languages((Languages.Language)System.Convert.ToInt32(parts[1]));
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

        public void  Clear()
		{
		}
		#endregion

    }
}

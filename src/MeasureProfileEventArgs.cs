/*
 * Decodes a reply to a measurement-profile query of the form "prefix index:text". The index after
 * the space selects a MeasureProfile. The reply counts as a profile when that profile's localised
 * Name equals the text after the colon; otherwise the index is stored as a device return code. The
 * class is visible only inside its assembly.
 */
using System;
using Valmebex.Common;

namespace Valmebex.Logger.PrimeProbe2
{
    class MeasureProfileEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        #region Construction
        public MeasureProfileEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #endregion Construction

        #region Variable definitions
        private MeasureProfile m_MeasureProfileValue;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        private string m_strResponse = "";
        #endregion Variable definitions

        #region Properties
        public MeasureProfile Value
        {
            get { return m_MeasureProfileValue; }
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
                // Exactly one colon is required; anything else returns false.
                if (strParts.Length == 2)
                {
                    string strInfo = strParts[1];
                    int intIndex = -1;
                    string[] strMidParts = strParts[0].Split(new char[] { ' ' });
                    // With no index, -1 is used, which MeasureProfile turns into MaxLife. The
                    // reply is then a profile only if its text equals the MaxLife name; otherwise
                    // return code -1 is stored.
                    if (strMidParts.Length == 2)
                        intIndex = Convert.ToInt32(strMidParts[1]);
                    m_MeasureProfileValue = new MeasureProfile(intIndex);
                    // This is an exact, case-sensitive comparison with a culture-dependent
                    // resource string. For example, index 2 matches only when the text equals the
                    // Average name for the current UI culture.
                    if (m_MeasureProfileValue.Name == strInfo)
                        m_blnIsReturnCode = false;
                    else
                    {
                        // Value still holds the constructed profile on this path.
                        m_ReturnCode = new ReturnCodes((ReturnCodes.Codes)intIndex);
                        m_blnIsReturnCode = true;
                    }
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
            // Only the profile is reset; the return-code fields keep their last values.
            this.m_MeasureProfileValue = null;
        }
    }
}

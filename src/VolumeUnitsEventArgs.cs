/*
 * Decodes a reply to a volume-unit query of the form "prefix index:text". The index after the
 * space selects a volume unit. The reply is a unit setting when that unit's abbreviation equals
 * the text after the colon; otherwise the same index is stored as a device return code.
 * IsReturnCode tells the caller which property holds the result.
 */
using System;

namespace Valmebex.Logger.PrimeProbe2
{
    public class VolumeUnitsEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        #region Construction
        public VolumeUnitsEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #endregion Construction

        #region Variable definitions
        private Measure.Unit m_MeasureValue;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        private string m_strResponse = "";
        #endregion Variable definitions

        #region Properties
        public Measure.Unit Value
        {
            get { return m_MeasureValue; }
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
                // Replies without exactly one colon return false.
                if (strParts.Length == 2)
                {
                    string strInfo = strParts[1];
                    int intIndex = -1;
                    string[] strMidParts = strParts[0].Split(new char[] { ' ' });
                    // When the part before the colon is not exactly two tokens, -1 is looked up
                    // and, on a mismatch, becomes the return code.
                    if (strMidParts.Length == 2)
                        intIndex = Convert.ToInt32(strMidParts[1]);
                    m_MeasureValue = Measure.VolumeUnit.GetUnit((Measure.VolumeUnit.Units)intIndex);
                    // This is an exact, case-sensitive match, so an abbreviation followed by a
                    // space or a line end makes the reply a return code instead.
                    if (m_MeasureValue.Abreviation == strInfo)
                        m_blnIsReturnCode = false;
                    else
                    {
                        // Value still refers to the looked-up unit on this path.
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
            // Only the unit is cleared; the return-code fields stay as they were.
            this.m_MeasureValue = null;
        }
    }
}

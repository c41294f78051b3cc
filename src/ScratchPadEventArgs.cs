/*
 * Holds several logger settings read from one reply: flow units, a logger type stored as the
 * maximum output frequency, a velocity, and pipe-diameter display units. The constructor fills
 * defaults so the properties can be read before any reply is parsed, and the setters let callers
 * change the values. ParseResponse either records a device return code or splits the second token
 * on '-' into four fields read in a fixed order.
 */
using System;
using Valmebex.Logger;
using Valmebex.Measure;
using PrimeWorks.CommonData;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.PrimeProbe2
{
    public class ScratchPadEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public ScratchPadEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
            // Defaults are GPM flow units, an ISOIL logger type and the DEFAULT_VELOCITY
            // initialiser below; the pipe-diameter units are not set here.
            m_FlowUnits = FlowUnit.GetUnit(FlowUnit.Units.GPM);
            m_MaximumOutputFrequency = new LoggerType(LoggerInfo.eType.ISOIL);
        }
        #region Variable definitions
        private Unit m_FlowUnits;
        private LoggerType m_MaximumOutputFrequency;
        private double m_Velocity = PP2Properties.DEFAULT_VELOCITY;
        private DataUnitsType m_PipeDiameterDisplayUnits;
        private ReturnCodes m_ReturnCode;
        private bool m_blnIsReturnCode = false;
        private string m_strResponse = "";
        #endregion Variable definitions

        #region Properties
        public Unit FlowUnits
        {
            get { return m_FlowUnits; }
            set { m_FlowUnits = value; }
        }
        public LoggerType MaximumOutputFrequency
        {
            get { return m_MaximumOutputFrequency; }
            set { m_MaximumOutputFrequency = value; }
        }
        public double Velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }
        public ReturnCodes ReturnCode
        {
            get { return m_ReturnCode; }
        }
        public bool IsReturnCode
        {
            get { return m_blnIsReturnCode; }
        }
        public PrimeWorks.CommonData.DataUnitsType PipeDiameterDisplayUnits
        {
            get { return m_PipeDiameterDisplayUnits; }
            set { m_PipeDiameterDisplayUnits = value; }
        }
        #endregion Properties
        //Uses ScratchPad Command
        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            try
            {
                m_strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                LanguageConversion objLangConversion = new LanguageConversion();
                string[] strSplit = m_strResponse.Split(new char[] { ' ' });
                // Exactly two space-separated tokens are needed; any other count returns false.
                if (strSplit.Length == 2)
                {
                    // A colon anywhere in the token marks a return code, read from the digits
                    // before the first colon; for example, "5:text" gives code 5. The settings
                    // keep their earlier values.
                    if (strSplit[1].Contains(":"))
                    {
                        string[] strParts = strSplit[1].Split(new char[] { ':' });
                        m_ReturnCode = new ReturnCodes((ReturnCodes.Codes)Convert.ToInt32(strParts[0]));
                        m_blnIsReturnCode = true;
                    }
                    else
                    {
                        // Fields are read by position: flow-unit index, logger-type number,
                        // velocity, pipe-diameter units. Example: "2-1-3.5-0" sets unit 2, logger
                        // type 1, velocity 3.5 (when '.' is the format's decimal separator) and
                        // units parsed from "0". Doubled dashes are skipped, so later fields move
                        // forward.
                        string[] strResponses = strSplit[1].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        int i = 0;
                        // With fewer than four fields, the first missing index throws and false is
                        // returned, but the fields before it are already stored.
                        m_FlowUnits = FlowUnit.GetUnit((FlowUnit.Units)Convert.ToInt32(strResponses[i++]));
                        m_MaximumOutputFrequency = new LoggerType(Convert.ToInt32(strResponses[i++]));
                        double dbVal = 0;
                        // AllowDecimalPoint permits no sign, thousands separator or surrounding
                        // whitespace. If the text fails to parse, the earlier velocity is kept and
                        // parsing continues.
                        if (double.TryParse(strResponses[i++], System.Globalization.NumberStyles.AllowDecimalPoint, objLangConversion.NumberFormat, out dbVal))
                        {
                            m_Velocity = dbVal;
                        }
                        m_PipeDiameterDisplayUnits = new DataUnitsType(DataUnitsType.Parse(strResponses[i++]));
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
            // Clear resets flow units, logger type and velocity, but not the pipe-diameter units
            // or the return-code fields.
            this.m_FlowUnits = null;
            this.m_MaximumOutputFrequency = null;
            this.m_Velocity = 0;
        }
    }
}

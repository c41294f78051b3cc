/*
 * Reads a flow reading of the form "label units,value" from a logger reply and exposes the units
 * text and the numeric value separately. ToString joins them back as value, then units.
 */
using System;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.PrimeProbe2
{
    public class FlowRateEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public FlowRateEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        private string units;
        private double dblValue;
        #region ILoggerResponseEventArgs Members

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            // A reply without a space or a comma returns false.
            try
            {
                LanguageConversion objLangConversion = new LanguageConversion();
                string strData = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
                string[] items = strData.Split(new char[] { ' ' });// Flow: XXX,ZZZZZZZZ
                // Example: for "Flow: GPM,12.5" the second space token is "GPM,12.5", giving units
                // "GPM" and value 12.5. A doubled space makes items[1] empty, so unitAndValue[1]
                // throws and false is returned.
                string[] unitAndValue = items[1].Split(new char[] { ',' });
                units = unitAndValue[0];
                dblValue = Convert.ToDouble(unitAndValue[1], objLangConversion.NumberFormat);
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

        public string CurrentUnits { get { return units; } }
        public double CurrentValue { get { return dblValue; } }
        public override string ToString()
        {
            // dblValue.ToString formats with the current culture, unlike the parse, which uses the
            // LanguageConversion number format.
            return dblValue.ToString() + " " + units;
        }
    }
}

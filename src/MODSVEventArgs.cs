/*
 * Parses a logger identification reply into a type string, a Version and a version date.
 * ParseResponse splits on runs of spaces and joins two tokens for the type. It strips a "VER."
 * prefix for the version and returns whether the date could be parsed.
 */
using System;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.PrimeProbe2
{
    public class MODSVEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
    {
        public MODSVEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
            : base(objLoggerResponseEventArgs)
        {
        }
        #region ILoggerResponseEventArgs Members

        public void Clear()
        {
        }

        public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
        {
            string strResponse = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
            LanguageConversion objLanguageConversion = new LanguageConversion();
            // Expects at least seven tokens: the type is tokens 1 and 2 joined, the version is
            // token 3, and the date is tokens 4 to 6. Fewer tokens return false.
            string[] strParts = strResponse.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (strParts.Length < 7)
                return false;

            // The two tokens are joined with no space between them; for example, "AB" and "12"
            // give "AB12".
            strLoggerType = strParts[1] + strParts[2];
            try
            {
                // Example: "VER.1.2" becomes Version 1.2. A parse failure is swallowed and leaves
                // the previous version, which is initially 0.0.
                m_Version = new Version(strParts[3].Replace("VER.", ""));
            }
            catch
            {
            }
            // The date text joins tokens 5, 4 and 6 in that order, with no separators, and is read
            // with the LanguageConversion date format. On failure TryParse stores
            // DateTime.MinValue and false is returned, even though the type and version are
            // already set.
            return DateTime.TryParse(strParts[5] + strParts[4] + strParts[6], objLanguageConversion.DateTimeFormat, System.Globalization.DateTimeStyles.None, out  dtVersion);
        }

        private string strLoggerType = "";
        private Version m_Version = new Version();
        public string LoggerType { get { return strLoggerType; } }
        public Version Version { get { return m_Version; } }
        private DateTime dtVersion = DateTime.MinValue;
        public DateTime VersionDate { get { return dtVersion; } }

        #endregion
    }
}

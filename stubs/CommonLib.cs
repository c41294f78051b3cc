// Stand-in for PrimeWorks.CommonLib: the number and date formats of the probe's text protocol.
using System.Globalization;

namespace PrimeWorks.CommonLib
{
    /// <summary>
    /// The protocol writes numbers with '.' decimals and English dates, whatever the PC's culture.
    /// </summary>
    public class LanguageConversion
    {
        public NumberFormatInfo NumberFormat
        {
            get { return CultureInfo.InvariantCulture.NumberFormat; }
        }

        public DateTimeFormatInfo DateTimeFormat
        {
            get { return CultureInfo.InvariantCulture.DateTimeFormat; }
        }
    }
}

// Stand-in for PrimeWorks.CommonData: the data units that our files name, their short texts and
// conversions between units of one kind.
using System;

namespace PrimeWorks.CommonData
{
    public enum DataUnitsEnum
    {
        Millimetres,
        Inches,
        MetresPerSecond,
        MillimetresPerSecond
    }

    public class DataUnitsType
    {
        // Short text and size in the base unit of the kind (metres, metres per second), by enum value.
        private static readonly string[] s_arShortDescriptions = { "mm", "in", "m/s", "mm/s" };
        private static readonly double[] s_arBaseFactors = { 0.001, 0.0254, 1.0, 0.001 };

        private readonly DataUnitsEnum m_eUnits;

        public DataUnitsType(DataUnitsEnum eUnits)
        {
            m_eUnits = eUnits;
        }

        public string ShortDescription
        {
            get { return s_arShortDescriptions[(int)m_eUnits]; }
        }

        /// <summary>
        /// Reads a short text such as "mm" or an enum name; anything else throws FormatException.
        /// </summary>
        public static DataUnitsEnum Parse(string strText)
        {
            int intIndex = Array.IndexOf(s_arShortDescriptions, strText);
            if (intIndex >= 0)
                return (DataUnitsEnum)intIndex;
            DataUnitsEnum eUnits;
            if (Enum.TryParse(strText, out eUnits) && Enum.IsDefined(typeof(DataUnitsEnum), eUnits))
                return eUnits;
            throw new FormatException("Unknown data units: " + strText);
        }

        public static double ConvertUnits(double dblValue, DataUnitsEnum eFrom, DataUnitsEnum eTo)
        {
            return dblValue * s_arBaseFactors[(int)eFrom] / s_arBaseFactors[(int)eTo];
        }
    }
}

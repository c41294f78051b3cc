// Stand-in for the Valmebex.Measure unit library: flow and volume units with the probe's unit codes,
// conversions between units of one kind, and durations.
using System;

namespace Valmebex.Measure
{
    /// <summary>
    /// A unit of measure: its code on the probe, its abbreviation and its size in the base unit of
    /// its kind (litres for volume, litres per second for flow).
    /// </summary>
    public class Unit
    {
        private readonly int m_intIndex;
        private readonly string m_strAbreviation;
        private readonly double m_dblBaseFactor;

        protected Unit(int intIndex, string strAbreviation, double dblBaseFactor)
        {
            m_intIndex = intIndex;
            m_strAbreviation = strAbreviation;
            m_dblBaseFactor = dblBaseFactor;
        }

        public int Index { get { return m_intIndex; } }
        public string Abreviation { get { return m_strAbreviation; } }

        /// <summary>
        /// Converts a value in this unit into the target unit of the same kind.
        /// </summary>
        public double ConvertTo(double dblValue, Unit target)
        {
            return dblValue * m_dblBaseFactor / target.m_dblBaseFactor;
        }

        /// <summary>
        /// The unit with the given code, or null when the table has none.
        /// </summary>
        protected static Unit Find(Unit[] arUnits, int intIndex)
        {
            return Array.Find(arUnits, unit => unit.Index == intIndex);
        }
    }

    public class FlowUnit : Unit
    {
        /// <summary>
        /// The probe's flow unit codes.
        /// </summary>
        public enum Units
        {
            LitresPerSec = 0,
            LitersPerSecond = LitresPerSec,
            CubicMetersPerHour = 1,
            GPM = 2
        }

        private static readonly FlowUnit[] s_arUnits =
        {
            new FlowUnit(Units.LitresPerSec, "l/s", 1.0),
            new FlowUnit(Units.CubicMetersPerHour, "m3/h", 1000.0 / 3600.0),
            new FlowUnit(Units.GPM, "GPM", 3.785411784 / 60.0)
        };

        private FlowUnit(Units eUnit, string strAbreviation, double dblLitresPerSecond)
            : base((int)eUnit, strAbreviation, dblLitresPerSecond)
        {
        }

        public static Unit GetUnit(Units eUnit)
        {
            return Find(s_arUnits, (int)eUnit);
        }
    }

    public class VolumeUnit : Unit
    {
        /// <summary>
        /// The probe's volume unit codes.
        /// </summary>
        public enum Units
        {
            Litres = 0,
            MilliLitres = 1,
            CubicMetres = 2
        }

        private static readonly VolumeUnit[] s_arUnits =
        {
            new VolumeUnit(Units.Litres, "l", 1.0),
            new VolumeUnit(Units.MilliLitres, "ml", 0.001),
            new VolumeUnit(Units.CubicMetres, "m3", 1000.0)
        };

        private VolumeUnit(Units eUnit, string strAbreviation, double dblLitres)
            : base((int)eUnit, strAbreviation, dblLitres)
        {
        }

        public static Unit GetUnit(Units eUnit)
        {
            return Find(s_arUnits, (int)eUnit);
        }
    }

    /// <summary>
    /// A duration held as a whole number of the given units, with its position in a table.
    /// </summary>
    public class Duration
    {
        private readonly int m_intIndex;
        private readonly int m_intValue;
        private readonly string m_strUnits;

        public Duration(int intIndex, int intValue, string strUnits)
        {
            m_intIndex = intIndex;
            m_intValue = intValue;
            m_strUnits = strUnits;
        }

        public int Index { get { return m_intIndex; } }
        public int Value { get { return m_intValue; } }
        public string Units { get { return m_strUnits; } }
    }
}

/*
 * Computes two correction factors, Fp and Fi, for a pipe of a given diameter and sensor insertion
 * position, each rounded to four decimal places. Diameter and position are fixed at construction,
 * since neither has a setter.
 */
using System;

namespace Valmebex.Logger.PrimeProbe2
{
    /// <summary>
    /// Summary description for ProfilingMaths.
    /// </summary>
    public class ProfilingMaths
    {
        public ProfilingMaths(int pipediameter, SensorInsertion.Position insertionposition)
        {
            pipeDiameter = pipediameter;
            insertionPosition = insertionposition;
        }

        #region Factors

        /// <summary>
        /// The f suffix makes these float literals, so the doubles hold float-rounded values, which
        /// is rarely visible at four decimal places.
        /// </summary>
        private const double FpCentreLine = 0.8033f;
        private const double FpPower = 0.0107f;

        private const double FiCentreLine = 38;
        private const double FiOffCentre = 12.09f;
        private const double FiOffCentreRoot = 1.3042f;

        private const int decimalPlaces = 4;

        private int pipeDiameter;
        public int PipeDiameter
        {
            get
            {
                return pipeDiameter;
            }
        }

        public SensorInsertion.Position InsertionPosition
        {
            get
            {
                return insertionPosition;
            }
        }
        private SensorInsertion.Position insertionPosition = SensorInsertion.Position.CentreLine;

        #endregion

        /// <summary>
        /// Only the centre line gets a diameter-dependent value, 0.8033·D^0.0107; other positions
        /// return 1. For D = 100, 100^0.0107 ≈ 1.0505, giving 0.8439.
        /// </summary>
        public double GetFp()
        {
            double fp = 1;

            if (insertionPosition == SensorInsertion.Position.CentreLine)
                fp = FpCentreLine * Math.Pow(pipeDiameter, FpPower);
	
            return Math.Round(fp, decimalPlaces);
        }

        /// <summary>
        /// The centre line uses 1/(1 − 38/(πD)): for D = 100, 38/314.16 ≈ 0.1210, so Fi ≈ 1.1376.
        /// Off-centre positions add 12.09/D and then add or subtract 1.3042/√D, giving 1.2513 at
        /// one eighth and 0.9905 at seven eighths for D = 100. Other positions give 1. D = 0 does
        /// not throw, because the divisions are done in double.
        /// </summary>
        public double GetFi()
        {
            double fi = 1;

            switch (insertionPosition)
            {
                case SensorInsertion.Position.OneEighthDiameter:
                    fi = 1 + FiOffCentre / pipeDiameter + FiOffCentreRoot / Math.Sqrt(pipeDiameter);
                    break;
                case SensorInsertion.Position.CentreLine:
                    fi = 1 / (1 - FiCentreLine / (Math.PI * pipeDiameter));
                    break;
                case SensorInsertion.Position.SevenEightsDiameter:
                    fi = 1 + FiOffCentre / pipeDiameter - FiOffCentreRoot / Math.Sqrt(pipeDiameter);
                    break;
            }

            return Math.Round(fi, decimalPlaces);
        }
    }
}

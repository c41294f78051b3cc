/*
 * Holds a fixed table of eight pulse durations, each with an index, a length and the unit text
 * "ms". Entries can be looked up by index or by their formatted text.
 */
using System;
using Valmebex.Measure;

namespace Valmebex.Logger.PrimeProbe2
{
    public class PulseDuration
    {
#pragma warning disable
        private static Duration[] Durations = { 
            new Duration(0 ,16 ,   "ms"),
            new Duration(1 ,31 ,   "ms"),
            new Duration(2 ,63 ,   "ms"),
            new Duration(3 ,125 ,  "ms"),
            new Duration(4 ,250 ,  "ms"),
            new Duration(5 ,500 ,  "ms"),
            new Duration(6 ,1000 , "ms"),
            new Duration(7 ,2000 , "ms")};
#pragma warning restore

        public Duration[] GetUnits()
        {
            // Array.Clone is shallow: callers get their own array, but its Duration objects are
            // the shared table entries.
            return (Duration[])Durations.Clone();
        }

        public static Valmebex.Measure.Duration GetUnit(string strInfo)
        {
            Duration objPulseDur = null;
            foreach (Duration val in Durations)
            {
                // Each entry is formatted as "{Value} {Units}" and compared after ToUpper on both
                // sides, so letter case is ignored. The first match is returned, or null when none
                // matches. A null strInfo throws.
                if (string.Format("{0} {1}", val.Value, val.Units).ToUpper() == strInfo.ToUpper())
                {
                    objPulseDur = val;
                    break;
                }
            }
            return objPulseDur;
        }
        /// <summary>
        /// The time unit of the table; its value is the index of the entry that stands for it, so
        /// MilliSecs gives the first (16 ms) entry.
        /// </summary>
        public enum TimeUnits
        {
            MilliSecs = 0
        }
        public static Valmebex.Measure.Duration GetUnit(TimeUnits eUnit)
        {
            return GetUnit((int)eUnit);
        }
        /// <summary>
        /// Matches on each entry's Index. The table uses 0 to 7, so 8 or -1, for example, returns
        /// null.
        /// </summary>
        public static Valmebex.Measure.Duration GetUnit(int index)
        {
            Duration objPulseDur = null;
            foreach (Duration val in Durations)
            {
                if (val.Index == index)
                {
                    objPulseDur = val;
                    break;
                }
            }
            return objPulseDur;
        }
    }
}

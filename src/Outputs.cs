/*
 * Represents an output function of the device and turns it into a localised description from the
 * assembly's Language resources. Several descriptions combine a format string with a direction
 * suffix, so one resource pattern serves the forward, reverse and combined variants. GetOutputs
 * lists every function in value order, and GetOutputs3_40 returns a fixed five-entry subset.
 * IsChannelAvailable separates OFF and SIGN from the other functions. OutputEventArgs casts the
 * device's index directly onto Function, so member values are the device's numbers.
 */
using System;
using System.Text;

namespace Valmebex.Logger.PrimeProbe2
{
    public class Outputs
    {
        public Outputs(Function eFunction)
        {
            m_eFunction = eFunction;
        }
        private Function m_eFunction;
        public Function Funct
        {
            get { return m_eFunction; }
        }
        public string Description
        {
            get { return ToString(); }
        }

        #region Local Functions
        /// <summary>
        /// Shared across instances; each GetString lookup is resolved against the current UI
        /// culture.
        /// </summary>
        private static System.Resources.ResourceManager resources = new System.Resources.ResourceManager("Valmebex.Logger.PrimeProbe2.Language", System.Reflection.Assembly.GetExecutingAssembly());
        public override string ToString()
        {
            string strOutputs = "";
            switch (m_eFunction)
            {
                case Function.OFF:
                    strOutputs = resources.GetString("srOFF");// "Off"
                    break;
                case Function.EXT_COMM:
                    strOutputs = resources.GetString("srExtComm");// "Ext-Comm"
                    break;
                case Function.HW_ALARM:
                    strOutputs= resources.GetString("srHWAlarm");// "H/W alarm"
                    break;
                case Function.PULSE:
                    // srPulse is a format string whose {0} receives the direction text, and the
                    // alarm cases below use the same pattern. If a format resource is missing,
                    // string.Format receives null and throws ArgumentNullException.
                    strOutputs= string.Format(resources.GetString("srPulse"),resources.GetString("srFwdRev"));// Pulse Fwd/Rev
                    break;
                case Function.PULSE_REV:
                    strOutputs= string.Format(resources.GetString("srPulse"),resources.GetString("srRev"));// Pulse Rev"
                    break;
                case Function.PULSE_FWD:
                    strOutputs= string.Format(resources.GetString("srPulse"),resources.GetString("srFwd"));// Pulse Fwd"
                    break;
                case Function.MAX_AL:
                    strOutputs= string.Format(resources.GetString("srMaxAlarm"),resources.GetString("srFwdRev"));// Max Alarm Fwd/Rev"
                    break;
                case Function.MAX_AL_REV:
                    strOutputs= string.Format(resources.GetString("srMaxAlarm"),resources.GetString("srRev"));// Max Alarm Rev"
                    break;
                case Function.MAX_AL_FWD:
                    strOutputs= string.Format(resources.GetString("srMaxAlarm"),resources.GetString("srFwd"));// Max Alarm Fwd"
                    break;
                case Function.MAX_MIN:
                    // MAX_MIN uses its own combined-alarm pattern with only the both-directions
                    // suffix; it has no single-direction variant.
                    strOutputs= string.Format(resources.GetString("srMinMaxAlarm"),resources.GetString("srFwdRev"));// Min/Max alarm Fwd/Rev"
                    break;
                case Function.MIN_AL:
                    strOutputs= string.Format(resources.GetString("srMinAlarm"),resources.GetString("srFwdRev"));// Min Alarm Fwd/Rev"
                    break;
                case Function.MIN_AL_REV:
                    strOutputs= string.Format(resources.GetString("srMinAlarm"),resources.GetString("srRev"));// Min Alarm Rev"
                    break;
                case Function.MIN_AL_FWD:
                    strOutputs= string.Format(resources.GetString("srMinAlarm"),resources.GetString("srFwd"));// Min Alarm Fwd"
                    break;
                case Function.OVERFLOW:
                    strOutputs= resources.GetString("srOverflow");// "Overflow"
                    break;
                case Function.EMPTY_PIPE:
                    strOutputs= resources.GetString("srEmptyPipe");// "Empty pipe"
                    break;
                case Function.RANGE:
                    strOutputs= resources.GetString("srRange");
                    break;
                case Function.SIGN:
                    strOutputs= resources.GetString("srSign");
                    break;
            }
            // A value with no case, such as a cast 17, returns an empty description.
            return strOutputs;
        }

        #endregion Local Functions

        static public Outputs[] GetOutputs()
        {
            // Enum.GetValues sorts by value, so the array runs OFF, SIGN, RANGE through PULSE, and
            // each position equals the function's numeric value.
            Function[] arrFunctions = (Function[])Enum.GetValues(typeof(Function));
            Outputs[] arrOutputs = new Outputs[arrFunctions.Length];
            for (int i = 0; i < arrFunctions.Length; i++)
            {
                arrOutputs[i] = new Outputs(arrFunctions[i]);
            }
            return arrOutputs;
        }
        /// <summary>
        /// Values run 0 to 16 in declaration order. Because OutputEventArgs casts the device's
        /// number directly, inserting or reordering members shifts every mapping.
        /// </summary>
        public enum Function
        {
            OFF = 0,
            SIGN,
            RANGE,
            MAX_AL_FWD,
            MAX_AL_REV,
            MAX_AL,
            MIN_AL_FWD,
            MIN_AL_REV,
            MIN_AL,
            MAX_MIN,
            EMPTY_PIPE,
            OVERFLOW,
            HW_ALARM,
            EXT_COMM,
            PULSE_FWD,
            PULSE_REV,
            PULSE
        }
        static public Outputs[] GetOutputs3_40()
        {
            // A fixed subset of five, in this order and independent of the enum; adding a function
            // does not change it.
            Outputs[] arrOutputs = { new Outputs(Function.OFF), 
                                   new Outputs(Function.PULSE_FWD),
                                   new Outputs(Function.PULSE_REV),
                                   new Outputs(Function.PULSE),
                                   new Outputs(Function.SIGN) };
            return arrOutputs;
        }
        /// <summary>
        /// Returns true for every function except OFF and SIGN, including values with no named
        /// member.
        /// </summary>
        public bool IsChannelAvailable()
        {
            switch (Funct)
            {
                case Outputs.Function.OFF:
                case Outputs.Function.SIGN:
                    return false;
                default:
                    return true;
            }
        }

    }
}

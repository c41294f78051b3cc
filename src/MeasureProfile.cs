/*
 * Represents one of four measurement profiles and supplies its localised name. The int constructor
 * maps a device index onto the enum, falling back to MaxLife. MeasureProfileEventArgs compares the
 * resulting Name with the text in the logger's reply. GetCharacteristics returns one instance per
 * profile, in enum order.
 */
using System;
using System.Text;

namespace Valmebex.Logger.PrimeProbe2
{
    public class MeasureProfile
    {
        public MeasureProfile(Characteristic ePosition)
        {
            m_eCharacteristic = ePosition;
        }
        public MeasureProfile(int intPosition)
        {
            // Indices 0 to 3 map to ContinuousPower, Smart, Average and MaxLife. Any other value
            // becomes MaxLife, including the -1 that MeasureProfileEventArgs passes when no index
            // was found.
            switch (intPosition)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    m_eCharacteristic = (Characteristic)intPosition;
                    break;
                default:
                    m_eCharacteristic = Characteristic.MaxLife;
                    break;
            }
        }
        /// <summary>
        /// Both constructors overwrite this initial value.
        /// </summary>
        private Characteristic m_eCharacteristic = Characteristic.MaxLife;
        public Characteristic Value { get { return m_eCharacteristic; } }
        /// <summary>
        /// Name is localised, so comparing it with device text only matches when the resource
        /// string for the current UI culture equals what the device sends.
        /// </summary>
        public string Name { get { return ToString(); } }

        #region Local Functions
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Valmebex.Logger.PrimeProbe2.Language", System.Reflection.Assembly.GetExecutingAssembly());
        public enum Characteristic
        {
            /// <summary>
            /// Declaration order fixes the values 0 to 3, and the int constructor relies on them.
            /// </summary>
            ContinuousPower, Smart, Average, MaxLife

        }
        static public MeasureProfile[] GetCharacteristics()
        {
            Characteristic[] arrCharacteristic = (Characteristic[])Enum.GetValues(typeof(Characteristic));
            MeasureProfile[] arrMeasureProfile = new MeasureProfile[arrCharacteristic.Length];
            for (int i = 0; i < arrCharacteristic.Length; i++)
            {
                arrMeasureProfile[i] = new MeasureProfile(arrCharacteristic[i]);
            }
            return arrMeasureProfile;
        }
        public override string ToString()
        {
            string strCharacteristics = "";
            // A cast value with no case yields an empty string; a missing resource key yields
            // null.
            switch (m_eCharacteristic)
            {

                case Characteristic.ContinuousPower:
                    strCharacteristics = resourceManager.GetString("srContinuousPower"); // "24/7 Power";
                    break;
                case Characteristic.Smart:
                    strCharacteristics = resourceManager.GetString("srSmart"); // "Smart";
                    break;
                case Characteristic.Average:
                    strCharacteristics = resourceManager.GetString("srAverage"); // "Average";
                    break;
                case Characteristic.MaxLife:
                    strCharacteristics = resourceManager.GetString("srMaxLife"); // "Max  Life";
                    break;
            }
            return strCharacteristics;
        }
        #endregion Local Functions
    }
}

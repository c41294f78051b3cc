/*
 * Wraps the language enumeration in an object whose Name is the localised language name read from
 * the assembly's Language resources. GetLanguages builds one wrapper for each enum value.
 */
using System;
using System.Text;

namespace Valmebex.Logger.PrimeProbe2
{
    public class Languages
    {
        public Languages(Language a_eLanguage)
        {
            m_eLanguage = a_eLanguage;
        }
        private Language m_eLanguage;
        public string Name
        {
            get { return ToString(); }
        }
        public Language Lang
        {
            get { return m_eLanguage; }
        }
        #region Local Functions
        /// <summary>
        /// Shared by all instances. GetString resolves each key against the current UI culture and
        /// returns null when a key is missing.
        /// </summary>
        private static System.Resources.ResourceManager resources = new System.Resources.ResourceManager("Valmebex.Logger.PrimeProbe2.Language", System.Reflection.Assembly.GetExecutingAssembly());

        public override string ToString()
        {
            string strLanguages = "";
            // A value outside the four named members, such as a cast 7, falls through and yields
            // an empty string.
            switch (m_eLanguage)
            {
                case Language.EN:
                    strLanguages = resources.GetString("srEnglish");// "English";
                    break;
                case Language.FR:
                    strLanguages = resources.GetString("srFrench");// "French";
                    break;
                case Language.IT:
                    strLanguages = resources.GetString("srItalian");// "Italian";
                    break;
                case Language.SP:
                    strLanguages = resources.GetString("srSpanish");// "Spanish";
                    break;
            }
            return strLanguages;
        }
        #endregion Local Functions
        public enum Language
        {
            EN = 0,
            IT,
            FR,
            SP
        }
        static public Languages[] GetLanguages()
        {
            // The array length follows the enum, so a new member adds an entry. Its Name stays
            // empty unless ToString also gets a case for it.
            Language[] arrLanguages = (Language[])Enum.GetValues(typeof(Language));
            Languages[] arrLanguage = new Languages[arrLanguages.Length];
            // Enum.GetValues returns members in value order, so the array runs EN, IT, FR, SP.
            for (int i = 0; i < arrLanguages.Length; i++)
            {
                arrLanguage[i] = new Languages(arrLanguages[i]);
            }
            return arrLanguage;
        }
    }
}

// Stand-in for Valmebex.Utilities.ConfigFile: byte settings kept by section and key in a small
// settings file beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace Valmebex.Utilities
{
    /// <summary>
    /// Reads and writes "[section]" and "key=value" lines in Valmebex.ini in the program's folder.
    /// </summary>
    public class ConfigFile
    {
        private readonly string m_strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Valmebex.ini");

        public byte GetByte(string strSection, string strKey, byte bytDefault)
        {
            List<string> lines = ReadLines();
            int intLine = FindKey(lines, strSection, strKey);
            byte bytValue;
            if (intLine >= 0 && byte.TryParse(lines[intLine].Trim().Substring(strKey.Length + 1), out bytValue))
                return bytValue;
            return bytDefault;
        }

        public void SetByte(string strSection, string strKey, byte bytValue)
        {
            List<string> lines = ReadLines();
            string strLine = strKey + "=" + bytValue;
            int intLine = FindKey(lines, strSection, strKey);
            if (intLine >= 0)
                lines[intLine] = strLine;
            else
            {
                int intSection = lines.IndexOf("[" + strSection + "]");
                if (intSection < 0)
                {
                    lines.Add("[" + strSection + "]");
                    lines.Add(strLine);
                }
                else
                    lines.Insert(intSection + 1, strLine);
            }
            File.WriteAllLines(m_strPath, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(m_strPath) ? new List<string>(File.ReadAllLines(m_strPath)) : new List<string>();
        }

        /// <summary>
        /// Returns the line of the key within the section, or -1.
        /// </summary>
        private static int FindKey(List<string> lines, string strSection, string strKey)
        {
            bool blnInSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string strLine = lines[i].Trim();
                if (strLine.StartsWith("["))
                    blnInSection = strLine == "[" + strSection + "]";
                else if (blnInSection && strLine.StartsWith(strKey + "="))
                    return i;
            }
            return -1;
        }
    }
}

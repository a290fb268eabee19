/*
 * Wraps an INI file. The constructor scans the file text once and collects section names in file
 * order, which Count and the indexer expose. Value lookups call the Win32 GetPrivateProfileString
 * function on every request. The file must already exist when the object is built, because
 * ReadAllLines throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace ValdaLin
{
    public class UBIniProfile
    {
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        protected string m_fileName;
        protected List<string> m_sections = new List<string>();

        public UBIniProfile(string fileName)
        {
            m_fileName = fileName;

            foreach (string data in File.ReadAllLines(m_fileName))
            {
                // Only lines that start with "[" and end with "]" exactly count. A header with
                // leading spaces or a trailing comment is not collected.
                if (data.StartsWith("[") && data.EndsWith("]"))
                {
                    string sec = data.Substring(1, data.Length - 2);
                    m_sections.Add(sec);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the section or key is missing, because that is the default
        /// passed in. Values longer than 254 characters are cut off to fit the 255-character
        /// buffer, which includes the terminator.
        /// </summary>
        public string GetValue(string section, string key)
        {
            StringBuilder sb = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", sb, 255, m_fileName);
            return sb.ToString(); 
        }

        /// <summary>
        /// Splits the value on single spaces and returns the piece at index. For example, "a b  c"
        /// with index 2 gives "", because the double space produces an empty element. An index out
        /// of range also returns "".
        /// </summary>
        public string GetValue(string section, string key, int index)
        {
            StringBuilder sb = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", sb, 255, m_fileName);
            string result = sb.ToString();

            if (string.IsNullOrEmpty(result))
                return "";

            try
            {
                string [] arrResult = result.Split(new char[]{' '});
                return arrResult[index];
            }
            catch
            {
                return "";
            }
        }

        public int Count
        {
            get
            {
                return m_sections.Count;
            }
        }

        public string this[int index]
        {
            get
            {
                return m_sections[index];
            }
        }
    }
}

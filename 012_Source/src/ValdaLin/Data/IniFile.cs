/*
 * Loads a key=value text file into memory once, reading it as code page 949, and answers lookups
 * from that copy. A write replaces or appends one line and then rewrites the whole file from
 * memory, so changes made to the file by others after construction are overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace ValdaLin.Data
{
    public class IniFile
    {
        private readonly IList<string> _iniData;
        private readonly string _fileName;
        public IniFile(string fileName)
        {
            _iniData = File.ReadLines(fileName, Encoding.GetEncoding(949)).ToList();
            _fileName = fileName;
        }

        public string GetString(string key)
        {
            // Matches the first line that starts with the key followed by '=', ignoring case and
            // section headers; a line written "Port = 5432" does not match the key Port because of
            // the space.
            var data = _iniData.FirstOrDefault(l => l.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            if (data == null)
            {
                return string.Empty;
            }

            var sp = data.IndexOf("=", StringComparison.Ordinal) + 1;
            var result = data.Substring(sp);
            return result.Trim();
        }

        public void WriteString(string key, string value)
        {
            var data = _iniData.FirstOrDefault(l => l.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase));
            if (data != null)
            {
                // A replaced key is removed and appended at the end, so it moves below whatever
                // section was last in the file.
                _iniData.Remove(data);
            }

            _iniData.Add(key + "=" + value);
            File.WriteAllLines(_fileName, _iniData, Encoding.GetEncoding("EUC-KR"));
        }
    }
}

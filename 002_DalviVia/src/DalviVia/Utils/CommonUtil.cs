/*
 * Builds SQL-style literal text for values spliced into query strings, and computes a file's
 * SHA-256 digest as lowercase hex. The QuotedString overloads wrap text in single quotes with
 * embedded quotes doubled. They turn null, or a DateTime not after MinValue, into a null literal.
 * NumericString emits a value's own text without quotes.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using DalviVia.Consts;

namespace DalviVia.Utils
{
    public static class CommonUtil
    {
        public static string QuotedString(string value)
        {
            if (value != null)
            {
                // Doubling every embedded quote keeps the value a single literal: it's becomes
                // 'it''s'.
                return "'" + value.Replace("'", "''") + "'";
            }
            else
            {
                // This overload and the object overload return the text NULL directly, while the
                // DateTime and numeric helpers use Literals.NullString.
                return "NULL";
            }
        }
        public static string QuotedString(object value)
        {
            if (value != null)
            {
                return "'" + Convert.ToString(value).Replace("'", "''") + "'";
            }
            else
            {
                return "NULL";
            }
        }
        public static string QuotedString(DateTime datetime, bool isTimeIncluded = false)
        {
            // DateTime.MinValue is treated as an unset date, so it becomes the null literal rather
            // than a quoted minimum date.
            if (datetime > DateTime.MinValue)
            {
                // With isTimeIncluded false only the yyyy-MM-dd part is written; with true the
                // time follows with milliseconds, so 13:05:09.007 stays exact to the millisecond.
                return "'" + (isTimeIncluded ? datetime.ToString("yyyy-MM-dd HH:mm:ss.fff") : datetime.ToString("yyyy-MM-dd")) + "'";
            }
            else
            {
                return Literals.NullString;
            }
        }
        public static string QuotedString(DateTime? datetime, bool isTimeIncluded = false)
        {
            // A null value makes the lifted comparison with MinValue false, so null also falls
            // through to the null literal.
            if (datetime > DateTime.MinValue && datetime != null)
            {
                return "'" + (isTimeIncluded ? ((DateTime)datetime).ToString("yyyy-MM-dd HH:mm:ss.fff") : ((DateTime)datetime).ToString("yyyy-MM-dd")) + "'";
            }
            else
            {
                return Literals.NullString;
            }
        }

        public static string NumericString(object value)
        {
            if (value != null)
            {
                // The result is written without quotes or escaping, so this helper is meant only
                // for numeric values.
                return value.ToString();
            }
            else
            {
                return Literals.NullString;
            }
        }

        /// <summary>
        /// Returns false with hashValue left empty when the file is missing or an IO or access
        /// error occurs; any other exception propagates.
        /// </summary>
        public static bool CalcSHA256HashValue(string filename, ref string hashValue)
        {
            hashValue = string.Empty;
            if (!File.Exists(filename))
            {
                return false;
            }
            using (var alg = SHA256.Create())
            {
                try
                {
                    var fs = File.OpenRead(filename);
                    fs.Position = 0;
                    byte[] hash = alg.ComputeHash(fs);
                    fs.Close();
                    var sb = new StringBuilder();
                    for (int i = 0; i < hash.Length; ++i)
                    {
                        // Each byte becomes two lowercase hex digits, so byte 10 gives 0a and the
                        // 32-byte digest gives a 64-character string.
                        sb.Append(hash[i].ToString("x2"));
                    }
                    hashValue = sb.ToString();
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }
    }
}

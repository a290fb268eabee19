/*
 * Hashes text as UTF-8 with SHA-256 and returns 64 lowercase hex characters, two per byte through
 * the x2 format, so byte 0x0A gives 0a.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EldeVia.Helper
{
    public static class CryptoHelper
    {
        /// <summary>
        /// SHA-256 해시 (16진 소문자)
        /// </summary>
        public static string Hash(string text)
        {
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}

/*
 * Encrypts and decrypts text with AES, using a key and IV that are fixed at type initialization by
 * hashing constant strings, and carries the ciphertext as Base64. Both methods must keep the same
 * key, IV and default mode for values to round-trip.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace NorveTix.DataBase
{
    /// <summary>
    /// 주민등록번호(PREGI) 암호화/복호화.
    /// 같은 값은 항상 같은 암호문이 된다 (암호문으로 환자를 찾기 때문).
    /// </summary>
    public static class AlromexCommonMethods
    {
        /// <summary>
        /// SHA-256 gives 32 bytes, so the encryptor is AES-256.
        /// </summary>
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Alromex.UbCrypto.Key"));
        /// <summary>
        /// MD5 gives 16 bytes, which matches the AES block size required for the IV.
        /// </summary>
        private static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("Alromex.UbCrypto.IV"));

        public static string UbEncrypt(string plainText)
        {
            // Null and empty are returned as given and are never encrypted.
            if (string.IsNullOrEmpty(plainText))
            {
                return plainText;
            }

            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key, IV))
            {
                var bytes = Encoding.UTF8.GetBytes(plainText);
                // Uses the default CBC mode with PKCS7 padding: e.g. 13 UTF-8 bytes pad to one
                // 16-byte block, which gives 24 Base64 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string UbDecrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }

            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(Key, IV))
            {
                // Text that is not valid Base64 throws FormatException; ciphertext made with other
                // key material typically fails while the padding is removed.
                var bytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}

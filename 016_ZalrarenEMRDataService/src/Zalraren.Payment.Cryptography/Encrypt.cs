/*
 * MakeDataKey draws a fresh random AES key. EncryptPaper and EncryptPaperPayload seal a file or
 * UTF-8 text with that key. EncryptDataKey wraps the key's bytes with an RSA public key read from
 * a PEM file, using BouncyCastle. Util.CreatePemFile writes such a PEM from the key text.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;

namespace Zalraren.Payment.Cryptography
{
    /// <summary>
    /// 서류 한 건의 데이터 키 (AES-256)
    /// </summary>
    public class DataKey
    {
        public byte[] Cipher { get; set; }
    }

    /// <summary>
    /// 서류 암호화: 파일과 페이로드는 데이터 키로 AES-CBC (앞 16바이트 IV), 데이터 키는 서버 공개키(PEM)로 RSA-OAEP.
    /// </summary>
    public class Encrypt
    {
        public DataKey MakeDataKey()
        {
            // Aes.Create makes a random key, 256 bits by default in .NET.
            using (var aes = Aes.Create())
                return new DataKey { Cipher = aes.Key };
        }

        public byte[] EncryptPaper(byte[] cipher, string filePath)
        {
            // The whole file is read into memory.
            return Seal(cipher, File.ReadAllBytes(filePath));
        }

        /// <returns>base64</returns>
        public string EncryptPaperPayload(byte[] cipher, string text)
        {
            return Convert.ToBase64String(Seal(cipher, Encoding.UTF8.GetBytes(text)));
        }

        /// <returns>base64</returns>
        public string EncryptDataKey(string pemPath, DataKey dataKey)
        {
            using (var reader = File.OpenText(pemPath))
            {
                // OaepEncoding built without a digest uses SHA-1 in BouncyCastle.
                var rsa = new OaepEncoding(new RsaEngine());
                // The PEM must hold a public key object, or the cast fails.
                rsa.Init(true, (ICipherParameters)new PemReader(reader).ReadObject());
                return Convert.ToBase64String(rsa.ProcessBlock(dataKey.Cipher, 0, dataKey.Cipher.Length));
            }
        }

        private static byte[] Seal(byte[] key, byte[] plain)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                using (var encryptor = aes.CreateEncryptor())
                    return aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
            }
        }
    }

    public static class Util
    {
        /// <summary>
        /// 서버 공개키를 .pem 파일로 저장 (base64 본문만 오면 PEM 머리/꼬리를 붙인다)
        /// </summary>
        /// <returns>파일 경로</returns>
        public static string CreatePemFile(string publicKey, string path)
        {
            // Any existing file at path is overwritten.
            File.WriteAllText(path, publicKey.Contains("-----BEGIN") ? publicKey
                : "-----BEGIN PUBLIC KEY-----\n" + publicKey + "\n-----END PUBLIC KEY-----\n");
            return path;
        }
    }
}

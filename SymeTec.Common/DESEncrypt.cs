/*
 * Encrypts and decrypts UTF-8 text with DES, turning cipher bytes into upper-case hex and back.
 * Both directions build their cipher through CreateDes from the same key string, so text decrypts
 * only with the key string it was encrypted with. The one-argument overloads use DefaultKey.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SymeTec.Common
{
    /// <summary>
    /// DES (CBC, PKCS7) over UTF-8 text; the cipher text is upper-case hex. Key and IV are the first
    /// 8 bytes of the MD5 hash of the key string.
    /// </summary>
    public static class DESEncrypt
    {
        private const string DefaultKey = "SymeTec.MineVo";

        public static string Encrypt(string text)
        {
            return Encrypt(text, DefaultKey);
        }

        public static string Encrypt(string text, string key)
        {
            using (DES des = CreateDes(key))
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream must be disposed before ms.ToArray() is read, because disposing
                // writes the final padded block.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                StringBuilder sb = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    // Each byte becomes two hex digits, so 8 cipher bytes give 16 characters.
                    sb.AppendFormat("{0:X2}", b);
                }
                return sb.ToString();
            }
        }

        public static string Decrypt(string text)
        {
            return Decrypt(text, DefaultKey);
        }

        public static string Decrypt(string text, string key)
        {
            // Null or empty input returns an empty string without decrypting.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Two hex characters make one byte, and integer division drops an odd last character:
            // length 17 gives 8 bytes. A non-hex pair makes Convert.ToByte throw.
            byte[] data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            using (DES des = CreateDes(key))
            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing this stream writes the last block and strips the padding; a wrong key
                // or altered text can throw here.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static DES CreateDes(string key)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            // DES needs an 8-byte key, so the 16-byte MD5 hash is cut to its first 8 bytes, which
            // also serve as the IV.
            byte[] k = new byte[8];
            Array.Copy(hash, k, 8);
            DES des = DES.Create();
            des.Key = k;
            des.IV = k;
            return des;
        }
    }
}

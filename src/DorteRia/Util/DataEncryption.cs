using System;
using System.Security.Cryptography;
using System.Text;

namespace DorteRia.Util {
    /// <summary>
    /// Local-file encryption: AES-256-CBC (PKCS7) with the key's SHA-256 as key and a random IV
    /// written before the cipher text. Strings are UTF-8 in, Base64 out. Decrypting data that was
    /// not written under the key gives null.
    /// </summary>
    public static class DataEncryption {
        static Aes Create(string key) {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }

        public static byte[] EncryptBytes(byte[] data, string key) {
            using (Aes aes = Create(key)) {
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                byte[] cipher = aes.EncryptCbc(data, iv);
                byte[] result = new byte[iv.Length + cipher.Length];
                iv.CopyTo(result, 0);
                cipher.CopyTo(result, iv.Length);
                return result;
            }
        }

        public static byte[] DecryptBytes(byte[] data, string key) {
            try {
                using (Aes aes = Create(key)) {
                    return aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
                }
            }
            catch (Exception) {
                return null;
            }
        }

        public static string EncryptString(string text, string key) {
            return Convert.ToBase64String(EncryptBytes(Encoding.UTF8.GetBytes(text), key));
        }

        public static string DecryptString(string text, string key) {
            byte[] data;
            try { data = Convert.FromBase64String(text); } catch (FormatException) { return null; }
            byte[] plain = DecryptBytes(data, key);
            return plain == null ? null : Encoding.UTF8.GetString(plain);
        }
    }

    public static class MD5Data {
        public static string GetMD5Hash(string text) {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace DorteRia.Encrypt {
    /// <summary>
    /// 3DES (ECB, PKCS7) of UTF-8 text, Base64 cipher text. The 24-byte key is the first 24 bytes of
    /// the SHA-256 hash of the key text, so a key of any length works. The flag argument (always false
    /// at the callers) is not used.
    /// </summary>
    public static class c_Encrypted_3DES {
        static TripleDES Create(string key) {
            TripleDES des = TripleDES.Create();
            des.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? "")).AsSpan(0, 24).ToArray();
            return des;
        }

        public static string EncryptString(string plain, bool flag, string key) {
            using (TripleDES des = Create(key)) {
                return Convert.ToBase64String(des.EncryptEcb(Encoding.UTF8.GetBytes(plain), PaddingMode.PKCS7));
            }
        }

        public static string DecryptString(string cipher, bool flag, string key) {
            using (TripleDES des = Create(key)) {
                return Encoding.UTF8.GetString(des.DecryptEcb(Convert.FromBase64String(cipher), PaddingMode.PKCS7));
            }
        }
    }
}

// Stand-in for the host SDK's C_Encrypt: AES text encryption carried as Base64. The AES key is the
// SHA-256 of the key text and the IV its MD5, the same derivation as the suite's own
// DecryptBase64 (079_APIPowerSupplyUnit/src/C_PSU.cs), so text that one encrypts the other reads.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CS_CommonAPI
{
    public static class C_Encrypt
    {
        /// <summary>Encrypts Source (UTF-8) with CryptoKey; the cipher text as Base64, "" on failure.</summary>
        public static string EncryptBase64(string Source, string CryptoKey)
        {
            try
            {
                byte[] plain = Encoding.UTF8.GetBytes(Source ?? "");
                return Convert.ToBase64String(Transform(plain, CryptoKey, true));
            }
            catch (Exception ex)
            {
                C_Log.Print("C_Encrypt: encrypt: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Decrypts Base64 cipher text made with CryptoKey back to text; "" when it is not Base64,
        /// the key is wrong or the padding is bad.
        /// </summary>
        public static string DecryptBase64(string Source, string CryptoKey)
        {
            try
            {
                byte[] cipher = Convert.FromBase64String(Source ?? "");
                return Encoding.UTF8.GetString(Transform(cipher, CryptoKey, false));
            }
            catch (Exception ex)
            {
                C_Log.Print("C_Encrypt: decrypt: " + ex.Message);
                return "";
            }
        }

        private static byte[] Transform(byte[] Data, string CryptoKey, bool Encrypt)
        {
            byte[] keyText = Encoding.UTF8.GetBytes(CryptoKey ?? "");
            using (var aes = new AesCryptoServiceProvider())
            using (var sha256 = SHA256.Create())
            using (var md5 = MD5.Create())
            {
                aes.Key = sha256.ComputeHash(keyText);
                aes.IV = md5.ComputeHash(keyText);
                using (ICryptoTransform transform = Encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                using (var buffer = new MemoryStream())
                {
                    using (var stream = new CryptoStream(buffer, transform, CryptoStreamMode.Write))
                    {
                        stream.Write(Data, 0, Data.Length);
                        stream.FlushFinalBlock();
                    }
                    return buffer.ToArray();
                }
            }
        }
    }
}

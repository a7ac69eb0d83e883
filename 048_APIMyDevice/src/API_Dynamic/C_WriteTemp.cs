/*
 * Stores text in a file encrypted with DES under the fixed key and IV below, and reads it back.
 * EncryptFile replaces the file's contents with the ciphertext of the UTF-8 text, and DecryptFile
 * reverses it. A file written here can only be read back with the same key and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace API_My_Device
{
    public class C_WriteTemp
    {
        static readonly byte[] DES_Key = new byte[8] { 0x10, 0x20, 0x30, 0x40, 0x50, 0x60, 0x70, 0x80 };
        static readonly byte[] DES_IV = new byte[8] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };

        //加密文件
        public static void EncryptFile(string _content, string _path)
        {
            // Empty text or an empty path writes nothing. The path must contain a backslash: the
            // folder part is cut at the last one, and without it Substring throws.
            if (String.IsNullOrEmpty(_content) || String.IsNullOrEmpty(_path)) return;
            if (!File.Exists(_path))
            {
                Directory.CreateDirectory(_path.Substring(0, _path.LastIndexOf('\\')));
                using (File.Create(_path))
                {
                }
            }

            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = DES_Key; provider.IV = DES_IV;
            using (FileStream fileStream = new FileStream(_path, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(_content);
                using (CryptoStream cryptoStream = new CryptoStream(fileStream, provider.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    //二进制写入
                    cryptoStream.Write(bytes, 0, bytes.Length);
                    // FlushFinalBlock pads the last block with the provider's default PKCS7
                    // padding, so 5 bytes of text become an 8-byte file and 8 bytes become 16.
                    cryptoStream.FlushFinalBlock();
                }
            }
        }
        //解密文件
        public static String DecryptFile(string _path)
        {
            // A missing or empty path returns "". Data not written by EncryptFile fails the
            // padding check, and the CryptographicException leaves the method.
            if (String.IsNullOrEmpty(_path)) return "";
            if (!File.Exists(_path))
                return "";

            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Key = DES_Key; provider.IV = DES_IV;
            using (FileStream fileStream = new FileStream(_path, FileMode.Open, FileAccess.Read))
            {
                byte[] readFile = new byte[fileStream.Length];
                fileStream.Read(readFile, 0, readFile.Length);
                using (MemoryStream memStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memStream, provider.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(readFile, 0, readFile.Length);
                        cryptoStream.FlushFinalBlock();
                        return Encoding.UTF8.GetString(memStream.ToArray());
                    }
                }
            }
        }
    }
}

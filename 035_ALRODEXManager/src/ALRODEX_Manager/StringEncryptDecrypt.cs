using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ALRODEX_Manager
{
    // Prepends AES salt + Init. Vector (IV) to cipher text, and uses Base64 encoding before returning the String

    public class StringEncryptDecrypt
    {
        /// <summary>
        /// 256 bits is used for the key and also as the Rijndael block size, so the IV is 32 bytes,
        /// not the 16 of standard AES.
        /// </summary>
        private const int Keysize = 256;
        private const int DerivationIterations = 1000;

        /// <summary>
        /// Output is Base64 of salt(32) + IV(32) + ciphertext. Empty plaintext still yields one
        /// padded block: 32 + 32 + 32 = 96 bytes, 128 Base64 characters.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase)
        {
            // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
            // so that the same Salt and IV values can be used when decrypting.  
            var saltStringBytes = Generate256BitsOfRandomEntropy(); //256bits==32bytes
            var ivStringBytes = Generate256BitsOfRandomEntropy();   //256bits==32bytes
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                // 256 / 8 = 32 key bytes derived from the passphrase with PBKDF2 over the
                // per-message salt.
                var keyBytes = password.GetBytes(Keysize / 8);  //key for AES
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;

                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                    {
                        using (var memStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                cryptoStream.FlushFinalBlock();

                                // The ciphertext is read only after FlushFinalBlock, so the padded
                                // last block is included.
                                var cipherTextBytes = saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memStream.ToArray()).ToArray();
                                memStream.Close();
                                cryptoStream.Close();
                                return Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must mirror Encrypt's layout and parameters exactly; input shorter than 64 bytes after
        /// Base64 decoding leaves no ciphertext and the decryptor will fail. A wrong passphrase
        /// usually surfaces as a padding exception.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            // Get the complete stream of bytes that represent:
            // [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            // Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            // Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

            // Rebuilding the key from the stored salt with the same 1000 iterations is what makes
            // the key match Encrypt's.
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = 256;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Plaintext is never longer than the ciphertext, so this buffer
                                // suffices; a single Read call is relied on to return all bytes.
                                var plainTextBytes = new byte[cipherTextBytes.Length];
                                var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                memoryStream.Close();
                                cryptoStream.Close();
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Supplies both salt and IV; 32 bytes matches the 256-bit block and key sizes above.
        /// </summary>
        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
    }
}

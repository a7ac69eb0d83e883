using System;
using System.Security.Cryptography;
using System.Text;

namespace API_My_Device
{
    /// <summary>
    /// RSA encryption (PKCS#1 v1.5) of a text with a public key given as the Base64 body of a PEM
    /// "PUBLIC KEY" (SubjectPublicKeyInfo) or of an RSAPublicKey; the cipher text comes back in Base64.
    /// </summary>
    public static class RSAEncryptBase64
    {
        public static string Encrypt(string text, string publicKey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(ReadPublicKey(Convert.FromBase64String(publicKey)));
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), false));
            }
        }

        private static RSAParameters ReadPublicKey(byte[] der)
        {
            int pos = 0;
            byte[] key = ReadElement(der, ref pos, 0x30);
            pos = 0;
            if (key[0] == 0x30)
            {
                // SubjectPublicKeyInfo: the algorithm, then a BIT STRING (one unused-bits byte) that holds
                // the RSAPublicKey.
                ReadElement(key, ref pos, 0x30);
                byte[] bits = ReadElement(key, ref pos, 0x03);
                pos = 1;
                key = ReadElement(bits, ref pos, 0x30);
                pos = 0;
            }
            RSAParameters parameters = new RSAParameters();
            parameters.Modulus = TrimLeadingZero(ReadElement(key, ref pos, 0x02));
            parameters.Exponent = TrimLeadingZero(ReadElement(key, ref pos, 0x02));
            return parameters;
        }

        private static byte[] ReadElement(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag)
            {
                throw new CryptographicException("Unexpected DER element.");
            }
            int length = der[pos++];
            if (length > 0x7F)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | der[pos++];
                }
            }
            byte[] content = new byte[length];
            Array.Copy(der, pos, content, 0, length);
            pos += length;
            return content;
        }

        private static byte[] TrimLeadingZero(byte[] value)
        {
            if (value.Length > 1 && value[0] == 0)
            {
                byte[] trimmed = new byte[value.Length - 1];
                Array.Copy(value, 1, trimmed, 0, trimmed.Length);
                return trimmed;
            }
            return value;
        }
    }
}

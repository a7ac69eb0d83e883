/*
 * Encrypts and decrypts byte arrays with TripleDES in ECB mode, using a key derived from a client
 * application name and a date string. Both methods MD5-hash a fixed prefix joined with the two
 * strings, so sender and receiver must pass exactly the same name and date text to get matching
 * keys. Encryption lets failures propagate, while decryption logs them and returns null.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace NativeNamedPipeServer
{
    public static class EncrptyDecrypt
    {
        /// <summary>
        /// The pieces are joined as prefix, then name, then date, so swapping the two arguments
        /// yields a different key.
        /// </summary>
        private static string GetClientRawStringForKeyGeneration(string clientApplicationName, string currentDate)
        {
            string clientRawString = "alrovio";

            clientRawString += clientApplicationName;
            clientRawString += currentDate;

            return clientRawString;
        }
        public static byte[] EncryptData(byte[] Message, string clientApplicationName, string currentDate)
        {
            byte[] Results;

            ASCIIEncoding ByteConverter = new ASCIIEncoding();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // ASCII encoding turns each non-ASCII character into '?', and MD5 gives 16 bytes,
            // which TripleDES takes as a two-part key.
            byte[] secretKey = md5.ComputeHash(ByteConverter.GetBytes(GetClientRawStringForKeyGeneration(clientApplicationName, currentDate)));

            TripleDESCryptoServiceProvider DESCSP = new TripleDESCryptoServiceProvider();
            DESCSP.Key = secretKey;
            DESCSP.Mode = CipherMode.ECB;
            DESCSP.Padding = PaddingMode.PKCS7;
            // With zero padding, a 13-byte message becomes 16 bytes of ciphertext, and decryption
            // returns all 16 bytes with the trailing zeros included.
            DESCSP.Padding = PaddingMode.Zeros;
            byte[] Buffer = Message;

            try
            {
                ICryptoTransform DESEncrypt = DESCSP.CreateEncryptor();
                Results = DESEncrypt.TransformFinalBlock(Buffer, 0, Buffer.Length);
            }
            finally
            {
                // Clear disposes the providers and wipes the key material even when encryption
                // throws.
                DESCSP.Clear();
                md5.Clear();
            }

            return Results;
        }


        public static byte[] DecryptData(byte[] Message, string clientApplicationName, string currentDate)
        {
            byte[] Results = null;

            ASCIIEncoding ByteConverter = new ASCIIEncoding();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] secretKey = md5.ComputeHash(ByteConverter.GetBytes(GetClientRawStringForKeyGeneration(clientApplicationName, currentDate)));

            TripleDESCryptoServiceProvider DESCSP = new TripleDESCryptoServiceProvider();
            DESCSP.Key = secretKey;
            DESCSP.Mode = CipherMode.ECB;
            DESCSP.Padding = PaddingMode.PKCS7;
            DESCSP.Padding = PaddingMode.Zeros;
            byte[] Buffer = Message;
            try
            {
                ICryptoTransform DESDecrypt = DESCSP.CreateDecryptor();
                Results = DESDecrypt.TransformFinalBlock(Buffer, 0, Buffer.Length);
            }
            catch (Exception ex)
            {
                // A failure leaves Results null, so callers must check for null rather than catch
                // an exception.
                writeLog("DecryptData exception message :" + ex.Message);
                writeLog("DecryptData exception HResult:" + ex.HResult.ToString());
            }
            finally
            {
                DESCSP.Clear();
                md5.Clear();
            }

            return Results;
        }

        public static void writeLog(string sLog)
        {
            TimeZoneInfo.ClearCachedData();
        }
    }

}

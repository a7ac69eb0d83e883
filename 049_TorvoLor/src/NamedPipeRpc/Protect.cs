/*
 * Wraps Windows DPAPI so byte arrays are protected and restored under the local machine's key,
 * with optional entropy built from a keyword. A caller turns a keyword into entropy with
 * GenerateEntropy and must pass the same entropy to both Encrypt and Decrypt, because DPAPI
 * refuses to unprotect data when it differs.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace NamedPipeRpc
{
    public static class Protect
    {
        public static byte[] GenerateEntropy(string keyword)
        {
            byte[] optionalEntropy = null;

            X509Certificate cert = GetCertFromFile(Assembly.GetEntryAssembly());

            // A null or empty keyword leaves the entropy null, so both give the same result.
            if (!string.IsNullOrEmpty(keyword))
            {
                optionalEntropy = Encoding.UTF8.GetBytes(keyword);
            }

            return optionalEntropy;
        }

        private static X509Certificate GetCertFromFile(Assembly assembly)
        {
            try
            {
                // An unsigned file makes this throw, and so does a null entry assembly when
                // Location is read; the catch turns either case into null.
                X509Certificate cert = X509Certificate.CreateFromSignedFile(assembly.Location);
                return cert;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static byte[] Encrypt(byte[] data, byte[] optionalEntropy = null)
        {
            try
            {
                // LocalMachine scope lets any process on this machine unprotect the result, but
                // data protected here cannot be restored on another machine.
                byte[] encryptedData = ProtectedData.Protect(
                    data,
                    optionalEntropy,
                    DataProtectionScope.LocalMachine
                );
                return encryptedData;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] optionalEntropy = null)
        {

            try
            {
                byte[] decryptedData = ProtectedData.Unprotect(
                    data,
                    optionalEntropy,
                    DataProtectionScope.LocalMachine
                );

                return decryptedData;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }
    }
}

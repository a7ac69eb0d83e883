// Stand-in for the host SDK's code-signing checks. Signatures are checked for real; the vendor's
// certificate keys are not in the repo, so no executable passes the key check (Byte_CA is empty).
using System;
using System.Security.Cryptography.X509Certificates;

namespace CS_CommonAPI
{
    public static class EX_CA
    {
        /// <summary>Public keys of the certificates an executable's signature must carry.</summary>
        public static readonly byte[][] Byte_CA = new byte[0][];

        /// <summary>True when the file carries an Authenticode signature whose chain verifies.</summary>
        public static bool Verify(string FilePath)
        {
            try
            {
                return new X509Certificate2(X509Certificate.CreateFromSignedFile(FilePath)).Verify();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

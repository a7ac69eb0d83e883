using System;
using System.Linq;
using System.Text;

namespace UC_Dynamic
{
    /// <summary>
    /// Helpers that turn a string into a lowercase hex MD5 digest of its UTF-8 bytes.
    /// </summary>
    public static class Class_MD5
    {
        /// <summary>
        /// Creates and disposes its own MD5 instance per call, so concurrent callers never share
        /// hash state.
        /// </summary>
        internal static string getMd5Hash(string input)
        {
            // Create a new instance of the MD5 object.
            using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
            {
                // Return the hexadecimal string.
                return GetMd5Hash(md5Hash, input);
            }
        }

        private static string GetMd5Hash(System.Security.Cryptography.MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" pads each byte to two lowercase hex digits, so a 16-byte digest always
                // yields 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        // Verify a hash against a string.
        private static bool VerifyMd5Hash(System.Security.Cryptography.MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Comparison ignores case, so an uppercase hex digest of the same input still matches.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }


}

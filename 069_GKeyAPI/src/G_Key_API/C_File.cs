/*
 * Static helpers that read a file's version numbers, hash a file or a string into hex text, read
 * text files as one string or as filtered lines, and write a string to a file. Each reading method
 * that takes a path checks File.Exists first and returns zeros, an empty string or an empty list
 * when the file is absent. The writer swallows every exception. The methods share no state, so
 * they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace G_Key_API
{
    public static class C_File
    {
        /// <summary>
        /// Returns the four version parts in the order major, minor, build, private. A missing file
        /// gives { 0, 0, 0, 0 }.
        /// </summary>
        public static Int32[] GetVersion(String _FilePath)
        {
            Int32[] Version = new Int32[4];

            if (File.Exists(_FilePath))
            {
                FileVersionInfo FileVer = FileVersionInfo.GetVersionInfo(_FilePath);

                Version[0] = FileVer.FileMajorPart;
                Version[1] = FileVer.FileMinorPart;
                Version[2] = FileVer.FileBuildPart;
                Version[3] = FileVer.FilePrivatePart;
            }

            return Version;
        }

        /// <summary>
        /// Returns the SHA-1 digest as 40 uppercase hex characters, or "" when the file does not
        /// exist.
        /// </summary>
        public static String GetSHA1(String _FilePath)
        {
            Byte[] HashBytes = null;

            if (File.Exists(_FilePath))
            {
                // FileShare.ReadWrite lets the hash be taken while another process still has the
                // file open for writing.
                using (FileStream txtfs = new FileStream(_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (SHA1 SHA1Hash = new SHA1CryptoServiceProvider())
                        HashBytes = SHA1Hash.ComputeHash(txtfs);

                if (HashBytes != null)
                {
                    StringBuilder StrBuilder = new StringBuilder();
                    for (Int32 i = 0; i < HashBytes.Length; i++)
                        StrBuilder.Append(HashBytes[i].ToString("X2"));

                    return StrBuilder.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// The caller supplies and owns the MD5 instance. Output is 32 lowercase hex characters,
        /// unlike the uppercase form from GetSHA1.
        /// </summary>
        public static String GetMd5Hash(MD5 md5Hash, String input)
        {
            // Convert the input string to a byte array and compute the hash.
            Byte[] HashBytes = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder StrBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (Int32 i = 0; i < HashBytes.Length; i++)
                StrBuilder.Append(HashBytes[i].ToString("x2"));

            // Return the hexadecimal string.
            return StrBuilder.ToString();
        }

        /// <summary>
        /// ReadLine strips each line ending and AppendLine adds Environment.NewLine back. Line
        /// endings are therefore normalised, and the result ends with a newline even if the file
        /// did not. An empty file returns "".
        /// </summary>
        public static String GetFileContent(String _FilePath)
        {
            if (File.Exists(_FilePath))
            {
                String TmpContent = "";
                StringBuilder RetContent = new StringBuilder();
                using (StreamReader SR = new StreamReader(_FilePath))
                {
                    while ((TmpContent = SR.ReadLine()) != null)
                        RetContent.AppendLine(TmpContent);
                }

                return RetContent.ToString();
            }

            return "";
        }

        /// <summary>
        /// Skips lines that are empty or whitespace only, so a file with "a", "", "  ", "b" yields
        /// the list ["a", "b"].
        /// </summary>
        public static List<string> GetFileContent_List(String _FilePath)
        {
            List<string> RetContent = new List<string>();

            if (File.Exists(_FilePath))
            {
                String TmpContent = "";
                using (StreamReader SR = new StreamReader(_FilePath))
                {
                    while ((TmpContent = SR.ReadLine()) != null)
                    {
                        if (!String.IsNullOrWhiteSpace(TmpContent))
                            RetContent.Add(TmpContent);
                    }
                }
            }

            return RetContent;
        }

        /// <summary>
        /// Drops blank lines and any line containing at least one filter string, using a
        /// case-sensitive Contains. A null or empty filter array returns an empty list, not the
        /// unfiltered lines. An empty string in the filter matches every line, so everything is
        /// dropped.
        /// </summary>
        public static List<string> GetFileContent_List(String _FilePath, String[] FilterString)
        {
            Boolean IsContain = false;
            List<string> RetContent = new List<string>();

            if (File.Exists(_FilePath) && FilterString != null && FilterString.Length > 0)
            {
                String TmpContent = "";
                using (StreamReader SR = new StreamReader(_FilePath))
                {
                    while ((TmpContent = SR.ReadLine()) != null)
                    {
                        if (!String.IsNullOrWhiteSpace(TmpContent))
                        {
                            IsContain = false;
                            for (int i = 0; i < FilterString.Length; i++)
                            {
                                if (TmpContent.Contains(FilterString[i]))
                                {
                                    IsContain = true;
                                    break;
                                }
                            }

                            if (!IsContain)
                                RetContent.Add(TmpContent);
                        }
                    }
                }
            }

            return RetContent;
        }
        
        /// <summary>
        /// DestPath and FilePath are joined without a separator, so DestPath must end with one. For
        /// example, "C:\\Out\\" plus "a.txt" gives C:\Out\a.txt. Any existing file is deleted
        /// first, the directory is created if needed, and a failure at any step is ignored.
        /// </summary>
        public static void WriteStrToFile(String DestPath, String FilePath, String Content)
        {
            if (File.Exists(DestPath + FilePath))
            {
                try { File.Delete(DestPath + FilePath); }
                catch (Exception) { }
            }

            try
            {
                if (!Directory.Exists(DestPath))
                    Directory.CreateDirectory(DestPath);

                using (StreamWriter SW = new StreamWriter(String.Format("{0}{1}", DestPath, FilePath)))
                    SW.Write(Content);
            }
            catch (Exception) { }
        }
    }
}

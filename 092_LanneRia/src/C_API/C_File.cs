/*
 * Static helpers that read a file's version numbers, SHA-1 hash or text, hash a string with MD5,
 * and write a string to a file. The methods share no state and can be called in any order. Each
 * reader checks File.Exists first and gives back an empty result when the file is absent: four
 * zeros, "", or an empty list. Errors inside an open or read still propagate, except in
 * WriteStrToFile, which swallows every exception.
 */
namespace C_API
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public static class C_File
    {
        /// <summary>
        /// The array is ordered major, minor, build, private. The third slot is read from the
        /// product build part and the other three from the file version.
        /// </summary>
        public static int[] GetVersion(string _FilePath)
        {
            if (File.Exists(_FilePath))
            {
                FileVersionInfo _FileVer = FileVersionInfo.GetVersionInfo(_FilePath);
                int[] _Version = new int[4] { _FileVer.FileMajorPart, _FileVer.FileMinorPart, _FileVer.ProductBuildPart, _FileVer.FilePrivatePart };

                return _Version;
            }

            return (new int[4]);
        }

        public static string GetSHA1(string _FilePath)
        {
            byte[] hashSHA1 = null;

            if (File.Exists(_FilePath))
            {
                // FileShare.ReadWrite lets the hash be taken while another process still has the
                // file open for writing.
                using (FileStream fs = new FileStream(_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var sha1 = new SHA1CryptoServiceProvider())
                    {
                        hashSHA1 = sha1.ComputeHash(fs);
                    }
                }

                if (hashSHA1 != null)
                {
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < hashSHA1.Length; i++)
                    {
                        // "X2" writes two uppercase hex digits per byte, so 0x0A becomes "0A" and
                        // a 20-byte SHA-1 gives 40 characters.
                        sb.Append(hashSHA1[i].ToString("X2"));
                    }

                    return sb.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// The caller creates and disposes the MD5 instance. The text is hashed as UTF-8 bytes.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Lowercase "x2" here, unlike the uppercase digits in GetSHA1, so hashes from the
                // two methods differ in case.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Lines are read and joined again with AppendLine, so every line ends in
        /// Environment.NewLine, a final line gets a newline even if the file had none, and an empty
        /// file returns "".
        /// </summary>
        public static string GetFileContent(string _FilePath)
        {
            if (File.Exists(_FilePath))
            {
                string _Line = "";
                StringBuilder sBuilder = new StringBuilder();

                using (StreamReader reader = new StreamReader(_FilePath))
                {
                    while ((_Line = reader.ReadLine()) != null)
                    {
                        sBuilder.AppendLine(_Line);
                    }
                }

                return sBuilder.ToString();
            }

            return "";
        }

        public static List<string> GetFileContent_List(string _FilePath)
        {
            List<string> ls = new List<string>();

            if (File.Exists(_FilePath))
            {
                string _Line = "";

                using (StreamReader reader = new StreamReader(_FilePath))
                {
                    while ((_Line = reader.ReadLine()) != null)
                    {
                        // Blank and whitespace-only lines are dropped, so the list can be shorter
                        // than the file's line count.
                        if (!string.IsNullOrWhiteSpace(_Line))
                        {
                            ls.Add(_Line);
                        }
                    }
                }
            }

            return ls;
        }

        /// <summary>
        /// This overload drops each non-blank line that contains any of the filter strings, using
        /// an ordinal, case-sensitive match. A null or empty filter array returns an empty list,
        /// not every line.
        /// </summary>
        public static List<string> GetFileContent_List(string _FilePath, string[] FilterString)
        {
            bool isCheck = false;
            List<string> ls = new List<string>();

            if (File.Exists(_FilePath) && (FilterString != null) && (FilterString.Length > 0))
            {
                string _Line = "";

                using (StreamReader reader = new StreamReader(_FilePath))
                {
                    while ((_Line = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrWhiteSpace(_Line))
                        {
                            isCheck = false;

                            for (int i = 0; i < FilterString.Length; i++)
                            {
                                if (_Line.Contains(FilterString[i]))
                                {
                                    isCheck = true;
                                    // The first matching filter is enough to exclude the line, so
                                    // the remaining filters are not tested.
                                    break;
                                }
                            }

                            if (!isCheck)
                            {
                                ls.Add(_Line);
                            }
                        }
                    }
                }
            }

            return ls;
        }

        /// <summary>
        /// The target path is plain concatenation, so DestPath must end with a separator. For
        /// example, "C:\Out\" plus "a.txt" gives "C:\Out\a.txt".
        /// </summary>
        public static void WriteStrToFile(string DestPath, string FilePath, string Content)
        {
            if (File.Exists(DestPath + FilePath))
            {
                try
                {
                    // A failed delete is ignored. The StreamWriter below then tries to overwrite
                    // the file anyway.
                    File.Delete(DestPath + FilePath);
                }
                catch (Exception) { }
            }

            try
            {
                if (!Directory.Exists(DestPath))
                {
                    Directory.CreateDirectory(DestPath);
                }

                // Any failure to create the folder or write the file is swallowed, so the caller
                // cannot tell whether the content was saved.
                using (StreamWriter writer = new StreamWriter(DestPath + FilePath))
                {
                    writer.Write(Content);
                }
            }
            catch (Exception) { }
        }
    }
}

/*
 * Static file helpers: read a file's version numbers, hash a file's bytes as SHA-256 or SHA-1 hex,
 * hash a string as MD5 hex, read text whole or as filtered non-blank lines, and write a string to
 * a file. Every file-based method catches its own exceptions and returns a neutral value (zeros,
 * empty string or empty list) instead of throwing. Some of them log the error through Class_Log,
 * which must already be initialised. The two list readers build on GetFileContent and split its
 * result on CRLF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using System.Reflection;

namespace Class_API
{
    public static class Class_File
    {
        /// <summary>
        /// Returns four numbers from the file's version resource, in the order filled below. A
        /// missing file or any exception gives {0, 0, 0, 0}, so callers cannot tell "no version"
        /// from version 0.0.0.0.
        /// </summary>
        public static int[] GetVersion(string _FilePath)
        {
            try
            {
                if (File.Exists(_FilePath))
                {
                    FileVersionInfo MainFileInfo = FileVersionInfo.GetVersionInfo(_FilePath);
                    return new int[] { MainFileInfo.FileMajorPart, MainFileInfo.FileMinorPart, MainFileInfo.ProductBuildPart, MainFileInfo.FilePrivatePart };
                }

            }
            catch
            {
            }
            return new int[4];
        }

        /// <summary>
        /// Hashes the file as a stream and returns 64 lowercase hex characters, two per byte of the
        /// 32-byte digest. A missing file gives "", and an exception is logged and also gives "".
        /// </summary>
        public static string GetSHA256(string _FilePath)
        {
            try
            {
                if (File.Exists(_FilePath))
                {
                    byte[] Hash_Result = null;
                    // FileShare.ReadWrite lets the file be hashed while another process still has
                    // it open for writing.
                    using (var fs = new FileStream(_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var sha256CryptoServiceProvider = new SHA256CryptoServiceProvider())
                        {
                            Hash_Result = sha256CryptoServiceProvider.ComputeHash(fs);
                        }
                    }

                    if (Hash_Result != null)
                    {
                        var builder = new StringBuilder();
                        for (var i = 0; i < Hash_Result.Length; i++)
                            builder.Append(Hash_Result[i].ToString("x2"));

                        return builder.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Class_Log.Print(string.Format("{0} : {1}", "Parse SHA256", ex.Message));
            }
            return "";
        }
        /// <summary>
        /// Same steps as GetSHA256 but with SHA-1, giving 40 hex characters; errors are swallowed
        /// without logging and return "".
        /// </summary>
        public static string GetSHA1(string _FilePath)
        {
            try
            {
                if (File.Exists(_FilePath))
                {
                    byte[] Hash_Result = null;
                    using (var fs = new FileStream(_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var sha1CryptoServiceProvider = new SHA1CryptoServiceProvider())
                        {
                            Hash_Result = sha1CryptoServiceProvider.ComputeHash(fs);
                        }
                    }

                    if (Hash_Result != null)
                    {
                        var builder = new StringBuilder();
                        for (var i = 0; i < Hash_Result.Length; i++)
                            builder.Append(Hash_Result[i].ToString("x2"));

                        return builder.ToString();
                    }
                }
            }
            catch
            {

            }
            return "";
        }
        /// <summary>
        /// The caller supplies and owns the MD5 instance; the string is hashed as UTF-8 bytes and
        /// the 16-byte digest comes back as 32 lowercase hex characters.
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
                sBuilder.Append(data[i].ToString("x2"));
            }
            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        /// <summary>
        /// Reads line by line and rejoins the lines with AppendLine, so every line, the last
        /// included, ends in Environment.NewLine whatever the file used. Returns "" for a missing
        /// file, for an exception (logged), or when the text starts with the seven-character marker
        /// checked below.
        /// </summary>
        public static string GetFileContent(string _FilePath)
        {

            try
            {
                if (File.Exists(_FilePath))
                {
                    string Current_Line = "";
                    StringBuilder Str_Builder = new StringBuilder();
                    using (StreamReader Reader = new StreamReader(_FilePath))
                    {
                        while ((Current_Line = Reader.ReadLine()) != null)
                        {
                            Str_Builder.AppendLine(Current_Line);
                        }
                    }

                    string Temp = "";
                    // Only the first seven characters are compared; shorter text leaves Temp
                    // empty, so it is returned as is.
                    if (Str_Builder.Length > 7)
                    {
                        Temp = Str_Builder.ToString(0, 7);
                    }

                    if (!Temp.Equals("!!MSI!!"))
                    {
                        return Str_Builder.ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
            return "";
        }
        /// <summary>
        /// Splits GetFileContent's text on CRLF and keeps only non-blank lines; for example
        /// "a\r\n\r\n b\r\n" yields ["a", " b"], with whitespace inside a kept line left untouched.
        /// </summary>
        public static List<string> GetFileContent_List(string _FilePath)
        {
            List<string> List_Result = new List<string>();
            string Result = GetFileContent(_FilePath);
            if (!string.IsNullOrWhiteSpace(Result))
            {
                string[] arrResult = Result.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                foreach (string Item in arrResult)
                {
                    if (!string.IsNullOrWhiteSpace(Item))
                    {
                        List_Result.Add(Item);
                    }
                }
            }
            return List_Result;
        }
        /// <summary>
        /// Like the one-argument overload, but also drops any line that contains any FilterString
        /// entry as a substring. With filters {"#"}, lines "x=1" and "#x" yield ["x=1"].
        /// FilterString must not be null.
        /// </summary>
        public static List<string> GetFileContent_List(string _FilePath, string[] FilterString)
        {
            bool Equals = false;
            List<string> List_Result = new List<string>();
            string Result = GetFileContent(_FilePath);
            if (!string.IsNullOrWhiteSpace(Result))
            {
                string[] arrResult = Result.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                foreach (string Item in arrResult)
                {
                    if (!string.IsNullOrWhiteSpace(Item))
                    {
                        Equals = false;
                        foreach (string Filter_Item in FilterString)
                        {
                            // IndexOf(string) compares using the current culture, and an empty
                            // filter entry matches every line.
                            if (Item.IndexOf(Filter_Item) > -1)
                            {
                                Equals = true;
                                break;
                            }
                        }
                        if (!Equals)
                        {
                            List_Result.Add(Item);
                        }
                    }
                }
            }
            return List_Result;
        }
        /// <summary>
        /// Writes Content to DestPath + FileName, joined by plain concatenation, so DestPath must
        /// end in a directory separator. The directory is created if needed and any existing file
        /// is deleted first. All failures are swallowed, so the caller gets no sign that the write
        /// failed.
        /// </summary>
        public static void WriteStrToFile(string DestPath,string FileName,string Content)
        {
            if (File.Exists(DestPath + FileName))
            {
                try
                {
                    File.Delete(DestPath + FileName);
                }
                catch (Exception)
                {

                }
            }
            try
            {
                if (!Directory.Exists(DestPath))
                {
                    Directory.CreateDirectory(DestPath);
                }

                // A StreamWriter opened on a path replaces the file and writes UTF-8 without a
                // byte-order mark.
                using (StreamWriter sw = new StreamWriter(DestPath + FileName))
                {
                    sw.Write(Content);
                    sw.Flush();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}

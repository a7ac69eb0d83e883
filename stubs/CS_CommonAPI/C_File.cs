// Stand-in for the host SDK's file helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CS_CommonAPI
{
    public static class C_File
    {
        /// <summary>The whole text of the file; "" when it cannot be read.</summary>
        public static string GetFileContent(string FilePath)
        {
            try
            {
                return File.ReadAllText(FilePath);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>The file's non-empty lines, trimmed, less those starting with a comment mark.</summary>
        public static List<string> GetFileContent_List(string FilePath, params string[] CommentMarks)
        {
            try
            {
                return File.ReadAllLines(FilePath)
                    .Select(line => line.Trim())
                    .Where(line => line.Length > 0 && !CommentMarks.Any(mark => line.StartsWith(mark)))
                    .ToList();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>Writes Content to Folder\FileName, creating the folder.</summary>
        public static void WriteStrToFile(string Folder, string FileName, string Content)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(Path.Combine(Folder, FileName), Content ?? "");
            }
            catch (Exception)
            {
            }
        }

        public static string GetSHA1(string FilePath)
        {
            using (var hash = SHA1.Create())
                return Hash(hash, FilePath);
        }

        public static string GetSHA256(string FilePath)
        {
            using (var hash = SHA256.Create())
                return Hash(hash, FilePath);
        }

        /// <summary>Upper-case hex of the file's hash; "" when it cannot be read.</summary>
        private static string Hash(HashAlgorithm Algorithm, string FilePath)
        {
            try
            {
                using (FileStream file = File.OpenRead(FilePath))
                {
                    var text = new StringBuilder();
                    foreach (byte b in Algorithm.ComputeHash(file))
                        text.Append(b.ToString("X2"));
                    return text.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}

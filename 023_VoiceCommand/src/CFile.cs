using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;

namespace VoiceCommand
{
    /// <summary>
    /// Static file helpers. Missing files give an empty result ("", empty list or zeroed array)
    /// instead of an exception.
    /// </summary>
    public static class CFile
    {
        /// <summary>
        /// 取得檔案物件
        /// </summary>
        private static FileVersionInfo FileVerinfo;

        /// <summary>
        /// 取得檔案版本
        /// </summary>
        /// <param name="_FilePath"></param>
        /// <returns></returns>
        internal static int[] GetVersion(string _FilePath)
        {
            if ((System.IO.File.Exists(_FilePath)))
            {
                // The result is kept in a shared static field, so concurrent callers can overwrite
                // each other's value between this line and the next.
                FileVerinfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(_FilePath);
                // The third element is ProductBuildPart while the others are File parts, so for a
                // file whose product and file versions differ the array mixes the two.
                return new int[] { FileVerinfo.FileMajorPart, FileVerinfo.FileMinorPart, FileVerinfo.ProductBuildPart, FileVerinfo.FilePrivatePart };
            }
            // A missing file yields {0,0,0,0}, which cannot be told apart from a real version
            // 0.0.0.0.
            return new int[4];
        }

        /// <summary>
        /// 取得檔案 SHA1
        /// </summary>
        /// <param name="_FilePath"></param>
        /// <returns></returns>
        internal static string GetSHA1(string _FilePath)
        {
            byte[] retVal = null;
            if (System.IO.File.Exists(_FilePath))
            {
                // FileMode.Open with the default sharing. If another process holds the file open
                // for writing, this throws and the exception reaches the caller.
                using (var file = new FileStream(_FilePath, FileMode.Open))
                {
                    using (System.Security.Cryptography.SHA1 sha = new SHA1CryptoServiceProvider())
                    {
                        retVal = sha.ComputeHash(file);
                    }
                }
                if (retVal != null)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        // "X2" gives uppercase hex, two digits per byte. SHA-1 has 20 bytes, so
                        // the result is always 40 characters. GetMd5Hash uses lowercase, so
                        // compare these strings case-insensitively.
                        sb.Append(retVal[i].ToString("X2"));
                    }
                    return sb.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// 取得字串 MD5
        /// </summary>
        /// <param name="md5Hash"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        internal static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Lowercase "x2" formatting: 16 MD5 bytes give a 32-character string. The caller
                // owns the MD5 instance and disposes of it.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// 取得檔案內容
        /// </summary>
        /// <param name="_FilePath"></param>
        /// <returns></returns>
        internal static string GetFileContent(string _FilePath)
        {
            if (System.IO.File.Exists(_FilePath))
            {
                String FileText = "";
                StringBuilder Temp = new StringBuilder();
                using (StreamReader InputFile = new StreamReader(_FilePath))
                {
                    while ((FileText = InputFile.ReadLine()) != null)
                    {
                        // AppendLine rewrites every line ending as Environment.NewLine and adds
                        // one after the last line, even if the file had none, so the text can
                        // differ from the bytes on disk.
                        Temp.AppendLine(FileText);
                    }
                }
                return Temp.ToString();
            }
            return "";
        }

        /// <summary>
        /// 取得檔案內容 以List格式儲存每一行字串
        /// </summary>
        /// <param name="_FilePath"></param>
        /// <returns></returns>
        internal static List<string> GetFileContent_List(string _FilePath)
        {
            List<string> Temp = new List<string>();
            if (System.IO.File.Exists(_FilePath))
            {
                String FileText = "";
                using (StreamReader InputFile = new StreamReader(_FilePath))
                {
                    while ((FileText = InputFile.ReadLine()) != null)
                    {
                        // Blank and whitespace-only lines are dropped, so list indexes do not
                        // match line numbers in the file.
                        if (!String.IsNullOrWhiteSpace(FileText))
                        {
                            Temp.Add(FileText);
                        }
                    }
                }
            }
            return Temp;
        }

        /// <summary>
        /// 寫入資料到檔案
        /// </summary>
        /// <param name="DestPath"></param>
        /// <param name="FilePath"></param>
        /// <param name="Content"></param>
        internal static void WriteStrToFile(string DestPath, string FilePath, string Content)
        {
            // Deletes DestPath + FilePath, the same path that the write below goes to.
            if (System.IO.File.Exists(DestPath + FilePath))
            {
                try
                {
                    System.IO.File.Delete(DestPath + FilePath);
                }
                catch (Exception) { }
            }
            try
            {
                if ((!System.IO.Directory.Exists(DestPath)))
                {
                    System.IO.Directory.CreateDirectory(DestPath);
                }
                // Plain string concatenation, so DestPath must end with a separator. For example,
                // "C:\Data\" + "a.txt" gives "C:\Data\a.txt". The StreamWriter overwrites any
                // existing file.
                using (StreamWriter file = new StreamWriter(DestPath + FilePath))
                {
                    file.Write(Content);
                }
            }
            catch (Exception) { }
        }
    }
}

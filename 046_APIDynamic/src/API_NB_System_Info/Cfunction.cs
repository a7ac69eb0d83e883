// Helpers of the "System Info" plug-in: its registry names, log, the system report and the
// packing of the report for the support call centre.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using ExtensionDriverReader;

namespace API_NB_System_Info
{
    public static class Cfunction
    {
        public const string reg_path_FoundationService = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL NBFoundation Service";
        public const string reg_value_OutputMinidump = "OutputMinidump";
        public const string reg_path_CrashControl = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\CrashControl";
        public const string reg_value_MinidumpDir = "MinidumpDir";
        public const string reg_value_CrashDumpEnabled = "CrashDumpEnabled";

        private static readonly object LogLock = new object();

        /// <summary>
        /// Appends a line to the day's log, ...\PELRAVEL\PELRAVEL Center\Log\System Info\System Info_yyyy_MM_dd.txt
        /// under Program Files (x86). Errors are swallowed.
        /// </summary>
        public static void WriteLog(string strContent)
        {
            try
            {
                string strProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                if (string.IsNullOrEmpty(strProgramFiles))
                {
                    return;
                }
                string strFolder = Path.Combine(strProgramFiles, "PELRAVEL", "PELRAVEL Center", "Log", "System Info");
                lock (LogLock)
                {
                    Directory.CreateDirectory(strFolder);
                    File.AppendAllText(Path.Combine(strFolder, "System Info_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt"), DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss") + " | " + strContent + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The system report. For a file (bForFile true): one "name: value" line each, followed by
        /// the extension driver versions. Otherwise the same lines without the drivers, escaped to
        /// stand inside a JSON string (the call-centre request embeds it so).
        /// </summary>
        public static string exportInfo(bool bForFile, DataSet ds)
        {
            List<string> list_Lines = new List<string>
            {
                "Export Time: " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
                "Model Name: " + ds.MarketingName,
                "OS: " + ds.OsVersionCaptionAndArchitecture,
                "BIOS Version: " + ds.BiosVersion,
                "BIOS Release Date: " + ds.BiosReleaseDate,
                "EC Version: " + ds.EcVersion,
                "Product Serial Number: " + ds.ProductSerialNumber,
                "OS Serial Number: " + ds.OsSerialNumber,
                "HDI Version: " + ds.HdiVersion,
                "NB SDK Version: " + ds.NB_SDK,
                "Common SDK Version: " + ds.Common_SDK
            };

            if (!bForFile)
            {
                return JsonEscape(string.Join("\n", list_Lines));
            }

            list_Lines.Add("");
            list_Lines.Add("Extension Drivers:");
            try
            {
                foreach (DeviceHelper.DriverInfo driver in DeviceHelper.GetExtensionDriverVersions())
                {
                    list_Lines.Add(driver.DeviceName + " , " + driver.OriginalInfName + " , " + driver.Version + " , " + driver.Date);
                }
            }
            catch (Exception ex)
            {
                WriteLog("GetExtensionDriverVersions: " + ex.Message);
            }

            return string.Join(Environment.NewLine, list_Lines) + Environment.NewLine;
        }

        /// <summary>
        /// The UTF-8 bytes of the text, gzip-compressed.
        /// </summary>
        public static byte[] Gzip(string strContent)
        {
            byte[] byte_Content = Encoding.UTF8.GetBytes(strContent);
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(byte_Content, 0, byte_Content.Length);
                }
                return output.ToArray();
            }
        }

        public static string ToBase64(byte[] byte_Content)
        {
            return Convert.ToBase64String(byte_Content);
        }

        /// <summary>
        /// Posts the packed report to the support call-centre service under the suite's web site
        /// (the central server's WebSiteBaseUrl, as its other services are; the path is ours). The
        /// service's "ok" when it took the report, else "error".
        /// </summary>
        public static string PostData(string strData)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/plain";
                    string reply = client.UploadString(API_Dynamic.DataCenter.PlatformInfo.WebSiteBaseUrl + "/CallCenter", strData).Trim();
                    if (reply == "ok")
                        return reply;
                    WriteLog("PostData: the service answered " + reply);
                }
            }
            catch (Exception ex)
            {
                WriteLog("PostData: " + ex.Message);
            }
            return "error";
        }

        private static string JsonEscape(string strText)
        {
            StringBuilder sb = new StringBuilder(strText.Length);
            foreach (char c in strText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }
    }
}

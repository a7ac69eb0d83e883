// Stand-in for the host SDK's C_Web: HTTP downloads to a file and plain GET requests, over System.Net.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CS_CommonAPI
{
    public static class C_Web
    {
        /// <summary>Download progress, in percent (0..100).</summary>
        public delegate void Delegate_ProgressValue(long Value);

        /// <summary>
        /// Expected size in bytes of what DownloadEx fetches, used for its progress when the server
        /// sends no length.
        /// </summary>
        public static long TotalSize;

        static C_Web()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        /// <summary>Downloads Url to Folder\FileName; false when the request or the write fails.</summary>
        public static bool Download(string Url, string Folder, string FileName)
        {
            return Fetch(Url, Folder, FileName, null, 0);
        }

        /// <summary>As Download, reporting the percent done to Progress.</summary>
        public static bool DownloadEx(string Url, string Folder, string FileName, Delegate_ProgressValue Progress)
        {
            return Fetch(Url, Folder, FileName, Progress, TotalSize);
        }

        /// <summary>As Download, reporting the percent done of this one file to Progress.</summary>
        public static bool DownloadSignleEx(string Url, string Folder, string FileName, Delegate_ProgressValue Progress)
        {
            return Fetch(Url, Folder, FileName, Progress, 0);
        }

        /// <summary>GETs Url; true with the body as text when the server answers with success.</summary>
        public static bool GetResponse(string Url, out string Content)
        {
            Content = "";
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "GET";
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    Content = reader.ReadToEnd();
                    return (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"C_Web: GET {Url}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Streams Url into a temporary file beside the target and moves it over the target once
        /// complete, so a failed download leaves an existing file as it was.
        /// </summary>
        private static bool Fetch(string Url, string Folder, string FileName, Delegate_ProgressValue Progress, long ExpectedSize)
        {
            string target = Path.Combine(Folder ?? "", FileName ?? "");
            string temp = target + ".download";
            try
            {
                string folder = Path.GetDirectoryName(target);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);

                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "GET";
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (var output = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                    long total = response.ContentLength > 0 ? response.ContentLength : ExpectedSize;
                    long done = 0;
                    long lastPercent = -1;
                    byte[] buffer = new byte[81920];
                    int read;
                    Progress?.Invoke(0);
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        if (Progress != null && total > 0)
                        {
                            long percent = Math.Min(100, done * 100 / total);
                            if (percent != lastPercent)
                            {
                                lastPercent = percent;
                                Progress(percent);
                            }
                        }
                    }
                }

                if (File.Exists(target))
                    File.Delete(target);
                File.Move(temp, target);
                Progress?.Invoke(100);
                return true;
            }
            catch (Exception ex)
            {
                C_Log.Print($"C_Web: download {Url} to {target}: {ex.Message}");
                try
                {
                    if (File.Exists(temp))
                        File.Delete(temp);
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
    }
}

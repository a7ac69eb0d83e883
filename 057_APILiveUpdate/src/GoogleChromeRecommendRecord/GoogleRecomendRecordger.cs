using System;
using System.Globalization;
using System.IO;
using System.Linq;
using API_Live_Update;

namespace GoogleChromeRecommendRecord
{
    /// <summary>
    /// Keeps the record of the browser recommendation: one line per event
    /// ("yyyy-MM-dd HH:mm:ss;ActionType;REGION") in GoogleChromeRecommendRecord.txt in the common
    /// settings folder.
    /// </summary>
    public class GoogleRecomendRecordger
    {
        internal const string RecordFileName = "GoogleChromeRecommendRecord.txt";

        private static string RecordFile
        {
            get { return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, RecordFileName); }
        }

        /// <summary>
        /// A download started from the recommended-app list (true) or from the toast (false).
        /// </summary>
        public void LogDownload(string region, bool isDownload)
        {
            Write(isDownload ? ActionType.RecommendAppDownload : ActionType.ToastDownload, region);
        }

        /// <summary>
        /// An install started from the recommended-app list (true) or from the toast (false).
        /// </summary>
        public void LogInstall(string region, bool isDownload)
        {
            Write(isDownload ? ActionType.RecommendAppInstall : ActionType.ToastInstall, region);
        }

        /// <summary>
        /// Records that the recommendation was shown, once a day: true when it wrote the record,
        /// false when one of today is already there.
        /// </summary>
        public bool LogRecommendAppPopUpIfDue(string region)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (File.Exists(RecordFile) && File.ReadLines(RecordFile).Any(line => line.StartsWith(today) && line.Contains(";" + ActionType.RecommendAppPopUp + ";")))
                return false;
            Write(ActionType.RecommendAppPopUp, region);
            return true;
        }

        /// <summary>
        /// The two-letter code of the region Windows is set to, upper case, as the records carry it.
        /// </summary>
        public static string ResolveRegion()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpperInvariant();
        }

        /// <summary>
        /// The browser toast was shown.
        /// </summary>
        public void LogToastPopUp(string region)
        {
            Write(ActionType.ToastPopUp, region);
        }

        private static void Write(ActionType action, string region)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(RecordFile));
            File.AppendAllText(RecordFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss};{action};{(region ?? "").ToUpperInvariant()}{Environment.NewLine}");
        }
    }
}

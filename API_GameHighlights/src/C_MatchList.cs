using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using CS_CommonAPI;
using Overwolf_PELRAVEL_companion;

namespace API_Game_Highlights
{
    /// <summary>
    /// The file of recorded games, matches and clips that the registry value MatchList names
    /// (game ID to match ID to match, as the companion library reads it): clips deleted here go
    /// from the disk and from the file, and the storage they take is measured here.
    /// </summary>
    internal static class C_MatchList
    {
        private static readonly object Lock = new object();

        internal static string FilePath => C_Registry.GetKeyValue(DataCenter.RegPath_Service, "MatchList");

        private static Dictionary<string, Dictionary<string, OverwolfGameMatch>> Load()
        {
            string file = FilePath;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return new Dictionary<string, Dictionary<string, OverwolfGameMatch>>();
            }
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<Dictionary<string, Dictionary<string, OverwolfGameMatch>>>(File.ReadAllText(file))
                ?? new Dictionary<string, Dictionary<string, OverwolfGameMatch>>();
        }

        private static void Save(Dictionary<string, Dictionary<string, OverwolfGameMatch>> List)
        {
            File.WriteAllText(FilePath, new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(List));
        }

        private static void DeleteFiles(OverwolfGameVideo Video)
        {
            foreach (string file in new[] { Video.path, Video.thumbnailPath })
            {
                try
                {
                    if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception e)
                {
                    C_Log.Print("Game Highlights: delete " + file + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Deletes a game's matches (Match null), one match (VideoIndex below 0) or one clip of it,
        /// files and entries. False when the list does not hold what is named.
        /// </summary>
        internal static bool Delete(string Game, string Match, int VideoIndex)
        {
            lock (Lock)
            {
                var list = Load();
                if (!list.TryGetValue(Game ?? "", out Dictionary<string, OverwolfGameMatch> matches))
                {
                    return false;
                }
                if (Match == null)
                {
                    matches.Values.SelectMany(m => m.match_video_infos ?? new List<OverwolfGameVideo>()).ToList().ForEach(DeleteFiles);
                    list.Remove(Game);
                }
                else if (!matches.TryGetValue(Match, out OverwolfGameMatch match))
                {
                    return false;
                }
                else if (VideoIndex < 0)
                {
                    (match.match_video_infos ?? new List<OverwolfGameVideo>()).ForEach(DeleteFiles);
                    matches.Remove(Match);
                }
                else if (match.match_video_infos != null && VideoIndex < match.match_video_infos.Count)
                {
                    DeleteFiles(match.match_video_infos[VideoIndex]);
                    match.match_video_infos.RemoveAt(VideoIndex);
                }
                else
                {
                    return false;
                }
                Save(list);
                return true;
            }
        }

        /// <summary>The size of the clips and thumbnails on the disk, in GB with two decimals.</summary>
        internal static string SizeGB()
        {
            long bytes = 0;
            lock (Lock)
            {
                foreach (OverwolfGameVideo video in Load().Values.SelectMany(m => m.Values).SelectMany(m => m.match_video_infos ?? new List<OverwolfGameVideo>()))
                {
                    foreach (string file in new[] { video.path, video.thumbnailPath })
                    {
                        if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            bytes += new FileInfo(file).Length;
                        }
                    }
                }
            }
            return Math.Round(bytes / 1073741824.0, 2).ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}

using System;
using System.Collections.Generic;

namespace Overwolf_PELRAVEL_companion
{
    /// <summary>
    /// A clip as the companion app exchanges it: its file, and messageType when the clip is sent
    /// back to the companion as a request (e.g. "SHARE_VIDEO_YOUTUBE").
    /// </summary>
    public class oriOverwolfGameVideo
    {
        public string messageType;
        public string path;
    }

    /// <summary>
    /// One recorded clip of a match: its thumbnail, start (ms since 1970-01-01 UTC) and length
    /// (ms), "HIGHLIGHT" or "REPLAY", and the game events it holds.
    /// </summary>
    public class OverwolfGameVideo : oriOverwolfGameVideo
    {
        public string thumbnailPath;
        public double time;
        public double duration;
        public string videoType;
        /// <summary>The event names, e.g. "kill", "death".</summary>
        public List<string> events;
        /// <summary>Each event with its time from the clip's start (ms).</summary>
        public List<OverwolfRawEvent> rawEvents;
    }

    public class OverwolfRawEvent
    {
        public string type;
        public double time;
    }

    /// <summary>
    /// One match of a game and its clips; the clips recorded outside a match stand under the
    /// match ID "other".
    /// </summary>
    public class OverwolfGameMatch
    {
        public string match_id;
        public DateTime match_start_time;
        public DateTime match_end_time;
        public List<OverwolfGameVideo> match_video_infos;
    }
}

// Stand-in for the game-overlay companion app that records the clips and shares them, which the
// Game Highlights back end hands the page's settings and share requests to; how the app takes
// them is not known. It takes none: each request is refused and logged once per kind.
// Compiled into API_GameHighlights, in its namespace.
using System.Collections.Generic;
using CS_CommonAPI;

namespace API_Game_Highlights
{
    internal static class C_Companion
    {
        private static readonly HashSet<string> Logged = new HashSet<string>();

        /// <summary>
        /// Hands the app a request (a setting, a hotkey dialog to open, a clip to share); true
        /// when the app took it. The stand-in reaches no app.
        /// </summary>
        internal static bool Send(string Kind, string Request)
        {
            lock (Logged)
            {
                if (Logged.Add(Kind))
                {
                    C_Log.Print("Game Highlights: no companion app to take " + Kind + " (" + Request + ")");
                }
            }
            return false;
        }
    }
}

// Stand-in for the game-overlay companion app that records the clips and shares them, which the
// Game Highlights back end hands the page's settings and share requests to; how the app takes
// them is not known. It takes none: each request is refused and logged once per kind.
// Compiled into API_GameHighlights, in its namespace.
using StandIn;

namespace API_Game_Highlights
{
    internal static class C_Companion
    {
        /// <summary>
        /// Hands the app a request (a setting, a hotkey dialog to open, a clip to share); true
        /// when the app took it. The stand-in reaches no app.
        /// </summary>
        internal static bool Send(string Kind, string Request) => C_StandIn.Refuse("Game Highlights: no companion app to take " + Kind + " (" + Request + ")", Kind);
    }
}

// Stand-in for the second-screen app's own channel (duet.exe and its display driver), which the
// Duet Display back end hands the page's mode messages, hotkey and more-info requests to; how the
// app takes them is not known, and which it asks for the tablet list. It takes none: each is refused
// and logged once per kind, and it knows no tablets.
// Compiled into API_DuetDisplay, in its namespace.
using System.Collections.Generic;
using StandIn;

namespace API_Duet_Display
{
    internal static class C_DuetApp
    {
        /// <summary>True when the app took the message; the stand-in reaches no app.</summary>
        internal static bool Send(string Kind, string Message) => C_StandIn.Refuse("Duet Display: no channel to the app for " + Kind + " (" + Message + ")", Kind);

        /// <summary>The USB IDs of the tablets the app knows (kept in its folder, how is not known).</summary>
        internal static List<string> Tablets(string Folder)
        {
            Send("tablet list", Folder);
            return new List<string>();
        }
    }
}

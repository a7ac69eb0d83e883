// Stand-in for the second-screen app's own channel (duet.exe and its display driver), which the
// Duet Display back end hands the page's mode messages, hotkey and more-info requests to; how the
// app takes them is not known. It takes none: each is refused and logged once per kind.
// Compiled into API_DuetDisplay, in its namespace.
using StandIn;

namespace API_Duet_Display
{
    internal static class C_DuetApp
    {
        /// <summary>True when the app took the message; the stand-in reaches no app.</summary>
        internal static bool Send(string Kind, string Message) => C_StandIn.Refuse("Duet Display: no channel to the app for " + Kind + " (" + Message + ")", Kind);
    }
}

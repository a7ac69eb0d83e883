// Stand-in for the vendor's statistics service that the Contact Us (059) and Service (081) pages
// have their click, link and search records sent to (not in the suite), compiled into API_ContactUs
// and API_Service: nothing is sent; the upload is refused and logged once, and the counts stay.
using CS_CommonAPI;

namespace API_QuickAssist
{
    internal static class C_RecordUpload
    {
        private static bool Logged = false;

        /// <summary>False: the records reached no service.</summary>
        internal static bool Send(string Component)
        {
            if (!Logged)
            {
                Logged = true;
                C_Log.Print(Component + ": the records' upload service is not in the suite; nothing was sent.");
            }
            return false;
        }
    }
}

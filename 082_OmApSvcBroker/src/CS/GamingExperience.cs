using System;
using System.Runtime.InteropServices;

namespace OmApSvcBroker.CS
{
    /// <summary>
    /// The gaming full-screen experience of Windows (api set api-ms-win-gaming-experience), which
    /// older Windows versions do not have: ask IsApiSetImplemented first.
    /// </summary>
    internal static class GamingExperience
    {
        private const string ApiSet = "api-ms-win-gaming-experience-l1-1-0";

        [DllImport("kernelbase.dll", EntryPoint = "IsApiSetImplemented", CharSet = CharSet.Ansi)]
        private static extern bool IsApiSetImplemented(string Contract);

        [DllImport(ApiSet + ".dll", EntryPoint = "IsGamingFullScreenExperienceActive")]
        public static extern bool IsGamingFullScreenExperienceActive();

        public static bool IsApiSetImplemented()
        {
            try
            {
                return IsApiSetImplemented(ApiSet);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

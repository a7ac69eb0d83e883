using System.Linq;

namespace UC_Mystic_Light
{
    /// <summary>The boards with the MB800 lighting controller.</summary>
    public static class PELRAVEL_MB_800
    {
        /// <summary>
        /// Whether the board's addressable headers take the second-generation (JARGB V2) settings:
        /// the service names such a header (MB_800_JRainbow) in the board's part list.
        /// </summary>
        public static bool IsSupportJARGB_V2()
        {
            return MainData.List_PartItem != null && MainData.List_PartItem.Any(x => x.DeviceName != null && x.DeviceName.Contains(EnumDeviceName.MB_800_JRainbow));
        }
    }
}

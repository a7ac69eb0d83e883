/*
 * Lists the two connection kinds a device can be: wired or wireless.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models
{
    /// <summary>
    /// 裝置種類
    /// </summary>
    public enum DeviceType
    {
        Wired,
        Wireless,
    }
}

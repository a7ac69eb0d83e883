/*
 * Pairs a firmware version string with the path of its firmware file.
 */
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models
{
    public class FirmwarePackageInfo
    {
        public string Version { get; set; }
        public string FwPath { get; set; }
    }
}

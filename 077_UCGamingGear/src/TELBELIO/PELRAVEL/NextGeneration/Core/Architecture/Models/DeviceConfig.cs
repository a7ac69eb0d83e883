/*
 * Holds a device's vendor id, product id and DeviceType mode, all set through the primary
 * constructor.
 */
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models
{
    public class DeviceConfig(int vid, int pid, DeviceType mode)
    {
        public int Vid { get; set; } = vid;
        public int Pid { get; set; } = pid;
        public DeviceType Mode { get; set; } = mode;
    }
}

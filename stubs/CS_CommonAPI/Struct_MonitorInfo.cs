// Stand-in for the host SDK's Struct_MonitorInfo: one attached monitor (display name such as
// \\.\DISPLAY1, device ID, model, desktop position).
namespace CS_CommonAPI
{
    public class Struct_MonitorInfo
    {
        public string DisplayID;
        public string DeviceID;
        public string Model;
        public POINTL Position;
    }
}

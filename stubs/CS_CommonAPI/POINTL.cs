// Stand-in for the host SDK's POINTL: a point in desktop coordinates (Win32 POINTL), used for
// Struct_MonitorInfo.Position.
namespace CS_CommonAPI
{
    public struct POINTL
    {
        public int x;
        public int y;
    }
}

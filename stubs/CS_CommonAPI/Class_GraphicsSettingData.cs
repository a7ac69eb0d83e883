// Stand-in for the host SDK's graphics setting record sent to the VGA engine (JSON): the card and
// its core and memory clock offsets.
namespace CS_CommonAPI
{
    public class Class_GraphicsSettingData
    {
        public int iIndex;
        public int Clock_Set;
        public int MemClock_Set;
    }
}

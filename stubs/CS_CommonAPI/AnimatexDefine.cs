// Stand-in for the host SDK's plug-in class types: what a UI plug-in's MainEntry returns to be shown.
namespace CS_CommonAPI
{
    public static class AnimatexDefine
    {
        public enum ClassType
        {
            UI_WITH_ENTRY = 1,
        }
    }
}

// Stand-in for the host SDK's PluginStartTpye (sic): what a plug-in's MainEntry returns; the
// host starts plug-ins that return a value above 0 (1, "allowed", like the others return).
namespace CS_CommonAPI
{
    public enum PluginStartTpye
    {
        TYPE_MAIN = 1
    }
}

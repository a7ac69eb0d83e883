// Stand-in for the host SDK's UI plug-in contract: the host creates each plug-in's PluginClass
// and calls these in the order stubs/PluginHost shows.
using System.Windows.Controls;

namespace CS_CommonAPI
{
    public interface IPlugin_UI
    {
        void ComponentID(int ID);
        string ComponentName();
        string[] FeatureName();
        string[] DisplayName();
        int MainEntry();
        void MapToContent(string FeatureName, Grid Grid_Content);
        void Release();
        void Transfer_StructData(Struct_PlatformInfo PlatformInfo);
        byte[] Transfer_Command(byte[] SourceData);
        void Transfer_ToUI(CommandHandler FeedBackHandler);
        string Transfer_MultiLang(string ResourceName);
    }
}

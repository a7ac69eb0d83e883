// Stand-in for the host SDK's Cooling Wizard contract, which UI plug-ins implement beside IPlugin_UI
// so that the Cooling Wizard can host their fan panels.
using System.Windows.Controls;

namespace CS_CommonAPI
{
    public interface IPlugin_UI_CoolingWizard
    {
        object Transfer_ToModule(CoolingWizardHandler FeedBackHandler);
        object Transfer_ModuleData(string HandlerName, object HandlerData);
        UserControl RetCoolingPage();
        void IntegratedContent(string ComponentName, int iIndex, UserControl CanvasContent);
    }
}

// Stand-in for the host SDK's CoolingWizardHandler: the callback the host hands a Cooling Wizard
// module; it routes HandlerName/HandlerData to the module named ComponentName and returns its answer.
namespace CS_CommonAPI
{
    public delegate object CoolingWizardHandler(string ComponentName, string HandlerName, object HandlerData);
}

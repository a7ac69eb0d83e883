// Stand-in for the host SDK's CoolingWizard_PanelInfo: what a module tells the Cooling Wizard about
// its panel (a value type: modules fill it in place and hand copies over as Tag or handler data).
namespace CS_CommonAPI
{
    public struct CoolingWizard_PanelInfo
    {
        public string Component;
        public bool IsSupport;
        public double dblWidth;
        public double dblHeight;
    }
}

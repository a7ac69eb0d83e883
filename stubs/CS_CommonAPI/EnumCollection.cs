// Stand-in for the host SDK's Cooling Wizard enums. Desktops take mode 1 and others 2 (032).
namespace CS_CommonAPI
{
    public static class EnumCollection
    {
        public enum EnumCoolingWizardMode
        {
            BIOS_Mode = 0,
            Follow_PELRAVELCenter = 1,
            Customize = 2,
        }

        public enum EnumFanControlMode
        {
            Smart = 0,
            FixedRPMPercentage = 1,
        }
    }
}

// Stand-in for the host SDK's E_Plateform: UI style numbers compared with
// Struct_PlatformInfo.UI_Platform. Callers name no numbers: in the order found, from 1 as UI_Platform is.
namespace CS_CommonAPI
{
    public enum E_Plateform
    {
        UI_COSMOSSTD_PELRAVEL_BATMAN = 1,
        UI_COSMOSSTD_PELRAVEL_PARENT,
        UI_COSMOSSTD_TORRITIX_PARENT,
        UI_COSMOSSTD_TORRITIX_BATMAN,
        UI_COSMOSSTD_HP_PARENT,
        UI_COSMOS_PELRAVEL_PARENT,
        UI_COSMOS_DARK_TORRITIX,
        UI_COSMOS_DARK_PELRAVEL_BATMAN,
        UI_Default1,
        UI_Default2,
        UI_COSMOS_PELRAVEL_GUNDAM,
        UI_COSMOSSTD_PELRAVEL_GUNDAM,
        UI_COSMOSSTD_HP_BATMAN,
        UI_COSMOSSTD_EVRITRA_PARENT,
        UI_COSMOS_DARK_HP,
        ProjectDark,
        ProjectLight
    }
}

// Stand-in for the host SDK's ID lists: the UI types of the notebook models (numbers from the
// callers' comments; those without one are numbered from 0x80) and the scenario indices the Base
// Module's pages take.
namespace CS_CommonAPI
{
    public static class EnumIDList
    {
        public enum UI_TYPE
        {
            None = 0x03,
            UI_GE66R = 0x04,
            UI_WIN10 = 0x06,
            UI_WF65 = 0x07,
            UI_SAZABI = 0x08,
            UI_GE63R = 0x09,
            UI_PS42 = 0x0A,
            UI_GP75R = 0x0C,
            UI_GL66R = 0x0D,
            UI_Titan = 0x0E,
            UX = 0x0F,
            UI_PosidonsII = 0x10,
            UI_XXXK24S = 0x15,
            UI_G53K16NS = 0x16,
            UI_XXXK24N = 0x80,
            UI_G53K16NW = 0x81,
            UI_XXXHN7 = 0x82,
            UI_PSXXN = 0x83,
        }

        public enum APCI_SUB
        {
            IDI_EXTREME = 1,
            IDI_BALANCE = 2,
            IDI_SILENT = 3,
            IDI_ECO = 4,
            IDI_ADVANCE = 5,
        }
    }
}

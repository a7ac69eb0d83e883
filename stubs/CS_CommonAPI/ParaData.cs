// Stand-in for the host SDK's ParaData: named UI style numbers, compared with
// Struct_PlatformInfo.UI_Platform. Numbers as the other plug-ins use them: 1, 6, 21 load Dark and
// 2, 5, 9, 22 load Light (043: Platinum dark; Silver, Titanium/Gold, black UI and AID light),
// 3/4 EVA, 7 high contrast, 10 Monster Hunter, 11 S.T.A.L.K.E.R. 2, 12 Toy Story, 13/14 MLG S.
namespace CS_CommonAPI
{
    public static class ParaData
    {
        public enum Modern
        {
            Ultra_Thin_Platinum = 1,
            Ultra_Thin_Titanium_or_Gold = 2,
            Standard_Silver = 5,
            Standard_Platinum = 6,
            AID = 9,
            Modern_WhiteUI_Platinum = 21,
            Modern_BlackUI_Platinum = 22
        }

        public enum Evangelion
        {
            EVA_Platinum = 3,
            EVA_Silver_or_Gold = 4
        }

        public enum PlatformType
        {
            HighContrast_LV1 = 7
        }

        public enum MH
        {
            MH_Platform = 10
        }

        public enum Stalker
        {
            Stalker_Platform = 11
        }

        public enum ToyStory
        {
            ToyStory_Platform = 12
        }

        public enum MLG
        {
            MLG_S_White = 13,
            MLG_S_Black = 14
        }
    }
}

// Stand-in for the host SDK's indexes into Struct_CC_Engine.OtherStatus; the code implies no numbers (it reads 0 and 29 for other items).
namespace CS_CommonAPI
{
    public enum enumOtherDataIndex
    {
        Amd_3D_Frequency_Optimizer = 1,
        Amd_X3d_DetectStatus = 2,
        Auto_Offset_Status = 3,
        BootLimitStatus = 4,
        CoreRetirement = 5,
        Display_EOS_UI = 6,
        EverestLiteStatus = 7,
        PELRAVEL_BootLimit = 8,
        System_Agent_Offset = 9,
    }
}

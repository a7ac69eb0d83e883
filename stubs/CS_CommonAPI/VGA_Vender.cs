// Stand-in for the host SDK's VGA_Vender: the vendor of a Struct_VGA_Info adapter. Callers use
// several spellings of the same two vendors; 0 is left for an adapter of neither.
namespace CS_CommonAPI
{
    public enum VGA_Vender
    {
        NVIDIA = 1,
        Nvidia = NVIDIA,
        nVidia = NVIDIA,
        ATI = 2,
        AMD = ATI
    }
}

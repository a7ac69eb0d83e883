// Stand-in for the engine's wrapper of the vendor NPU library (EX_NPU_Engine: Init, bInit and the
// static NPU_Unload export that 016_APIDynamic calls). The library is not in the repo: Init loads
// nothing, so bInit stays false and no NPU is reported; NPU_Unload has nothing to release.
// Compiled into 016_APIDynamic, in its namespace.
namespace API_Engine
{
    class EX_NPU_Engine
    {
        internal bool bInit = false;

        internal void Init()
        {
        }

        internal static void NPU_Unload()
        {
        }
    }
}

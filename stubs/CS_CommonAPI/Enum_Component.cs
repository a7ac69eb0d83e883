// Stand-in for the host SDK's fan-slot indexes of the engine's per-fan arrays (15 slots).
namespace CS_CommonAPI
{
    public enum Enum_Component
    {
        CPU = 0,
        Max = 15,
    }
}

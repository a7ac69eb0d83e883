// Stand-in for the host SDK's process-watch record; the plug-ins only keep lists of it.
namespace CS_CommonAPI
{
    public class Struct_ProcessData
    {
    }
}

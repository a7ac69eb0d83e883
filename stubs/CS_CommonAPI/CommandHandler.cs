// Stand-in for the host SDK's callback through which a plug-in sends a command to another
// component by name ("MainUI", "Kernel", a component name) and gets its reply.
namespace CS_CommonAPI
{
    public delegate byte[] CommandHandler(string ComponentName, byte[] Data);
}

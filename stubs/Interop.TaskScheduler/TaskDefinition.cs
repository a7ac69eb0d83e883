// Stand-in for the Task Scheduler 2.0 type library's interop types (taskschd.dll) that 079's
// TaskScheduler/Task.cs names in its task-definition, principal and registered-task interfaces.
// None of their members is called, so the interfaces are empty; enum values as the type library's.
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    [ComImport]
    [Guid("85DF5081-1B24-4F32-878A-D9D14DF4CB77")]
    public interface ITriggerCollection
    {
    }

    [ComImport]
    [Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E")]
    public interface ITaskSettings
    {
    }

    public enum _TASK_LOGON_TYPE
    {
        TASK_LOGON_NONE = 0,
        TASK_LOGON_PASSWORD = 1,
        TASK_LOGON_S4U = 2,
        TASK_LOGON_INTERACTIVE_TOKEN = 3,
        TASK_LOGON_GROUP = 4,
        TASK_LOGON_SERVICE_ACCOUNT = 5,
        TASK_LOGON_INTERACTIVE_TOKEN_OR_PASSWORD = 6
    }

    public enum _TASK_RUNLEVEL
    {
        TASK_RUNLEVEL_LUA = 0,
        TASK_RUNLEVEL_HIGHEST = 1
    }

    public enum _TASK_STATE
    {
        TASK_STATE_UNKNOWN = 0,
        TASK_STATE_DISABLED = 1,
        TASK_STATE_QUEUED = 2,
        TASK_STATE_READY = 3,
        TASK_STATE_RUNNING = 4
    }
}

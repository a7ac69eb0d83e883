// Stand-in for the Task Scheduler 2.0 type library's interop types (taskschd.dll) that 065's
// TaskScheduler/COM_Define.cs builds on: the action base interface and the action types.
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    /// <summary>Base of every task action; none of its own members is called.</summary>
    [ComImport]
    [Guid("BAE54997-48B1-4CBE-9965-D6BE263EBEA4")]
    public interface IAction
    {
    }

    public enum _TASK_ACTION_TYPE
    {
        TASK_ACTION_EXEC = 0,
        TASK_ACTION_COM_HANDLER = 5,
        TASK_ACTION_SEND_EMAIL = 6,
        TASK_ACTION_SHOW_MESSAGE = 7
    }
}
